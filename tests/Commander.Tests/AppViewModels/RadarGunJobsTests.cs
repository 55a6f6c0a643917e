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
using Commander.Tests.Connection;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Melvato.Core.Connection;
using Melvato.Platform.Droid.Connection;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using Xunit;

namespace Commander.Tests.AppViewModels
{
    /// <summary>
    /// A mute radar sensor as the Android app meets it (Commander session on Android), from the
    /// radar gun start screen's "Get parameters" against the radar sensor stand-in on 127.0.0.1;
    /// the other radar gun jobs are tried through the screens (Start/RadarGunScreenTests).
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class RadarGunJobsTests : IDisposable
    {
        private readonly RadarSensor _sensor = new RadarSensor(0, TextWriter.Null);
        private readonly MvxNavigationService _navigation = new MvxNavigationService(Mvx.IoCProvider);
        private readonly ProgramPlatform _platform;
        private readonly ProgramSession _session;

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

        private static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(100);
            }
            Assert.True(condition());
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
