/*
 * Checks the tutorial offer made on the first Play of a new save. Yes runs the guided round line
 * by line and ends in an easy basic round; no starts a normal round at once. Either answer saves
 * ETC_ShowTutorial as 0, so the next Play makes no offer. The guide's speech is read from the
 * printed bubble texts and compared in order with the expected lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// Stops after Play, leaving the tutorial question open for each test to answer.
        /// </summary>
        const string Play = StartRun.Boot + "tap Button_Single; wait 1; tap Button_Play; wait 1; ";

        /// <summary>
        /// The guide's expected lines, in the order they must first appear.
        /// </summary>
        static readonly string[] Lines = {
            "Hi! I'm the harbor seagull.", "Let me show you how to play.", "Tap the screen to go on.", "Watch the colour I call!",
            "Push the green container off the tower!", "Nice! Dropping the called colour scores points.", "Now push the green one on the 2nd floor!",
            "Careful: a wrong colour ends the game.", "Lower floors are risky but give more points.", "This green one holds an item. Push it off!",
            "You got an item! Tap the item button to use it.", "With Remove you can erase a container.", "Tap a container to erase it.",
            "Well done! The tower is cleared.", "Clear towers to earn coins and unlock stages.", "You're ready. Good luck!" };

        [Fact]
        public void YesRunsTheGuidedRoundToContinueAndAnEasyBasicRound()
        {
            using (var run = new StartRun())
            {
                // The bare taps advance the guide's lines, and each drop, item use and erase
                // answers one step; the comments name each step.
                string output = run.Run(Play + "show; click MainUI OnButtonTutorial True; wait 1; show; " +
                    "tap; wait 0.5; show; tap; wait 0.5; show; tap; wait 0.5; show; tap; wait 3; show; " +   // the guide's lines 0..3, then the seagull
                    StartRun.Drop("Cargo_16") + "wait 0.5; show; wait 5; show; " +                                     // waypoint 0: green box, floor 6
                    StartRun.Drop("Cargo_4") + "wait 0.5; show; tap; wait 0.5; show; tap; wait 4; show; " +            // waypoint 1: floor 2, two taps
                    StartRun.Drop("Item_12") + "wait 4; show; tap; wait 0.5; show; " +                                 // waypoint 2: the item box; a tap waits for the item
                    "click GameUI OnButtonItem; wait 0.5; show; tap; wait 0.5; show; tap; wait 0.5; show; " + // item used; a tap waits for an erase
                    "tap Cargo_0; wait 1; show; tap; wait 0.5; show; tap; wait 0.5; show; tap; wait 1; show; " +
                    "tap Continue; wait 2; show; tap Item_10");
                Assert.Contains("TutorialQuestion: Tutorial?", output.Substring(0, output.IndexOf("> click MainUI")));
                var shown = new List<string>();
                // Collects each bubble text once, in first-seen order, so the repeated shows of
                // one line count once.
                foreach (Match m in Regex.Matches(output, @"(?:Steven|Seagull)Bubble: (.*)"))
                    if (!shown.Contains(m.Groups[1].Value.Trim())) shown.Add(m.Groups[1].Value.Trim());
                Assert.Equal(Lines, shown);
                // The item-use line must come after the item click, so a bare tap alone cannot
                // pass that step.
                Assert.True(output.IndexOf(Lines[11]) > output.IndexOf("> click GameUI OnButtonItem"), "a tap moved past the item step");
                Assert.True(output.IndexOf(Lines[13]) > output.IndexOf("> tap Cargo_0"), "a tap moved past the erase step");
                // The Continue button shows only after the last line.
                Assert.True(output.IndexOf("UI_Text: Continue") > output.LastIndexOf(Lines[15]), "Continue came before the last line");

                string next = output.Substring(output.IndexOf("> tap Continue"));
                Assert.Contains("[GC] OnGameStart", next);
                Assert.DoesNotContain("Bubble:", next);
                Assert.DoesNotContain("no object named Item_10", next); // an easy basic tower holds item boxes; the tutorial's none
                Assert.DoesNotContain("Error:", output);
                // Taking the tutorial also saves the offer as made.
                Assert.Equal("0", run.Save()["ETC_ShowTutorial"]);
            }
        }

        [Fact]
        public void NoStartsANormalRoundAndTheOfferIsMadeOnlyOnce()
        {
            using (var run = new StartRun())
            {
                string first = run.Run(Play + "show; click MainUI OnButtonTutorial False; wait 1; show");
                Assert.Contains("TutorialQuestion: Tutorial?", first);
                string round = first.Substring(first.IndexOf("> click MainUI"));
                Assert.Contains("[GC] OnGameStart", round);
                Assert.Contains("UI_ConCount: 0 / 30", round);
                Assert.DoesNotContain("Bubble:", round);
                Assert.Equal("0", run.Save()["ETC_ShowTutorial"]);

                // The second run reuses the save, so Play goes straight into a round.
                string second = run.Run(Play + "show");
                Assert.DoesNotContain("TutorialQuestion", second);
                Assert.Contains("[GC] OnGameStart", second.Substring(second.IndexOf("> tap Button_Play")));
            }
        }
    }
}
