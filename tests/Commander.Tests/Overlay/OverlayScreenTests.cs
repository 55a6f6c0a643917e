/*
 * Exercises the overlay main screen and its dialogs through their view models and a real
 * MvxNavigationService, with no view presenter. Lifecycle calls such as ViewAppeared and
 * ViewDisappeared are therefore made by the tests themselves. Each test catches the view model
 * that navigation builds through DidNavigate, then runs commands or mediator notifications against
 * it. They check shared singletons: ConfigSession, OverlayObject and ConnectionDeviceList. These
 * are put back in finally blocks so later tests in the same collection start from a known state.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Overlay.Helpers.Commands;
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Overlay.Models;
using Commander.Core.Overlay.ViewModels;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Stations.Models;
using Commander.Tests.Connection;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Mediators;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using Xunit;

namespace Commander.Tests.Overlay
{
    /// <summary>
    /// The overlay's main screen and dialogs, through the view models and the MvvmCross
    /// navigation stand-in (no view presenter: the lifecycle runs in the navigation service).
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class OverlayScreenTests
    {
        private readonly MvxNavigationService _navigation;

        public OverlayScreenTests()
        {
            _ = StationsTestEnvironment.Config;
            // Registered as the container's singleton, so OverlayCommands and the view models
            // navigate through this instance.
            _navigation = new MvxNavigationService(Mvx.IoCProvider);
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(_navigation);
        }

        [Fact]
        public async Task SensorCalculation_PopupModeLastsUntilDialogCloses()
        {
            OverlayDialogInputCalculationViewModel dialog = null;
            EventHandler<IMvxNavigateEventArgs> shown = (sender, e) => dialog = e.ViewModel as OverlayDialogInputCalculationViewModel;
            _navigation.DidNavigate += shown;
            // Not awaited: the returned task only completes when the dialog closes, yet
            // DidNavigate has already given the dialog by the time the call returns.
            Task open = OverlayCommands.SensorCalculation(_navigation, SensorDatabaseCalculationTypes.Voltage);
            _navigation.DidNavigate -= shown;

            Assert.NotNull(dialog);
            Assert.False(open.IsCompleted);
            Assert.True(ConfigSession.Instance.PopupMode);

            // Closing the dialog with Back is what completes the task and turns popup mode off
            // again.
            await dialog.BackCommand.ExecuteAsync();
            await open;
            Assert.False(ConfigSession.Instance.PopupMode);
        }

        [Fact]
        public async Task Main_AfterViewReturns_SelectedDeviceChangeIsHandled()
        {
            ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
            var device = new StationDevice();
            // The device is marked as having parameters loaded from a file before any screen
            // handles its selection.
            device.OverlayFlags.ParameterLoadedFromFile = true;
            ConnectionDeviceList.Instance.AddDevice(device);
            OverlayMainViewModel main = null;
            EventHandler<IMvxNavigateEventArgs> shown = (sender, e) => main = e.ViewModel as OverlayMainViewModel;
            _navigation.DidNavigate += shown;
            await _navigation.Navigate<OverlayMainViewModel>();
            _navigation.DidNavigate -= shown;
            try
            {
                // Another screen covers the main screen, then the user comes back to it.
                main.ViewDisappeared();
                main.ViewAppeared();

                // The setup handler of a device change resets the advanced flag below level 0.
                OverlayObject.Instance.FlagLevel = 1;
                ConnectionDeviceList.Instance.SelectedDevice = device;
                // other screens' handlers of the same change may have cleared the device's flags
                device.OverlayFlags.ParameterLoadedFromFile = true;
                OverlayObject.Instance.FlagSetupAdvanced = true;
                // Sent explicitly, so the assertion does not hang on whether setting
                // SelectedDevice notifies by itself.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, null);

                Assert.False(OverlayObject.Instance.FlagSetupAdvanced);
            }
            finally
            {
                // The screen is made to disappear again, and the level and device list are reset,
                // even when an assertion fails.
                main.ViewDisappeared();
                OverlayObject.Instance.FlagLevel = 0;
                ConnectionDeviceList.Instance.Clear();
            }
        }

        [Fact]
        public async Task DevicesScan_NewStationModify_DownloadGetsScannedStation()
        {
            ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
            // The socket selection and the device's parameters loaded from the device give the
            // scan and download steps a station to work on.
            ConnectionsHelpers.SelectConnection(ConnectionType.Socket, "127.0.0.1", 4104);
            var device = new StationDevice { MelvatoID = 4104101 };
            device.OverlayFlags.ParameterLoadedFromDevice = true;
            ConnectionDeviceList.Instance.AddDevice(device);
            OverlayConnectionDevicesScanViewModel scan = null;
            OverlayDialogStationViewModel dialog = null;
            var download = new TaskCompletionSource<OverlayConnectionDownloadViewModel>();
            EventHandler<IMvxNavigateEventArgs> shown = (sender, e) =>
            {
                // ??= keeps the first instance of each type if the navigation shows it more than
                // once.
                scan ??= e.ViewModel as OverlayConnectionDevicesScanViewModel;
                dialog ??= e.ViewModel as OverlayDialogStationViewModel;
                // The download step is shown after the dialog answer, possibly later, so it is
                // caught through a TaskCompletionSource.
                if (e.ViewModel is OverlayConnectionDownloadViewModel d) download.TrySetResult(d);
            };
            _navigation.DidNavigate += shown;
            try
            {
                // no station is passed: the scan finds a new station
                await _navigation.Navigate<OverlayConnectionDevicesScanViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters { DoJob = false });
                // The station dialog must already be shown when Next returns, since it is asserted
                // at once.
                scan.NextCommand.Execute();
                Assert.NotNull(dialog);
                await dialog.ConfirmNoCommand.ExecuteAsync();
                // WaitAsync throws a TimeoutException if the download step is not shown within 5
                // s.
                var next = await download.Task.WaitAsync(TimeSpan.FromSeconds(5));

                var station = (StationObject)typeof(OverlayConnectionDownloadViewModel)
                    .GetField("_station", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(next);
                Assert.NotNull(station);
                // The download step must get the scanned device's ID, not a station made up from
                // nothing.
                Assert.Equal(4104101u, station.MelvatoID);
            }
            finally
            {
                // The handler is detached and the device list cleared even if the download step
                // never appeared.
                _navigation.DidNavigate -= shown;
                ConnectionDeviceList.Instance.Clear();
            }
        }
    }
}
