using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Runs the start (the game's host) as its own process, as `dotnet run --project start` does,
    /// with host event lines on standard input and its own save folder as save and working folder.
    /// </summary>
    public sealed class StartRun : IDisposable
    {
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "tower-test-" + Guid.NewGuid().ToString("N"));

        public StartRun() { Directory.CreateDirectory(DataPath); }

        /// <summary>Runs the lines (then quit) and returns what the start printed.</summary>
        public string Run(string lines, string scene = null)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Start.dll") + (scene == null ? "" : " " + scene))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
                WorkingDirectory = DataPath,
            };
            info.Environment["PERSISTENT_DATA_PATH"] = DataPath;
            info.Environment["RANDOM_SEED"] = "1";
            using (Process p = Process.Start(info))
            {
                var error = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(lines.Replace("; ", "\n") + "\nquit\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000), "the start did not end");
                Assert.True(p.ExitCode == 0, output + error.Result);
                return output;
            }
        }

        /// <summary>The save file as the game reads it: decrypted, one "key,value" a line.</summary>
        public Dictionary<string, string> Save()
        {
            string text = DataLocking.DecryptString(File.ReadAllText(Path.Combine(DataPath, "UserData.SAV")));
            return text.Split('\n').Select(l => l.Trim().Split(',')).Where(p => p.Length >= 2).ToDictionary(p => p[0], p => p[1]);
        }

        /// <summary>Writes these "key,value" entries into the save the next start loads.</summary>
        public void Preset(params string[] entries)
        {
            string path = Path.Combine(DataPath, "UserData.SAV");
            var data = File.Exists(path) ? Save() : new Dictionary<string, string>();
            foreach (string[] e in entries.Select(e => e.Split(','))) data[e[0]] = e[1];
            File.WriteAllText(path, DataLocking.EncryptString(string.Concat(data.Select(kv => kv.Key + "," + kv.Value + "\n"))));
        }

        /// <summary>The output from the line "> FROM" on, up to the next "> TO" (or the end).</summary>
        public static string Part(string output, string from, string to = null)
        {
            string rest = output.Substring(output.IndexOf("> " + from));
            int end = to == null ? -1 : rest.IndexOf("> " + to, 1);
            return end < 0 ? rest : rest.Substring(0, end);
        }

        /// <summary>Drops: a tap pushes each box, it leaves the tower's trigger and lands on the ground.</summary>
        public static string Drop(params string[] names)
        {
            return string.Concat(names.Select(n => "tap " + n + "; exit " + n + " ContainerTower; collide " + n + " Ground; wait 0.1; "));
        }

        /// <summary>The boot to the main menu: sign-in, loading, the AR scan, and a tap to place the board.</summary>
        public const string Boot = "wait 2; tap; wait 2; ";

        /// <summary>Boot, then single play EASY BASIC on a new save, the tutorial offer declined: the round is up.</summary>
        public const string SingleRound = Boot + "tap Button_Single; wait 1; tap Button_Play; wait 1; click MainUI OnButtonTutorial False; wait 3; ";

        public void Dispose() { Directory.Delete(DataPath, true); }
    }
}
