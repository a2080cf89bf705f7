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
    /// with host event lines on standard input and its own save folder.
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

        /// <summary>The boot to the main menu: sign-in, loading, the AR scan, and a tap to place the board.</summary>
        public const string Boot = "wait 2; tap; wait 2; ";

        public void Dispose() { Directory.Delete(DataPath, true); }
    }
}
