/*
 * Drives the overlay wizard's internet step through its view models and a real
 * MvxNavigationService, against a RadarSensor test device on the local host. The constructor
 * registers the stream factory, logger factory and navigation service in the MvvmCross container.
 * The tests then navigate, set properties and run commands as the user would. The connection state
 * lives in singletons such as ConnectionObject.Instance and ConnectionParamListObject.Instance.
 * Each test therefore leaves a disconnected state in Dispose, and the class shares a collection
 * with the other connection tests so none of them run in parallel.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Overlay.Models;
using Commander.Core.Overlay.ViewModels;
using Commander.Device;
using Commander.Tests.Connection;
using Commander.Tests.Stations;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Parameters;
using Melvato.Platform.Droid.Connection;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;

namespace Commander.Tests.Overlay
{
    /// <summary>
    /// The internet step of the overlay wizard, through the view models and the MvvmCross
    /// navigation stand-in, against a test device on 127.0.0.1.
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class OverlayConnectionTests : IDisposable
    {
        /// <summary>
        /// The device's port is always read back from _device.Port rather than fixed here.
        /// </summary>
        private readonly RadarSensor _device = new RadarSensor(0, TextWriter.Null);
        private readonly MvxNavigationService _navigation;

        public OverlayConnectionTests()
        {
            _ = StationsTestEnvironment.Config;
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(new ConnectionFactory());
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(new LoggerFactory());
            _navigation = new MvxNavigationService(Mvx.IoCProvider);
            // The same service instance goes into the container, so view models that resolve
            // IMvxNavigationService use the one whose DidNavigate the tests subscribe to.
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(_navigation);
        }

        public void Dispose()
        {
            // ConnectionObject is shared by every test, and a connection left open would carry
            // over into the next one.
            if (ConnectionObject.Instance.IsConnected)
            {
                ConnectionObject.Instance.Disconnect().Wait();
            }
            _device.Dispose();
        }

        /// <summary>Navigates to TViewModel and hands back the instance the navigation built.</summary>
        private async Task<TViewModel> Open<TViewModel>() where TViewModel : class, IMvxViewModel
        {
            // Stays null if no navigation to TViewModel happens while the handler is attached.
            TViewModel shown = null;
            EventHandler<MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs> seen = (sender, e) => shown = e.ViewModel as TViewModel;
            // The handler must be attached before Navigate, because DidNavigate is raised while
            // the navigation is being awaited.
            _navigation.DidNavigate += seen;
            await _navigation.Navigate<TViewModel>();
            _navigation.DidNavigate -= seen;
            return shown;
        }

        [Fact]
        public async Task StaticAddressNext_ConnectStepGetsSocketAndConnects()
        {
            var internet = await Open<OverlayConnectionInternetTypeViewModel>();
            // Key false picks the path whose static-address command is used below.
            internet.SelectedType = new System.Collections.Generic.KeyValuePair<bool, string>(false, null);
            internet.SocketAddress = RadarSensor.Host;
            internet.SocketPort = _device.Port.ToString();
            Assert.True(internet.NextAddressStaticCommandIsEnabled);

            // The connect step starts its job once it is shown; the test waits for its end.
            OverlayConnectionConnectViewModel connect = null;
            var closed = new TaskCompletionSource<bool>();
            // Subscribing inside DidNavigate hooks OnProgressChanged before the connect job can
            // report its end; subscribing after the command returns could miss it.
            EventHandler<MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs> shown = (sender, e) =>
            {
                connect = e.ViewModel as OverlayConnectionConnectViewModel;
                connect.OnProgressChanged += (s, p) => { if (!p.InProgress) closed.TrySetResult(true); };
            };
            _navigation.DidNavigate += shown;
            await internet.NextAddressStaticCommand.ExecuteAsync();
            _navigation.DidNavigate -= shown;

            Assert.NotNull(connect);
            Assert.Equal(ConnectionType.Socket, connect.ConnectionType);
            // The connect step must know the internet step as the screen to go back to.
            Assert.Same(internet, OverlayObject.Instance.BackViewModel);
            Assert.Equal(ConnectionType.Socket, ConnectionParamListObject.Instance.SelectedConnection.Type);
            Assert.Equal(RadarSensor.Host, ConnectionParamListObject.Instance.SelectedConnection.SocketAddress);

            // Without the 60 s delay a hung job would block the test forever; the check passes
            // only if the job finished first.
            Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(TimeSpan.FromSeconds(60))));
            Assert.True(ConnectionObject.Instance.IsConnected);
            Assert.True(connect.NextCommandIsEnabled);
            // Exactly one accepted socket shows the wizard connected once, without retrying.
            Assert.Equal(1, _device.Accepted);
        }

        /// <summary>
        /// "10.0.0" has three parts, so Next stays off. The port is clamped: 0 becomes 1 and 70000
        /// becomes 65535. A non-number falls back to 4646, even when the address is valid.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1", "4711", true, "4711")]
        [InlineData("10.0.0", "4711", false, "4711")]
        [InlineData("127.0.0.1", "0", true, "1")]
        [InlineData("127.0.0.1", "70000", true, "65535")]
        [InlineData("127.0.0.1", "port", true, "4646")]
        public async Task StaticAddress_NextOnlyForIPv4_PortKeptInRange(string address, string port, bool enabled, string kept)
        {
            var internet = await Open<OverlayConnectionInternetTypeViewModel>();

            internet.SocketAddress = address;
            internet.SocketPort = port;

            Assert.Equal(enabled, internet.NextAddressStaticCommandIsEnabled);
            Assert.Equal(kept, internet.SocketPort);
        }

        [Fact]
        public async Task SetupClosing_NoUnsavedChanges_Disconnects()
        {
            // The connection is made directly, not through the wizard; Connect returns 0 on
            // success.
            ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
            ConnectionsHelpers.SelectConnection(ConnectionType.Socket, RadarSensor.Host, _device.Port);
            Assert.Equal(0, await ConnectionObject.Instance.Connect(DataSource.socket, new SocketParams(RadarSensor.Host, _device.Port)));
            var setup = await Open<OverlaySetupBaseViewModel>();
            // False here means the setup has nothing unsaved that would need the user to confirm
            // closing.
            Assert.False(setup.CheckClosing());

            var closing = new CancelEventArgs();
            setup.OnClosing(closing);

            Assert.False(closing.Cancel);
            // The disconnect finishes after OnClosing returns, so the test polls up to 100 × 100
            // ms = 10 s before checking.
            for (int i = 0; i < 100 && ConnectionObject.Instance.IsConnected; i++)
            {
                await Task.Delay(100);
            }
            Assert.False(ConnectionObject.Instance.IsConnected);
        }
    }
}
