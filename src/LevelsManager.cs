/*
 * Builds and recycles the scrolling chain of golf levels. Initialize either prepares one test
 * level or spawns every prefab under Resources "Levels" and "BtwLevels" as hidden pools, then
 * RestartNewGame lays out the first chain. NewLvls builds chains four at a time from random
 * inactive play levels and between-levels. FindProperLvl and Match join each new level's edge to
 * the previous one, and lvlLastActive remembers where the next batch attaches. LevelNext hides
 * levels left behind the camera, refills when fewer than two play levels lie ahead, and advances
 * currLvl.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class LevelsManager : ITickable, IInitializable
    {
        /// <summary>
        /// Field-injected by Zenject. Only its ball transform's z is read, to put each flag 0.2
        /// units beyond the ball along z.
        /// </summary>
        [Inject]
        private Ball ball;

        private Level currLvl;
        /// <summary>
        /// The last level added by NewLvls; the next non-first batch is attached after it.
        /// </summary>
        private Level lvlLastActive;

        private readonly Settings settings;
        private readonly SceneObjSettings scSettings;

        private Level lvlTutorial;

        private Level lvlTest;

        private List<Level> btwLvls = new List<Level>();
        private List<Level> playLvls = new List<Level>();

        public LevelsManager(Settings settings, SceneObjSettings scSettings)
        {
            this.settings = settings;
            this.scSettings = scSettings;
        }

        public int CoinMin { get; set; }
        public int CoinMax { get; set; }
        public Level CurrentLevel { get { return currLvl; } }

        public Transform TestLevel { get { return scSettings.TestLevel; } }

        public bool IsLevelTest { get { return scSettings.IsLevelTest; } }
        public Vector3 CurrentCheckPoint { get { return currLvl.BallPos; } }

        /// <summary>
        /// World positions of the viewport's right-bottom and right-top corners at the near clip
        /// plane. Only their y values are used, as the vertical limits for placing levels.
        /// </summary>
        private Vector3 RBCamPos { get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.nearClipPlane)); } }
        private Vector3 RTCamPos { get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane)); } }

        /// <summary>
        /// Draws a new random value on every read, so each level's coins share one draw.
        /// </summary>
        private int RandomCoins { get { return Tools.RandomInt(CoinMin, CoinMax); } }

        public void Initialize()
        {
            if (scSettings.IsLevelTest)
            {
                if (scSettings.TestLevel == null)
                {
                    Debug.LogError("TestLevel is null");
                }

                // GameObject.Find looks up the test level by name among active scene objects. If
                // none is found, a copy is spawned under AllLevels; otherwise the scene object
                // itself is wrapped.
                if (GameObject.Find(scSettings.TestLevel.name) == null)
                {
                    currLvl = LevelSpawn(scSettings.TestLevel, scSettings.AllLevels, Level.LevelTypes.ForPlay);
                }
                else
                {
                    currLvl = new Level(scSettings.TestLevel, Level.LevelTypes.ForPlay);
                }

                // The offset from root to bottom marker lets the root be placed so the marker
                // lands on the camera's bottom edge. For example, root y 2 and marker y -3 give 5;
                // with the camera bottom at -5.5, the root goes to -0.5 and the marker to -5.5.
                float buttomYPosOffset = currLvl.GetPos.y - currLvl.ButtomY;
                currLvl.SetPos2D(currLvl.GetPos.x, RBCamPos.y + buttomYPosOffset);
                currLvl.SetActive(true);

                lvlTest = currLvl;

                RestartLevel(lvlTest, true);
            }
            else if (!scSettings.IsLevelTest)
            {
                // AllLevels should be empty at this point because levels come from Resources;
                // anything already under it is only reported.
                if (scSettings.AllLevels.childCount > 0)
                {
                    Debug.LogError("Please, remove unnecessary levels from 'AllLevels'");
                }

                Transform[] arrLvl = Resources.LoadAll<Transform>("Levels");
                Transform lvlHolderTrans = new GameObject("LevelsHolder").transform;
                lvlHolderTrans.parent = scSettings.AllLevels;
                playLvls = LevelsSpawn(arrLvl, playLvls, lvlHolderTrans, Level.LevelTypes.ForPlay);
                foreach (var lvl in playLvls)
                {
                    RestartLevel(lvl, true);
                    // The name match works because LevelSpawn gives each copy its prefab's name.
                    // If none matches, lvlTutorial stays null and the RestartLevel call below logs
                    // it.
                    if (lvl.Name == settings.TutorialLevel.name)
                    {
                        lvlTutorial = lvl;
                    }

                    if (lvl.Flag != null)
                    {
                        lvl.Flag.transform.position = new Vector3(lvl.Flag.transform.position.x, lvl.Flag.transform.position.y, ball.TransBall.position.z + 0.2f);
                    }
                }

                Transform[] arrBtwLvl = Resources.LoadAll<Transform>("BtwLevels");
                Transform btwLvlHolderTrans = new GameObject("BtwLvlsHolder").transform;
                btwLvlHolderTrans.parent = scSettings.AllLevels;
                btwLvls = LevelsSpawn(arrBtwLvl, btwLvls, btwLvlHolderTrans, Level.LevelTypes.BetweenLevels);

                // Restart levels
                RestartLevel(lvlTutorial, true);
                // Lays out the first chain, so both pools must be filled before this call.
                RestartNewGame();
            }
        }

        /// <summary>
        /// Rerolls coins on active play levels only; each level draws its own value, which all of
        /// its coins share.
        /// </summary>
        public void CoinsSetUp()
        {
            foreach (var lvl in playLvls)
            {
                if (lvl.IsActive)
                {
                    SetCoinsValue(lvl, RandomCoins);
                }
            }
        }

        public void Tick()
        {
        }

        public void LevelNext()
        {
            // Culls play levels and between-levels that are behind the camera, counts active play
            // levels to the right of currLvl and keeps the nearest by x distance. Between-levels
            // are never counted. The nearest comes from levels active before the refill, so levels
            // added by NewLvls in this call cannot become currLvl this time.
            int numAhead = 0;
            Level lvlNearest = null;
            float minDist = float.MaxValue;

            if (playLvls.Count == 0)
            {
                Debug.LogError("playLvls.Count == 0");
            }

            foreach (var lvl in playLvls)
            {
                CheckLevelActual(lvl);

                if (lvl.IsActive)
                {
                    if (lvl.GetPos.x > currLvl.GetPos.x)
                    {
                        numAhead++;

                        float dist = lvl.GetPos.x - currLvl.GetPos.x;

                        if (minDist > dist)
                        {
                            minDist = dist;
                            lvlNearest = lvl;
                        }
                    }
                }
            }

            foreach (var lvl in btwLvls)
            {
                CheckLevelActual(lvl);
            }

            // For example, the current level plus one play level ahead gives numAhead 1, so a
            // batch of four is appended after lvlLastActive.
            if (numAhead < 2)
            {
                NewLvls(false);
            }

            if (lvlNearest != null)
            {
                // Coins and flag of the new current level are reset before play reaches it.
                RestartLevel(lvlNearest, true);

                currLvl = lvlNearest;
            }
            else
            {
                Debug.LogError("lvlNearest is NUll");
            }
        }

        /// <summary>
        /// Shows every coin again when isReActiveCoin is true and always re-enables the flag
        /// collider; a null level, coin or flag is logged and skipped.
        /// </summary>
        public void RestartLevel(Level level, bool isReActiveCoin)
        {
            if (level != null)
            {
                if (isReActiveCoin)
                {
                    foreach (var coin in level.Coins)
                    {
                        if (coin != null)
                        {
                            coin.SetActive(true);
                        }
                        else
                        {
                            Debug.LogError("Restart level " + level.Name + " has NOT a coin");
                        }
                    }
                }

                if (level.Flag != null)
                {
                    level.Flag.enabled = true;
                }
                else
                {
                    Debug.LogError("Restart level " + level.Name + " has NOT a flag");
                }
            }
            else
            {
                Debug.LogError("Restart level is NULL");
            }
        }

        public void RestartNewGame()
        {
            // Resets all play levels and hides every active level of both kinds. It then builds a
            // fresh batch whose first entry becomes currLvl. In test mode only the test level is
            // reset.
            if (!scSettings.IsLevelTest)
            {
                foreach (var lvl in playLvls)
                {
                    RestartLevel(lvl, true);
                    if (lvl.IsActive)
                    {
                        lvl.SetActive(false);
                    }
                }

                foreach (var lvl in btwLvls)
                {
                    if (lvl.IsActive)
                    {
                        lvl.SetActive(false);
                    }
                }

                List<Level> lvlsPlay = NewLvls(true);
                currLvl = lvlsPlay[0];

                Level btwLvl = FindNonActive(Level.LevelTypes.BetweenLevels);
                // Placing the between-level 10 units left of the first level makes Match see it on
                // the left, so its right field is joined to the first level's left field.
                btwLvl.SetPos2D(lvlsPlay[0].GetPos.x - 10, btwLvl.GetPos.y);
                Match(lvlsPlay[0], btwLvl);
                btwLvl.SetActive(true);
            }
            else
            {
                RestartLevel(lvlTest, true);
            }
        }

        private List<Level> NewLvls(bool isFirstLvl)
        {
            // Builds four levels: a play level at each index where Tools.IsOdd(i) is false and a
            // between-level otherwise. Index 0 attaches after lvlLastActive, except in the first
            // batch. There it is the tutorial until PrefsCenter.IsTutorialPassed and otherwise a
            // random inactive play level, aligned only vertically to the camera bottom. Later
            // entries attach to lvlsNew[i - 1], and lvlLastActive ends on the fourth entry.
            List<Level> lvlsNew = new List<Level>();

            for (int i = 0; i < 4; i++)
            {
                Level lvl = null;
                if (!Tools.IsOdd(i))
                {
                    if (i == 0)
                    {
                        if (isFirstLvl)
                        {
                            if (!PrefsCenter.IsTutorialPassed)
                            {
                                lvl = lvlTutorial;
                            }
                            else if (PrefsCenter.IsTutorialPassed)
                            {
                                lvl = FindNonActive(Level.LevelTypes.ForPlay);
                            }

                            float lvlPosYOffset = lvl.GetPos.y - lvl.ButtomY;
                            lvl.SetPos2D(lvl.GetPos.x, RBCamPos.y + lvlPosYOffset);
                        }
                        else
                        {
                            lvl = FindProperLvl(lvlLastActive, Level.LevelTypes.ForPlay);
                        }
                    }
                    else
                    {
                        lvl = FindProperLvl(lvlsNew[i - 1], Level.LevelTypes.ForPlay);
                    }

                    // lvl can be a between-level here when FindProperLvl fell back to that pool;
                    // its Coins list is empty, so this sets nothing.
                    if (lvl != null)
                    {
                        SetCoinsValue(lvl, RandomCoins);
                    }
                }
                else
                {
                    lvl = FindProperLvl(lvlsNew[i - 1], Level.LevelTypes.BetweenLevels);

                    if (lvl == null)
                    {
                        Debug.LogError("ilv between is " + "NULL".StrColored(DebugColors.red));
                    }
                }

                lvl.SetActive(true);
                lvlsNew.Add(lvl);

                lvlLastActive = lvlsNew[lvlsNew.Count - 1];
            }

            return lvlsNew;
        }

        private void Match(Level lvlStatic, Level lvlAdj)
        {
            // Moves lvlAdj so one vertex of its facing field lands on one vertex of lvlStatic's
            // facing field. When lvlAdj is to the right, static's right-field vertex 0 meets adj's
            // left-field vertex 1; otherwise the mirror pair is used. The side comes from current
            // root x, so callers first place lvlAdj on the intended side.
            bool doAdjIsRight = lvlStatic.GetPos.x < lvlAdj.GetPos.x;

            int iStatic = 0;
            int iAdj = 0;

            Transform trStaticSide = null;
            Vector3[] verticesSide = null;

            Transform trAdjSide = null;
            Vector3[] verticesAdj = null;

            if (doAdjIsRight)
            {
                iStatic = 0;
                iAdj = 1;
                trStaticSide = lvlStatic.FieldR;
                verticesSide = lvlStatic.MeshRVertices;
                trAdjSide = lvlAdj.FieldL;
                verticesAdj = lvlAdj.MeshLVertices;
            }
            else
            {
                iStatic = 1;
                iAdj = 0;
                trStaticSide = lvlStatic.FieldL;
                verticesSide = lvlStatic.MeshLVertices;
                trAdjSide = lvlAdj.FieldR;
                verticesAdj = lvlAdj.MeshRVertices;
            }

            Vector3 pos1 = trStaticSide.TransformPoint(verticesSide[iStatic]);
            // pos2 is the offset from the adj vertex to its root. For example, with the static
            // vertex at (10, 2, 0), adj root (25, 0, 0) and adj vertex (21, 1, 0), pos2 is (4, -1,
            // 0). The root then moves to (14, 1, 0) and the vertex to (10, 2, 0).
            Vector3 pos2 = lvlAdj.GetPos - trAdjSide.TransformPoint(verticesAdj[iAdj]);

            lvlAdj.SetPos3D(pos1 + pos2);
        }

        private void CheckLevelActual(Level lvl)
        {
            // For example, camera x 50 and DistInactive 20 hide every level whose root x is below
            // 30. This method only hides levels; they are shown again through the pickers.
            if ((Camera.main.transform.position.x - settings.DistInactive) > lvl.GetPos.x)
            {
                lvl.SetActive(false);
            }
        }

        private Level FindProperLvl(Level lvlBfr, Level.LevelTypes lvlNeededType)
        {
            // Draws random levels from the pool for lvlNeededType and skips active ones. Each
            // inactive draw is set 15 units right of lvlBfr so Match joins it on the right. It is
            // kept if its bottom and top markers lie within the camera's vertical range.
            // Between-levels must also keep their right field below PointToDown, and play levels
            // must not be the tutorial unless UseTutLvlInGame. Rejected candidates stay moved but
            // hidden.
            List<Level> lvlList = null;
            if (lvlNeededType == Level.LevelTypes.BetweenLevels)
            {
                lvlList = btwLvls;
            }
            else if (lvlNeededType == Level.LevelTypes.ForPlay)
            {
                lvlList = playLvls;
            }

            int i = 0;
            bool isFits = false;
            Level lvl = null;
            Level lvlInactive = null;
            while (!isFits)
            {
                lvl = lvlList[Tools.RandomInt(0, lvlList.Count)];

                if (!lvl.IsActive)
                {
                    lvlInactive = lvl;
                    lvl.LevelTrans.SetPosX(lvlBfr.GetPos.x + 15);
                    Match(lvlBfr, lvl);

                    if (lvlNeededType == Level.LevelTypes.BetweenLevels)
                    {
                        if (lvl.ButtomY > RBCamPos.y)
                        {
                            if (lvl.TopY < RTCamPos.y)
                            {
                                if (lvl.FieldR.position.y < scSettings.PointToDown.position.y)
                                {
                                    isFits = true;
                                }
                            }
                        }
                    }
                    else if (lvlNeededType == Level.LevelTypes.ForPlay)
                    {
                        if (settings.UseTutLvlInGame)
                        {
                            if (lvl.ButtomY > RBCamPos.y)
                            {
                                if (lvl.TopY < RTCamPos.y)
                                {
                                    isFits = true;
                                }
                            }
                        }
                        else
                        {
                            if (lvl.ButtomY > RBCamPos.y)
                            {
                                if (lvl.TopY < RTCamPos.y && lvl.Name != settings.TutorialLevel.name)
                                {
                                    isFits = true;
                                }
                            }
                        }

                        // After more than 30 draws with no fit, the search switches to the
                        // between-level pool and rules, so a play slot can receive a
                        // between-level. Such a result skips the RestartLevel call below.
                        if (!isFits && i > 30)
                        {
                            lvlNeededType = Level.LevelTypes.BetweenLevels;
                            lvlList = btwLvls;
                        }
                    }
                }

                i++;
                // After 61 draws, active ones included, the search gives up. It returns the last
                // inactive candidate tried, or the last draw, which may be active, when no
                // inactive candidate was drawn.
                if (i > 60)
                {
                    Debug.LogError("Recycle more than 60 times in FindRightLvl: " + lvlBfr.Name);
                    lvl = lvlInactive ?? lvl;
                    break;
                }
            }

            if (lvlNeededType == Level.LevelTypes.ForPlay)
            {
                if (lvl != null)
                {
                    RestartLevel(lvl, true);
                }
            }

            return lvl;
        }

        private List<Level> LevelsSpawn(Transform[] arr, List<Level> list2Add, Transform parent, Level.LevelTypes levelType)
        {
            // Appends to the list passed in and returns that same list.
            for (int i = 0; i < arr.Length; i++)
            {
                list2Add.Add(LevelSpawn(arr[i], parent, levelType));
            }

            return list2Add;
        }

        private Level LevelSpawn(Transform transLevel, Transform parent, Level.LevelTypes levelType)
        {
            // The copy gets the prefab's name back, since Instantiate appends "(Clone)", and the
            // tutorial name checks depend on that. It is parented with its world position kept,
            // hidden, and has its local y reset to 0.
            Transform lvlTrans = Object.Instantiate(transLevel, transLevel.position, transLevel.rotation);
            lvlTrans.name = transLevel.name;
            lvlTrans.parent = parent;
            lvlTrans.gameObject.SetActive(false);
            lvlTrans.localPosition = new Vector3(lvlTrans.localPosition.x, 0, lvlTrans.localPosition.z);

            Level lvl = new Level(lvlTrans, levelType);

            return lvl;
        }

        private Level FindNonActive(Level.LevelTypes lvlNeededType)
        {
            List<Level> lvlList = null;
            if (lvlNeededType == Level.LevelTypes.BetweenLevels)
            {
                lvlList = btwLvls;
            }
            else if (lvlNeededType == Level.LevelTypes.ForPlay)
            {
                lvlList = playLvls;
            }

            // Draws at random until an inactive level turns up. After more than 50 retries it logs
            // and returns the last draw, which may be active.
            Level lvl = lvlList[Tools.RandomInt(0, lvlList.Count)];
            int i = 0;

            while (lvl.IsActive)
            {
                lvl = lvlList[Tools.RandomInt(0, lvlList.Count)];
                i++;
                if (i > 50)
                {
                    Debug.LogError("Recycle more than 50 times to find Active level type: " + lvlNeededType);
                    break;
                }
            }

            return lvl;
        }

        private void SetCoinsValue(Level lvl, int coinValue)
        {
            foreach (var coin in lvl.Coins)
            {
                if (coin != null)
                {
                    coin.SetValue(coinValue);
                }
            }
        }

        [System.Serializable]
        public class SceneObjSettings
        {
            [Tooltip("Parent object for all levels")]
            [SerializeField]
            private Transform allLevels;

            [Tooltip("Point, which is a limit for level top edge")]
            [SerializeField]
            private Transform pointToDown;

            [Tooltip("Is test level?")]
            [Space(5)]
            [SerializeField]
            private bool isLevelTest;

            [Tooltip("Test level")]
            [SerializeField]
            private Transform testLevel;

            public Transform AllLevels
            {
                get
                {
                    return allLevels;
                }
            }

            public Transform PointToDown
            {
                get
                {
                    return pointToDown;
                }
            }

            public bool IsLevelTest
            {
                get
                {
                    return isLevelTest;
                }
            }

            public Transform TestLevel
            {
                get
                {
                    return testLevel;
                }
            }
        }

        [System.Serializable]
        public class Settings
        {
            [Tooltip("Levels, that is used in tutorial")]
            [SerializeField]
            private Transform tutorialLevel;

            [Tooltip("Do use tutorial level during the game")]
            [SerializeField]
            private bool useInGame;

            [Tooltip("Horizontal distance between camera and active level, when level becomes inactive  ")]
            [Space(10)]
            [SerializeField]
            private float distInactive;

            public Transform TutorialLevel
            {
                get
                {
                    return tutorialLevel;
                }
            }

            public bool UseTutLvlInGame
            {
                get
                {
                    return useInGame;
                }
            }

            public float DistInactive
            {
                get
                {
                    return distInactive;
                }
            }
        }
    }
}
