using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Starts a program of the solution the way a user does, and returns what it printed.</summary>
    internal static class Run
    {
        public static string Program(string assembly, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, assembly + ".dll"));
            foreach (var arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            using (var process = System.Diagnostics.Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
