using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// Runs the game the way it is started, examples/Boot, in its own process (the game keeps static
    /// singletons), feeding the key lines on standard input. Each run gets its own temporary folder, so
    /// saved options and replays start empty unless a test hands the same folder to a later run.
    /// </summary>
    public sealed class BootRunner
    {
        public readonly string TempDir = Path.Combine(Path.GetTempPath(), "tbgfv-test-" + Guid.NewGuid().ToString("N"));
        public readonly Dictionary<string, string> Environment = new Dictionary<string, string>();

        public List<string> Run(string input)
        {
            Directory.CreateDirectory(TempDir);
            var info = new ProcessStartInfo("dotnet", "\"" + BootDll() + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.Environment["TMPDIR"] = TempDir;
            foreach (var pair in Environment) info.Environment[pair.Key] = pair.Value;

            using (var process = Process.Start(info))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException("Boot did not finish:\n" + output.Result);
                }
                return output.Result.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            }
        }

        /// <summary>The stacks printed, in order.</summary>
        public static List<string> Stacks(IEnumerable<string> lines)
        {
            return lines.Where(l => l.StartsWith("[stack] ")).Select(l => l.Substring(8)).ToList();
        }

        private static string BootDll()
        {
            var testDir = AppContext.BaseDirectory;
            var dir = new DirectoryInfo(testDir);
            while (!Directory.Exists(Path.Combine(dir.FullName, "examples"))) dir = dir.Parent;
            var relative = Path.GetRelativePath(Path.Combine(dir.FullName, "tests"), testDir);
            return Path.Combine(dir.FullName, "examples", "Boot", relative, "Boot.dll");
        }
    }
}
