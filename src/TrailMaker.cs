using System.Collections.Generic;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// The ball's trail: while emit is on it records the positions its object passes each frame.
    /// </summary>
    public class TrailMaker : MonoBehaviour
    {
        public bool emit;

        private readonly List<Vector3> points = new List<Vector3>();

        private void Update()
        {
            if (emit) {
                points.Add(transform.position);
            }
        }

        public void Clear()
        {
            points.Clear();
        }
    }
}
