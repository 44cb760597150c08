/*
 * Shared helpers: random ints, parity, the edge ground part of a level, the camera's bottom
 * corners in world space, and coroutines that fade a colour over time.
 */
using System;
using System.Collections;
using UnityEngine;

namespace QuickGolf
{
    public static class Tools
    {
        /// <summary>
        /// The max is exclusive, so RandomInt(0, list.Count) is a valid index.
        /// </summary>
        public static int RandomInt(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        public static bool IsOdd(int value)
        {
            // The C# remainder keeps the sign, so -3 % 2 is -1; testing against zero rather than 1
            // keeps negative odd values odd.
            return value % 2 != 0;
        }

        /// <summary>
        /// The left-most (LeftTop) or right-most (RightTop) field part; the higher one wins a tie.
        /// </summary>
        public static Transform FindEdgeMeshs(MeshFilter[] meshs, Sides side)
        {
            Transform edge = null;
            foreach (var mesh in meshs) {
                var pos = mesh.transform.position;
                if (edge == null) {
                    edge = mesh.transform;
                    continue;
                }

                // dx is positive when the part lies further toward the wanted side; e.g. for
                // LeftTop, edge x 2 and part x -1 give dx 3, so the part becomes the edge. An
                // empty array returns null.
                float dx = side == Sides.LeftTop ? edge.position.x - pos.x : pos.x - edge.position.x;
                if (dx > 0 || (dx == 0 && pos.y > edge.position.y)) {
                    edge = mesh.transform;
                }
            }

            return edge;
        }

        public static Vector3 CameraEdgeLeft { get { return Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane)); } }
        public static Vector3 CameraEdgeRight { get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane)); } }

        public static IEnumerator ChangeColor(Material mat, Color color, float time)
        {
            return ChangeColor(mat.color, color, time, c => mat.color = c);
        }

        public static IEnumerator ChangeColor(TextMesh txt, Color color, float time)
        {
            return ChangeColor(txt.color, color, time, c => txt.color = c);
        }

        private static IEnumerator ChangeColor(Color from, Color to, float time, Action<Color> setColor)
        {
            // t grows by frame time, so the colour steps by Time.deltaTime/time each frame. The
            // final setColor lands on the exact target, and a zero or negative time sets it at
            // once.
            for (float t = 0; t < time; t += Time.deltaTime) {
                setColor(Color.Lerp(from, to, t / time));
                yield return null;
            }
            setColor(to);
        }
    }
}
