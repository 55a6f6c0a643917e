using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Linq;
using Commander.Device;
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

        /// <summary>
        /// The radar sensor stand-in in this process, at the radar gun's port on a loopback address
        /// of its own (given back).
        /// </summary>
        public static RadarSensor Listen(out string address)
        {
            Random random = new Random();
            for (int attempt = 0; ; attempt++)
            {
                address = "127." + random.Next(1, 255) + "." + random.Next(1, 255) + "." + random.Next(1, 255);
                try
                {
                    return new RadarSensor(address, RadarSensor.DefaultPort, TextWriter.Null);
                }
                catch (SocketException) when (attempt < 10)
                {
                }
            }
        }

        /// <summary>
        /// Runs the start with these input lines, with RadarGunAddress set in the settings file (in
        /// the documents folder that a first start makes) to the sensor's address; gives the screen
        /// printed after each step (the start's first).
        /// </summary>
        public static string[] RunWithSensor(string folder, string address, params string[] input)
        {
            Run(folder);
            string documents = Path.GetDirectoryName(Directory.GetDirectories(folder, "Log", SearchOption.AllDirectories).Single());
            string settings = Path.Combine(documents, Path.ChangeExtension(typeof(TELMELIN.UI.Droid.Setup).Assembly.GetName().Name, ".xml"));
            new XDocument(new XElement("Commander", new XElement("Connection", new XElement("RadarGunAddress", address)))).Save(settings);
            return Run(folder, input).Split("\n> ");
        }
    }
}
