// One short test a job of the game as host/ starts it.
using System.Linq;
using QuickGolf;
using UnityEngine;
using Xunit;

namespace QuickGolf.Tests
{
    /// <summary>
    /// Each test starts with NewGame, drives the game with command strings given to Run, and reads
    /// the result through Val, Get and Count; coins and game-over counts start from zero unless the
    /// setup argument sets them.
    /// </summary>
    public class JobTests : GameTest
    {
        /// <summary>
        /// Without Passed the tap leads into the Tutorial menu on Level1 instead of the timed game;
        /// before it the ball is hidden and only the tap-to-start panel shows.
        /// </summary>
        [Fact]
        public void Start_TapShowsTutorialLevelBallOnTeeAndSwingingCursor()
        {
            NewGame();
            Assert.Equal("TapToStart", Val("menu"));
            Assert.Equal("PanelTapToStart", Val("panels"));
            Assert.StartsWith("hidden", Val("ball"));
            Run(Tap);
            Assert.Equal("Tutorial", Val("menu"));
            Assert.Equal("PanelInGame PanelTutorial", Val("panels"));
            Assert.Equal("1", Val("TxtLevelNumb"));
            Assert.Equal("Level1", Val("level"));
            Assert.StartsWith("at (2.00, -4.30)", Val("ball"));
            // 6.50 is the orthographic size that Camera_SizeFitsTheScreenAndBoundsLieJustOutside
            // expects for a 960 by 640 screen.
            Assert.Equal("8.00 (size 6.50)", Val("camera"));
            string cursor = Val("cursor");
            Assert.StartsWith("Rotate", cursor);
            // Half a second with no input changes the cursor line, so the aiming cursor swings on
            // its own.
            Run("wait 0.5");
            Assert.NotEqual(cursor, Val("cursor"));
            // the scene's end disposes the menu, which lets go of the static menu events
            Object.Destroy(GameObject.Find("SceneContext"));
            // The state staying Tutorial shows that no live menu handler took the event.
            MenuTestEvent.GameOver();
            Assert.Equal(MenuStates.Tutorial, Get<MenuHandler>().State);
        }

        /// <summary>
        /// Strike holds the press for 0.5 s; after release the cursor hides, the power lies between
        /// 0.3 and 0.7, and exactly one Punch clip plays.
        /// </summary>
        [Fact]
        public void Strike_PunchForceTimesPowerOverMassTowardLastDot()
        {
            NewGame();
            Run(Tap, Strike);
            var cursor = Get<PunchCursor>();
            Assert.Equal(PunchStates.NotShown, cursor.CurrentState);
            Assert.InRange(cursor.PowerCoeff, 0.3f, 0.7f);
            // The expected velocity is the unit vector from the ball to the cursor's last dot,
            // times 12, times the power, over the mass: power 0.5 and mass 1 give speed 6 along
            // the aim, checked to three decimals per axis.
            var aim = ((Vector2)(cursor.LastCursotDot.position - Ball.GetPos)).normalized;
            var velocity = aim * 12f * cursor.PowerCoeff / Ball.RigidBall.mass;
            Assert.Equal(velocity.x, Ball.RigidBall.velocity.x, 3);
            Assert.Equal(velocity.y, Ball.RigidBall.velocity.y, 3);
            Assert.Equal(1, Count(Ball.AuSource, "Punch"));
        }

        /// <summary>
        /// Single needs exactly one coin on the level; since the balance starts at zero, the
        /// counter shows that coin's value, 1 to 5, exactly.
        /// </summary>
        [Fact]
        public void Coin_PickedUpInFlightAddsItsValue()
        {
            NewGame();
            Run(Tap, Strike, "wait 0.1; hit Coin");
            var coin = Current.Coins.Single();
            Assert.InRange(coin.Value, 1, 5);
            Assert.Equal("" + coin.Value, Val("coins"));
            Assert.False(coin.CoinTrans.gameObject.activeSelf);
            Assert.Equal(1, Count(Ball.AuSource, "Coin"));
            // only the hole gives the ball its in-hole material
            Assert.Null(Ball.ColliderBall.sharedMaterial);
            Run("hit LevelCompleteCollider");
            Assert.Equal("BallInHole", Ball.ColliderBall.sharedMaterial.name);
        }

        /// <summary>
        /// ChipIn touches no ground, so the first hole pays the +5 bonus on a zero balance, marks
        /// the tutorial passed and sets best to 2, the number the next hole shows.
        /// </summary>
        [Fact]
        public void Hole_ChipInPaysBonusHoleInOneNotAndNextTeeStartsWithTimer()
        {
            NewGame();
            Run(Tap);
            var first = Current;
            Run(ChipIn);
            Assert.Equal("CHIP IN", Val("TxtGameState"));
            Assert.Equal("+5", Val("extra"));
            Assert.Equal("5", Val("coins"));
            Assert.Equal("2", Val("best"));
            Assert.Equal(1, Count(Ball.AuSource, "ChipIn"));
            Assert.True(PrefsCenter.IsTutorialPassed);
            // NextTee's 2.6 s is checked in two parts: at 1.5 s the next hole's number shows in
            // InGameStart, and 1.1 s later the timed game begins with the close button.
            Run("wait 1.5");
            Assert.Equal("InGameStart", Val("menu"));
            Assert.Equal("2", Val("TxtLevelNumb"));
            Run("wait 1.1");
            Assert.Equal("InGameTimer", Val("menu"));
            Assert.Equal("BtnClose", Val("buttons"));
            Assert.StartsWith("Rotate", Val("cursor"));
            Assert.True(Current.GetPos.x > first.GetPos.x);
            Assert.Equal(Current.BallPos.x, Ball.Position.x);
            // The camera sits 8 units right of the new level, which lies right of the first one.
            Assert.Equal(Current.GetPos.x + 8, Camera.main.transform.position.x, 3);

            // Ground touched 0.1 s into the flight counts as contact, so this is a hole in one
            // with no bonus: coins stay 5 and best moves to 3.
            Run(Strike, "wait 0.1; hit Ground; hit LevelCompleteCollider");
            Assert.Equal("HOLE IN ONE", Val("TxtGameState"));
            Assert.Equal("5", Val("coins"));
            Assert.Equal("3", Val("best"));
            Assert.Equal(1, Count(Ball.AuSource, "HoleInOne"));
        }

        [Fact]
        public void OutOfBounds_ShowsTextAndHurtThenGameOverMenu()
        {
            NewGame();
            // The text, the hidden ball and the hurt overlay come at once; the game-over menu
            // follows only 1.5 s later.
            Run(Tap, Strike, "hit BoundRight");
            Assert.Equal("OUT OF BOUNDS", Val("TxtGameState"));
            Assert.StartsWith("hidden", Val("ball"));
            Assert.Equal("on", Val("hurt"));
            Run("wait 1.5");
            Assert.Equal("GameOver", Val("menu"));
        }

        [Fact]
        public void TimeUp_AfterTheShotTimeThenGameOverMenu()
        {
            // With Passed the tap starts the timer directly; the shot time runs out between 9.9
            // and 10.1 s, and the GameOver clip plays once on the menu's source.
            NewGame(Passed);
            Run(Tap, "wait 9.9");
            Assert.Equal("InGameTimer", Val("menu"));
            Run("wait 0.2");
            Assert.Equal("TIME IS UP", Val("TxtGameState"));
            Assert.Equal(1, Count(Get<MenuHandler>().AudioSource, "GameOver"));
            Run("wait 1.5");
            Assert.Equal("GameOver", Val("menu"));
        }

        [Fact]
        public void Close_EndsTheGameAtOnce()
        {
            // Close skips the 1.5 s wait and counts one game over, 0 to 1; at that count neither
            // the gift nor the video button shows.
            NewGame(Passed);
            Run(Tap, "click BtnClose");
            Assert.Equal("GameOver", Val("menu"));
            Assert.Equal(1, PrefsCenter.GameOversCount);
            Assert.DoesNotContain("BtnGift", Val("buttons"));
            Assert.DoesNotContain("BtnRewVideo", Val("buttons"));
        }

        [Fact]
        public void GameOverMenu_ShowsScoresTogglesSoundOpensLinksAndRestarts()
        {
            NewGame(() => { Passed(); PrefsCenter.LvlBestScore = 4; PrefsCenter.CoinsCount = 7; });
            Run(Tap, "click BtnClose");
            Assert.Equal("4", Val("TxtBestLvlNumb"));
            Assert.Equal("LEVEL 1", Val("TxtLvlAchieve"));
            Assert.Equal("7", Val("TxtCoinsQTY"));
            Assert.Equal("SoundOn", Val("IconSound"));
            // Muting and then the Like click leave the Click count at 0; the unmuting click and
            // the next one make 2, so the unmuting click is itself heard while the muting one is
            // not.
            var audio = Get<MenuHandler>().AudioSource;
            Run("click BtnSoundOn");
            Assert.Equal("SoundOff", Val("IconSound"));
            Assert.Contains("OpenURL https://www.facebook.com/quickgolf", Run("click BtnLike"));
            Assert.Equal(0, Count(audio, "Click"));
            Run("click BtnSoundOn");
            Assert.Equal("SoundOn", Val("IconSound"));
            Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", Run("click BtnResetAchievs"));
            Assert.Equal(2, Count(audio, "Click"));
            // Restart goes back to level 1 in the timed game, with the ball at that level's tee.
            Run("click BtnRestart");
            Assert.Equal("InGameTimer", Val("menu"));
            Assert.Equal("1", Val("TxtLevelNumb"));
            Assert.Equal(Current.BallPos.x, Ball.Position.x);
        }

        [Fact]
        public void Gift_OpensIntoCoinsThatGetCoinsAdds()
        {
            // The close raises the stored 2 to 3, which shows the gift; from a zero balance the
            // stored coins then equal the 20 to 40 earned.
            NewGame(() => { Passed(); PrefsCenter.GameOversCount = 2; });
            Run(Tap, "click BtnClose");
            Assert.Contains("BtnGift", Val("buttons"));
            Run("click BtnGift");
            Assert.Equal("Gift", Val("menu"));
            Run("click GiftOpen; wait 1.6");
            Assert.Equal("EarnCoins", Val("menu"));
            int coins = int.Parse(Val("TxtEarnedCoins"));
            Assert.InRange(coins, 20, 40);
            Run("click BtnGetCoins");
            Assert.Equal("GameOver", Val("menu"));
            Assert.Equal(coins, PrefsCenter.CoinsCount);
        }

        [Fact]
        public void RewardedCoins_VideoWatchedEarnsCoins()
        {
            // The close makes the count 4; with GiftCount 3 the video button shows, while
            // GameOverMenu_GiftBeforeVideoEachWhenItsTurnCame, leaving GiftCount unset, gets the
            // gift at 4.
            NewGame(() => { Passed(); PrefsCenter.GameOversCount = 3; PrefsCenter.GiftCount = 3; });
            Run(Tap, "click BtnClose");
            Assert.Contains("BtnRewVideo", Val("buttons"));
            Assert.Contains("Ads: rewarded video rewardedVideo watched to the end", Run("click BtnCoins4RewVideo"));
            Assert.Equal("EarnCoins", Val("menu"));
            int coins = int.Parse(Val("TxtEarnedCoins"));
            Assert.InRange(coins, 10, 29);
            Run("click BtnGetCoins");
            Assert.Equal(coins, PrefsCenter.CoinsCount);
        }

        // Revive from level 2, two game overs after the start.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Revive_WatchRestartsTheLevelCloseGoesToMenu(bool watch)
        {
            // IsRateUs true keeps the RateUs menu away; close and restart make the first game
            // over, then ChipIn and NextTee reach level 2.
            NewGame(() => { Passed(); PrefsCenter.IsRateUs = true; });
            Run(Tap, "click BtnClose; click BtnRestart", ChipIn, NextTee);
            var level = Current;
            // The coin is taken before leaving the bounds so the watch branch can see that revive
            // keeps it taken.
            string output = Run(Strike, "hit Coin; hit BoundRight; wait 1.5");
            Assert.Equal("Revive4Video", Val("menu"));
            Assert.DoesNotContain("Ads: interstitial", output);
            if (watch)
            {
                // Revive restarts the same Level object at number 2, with the ball on its tee x as
                // show prints it and the coin still hidden, unlike after key R.
                Assert.Contains("watched to the end", Run("click BtnRewVideoOK"));
                Assert.Equal("InGameTimer", Val("menu"));
                Assert.Equal("2", Val("TxtLevelNumb"));
                Assert.Same(level, Current);
                Assert.StartsWith("at (" + level.BallPos.x.ToString("0.00"), Val("ball"));
                Assert.False(level.Coins.Single().CoinTrans.gameObject.activeSelf);
            }
            else
            {
                // Closing the offer without watching leads to the plain game-over menu.
                Run("click BtnRewVideoClose");
                Assert.Equal("GameOver", Val("menu"));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RateUs_YesOpensTheStoreNoCloses(bool yes)
        {
            // This out-of-bounds is the third game over, which opens RateUs and sets IsRateUs
            // before any answer; only yes prints the store line, and both answers return to the
            // game-over menu.
            NewGame(() => { Passed(); PrefsCenter.GameOversCount = 2; });
            Run(Tap, Strike, "hit BoundRight; wait 1.5");
            Assert.Equal("RateUs", Val("menu"));
            Assert.True(PrefsCenter.IsRateUs);
            string output = Run(yes ? "click BtnRateUsYes" : "click BtnRateUsNo");
            Assert.Equal(yes, output.Contains("OpenURL market://details?id=com.quickgolf"));
            Assert.Equal("GameOver", Val("menu"));
        }

        [Fact]
        public void ThemeShop_BuysSelectsRefusesTooDearAndGoesBack()
        {
            // Sand costs 20: bought from 30 it leaves 10, is selected at once and sets both the
            // background and the ball material; the new-theme marker goes once the shop has been
            // left.
            NewGame(() => { Passed(); PrefsCenter.CoinsCount = 30; });
            Run(Tap, "click BtnClose");
            Assert.Equal("on", Val("newTheme"));
            Run("click BtnThemeshow");
            Assert.Equal("ThemeShow", Val("menu"));
            Assert.Equal("30", Val("TxtThemeCoins"));
            Assert.Equal("Sand 20 locked", Val("Theme_Sand"));
            Run("click BtnTheme Theme_Sand");
            Assert.Equal("Sand", Val("Theme_Sand"));
            Assert.Equal("10", Val("TxtThemeCoins"));
            Assert.Equal("Sand", Val("background"));
            Assert.Equal("BallSand", Ball.MeshRen.sharedMaterial.name);
            // Night costs 50, more than the 10 left, so it stays locked and the balance stays 10.
            Run("click BtnTheme Theme_Night");
            Assert.Equal("Night 50 locked", Val("Theme_Night"));
            Assert.Equal(10, PrefsCenter.CoinsCount);
            Run("click BtnTheme Theme_Classic");
            Assert.Equal("Classic", Val("background"));
            Run("click BtnThemeBack");
            Assert.Equal("GameOver", Val("menu"));
            Assert.Null(Val("newTheme"));
        }

        [Fact]
        public void Leaderboards_ReportBestAndReachedAchievements()
        {
            // A best of 3 is submitted and unlocks the level-2 achievement but not the level-5
            // one; the achievements button unlocks it again before showing the list.
            NewGame(() => { Passed(); PrefsCenter.LvlBestScore = 3; });
            Run(Tap, "click BtnClose");
            string output = Run("click BtnLeadeBoards");
            Assert.Contains("PlayGames: score 3 -> CgkQuickGolfBest", output);
            Assert.Contains("PlayGames: show leaderboard CgkQuickGolfBest", output);
            Assert.Contains("PlayGames: unlock achievement CgkLevel2", output);
            Assert.DoesNotContain("CgkLevel5", output);
            output = Run("click BtnAchievsShow");
            Assert.Contains("PlayGames: unlock achievement CgkLevel2", output);
            Assert.Contains("PlayGames: show achievements", output);
        }

        [Fact]
        public void Share_ScreenshotWithTheMessageWhileThePanelIsHidden()
        {
            NewGame(Passed);
            // Share hides the game-over panel; 0.7 s later the output holds the screenshot file, a
            // message with the level reached and the store link, and the panel is back.
            Run(Tap, "click BtnClose; click BtnShare");
            Assert.DoesNotContain("PanelGameOver", Val("panels"));
            Assert.Contains("screenshot.png | I reached level 1 #QuickGolf Can you beat me? | https://play.google.com/store/apps/details?id=com.quickgolf",
                Run("wait 0.7"));
            Assert.Contains("PanelGameOver", Val("panels"));
        }

        [Fact]
        public void Keys_RRestartsTheLevelSpaceShowsAnInterstitial()
        {
            NewGame(Passed);
            // Key R in flight, after a coin is taken, resets the level: the cursor aims again, the
            // ball stands still and the coin shows again.
            Run(Tap, Strike, "hit Coin; key R");
            Assert.StartsWith("Rotate", Val("cursor"));
            Assert.EndsWith("velocity (0.00, 0.00)", Val("ball"));
            Assert.True(Current.Coins.Single().CoinTrans.gameObject.activeSelf);
            Assert.Contains("Ads: interstitial quickgolf-interstitial shown", Run("key Space"));
        }

        [Fact]
        public void TestLevel_StaysAfterTheHoleAndRReplaysIt()
        {
            // A named test level stays after the hole at number 1; its flag, switched off by the
            // hit, is switched on again only by key R, which also restarts the timer and puts the
            // ball on the tee.
            NewGame(Passed, "Level3");
            Run(Tap);
            Assert.Equal("Level3", Val("level"));
            Run(ChipIn, NextTee);
            Assert.Equal("Level3", Val("level"));
            Assert.Equal("1", Val("TxtLevelNumb"));
            Assert.False(Current.Flag.enabled);
            Run("key R");
            Assert.Equal("InGameTimer", Val("menu"));
            Assert.True(Current.Flag.enabled);
            Assert.Equal(Current.BallPos.x, Ball.Position.x);
        }
    }
}
