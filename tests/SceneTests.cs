/*
 * Checks the menus and side scenes: the skin shop, achievements with the rate prompt, and the
 * example and teaser scenes picked by scene name. Most tests run the host as its own process
 * through StartRun and read what it prints. One test instead builds the example scenes inside the
 * test process with UnityEngine.Host and reads object state directly, because those scenes print
 * nothing that shows the change. That test resets the shared Host state before each scene and
 * again in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Puts the class in the xUnit collection "In this process"; xUnit runs the classes of one
    /// collection one after another, not in parallel.
    /// </summary>
    [Collection("In this process")]
    public class SceneTests
    {
        [Fact]
        public void CustomizeBuysASkinForItsPriceAndTheNextRoundUsesIt()
        {
            using (var run = new StartRun())
            {
                // Two taps to the right reach Steel, which costs 200 against 100 coins. The
                // buy-coins popup is closed, left then centre moves to Wood at 100, and it is
                // bought. Back in a round, Wood_0 must exist.
                string output = run.Run(StartRun.Boot + "tap Button_Customize; wait 1; show; tap Button_Skin/ColliderR; tap Button_Skin/ColliderR; wait 0.5; show; " +
                    "tap Button_Buy; wait 1; show; click MainUI OnButtonOffBuyCoin False; tap Button_Skin/ColliderL; tap Button_Skin/ColliderC; wait 0.5; show; " +
                    "tap Button_Buy; wait 3; show; tap Button_Back; wait 1; tap Button_Single; wait 1; tap Button_Play; wait 1; " +
                    "click MainUI OnButtonTutorial False; wait 1; tap Wood_0");
                Assert.Contains("UI_Text: Cargo", StartRun.Part(output, "tap Button_Customize"));
                string steel = StartRun.Part(output, "tap Button_Buy");
                // Read from the start of the output up to the first buy, where the Steel skin and
                // its price show.
                Assert.Contains("UI_Text: Steel", output.Substring(0, output.IndexOf("> tap Button_Buy")));
                Assert.Contains("UI_Price: 200", output.Substring(0, output.IndexOf("> tap Button_Buy")));
                // The popup is read up to the click that closes it, and the coins are untouched.
                Assert.Contains("CoinAmount0: 300", steel.Substring(0, steel.IndexOf("> click"))); // 200 > 100 coins: the buy-coins popup
                Assert.Contains("UI_Coin: 100", steel.Substring(0, steel.IndexOf("> click")));
                // Part would find the first buy, so the Wood purchase is located with LastIndexOf.
                string wood = output.Substring(output.LastIndexOf("> tap Button_Buy"));
                string back = StartRun.Part(output, "tap Button_Skin/ColliderC");
                // The part starts at the first ColliderC tap and is cut at the next buy, so it
                // reads Wood's price.
                Assert.Contains("UI_Price: 100", back.Substring(0, back.IndexOf("> tap Button_Buy")));
                // Buying Wood for 100 spends all 100 coins.
                Assert.Contains("UI_Coin: 0", wood);
                // After the purchase the buy label no longer shows for Wood.
                Assert.DoesNotContain("UI_Text: Buy", wood.Substring(0, wood.IndexOf("> tap Button_Back")));
                // The round after the purchase builds its tower from Wood boxes, so Wood_0 exists
                // to be tapped.
                Assert.DoesNotContain("no object named Wood_0", output);
                Assert.DoesNotContain("Error:", output);
                var save = run.Save();
                Assert.Equal("0", save["ETC_Coin"]);
                Assert.Equal("0", save["Unlock_Wood"]);
                // The save records the spent coins, the Wood unlock value and the chosen skin
                // index.
                Assert.Equal("1", save["ETC_ContainerIndex"]);
            }
        }

        [Fact]
        public void CustomizeCyclesEverySkinThroughItsFiveColours()
        {
            using (var run = new StartRun())
            {
                // The hidden achievement comes once all 10 skins have shown all 5 colours.
                string skin = string.Concat(Enumerable.Repeat("tap Button_Skin/ColliderC; ", 5));
                // Ten rounds of five centre taps and one right tap: 60 taps in all, stepping each
                // skin through its colours and then on to the next skin.
                string output = run.Run(StartRun.Boot + "tap Button_Customize; wait 1; " + string.Concat(Enumerable.Repeat(skin + "tap Button_Skin/ColliderR; ", 10)));
                Assert.Contains("Hidden Achievement", output);
            }
        }

        [Fact]
        public void AnAchievementUnlockShowsTheRatePromptOnceAndTheTrophyList()
        {
            using (var run = new StartRun())
            {
                // With Cargo_0 red called first, dropping blue Cargo_1 is a wrong colour and ends
                // the round at once.
                string GameOver = StartRun.Boot + "tap Button_Single; wait 1; tap Button_Play; wait 1; " + StartRun.Drop("Cargo_1") + "wait 3; show; ";
                // ETC_ShowTutorial 0 skips the tutorial offer, and Progress_GameOver 29 means this
                // game over reaches 30.
                run.Preset("ETC_ShowTutorial,0", "Progress_GameOver,29");
                string output = run.Run(GameOver + "click RateUs OnButtonLater; wait 0.5; show; click GameUI OnButtonQuit; wait 2; key Escape; wait 1; tap Button_Trophy; wait 1");
                Assert.Contains("UNLOCK KEY </color> : DoItAgain", output);
                Assert.Contains("[Play Games] achievement unlocked: " + ACHIEVEMENT_KEY.API_KEY[(int)ACHIEVEMENT.DoItAgain], output);
                // The rate prompt appears before Later is clicked, and not after.
                Assert.Contains("RateUsText:", output.Substring(0, output.IndexOf("> click RateUs")));
                Assert.DoesNotContain("RateUsText:", StartRun.Part(output, "click RateUs"));
                // The trophy list shows the new achievement at 100%.
                Assert.Contains(ACHIEVEMENT_KEY.API_KEY[(int)ACHIEVEMENT.DoItAgain] + ": 100%", StartRun.Part(output, "tap Button_Trophy"));
                Assert.DoesNotContain("Error:", output);
                var save = run.Save();
                Assert.Equal("0", save["Achievement_DoItAgain"]);
                Assert.Equal("30", save["Progress_GameOver"]);
                // Later pushes the next prompt date three days past today.
                Assert.Equal(DateTime.Today.AddDays(3), DateTime.Parse(save["ETC_RateUsTime"], CultureInfo.InvariantCulture));

                // Another unlock within the three days of "Later": no prompt.
                run.Preset("Achievement_DoItAgain,1", "Progress_GameOver,29");
                output = run.Run(GameOver);
                Assert.Contains("UNLOCK KEY </color> : DoItAgain", output);
                Assert.DoesNotContain("RateUsText:", output);
            }
        }

        [Fact]
        public void ExampleScenesRunAndAnswerTheirKeys()
        {
            // The same key script is sent to each example scene, with short waits so it has
            // started before the keys and updated before show.
            const string Keys = "wait 0.5; key Z; key X; key C; key V; key LeftArrow; key RightArrow; key UpArrow; key DownArrow; wait 0.5; show";
            using (var run = new StartRun())
            {
                foreach (string scene in new[] { "BasicExample", "MultiplayerBasicExample", "InterfaceMovement" })
                    Assert.DoesNotContain("Error:", run.Run(Keys, scene));
                // This example scene is expected to print the deprecation error.
                Assert.Contains("Error: Custom profiles are now deprecated", run.Run(Keys, "KeyboardAndMouseExample"));
                Assert.Contains("Title: Container Tower", run.Run(Keys, "TeaserBlink"));

                // The explosion must come only after E, not after Z.
                string point = run.Run("wait 0.5; key Z; wait 0.5; key E; wait 0.5", "TeaserExplosionPoint");
                Assert.DoesNotContain("Explosion_000", point.Substring(0, point.IndexOf("> key E")));
                Assert.Contains("[audio] play Explosion_000", StartRun.Part(point, "key E"));

                // The explosion must come only from the CallExplode click, not from E.
                string intro = run.Run("wait 0.5; key E; wait 0.5; click IntroContainer CallExplode; wait 0.5", "TeaserIntroContainer");
                Assert.DoesNotContain("Explosion_000", intro.Substring(0, intro.IndexOf("> click")));
                Assert.Contains("[audio] play Explosion_000", StartRun.Part(intro, "click"));

                string resume = run.Run("wait 0.5; click Camera Resume; wait 1.5; show; wait 1; show", "ResumeEverything");
                Assert.Contains("[audio] play Explosion_000", resume);
                // Split on the show lines: part 1 follows the first show, 1.5 s after the click,
                // and part 2 follows the second, 2.5 s after it.
                string[] shows = resume.Split("> show");
                Assert.Contains("Text1: Container Tower", shows[1]); // text1 after 1 s, text2 after 2 s
                Assert.DoesNotContain("Text2:", shows[1]);
                Assert.Contains("Text2: Coming soon", shows[2]);
                Assert.DoesNotContain("Error:", point + intro + resume);
            }
        }
    
        /// <summary>In this process, to read what the examples' scripts change: no text shows it.</summary>
        [Fact]
        public void ExampleScenesThatShowNoTextAnswerTheirKeys()
        {
            // Uses the static UnityEngine.Host in this process; the finally block resets it so no
            // scene or error list outlives the test.
            try
            {
                Load("BasicExample");
                Transform cube = UnityEngine.Host.FindAny("Cube").transform;
                Vector3 before = cube.eulerAngles;
                Press(KeyCode.LeftArrow);
                // LeftArrow turns the cube, so its angles change.
                Assert.NotEqual(before, cube.eulerAngles);

                Load("MultiplayerBasicExample");
                Renderer player = UnityEngine.Host.FindAny("Player1").GetComponent<Renderer>();
                Press(KeyCode.Z);
                // Z turns Player1 green and X turns it red.
                Assert.Equal(Color.green, player.material.color);
                Press(KeyCode.X);
                Assert.Equal(Color.red, player.material.color);

                Load("InterfaceMovement");
                var manager = UnityEngine.Host.FindAny("Buttons").GetComponent<InterfaceMovement.ButtonManager>();
                Press(KeyCode.UpArrow);
                // UpArrow moves focus to Button2, and LeftArrow then moves it to Button1.
                Assert.Equal("Button2", manager.focusedButton.name);
                Press(KeyCode.LeftArrow);
                Assert.Equal("Button1", manager.focusedButton.name);
                // No script logged an error in any of the three scenes.
                Assert.Empty(UnityEngine.Host.errors);
            }
            finally
            {
                UnityEngine.Host.Reset();
            }
        }

        /// <summary>
        /// Clears the Host, builds the named example between BeginScene and EndScene, then steps
        /// once so the scene's scripts run before the test reads them.
        /// </summary>
        static void Load(string scene)
        {
            UnityEngine.Host.Reset();
            UnityEngine.Host.BeginScene();
            Start.Examples.Build(scene);
            UnityEngine.Host.EndScene();
            UnityEngine.Host.Step();
        }

        /// <summary>
        /// Queues the key and steps once so the scripts see the press.
        /// </summary>
        static void Press(KeyCode key)
        {
            UnityEngine.Host.Key(key);
            UnityEngine.Host.Step();
        }
    }
}
