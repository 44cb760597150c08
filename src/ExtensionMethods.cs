using UnityEngine;

namespace QuickGolf
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Wraps the text in a rich-text colour tag for the console.
        /// </summary>
        public static string StrColored(this string str, DebugColors color)
        {
            return "<color=" + color + ">" + str + "</color>";
        }

        /// <summary>
        /// Sets the world x and y and keeps z.
        /// </summary>
        public static void SetPos2D(this Transform trans, Vector2 pos)
        {
            trans.SetPos2D(pos.x, pos.y);
        }

        public static void SetPos2D(this Transform trans, float x, float y)
        {
            trans.position = new Vector3(x, y, trans.position.z);
        }

        public static void SetPosX(this Transform trans, float x)
        {
            trans.SetPos2D(x, trans.position.y);
        }

        /// <summary>
        /// Sets the local z angle and keeps x and y.
        /// </summary>
        public static void SetAngleZ(this Transform trans, float angle)
        {
            var angles = trans.localEulerAngles;
            trans.localEulerAngles = new Vector3(angles.x, angles.y, angle);
        }

        public static Color SetAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }
    }
}
