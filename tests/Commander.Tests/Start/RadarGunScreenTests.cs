using System;
using System.IO;
using Commander.Device;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The radar gun jobs as a user does them: typed actions on the start's screen (the start in a
    /// process of its own, its storage in a temp folder) against the radar sensor stand-in in this
    /// process. The sensor listens at the radar gun's port on a loopback address of its own, which
    /// the settings file names as RadarGunAddress. Each session is run once for the tests that read
    /// it (the jobs wait for the device's wake-up, which takes seconds).
    /// </summary>
    public class RadarGunScreenTests : IClassFixture<RadarGunScreenTests.Sessions>
    {
        private readonly Sessions _sessions;

        public RadarGunScreenTests(Sessions sessions)
        {
            _sessions = sessions;
        }

        /// <summary>The sessions, each a start with its input lines; a screen is what a step printed.</summary>
        public sealed class Sessions : IDisposable
        {
            private const string GetParameters = "tap getparameters_button_getparameters";
            private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsRadarGun_" + Guid.NewGuid().ToString("N"));
            private readonly Lazy<string[]> _settings;
            private readonly Lazy<string[]> _measurements;
            private readonly Lazy<string[]> _nosensor;

            public Sessions()
            {
                // Get parameters, the drawer's radar gun item; the viewing direction; back
                _settings = new Lazy<string[]>(() =>
                {
                    SettingsSensor = StartProgram.Listen(out string address);
                    return Run("settings", address, GetParameters, "wait 8", "tap navigation_radargun",
                        "tap base_button_schemaoption_viewingdirection", "choose grpItems 0", "wait 4", "back", "button positive", "wait 3");
                });
                // two measurements of a second, a terminal command typed while the first starts; the spectra
                _measurements = new Lazy<string[]>(() =>
                {
                    MeasurementSensor = StartProgram.Listen(out string address);
                    MeasurementSensor.Values[RadarSensor.MeasurementDurationPath] = "1";
                    return Run("measurements", address, GetParameters, "wait 8", "tap navigation_radargun",
                        "tap radargun_button_startmeasurement", "type terminalcommand A", "tap buttonterminalreturn", "wait 5",
                        "tap radargun_button_startmeasurement", "wait 5", "tap radargun_button_spectrumskipbackward", "tap radargun_button_spectrumforward");
                });
                // a sensor that has stopped: nothing listens at its address; the error's OK
                _nosensor = new Lazy<string[]>(() =>
                {
                    StartProgram.Listen(out string address).Dispose();
                    return Run("nosensor", address, GetParameters, "wait 4", "tap buttonok");
                });
            }

            public RadarSensor SettingsSensor { get; private set; }

            public RadarSensor MeasurementSensor { get; private set; }

            public string[] Settings => _settings.Value;

            public string[] Measurements => _measurements.Value;

            public string[] NoSensor => _nosensor.Value;

            public void Dispose()
            {
                SettingsSensor?.Dispose();
                MeasurementSensor?.Dispose();
                if (Directory.Exists(_folder))
                {
                    Directory.Delete(_folder, true);
                }
            }

            private string[] Run(string name, string address, params string[] input)
            {
                return StartProgram.RunWithSensor(Path.Combine(_folder, name), address, input);
            }
        }

        [Fact]
        public void GetParameters_TheRadarGunPageShowsTheSensorsValues()
        {
            string[] screens = _sessions.Settings;

            Assert.Contains("dialog CommunicationSchemaDialogFragment", screens[1]);
            Assert.Contains("communication_text_progressinfo TextView \"ProgressParameterList\"", screens[2]);
            Assert.DoesNotContain("== dialog", screens[3]);
            Assert.Contains("fragment RadarGunFragment", screens[3]);
            Assert.Contains("base_button_schemaoption_viewingdirection Button \"Upstream\"", screens[3]);
            Assert.Contains("radargun_text_measurementduration TextView \"20\"", screens[3]);
        }

        [Fact]
        public void ViewingDirectionChoice_IsWrittenToTheSensor()
        {
            string[] screens = _sessions.Settings;

            Assert.Contains("grpItems RadioGroup\n    [0] Downstream\n    [1] Upstream checked", screens[4]);
            Assert.Contains("communication_text_job TextView \"CommunicationJobSendParamDeviceModified\"", screens[5]);
            Assert.Contains("base_button_schemaoption_viewingdirection Button \"Downstream\"", screens[6]);
            Assert.Equal("1", _sessions.SettingsSensor.Values[RadarSensor.ViewingDirectionPath]);
        }

        [Fact]
        public void Back_AsksAndOnYesDisconnectsToTheStartScreen()
        {
            string[] screens = _sessions.Settings;

            Assert.Contains("\"MsgCommunicationConfirmCloseConnection\"", screens[7]);
            Assert.Contains("communication_text_job TextView \"CommunicationJobDisconnect\"", screens[8]);
            Assert.Contains("fragment RadarGunStartupFragment", screens[9]);
            Assert.DoesNotContain("== dialog", screens[9]);
        }

        [Fact]
        public void StartMeasurement_TheReadingsReachThePage()
        {
            string[] screens = _sessions.Measurements;

            Assert.Contains("communication_text_job TextView \"CommunicationJobPerformCommand\"", screens[4]);
            Assert.Contains("T$mt", _sessions.MeasurementSensor.Requests);
            Assert.Matches("radargun_text_velocity TextView \"1\\.2[0-9]*\"", screens[7]);
            Assert.Matches("radargun_text_quality TextView \"[0-9]+\"", screens[7]);
        }

        [Fact]
        public void TerminalCommand_TheSensorsAnswerAppears()
        {
            string[] screens = _sessions.Measurements;

            Assert.Contains("terminalcommand TextView \"A\"", screens[5]);
            // the sensor's answer to the line typed: the viewing direction
            Assert.Matches("textterminal TextView \\+= \"A=[0-9]\r", screens[7]);
        }

        [Fact]
        public void SpectrumButtons_StepThroughTheSpectra()
        {
            string[] screens = _sessions.Measurements;

            Assert.Contains("radargun_text_spectrumcount TextView \"2\"", screens[9]);
            Assert.Contains("radargun_text_spectrumindex TextView \"1\"", screens[10]);
            Assert.Contains("radargun_text_spectrumindex TextView \"2\"", screens[11]);
        }

        [Fact]
        public void NoSensor_GetParametersEndsInTheCodesError()
        {
            string[] screens = _sessions.NoSensor;

            Assert.Contains("== dialog DialogErrorDialogFragment (DialogErrorViewModel)", screens[2]);
            Assert.Contains("error_text_header TextView \"MsgTitleError\"", screens[2]);
            Assert.Contains("error_text_messages TextView \"MsgConnectionErrorOpenConnection\"", screens[2]);
            Assert.DoesNotContain("== dialog", screens[3]);
            Assert.Contains("fragment RadarGunStartupFragment", screens[3]);
        }
    }
}
