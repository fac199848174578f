using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays the game as a player would: starts stubs/Player as its own process (fresh static state)
    /// on a data folder, types the commands, and keeps what it printed, split by command.
    /// </summary>
    public sealed class PlayerSession
    {
        public readonly string Data;
        /// <summary>The Player's other options, e.g. { "--sdk", "ANYSDK" }.</summary>
        public string[] Options = new string[0];
        public string Output { get; private set; }
        /// <summary>What the game logged on standard error (Debug.Log*, exceptions).</summary>
        public string Log { get; private set; }
        /// <summary>Set by a test that means to provoke an exception; otherwise a session that shows one fails.</summary>
        public bool ExpectsException;
        Process running;
        readonly System.Text.StringBuilder output = new System.Text.StringBuilder(), log = new System.Text.StringBuilder();

        public PlayerSession(string data = null)
        {
            Data = data ?? Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>A data folder laid out from a saved state kept under tests/Data (e.g. a finished tutorial).</summary>
        public static PlayerSession From(string savedState)
        {
            PlayerSession session = new PlayerSession();
            Directory.CreateDirectory(Path.Combine(session.Data, "server"));
            File.Copy(Path.Combine(Root, "tests", "Data", savedState), Path.Combine(session.Data, "server", "state.json"));
            return session;
        }

        public static string Root
        {
            get
            {
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Game.sln"))) return dir.FullName;
                throw new DirectoryNotFoundException("Game.sln");
            }
        }

        /// <summary>Starts the game and types these commands, leaving it running; returns once it has taken up the last
        /// one (all before it answered). Play types the rest, then quit.</summary>
        public void Start(params string[] commands)
        {
            running = Launch();
            foreach (string command in commands) running.StandardInput.WriteLine(command);
            running.StandardInput.Flush();
            for (int waited = 0; waited < 300000 && !running.HasExited; waited += 100)
            {
                lock (output) if (output.ToString().Split("\n> ").Length > commands.Length) return;
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>Runs one start of the game (or the started one) with these typed commands (then quit); returns all it printed.</summary>
        public string Play(params string[] commands)
        {
            using (Process process = running ?? Launch())
            {
                running = null;
                foreach (string command in commands) process.StandardInput.WriteLine(command);
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                if (!process.WaitForExit(300000)) process.Kill(true);
                process.WaitForExit();
            }
            lock (output) Output = output.ToString();
            lock (log) Log = log.ToString();
            if (!ExpectsException)
                foreach (string text in new[] { Output, Log })
                {
                    int at = text.IndexOf("Exception", StringComparison.Ordinal);
                    Assert.True(at < 0, "the session showed an exception:\n" + text.Substring(Math.Max(0, at - 2000), Math.Min(text.Length - Math.Max(0, at - 2000), 4000)));
                }
            return Output;
        }

        Process Launch()
        {
            string config = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent.Name;
            string player = Path.Combine(Root, "stubs", "Player", "bin", config, "net10.0", "Player.dll");
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = Root,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(player);
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(Data);
            foreach (string option in Options) start.ArgumentList.Add(option);
            lock (output) output.Clear();
            lock (log) log.Clear();
            Process process = Process.Start(start);
            process.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            return process;
        }

        /// <summary>What the Player answered to the n-th typed command that starts with this text.</summary>
        public string After(string command, int n = 1)
        {
            int at = -1;
            for (int i = 0; i < n; i++)
            {
                at = Output.IndexOf("> " + command, at + 1, StringComparison.Ordinal);
                Assert.True(at >= 0, "no answer to: " + command + "\n" + Output);
            }
            int end = Output.IndexOf("\n> ", at + 1, StringComparison.Ordinal);
            return end < 0 ? Output.Substring(at) : Output.Substring(at, end - at);
        }

        /// <summary>The server stand-in's saved state for this data folder.</summary>
        public JsonElement ServerState()
        {
            return JsonDocument.Parse(File.ReadAllText(Path.Combine(Data, "server", "state.json"))).RootElement;
        }
    }
}
