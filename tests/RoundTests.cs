/*
 * Plays single rounds end to end by starting the host as its own process through StartRun and
 * feeding it a script of taps, trigger exits, collisions, waits and show commands. The tests then
 * check the printed text, cut into parts with StartRun.Part. RANDOM_SEED is fixed, so box names
 * and called colours repeat from run to run, and the expected scores, counts and coins are exact
 * numbers. Part looks for the first "> command" line, so each check reads from the first use of
 * that command. Saves are read back with StartRun.Save once the process has ended.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A round, from the start. With RANDOM_SEED=1 the EASY BASIC tower starts with
    /// Cargo_0 red (called first), then Cargo_1 blue, Item_2 blue item box, Cargo_3 green,
    /// Cargo_4 blue, Cargo_5 red, ...
    /// </summary>
    public class RoundTests
    {
        [Fact]
        public void ADropOfTheCalledColourScoresOnTheHudAndANewColourIsCalled()
        {
            // The using block deletes this run's temporary save folder at the end, and each test
            // opens its own StartRun, so no save carries over between tests.
            using (var run = new StartRun())
            {
                // Landing while still inside the tower's trigger does not count.
                string output = run.Run(StartRun.SingleRound + "collide Cargo_0 Ground; show; look NextContainer; " + StartRun.Drop("Cargo_0") + "show; look NextContainer; " +
                    StartRun.Drop("Cargo_1") + "show");
                // With no end command, Part runs to the end of the output, so an open part also
                // sees everything later. The first show follows this collide, before any tap, so
                // the count still reads 0 / 30.
                Assert.Contains("UI_ConCount: 0 / 30", StartRun.Part(output, "collide Cargo_0 Ground"));
                // Bounded by the first collide and the first tap, so this reads the colour called
                // before any drop: red, the colour of Cargo_0.
                Assert.Contains("NextContainer: ContainerRed", StartRun.Part(output, "collide Cargo_0 Ground", "tap Cargo_0"));
                // Open-ended, so it also covers the Cargo_1 drop; the checks below hold for the
                // first drop because they are the first values printed after the tap.
                string first = StartRun.Part(output, "tap Cargo_0");
                // After the red drop the call moves to blue, read here before the second tap.
                Assert.Contains("NextContainer: ContainerBlue", StartRun.Part(output, "tap Cargo_0", "tap Cargo_1"));
                Assert.Contains("[audio] play snd_PushLv2", first);
                // The first good drop scores 1100, the same number the popup shows.
                Assert.Contains("UI_Score: 1100", first);
                Assert.Contains("UI_ConCount: 1 / 30", first);
                Assert.Contains("ScorePopup(Clone): +1100", first);
                // Blue is called next: the blue box scores instead of exploding (floor 1 gives 100).
                string second = StartRun.Part(output, "tap Cargo_1");
                // 2200 is the 1100 of the red drop plus 1100 for the blue one.
                Assert.Contains("UI_Score: 2200", second);
                Assert.Contains("UI_ConCount: 2 / 30", second);
                // Checked over the whole output: neither good drop may set off the explosion
                // sound.
                Assert.DoesNotContain("Explosion_000", output);
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void AWrongColourExplodesAndEndsTheRound()
        {
            using (var run = new StartRun())
            {
                // Cargo_0 red is a good drop, then Cargo_3 green falls while blue is called. The
                // waits let each screen come up before it is shown or clicked.
                string output = run.Run(StartRun.SingleRound + StartRun.Drop("Cargo_0", "Cargo_3") + "wait 1; show; click GameUI OnButtonLeaderboard; wait 1; click GameUI OnButtonAchievement; wait 1");
                string wrong = StartRun.Part(output, "tap Cargo_3");
                Assert.Contains("[audio] play Explosion_000", wrong);
                // One drop is too few for the revive: the results come at once.
                Assert.DoesNotContain("REVIVE", wrong);
                Assert.Contains("Title: RESULT", wrong);
                // The result holds only the one good drop: 1100 points and 1 coin.
                Assert.Contains("Result_Score: 1100", wrong);
                Assert.Contains("Result_Coin: 1", wrong);
                // Once the results show, the HUD score is no longer printed.
                Assert.DoesNotContain("UI_Score", wrong);
                // The result screen's leaderboard and achievement buttons work.
                Assert.Contains("[Play Games] leaderboard", StartRun.Part(output, "click GameUI OnButtonLeaderboard"));
                Assert.Contains("[Play Games] achievements", StartRun.Part(output, "click GameUI OnButtonAchievement"));
                // The save adds the round's coin to the 100 a new save starts with: 100 + 1 = 101.
                Assert.Equal("101", run.Save()["ETC_Coin"]);
                Assert.DoesNotContain("Error:", output);
            }
        }

        /// <summary>
        /// Shared by both revive tests: five called-colour drops, then Cargo_4, which ends the
        /// round (the REVIVE checks show this). The trailing wait and show print the revive offer.
        /// </summary>
        static readonly string FiveDropsThenAWrongOne = StartRun.SingleRound + StartRun.Drop("Cargo_0", "Cargo_1", "Cargo_3", "Cargo_6", "Cargo_8", "Cargo_4") + "wait 1; show; ";

        [Fact]
        public void FiveDropsOfferTheReviveAndAWatchedAdRebuildsTheTower()
        {
            using (var run = new StartRun())
            {
                // After the ad-backed revive, tapping Cargo_0 checks that a dropped box is gone,
                // then Cargo_5 is dropped on the rebuilt tower.
                string output = run.Run(FiveDropsThenAWrongOne + "click Game(Clone) OnSelectRevive True; wait 1; show; tap Cargo_0; " + StartRun.Drop("Cargo_5") + "show");
                Assert.Contains("Title: REVIVE", StartRun.Part(output, "tap Cargo_4"));
                string revived = StartRun.Part(output, "click Game(Clone) OnSelectRevive True");
                Assert.Contains("[Ads] showing rewardedVideo", revived);
                Assert.Contains("Revive tower", revived);
                // The rebuilt tower keeps the five counted drops and their 5430 points; the wrong
                // sixth box adds to neither.
                Assert.Contains("UI_ConCount: 5 / 30", revived);
                Assert.Contains("UI_Score: 5430", revived);
                // Dropped boxes are gone; the standing ones (Cargo_5 red, still called) play on.
                Assert.Contains("no object named Cargo_0", revived);
                // The count goes on from the revive: 5 becomes 6 with Cargo_5.
                Assert.Contains("UI_ConCount: 6 / 30", StartRun.Part(output, "tap Cargo_5"));
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void AFreeReviveRebuildsTooAndDecliningTheNextShowsTheResults()
        {
            using (var run = new StartRun())
            {
                // False revives without an ad. Cargo_5 is then a good drop and Cargo_7 ends the
                // round again, and OnDontShowAds declines the second offer.
                string output = run.Run(FiveDropsThenAWrongOne + "click Game(Clone) OnSelectRevive False; wait 1; " + StartRun.Drop("Cargo_5") +
                    StartRun.Drop("Cargo_7") + "wait 1; show; click Game(Clone) OnDontShowAds; wait 1; show");
                string revived = StartRun.Part(output, "click Game(Clone) OnSelectRevive False");
                // No ad is shown on the free revive path.
                Assert.DoesNotContain("[Ads]", revived);
                Assert.Contains("Revive tower", revived);
                Assert.Contains("Title: REVIVE", StartRun.Part(output, "tap Cargo_7"));
                string results = StartRun.Part(output, "click Game(Clone) OnDontShowAds");
                Assert.Contains("Title: RESULT", results);
                // 6000 for the boxes and 510 risk bonus add up to the 6510 total.
                Assert.Contains("Result_Score: 6510", results);
                Assert.Contains("Result_Container: 6000", results);
                Assert.Contains("Result_RiskBonus: 510", results);
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void PauseResumeRetryAndQuitWork()
        {
            using (var run = new StartRun())
            {
                // Pause, tap while paused, resume. Then the pause button is pressed twice (pause
                // and unpause), Cargo_1 is dropped and 2.5 s pass. Retry follows, then quit.
                string output = run.Run(StartRun.SingleRound + StartRun.Drop("Cargo_0") + "click GameUI OnButtonPause; wait 1; show; tap Cargo_1; click GameUI OnButtonResume; wait 1; show; " +
                    "click GameUI OnButtonPause; click GameUI OnButtonPause; " + StartRun.Drop("Cargo_1") + "wait 2.5; show; " +
                    "click GameUI OnButtonRetry; wait 2; show; click GameUI OnButtonQuit; wait 2; show");
                // Part starts at the first pause click, so the slices below cut it at the first
                // resume click.
                string paused = StartRun.Part(output, "click GameUI OnButtonPause");
                Assert.Contains("Title: PAUSE", paused.Substring(0, paused.IndexOf("> click GameUI OnButtonResume")));
                // A tap while paused pushes nothing.
                Assert.DoesNotContain("[audio] play", paused.Substring(paused.IndexOf("> tap Cargo_1"), paused.IndexOf("> click GameUI OnButtonResume") - paused.IndexOf("> tap Cargo_1")));
                string resumed = StartRun.Part(output, "click GameUI OnButtonResume");
                Assert.Contains("UI_Score: 1100", resumed.Substring(0, resumed.IndexOf("> click GameUI OnButtonPause")));
                // The pause button pressed again resumes with the clock running: the score popup goes.
                string again = StartRun.Part(output, "wait 2.5", "click GameUI OnButtonRetry");
                Assert.Contains("UI_Score: 2200", again);
                // The popup from the Cargo_1 drop has gone after 2.5 s, which shows the clock ran
                // after the double pause press.
                Assert.DoesNotContain("ScorePopup", again);
                string retried = StartRun.Part(output, "click GameUI OnButtonRetry");
                // Retry starts a fresh round, so the count printed before quitting is back to 0.
                Assert.Contains("[GC] OnGameStart", retried);
                Assert.Contains("UI_ConCount: 0 / 30", retried.Substring(0, retried.IndexOf("> click GameUI OnButtonQuit")));
                string quit = StartRun.Part(output, "click GameUI OnButtonQuit");
                // Quit returns to the main menu: its music and stage mode label show, and the HUD
                // count is gone.
                Assert.Contains("[audio] music Main_Day", quit);
                Assert.Contains("StageModeName: Basic", quit);
                Assert.DoesNotContain("UI_ConCount", quit);
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void AnItemBoxGivesAnItemAndTheItemButtonUsesIt()
        {
            using (var run = new StartRun())
            {
                // Item_2 gives REMOVE: the next tapped box is taken away as a good drop, whatever its colour.
                string output = run.Run(StartRun.SingleRound + StartRun.Drop("Cargo_0", "Item_2") + "wait 1.5; show; click GameUI OnButtonItem; wait 0.5; show; tap Cargo_1; wait 0.5; show; tap Cargo_4; wait 0.5; show");
                // The 1.5 s wait lets the item from Item_2 reach its slot before show.
                string got = StartRun.Part(output, "wait 1.5");
                Assert.Contains("ItemSlot_P2_Name: Remove", got.Substring(0, got.IndexOf("> click GameUI OnButtonItem")));
                string used = StartRun.Part(output, "click GameUI OnButtonItem");
                Assert.Contains("[audio] play snd_UseItem", used);
                // Using the item empties its slot.
                Assert.DoesNotContain("ItemSlot_P2_Name", used);
                string removed = StartRun.Part(output, "tap Cargo_1");
                Assert.Contains("snd_Container_Remove", removed);
                // Cargo_0 and Item_2 made 2; the erased Cargo_1 counts as a good drop, making 3.
                Assert.Contains("UI_ConCount: 3 / 30", removed);
                // The item is spent: the next tap only pushes.
                Assert.Contains("UI_ConCount: 3 / 30", StartRun.Part(output, "tap Cargo_4"));
                Assert.DoesNotContain("Explosion_000", output);
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void AGasTankTouchedInExplosiveExplodes()
        {
            using (var run = new StartRun())
            {
                // EASY EXPLOSIVE costs the 100 starting coins to unlock, then Play starts it.
                string output = run.Run(StartRun.Boot + "tap Button_Single; wait 1; tap Button_Stage1; wait 1; tap Button_Play; wait 3; tap Button_Play; wait 3; show; tap GasTank_6; wait 1; show");
                // Open-ended from the first Play tap, so it includes the HUD of the round that
                // follows.
                Assert.Contains("UI_ConCount: 0 / 30", StartRun.Part(output, "tap Button_Play"));
                string touched = StartRun.Part(output, "tap GasTank_6");
                Assert.Contains("[audio] play Explosion_000", touched);
                Assert.Contains("Title: RESULT", touched);
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void ClearingAll30ShowsTheResultsWithTheClearBonusAndCreditsTheCoins()
        {
            using (var run = new StartRun())
            {
                // The 30 names are pushed in an order that matches the called colour each time, so
                // none explodes and the tower empties.
                string output = run.Run(StartRun.SingleRound + StartRun.Drop("Cargo_0", "Cargo_1", "Cargo_3", "Cargo_6", "Cargo_8", "Cargo_5", "Cargo_10", "Cargo_13", "Item_2", "Item_15",
                    "Cargo_16", "Cargo_4", "Cargo_17", "Cargo_11", "Cargo_7", "Item_19", "Cargo_22", "Item_25", "Cargo_18", "Cargo_21", "Cargo_26", "Cargo_27",
                    "Cargo_9", "Cargo_28", "Cargo_12", "Cargo_14", "Cargo_29", "Cargo_20", "Cargo_23", "Cargo_24") + "show");
                string last = StartRun.Part(output, "tap Cargo_24");
                Assert.Contains("[GC] Level Cleared!!!", last);
                Assert.Contains("Title: RESULT", last);
                Assert.Contains("Result_ClearBonus: 2000", last);
                // The total includes the 2000 clear bonus.
                Assert.Contains("Result_Score: 32850", last);
                // 30 coins for the boxes and 100 for passing 30000.
                Assert.Contains("Result_Coin: 130", last);
                // The 100 starting coins plus the round's 130 give 230.
                Assert.Equal("230", run.Save()["ETC_Coin"]);
                // The best score is saved under a key for the difficulty and mode played.
                Assert.Equal("32850", run.Save()["BestScore_EASY_BASIC"]);
                // Only the part before the last tap is checked, so no box exploded during the 30
                // drops.
                Assert.DoesNotContain("Explosion_000", output.Substring(0, output.IndexOf("> tap Cargo_24")));
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void TheBestScoreSurvivesARestart()
        {
            using (var run = new StartRun())
            {
                // The first run ends a round at 1100 on Cargo_3; the second run reuses the same
                // save folder and reads that save.
                run.Run(StartRun.SingleRound + StartRun.Drop("Cargo_0", "Cargo_3") + "wait 1");
                string output = run.Run(StartRun.Boot + "tap Button_Single; wait 1; show");
                // The single-play menu shows the best score saved by the earlier run.
                Assert.Contains("ScoreValue: 1100", output);
            }
        }
    }
}
