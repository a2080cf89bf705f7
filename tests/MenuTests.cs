/*
 * Drives the menus from a fresh boot with StartRun scripts and checks the printed screen text,
 * sounds, store and leaderboard messages and the saved values. The tests cover mode unlocks paid
 * in coins, options, free coins, purchases, multiplayer turns and music. All tests share the xUnit
 * collection named on the class, so they run one after another and not in parallel with each
 * other. APaidPurchaseCreditsItsCoins needs that, since it drives the host's static state and an
 * environment variable in this process instead of going through StartRun.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The menus' own jobs, each run from the start on made input.</summary>
    [Collection("In this process")]
    public class MenuTests
    {
        // Round with RANDOM_SEED=1: EASY BASIC calls Red first; Cargo_0 is Red, Cargo_3 Green.
        static readonly string WrongDrop = StartRun.Drop("Cargo_3") + "wait 6; ";
        // EASY EXPLOSIVE (unlocked with the first 100 coins) calls Blue first; Cargo_1 is Blue, Cargo_0 Red.
        static readonly string ExplosiveRound = "tap Button_Single; wait 1; tap Button_Stage1; wait 0.5; tap Button_Play; wait 3; tap Button_Play; wait 3; " +
            StartRun.Drop("Cargo_1") + "wait 1; " + StartRun.Drop("Cargo_0") + "wait 6; ";

        /// <summary>
        /// Each Part pairs a menu with the text it must show. The Single menu shows Basic with a
        /// best score and no multiplier. The locked first stage shows Explosive at 100 coins and
        /// x1.5 with an Unlock button. The Multi menu shows a CoinValue of 10. Backing out of
        /// Options returns to the Single text.
        /// </summary>
        [Fact]
        public void MenuButtonsOpenTheirMenusAndTheStagePanelShowsTheMode()
        {
            using (var run = new StartRun())
            {
                string output = run.Run(StartRun.Boot + "tap Button_Single; wait 1; show; tap Button_Stage1; wait 0.5; show; tap Button_Back; wait 1; " +
                    "tap Button_Multi; wait 1; show; tap Button_LocalBack; wait 1; tap Button_Customize; wait 1; show; tap Menu_Customize/Button_Back; wait 1; " +
                    "tap Button_Options; wait 1; show; tap Menu_Option/OptionPanel/Button_Back; wait 1; show; tap Button_Quit; wait 1");
                string single = StartRun.Part(output, "tap Button_Single", "tap Button_Stage1");
                Assert.Contains("StageModeName: Basic", single);
                Assert.Contains("ScoreLabel: Best score", single);
                Assert.DoesNotContain("MultiplierValue", single);
                string locked = StartRun.Part(output, "tap Button_Stage1", "tap Button_Back");
                Assert.Contains("StageModeName: Explosive", locked);
                Assert.Contains("CoinValue: 100", locked);
                Assert.Contains("MultiplierValue: x1.5", locked);
                Assert.Contains("UI_Text: Unlock", locked);
                Assert.Contains("CoinValue: 10", StartRun.Part(output, "tap Button_Multi", "tap Button_LocalBack"));
                Assert.Contains("UI_Text: Cargo", StartRun.Part(output, "tap Button_Customize", "tap Menu_Customize"));
                Assert.Contains("UI_Label: Graphics", StartRun.Part(output, "tap Button_Options", "tap Menu_Option"));
                Assert.Contains("UI_Text: Single", StartRun.Part(output, "tap Menu_Option", "tap Button_Quit"));
                Assert.Contains("Application.Quit", StartRun.Part(output, "tap Button_Quit"));
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void PlayOnALockedModeSpendsItsCoinsAndSavesTheUnlock()
        {
            using (var run = new StartRun())
            {
                // NORMAL EXPLOSIVE needs EASY EXPLOSIVE first; EASY EXPLOSIVE costs 100; EASY MIXED 200 is too dear then.
                string output = run.Run(StartRun.Boot + "tap Button_Single; wait 1; tap Button_Stage4; wait 0.5; tap Button_Play; wait 1; show; " +
                    "tap Button_Stage1; wait 0.5; tap Button_Play; wait 3; show; tap Button_Stage2; wait 0.5; tap Button_Play; wait 1; show");
                // Stage4 is still locked behind EASY EXPLOSIVE, so Play only sounds snd_Locked and
                // no coin offer (CoinAmount0) opens.
                string cannot = StartRun.Part(output, "tap Button_Play", "tap Button_Stage1");
                Assert.Contains("play snd_Locked", cannot);
                Assert.DoesNotContain("CoinAmount0", cannot);
                // Stage1's 100 coins take the starting 100 down to 0, and the panel then shows
                // level 2-1 and a Play button instead of Unlock.
                string bought = StartRun.Part(output, "tap Button_Stage1", "tap Button_Stage2");
                Assert.Contains("UI_Coin: 0", bought);
                Assert.Contains("UI_Level: 2-1", bought);
                Assert.Contains("UI_Text: Play", bought);
                // With 0 coins, the 200 for EASY MIXED cannot be paid, so Play opens the coin
                // offers, whose first entry reads 300.
                Assert.Contains("CoinAmount0: 300", StartRun.Part(output, "tap Button_Stage2"));
                Dictionary<string, string> save = run.Save();
                Assert.Equal("0", save["ETC_Coin"]);
                // The test expects the bought mode's key as 0 and both modes that stayed locked as
                // 1.
                Assert.Equal("0", save["Unlock_EASY_EXPLOSIVE"]);
                Assert.Equal("1", save["Unlock_NORMAL_EXPLOSIVE"]);
                Assert.Equal("1", save["Unlock_EASY_MIXED"]);
            }
        }

        [Fact]
        public void OptionsChangeWithTheArrowsAndAreSavedWhenTheMenuCloses()
        {
            using (var run = new StartRun())
            {
                string output = run.Run(StartRun.Boot + "tap Button_Options; wait 1; tap Button_BGMVolume/ColliderR; wait 0.2; tap Button_SEVolume/ColliderL; wait 0.2; " +
                    "tap Button_Graphic/ColliderR; wait 0.2; tap Button_Language/ColliderR; wait 0.5; show; tap Menu_Option/OptionPanel/Button_Back; wait 1; show");
                string open = StartRun.Part(output, "tap Button_BGMVolume", "tap Menu_Option");
                // SE was lowered by its left arrow before the later taps, so their button sound
                // plays at 0.9, the same value that is saved as Option_SE.
                Assert.Contains("[audio] play Push_000 volume 0.9", open);
                Assert.Contains("UI_Text: Hoch", open);
                Assert.Contains("UI_Text: Deutsch", open);
                // The language switch changes the texts at once, before the menu closes, and no
                // save line appears until Back is tapped.
                Assert.Contains("FreeCoinsText: Gratis-Münzen", open);
                Assert.DoesNotContain("SAVE GAME DATA", open);
                Assert.Contains("UI_Text: Einzel", StartRun.Part(output, "tap Menu_Option"));
                Dictionary<string, string> save = run.Save();
                // One arrow each leaves BGM at 0.6, SE at 0.9, graphics at index 2 (shown as Hoch)
                // and language at index 1 (Deutsch).
                Assert.Equal("0.6", save["Option_BGM"]);
                Assert.Equal("0.9", save["Option_SE"]);
                Assert.Equal("2", save["Option_Graphic"]);
                Assert.Equal("1", save["Option_Languages"]);
            }
        }

        [Fact]
        public void FreeCoinsAndTheEggShowOnTheCoinDisplay()
        {
            using (var run = new StartRun())
            {
                // Five slow taps (0.6 s apart) give nothing; of ten quick ones (0.1 s apart) the fifth gives 10.
                string slow = string.Concat(Enumerable.Repeat("click MainUI OnButtonCheat; wait 0.6; ", 5));
                string quick = string.Concat(Enumerable.Repeat("click MainUI OnButtonCheat; wait 0.1; ", 10));
                string output = run.Run(StartRun.Boot + "click MainUI OnButtonShowMainASD; wait 2; show; " + slow + "show; " + quick + "wait 1; show");
                string ad = StartRun.Part(output, "click MainUI OnButtonShowMainASD", "click MainUI OnButtonCheat");
                // The ad lifts 100 to 150 with a +50 message. The five slow taps leave 150, and
                // after the quick ones the display reads 160, the 10 from the fifth quick tap.
                Assert.Contains("GotCoinText: +50", ad);
                Assert.Contains("UI_Coin: 150", ad);
                Assert.Contains("UI_Coin: 150", StartRun.Part(output, "wait 0.6", "wait 0.1"));
                // The split count minus one is the number of occurrences, so GetMoney must play
                // exactly once in the whole output.
                Assert.Equal(1, output.Split("play GetMoney").Length - 1);
                Assert.Contains("UI_Coin: 160", StartRun.Part(output, "wait 1"));
            }
        }

        [Fact]
        public void PurchasesAnswerUnpaidAndCreditNothing()
        {
            using (var run = new StartRun())
            {
                string output = run.Run(StartRun.Boot + "click CoinDisplay OnButtonAddCoin; wait 0.5; show; click MainUI OnButtonBuyCoin 2; wait 1; " +
                    "click MainUI OnButtonRemoveADS; wait 1; tap Button_Options; wait 1; tap Button_RestorePurchase; wait 1; show");
                // No payment is armed here, so every buy fails as PaymentDeclined and restore
                // fails. The shop still lists its offers (the third reads 2000), coins stay at
                // 100, ads are still offered for removal and ProcessPurchase never runs.
                Assert.Contains("OnPurchaseFailed: FAIL. Product: 'buycoin3', PurchaseFailureReason: PaymentDeclined", output);
                Assert.Contains("OnPurchaseFailed: FAIL. Product: 'removeads', PurchaseFailureReason: PaymentDeclined", output);
                Assert.Contains("RestorePurchases FAIL", output);
                Assert.Contains("CoinAmount2: 2000", StartRun.Part(output, "show", "click MainUI OnButtonBuyCoin"));
                string shown = StartRun.Part(output, "tap Button_RestorePurchase");
                Assert.Contains("UI_Coin: 100", shown);
                Assert.Contains("RemoveAdsText: Remove ads", shown);
                Assert.DoesNotContain("ProcessPurchase", output);
            }
        }

        /// <summary>In this process, so that the test's own call makes the billing stand-in pay.</summary>
        [Fact]
        public void APaidPurchaseCreditsItsCoins()
        {
            // A new temporary folder for each run keeps this save apart from others. The variable
            // is set before the scene is built, so the game writes its save where the check at the
            // end reads it.
            string data = Path.Combine(Path.GetTempPath(), "tower-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
            try
            {
                // Reset clears the host, and the scene is then built between BeginScene and
                // EndScene. The waits and the tap on no object take the game past the scan screen
                // to the menu, where the coin offers are opened.
                UnityEngine.Host.Reset();
                UnityEngine.Host.BeginScene();
                Start.MainScene.Build();
                UnityEngine.Host.EndScene();
                UnityEngine.Host.Wait(2);
                UnityEngine.Host.Tap(null);
                UnityEngine.Host.Wait(2);
                MainUIManager.GetInstance.OnShowBuyCoin();
                int coins = GameData.GetInstance.userCoin;
                // Each offer is armed for one paid purchase before it is bought, so the coins grow
                // by 300, 1000 and 2000 in turn: from a start of c they read c+300, c+1300 and
                // c+3300.
                foreach (int i in new[] { 0, 1, 2 })
                {
                    UnityEngine.Purchasing.StandInStoreController.PayNextPurchaseForTest();
                    MainUIManager.GetInstance.OnButtonBuyCoin(i);
                    coins += new[] { 300, 1000, 2000 }[i];
                    Assert.Equal(coins, GameData.GetInstance.userCoin);
                }
                // A fourth buy of offer 0, with nothing armed, adds nothing even after a second of
                // game time.
                MainUIManager.GetInstance.OnButtonBuyCoin(0);
                UnityEngine.Host.Wait(1);
                Assert.Equal(coins, GameData.GetInstance.userCoin);
                Assert.Empty(UnityEngine.Host.errors);
                // The save on disk is encrypted; once decrypted, it must hold the final total on
                // its own ETC_Coin line.
                string save = DataLocking.DecryptString(File.ReadAllText(Path.Combine(data, "UserData.SAV")));
                Assert.Contains("ETC_Coin," + coins + "\n", save);
            }
            finally
            {
                // The cleanup runs even when an assertion fails, so the host state, the variable
                // and the folder are all cleared either way.
                UnityEngine.Host.Reset();
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void ARoundsBestIsReportedToTheBoardOfItsMode()
        {
            using (var run = new StartRun())
            {
                string output = run.Run(StartRun.Boot + ExplosiveRound + "click GameUI OnButtonQuit; wait 3; tap Button_Leaderboard_Stage; wait 1; " +
                    "tap Button_Back; wait 1; tap Button_Leaderboard; wait 1");
                // The Explosive round's best of 1100 is reported to the EXP_EASY board. The stage
                // button shows that board, and the general button lists it on an indented line.
                // The newline in the second search keeps it from matching
                // Button_Leaderboard_Stage.
                Assert.Contains("[Play Games] leaderboard YOUR_LEADERBOARD_ID_EXP_EASY: 1100", StartRun.Part(output, "tap Button_Leaderboard_Stage", "tap Button_Back"));
                Assert.Contains("  YOUR_LEADERBOARD_ID_EXP_EASY: 1100", StartRun.Part(output, "tap Button_Leaderboard\n"));
            }
        }

        [Fact]
        public void TheEncryptedSaveKeepsCoinsUnlocksBestsAndOptionsOverARestart()
        {
            using (var run = new StartRun())
            {
                run.Run(StartRun.Boot + ExplosiveRound + "click GameUI OnButtonQuit; wait 3; tap Button_Back; wait 1; " +
                    "tap Button_Options; wait 1; tap Button_BGMVolume/ColliderR; wait 0.2; tap Button_Language/ColliderR; wait 0.5; tap Menu_Option/OptionPanel/Button_Back; wait 1");
                // The plain file text must not contain the ETC_Coin key, so the save is not
                // written in clear.
                Assert.DoesNotContain("ETC_Coin", File.ReadAllText(Path.Combine(run.DataPath, "UserData.SAV")));
                string output = run.Run(StartRun.Boot + "show; tap Button_Single; wait 1; tap Button_Stage1; wait 0.5; show");
                // After the restart, the 0.6 music volume, the German text, the coin count of 1,
                // level 2-1 and the 1100 best all come back from the save.
                Assert.Contains("[audio] music Main_Day volume 0.6", output);
                Assert.Contains("UI_Coin: 1", output);
                Assert.Contains("UI_Text: Einzel", output);
                string stage = StartRun.Part(output, "tap Button_Stage1");
                Assert.Contains("UI_Level: 2-1", stage);
                Assert.Contains("ScoreValue: 1100", stage);
                // 16777217 is 2^24 + 1, the first whole number a float cannot hold (it would read
                // back as 16777216). The exact value coming back shows that coins do not pass
                // through a float between the save and the display.
                run.Preset("ETC_Coin,16777217");
                Assert.Contains("UI_Coin: 16777217", run.Run(StartRun.Boot + "show"));
            }
        }

        [Fact]
        public void TwoPlayersPayTenCoinsTakeTurnsAndTheLoserOfARoundGivesThePoint()
        {
            using (var run = new StartRun())
            {
                // With RANDOM_SEED=1 the round calls Red (Cargo_0), Blue (Cargo_1), Green (Cargo_3); P2 then drops
                // the blue Cargo_4 and loses. In the rematch P1's first box, Cargo_4, is the wrong colour.
                string output = run.Run(StartRun.Boot + "tap Button_Multi; wait 1; tap Button_Container/ColliderR; wait 0.2; tap Button_Mode/ColliderR; wait 0.2; show; " +
                    "tap Button_Container/ColliderL; wait 0.2; tap Button_Mode/ColliderL; wait 0.2; tap Menu_Multiplayer/Button_Play; wait 3; " +
                    StartRun.Drop("Cargo_0") + "show; wait 2; " + StartRun.Drop("Cargo_1") + "show; click GameUI OnButtonPause; click GameUI OnButtonResume; wait 0.1; show; " +
                    StartRun.Drop("Cargo_3") + "wait 1; " + StartRun.Drop("Cargo_4") + "wait 1; show; click GameUI OnButtonRetry; wait 3; " + StartRun.Drop("Cargo_4") + "wait 1; show");
                // The right arrows switch the container and the mode to Explosive and Normal; the
                // left arrows then set both back before Play.
                string arrows = StartRun.Part(output, "tap Button_Container/ColliderR", "tap Button_Container/ColliderL");
                Assert.Contains("StageModeName: Explosive", arrows);
                Assert.Contains("Mode_Normal: Normal", arrows);
                // The flow arrows point one way after the first player's drop and the other way
                // after the second's, showing the turn passing.
                Assert.Contains("FlowText:   <<   <<   << ", StartRun.Part(output, "tap Cargo_0", "tap Cargo_1"));
                Assert.Contains("FlowText:  >>   >>   >>  ", StartRun.Part(output, "tap Cargo_1", "click GameUI OnButtonPause"));
                // A pause during the switch: back in the round, the marker has moved and the arrows are gone.
                Assert.DoesNotContain("FlowText", StartRun.Part(output, "click GameUI OnButtonResume", "tap Cargo_3"));
                // P2's blue Cargo_4 ends the first round and the point goes to P1. In the rematch,
                // P1's wrong first drop gives P2 a point, for 1 to 1.
                string first = StartRun.Part(output, "tap Cargo_4", "click GameUI OnButtonRetry");
                Assert.Contains("Result_PointP1: 1", first);
                Assert.Contains("Result_PointP2: 0", first);
                string rematch = StartRun.Part(output, "click GameUI OnButtonRetry");
                Assert.Contains("Result_PointP1: 1", rematch);
                Assert.Contains("Result_PointP2: 1", rematch);
                // 100 coins, less 10 for each round, plus a coin for each of the first round's three good drops.
                Assert.Equal("83", run.Save()["ETC_Coin"]);
                // A multiplayer round never shows UI_Score.
                Assert.DoesNotContain("UI_Score", output);
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void MusicChangesBetweenMenuAndRoundAndEffectsPlayByName()
        {
            using (var run = new StartRun())
            {
                string output = run.Run(StartRun.SingleRound + WrongDrop + "click GameUI OnButtonQuit; wait 3");
                // The menu music plays before the Single tap and a button sound plays after it.
                // The round switches to Game_Day, the wrong drop brings an explosion sound, and
                // quitting brings Main_Day back.
                Assert.Contains("[audio] music Main_Day", StartRun.Part(output, "wait 2", "tap Button_Single"));
                Assert.Contains("[audio] play Push_001", StartRun.Part(output, "tap Button_Single", "wait 1"));
                string round = StartRun.Part(output, "click MainUI OnButtonTutorial", "click GameUI OnButtonQuit");
                Assert.Contains("[audio] music Game_Day", round);
                Assert.Contains("[audio] play Explosion_000", round);
                Assert.Contains("[audio] music Main_Day", StartRun.Part(output, "click GameUI OnButtonQuit"));
            }
        }
    }
}
