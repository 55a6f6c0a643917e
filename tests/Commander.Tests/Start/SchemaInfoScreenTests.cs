using System;
using System.IO;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The drawer's schema info screen as a user opens it: Get parameters against the radar sensor
    /// stand-in (at a loopback address of its own), then the drawer item; the page of the loaded
    /// schema shows the device as the sensor described itself.
    /// </summary>
    public class SchemaInfoScreenTests
    {
        [Fact]
        public void SchemaInfo_AfterGetParametersShowsTheSensorsIdentity()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CommanderTestsSchemaInfo_" + Guid.NewGuid().ToString("N"));
            try
            {
                using (StartProgram.Listen(out string address))
                {
                    string[] screens = StartProgram.RunWithSensor(folder, address,
                        "tap getparameters_button_getparameters", "wait 8", "tap navigation_schemainfo");

                    Assert.DoesNotContain("No view on this platform", screens[3]);
                    Assert.Contains("fragment SchemaInfoFragment (SchemaInfoViewModel)", screens[3]);
                    Assert.Contains("schemainfo_text_device TextView \"RADAR\"", screens[3]);
                    Assert.Contains("schemainfo_text_devicetype TextView \"20\"", screens[3]);
                    Assert.Contains("schemainfo_text_serialnumber TextView \"00000042\"", screens[3]);
                    Assert.Contains("schemainfo_text_softwareversion TextView \"1.00.00\"", screens[3]);
                }
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
