using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The start program in a process of its own: splash screen, Setup, App.Initialize and the
    /// app's start on Android in the Commander session show the home view model. Home and
    /// external storage lie in a temp folder.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsStartRun_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void StartShowsHomeViewModel()
        {
            string program = typeof(StartTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Single(a => a.Key == "StartProgram").Value;
            string storage = Path.Combine(_folder, "storage");

            ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.ArgumentList.Add(program);
            info.Environment["HOME"] = _folder;
            info.Environment["EXTERNAL_STORAGE"] = storage;

            using Process process = Process.Start(info);
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000), "the start did not end");

            Assert.True(process.ExitCode == 0, output + error.Result);
            Assert.Contains("First view model: Commander.Core.App.ViewModels.HomeViewModel", output);
            // The log of Setup lies in the documents folder of the temp external storage.
            Assert.NotEmpty(Directory.GetFiles(storage, "error-*.txt", SearchOption.AllDirectories));
        }
    }
}
