/*
 * Scans the device tree behind a connection, level by level. It records each device's identity,
 * status and logger data, and then either refreshes the selected device or saves the selected
 * station. InitializeTasks subscribes handlers to private events, and the set depends on the job
 * and on whether a station is given. RunControllerTasks then fires those events in a fixed order:
 * init, Bluetooth permission, open connection, normal-mode broadcast, wake-up, scan, bundle check,
 * save. An event with no handler is skipped, so unsubscribing a handler drops that step.
 * RunFinalizationTasks switches normal mode back on and closes the connection. Scan results pass
 * between methods through the shared protocol object, _complexekey, _presentdevicekeys and the
 * device lists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using Melvato.Core.Logging;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Progress;
using Commander.Core.Communication.Helpers;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Profile;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;

namespace Commander.Core.Communication.Models
{
    /// <summary>
    /// Each scan step is an event with at most the handler subscribed here, so the null checks in
    /// RunControllerTasks and RunFinalizationTasks decide whether a step runs at all.
    /// </summary>
    public class CommunicationScanObject : CommunicationBaseObject
    {
        /// <summary>
        /// Events act as an on/off switch for pipeline steps; subscribing adds the step and
        /// removing the handler skips it in every later run.
        /// </summary>
        private event ControllerEvent InitCommunicationObjectsEvent;
        private event ControllerEvent SaveStationEvent;
        private event ControllerEvent CheckBundleEvent;
        private event ControllerTaskEvent OpenConnectionTaskEvent;
        private event ControllerTaskEvent CloseConnectionTaskEvent;
        private event ControllerEvent CheckPermissionBluetoothTaskEvent;
        private event ControllerTaskEvent SendWakeUpTaskEvent;
        private event ControllerDeviceTaskEvent SwitchOnNormalModeBroadcastTaskEvent;
        private event ControllerScanTaskEvent ScanLevelTaskEvent;

        /// <summary>
        /// Signature for one level scan: the device list to fill, the parent port its devices hang
        /// on, then cancellation and progress.
        /// </summary>
        private delegate Task<bool> ControllerScanTaskEvent(
            StationDeviceList devicelist, 
            byte port, 
            CancellationToken cancellationToken, 
            IProgress<ProtocolProgress> progress);

        /// <summary>
        /// Reset to false before each broadcast query in ScanDevicesLevelTask and set to true by
        /// HandleScanDevicesData or by a successful device-info answer.
        /// </summary>
        private bool _deviceresponse;
        /// <summary>
        /// 99 means that no complexe key has been fixed yet. InitCommunicationObjects takes it from
        /// the station and CheckDeviceDeviceInfo from the first valid answer. While it stays 99,
        /// ScanDevicesLevelTask sweeps keys and CheckDevicesLevelTask accepts devices with any key.
        /// </summary>
        private byte _complexekey = 99;

        /// <summary>
        /// IDs of listed devices that CheckDevicesLevelTask already refreshed completely. The
        /// status and logger level tasks skip these and only advance progress.
        /// </summary>
        private readonly List<Guid> _presentdevicekeys = new List<Guid>();

        public CommunicationScanObject()
        {
            
        }

        /// <summary>
        /// Must run before RunControllerTasks, because it wires the handlers that method fires. It
        /// returns false only for an unsupported job.
        /// </summary>
        public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            // Reported before wiring, so the UI shows the init text while events are attached.
            progress.Report(new ProtocolProgress {Info = LngMng.GetString("ProgressInitEvents")});

            var returnvalue = true;
            // Starts at 1 for this initialization step itself, which the final report marks as
            // done through IncValue = 1.
            var progressmaxvalue = 1; 

            // These five handlers are wired for every job, which is why 5 is added below. Init may
            // later add the Bluetooth permission step on its own.
            InitCommunicationObjectsEvent += InitCommunicationObjects;
            OpenConnectionTaskEvent += OpenConnectionTaskBase;
            SendWakeUpTaskEvent += SendWakeUpTask;
            SwitchOnNormalModeBroadcastTaskEvent += SwitchOnNormalModeBroadcastTask;
            CloseConnectionTaskEvent += CloseConnectionTask;
            progressmaxvalue += 5;

            // Progress total for a scan: 1 + 5 + scan + bundle check = 8, or 9 when no station is
            // given and SaveStation is also wired.
            switch (Job)
            {
                case CommunicationJobs.ScanDevices:
                case CommunicationJobs.ScanDevicesAssistant:
                    ScanLevelTaskEvent += ScanLevelTask;
                    progressmaxvalue++;

                    // SaveStation is wired only when no station object was passed in.
                    if (_station == null)
                    {
                        SaveStationEvent += SaveStation;
                        progressmaxvalue++;
                    }

                    CheckBundleEvent += CheckBundle;
                    progressmaxvalue++;
                    break;
                default:
                    // An unknown job leaves only the five base handlers wired and cancels the
                    // shared token source, so the run is flagged as stopped before it starts.
                    AddError(CommunicationErrors.ErrorUnknowJob);

                    cancellationtokensource.Cancel();

                    returnvalue = false;
                    break;
            }

            // Adds the computed step count to the progress maximum and counts this method as one
            // finished step.
            progress.Report(new ProtocolProgress
            {
                IncMaxValue = progressmaxvalue,
                IncValue = 1
            });

            return returnvalue;
        }

        /// <summary>
        /// Fires the wired steps in order. Only the permission check and the open-connection step
        /// change what follows. The other results are not checked here; the later steps test
        /// Abort() themselves.
        /// </summary>
        public override async Task RunControllerTasks(
            CancellationToken cancellationToken, 
            IProgress<ProtocolProgress> progress)
        {
            // Runs first because InitCommunicationObjects may wire the Bluetooth permission step
            // that is tested next.
            InitCommunicationObjectsEvent?.Invoke(progress);

            if (CheckPermissionBluetoothTaskEvent != null && !CheckPermissionBluetoothTaskEvent(progress))
            {
                // Permission was refused, so no connection will be opened. Removing the close
                // handler stops finalization from closing one.
                CloseConnectionTaskEvent -= CloseConnectionTask;
                cancellationtokensource.Cancel();
            }

            if (OpenConnectionTaskEvent != null)
            {
                // If the connection fails to open, nothing is to be closed or switched back to
                // normal mode, so both finalization handlers are detached before cancelling.
                if (!await OpenConnectionTaskEvent(cancellationToken, progress))
                {
                    CloseConnectionTaskEvent -= CloseConnectionTask;
                    SwitchOnNormalModeBroadcastTaskEvent -= SwitchOnNormalModeBroadcastTask;
                    cancellationtokensource.Cancel();
                }
            }

            if (SwitchOnNormalModeBroadcastTaskEvent != null)
            {
                // Acts on the currently selected device before the wake-up and the scan start.
                await SwitchOnNormalModeBroadcastTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
            }

            if (SendWakeUpTaskEvent != null)
            {
                await SendWakeUpTaskEvent(cancellationToken, progress);
            }

            if (ScanLevelTaskEvent != null)
            {
                // Starts the recursive scan at the root device list. Port 0 is passed as the
                // parent port of top-level devices.
                await ScanLevelTaskEvent(_devicelist, 0, cancellationToken, progress);
            }

            if (CheckBundleEvent != null)
            {
                CheckBundleEvent(progress);
            }

            if (SaveStationEvent != null)
            {
                SaveStationEvent(progress);
            }
        }

        /// <summary>
        /// Cleans up after the controller steps unless the run was cancelled. A handler is detached
        /// after it succeeds, so a repeated finalization does not do that step twice.
        /// </summary>
        public override async Task RunFinalizationTasks(
            CancellationToken cancellationToken, 
            IProgress<ProtocolProgress> progress)
        {
            // Cancelling is disabled first, so the user cannot interrupt the cleanup that follows.
            CancelButtonEnabled = false;

            // A cancelled run skips the cleanup entirely; the handlers detached on failure above
            // already cover the refused-permission and failed-open cases.
            if (!cancellationToken.IsCancellationRequested)
            {
                if (SwitchOnNormalModeBroadcastTaskEvent != null)
                {
                    if (await SwitchOnNormalModeBroadcastTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress))
                    {
                        SwitchOnNormalModeBroadcastTaskEvent -= SwitchOnNormalModeBroadcastTask;
                    }
                }

                if (CloseConnectionTaskEvent != null)
                {
                    if (await CloseConnectionTaskEvent(cancellationToken, progress))
                    {
                        CloseConnectionTaskEvent -= CloseConnectionTask;
                    }
                }
            }
        }
        /// <summary>
        /// Runs as the first controller step. It chooses normal or station initialization in the
        /// base class, adopts the station's complexe key and adds the Bluetooth permission step
        /// when needed.
        /// </summary>
        public override bool InitCommunicationObjects(IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            var returnvalue = false;

            // With no station the base class sets up from the current connection alone; with one
            // it sets up from that station's data.
            if (_station == null) //Normal Mode
            {
                returnvalue = base.InitCommunicationObjects(progress);
            }
            else //Commander Mode
            {
                returnvalue = base.InitCommunicationObjects(_station, progress);
            }

            if (!returnvalue)
            {
                return false;
            }

            // A station key below 99 fixes the key, so the scan addresses only that key and does
            // not sweep others.
            if (_station != null && _station.ComplexeKey < 99)
            {
                _complexekey = _station.ComplexeKey;
            }

            // The permission step is wired here, not in InitializeTasks, because the connection
            // type is known only after base init. RunControllerTasks tests it right after this
            // method returns.
            if (returnvalue && _connection != null && _connection.Type == ConnectionType.Bluetooth)
            {
                CheckPermissionBluetoothTaskEvent += CheckPermissionBluetoothTask;
                progress.Report(new ProtocolProgress {IncMaxValue = 1});
            }

            return returnvalue;
        }


        /// <summary>
        /// Checks the last protocol response for a device-info answer and, only if every field is
        /// valid, copies the fields into the device. A device that fails any check is left
        /// unchanged.
        /// </summary>
        private bool CheckDeviceDeviceInfo(StationDevice device, 
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            // Reads the response of whatever query was sent last; callers must have just sent a
            // device-info request.
            var response = _protocol.Response;

            if (string.IsNullOrEmpty(response))
            {
                return false;
            }

            // Key and device number come from the protocol object after the reply was parsed.
            // Values of 99 or above are not valid device addresses here.
            var complexekey = _protocol.ComplexeKey;
            if (complexekey >= 99)
            {
                return false;
            }

            // The first valid answer fixes the scan-wide key. After that, ScanDevicesLevelTask and
            // CheckDevicesLevelTask address only this key.
            if (_complexekey == 99)
            {
                _complexekey = complexekey;
            }

            var devicenumber = _protocol.DeviceNumber;
            if (devicenumber >= 99)
            {
                return false;
            }

            // An all-ones result (65535 for a word, 255 for a byte) is taken as a missing
            // parameter, and the answer is rejected.
            var systemid = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterWord(ProtocolParameters.OperatingSystem, response);
            if (systemid == 65535)
            {
                return false;
            }

            var devicetypeid = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterByte(ProtocolParameters.DeviceType, response);
            if (devicetypeid == 255)
            {
                return false;
            }

            var setupid = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterWord(ProtocolParameters.SetupVersion, response);
            if (setupid == 65535)
            {
                return false;
            }

            var configid = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterByte(ProtocolParameters.ConfigID, response);
            if (configid == 255)
            {
                return false;
            }

            // All checks passed, so the device is updated as a whole.
            device.ComplexeKey = complexekey;
            device.DeviceNumber = devicenumber;
            device.SystemID = systemid;
            device.DeviceTypeID = devicetypeid;
            device.SetupID = setupid;
            device.ConfigID = configid;
            // ConfigCount is taken as read and has no validity check.
            device.ConfigCount = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterByte(ProtocolParameters.ConfigCount, response);

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Copies the status-info fields of the last response into the device without validation,
        /// so it fails only when Abort() is true.
        /// </summary>
        private bool CheckDeviceStatusInfo(StationDevice device, 
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            var response = _protocol.Response;

            device.SoftwareVersion = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterString(ProtocolParameters.SoftwareVersion, response);
            device.HardwareVersion = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterString(ProtocolParameters.HardwareVersion, response);
            device.SerialNumber = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterString(ProtocolParameters.SerialNumber, response);
            device.OverlayNumber = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterByte(ProtocolParameters.OverlayNumber, response);
            device.ConnectionPort = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterByte(ProtocolParameters.ConnectionPort, response);
            device.Device = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterString(ProtocolParameters.DeviceLabel, response);
            device.DeviceClassID = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterString(ProtocolParameters.DeviceClass, response);
            device.PortsBitPattern = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterWord(ProtocolParameters.BitPattern, response);

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Reads station number and MelvatoID from the last logger-info response into both this
        /// object and the device. In station mode it checks that a top-level device belongs to the
        /// selected station.
        /// </summary>
        private bool CheckDeviceLoggerInfo(StationDevice device, 
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            var response = _protocol.Response;

            StationNumber = Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterString(ProtocolParameters.StationNumber, response);
            // A MelvatoID that cannot be parsed becomes UInt32.MaxValue, which then fails the
            // station comparison below.
            MelvatoID = ValueHelper.StringToUInt(Commander.Core.Protocol.Models.Parameter.ProtocolParameter.ParameterString(ProtocolParameters.MelvatoID, response), UInt32.MaxValue);

            device.StationNumber = StationNumber;
            device.MelvatoID = MelvatoID;

            // The identity check applies only in station mode and only to devices on the top
            // level, Level 0. Devices behind ports are not compared.
            if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station && device.Level == 0)           
            {
                // Logger stations compare station numbers without regard to case, so "ab12"
                // matches "AB12".
                if (_station.Type == Stations.Helper.Constants.StationType.Logger
                    && device.StationNumber.ToUpper() != _station.StationNumber.ToUpper())
                {
                    AddError(CommunicationErrors.ErrorCheckStationID);
                    return false;
                }

                // A differing MelvatoID is allowed only when the station has no station number and
                // its stored device list already has a device with the same device number and
                // MelvatoID. Example: stored device 3 with ID 500 accepts an answer from device 3
                // with ID 500, but not from device 4.
                if (device.MelvatoID != _station.MelvatoID)
                {
                    if (string.IsNullOrEmpty(_station.StationNumber.ToUpper()))
                    {
                        var sommeridvalid = false;
                        foreach (var _device in _station.DeviceList.Devices)
                        {
                            if (device.DeviceNumber == _device.DeviceNumber && device.MelvatoID == _device.MelvatoID)
                            {
                                sommeridvalid = true;
                                break;
                            }
                        }

                        if (!sommeridvalid)
                        {
                            AddError(CommunicationErrors.ErrorCheckStationID);
                            return false;
                        }
                    }
                    else
                    {
                        AddError(CommunicationErrors.ErrorCheckStationID);
                        return false;
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Ends a scan. Outside station mode it only refreshes the selected device. In station mode
        /// it checks the scanned devices, saves the station and updates the copy kept for rollback.
        /// </summary>
        private bool SaveStation(
            IProgress<ProtocolProgress> progress)
        {
            Guid oldid;

            //Nothing is saved here
            //Just reselect the devicelist
            if (ConnectionObject.Instance.ConnectionMode != ConnectionMode.Station)
            {
                //The deviceobject's events sometimes get rejected by the observable collection
                //Therefore set the Guid empty for the observers to refresh and than change back to the device in question
                //This is helping but not perfect, there's still the behaviour, that the display is updated not separately from the collection

                //ConnectionDeviceList.Instance (statt: ConnectionObject.Instance.ConnectionDeviceList) -> Abhngigkeit vermeiden siehe StationHelper
                ConnectionDeviceList.Instance.ConnectionIsScanned = true;
                // The selected device is reassigned after SelectedID is cleared, so observers see
                // a change even though the device is the same; the comments above give the reason.
                var selecteddevice = ConnectionDeviceList.Instance.SelectedDevice;

                // Routing is switched off only while the selection is reset and is then restored
                // to its earlier value.
                var _isrouted = ConnectionObject.Instance.IsRouted;
                ConnectionObject.Instance.IsRouted = false;

                //ConnectionDeviceList.Instance (statt: ConnectionObject.Instance.ConnectionDeviceList) -> Abhngigkeit vermeiden siehe StationHelper
                ConnectionDeviceList.Instance.SelectedID = Guid.Empty;
                ConnectionDeviceList.Instance.SelectedDevice = selecteddevice;

                ConnectionObject.Instance.IsRouted = _isrouted;

                IncProgress(progress);
                return true;
            }

            //Else: the stationlist has to be saved

            if (Abort() || _devicelist.DeviceObjects.Count < 1)
            {
                // An aborted or empty scan restores the station's device list from the copy taken
                // before the scan. The scan results are then dropped, and the save is skipped.
                StationsListObject.Instance.SelectedStation.DeviceList.CopyFrom(StationsListObject.Instance.CopiedStation.DeviceList);
                return false;
            }

            if (StationsListObject.Instance.SelectedStation.Type != Stations.Helper.Constants.StationType.Logger)
            {
                var found = false;

                foreach (var device in StationsListObject.Instance.SelectedStation.DeviceList.Devices)
                {
                    if (StationsListObject.Instance.SelectedStation.MelvatoID.Equals(device.MelvatoID))
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    MelvatoID = StationsListObject.Instance.SelectedStation.MelvatoID;
                    AddError(CommunicationErrors.ErrorCheckStationID);
                    return false;
                }
            }
            
            // Save station without changing connection
            StationsListObject.Instance.SelectedStation.Save();
            // After saving, the copy is updated from the saved station, so a later rollback
            // returns to this state and not to the one before the scan.
            StationsListObject.Instance.CopiedStation.CopyFrom(
                StationsListObject.Instance.SelectedStation, false);
            
            // Only the Android build tells the user through an alert that the station was saved.
            if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Android)
            {
                var UserInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                UserInteraction.Alert(LngMng.GetString("MsgStationSaved"), null, null, LngMng.GetString("ButtonOk"));
            }

            //This is helping but not perfect, there's still the behaviour, that the display is updated not separately from the collection
            oldid = StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID;
            // Clearing and restoring the selected connection ID makes the bound views refresh, the
            // same approach as for the device selection above.
            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID = Guid.Empty;
            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID = oldid;

            IncProgress(progress);
            return true;
        }
        
        /// <summary>
        /// Scans one level of the tree in order: check the known devices, find new ones, read
        /// status and logger info, then recurse into the devices' ports. It ends by unhiding the
        /// devices.
        /// </summary>
        private async Task<bool> ScanLevelTask(StationDeviceList devicelist,
            byte port,
            CancellationToken cancellationToken,
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            // Reserves progress for this level; the sub-steps add their own maxima as they learn
            // device counts.
            progress.Report(new ProtocolProgress { IncMaxValue = 5});

            // Devices whose overlay has subdevices are marked as waiting until their ports are
            // scanned; the flag is cleared only after a successful port scan.
            foreach (var device in devicelist.Devices)
            {
                if (StationDeviceHelper.OverlayHasSubdevices(device))
                {
                    device.OverlayFlags.DeviceScannedWaitOverlay = true;
                }
            }

            // Data-string broadcasting on the parent device is switched off before any query. If
            // this fails, the method returns at once and skips the unhide step.
            if (!await SwitchOffDataStringsBroadcastTask(devicelist.ParentDevice, cancellationToken, progress))
            {
                return false;
            }

            // Each step runs only if all before it succeeded. Known devices are checked first so
            // they are hidden and counted before the search for new ones.
            var success = await CheckDevicesLevelTask(devicelist, cancellationToken, progress);
            if (success)
            {
                success = await ScanDevicesLevelTask(devicelist, port, cancellationToken, progress);
            }
            if (success)
            {
                success = await GetStatusInfoLevelTask(devicelist, port, cancellationToken, progress);
            }
            if (success)
            {
                success = await GetLoggerInfoLevelTask(devicelist, cancellationToken, progress);
            }
            // Marked as scanned whatever the outcome, so the display reflects that this level was
            // visited.
            foreach (var device in devicelist.Devices)
            {
                device.OverlayFlags.DeviceScanned = true;
            }
            if (success)
            {
                await ScanPortDevicesLevelTask(devicelist, cancellationToken, progress);
            }
            if (success)
            {
                foreach (var device in devicelist.Devices)
                {
                    if (StationDeviceHelper.OverlayHasSubdevices(device))
                    {
                        device.OverlayFlags.DeviceScannedWaitOverlay = false;
                    }
                }
            }

            // Unhiding runs even after a failure. Its result replaces success, so the return value
            // is that of the unhide step.
            success = await UnhideDevicesLevelTask(devicelist, cancellationToken, progress);

            IncProgress(progress);
            return success;
        }

        /// <summary>
        /// Finds devices not yet in the list. Each pass sends a query with device number 99 and
        /// waits up to 10 seconds. A valid answer adds the device and hides it, and the loop then
        /// looks for the next one. Garbled answers lead to a sweep of keys or device numbers.
        /// </summary>
        private async Task<bool> ScanDevicesLevelTask(
            StationDeviceList devicelist, 
            byte parentport,
            CancellationToken cancellationToken, 
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            // Once a device has been flagged obsolete, no more devices are searched for on any
            // level.
            if (Warnings.HasFlag(CommunicationWarnings.WarningDeviceObsolete))
            {
                IncProgress(progress);
                return true;
            }

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressScanDevices"), IncMaxValue = 1});

            var looping = true;
            // True while no key is fixed; the loop may then move on to other keys after timeouts.
            var loopcomplexekey = _complexekey == 99;
            // 255 means that no device number has been tried yet; NextDeviceNumberLoop then starts
            // from 0.
            byte devicenumberloop = 255;

            do
            {
                // Cleared before every pass so an earlier response does not count for this one.
                _deviceresponse = false;
        
                if (ConnectionObject.Instance.StreamWrapper != null)
                {
                    ConnectionObject.Instance.StreamWrapper.OnNewData += HandleScanDevicesData;
                }

                // The linked source ends this pass after 10 seconds or when the outer token is
                // cancelled, whichever comes first.
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    var waittime = 10d;
                    cts.CancelAfter(TimeSpan.FromSeconds(waittime));

                    if (!loopcomplexekey)
                    {
                        _protocol.ComplexeKey = _complexekey;
                    }
                    // Device number 99 is used for this query, which is not addressed to a known
                    // device number.
                    _protocol.DeviceNumber = 99;

                    await SendWakeUpTask(1, cancellationToken, progress);

                    var deviceinfotask = ScanDeviceInfoTask(devicelist.ParentDevice,
                        devicelist.Level,
                        0,
                        waittime,
                        cts.Token,
                        progress);
                    // Races the info request against a timeout task on the same token. Only a
                    // finished and successful request marks a response, so a timeout leaves
                    // _deviceresponse as the data handler set it.
                    if (await Task.WhenAny(deviceinfotask, TaskProgress.TimeOutTask(waittime, cts.Token, progress)) == deviceinfotask)
                    {
                        await deviceinfotask;
                        if (deviceinfotask.Result)
                        {
                            var response = _protocol.Response;
                            _deviceresponse = true;
                        }
                    }
                    // Cancelling the linked source stops whichever of the two tasks is still
                    // running before it is disposed.
                    cts.Cancel();
                }

                // No usable response in this pass: a CRC error repeats the pass with the same
                // settings, because looping keeps its value; any other outcome ends the loop
                // unless the key sweep goes on.
                if (!_deviceresponse)
                {
                    if (Errors.HasFlag(CommunicationErrors.ErrorResponseCRC16))
                    {
                        // The flag is known to be set, so subtracting its value clears exactly
                        // that bit. The Error info bit is dropped only when no other error
                        // remains.
                        Errors -= (uint) CommunicationErrors.ErrorResponseCRC16;
                        if (Errors == 0)
                        {
                            Infos &= ~CommunicationInfos.Error;
                        }
                    }
                    else
                    {
                        if (Errors.HasFlag(CommunicationErrors.ErrorResponseTimedOut))
                        {
                            Errors -= (uint) CommunicationErrors.ErrorResponseTimedOut;
                            if (Errors == 0)
                            {
                                Infos &= ~CommunicationInfos.Error;
                            }
                        }

                        looping = false;

                        // In a key sweep a timeout on query 99 moves to the next key. Example: key
                        // 5 times out, so key 6 is tried; the sweep stops after key 98.
                        if (loopcomplexekey && _protocol.DeviceNumber == 99 && _protocol.ComplexeKey < 98)
                        {
                            _protocol.ComplexeKey += 1;
                            looping = true;
                        }
                    }
                }
                else
                {
                    //check the existent devices in current devicelist
                    //and the parentdevice. Must not exist any with the same owner number
                    if (ProtocolAddressExits(_devicelist))
                    {
                        // Records the address that clashes with a device already in the tree, for
                        // the error report, and stops the scan.
                        ProtocolAddress = _protocol.ProtocolAddress;
                        AddError(CommunicationErrors.ScanDoubleProtocolAddress);
                        return false;
                    }

                    using (var device = new StationDevice())
                    {
                        device.ParentPort = parentport;

                        if (CheckDeviceDeviceInfo(device, progress))
                        {
                            if (!DeviceProgramSessionHelper.DeviceIsValid(device.DeviceTypeID, device.ConfigID))
                            {
                                AddError(CommunicationErrors.ProgramSessionInvalid);
                                return false;
                            }

                            devicelist.AddDevice(device);
                            await _devicelist.RaiseAllPropertiesChanged();

                            // A SystemID below 36000 marks an obsolete device. It adds the device
                            // but ends the search instead of hiding it. The warning is raised only
                            // below the top level or when other devices are in the list.
                            if (device.SystemID < 36000)
                            {
                                if (device.Level > 0 || devicelist.DeviceObjects.Count > 1)
                                {
                                    AddWarning(CommunicationWarnings.WarningDeviceObsolete);
                                }

                                return true;
                            }

                            //In device set normalmode to hide display and radio system
                            if (!await HideDeviceTask(device, cancellationToken, progress))
                            {
                                // The found device is hidden before the next pass, and the loop
                                // continues to look for another device.
                                return false;
                            }

                            // Next device (broadcast mode)
                            looping = true;

                            // Once a device has answered validly, the key is fixed in _complexekey
                            // and is no longer swept.
                            loopcomplexekey = false;
                        }
                        else if (loopcomplexekey && _protocol.ComplexeKey == 99)
                        {
                            // An invalid answer with key 99 starts the key sweep at key 0, and the
                            // pending CRC error is cleared so the next pass starts clean.
                            _protocol.ComplexeKey = 0;
                            looping = true;

                            if (Errors.HasFlag(CommunicationErrors.ErrorResponseCRC16))
                            {
                                Errors -= (uint)CommunicationErrors.ErrorResponseCRC16;
                                if (Errors == 0)
                                {
                                    Infos &= ~CommunicationInfos.Error;
                                }
                            }
                        }
                        else
                        {
                            // Device number is unknown
                            loopcomplexekey = false;
                            // A response came but was not valid device info, so the device numbers
                            // are tried one by one in a block.
                            looping = true;

                            var calcdevicenumberloop = true;
                            do
                            {
                                if (calcdevicenumberloop)
                                {
                                    // Skips numbers already in the root list. Not advancing keeps
                                    // the same number after a CRC or frame error.
                                    devicenumberloop = NextDeviceNumberLoop(devicenumberloop);
                                }
                                calcdevicenumberloop = true;
                            
                                _protocol.DeviceNumber = devicenumberloop;

                                await SendWakeUpTask(1, cancellationToken, progress);

                                // Unlike the outer query, this one sets no separate wait time and
                                // is not raced against a timeout task.
                                if (await ScanDeviceInfoTask(devicelist.ParentDevice, devicelist.Level, 0, cancellationToken, progress))
                                {
                                    //check the existent devices in current devicelist
                                    //and the parentdevice. Must not exist any with the same owner number
                                    if (ProtocolAddressExits(_devicelist))
                                    {
                                        // A clash with an existing address stops the whole scan,
                                        // as in the outer path.
                                        AddError(CommunicationErrors.ScanDoubleProtocolAddress);
                                        return false;
                                    }

                                    using (var scanneddevice = new StationDevice())
                                    {
                                        scanneddevice.ParentPort = parentport;

                                        if (CheckDeviceDeviceInfo(scanneddevice, progress))
                                        {
                                            if (!DeviceProgramSessionHelper.DeviceIsValid(scanneddevice.DeviceTypeID, scanneddevice.ConfigID))
                                            {
                                                AddError(CommunicationErrors.ProgramSessionInvalid);
                                                return false;
                                            }
                                            
                                            // Adds the device to the list of this level but raises
                                            // the change events on the root list, which holds the
                                            // whole tree.
                                            devicelist.AddDevice(scanneddevice);
                                            await _devicelist.RaiseAllPropertiesChanged();

                                            // An obsolete device here always raises the warning
                                            // and ends the search.
                                            if (scanneddevice.SystemID < 36000)
                                            {
                                                AddWarning(CommunicationWarnings.WarningDeviceObsolete);
                                                return true;
                                            }

                                            //In Broadcast-Modus zurcksetzen
                                            if (!await HideDeviceTask(scanneddevice, cancellationToken, progress))
                                            {
                                                return false;
                                            }

                                            // Leaves the number sweep after a hit; the outer loop
                                            // then sends a fresh 99 query for the next device.
                                            break;
                                        }
                                    }

                                    // An answer that failed the info check moves straight to the
                                    // loop test and then to the next number.
                                    continue;
                                }

                                // A manual cancel ends the scan at once and does not try the
                                // remaining numbers.
                                if (Infos.HasFlag(CommunicationInfos.ManualCancel))
                                {
                                    return false;
                                }

                                if (Errors.HasFlag(CommunicationErrors.ErrorResponseTimedOut))
                                {
                                    Errors -= (uint)CommunicationErrors.ErrorResponseTimedOut;
                                    if (Errors == 0)
                                    {
                                        Infos &= ~CommunicationInfos.Error;
                                    }
                                }
                                if (Errors.HasFlag(CommunicationErrors.ErrorResponseCRC16))
                                {
                                    //There may be collided devices with crc16 in broadcast mode
                                    //Therefore do not force an overjump to the next device number
                                    if (_protocol.Broadcast)
                                    {
                                        // In broadcast mode a CRC error may come from two devices
                                        // answering at once, so the same number is asked again
                                        // rather than skipped.
                                        calcdevicenumberloop = false;
                                    }
                                    Errors -= (uint) CommunicationErrors.ErrorResponseCRC16;
                                    if (Errors == 0)
                                    {
                                        Infos &= ~CommunicationInfos.Error;
                                    }
                                }
                                // A wrong frame always retries the same number.
                                if (Errors.HasFlag(CommunicationErrors.ErrorResponseFrameWrong))
                                {
                                    calcdevicenumberloop = false;
                                    
                                    Errors -= (uint) CommunicationErrors.ErrorResponseFrameWrong;
                                    if (Errors == 0)
                                    {
                                        Infos &= ~CommunicationInfos.Error;
                                    }
                                }
                            } while (devicenumberloop < 99 && (devicenumberloop == 0 || devicenumberloop % 4 > 0));
                        
                            // The sweep ran out of numbers, either at 99 or at the 255 that
                            // NextDeviceNumberLoop returns when no free number is left. The level
                            // fails.
                            if (devicenumberloop >= 99)
                            { 
                                return false;
                            }
                        }
                    }
                }
            } while (looping);

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// For each device, scans the sub-level behind each of its active ports except the port it
        /// is connected through. For inactive ports it removes the sub-devices recorded on them.
        /// </summary>
        private async Task<bool> ScanPortDevicesLevelTask(StationDeviceList devicelist,
            CancellationToken cancellationToken,
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            var success = true;

            if (devicelist.DeviceObjects.Count > 0)
            {
                // Three progress units per device cover the transparency switches and the
                // sub-scan.
                progress.Report(new ProtocolProgress { IncMaxValue = devicelist.DeviceObjects.Count * 3});

                foreach (var device in devicelist.Devices)
                {
                    foreach (var _port in device.Ports)
                    {
                        if (success)
                        {
                            // After the first failure no further port is handled, because every
                            // branch is guarded by success.
                            if (_port.Value && _port.Key != device.ConnectionPort)
                            {
                                // Transparency on the device's port lets the sub-level be reached
                                // through it. ScanLevelTask recurses with that port as the parent
                                // port.
                                success = await SwitchTransparencyOnTask(device, _port.Key, cancellationToken, progress);
                
                                if (success)
                                {
                                    success = await ScanLevelTask(device.DeviceList, _port.Key, cancellationToken, progress);
                                }

                                // Transparency is switched off even after a failed sub-scan, and
                                // that result becomes success.
                                success = await SwitchTransparencyOffTask(device, cancellationToken, progress);
                            }
                            else if (!_port.Value)
                            {
                                // Devices are collected first and deleted afterwards, so the
                                // device list is not changed while it is being enumerated.
                                var devices = new List<StationDevice>();
                                foreach (var _device in device.DeviceList.Devices)
                                {
                                    if (_device.ParentPort == _port.Key)
                                    {
                                        devices.Add(_device);
                                    }
                                }
                                foreach (var _device in devices)
                                {
                                    device.DeviceList.DeleteDevice(_device);
                                }
                            }
                        }
                    }
                }
            }

            IncProgress(progress);
            return success;
        }

        /// <summary>
        /// Checks the devices already in a list against the hardware. A device that answers is
        /// fully refreshed and hidden; one that does not answer, or has a different key, is
        /// removed.
        /// </summary>
        private async Task<bool> CheckDevicesLevelTask(StationDeviceList devicelist, 
            CancellationToken cancellationToken, 
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (devicelist.DeviceObjects.Count > 0)
            {
                // Two progress units per device cover the info and hide steps.
                progress.Report(new ProtocolProgress { IncMaxValue = devicelist.DeviceObjects.Count * 2});

                // Deletion waits until after the loop, because DeviceObjects is being enumerated.
                var removekeys = new List<Guid>();

                foreach (var kvp in devicelist.DeviceObjects)
                {
                    var device = devicelist.DeviceObjects[kvp.Key];

                    // While no key is fixed, every device is checked; otherwise only devices with
                    // the fixed key are kept.
                    if ((_complexekey == 99) || (_complexekey == device.ComplexeKey))
                    {
                        // The wake-up is sent before the protocol is addressed to this device.
                        await SendWakeUpTask(1, cancellationToken, progress);

                        _protocol.ComplexeKey = device.ComplexeKey;
                        _protocol.DeviceNumber = device.DeviceNumber;

                        if (await GetDeviceInfoTask(device, 0, cancellationToken, progress))
                        {
                            if (!CheckDeviceDeviceInfo(device, progress))
                            {
                                return false;
                            }

                            DeviceProgramSessionHelper.DeviceIsValid(device.DeviceTypeID, device.ConfigID);
                            
                            if (!await GetStatusInfoDeviceTask(device, cancellationToken, progress))
                            {
                                return false;
                            }

                            if (!await GetLoggerInfoDeviceTask(device, cancellationToken, progress))
                            {
                                return false;
                            }

                            // The device is marked as scanned after info, status and logger data
                            // have all been read.
                            device.OverlayFlags.DeviceScanned = true;

                            if (device.SystemID < 36000)
                            {
                                AddWarning(CommunicationWarnings.WarningDeviceObsolete);
                            }

                            // Recorded so the status and logger level tasks do not query this
                            // device again.
                            _presentdevicekeys.Add(kvp.Key);

                            //In device set normalmode to hide display and radio system
                            if (!await HideDeviceTask(device, cancellationToken, progress))
                            {
                                // The device is hidden before ScanDevicesLevelTask runs, so the
                                // search for new devices can move past it.
                                return false;
                            }
                        }
                        else
                        {
                            // A device that does not answer is dropped, and its timeout is cleared
                            // so it does not fail the level.
                            removekeys.Add(kvp.Key);
                            if (Errors.HasFlag(CommunicationErrors.ErrorResponseTimedOut))
                            {
                                Errors -= (uint)CommunicationErrors.ErrorResponseTimedOut;
                                if (Errors == 0)
                                {
                                    Infos &= ~CommunicationInfos.Error;
                                }
                            }
                        }
                    }
                    else
                    {
                        removekeys.Add(kvp.Key);
                    }
                }

                // Removes the devices collected above from the list.
                foreach (var key in removekeys)
                {
                    devicelist.DeleteDevice(devicelist.DeviceObjects[key]);
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Sets the parent port of every device on this level and reads status info for devices
        /// that CheckDevicesLevelTask did not already refresh.
        /// </summary>
        private async Task<bool> GetStatusInfoLevelTask(
            StationDeviceList devicelist, 
            byte port,
            CancellationToken cancellationToken,
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (devicelist.DeviceObjects.Count > 0)
            {
                progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressStatusInfo"), IncMaxValue = devicelist.DeviceObjects.Count});

                foreach (var kvp in devicelist.DeviceObjects)
                {
                    var device = devicelist.DeviceObjects[kvp.Key];
                    // Every device on the level gets the port passed in, including devices already
                    // present.
                    device.ParentPort = port;
                    
                    if (!(_presentdevicekeys.Contains(kvp.Key)))
                    {
                        await SendWakeUpTask(1, cancellationToken, progress);

                        if (!await GetStatusInfoDeviceTask(device, cancellationToken, progress))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Devices refreshed earlier still count one progress unit, to match the
                        // maximum reported above.
                        IncProgress(progress);
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Addresses the protocol to this device, requests status info and parses the reply into
        /// the device.
        /// </summary>
        private async Task<bool> GetStatusInfoDeviceTask(StationDevice device,
            CancellationToken cancellationToken, 
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }
            
            // Key and number must be set before the request so it reaches this device.
            _protocol.ComplexeKey = device.ComplexeKey;
            _protocol.DeviceNumber = device.DeviceNumber;
                    
            if (!await GetStatusInfoTask(device, cancellationToken, progress))
            {
                return false;
            }
            if (!CheckDeviceStatusInfo(device, progress))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the logger device of the list and reads logger info for devices not yet refreshed.
        /// </summary>
        private async Task<bool> GetLoggerInfoLevelTask(
            StationDeviceList devicelist,
            CancellationToken cancellationToken,
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }

            if (devicelist.DeviceObjects.Count > 0)
            {
                //Progress / Funktion
                progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressLoggerInfo"), IncMaxValue = devicelist.DeviceObjects.Count});

                // One wake-up is sent for the whole level rather than one per device.
                await SendWakeUpTask(1, cancellationToken, progress);

                //Lokaler Logger
                foreach (var device in devicelist.Devices)
                {
                    // Among top-level Logger or IO-station devices, the lowest device number
                    // becomes the logger. Example: with loggers 3 and 1, LoggerID is first set to
                    // 3 and then replaced by 1.
                    if (device.Level == 0)
                    {
                        switch (device.DeviceClass)
                        {
                            case Base.Helpers.DeviceClass.DeviceClass.Logger:
                            case Base.Helpers.DeviceClass.DeviceClass.DeviceClassIOStation:
                                if (devicelist.LoggerID == Guid.Empty)
                                {
                                    devicelist.LoggerID = device.ID;
                                }
                                else
                                {
                                    if (device.DeviceNumber <
                                        devicelist.LoggerDevice.DeviceNumber)
                                    {
                                        devicelist.LoggerID = device.ID;
                                    }
                                }
                                break;
                        }
                    }

                    if (!(_presentdevicekeys.Contains(device.ID)))
                    {
                        if (!await GetLoggerInfoDeviceTask(device, cancellationToken, progress))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        IncProgress(progress);
                    }
                }
            }

            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Requests logger info and checks it. In station mode this includes the identity check of
        /// CheckDeviceLoggerInfo.
        /// </summary>
        private async Task<bool> GetLoggerInfoDeviceTask(StationDevice device,
            CancellationToken cancellationToken,
            IProgress<ProtocolProgress> progress)
        {
            if (Abort())
            {
                return false;
            }   

            if (!await GetLoggerInfoAdjustTask(device, cancellationToken, progress))
            {
                return false;
            }
            
            if (!CheckDeviceLoggerInfo(device, progress))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Switches every device on the level back to normal mode, so that devices hidden during
        /// the scan come back.
        /// </summary>
        private async Task<bool> UnhideDevicesLevelTask(
            StationDeviceList devicelist, 
            CancellationToken cancellationToken,
            IProgress<ProtocolProgress> progress)
        {
            // After an abort the default token is used, which never cancels, so unhiding still
            // runs.
            if (Abort())
            {
                cancellationToken = default(CancellationToken);
            }

            // SystemID is set to each device's value for its normal-mode command and is restored
            // on both exits.
            var systemid = SystemID;

            if (devicelist.DeviceObjects.Count > 0)
            {
                #region Normalmode
            
                foreach (var device in devicelist.Devices)
                {
                    await SendWakeUpTask(1, cancellationToken, progress);

                    _protocol.ComplexeKey = device.ComplexeKey;
                    _protocol.DeviceNumber = device.DeviceNumber;
                    SystemID = device.SystemID;

                    if (!await SwitchOnNormalModeTask(device, cancellationToken, progress))
                    {
                        SystemID = systemid;
                        return false;
                    }
                }

                #endregion
            }

            SystemID = systemid;
            IncProgress(progress);
            return true;
        }

        /// <summary>
        /// Depth-first search of the whole tree for a device with the key and device number now set
        /// in the protocol.
        /// </summary>
        private bool ProtocolAddressExits(StationDeviceList devicelist)
        {
            foreach (var device in devicelist.Devices)
            {
                if (device.ComplexeKey == _protocol.ComplexeKey && device.DeviceNumber == _protocol.DeviceNumber)
                {
                    return true;
                }
                if (ProtocolAddressExits(device.DeviceList))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the next device number after the last one that is not already in the root list,
        /// or 255 when none below 99 is free.
        /// </summary>
        private byte NextDeviceNumberLoop(byte devicenumberlast)
        {
            byte devicenumberloop;

            // Known numbers come from the root list, so numbers used anywhere in it are skipped.
            var knowndevicenumbers = _devicelist.IncludedDeviceNumbers();

            // 255 means that no number has been tried yet. Example: with 0 and 1 known, the first
            // call returns 2.
            if (devicenumberlast == 255)
            {
                devicenumberloop = 0;
            }
            else
            {
                devicenumberloop = devicenumberlast;
                devicenumberloop++;
            }

            while (devicenumberloop < 99)
            {
                if (!knowndevicenumbers.Contains(devicenumberloop))
                {
                    return devicenumberloop;
                }

                devicenumberloop++;
            }

            return 255;
        }

        /// <summary>
        /// Subscribed during each pass of ScanDevicesLevelTask. Any incoming data counts as a
        /// device response.
        /// </summary>
        public void HandleScanDevicesData(object o, DataEventArgs a)
        {
            // Only responses
            if (a.eventType == EventType.newData)
            {
                _deviceresponse = true;
            }
        }
    }
}
