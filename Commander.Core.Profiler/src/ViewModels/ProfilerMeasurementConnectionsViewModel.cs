/*
 * Runs the profiler step where the user picks a station or a raw connection before a measurement
 * starts. Initialize preselects a station and chooses Station or Connection mode from the result.
 * While the view is shown, OnLoaded is registered under the callback key that Next passes to the
 * communication schema view; OnLoaded then stores the default station and sets the measurement
 * device. The radio, serial and Bluetooth scans each clear both selections, select a connection
 * template, run a check view, and then match, create or reuse a station for the devices found.
 * ConfigSession.PopupMode is set around each popup flow and reset in a finally block.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Station;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Profiler.Models;
using Commander.Core.Overlay.Helpers.Stations;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Base.Helpers.Device;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Commander.Core.Stations.Models;
using Commander.Core.Stations.Helper.Constants;

namespace Commander.Core.Profiler.ViewModels {
    public class ProfilerMeasurementConnectionsViewModel : ProfilerMeasurementBaseViewModel {
        /// <summary>
        /// These three properties wrap the shared Instance objects, so selections and modes changed
        /// here live in those objects rather than in this view model.
        /// </summary>
        public ConnectionParamListObject ConnectionsList { 
            get { return ConnectionParamListObject.Instance; } 
        }

        public StationsListObject StationsList { 
            get { return StationsListObject.Instance; } 
        }

        public ConnectionObject Connection { 
            get { return ConnectionObject.Instance; } 
        }

        /// <summary>
        /// These shortcut strings are compared in OnShortcut: column 1 starts a radio scan, column
        /// 2 a Bluetooth scan and column 3 a USB (serial) scan.
        /// </summary>
        public string ShortcutRadio { get; } = ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1;

        public string ShortcutBluetooth { get; } = ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2;

        public string ShortcutUSB { get; } = ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3;

        public ProfilerMeasurementConnectionsViewModel(
            IMvxNavigationService navigationservice
            ):base(navigationservice) {
        }

        public override async Task Initialize() {
            await base.Initialize();
            // The selection is cleared first, so neither branch below keeps a station selected in
            // an earlier visit.
            StationsList.SelectedID = Guid.Empty;
            // The configured default station wins when its ID is a key of StationObjects;
            // otherwise the first entry of Stations is taken, and with an empty list nothing is
            // selected.
            if (StationsListObject.Instance.StationObjects.ContainsKey(ConfigObject.Instance.DefaultStationID)) {
                StationsListObject.Instance.SelectedID = ConfigObject.Instance.DefaultStationID;
            } else if (StationsList.Stations.Count > 0) {
                StationsList.SelectedStation = StationsList.Stations.First();
            }
            // The mode follows the selection: with no stored stations and no matching default ID,
            // the user lands in Connection mode.
            if (StationsList.SelectedStation != null) {
                Connection.ConnectionMode = ConnectionMode.Station;
            } else {
                Connection.ConnectionMode = ConnectionMode.Connection;
            }
        }

        public override void ViewAppeared() {
            base.ViewAppeared();
            // This is paired with the Unregister in ViewDisappeared, so OnLoaded handles the
            // callback key only while this view is shown.
            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, OnLoaded);
            // Any open connection is dropped on entry, so selection always starts from a
            // disconnected state.
            if (Connection.IsConnected) {
                CommunicationCommands.Disconnect(NavigationService);
            }
        }

        public override void ViewDisappeared() {
            Mediator.Unregister(MediatorConstants.MEDIATOR_CALLBACK, OnLoaded);
            base.ViewDisappeared();
        }

        internal override async Task Next() {
            try {
                // PopupMode stays true for the whole step. The finally block resets it and stamps
                // the start time on every exit path, including the early return in Connection mode
                // and any exception.
                ConfigSession.PopupMode = true;
                switch (Connection.ConnectionMode) {
                    case ConnectionMode.Connection:
                        return;
                    case ConnectionMode.Station: {
                            if (StationsList.SelectedStation != null) {
                                // With no complete devices, a radio scan runs first.
                                // SelectedStation is read again afterwards because ScanPorts
                                // clears the selection and may select a different station.
                                if (StationsList.SelectedStation.DeviceList.CountComplete == 0) {
                                    await ScanDevicesCommand.ExecuteAsync(ConnectionType.Radio);
                                }
                                if (StationsList.SelectedStation.DeviceList.CountComplete > 0) {
                                    // The callback key passed here is the one OnLoaded is
                                    // registered under. A false result value triggers a disconnect
                                    // if the connection is still open.
                                    if (!(await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter(){Job = CommunicationJobs.LoadParamDevice, SpecialParam = CommunicationSpecialParam.None, Command = "", Callback = MediatorConstants.MEDIATOR_CALLBACK}) ).Value) {
                                        if (ConnectionObject.Instance.IsConnected ) {
                                            CommunicationCommands.Disconnect(NavigationService);
                                        }
                                    }
                                }
                            }
                            return;
                        }
                }
            } finally {
                // The start time is written to the selected passage here, in the finally block, so
                // it is set even when Connection mode returns at once.
                Measurement.PassagesList.SelectedItem.DateTimeStart = DateTime.Now;
                ConfigSession.PopupMode = false;
            }
        }

        /// <summary>
        /// The default station is written and SaveStation is called only when the selection differs
        /// from the stored ID. The station then becomes the measurement device, and the step
        /// advances with the callback arguments.
        /// </summary>
        private void OnLoaded(object args) {
            if (Config.DefaultStationID != StationsList.SelectedStation.ID) {
                Config.DefaultStationID = StationsList.SelectedStation.ID;
                Config.SaveStation();
            }
            Measurement.Device = StationsList.SelectedStation;
            Next(args);
        }

        public IMvxAsyncCommand<ConnectionType> ScanDevicesCommand {
            get {
                return new MvxAsyncCommand<ConnectionType>(async (param) => { await ScanDevices(param);});
            }
        }

        /// <summary>
        /// The scan path depends on the type: Bluetooth goes to ScanBluetooth, while Serial and
        /// Radio share ScanPorts. Any other value does nothing.
        /// </summary>
        private async Task ScanDevices(ConnectionType connectiontype) {
            switch (connectiontype) {
                case ConnectionType.Bluetooth:
                    await ScanBluetooth(connectiontype);
                    break;
                case ConnectionType.Serial:
                case ConnectionType.Radio:
                    await ScanPorts(connectiontype);
                    break;
            }
        }

        public IMvxAsyncCommand SwitchEditCommand {
            get {
                return new MvxAsyncCommand(async () => {await SwitchEdit();});
            }
        }

        /// <summary>
        /// When the edited copy has unsaved changes, a three-button prompt decides the outcome. Yes
        /// saves the copy and No overwrites it from SelectedStation; both then toggle edit mode.
        /// Cancel, or any other answer, returns and leaves FlagEditDevices unchanged.
        /// </summary>
        private async Task SwitchEdit() {
            if (StationsList.CopiedStation != null && StationsList.CopiedStation.Modified) {
                switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString ("MsgFileSaveChanges"), LngMng.GetString ("MsgTitleConfirmation"), LngMng.GetString ("ButtonYes"), LngMng.GetString ("ButtonNo"), LngMng.GetString ("ButtonCancel"))) {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        StationsList.SaveCopiedStation(false);
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        StationsList.CopiedStation.CopyFrom(StationsList.SelectedStation, false);
                        break;
                    default:
                        return;
                }
            }
            Dialog.FlagEditDevices = !Dialog.FlagEditDevices;
        }

        public IMvxCommand SaveDeviceCommand {
            get {
                return new MvxCommand(() => {SaveDevice();});
            }
        }

        /// <summary>
        /// Saves without a prompt, and only when a modified copy exists; otherwise nothing happens.
        /// </summary>
        private void SaveDevice() {
            if (StationsList.CopiedStation != null && StationsList.CopiedStation.Modified) {
                StationsList.SaveCopiedStation(false);
            }
        }

        public IMvxAsyncCommand DeleteDeviceCommand {
            get {
                return new MvxAsyncCommand(async () => {await DeleteDevice();});
            }
        }

        /// <summary>
        /// The station's Label is formatted into the MsgDeviceDelete text. The station is deleted
        /// only after the user confirms, and nothing happens when no station is selected.
        /// </summary>
        private async Task DeleteDevice() {
            if (StationsList.SelectedStation != null) {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(this["MsgDeviceDelete"], StationsList.SelectedStation.Label), this["MsgTitleConfirmation"], this["ButtonOk"], this["ButtonCancel"])) {
                    StationsList.DeleteStation(StationsList.SelectedStation);
                }
            }
        }

        /// <summary>
        /// The CheckMode flag is added for the duration of the check and removed in the finally
        /// block. Connection mode is set and both selections are cleared before SelectConnection
        /// picks the template for this port type.
        /// </summary>
        private async Task ScanPorts(ConnectionType connectiontype) {
            switch (connectiontype) {
                case ConnectionType.Serial:
                case ConnectionType.Radio:
                    try{
                        ConfigSession.PopupMode = true;
                        Connection.AddConnectionFlag(ConnectionFlags.CheckMode);
                        Connection.ConnectionMode = ConnectionMode.Connection;
                        ConnectionsList.SelectedID = Guid.Empty;
                        StationsList.SelectedID = Guid.Empty;
                        var connection = SelectConnection(connectiontype);
                        if (connection != null ) {
                            // A true result saves and matches the connection only when its port is
                            // below 99; a result of 99 or above leaves it unsaved. A false result
                            // reloads the connection from connection.FileName.
                            if ( (await NavigationService.Navigate<CommunicationCheckViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter(){Job = CommunicationJobs.CheckPortsForDevice, Connection = connection, SpecialParam = CommunicationSpecialParam.Profiler}) ).Value) {
                                if (connection.Port < 99 ) {
                                    connection.Save();
                                    // The station matching the scanned device list is looked up
                                    // before ConnectionsHelpers.SelectConnection reselects the
                                    // connection by type, port, baud rate and parity.
                                    var stationfound = StationsHelper.StationOfDeviceList(ConnectionDeviceList.Instance);
                                    ConnectionsHelpers.SelectConnection(connection.Type, connection.Port, connection.BaudRate, connection.ParityStopBits, connection);
                                    if (stationfound != null) {
                                        StationsList.SelectedStation = stationfound;
                                        OverlayStationsHelpers.SelectStationConnection(stationfound, connection);
                                        // This applies only to radio scans: when the found
                                        // station's DefaultConnectionID is not this connection,
                                        // ActivateConnection is called and the station saved.
                                        // Serial scans leave the station's stored connections as
                                        // they are.
                                        if (connectiontype == ConnectionType.Radio && stationfound.ConnectionList.DefaultConnectionID != connection.ID){
                                            stationfound.ActivateConnection(connection);
                                            stationfound.Save();
                                        }
                                    } else {
                                        // When no stored station matches, a Logger station is
                                        // built from the device returned by
                                        // StationDeviceWithLowestDeviceNumber. It is not selected
                                        // here. If that helper returns null, nothing is created.
                                        var sommerdevice = StationDeviceHelper.StationDeviceWithLowestDeviceNumber(ConnectionDeviceList.Instance);
                                        if ( sommerdevice != null) {
                                            stationfound = new StationObject(){
                                                Type = StationType.Logger, 
                                                TypeSpecial = StationTypeSpecial.None,
                                                MelvatoID = sommerdevice.MelvatoID,
                                                ComplexeKey = sommerdevice.ComplexeKey
                                            };
                                            ConnectionDeviceList.Instance.ConnectionIsScanned = true;
                                            string description;
                                            StationHelper.SaveConnectionStation(stationfound, out description);
                                            // Modified is cleared after SaveConnectionStation, so
                                            // the new object does not report pending changes.
                                            stationfound.Modified = false;
                                        }
                                    }
                                }
                            } else {
                                connection.Load(connection.FileName);
                            }
                        }
                    } finally {
                        Connection.RemoveConnectionFlag(ConnectionFlags.CheckMode);
                        ConfigSession.PopupMode = false;
                        // The focus notification carries the scanned connection type and is sent
                        // on every exit, including a failed check or an exception.
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILER_UPDATE_FOCUS, connectiontype);
                    }
                    break;
            }
        }

        /// <summary>
        /// Unlike ScanPorts, this path sets no CheckMode flag, and the check view returns no
        /// result. Whether a station was picked is decided only by the Bluetooth address on the
        /// list's selected connection afterwards.
        /// </summary>
        private async Task ScanBluetooth(ConnectionType connectiontype) {
            switch (connectiontype) {
                case ConnectionType.Bluetooth:
                    try{
                        ConfigSession.PopupMode = true;
                        Connection.ConnectionMode = ConnectionMode.Connection;
                        ConnectionsList.SelectedID = Guid.Empty;
                        StationsList.SelectedID = Guid.Empty;
                        var connection = SelectConnection(connectiontype);
                        // The early return still runs the finally block, so PopupMode is reset and
                        // focus is notified.
                        if (connection == null ) {
                            return;
                        }
                        var scantype = Melvato.Core.Connection.Helper.Bluetooth.BluetoothScanTypes.Selection;
                        await NavigationService.Navigate<CommunicationCheckViewModel, CommunicationParameter>(new CommunicationParameter(){ Job = CommunicationJobs.CheckBluetooth, BluetoothScanType = scantype});
                        // An empty or null address skips station matching entirely.
                        if (!string.IsNullOrEmpty(ConnectionsList.SelectedConnection.BluetoothAddress)) {
                            var computerfound = StationsList.StationFromBluetoothAddress(ConnectionsList.SelectedConnection.BluetoothAddress);
                            // For a known station, the Bluetooth type goes to both the station and
                            // its edit copy. The connection is activated on the copy, the copy is
                            // saved, and the selected station's current connection is synced from
                            // the copy before switching to Station mode.
                            if (computerfound != null) {
                                computerfound.BluetoothType = ConnectionsList.SelectedConnection.BluetoothType;
                                StationsList.SelectedStation = computerfound;
                                StationsList.CopiedStation.BluetoothType = ConnectionsList.SelectedConnection.BluetoothType;
                                StationsList.CopiedStation.ActivateConnection(ConnectionsList.SelectedConnection);
                                StationsList.SaveCopiedStation(false);
                                StationsList.SelectedStation.ConnectionList.SelectedConnection = StationsList.CopiedStation.ConnectionList.SelectedConnection;
                                Connection.ConnectionMode = ConnectionMode.Station;
                            } else {
                                // For an unknown address, a device scan runs. Only a true result
                                // continues, and the device found must pass RadarDeviceIsProfiler
                                // before any station is saved.
                                if ((await NavigationService.Navigate<CommunicationScanViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter())).Value) {
                                    var station = StationDeviceHelper.StationDeviceWithLowestDeviceNumber(ConnectionDeviceList.Instance);
                                    if ( station != null && DeviceHelper.RadarDeviceIsProfiler(station.DeviceTypeID, station.ConfigID)) {
                                        // An existing station with the same Melvato ID is reused,
                                        // so no duplicate is created.
                                        computerfound = StationsHelper.StationOfMelvatoID(station.MelvatoID);
                                        if (computerfound == null) {
                                            computerfound = new StationObject(){
                                                Type = StationType.Logger, 
                                                TypeSpecial = StationTypeSpecial.None,
                                                MelvatoID = station.MelvatoID,
                                                ComplexeKey = station.ComplexeKey
                                            };
                                        }
                                        // This runs for both reused and new stations; Modified is
                                        // cleared afterwards so neither reports pending changes.
                                        string description;
                                        StationHelper.SaveConnectionStation(computerfound, out description);
                                        computerfound.Modified = false;
                                    } else {
                                        // The alert covers both an empty scan result and a device
                                        // that is not a profiler; no station is saved in either
                                        // case.
                                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgDeviceWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                                    }
                                }
                            }
                        }
                    } finally {
                        ConfigSession.PopupMode = false;
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILER_UPDATE_FOCUS, connectiontype);
                    }
                    break;
            }
        }

        /// <summary>
        /// The result depends on a side effect: ConnectionsHelpers.SelectConnection updates the
        /// shared list, and its SelectedConnection is then returned. Radio and Serial use their
        /// configured profiler baud rates, no parity with one stop bit, and their RTS/CTS defaults.
        /// Bluetooth passes empty strings. Any other type returns null without touching the
        /// selection.
        /// </summary>
        private static ConnectionParamObject SelectConnection(ConnectionType connectiontype
        ) {
            switch (connectiontype) {
                case ConnectionType.Bluetooth:
                    ConnectionsHelpers.SelectConnection(ConnectionType.Bluetooth, BluetoothTypes.Bluetooth, "", "");
                    return(ConnectionParamListObject.Instance.SelectedConnection);
                case ConnectionType.Radio:
                    ConnectionsHelpers.SelectConnection(ConnectionType.Radio, ConfigObject.Instance.ProfilerRadioBaudRate, ConnectionParityStopBits.NoParityOneStopBit, ConfigConstants.PROFILER_RADIO_RTSCTS_DEFAULT);
                    return(ConnectionParamListObject.Instance.SelectedConnection);
                case ConnectionType.Serial:
                    ConnectionsHelpers.SelectConnection(ConnectionType.Serial, ConfigObject.Instance.ProfilerUsbBaudRate, ConnectionParityStopBits.NoParityOneStopBit, ConfigConstants.PROFILER_USB_RTSCTS_DEFAULT);
                    return(ConnectionParamListObject.Instance.SelectedConnection);
                default:
                    return null;
            }
        }

        /// <summary>
        /// args is cast with as, so a non-string becomes null and matches none of the cases. Column
        /// 4 toggles edit mode and column 5 saves the edited station. The base handler runs after
        /// every key, whether or not it matched.
        /// </summary>
        internal override void OnShortcut(object args){
            switch (args as String) {
                case var param when param  == ShortcutRadio :
                    ScanDevicesCommand.Execute(  ConnectionType.Radio);
                    break;
                case var param when param  == ShortcutBluetooth:
                    ScanDevicesCommand.Execute(ConnectionType.Bluetooth);
                    break;
                case var param when param  == ShortcutUSB:
                    ScanDevicesCommand.Execute(  ConnectionType.Serial);
                    break;
                case var param when param  == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_4:
                    SwitchEditCommand.Execute();
                    break;
                case var param when param  == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_5:
                    SaveDeviceCommand.Execute();
                    break;
            }
            base.OnShortcut(args);
        }
    }
}
