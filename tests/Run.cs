using System;
using System.Diagnostics;
using System.IO;

namespace Toolbox.Tests
{
    // Starts a program as its user does and gives back its exit code and what it printed.
    static class Run
    {
        // The solution builds every program into the same bin/ as these tests.
        public static string Bin(string program)
        {
            return Path.Combine(AppContext.BaseDirectory, program);
        }

        public static (int Code, string Output) Program(string file, params string[] args)
        {
            var info = new ProcessStartInfo(file) { RedirectStandardOutput = true };
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "stubs"));
            // The stubs directory goes first in the child's PATH, so names the child looks up are
            // found there before the system ones.
            info.Environment["PATH"] = stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            using (Process proc = Process.Start(info))
            {
                // Output is read to the end before waiting, so a full pipe cannot block the child.
                string output = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
                return (proc.ExitCode, output);
            }
        }
    }
}
