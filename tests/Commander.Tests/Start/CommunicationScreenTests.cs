using System;
using System.IO;
using Commander.Device;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The Communication screen as a user works it: typed actions on the start's screen against
    /// the radar sensor stand-in in this process (at the radar gun's port on a loopback address of
    /// its own, which the settings file names as RadarGunAddress). Get parameters on the start
    /// screen selects the socket connection to the sensor and connects; the drawer's Communication
    /// item then shows it, Disconnect and Connect close and open it. The session is run once for
    /// the tests that read it.
    /// </summary>
    public class CommunicationScreenTests : IClassFixture<CommunicationScreenTests.Session>
    {
        private readonly Session _session;

        public CommunicationScreenTests(Session session)
        {
            _session = session;
        }

        /// <summary>The session: a start with its input lines; a screen is what a step printed.</summary>
        public sealed class Session : IDisposable
        {
            private readonly string _folder = Path.Combine(Path.GetTempPath(), "CommanderTestsCommunication_" + Guid.NewGuid().ToString("N"));
            private readonly Lazy<string[]> _screens;
            private RadarSensor _sensor;

            public Session()
            {
                // Get parameters; the drawer's communication item; disconnect; connect
                _screens = new Lazy<string[]>(() =>
                {
                    _sensor = StartProgram.Listen(out string address);
                    Address = address;
                    return StartProgram.RunWithSensor(_folder, address, "tap getparameters_button_getparameters", "wait 8", "tap navigation_communication",
                        "tap communication_button_disconnect", "wait 4", "tap communication_button_connect", "wait 6");
                });
            }

            public string Address { get; private set; }

            public string[] Screens => _screens.Value;

            public void Dispose()
            {
                _sensor?.Dispose();
                if (Directory.Exists(_folder))
                {
                    Directory.Delete(_folder, true);
                }
            }
        }

        /// <summary>The screen as it stands at the end of a step (after the changes it printed).</summary>
        private static string Last(string screen)
        {
            return screen.Substring(screen.LastIndexOf("== HomeView", StringComparison.Ordinal));
        }

        [Fact]
        public void DrawerItem_ShowsTheSelectedConnectionConnected()
        {
            string[] screens = _session.Screens;

            Assert.Contains("fragment CommunicationFragment (CommunicationViewModel)", screens[3]);
            Assert.Contains("communication_text_socketaddress TextView \"" + _session.Address + "\"", screens[3]);
            Assert.Contains("communication_text_connected TextView \"True\"", screens[3]);
            Assert.Contains("item navigation_communication \"ButtonCommunication\" checked", screens[3]);
        }

        [Fact]
        public void Disconnect_ClosesTheConnection()
        {
            string[] screens = _session.Screens;

            Assert.Contains("communication_text_job TextView \"CommunicationJobDisconnect\"", screens[4]);
            Assert.Contains("communication_text_connected TextView \"False\"", Last(screens[5]));
            Assert.DoesNotContain("== dialog", Last(screens[5]));
        }

        [Fact]
        public void Connect_OpensTheConnectionAgain()
        {
            string[] screens = _session.Screens;

            Assert.Contains("communication_text_job TextView \"CommunicationJobConnect\"", screens[6]);
            Assert.Contains("communication_text_connected TextView \"True\"", Last(screens[7]));
            Assert.DoesNotContain("== dialog", Last(screens[7]));
        }
    }
}
