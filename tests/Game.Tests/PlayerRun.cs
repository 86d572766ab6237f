/*
 * Runs the built Player as a separate dotnet process on a save folder and collects its standard
 * output and its game log, which arrives on standard error. Start launches the process and copies
 * each standard error line into a shared StringBuilder under a lock. Run writes a whole command
 * script followed by quit, waits for the process to exit and returns both texts. Shown turns the
 * indented tree printed by `show` back into slash-joined paths. PlayerSession reuses Start to keep
 * one process alive across several batches of commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Game.Tests
{
    /// <summary>Runs the built Player with a command script and a save folder, as a user would.</summary>
    internal sealed class PlayerRun
    {
        /// <summary>
        /// Everything the Player wrote to standard output, including the "&gt; " echo of each
        /// command; Shown parses it, and ShownEach splits it at each show.
        /// </summary>
        internal string Output;
        internal string Log;

        private static string PlayerDll
        {
            get
            {
                // tests/Game.Tests/bin/<Configuration>/<framework>/ -> stubs/Player/bin/<Configuration>/<framework>/Player.dll
                DirectoryInfo framework = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
                // One level up is the configuration folder, whose name is reused for the Player's
                // path.
                DirectoryInfo configuration = framework.Parent;
                // From the configuration folder, four levels up pass bin, Game.Tests and tests,
                // which reaches the repository root.
                DirectoryInfo root = configuration.Parent.Parent.Parent.Parent;
                // Reuses the test build's configuration and framework folder names, so the Player
                // has to be built with the same configuration and target framework.
                return Path.Combine(root.FullName, "stubs", "Player", "bin", configuration.Name, framework.Name, "Player.dll");
            }
        }

        internal static string NewDataDir()
        {
            // The GUID in "N" format gives 32 hex digits with no dashes; the folder itself is not
            // created here.
            return Path.Combine(Path.GetTempPath(), "game-job-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>The Player started on the save folder, its game log going into the builder.</summary>
        internal static Process Start(string dataDir, StringBuilder log)
        {
            // UseShellExecute must be false for the streams to be redirected; standard input is
            // UTF-8 without a byte order mark, so the first command is not prefixed by one.
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                StandardInputEncoding = new UTF8Encoding(false),
                UseShellExecute = false,
            };
            start.ArgumentList.Add(PlayerDll);
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(dataDir);
            Process p = Process.Start(start);
            // The handler runs on a thread-pool thread while the test may be reading the builder,
            // hence the lock; the null Data sent at end of stream adds one empty line.
            p.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            p.BeginErrorReadLine();
            return p;
        }

        internal static PlayerRun Run(string dataDir, params string[] commands)
        {
            StringBuilder log = new StringBuilder();
            using (Process p = Start(dataDir, log))
            {
                // Output is read from before any input is written, so the Player cannot stall on a
                // full output pipe while the script is still being sent.
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                // Disposing this writer closes standard input, so the Player also reaches end of
                // input after quit.
                using (StreamWriter input = new StreamWriter(p.StandardInput.BaseStream, new UTF8Encoding(false)))
                {
                    foreach (string c in commands) input.WriteLine(c);
                    input.WriteLine("quit");
                }
                // 180000 ms is three minutes; on timeout the whole process tree is killed and the
                // error names the script.
                if (!p.WaitForExit(180000))
                {
                    p.Kill(true);
                    throw new TimeoutException("the Player did not finish: " + string.Join("; ", commands));
                }
                // The parameterless wait also waits for the asynchronous standard error reads to
                // finish, so the log is complete before it is taken.
                p.WaitForExit();
                lock (log) return new PlayerRun { Output = output.Result, Log = log.ToString() };
            }
        }

        /// <summary>The lines `show` printed for the objects, each as "a/b/c annotation" with its full path.</summary>
        internal List<string> Shown()
        {
            List<string> result = new List<string>();
            List<string> path = new List<string>();
            foreach (string line in Output.Split('\n').Select(l => l.TrimEnd('\r')))
            {
                // Skips blank lines, command echoes ("> ") and lines starting with "! ".
                if (line.Length == 0 || line.StartsWith("> ") || line.StartsWith("! ")) continue;
                // Two spaces make one level: a line with 4 leading spaces has depth 2.
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string text = line.Trim();
                // The name ends at the first quote, bracket or brace, and the rest is kept as the
                // annotation.
                int mark = text.IndexOfAny(new[] { '"', '[', '{' });
                string name = (mark < 0 ? text : text.Substring(0, mark)).TrimEnd();
                // Drops the entries at this depth and below, so a sibling replaces the previous
                // node. For example, "Offset" followed by "  Music [SwitchOn]" gives "Offset/Music
                // [SwitchOn]".
                if (path.Count > depth) path.RemoveRange(depth, path.Count - depth);
                path.Add(name);
                result.Add(string.Join("/", path) + (mark < 0 ? "" : " " + text.Substring(mark)));
            }
            return result;
        }
    }
}
