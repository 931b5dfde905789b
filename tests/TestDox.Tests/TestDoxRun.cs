using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TestDox.Tests
{
    /// <summary>
    /// Runs the console program as its users do, and gives the folders of sample test classes
    /// </summary>
    internal static class TestDoxRun
    {
        internal static readonly string SampleFolder = typeof(TestDoxRun).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "SampleFolder").Value;

        internal static readonly string StubsFolder = Path.GetFullPath(Path.Combine(SampleFolder, "../../../../../stubs"));

        /// <summary>
        /// Starts TestDox in the given folder and returns what it printed
        /// </summary>
        internal static string Console(string workingDirectory, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = workingDirectory, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "TestDox.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }

            // The stand-in desktop opener comes first, for runs with /View
            start.Environment["PATH"] = StubsFolder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");

            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// A new empty folder, or one holding a copy of the sample assemblies
        /// </summary>
        internal static string NewFolder(bool withSamples = false)
        {
            string folder = Directory.CreateTempSubdirectory("testdox").FullName;
            if (withSamples)
            {
                foreach (string file in Directory.GetFiles(SampleFolder, "*.dll"))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
            }

            return folder;
        }
    }
}
