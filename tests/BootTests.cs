/*
 * Boots the game through StartRun scripts of commands (wait, show, tap, click, key) and checks the
 * text each run prints, the save read back with Save() and the files left under DataPath. Several
 * tests call Run more than once on one StartRun, so a later boot sees the data an earlier one
 * wrote. The launch counter and the coin restore both rely on that.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootReachesTheMainMenuAndSinglePlayOpens()
        {
            using (var run = new StartRun())
            {
                string output = run.Run("wait 0.2; show; wait 2; show; tap; wait 2; show; tap Button_Single; wait 1; show");
                Assert.Contains("[Play Games] signed in as Player", output);
                // The 30 characters from the first ScanPercent line must not hold 100 %, while a
                // later line does, so the scan is seen counting up instead of finishing at once.
                // If no ScanPercent line is printed, IndexOf gives -1 and Substring throws, which
                // also fails the test.
                int rising = output.IndexOf("ScanPercent: ");
                Assert.DoesNotContain("ScanPercent: 100 %", output.Substring(rising, 30));
                Assert.Contains("ScanPercent: 100 %", output);
                Assert.Contains("[audio] music Main_Day", output);
                Assert.Contains("UI_Text: Single", output);
                // Searching only after the echoed tap command ties the Basic mode name to the
                // Single menu that this tap opened.
                Assert.Contains("StageModeName: Basic", output.Substring(output.IndexOf("> tap Button_Single")));
                Assert.DoesNotContain("Error:", output);
            }
        }

        [Fact]
        public void LaunchCounterGrowsByOneAStart()
        {
            using (var run = new StartRun())
            {
                // The counter is kept with the next save, here the one after a watched ad.
                run.Run(StartRun.Boot + "click MainUI OnButtonShowMainASD; wait 1");
                // Both runs share one DataPath, so the second boot reads what the first saved: the
                // first launch gives 1 and the next gives 2.
                Assert.Equal("1", run.Save()["ETC_Version"]);
                run.Run(StartRun.Boot + "click MainUI OnButtonShowMainASD; wait 1");
                Assert.Equal("2", run.Save()["ETC_Version"]);
            }
        }

        [Fact]
        public void RescanInTheMenuBringsTheMenuBack()
        {
            using (var run = new StartRun())
            {
                string output = run.Run(StartRun.Boot + "click MainUI OnButtonScan; wait 1; show; tap; wait 1; show");
                string scanning = output.Substring(output.IndexOf("> click MainUI OnButtonScan"));
                // Before the tap, the scan reaches 100 % and no FreeCoinsText is shown; the menu's
                // text only returns after the tap.
                Assert.DoesNotContain("FreeCoinsText", scanning.Substring(0, scanning.IndexOf("> tap")));
                Assert.Contains("ScanPercent: 100 %", scanning.Substring(0, scanning.IndexOf("> tap")));
                Assert.Contains("FreeCoinsText", scanning.Substring(scanning.IndexOf("> tap")));
            }
        }

        [Fact]
        public void ANewInstallRestoresTheCoinsFromTheCloudCopy()
        {
            using (var run = new StartRun())
            {
                run.Run(StartRun.Boot + "click MainUI OnButtonShowMainASD; wait 1");
                // The watched ad adds 50 to the starting 100 coins. After UserData.SAV is deleted,
                // the next boot still shows 150, so the value must come from a copy other than
                // that file.
                Assert.Equal("150", run.Save()["ETC_Coin"]);
                File.Delete(Path.Combine(run.DataPath, "UserData.SAV"));
                string output = run.Run(StartRun.Boot + "show");
                Assert.Contains("UI_Coin: 150", output);
            }
        }

        [Fact]
        public void BackKeyInSinglePlayGoesBackToTheMainMenu()
        {
            using (var run = new StartRun())
            {
                string output = run.Run(StartRun.Boot + "tap Button_Single; wait 1; key Escape; wait 1; show");
                Assert.Contains("UI_Text: Single", output.Substring(output.IndexOf("> key Escape")));
            }
        }
    
        [Fact]
        public void BackKeyPausesARoundAndLeavingItRestoresTheHarbour()
        {
            using (var run = new StartRun())
            {
                // A box landing on a truck stops and retags it: the next box no longer honks it.
                string truck = "tap Cargo_0; exit Cargo_0 ContainerTower; collide Cargo_0 Truck1; wait 0.5; ";
                string output = run.Run(StartRun.SingleRound + truck + "tap Cargo_1; exit Cargo_1 ContainerTower; collide Cargo_1 Truck1; wait 0.5; " +
                    "key Escape; wait 0.5; show; click GameUI OnButtonQuit; wait 3; tap Button_Play; wait 3; " + truck);
                Assert.Contains("Title: PAUSE", StartRun.Part(output, "key Escape", "click GameUI OnButtonQuit"));
                // Splitting on the honk gives two pieces only when the sound appears exactly once:
                // the first box honks, and the box landing on the retagged truck does not.
                Assert.Equal(2, StartRun.Part(output, "tap Cargo_0", "click GameUI OnButtonQuit").Split("play snd_Honk").Length);
                // After quitting and starting a new round, the same first drop honks again, so the
                // truck's tag was reset.
                Assert.Contains("play snd_Honk", StartRun.Part(output, "click GameUI OnButtonQuit"));
            }
        }

        [Fact]
        public void EachScreenshotKeyWritesTheNextNumberedFile()
        {
            using (var run = new StartRun())
            {
                run.Run(StartRun.Boot + "key F12; wait 0.5; key F12; wait 0.5");
                // Sorted, the names must be exactly the first two numbers; a third file or a
                // reused number fails the comparison.
                Assert.Equal(new[] { "QUADAVIK_Screenshot_1.png", "QUADAVIK_Screenshot_2.png" },
                    Directory.GetFiles(Path.Combine(run.DataPath, "Data", "ScreenShot")).Select(Path.GetFileName).OrderBy(f => f));
            }
        }
    }
}
