using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

namespace Game.Tests
{
    /// <summary>
    /// The built Player kept running and fed a few commands at a time, so a test can read the board before its next
    /// move: each batch is followed by `wait 0`, and its output is read up to that command's echo.
    /// </summary>
    internal sealed class PlayerSession : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder log = new StringBuilder();

        internal PlayerSession(string dataDir)
        {
            process = PlayerRun.Start(dataDir, log);
        }

        /// <summary>The game's log so far.</summary>
        internal string Log
        {
            get { lock (log) return log.ToString(); }
        }

        /// <summary>Plays the commands and returns what they printed, as a PlayerRun's output.</summary>
        internal PlayerRun Send(params string[] commands)
        {
            foreach (string c in commands) process.StandardInput.WriteLine(c);
            process.StandardInput.WriteLine("wait 0");
            process.StandardInput.Flush();
            StringBuilder output = new StringBuilder();
            while (true)
            {
                Task<string> read = process.StandardOutput.ReadLineAsync();
                if (!read.Wait(TimeSpan.FromSeconds(120)) || read.Result == null)
                    throw new TimeoutException("the Player gave no answer to: " + string.Join("; ", commands));
                if (read.Result == "> wait 0") return new PlayerRun { Output = output.ToString(), Log = Log };
                output.AppendLine(read.Result);
            }
        }

        public void Dispose()
        {
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            if (!process.WaitForExit(30000)) process.Kill(true);
            process.Dispose();
        }
    }
}
