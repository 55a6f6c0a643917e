using System;
using System.IO;
using System.Threading.Tasks;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations.Models;
using Commander.Device;
using Commander.Tests.P004;
using Commander.Tests.P015;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Melvato.Core.Connection;
using Melvato.Platform.Droid.Connection;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using Xunit;

namespace Commander.Tests.P001
{
    /// <summary>
    /// The radar gun jobs as the Android app runs them (Commander session on Android, the home
    /// screen shown), from the radar gun start screen's "Get parameters" against the radar sensor
    /// stand-in on 127.0.0.1.
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class RadarGunJobsTests : IDisposable
    {
        private readonly RadarSensor _sensor = new RadarSensor(0, TextWriter.Null);
        private readonly MvxNavigationService _navigation = new MvxNavigationService(Mvx.IoCProvider);
        private readonly ProgramPlatform _platform;
        private readonly ProgramSession _session;
        private HomeViewModel _home;

        public RadarGunJobsTests()
        {
            ConfigObject config = StationsTestEnvironment.Config;
            _session = config.ProgramSession;
            _platform = CommonObject.Instance.ProgramPlatform;
            // as Setup leaves the app on Android
            CommonObject.Instance.ProgramPlatform = ProgramPlatform.Android;
            config.ProgramSession = ProgramSession.Commander;
            config.LoadSchemaFromWeb = false;
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(new ConnectionFactory());
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(new LoggerFactory());
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(_navigation);
            // as App.Initialize does: the measurement data strings reach the schemas through it
            _ = MeasurementObject.Instance;

            // a fresh start: no device known, a new schema (and its radar gun page)
            ConnectionParamListObject.Instance.CopiedConnection.Modified = false;
            StationsListObject.Instance.CopiedStation.Modified = false;
            ConnectionObject.Instance.ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection;
            ConnectionDeviceList.Instance.Clear();
            SchemaListObject.Instance.Close(true);
            // the start screen's Connect selects 8899 at the settings' address; the sensor listens on a free port
            ConnectionsHelpers.SelectConnection(ConnectionType.Socket, RadarSensor.Host, _sensor.Port);
        }

        public void Dispose()
        {
            if (_home != null)
            {
                _navigation.Close(_home);
            }
            if (ConnectionObject.Instance.IsConnected)
            {
                ConnectionObject.Instance.Disconnect().Wait();
            }
            _sensor.Dispose();
            CommonObject.Instance.ProgramPlatform = _platform;
            ConfigObject.Instance.ProgramSession = _session;
        }

        /// <summary>Runs a user action and waits until the communication job it opens has closed.</summary>
        private async Task<CommunicationSchemaObject> Job(Action action)
        {
            var closed = new TaskCompletionSource<CommunicationSchemaObject>();
            EventHandler<IMvxNavigateEventArgs> shown = (sender, e) =>
            {
                if (e.ViewModel is CommunicationSchemaViewModel dialog)
                {
                    dialog.CommunicationObject.OnClose += (o, a) => closed.TrySetResult(dialog.CommunicationObject);
                }
            };
            _navigation.DidNavigate += shown;
            try
            {
                action();
                Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(TimeSpan.FromSeconds(60))));
                return closed.Task.Result;
            }
            finally
            {
                _navigation.DidNavigate -= shown;
            }
        }

        /// <summary>"Get parameters" on the start screen (with the home screen shown), then the page of the loaded schema.</summary>
        private async Task<SchemaPageViewModel> GetParameters()
        {
            _home = (HomeViewModel)Mvx.IoCProvider.IoCConstruct(typeof(HomeViewModel));
            await _navigation.Navigate(_home);
            CommunicationSchemaObject load = await Job(() => _ = new RadarGunStartupViewModel(_navigation).LoadParameters());
            Assert.Equal(CommunicationErrors.None, load.Errors);
            return SchemaListObject.Instance.BaseSchemaPages[SchemaListObject.Instance.SelectedID];
        }

        private static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(100);
            }
            Assert.True(condition());
        }

        [Fact]
        public async Task GetParameters_ThePageShowsTheSensorsValues()
        {
            SchemaPageViewModel page = await GetParameters();

            Assert.Equal(32, page.Schema.DeviceTypeID);
            Assert.Equal(20, page.Measurementduration);
            Assert.Equal(RadarVelocityParameterViewingDirection.Upstream, page.ViewingDirection);
            Assert.Equal(3, page.RadarVelocity.ViewingDirectionComboItems.Count);
        }

        [Fact]
        public async Task ViewingDirectionChoice_IsWrittenToTheSensor()
        {
            SchemaPageViewModel page = await GetParameters();

            CommunicationSchemaObject send = await Job(() => page.ViewingDirection = RadarVelocityParameterViewingDirection.Downstream);

            Assert.Equal(CommunicationJobs.SendParamDeviceModified, send.Job);
            Assert.Equal(CommunicationErrors.None, send.Errors);
            Assert.Equal("1", _sensor.Values[RadarSensor.ViewingDirectionPath]);
        }

        [Fact]
        public async Task StartMeasurement_TheReadingsReachThePage()
        {
            SchemaPageViewModel page = await GetParameters();

            CommunicationSchemaObject measure = await Job(() => page.StartMeasurementCommand.Execute());

            Assert.Equal(CommunicationErrors.None, measure.Errors);
            Assert.Contains("T$mt", _sensor.Requests);
            await Until(() => !double.IsNaN(page.Velocity));
            // looking upstream, the water comes toward the sensor
            Assert.InRange(page.Velocity, 1.2, 1.3);
            Assert.InRange(page.SupplyVoltage, 12, 12.5);
        }

        [Fact]
        public async Task SpectrumButtons_StepThroughTheSpectraOfTheMeasurements()
        {
            _sensor.Values[RadarSensor.MeasurementDurationPath] = "1";
            SchemaPageViewModel page = await GetParameters();
            SpectrumListObject spectra = page.Schema.SpectrumList;
            for (int n = 1; n <= 2; n++)
            {
                await Job(() => page.StartMeasurementCommand.Execute());
                await Until(() => spectra.SpectrumItems.Count == n);
            }

            page.SpectrumBackwardCommand.Execute();
            Assert.Equal(0, spectra.SelectedIndex);
            page.SpectrumSkipForwardCommand.Execute();
            Assert.Equal(1, spectra.SelectedIndex);
            // the spectrum peaks at the measurement's velocity (mm/s)
            Assert.InRange(spectra.SelectedSpectrum.Vel, 1200, 1300);
        }

        [Fact]
        public async Task MuteSensor_GetParametersEndsInTheTimeoutMessage()
        {
            _sensor.Mute = true;
            DialogErrorViewModel error = null;
            _navigation.DidNavigate += (sender, e) => error = e.ViewModel as DialogErrorViewModel ?? error;

            CommunicationSchemaObject load = await Job(() => _ = new RadarGunStartupViewModel(_navigation).LoadParameters());

            Assert.True(load.Errors.HasFlag(CommunicationErrors.ErrorResponseTimedOut));
            // on Android the message is the error dialog's
            await Until(() => error != null);
            Assert.Contains(string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseTimedOut"), -42), error.ErrorObject.Errors);
        }
    }
}
