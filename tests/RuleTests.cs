// The rules the jobs rest on: level placement, the punched ball's branches, the choices after a
// game over, the shot timer and the close button, the camera's fit.
using System.Collections.Generic;
using System.Linq;
using QuickGolf;
using UnityEngine;
using Xunit;

namespace QuickGolf.Tests
{
    public class RuleTests : GameTest
    {
        /// <summary>
        /// The tutorial level's name, compared with Current.Name.
        /// </summary>
        const string Tutorial = QuickGolf.Host.SceneBuilder.TutorialLevel;

        // The level copies LevelsManager made, read from the scene.
        static List<Level> Levels(string holder, Level.LevelTypes type)
        {
            var parent = GameObject.Find(holder).transform;
            // A new Level wraps each child of the holder with the given type; the test reads
            // IsActive and positions from these wrappers as the game moves on.
            return Enumerable.Range(0, parent.childCount).Select(i => new Level(parent.GetChild(i), type)).ToList();
        }

        /// <summary>
        /// Over six holes, before each chip in, active levels sorted by x must meet: the first
        /// right-mesh vertex of one level's right field lies within 0.001 of the second left-mesh
        /// vertex of the next level's left field, in world space, and every level right of the
        /// current fits between the camera's bottom and top.
        /// </summary>
        [Fact]
        public void Levels_JoinedEdgeToEdgeInsideTheCameraOffBehindItAndRefilledAhead()
        {
            NewGame(Passed);
            Run(Tap);
            var play = Levels("LevelsHolder", Level.LevelTypes.ForPlay);
            var all = play.Concat(Levels("BtwLvlsHolder", Level.LevelTypes.BetweenLevels)).ToList();
            var ahead = new List<int>();
            int off = 0;
            for (int hole = 0; hole < 6; hole++)
            {
                var chain = all.Where(l => l.IsActive).OrderBy(l => l.GetPos.x).ToList();
                for (int i = 0; i + 1 < chain.Count; i++)
                {
                    var right = chain[i].FieldR.TransformPoint(chain[i].MeshRVertices[0]);
                    var left = chain[i + 1].FieldL.TransformPoint(chain[i + 1].MeshLVertices[1]);
                    Assert.True((right - left).magnitude < 1e-3f, chain[i].Name + " to " + chain[i + 1].Name);
                }
                var cam = Camera.main;
                float bottom = cam.ViewportToWorldPoint(Vector3.zero).y, top = cam.ViewportToWorldPoint(Vector3.one).y;
                foreach (var level in chain.Where(l => l.GetPos.x > Current.GetPos.x))
                {
                    Assert.True(level.ButtomY > bottom && level.TopY < top, level.Name);
                    // Between-levels pieces ahead must also end below PointToDown.
                    if (level.Type == Level.LevelTypes.BetweenLevels)
                        Assert.True(level.FieldR.position.y < GameObject.Find("PointToDown").transform.position.y, level.Name);
                }

                float camX = cam.transform.position.x;
                Run(ChipIn);
                // Levels more than 10 left of the camera's x taken before the shot must be off
                // after it; off only proves this happened at least once.
                foreach (var level in all.Where(l => l.GetPos.x < camX - 10))
                {
                    Assert.False(level.IsActive, level.Name);
                    off++;
                }
                // The count of play levels ahead going 2, 1, 2, 1 shows they are refilled every
                // other hole.
                ahead.Add(play.Count(l => l.IsActive && l.GetPos.x > Current.GetPos.x));
                Run(NextTee);
            }
            Assert.True(off > 0);
            Assert.Equal(new[] { 2, 1, 2, 1, 2, 1 }, ahead);
        }

        [Fact]
        public void Levels_TutorialFirstOnlyUntilPassed()
        {
            // IsRateUs true keeps RateUs from replacing the game-over menu whose restart button
            // lose clicks.
            NewGame(() => PrefsCenter.IsRateUs = true);
            Run(Tap);
            const string lose = Strike + "; hit BoundRight; wait 1.5; click BtnRestart";
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(Tutorial, Current.Name);
                Run(lose);
            }
            // Chipping in passes the tutorial; the loss on level 2 brings a revive offer, closed
            // before restarting.
            Run(ChipIn, NextTee, Strike, "hit BoundRight; wait 1.5; click BtnRewVideoClose; click BtnRestart");
            var firsts = new HashSet<string>();
            for (int i = 0; i < 4; i++)
            {
                firsts.Add(Current.Name);
                Run(lose);
            }
            // After passing, at least one of four starts with seed 1 begins on another level.
            Assert.Contains(firsts, name => name != Tutorial);
        }

        [Fact]
        public void Punched_BoundLeftStopsTheBallAndEndsTheGame()
        {
            // BoundLeft stops the ball's physics and ends the game like the right bound.
            NewGame(Passed);
            Run(Tap, Strike, "hit BoundLeft");
            Assert.False(Ball.RigidBall.simulated);
            Assert.Equal("OUT OF BOUNDS", Val("TxtGameState"));
        }

        [Fact]
        public void Punched_CoinOfAnotherLevelIsHiddenButPaysNothing()
        {
            // Another active coin is hit after the first; Execute is called directly because Run
            // fails on any ERROR, and the logged error, the hidden coin and the unchanged balance
            // show it paid nothing.
            NewGame(Passed);
            Run(Tap, Strike, "wait 0.1; hit Coin");
            int coins = PrefsCenter.CoinsCount;
            var other = Engine.Objects.First(o => o.name == "Coin" && o.activeInHierarchy);
            int start = log.GetStringBuilder().Length;
            game.Execute("hit Coin");
            Assert.Contains("ERROR: Don't find a coin", log.ToString().Substring(start));
            Assert.False(other.activeSelf);
            Assert.Equal(coins, PrefsCenter.CoinsCount);
        }

        [Theory]
        [InlineData("wait 0.1; hit Ground; hit Flag", "HOLE IN ONE", 0)] // ground first: no bonus
        [InlineData("hit Flag; wait 0.1; hit Ground", "CHIP IN", 5)]     // the hit flag is off: later ground does not count
        [InlineData("hit Ground; wait 0.1; hit Flag", "CHIP IN", 5)]     // ground in the first 0.02 s is forgotten
        public void Punched_FlagPaysTheBonusOnlyWithoutGroundContact(string shot, string text, int bonus)
        {
            // The contacts come before the hole collider; from a zero balance CoinsCount equals
            // the bonus, Flag plays once either way, and exactly one of ChipIn and HoleInOne
            // plays.
            NewGame(Passed);
            Run(Tap, Strike, shot, "hit LevelCompleteCollider");
            Assert.Equal(text, Val("TxtGameState"));
            Assert.Equal(bonus, PrefsCenter.CoinsCount);
            Assert.Equal(bonus > 0 ? "+5" : null, Val("extra"));
            Assert.Equal(1, Count(Ball.AuSource, "Flag"));
            Assert.Equal(1, Count(Ball.AuSource, bonus > 0 ? "ChipIn" : "HoleInOne"));
        }

        // Two landings at once (the second inside the 0.3 s interval), then one after the interval.
        [Theory]
        [InlineData(1f, 0f, -2f, 2)]  // falling, right of the tee
        [InlineData(1f, 4f, 2f, 2)]   // fast sideways
        [InlineData(1f, 1f, 2f, 0)]   // slow and rising
        [InlineData(0.4f, 0f, -2f, 0)] // within 0.5 of the tee
        public void Punched_FallSoundNeedsIntervalSpeedAndDistanceFromTheTee(float dx, float vx, float vy, int sounds)
        {
            NewGame(Passed);
            Run(Tap, Strike);
            // no physics here: the flight is set by hand
            Ball.Position += new Vector3(dx, 0, 0);
            Ball.RigidBall.velocity = new Vector2(vx, vy);
            // Two ground hits at once and one 0.3 s later: a count of 2 means the first and third
            // play and the second, inside the interval, does not.
            Run("wait 0.1; hit Ground; hit Ground; wait 0.3; hit Ground");
            Assert.Equal(sounds, Count(Ball.AuSource, "Fall"));
        }

        [Theory]
        [InlineData(0, false, false, false, "GameOver", false)] // the first game over: the menu alone
        [InlineData(0, false, true, false, "GameOver", false)]  // level 2, but revive is every 2 game overs
        [InlineData(2, true, false, true, "GameOver", true)]    // rate us asked before; 2 game overs since the last interstitial
        [InlineData(2, false, true, true, "RateUs", false)]     // rate us (from 3 game overs) before revive
        public void GameOver_ChoosesRateUsReviveInterstitialOrMenu(int overs, bool rated, bool level2, bool closedBefore, string menu, bool ad)
        {
            // This game over adds one to overs and closedBefore adds another through the close;
            // only the final shot's output is checked for an interstitial.
            NewGame(() => { Passed(); PrefsCenter.GameOversCount = overs; PrefsCenter.IsRateUs = rated; });
            Run(Tap);
            if (closedBefore)
                Run("click BtnClose; click BtnRestart");
            if (level2)
                Run(ChipIn, NextTee);
            string output = Run(Strike, "hit BoundRight; wait 1.5");
            Assert.Equal(menu, Val("menu"));
            Assert.Equal(ad, output.Contains("Ads: interstitial"));
        }

        [Fact]
        public void GameOverMenu_GiftBeforeVideoEachWhenItsTurnCame()
        {
            // With 3 stored, the close makes the fourth game over, showing only the gift; restart
            // and close make the fifth, showing only the video.
            NewGame(() => { Passed(); PrefsCenter.GameOversCount = 3; });
            Run(Tap, "click BtnClose");
            Assert.Contains("BtnGift", Val("buttons"));
            Assert.DoesNotContain("BtnRewVideo", Val("buttons"));
            Run("click BtnRestart; click BtnClose");
            Assert.DoesNotContain("BtnGift", Val("buttons"));
            Assert.Contains("BtnRewVideo", Val("buttons"));
        }

        [Fact]
        public void Timer_DrainsAndStartsAgainAtEachTee()
        {
            // After 5 s the indicator is near 0.5, half of a 10 s shot time.
            NewGame(Passed);
            Run(Tap, "wait 5");
            Assert.InRange(float.Parse(Val("Indicator"), System.Globalization.CultureInfo.InvariantCulture), 0.45f, 0.55f);
            // On the next tee 6 s leaves the timer running and 4.1 s more ends it, so it restarted
            // at the tee; one game over is counted in all.
            Run(ChipIn, NextTee, "wait 6");
            Assert.Equal("InGameTimer", Val("menu"));
            Run("wait 4.1");
            Assert.Equal("TIME IS UP", Val("TxtGameState"));
            Run("wait 1.5");
            Assert.Equal("GameOver", Val("menu"));
            Assert.Equal(1, PrefsCenter.GameOversCount);
        }

        [Fact]
        public void Close_ShowsAnInterstitialEveryTwoGameOvers()
        {
            // From zero game overs the first two closes show no interstitial, the third does and
            // the fourth does not.
            NewGame(Passed);
            Assert.DoesNotContain("Ads: interstitial", Run(Tap, "click BtnClose; click BtnRestart; click BtnClose; click BtnRestart"));
            Assert.Contains("Ads: interstitial", Run("click BtnClose"));
            Assert.DoesNotContain("Ads: interstitial", Run("click BtnRestart; click BtnClose"));
        }

        [Theory]
        [InlineData(960, 640, 6.5f)]   // the target ratio: the target size
        [InlineData(960, 720, 7.3125f)] // another ratio: the size scaled by it
        public void Camera_SizeFitsTheScreenAndBoundsLieJustOutside(int width, int height, float size)
        {
            // The size is 6.5 scaled by 1.5 over the screen ratio: 960 by 720 gives 6.5 × 1.5 /
            // 1.333 = 7.3125; the half width, size × ratio, is 9.75 in both rows, so the bounds
            // sit at camera x ± 10.75.
            NewGame(() => { Passed(); Screen.SetResolution(width, height, false); });
            var cam = Camera.main;
            Assert.Equal(size, cam.orthographicSize, 3);
            float half = size * width / height, x = cam.transform.position.x;
            Assert.Equal(x - half - 1, GameObject.Find("BoundLeft").transform.position.x, 3);
            Assert.Equal(x + half + 1, GameObject.Find("BoundRight").transform.position.x, 3);
        }
    }
}
