/*
 * Fits the main camera to the screen once the container initializes, then pushes two side
 * colliders out past the visible area. Initialize reads the target resolution and camera size from
 * Settings. It rescales the orthographic size so the visible width matches what the target
 * resolution would show. It then places the BoundLeft and BoundRight colliders from SceneSettings
 * against Tools.CameraEdgeLeft and Tools.CameraEdgeRight.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class CameraRatioMaker : IInitializable
    {
        private readonly Settings settings;
        private readonly SceneSettings scSettings;

        public CameraRatioMaker(Settings settings, SceneSettings scSettings)
        {
            this.settings = settings;
            this.scSettings = scSettings;
        }

        #region Interface_Implementations
        public void Initialize()
        {
            // Both ratios are height over width, so the defaults give 640 / 960 ≈ 0.667.
            float targetRatio = settings.TargetHeight / settings.TargetWidth;
            float currRatio = (float)Screen.height / Screen.width;

            if(currRatio != targetRatio)
            {
                // Scaling by currRatio / targetRatio keeps the half width (orthographicSize /
                // currRatio) fixed at TargetCameraSize / targetRatio. For a 1920x1080 screen,
                // currRatio is 0.5625, the size is 0.5625 * 6.5 / 0.667 ≈ 5.48, and the half width
                // stays 9.75 units. Taller screens gain height instead.
                Camera.main.orthographicSize = (currRatio * settings.TargetCameraSize) / targetRatio;
            }
            else
            {
                Camera.main.orthographicSize = settings.TargetCameraSize;
            }

            // Each bound is moved away from its camera edge by its collider's full width.
            scSettings.BoundLeft.transform.SetPosX(Tools.CameraEdgeLeft.x - scSettings.BoundLeft.size.x);
            scSettings.BoundRight.transform.SetPosX(Tools.CameraEdgeRight.x + scSettings.BoundRight.size.x);
        }
        #endregion

        [Serializable]
        public class Settings
        {
            [SerializeField]
            private float targetWidth = 960;

            [SerializeField]
            private float targetHeight = 640;

            [SerializeField]
            private float targetCameraSize = 6.5f;

            public float TargetWidth
            {
                get
                {
                    return targetWidth;
                }
            }

            public float TargetHeight
            {
                get
                {
                    return targetHeight;
                }
            }

            public float TargetCameraSize
            {
                get
                {
                    return targetCameraSize;
                }
            }
        }

        [Serializable]
        public class SceneSettings
        {
            [SerializeField]
            private BoxCollider2D boundRight;

            [SerializeField]
            private BoxCollider2D boundLeft;

            public BoxCollider2D BoundRight
            {
                get
                {
                    return boundRight;
                }
            }

            public BoxCollider2D BoundLeft
            {
                get
                {
                    return boundLeft;
                }
            }
        }
    }
}
