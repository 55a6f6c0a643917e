using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The start program in a process of its own, with the user's actions as its input lines;
    /// home and external storage lie in the folder given.
    /// </summary>
    public static class StartProgram
    {
        /// <summary>Runs the start with these input lines; gives all that it printed.</summary>
        public static string Run(string folder, params string[] input)
        {
            string program = typeof(StartProgram).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "StartProgram").Value;
            ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.ArgumentList.Add(program);
            info.Environment["HOME"] = folder;
            info.Environment["EXTERNAL_STORAGE"] = Path.Combine(folder, "storage");

            using Process process = Process.Start(info);
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", input.Append("")));
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000), "the start did not end");
            Assert.True(process.ExitCode == 0, output + error.Result);
            return output;
        }
    }
}
