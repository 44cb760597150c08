/*
 * Keeps the camera's x at the current level's position plus a fixed offset. Initialize snaps it
 * there at once. MoveToCurrentLevel tweens it with DOTween over MoveTime seconds and raises
 * GameEvent.OnNewSpot when the tween completes. Only x changes, and the camera's y and z stay as
 * they were.
 */
using System;
using UnityEngine;
using Zenject;
using DG.Tweening;

namespace QuickGolf
{
    public class CameraCtrl : IInitializable, ITickable
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("Camera transform")]
            Transform cameraTrans;

            public Transform CameraTrans
            {
                get { return this.cameraTrans; }
            }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Camera x offset from the current level's position")]
            float offsetX;
            [SerializeField, Tooltip("Seconds the camera takes to move to the next level")]
            float moveTime;

            public float OffsetX
            {
                get { return this.offsetX; }
            }
            public float MoveTime
            {
                get { return this.moveTime; }
            }
        }

        readonly SceneObjSettings sceneSettings;
        readonly Settings settings;
        readonly LevelsManager levelsManager;

        public CameraCtrl(SceneObjSettings sceneSettings, Settings settings, LevelsManager levelsManager)
        {
            this.sceneSettings = sceneSettings;
            this.settings = settings;
            this.levelsManager = levelsManager;
        }

        /// <summary>
        /// Read fresh on each use, so it follows whichever level LevelsManager holds as current;
        /// e.g. a level at x 20 with OffsetX 3 gives 23.
        /// </summary>
        float TargetX
        {
            get { return this.levelsManager.CurrentLevel.GetPos.x + this.settings.OffsetX; }
        }

        public void Initialize()
        {
            SetToCurrentLevel();
        }

        public void Tick()
        {
        }

        /// <summary>
        /// Snaps without a tween, so no OnNewSpot is raised here.
        /// </summary>
        public void SetToCurrentLevel()
        {
            this.sceneSettings.CameraTrans.SetPosX(this.TargetX);
        }

        // When the camera arrives, the ball goes to the new tee (GameController.NewSpot).
        public void MoveToCurrentLevel()
        {
            // TargetX is evaluated once when the tween starts, so a change of level during the
            // move does not redirect it.
            this.sceneSettings.CameraTrans.DOMoveX(this.TargetX, this.settings.MoveTime).OnComplete(ArrivedAtLevel);
        }

        void ArrivedAtLevel()
        {
            GameEvent.OnNewSpot();
        }
    }
}
