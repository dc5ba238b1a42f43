// Test helper: runs a job as a player does, in the program itself: the host in its own process with the stand-in
// servers, a fresh device, the game-server script stubs/Server/start.txt followed by the job's own replies
// (tests/data/<job>.script), and the commands that log in to the main city (tests/data/login.commands) followed by
// the job's taps (tests/data/<job>.commands). Returns all that the run printed: echoed commands, dumps, the server log.
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    static class HostRun
    {
        public static string Job(string job, params string[] options)
        {
            string data = Path.GetFullPath(Path.Combine("tests", "data"));
            return Run(job, ReadIfThere(Path.Combine(data, job + ".script")),
                File.ReadAllText(Path.Combine(data, "login.commands")) + File.ReadAllText(Path.Combine(data, job + ".commands")), options);
        }

        // The same with the whole command file given (a job on the login screen, before the main city). Options go to
        // the host (--conf <json>; --run <folder> for a device that the caller keeps, instead of a fresh one).
        public static string Run(string job, string scriptText, string commandsText, params string[] options)
        {
            string run = Path.Combine(Path.GetTempPath(), "job-" + job + "-" + Path.GetRandomFileName());
            Directory.CreateDirectory(run);
            string script = Path.Combine(run, "script.txt");
            string commands = Path.Combine(run, "commands.txt");
            File.WriteAllText(script, File.ReadAllText(Path.Combine("stubs", "Server", "start.txt")) + "\n" + scriptText);
            File.WriteAllText(commands, commandsText + "\nquit\n");

            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(typeof(Host.Player).Assembly.Location);
            start.ArgumentList.Add("--free-ports");
            foreach (string arg in options)
            {
                start.ArgumentList.Add(arg);
            }
            if (System.Array.IndexOf(options, "--run") < 0)
            {
                start.ArgumentList.Add("--run");
                start.ArgumentList.Add(Path.Combine(run, "device"));
            }
            start.ArgumentList.Add(script);
            start.ArgumentList.Add(commands);
            start.WorkingDirectory = Directory.GetCurrentDirectory();
            start.RedirectStandardOutput = true;
            start.RedirectStandardInput = true;
            using (Process host = Process.Start(start))
            {
                System.Threading.Tasks.Task<string> read = host.StandardOutput.ReadToEndAsync();
                bool ended = host.WaitForExit(180000);
                if (!ended)
                {
                    host.Kill(true);
                }
                string output = read.Result;
                Assert.True(ended, job + " did not end:\n" + output);
                Frames.Delete(run);
                return output;
            }
        }

        static string ReadIfThere(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }
    }
}
