/*
 * Scans for devices on the current connection, then decides whether and how to save them as a
 * station before the download step. When DoJob is set, StartJob selects the prepared station if
 * there is one, snapshots its device list and starts a scan job; when it is not set, StartJob only
 * enables Next from the current device list. OnCloseJob stops on a cancel or on specific errors.
 * Otherwise it passes the scanned list and the snapshot to
 * OverlaySaveStationHelpers.CheckSaveStation, and SaveStationCallback acts on the resulting flags.
 * A new station may first get its label read from the logger through a schema read job, and then a
 * three-button station dialog decides between saving the station, continuing as a plain
 * connection, or staying on this step. Navigation differs by platform: UWP navigates directly,
 * Android signals through the mediator.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Communication.Models;

using Commander.Core.Stations.Models;

using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;

using Commander.Core.Connections.Helper.Constants;

using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Overlay.Helpers.Parameter;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Overlay.Helpers.Stations;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayConnectionDevicesScanViewModel : OverlayJobBaseViewModel, MvvmCross.ViewModels.IMvxViewModel<ConnectionNestedParameters>
    {
        /// <summary>
        /// Replaced by StartJob with a scan object and by StartStationLabelJob with a schema
        /// object, so CancelJob cancels whichever job was started last.
        /// </summary>
        private CommunicationBaseObject _communicationobject;

        public CommunicationBaseObject CommunicationObject
        {
            get => _communicationobject;
            set
            {
                _communicationobject = value;
                RaisePropertyChanged(() => CommunicationObject);
            }
        }

        /// <summary>
        /// Fetched again from StationDeviceHelper on every read; this is the scanned list that Next
        /// and OnCloseJob check.
        /// </summary>
        public StationDeviceList DeviceList =>
            StationDeviceHelper.StationDeviceList();

        private ConnectionType _connectiontype;
        private StationObject _station;
        /// <summary>
        /// A copy of the prepared station's devices, taken before scanning, which CheckSaveStation
        /// compares with the scanned list; it stays unset when no station was passed in.
        /// </summary>
        private StationDeviceList _stationdevicelist;
        /// <summary>
        /// Station label kept when the dialog is cancelled, so a later pass through
        /// SaveStationCallback reuses it instead of reading the label from the logger again.
        /// </summary>
        private string _label;
        /// <summary>
        /// The schema entry for the station name; after the read job, its Value becomes the station
        /// label.
        /// </summary>
        private SchemaItem _schemaitem;

        public OverlayConnectionDevicesScanViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #region MvxViewModel

        public void Prepare(ConnectionNestedParameters parameters)
        {
            _connectiontype = parameters.ConnectionType;
            _station = parameters.Station;

            DoJob = parameters.DoJob;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            OverlayObject.FlagConnectionDeviceInfoCollapsed = true;
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            OverlayObject.FlagConnectionDeviceInfoCollapsed = false;
        }

        #endregion

        /// <summary>
        /// BackViewModel is set to this instance before moving on, so on UWP a recorded scan step
        /// would lead back to itself; in that case the connection-type step is opened instead.
        /// Android always returns to the recorded view model.
        /// </summary>
        internal override void Back(object args)
        {
            switch (Config.ProgramPlatform)
            {
                #region UWP
                case ProgramPlatform.UWP:
                    if (OverlayObject.BackViewModel is OverlayConnectionDevicesScanViewModel)
                    {
                        NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>().Wait();
                    }
                    else
                    {
                        NavigationService.Navigate(OverlayObject.BackViewModel).Wait();
                    }
                    break;
                #endregion

                #region DROID
                case ProgramPlatform.Android:
                    NavigationService.Navigate(OverlayObject.BackViewModel).Wait();
                    break;
                    #endregion
            }
        }

        private bool _nextcommandisenabled;

        public bool NextCommandIsEnabled
        {
            get => _nextcommandisenabled;
            set
            {
                _nextcommandisenabled = value;
                RaisePropertyChanged(() => NextCommandIsEnabled);
            }
        }

        public IMvxCommand NextCommand
        {
            get => new MvxCommand(() =>
            {
                Next();
            });
        }

        /// <summary>
        /// An empty device list does nothing; otherwise the same save check as after a scan runs
        /// again with the same callback.
        /// </summary>
        private void Next()
        {
            if (DeviceList.Devices.Count > 0)
            {
                OverlaySaveStationHelpers.CheckSaveStation(_station, DeviceList, _stationdevicelist, SaveStationCallback);
            }
        }

        /// <summary>
        /// The station returned by the helper replaces _station. Three cases follow: a new station
        /// (label and dialog), a changed station (copy, save and add), or an unchanged one (just
        /// select it).
        /// </summary>
        private void SaveStationCallback(OverlaySaveStationFlags callback, StationObject station)
        {
            _station = station;

            if (callback.HasFlag(OverlaySaveStationFlags.NewStation))
            {
                // The label is read from the logger only when a logger device exists and neither
                // the station nor _label has one. For example, after a Cancel with label "A", the
                // next pass skips the read and copies "A" into the station.
                if (_station.DeviceList.LoggerDevice != null && string.IsNullOrEmpty(_station.Label) && string.IsNullOrEmpty(_label))
                {
                    StartStationLabelJob();
                }
                else
                {
                    if (string.IsNullOrEmpty(_station.Label) && !string.IsNullOrEmpty(_label))
                    {
                        _station.Label = _label;
                    }

                    // The dialog task is not waited on, so the UI thread that runs this callback
                    // stays free for the dialog.
                    ShowStationDialog();
                }

                // The new-station path stops here because the label job or the dialog does its own
                // navigation.
                return;
            }
            else if (callback.HasFlag(OverlaySaveStationFlags.Modified) || callback.HasFlag(OverlaySaveStationFlags.UpdateDevice) || callback.HasFlag(OverlaySaveStationFlags.UpdateConnection))
            {
                Connection.ConnectionMode = ConnectionMode.Station;

                // The selected connection ID is captured before the copy and assigned to
                // SelectedStation after AddStation, so the selected station keeps the connection
                // that _station had selected.
                Guid id = _station.ConnectionList.SelectedConnectionID;

                StationsListObject.Instance.CopiedStation.CopyFrom(_station, true);
                StationsListObject.Instance.CopiedStation.Save();

                StationsListObject.Instance.AddStation(StationsListObject.Instance.CopiedStation);

                StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID = id;
            }
            else
            {
                // Unchanged station: nothing is saved, and the station is only selected.
                Connection.ConnectionMode = ConnectionMode.Station;

                StationsListObject.Instance.SelectedStation = station;
            }

            // Recorded so the next step can return here, which is why Back on UWP checks for this
            // type.
            OverlayObject.BackViewModel = this;

            switch (Config.ProgramPlatform)
            {
                #region UWP
                case ProgramPlatform.UWP:
                    // The selected station is passed instead of _station, so the download step
                    // gets the instance held by StationsListObject.
                    NavigationService.Navigate<OverlayConnectionDownloadViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                    {
                        ConnectionType = _connectiontype,
                        Station = StationsListObject.Instance.SelectedStation
                    });
                    break;
                #endregion

                #region DROID
                case ProgramPlatform.Android:
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONVIEW, null);
                    break;
                    #endregion
            }
        }

        public override void StartJob()
        {
            // When DoJob is false, no scan runs and Next is enabled from whatever devices are
            // already listed.
            if (DoJob)
            {
                base.StartJob();

                ProgressMessage = LngMng.GetString("CommunicationJobScanDevices");

                CommunicationObject = new CommunicationScanObject
                {
                    Job = CommunicationJobs.ScanDevices,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = string.Empty
                };

                if (_station != null)
                {
                    Connection.ConnectionMode = ConnectionMode.Station;

                    StationsListObject.Instance.SelectedStation = _station;
                    CommunicationObject.Station = StationsListObject.Instance.SelectedStation;

                    // Snapshot taken before Start so the comparison sees the station's devices as
                    // they were before this scan.
                    _stationdevicelist = new StationDeviceList(null);
                    _stationdevicelist.CopyFromToCompare(_station.DeviceList);
                }
                else
                {
                    Connection.ConnectionMode = ConnectionMode.Connection;
                }

                CommunicationObject.OnClose += OnCloseJob;
                CommunicationObject.Start();
            }
            else
            {
                NextCommandIsEnabled = DeviceList.Devices.Count > 0;
            }
        }

        public override void OnCloseJob(object sender, EventArgs e)
        {
          CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

          // A cancel, a CompareDevice error or an ErrorCheckStationID error ends here without the
          // save check and without base.OnCloseJob, so IsProgress is cleared by hand; any other
          // error still continues with the devices that are listed.
          if (CommunicationObject.Errors != 0)
          {
            if (CommunicationObject.Infos.HasFlag(CommunicationInfos.ManualCancel) ||
                CommunicationObject.Errors.HasFlag(CommunicationErrors.CompareDevice) ||
                CommunicationObject.Errors.HasFlag(CommunicationErrors.ErrorCheckStationID))
            {
              CommunicationObject.Dispose();

              IsProgress = false;

              return;
            }
          }

            CommunicationObject.Dispose();

            IsProgress = false;

            switch (_connectiontype)
            {
                case ConnectionType.Socket:
                case ConnectionType.IPCall:
                    // For Socket and IPCall, the connection is marked as scanned so it is not rescanned
                    // later.
                    ConnectionDeviceList.Instance.ConnectionIsScanned = true;
                    break;
            }

            // For example, 0 devices leaves Next disabled and skips the save check, so only
            // base.OnCloseJob runs.
            NextCommandIsEnabled = DeviceList.Devices.Count > 0;

            if (DeviceList.Devices.Count > 0)
            {
                OverlaySaveStationHelpers.CheckSaveStation(_station, DeviceList, _stationdevicelist, SaveStationCallback);

                // On Android, base.OnCloseJob is not called after the save check has run.
                if (Config.ProgramPlatform == ProgramPlatform.Android)
                {
                    return;
                }
            }

            base.OnCloseJob(sender, e);
        }

        public override void CancelJob()
        {
            CommunicationObject.ManualCancel();
        }

        /// <summary>
        /// Loads the schema for the logger's device type, setup and config IDs. If that fails, or
        /// the schema has no station-name item, the dialog opens without a label read; otherwise a
        /// read command on the item's path is started.
        /// </summary>
        private async Task StartStationLabelJob()
        {
            SchemaObject schemaobject = new SchemaObject
            {
                DeviceTypeID = _station.DeviceList.LoggerDevice.DeviceTypeID,
                SetupID = _station.DeviceList.LoggerDevice.SetupID,
                ConfigID = _station.DeviceList.LoggerDevice.ConfigID
            };

            if (schemaobject.LoadSchemaFile() != Commander.Core.Base.Helpers.Error.ErrorConstants.ERR_OK)
            {
                await ShowStationDialog();
                return;
            }

            _schemaitem = SchemaHelper.ItemOfIndex(schemaobject.MainMenu, "mrl-station-name");

            if (_schemaitem == null)
            {
                await ShowStationDialog();
                return;
            }
            
            base.StartJob();

            ProgressMessage = LngMng.GetString("CommunicationJobPerformCommand");

            CommunicationObject = new CommunicationSchemaObject
            {
                Job = CommunicationJobs.PerformReadCommand,
                Schema = schemaobject,
                Command = _schemaitem.Path,
                SpecialParam = CommunicationSpecialParam.None
            };

            CommunicationObject.OnClose += OnCloseStationLabelJob;
            CommunicationObject.Start();
        }

        /// <summary>
        /// Stops on a cancel or a CompareDevice error in the same way as the scan job, but
        /// ErrorCheckStationID is not in this list. Other errors continue, and the station label is
        /// taken from _schemaitem.Value as it stands.
        /// </summary>
        private void OnCloseStationLabelJob(object sender, EventArgs e)
        {
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

            if (CommunicationObject.Infos.HasFlag(CommunicationInfos.ManualCancel) ||
                CommunicationObject.Errors.HasFlag(CommunicationErrors.CompareDevice))
            {
                CommunicationObject.Dispose();

                IsProgress = false;

                return;
            }

            CommunicationObject.Dispose();

            IsProgress = false;

            base.OnCloseJob(sender, e);

            _station.Label = _schemaitem.Value;

            ShowStationDialog();
        }

        private async Task ShowStationDialog()
        {
            // The view stays disabled until the dialog returns its three-button answer.
            IsEnabled = false;

            var args = await NavigationService.Navigate<OverlayDialogStationViewModel, StationObject, ValueReference<ConfirmThreeButtonsResponse>>(_station);

            IsEnabled = true;

            // Set again after the dialog so the download step can return to this view.
            OverlayObject.BackViewModel = this;

            switch(args.Value)
            {
                case ConfirmThreeButtonsResponse.Yes:
                    switch (Connection.ConnectionMode)
                    {
                        case ConnectionMode.Connection:
                            // The step continues only when the save returns true; otherwise this
                            // view stays as it is.
                            if (OverlayStationsHelpers.SaveConnectionStation(_station))
                            {
                                switch (Config.ProgramPlatform)
                                {
                                    #region UWP
                                    case ProgramPlatform.UWP:
                                        await NavigationService.Navigate<OverlayConnectionDownloadViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                                        {
                                            ConnectionType = _connectiontype,
                                            Station = _station
                                        });
                                        break;
                                    #endregion

                                    #region DROID
                                    case ProgramPlatform.Android:
                                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONVIEW, null);
                                        break;
                                        #endregion
                                }
                            }
                            break;
                        case ConnectionMode.Station:
                            // Same copy, save and add sequence as the changed-station case in
                            // SaveStationCallback, with the selected connection ID carried over.
                            Connection.ConnectionMode = ConnectionMode.Station;

                            Guid id = _station.ConnectionList.SelectedConnectionID;

                            StationsListObject.Instance.CopiedStation.CopyFrom(_station, true);
                            StationsListObject.Instance.CopiedStation.Save();

                            StationsListObject.Instance.AddStation(StationsListObject.Instance.CopiedStation);

                            StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID = id;

                            switch (Config.ProgramPlatform)
                            {
                                #region UWP
                                case ProgramPlatform.UWP:
                                    await NavigationService.Navigate<OverlayConnectionDownloadViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                                    {
                                        ConnectionType = _connectiontype,
                                        Station = StationsListObject.Instance.SelectedStation
                                    });
                                    break;
                                #endregion

                                #region DROID
                                case ProgramPlatform.Android:
                                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_STATIONVIEW, null);
                                    break;
                                    #endregion
                            }
                            break;
                    }
                    break;
                // No: the station is not saved; the download step runs in plain Connection mode,
                // still given _station.
                case ConfirmThreeButtonsResponse.No:
                    Connection.ConnectionMode = ConnectionMode.Connection;

                    await NavigationService.Navigate<OverlayConnectionDownloadViewModel, ConnectionNestedParameters>(new ConnectionNestedParameters()
                    {
                        ConnectionType = _connectiontype,
                        Station = _station
                    });
                    break;
                // Cancel: no navigation; the label is kept in _label for the next pass through
                // Next.
                case ConfirmThreeButtonsResponse.Cancel:
                    _label = _station.Label;
                    break;
            }
        }
    }
}
