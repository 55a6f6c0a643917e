using System;
using System.IO;
using Commander.Device;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The schema and measurement screens as a user reaches them: after Get parameters against the
    /// radar sensor stand-in (at its own loopback address, see RadarGunScreenTests), the drawer's
    /// schema item, the bottom bar's measurement tab, Request values and the schema tab again. The
    /// session is run once for the tests that read it.
    /// </summary>
    public class SchemaScreenTests : IClassFixture<SchemaScreenTests.Session>
    {
        private readonly Session _session;

        public SchemaScreenTests(Session session)
        {
            _session = session;
        }

        /// <summary>The session; a screen is what a step printed (the start's first).</summary>
        public sealed class Session : IDisposable
        {
            private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsSchema_" + Guid.NewGuid().ToString("N"));
            private readonly Lazy<string[]> _screens;

            public Session()
            {
                _screens = new Lazy<string[]>(() =>
                {
                    Sensor = StartProgram.Listen(out string address);
                    // values that neither the sensor's defaults nor the app hold
                    Sensor.Values[RadarSensor.MeasurementDurationPath] = "45";
                    Sensor.Flow = 2.5;
                    return StartProgram.RunWithSensor(_folder, address, "tap getparameters_button_getparameters", "wait 8", "tap navigation_schema",
                        "tap navigation_modemeasurement", "tap measurement_button_requestvalues", "wait 6", "tap navigation_modeschema");
                });
            }

            public RadarSensor Sensor { get; private set; }

            public string[] Screens => _screens.Value;

            public void Dispose()
            {
                Sensor?.Dispose();
                if (Directory.Exists(_folder))
                {
                    Directory.Delete(_folder, true);
                }
            }
        }

        [Fact]
        public void SchemaAndMeasurementPages_ListTheSensorsParameters()
        {
            string[] screens = _session.Screens;

            Assert.Contains("fragment SchemaFragment (SchemaViewModel)", screens[3]);
            Assert.Contains("schema_listitems SchemaItemsListView\n            [0] Viewing direction | Upstream\n            [1] Measurement duration | 45\n", screens[3]);
            Assert.Contains("fragment MeasurementFragment (MeasurementViewModel)", screens[4]);
            Assert.Contains("schema_listitems SchemaItemsListView\n            [0] Viewing direction | Upstream\n            [1] Measurement duration | 45\n", screens[4]);
        }

        [Fact]
        public void RequestValues_TheSensorsReadingReachesTheMeasurementPage()
        {
            string[] screens = _session.Screens;

            Assert.Contains("[0] MeasurementValueVelocity | \n", screens[4]);
            Assert.Contains("communication_text_job TextView \"CommunicationJobPerformCommand\"", screens[5]);
            Assert.Contains("T$pt", _session.Sensor.Requests);
            Assert.Contains("[0] MeasurementValueVelocity | 2.500\n", screens[6]);
        }

        [Fact]
        public void BottomBar_SwitchesBetweenMeasurementAndSchema()
        {
            string[] screens = _session.Screens;

            Assert.Contains("toolbar Toolbar \"ButtonModeMeasurement\"", screens[4]);
            Assert.Contains("item navigation_modemeasurement \"ButtonModeMeasurement\" checked", screens[4]);
            Assert.Contains("toolbar Toolbar \"ButtonModeSchema\"", screens[7]);
            Assert.Contains("fragment SchemaFragment (SchemaViewModel)", screens[7]);
            Assert.Contains("item navigation_modeschema \"ButtonModeSchema\" checked", screens[7]);
        }
    }
}
