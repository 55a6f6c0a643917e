/*
 * Acts as the hub for device communication: each user action is reachable both as a bindable
 * MvvmCross command and, after Initialize, as a handler registered with the Mediator under a named
 * key, so other view models can trigger it by message. Handlers read shared state from the static
 * Instance objects exposed below (connections, devices, stations, connection status, schemas).
 * They then either call CommunicationCommands or navigate to a communication view model, passing a
 * CommunicationParameter that holds a job, special-parameter flags and a command string. Several
 * flows first register a handler under MEDIATOR_CALLBACK and hand that key to the target view
 * model as Callback, so later work (opening the plot, refreshing a fragment, finishing a Bluetooth
 * check) happens when that key is notified. Dialog answers change local flags or shared selections
 * before the final navigation, so the order of checks inside each handler decides which job is
 * sent.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Converters;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Communication.Helpers.Station;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Data.Models;
using Commander.Core.Data.ViewModels;

namespace Commander.Core.Communication.ViewModels
{
    /// <summary>
    /// Holds no state of its own apart from what the base class provides. Every handler reads and
    /// writes the shared objects returned by the properties below, and uses NavigationService from
    /// the base for all screen changes.
    /// </summary>
    public class CommunicationViewModel : ViewModelBase
    {
        #region Object properties 

        /// <summary>
        /// Each of these five getters returns the static Instance of its type on every read.
        /// Nothing is cached here, so a change made through one of them is visible to any other
        /// code that uses the same Instance.
        /// </summary>
        public ConnectionParamListObject ConnectionsList
        {
            get { return ConnectionParamListObject.Instance; }
        }

        public ConnectionDeviceList ConnectionDeviceList
        {
            get { return ConnectionDeviceList.Instance; }
        }

        public StationsListObject StationsList
        {
            get { return StationsListObject.Instance; }
        }

        public ConnectionObject Connection
        {
            get { return ConnectionObject.Instance; }
        }

        public SchemaListObject SchemaList
        {
            get { return SchemaListObject.Instance; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The navigation service goes to the base class, which exposes it as NavigationService;
        /// every navigation and every CommunicationCommands call in this class uses it.
        /// </summary>
        public CommunicationViewModel(IMvxNavigationService navigationservice)
        : base(navigationservice)
        {
        }

        #endregion

        #region Initialize

        /// <summary>
        /// base.Initialize is awaited before any registration, so handlers of this instance only
        /// exist once the base setup has finished. A mediator key sent before that point has no
        /// handler from this view model yet.
        /// </summary>
        public async override Task Initialize()
        {
            await base.Initialize();

                    // Each key maps to a private method taking object. Most handlers ignore the
                    // argument. LoadParamDevice, SendParamDeviceModified, SendParamDeviceComplete,
                    // StartValuesPolling, StartValuesPollingAsync and CheckBluetooth read it as a
                    // bool. SendItemCommand and AssistantDataUpload read it as a string, and
                    // AssistantSchemaCommand reads it as AssistantCommands.
                    Mediator.Register(MediatorConstants.MEDIATOR_CONNECT,
                      new Action<object>(Connect));

                    Mediator.Register(MediatorConstants.MEDIATOR_DISCONNECT,
                      new Action<object>(Disconnect));

                      Mediator.Register(MediatorConstants.MEDIATOR_DISCONNECT_BACKGROUND,
                      new Action<object>(DisconnectBackground));

                    Mediator.Register(MediatorConstants.MEDIATOR_CHECKBLUETOOTH,
                      new Action<object>(CheckBluetooth));

                    Mediator.Register(MediatorConstants.MEDIATOR_LOADPARAMDEVICE,
                      new Action<object>(LoadParamDevice));

                    Mediator.Register(MediatorConstants.MEDIATOR_LOADPARAMDEVICES,
                      new Action<object>(LoadParamDevices));

                    Mediator.Register(MediatorConstants.MEDIATOR_SENDPARAMDEVICEMODIFIED,
                      new Action<object>(SendParamDeviceModified));

                    Mediator.Register(MediatorConstants.MEDIATOR_SENDPARAMDEVICECOMPLETE,
                      new Action<object>(SendParamDeviceComplete));

                    Mediator.Register(MediatorConstants.MEDIATOR_SETUPDEVICE,
                      new Action<object>(SetupDevice));

                    Mediator.Register(MediatorConstants.MEDIATOR_SENDDISCHARGETABLE,
                      new Action<object>(SendDischargeTable));

                    Mediator.Register(MediatorConstants.MEDIATOR_ITEMCOMMAND,
                      new Action<object>(SendItemCommand));

                    Mediator.Register(MediatorConstants.MEDIATOR_SENDDATETIME,
                      new Action<object>(SendDateTime));

                    Mediator.Register(MediatorConstants.MEDIATOR_PERFORMMEASUREMENT,
                      new Action<object>(PerformMeasurement));

                    Mediator.Register(MediatorConstants.MEDIATOR_REQUESTVALUES,
                      new Action<object>(RequestValues));

                    Mediator.Register(MediatorConstants.MEDIATOR_STARTVALUESPOLLINGDIALOG,
                      new Action<object>(StartValuesPollingDialog));

                    Mediator.Register(MediatorConstants.MEDIATOR_STARTVALUESPOLLING,
                      new Action<object>(StartValuesPolling));

                    Mediator.Register(MediatorConstants.MEDIATOR_STARTVALUESPOLLINGASYNC,
                      new Action<object>(StartValuesPollingAsync));

                    Mediator.Register(MediatorConstants.MEDIATOR_STARTVALUESPOLLINGSTORAGE,
                      new Action<object>(StartValuesPollingStorage));

                    Mediator.Register(MediatorConstants.MEDIATOR_STOPVALUESPOLLING,
                      new Action<object>(StopValuesPolling));

                    Mediator.Register(MediatorConstants.MEDIATOR_STARTSPECTRUMMODE,
                      new Action<object>(StartSpectrumMode));

                    Mediator.Register(MediatorConstants.MEDIATOR_STOPSPECTRUMMODE,
                      new Action<object>(StopSpectrumMode));

                    Mediator.Register(MediatorConstants.MEDIATOR_STARTLOADCAMERAIMAGES,
                      new Action<object>(StartLoadCameraImage));

                    Mediator.Register(MediatorConstants.MEDIATOR_LOADDATA_ARCHIVE,
                      new Action<object>(LoadDataArchive));

                    Mediator.Register(MediatorConstants.MEDIATOR_LOADDATA_MAINTENANCE,
                      new Action<object>(LoadDataMaintenance));

                    Mediator.Register(MediatorConstants.MEDIATOR_LOADDATA_DUMP,
                      new Action<object>(LoadDataDump));

                    Mediator.Register(MediatorConstants.MEDIATOR_DELETEALLDATAPOINTERS,
                      new Action<object>(DeleteAllDataPointers));

                    Mediator.Register(MediatorConstants.MEDIATOR_RESETDATAMEMORY,
                      new Action<object>(ResetDataMemory));

                    Mediator.Register(MediatorConstants.MEDIATOR_SELECTEDDEVICECHANGED,
                      new Action<object>(SelectedDeviceChanged));

                    Mediator.Register(MediatorConstants.MEDIATOR_SCANDEVICES,
                      new Action<object>(ScanDevices));

                    Mediator.Register(MediatorConstants.MEDIATOR_ASSISTANT_CONNECTION,
                      new Action<object>(AssistantConnection));

                    Mediator.Register(MediatorConstants.MEDIATOR_ASSISTANT_RADAR,
                      new Action<object>(AssistantRadar));

                    Mediator.Register(MediatorConstants.MEDIATOR_ASSISTANT_PROFILER_RADARMEASUREMENT,
                      new Action<object>(AssistantProfilerRadarMeasurement));

                    Mediator.Register(MediatorConstants.MEDIATOR_ASSISTANT_DATAIMPORT,
                      new Action<object>(AssistantDataImport));

                    Mediator.Register(MediatorConstants.MEDIATOR_ASSISTANT_DATAUPLOAD,
                      new Action<object>(AssistantDataUpload));

                    Mediator.Register(MediatorConstants.MEDIATOR_ASSISTANT_SCHEMACOMMAND,
                      new Action<object>(AssistantSchemaCommand));
        }

        #endregion

        #region Connection

        #region Connect

        /// <summary>
        /// The getter builds a new MvxCommand on every read instead of caching one. The command
        /// calls the same handler as the mediator key, with a null argument.
        /// </summary>
        public MvxCommand ConnectCommand
        {
            get
            {
                return new MvxCommand(() => { Connect(null); });
            }
        }

        /// <summary>
        /// Ignores args and leaves the whole connect flow to CommunicationCommands.Connect.
        /// </summary>
        private void Connect(object args)
        {
            CommunicationCommands.Connect(NavigationService);
        }

        #endregion

        #region Disconnect

        public MvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() => { Disconnect(null); });
            }
        }

        private void Disconnect(object args)
        {
            CommunicationCommands.Disconnect(NavigationService);
        }

        /// <summary>
        /// Disconnect background command.
        /// Just for closing open connections.
        /// </summary>
        public MvxCommand DisconnectBackgroundCommand
        {
            get
            {
                return new MvxCommand(() => { DisconnectBackground(null); });
            }
        }

        /// <summary>
        /// Closes an open connection without navigating to any screen. It does nothing when
        /// Connection.IsConnected is false, so calling it while disconnected is harmless.
        /// </summary>
        private void DisconnectBackground(object args)
        {
            if (Connection.IsConnected)
            {
                // The CommunicationConnectObject is created and started directly rather than
                // through a view model, so no progress screen appears for this disconnect.
                CommunicationConnectObject communicationobject = new CommunicationConnectObject();
                // OnClose is wired to the empty handler below, so nothing further happens when the
                // job ends.
                communicationobject.OnClose += new Commander.Core.Communication.Models.CommunicationBaseObject.CloseEvent(HandleCloseEmpty);
                communicationobject.Job = CommunicationJobs.Disconnect;
                // Start is called only after the job and the close handler are set.
                communicationobject.Start();
            }
        }

        /// <summary>
        /// Intentionally empty. It gives the background disconnect a close subscriber that does
        /// nothing.
        /// </summary>
        public void HandleCloseEmpty(object sender, EventArgs e)
        {
        }

        #endregion

        #region Route

        public MvxCommand RouteCommand
        {
            get
            {
                return new MvxCommand(() => { Route(); });
            }
        }

        /// <summary>
        /// Takes no argument and forwards to CommunicationCommands.Route with the shared navigation
        /// service.
        /// </summary>
        private void Route()
        {
            CommunicationCommands.Route(NavigationService);
        }

        #endregion

        #region ResetSchemas

        public MvxCommand ResetSchemasCommand
        {
            get
            {
                return new MvxCommand(() => { ResetSchemas(); });
            }
        }

        /// <summary>
        /// Clears the schema list first and then calls UpdateSchemaList with false, so the list is
        /// rebuilt from an empty state rather than merged with old entries.
        /// </summary>
        private void ResetSchemas()
        {
            SchemaListHelper.ClearSchemaList();
            SchemaListHelper.UpdateSchemaList(false);
        }

        #endregion

        #region SelectedDeviceChanged

        /// <summary>
        /// Any change of selected device, whatever the argument, calls Unroute.
        /// </summary>
        private void SelectedDeviceChanged(object args)
        {
            CommunicationCommands.Unroute(NavigationService);
        }

        #endregion

        #region ClearConnectionBluetooth

        public IMvxAsyncCommand ClearConnectionBluetoothCommand
        {
            get
            {
                // The command passes a null callback, so the confirmation still runs but nothing
                // is notified afterwards.
                return new MvxAsyncCommand(() => { return ClearConnectionBluetooth(null); });
            }
        }

        /// <summary>
        /// Runs only when not connected, a connection is selected and its BluetoothAddress is
        /// non-empty; otherwise it returns at once. Both the device name and the address are
        /// cleared only after the user confirms. The callback is invoked with true only on
        /// confirmation, and is not invoked on cancel or when the guard fails.
        /// </summary>
        public async Task ClearConnectionBluetooth(Action<bool> callback)
        {
            if (!Connection.IsConnected && ConnectionsList.SelectedConnection != null && !String.IsNullOrEmpty(ConnectionsList.SelectedConnection.BluetoothAddress))
            {
                var userinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

                // The question text comes from the QstDeleteObject format with the Bluetooth
                // device label inserted as its argument.
                if ((await userinteraction.ConfirmAsync(String.Format(LngMng.GetString("QstDeleteObject"), LngMng.GetString("BaseBluetoothDevice")),
                                  LngMng.GetString("MsgTitleConfirmation"),
                                  LngMng.GetString("ButtonOk"),
                                  LngMng.GetString("ButtonCancel"))))
                {
                    ConnectionsList.SelectedConnection.BluetoothDeviceName = "";
                    ConnectionsList.SelectedConnection.BluetoothAddress = "";

                    if (callback != null)
                    {
                        callback(true);
                    }
                }
            }
        }

        #endregion

        #region ClearConnectionSocket

        public IMvxAsyncCommand ClearConnectionSocketCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return ClearConnectionSocket(null); });
            }
        }

        /// <summary>
        /// Mirrors ClearConnectionBluetooth but checks and clears only SocketAddress, under the
        /// same rules: not connected, a connection selected, a non-empty address, and the user
        /// confirms.
        /// </summary>
        public async Task ClearConnectionSocket(Action<bool> callback)
        {
            if (!Connection.IsConnected && ConnectionsList.SelectedConnection != null && !String.IsNullOrEmpty(ConnectionsList.SelectedConnection.SocketAddress))
            {
                var userinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

                if ((await userinteraction.ConfirmAsync(String.Format(LngMng.GetString("QstDeleteObject"), LngMng.GetString("BaseSocketAddress")),
                                LngMng.GetString("MsgTitleConfirmation"),
                                LngMng.GetString("ButtonOk"),
                                LngMng.GetString("ButtonCancel"))))
                {
                    ConnectionsList.SelectedConnection.SocketAddress = "";

                    if (callback != null)
                    {
                        callback(true);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Param

        #region LoadParamDevice

        public MvxCommand LoadParamDeviceCommand
        {
            get
            {
                return new MvxCommand(() => { LoadParamDevice(null); });
            }
        }

        /// <summary>
        /// A boolean argument, such as one sent through the mediator, is passed on as the
        /// suspend-polling flag. Any other argument, including the null from
        /// LoadParamDeviceCommand, uses the overload without that flag.
        /// </summary>
        private void LoadParamDevice(object args)
        {
            if (args is bool)
            {
                bool suspendstartvaluespolling = (bool)args;

                CommunicationCommands.LoadParamDevice(NavigationService, suspendstartvaluespolling);
            }
            else
            {
                CommunicationCommands.LoadParamDevice(NavigationService);
            }
        }

        #endregion

        #region LoadParamDevices

        public MvxCommand LoadParamDevicesCommand
        {
            get
            {
                return new MvxCommand(() => { LoadParamDevices(null); });
            }
        }

        /// <summary>
        /// Ignores args and always uses the navigation-only overload.
        /// </summary>
        private void LoadParamDevices(object args)
        {
            CommunicationCommands.LoadParamDevices(NavigationService);
        }

        #endregion

        #region Modified

        public MvxCommand SendParamDeviceModifiedCommand
        {
            get
            {
                return new MvxCommand(() => { SendParamDeviceModified(null); });
            }
        }

        /// <summary>
        /// Sends only the modified parameters of the selected schema. It returns early with an info
        /// alert when the schema is not marked modified. It then builds CommunicationSpecialParam
        /// flags from the station-number item, the ID item and an optional protocol-address dialog,
        /// and navigates to the schema communication screen unless a dialog was cancelled. A true
        /// boolean argument also triggers an automatic save of the parameter file.
        /// </summary>
        private void SendParamDeviceModified(object args)
        {
            // SelectedSchema is read without a null check here and throughout the method.
            if (!SchemaList.SelectedSchema.Modified)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgSchemaNotModified"),
                            null,
                            LngMng.GetString("MsgTitleInfo"),
                            LngMng.GetString("ButtonOk"));
                return;
            }

            bool cancel = false;
            CommunicationSpecialParam _specialparam;
            SchemaItem _item;
            StationDevice _stationdevice;

            // May return null. The protocol-address block below checks for null before using it.
            _stationdevice = StationDeviceHelper.SelectedStationDevice();

            _specialparam = CommunicationSpecialParam.None;

            // Station number received

            _specialparam &= ~CommunicationSpecialParam.StationNumber;

            // The StationNumber flag is set without any prompt, whenever an item with the
            // CHANGE_STATIONNUMBER attribute exists in the main menu and is marked modified. If no
            // such item exists, the flag stays clear.
            _item = SchemaHelper.ItemOfAttribute(SchemaList.SelectedSchema.MainMenu, AttributeConstants.CHANGE_STATIONNUMBER);
            if (_item != null)
            {
                if (_item.Modified)
                {
                    _specialparam |= CommunicationSpecialParam.StationNumber;
                }
            }

            // Melvato ID or not
            _specialparam &= ~CommunicationSpecialParam.MelvatoID;

            // Looks up the item with the CHANGE_SOMMERID attribute. The three-button dialog is
            // shown only if that item exists and is modified. The message shows the station
            // device's ID formatted with D8, so 1234 appears as 00001234, next to the item's
            // Value.
            _item = SchemaHelper.ItemOfAttribute(SchemaList.SelectedSchema.MainMenu, AttributeConstants.CHANGE_SOMMERID);
            if (_item != null)
            {
                if (_item.Modified)
                {
                    // Three-way choice. Overwrite adds MelvatoID, Keep removes MelvatoID, and
                    // any other answer cancels. The flags and cancel are captured locals, so the
                    // choice only takes effect if the callback has run before cancel is read
                    // below.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtons(
                        String.Format(LngMng.GetString("MsgSchemaOverwriteMelvatoID"), _stationdevice.MelvatoID.ToString("D8"), _item.Value),
                        delegate (ConfirmThreeButtonsResponse result)
                        {
                            // Maps the pressed button onto the flags or onto cancel, as described
                            // in the comment above.
                            switch (result)
                            {
                                case ConfirmThreeButtonsResponse.Yes:
                                    _specialparam |= CommunicationSpecialParam.MelvatoID;
                                    break;
                                case ConfirmThreeButtonsResponse.No:
                                    _specialparam &= ~CommunicationSpecialParam.MelvatoID;
                                    break;
                                default:
                                    cancel = true;
                                    break;
                            }
                        },
                        LngMng.GetString("MsgTitleConfirmation"),
                        LngMng.GetString("ButtonOverwrite"),
                        LngMng.GetString("ButtonKeep"),
                        LngMng.GetString("ButtonCancel")
                    );
                }
            }

            // Complex Key and Device Number

            if (_stationdevice != null)
            {
                // The dialog appears only when CheckSendProtocolAddress returns true for the
                // schema and station device. The message shows the device's current
                // ProtocolAddress next to the address derived from the schema. Overwrite adds the
                // ProtocolAddress flag, Keep leaves the flags unchanged, and any other answer sets
                // cancel.
                if (SchemaHelper.CheckSendProtocolAddress(SchemaList.SelectedSchema, _stationdevice))
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtons(
                        String.Format(LngMng.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber"), _stationdevice.ProtocolAddress, SchemaHelper.ProtocolAddress(SchemaList.SelectedSchema)),
                        delegate (ConfirmThreeButtonsResponse result)
                        {
                            // Unlike the ID dialog, No does not clear any bit here.
                            // ProtocolAddress was never set earlier in this method, so leaving the
                            // flags alone means "keep".
                            switch (result)
                            {
                                case ConfirmThreeButtonsResponse.Yes:
                                    _specialparam |= CommunicationSpecialParam.ProtocolAddress;
                                    break;
                                case ConfirmThreeButtonsResponse.No:
                                    break;
                                default:
                                    cancel = true;
                                    break;
                            }
                        },
                        LngMng.GetString("MsgTitleConfirmation"),
                        LngMng.GetString("ButtonOverwrite"),
                        LngMng.GetString("ButtonKeep"),
                        LngMng.GetString("ButtonCancel")
                    );
                }
            }

            // Send param

            if (!cancel)
            {
                // The navigation is started but not awaited. The job carries the collected flags
                // and an empty command string, and the schema view model takes over the transfer
                // from here.
                NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.SendParamDeviceModified, SpecialParam = _specialparam, Command = "" });

                // Only an argument that is the boolean true triggers SaveParamFileAuto. The null
                // from SendParamDeviceModifiedCommand never saves. The save call follows the
                // navigation call directly, without waiting for the send.
                if ((args is bool) && ((bool)args))
                {
                    SchemaList.SelectedSchema.SaveParamFileAuto();
                }
            }
        }

        #endregion

        #region Complete

        public MvxCommand SendParamDeviceCompleteCommand
        {
            get
            {
                return new MvxCommand(() => { SendParamDeviceComplete(null); });
            }
        }

        /// <summary>
        /// Sends the full parameter set. A warning confirmation comes first, and cancelling it
        /// skips everything. After that, the only optional flag is ProtocolAddress, decided by the
        /// same three-button dialog as in SendParamDeviceModified, and a true boolean argument
        /// again adds an automatic save.
        /// </summary>
        private void SendParamDeviceComplete(object args)
        {
            bool cancel = false;

            Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(
                this["MsgSchemaSendParamComplete"],
                delegate (bool result)
                {
                    // cancel is a captured local, so the answer only counts if the dialog has
                    // called back before cancel is checked on the next statement.
                    cancel = !result;
                },
                this["MsgTitleWarning"],
                this["ButtonOk"],
                this["ButtonCancel"]
            );

            if (!cancel)
            {
                CommunicationSpecialParam _specialparam;

                // A complete send never carries MelvatoID or StationNumber. Only ProtocolAddress
                // can be added, through the dialog below.
                _specialparam = CommunicationSpecialParam.None;

                // MelvatoID received

                _specialparam &= ~CommunicationSpecialParam.MelvatoID;

                // Melvato ID or not
                _specialparam &= ~CommunicationSpecialParam.StationNumber;

                // Complex Key and Device Number

                var _stationdevice = StationDeviceHelper.SelectedStationDevice();

                // When no station device is selected, the protocol-address question is skipped and
                // the send goes out with None.
                if (_stationdevice != null)
                {
                    if (SchemaHelper.CheckSendProtocolAddress(SchemaList.SelectedSchema, _stationdevice))
                    {
                        // cancel is already false at this point because of the outer check.
                        // Resetting it keeps the rule that only the following dialog can cancel
                        // the send.
                        cancel = false;

                        Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtons(
                            String.Format(LngMng.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber"), _stationdevice.ProtocolAddress, SchemaHelper.ProtocolAddress(SchemaList.SelectedSchema)),
                            delegate (ConfirmThreeButtonsResponse result)
                            {
                                // Overwrite adds ProtocolAddress, Keep sends without it, and any
                                // other answer cancels the whole send.
                                switch (result)
                                {
                                    case ConfirmThreeButtonsResponse.Yes:
                                        _specialparam |= CommunicationSpecialParam.ProtocolAddress;
                                        break;
                                    case ConfirmThreeButtonsResponse.No:
                                        break;
                                    default:
                                        cancel = true;
                                        break;
                                }
                            },
                            LngMng.GetString("MsgTitleConfirmation"),
                            LngMng.GetString("ButtonOverwrite"),
                            LngMng.GetString("ButtonKeep"),
                            LngMng.GetString("ButtonCancel")
                        );
                    }
                }

                // Send param

                if (!cancel)
                {
                    // Same navigation as the modified send, but with the SendParamDeviceComplete
                    // job. The empty command string tells the schema view model that there is no
                    // item command.
                    NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.SendParamDeviceComplete, SpecialParam = _specialparam, Command = "" });

                    // Only the boolean true saves the parameter file, and it does so after the
                    // navigation call without awaiting it.
                    if ((args is bool) && ((bool)args))
                    {
                        SchemaList.SelectedSchema.SaveParamFileAuto();
                    }
                }
            }
        }

        #endregion

        #region Assistent - SetupDevice

        /// <summary>
        /// Starts SetupDeviceAsync and returns without waiting for the task. The mediator call
        /// therefore returns as soon as the task reaches its first incomplete await.
        /// </summary>
        private void SetupDevice(object args)
        {
            SetupDeviceAsync().GetAwaiter();
        }

        /// <summary>
        /// Prepares a device setup. It first checks the connection mode, then reloads the selected
        /// schema file and checks that it has a maintenance menu. It then navigates to the schema
        /// communication screen with the SetupDevice job and the ProtocolAddress flag. Any failed
        /// check ends the method without navigating.
        /// </summary>
        private async Task SetupDeviceAsync()
        {
            ConnectionMode connectionmode;
            string _filename;
            CommunicationSpecialParam _specialparam;

            // validate connection

            connectionmode = Connection.ConnectionMode;

            // In Station mode the method stops only when a station is selected and its selected
            // connection is active and not Serial. With no station, no selected connection or an
            // inactive one, it carries on. Connection mode always carries on, and any other mode
            // returns.
            if (connectionmode == ConnectionMode.Station)
            {
                if (StationsList.SelectedStation != null)
                {
                    if (StationsList.SelectedStation.ConnectionList.SelectedConnection != null)
                    {
                        if (StationsList.SelectedStation.ConnectionList.SelectedConnection.Active)
                        {
                            if (StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection.Type != ConnectionType.Serial)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            else if (connectionmode != ConnectionMode.Connection)
            {
                return;
            }

            // get schema file name

            _filename = SchemaList.SelectedSchema.FileName;

            // clear all schemas

            if (!Connection.IsConnected)
            {
                // The file name is read before this clear and written back afterwards, so the same
                // file is reopened. When a connection is open, the list is left as it is.
                SchemaListHelper.ClearSchemaList();
            }

            // load schema

            if (!String.IsNullOrEmpty(_filename))
            {
                // An empty or null name is not written back, so OpenParamSingleFile then works
                // with whatever name the selected schema has after the clear.
                SchemaList.SelectedSchema.FileName = _filename;
            }

            // Any non-zero result from opening the file ends the setup with no message from this
            // method.
            if ((await SchemaList.OpenParamSingleFile()) != 0)
            {
                return;
            }

            // check maintenance menu existing

            if (SchemaHelper.ItemOfAttribute(SchemaList.SelectedSchema.MainMenu, AttributeConstants.MAINTENANCE) == null)
            {
                // A schema without an item carrying the MAINTENANCE attribute cannot be used for
                // setup. The user gets a warning and no navigation takes place.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                        LngMng.GetString("MsgSchemaWithoutMaintenanceMenu"),
                        null,
                        LngMng.GetString("MsgTitleWarning"),
                        LngMng.GetString("ButtonOk"));
                return;
            }

            // Setup always requests the ProtocolAddress special parameter, with no dialog, unlike
            // the parameter sends above.
            _specialparam = CommunicationSpecialParam.None;

            _specialparam |= CommunicationSpecialParam.ProtocolAddress;

            // extract complex key and device number

            await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.SetupDevice, SpecialParam = _specialparam, Command = "" });
        }

        #endregion

        #region Assistent - SendDischargeTable

        /// <summary>
        /// Mediator entry point. It is async void because the mediator expects an
        /// Action&lt;object&gt;.
        /// </summary>
        private async void SendDischargeTable(object args)
        {
            // Awaits the discharge table send, so the UI thread stays free for its confirmation.
            // The returned code is discarded.
            await SendDischargeTable();
        }

        /// <summary>
        /// Returns the integer result of CommunicationCommands.SendDischargeTable. The only caller
        /// here ignores that result.
        /// </summary>
        private async Task<int> SendDischargeTable()
        {
            return await CommunicationCommands.SendDischargeTable(NavigationService);
        }

        #endregion

        #region ItemCommand

        /// <summary>
        /// Sends a single item command whose text is args.ToString(). The command is sent only when
        /// the selected schema's source is Device; any other source shows an info alert instead.
        /// </summary>
        private void SendItemCommand(object args)
        {
            string _command = args.ToString();
            SchemaSource _source;

            // the only need to use schema mirror

            _source = SchemaList.SelectedSchema.Source;

            // Both sides test the same value, so the branch runs exactly when the source is
            // Device.
            if ((_source == SchemaSource.Device) || (_source == SchemaSource.Device))
            {
                // The command text goes in Command with no special flags, using the PerformCommand
                // job that the measurement and value requests also use.
                NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = _command });
            }
            else
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgCommandSchemaSourceNotDevice"),
                    null,
                    LngMng.GetString("MsgTitleInfo"),
                    LngMng.GetString("ButtonOk"));
            }
        }

        #endregion

        #region SendDateTime

        /// <summary>
        /// Ignores args and calls DeviceTime with the flag set to true.
        /// </summary>
        private void SendDateTime(object args)
        {
            CommunicationCommands.DeviceTime(NavigationService, true);
        }

        #endregion

        #region PerformMeasurement

        public MvxCommand PerformMeasurementCommand
        {
            get
            {
                return new MvxCommand(() => { PerformMeasurement(null); });
            }
        }

        /// <summary>
        /// Does nothing when the selected schema comes from a local file. For every other source it
        /// sends one fixed command string through the PerformCommand job.
        /// </summary>
        private void PerformMeasurement(object args)
        {
            switch (SchemaList.SelectedSchema.Source)
            {
                case SchemaSource.Local:
                    return;
										default:
				                NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = "$mt" });
					              break;
            }
        }

        #endregion

        #region RequestValues

        public MvxCommand RequestValuesCommand
        {
            get
            {
                return new MvxCommand(() => { RequestValues(null); });
            }
        }

        /// <summary>
        /// Same pattern as PerformMeasurement: a local schema returns at once, and any other source
        /// sends a fixed command string through PerformCommand.
        /// </summary>
        private void RequestValues(object args)
        {
            switch (SchemaList.SelectedSchema.Source)
            {
                case SchemaSource.Local:
                    return;
										default:
				                NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = "$pt" });
					              break;
            }
        }

        #endregion

        #region StarValuesPollingDialog

        public MvxCommand StartValuesPollingDialogCommand
        {
            get
            {
                return new MvxCommand(() => { StartValuesPollingDialog(null); });
            }
        }

        /// <summary>
        /// Builds a list of polling choices. Id 0 (values) is always present. Id 1 is added when
        /// the authorization type is not AsSimpleApp and the schema has a continuous measurement
        /// mode. Id 2 (storage) is added when the selected device's class is not Hydro or
        /// HydroLine. For example, a simple-app session with a Hydro device yields only id 0, and
        /// polling starts without showing the dialog.
        /// </summary>
        private async void StartValuesPollingDialog(object args)
        {
            DialogListObject dialog;

            dialog = new DialogListObject();
            dialog.Header = LngMng.GetString("ButtonStartPolling");
            dialog.AddItem(new DialogListItem(0) { Label = LngMng.GetString("ButtonStartPollingValues"), Info = LngMng.GetString("InfoStartPollingValues") });
            if ((Config.AuthorizationType != AuthorizationType.AsSimpleApp) && (SchemaList.SelectedSchema.HasContinuousMeasurementMode))
            {
                dialog.AddItem(new DialogListItem(1) { Label = LngMng.GetString("ButtonStartPollingTestmode"), Info = LngMng.GetString("InfoStartPollingTestmode") });
            }

            switch (Connection.ConnectionMode)
            {
                case ConnectionMode.Station:
                    // In Station mode SelectedStation is dereferenced without a null check, and
                    // storage is offered only when that station has a selected device.
                    if (StationsList.SelectedStation.DeviceList.SelectedDevice != null)
                    {
                        switch (StationsList.SelectedStation.DeviceList.SelectedDevice.DeviceClass)
                        {
                            case DeviceClass.Hydro:
                            case DeviceClass.HydroLine:
                                break;
                            default:
                                dialog.AddItem(new DialogListItem(2) { Label = LngMng.GetString("ButtonStartPollingStorage"), Info = LngMng.GetString("InfoStartPollingStorage") });
                                break;
                        }
                    }
                    break;
                case ConnectionMode.Connection:
                    // In Connection mode the device comes from ConnectionDeviceList, and the same
                    // class test decides whether storage is offered. Other connection modes never
                    // add id 2.
                    if (ConnectionDeviceList.SelectedDevice != null)
                    {
                        switch (ConnectionDeviceList.SelectedDevice.DeviceClass)
                        {
                            case DeviceClass.Hydro:
                            case DeviceClass.HydroLine:
                                break;
                            default:
                                dialog.AddItem(new DialogListItem(2) { Label = LngMng.GetString("ButtonStartPollingStorage"), Info = LngMng.GetString("InfoStartPollingStorage") });
                                break;
                        }
                    }
                    break;
            }

            // With a single entry there is nothing to choose, so value polling starts at once with
            // false.
            if (dialog.List.Count == 1)
            {
                StartValuesPolling(false);
            }
            else
            {
                // The dialog's result is awaited, so the UI thread stays free for the dialog. -1
                // means it was dismissed and nothing starts.
                switch ((await NavigationService.Navigate<DialogButtonListViewModel, DialogListObject, ValueReference<int>>(dialog)).Value)
                {
                    // -1 leaves everything unchanged. Ids 0 and 1 only differ in the boolean
                    // passed on, and id 2 switches to storage polling.
                    case -1:
                        break;
                    case 0:
                        StartValuesPolling(false);
                        break;
                    case 1:
                        // Id 1 passes true as the flag that StartValuesPolling forwards to
                        // CommunicationCommands.StartValuesPolling, while id 0 passes false.
                        StartValuesPolling(true);
                        break;
                    case 2:
                        // Storage polling takes no flag, so null is passed.
                        StartValuesPollingStorage(null);
                        break;
                }
            }
        }

        #endregion

        #region StartValuesPolling

        /// <summary>
        /// Unlike most commands here, this one takes a bool parameter from the binding, which is
        /// passed straight through as the handler's argument.
        /// </summary>
        public IMvxCommand<bool> StartValuesPollingCommand
        {
            get
            {
                return new MvxCommand<bool>((param) => { StartValuesPolling(param); });
            }
        }

        /// <summary>
        /// A local schema returns at once. For any other source the flag sent to
        /// CommunicationCommands is true only when args is the boolean true; null or any other type
        /// gives false.
        /// </summary>
        private async void StartValuesPolling(object args)
        {
            switch (SchemaList.SelectedSchema.Source)
            {
                case SchemaSource.Local:
                    return;
										default:
				                 await CommunicationCommands.StartValuesPolling(NavigationService, SchemaList.SelectedSchema, (args is bool) && ((bool)args));
					               break;
            }
        }

        /// <summary>
        /// Polling through the schema screen rather than through CommunicationCommands. When args
        /// is the boolean true and the main menu has an item with the CMD_STARTPOLLING command,
        /// that item's Path becomes the command to send. Otherwise the command is empty and the job
        /// starts without a menu command.
        /// </summary>
        private void StartValuesPollingAsync(object args)
        {
            string _command;

            switch (SchemaList.SelectedSchema.Source)
            {
                case SchemaSource.Local:
                    return;
										default:
                      _command = "";

                      if ((args is bool) && ((bool)args))
                      {
                        if (SchemaList.SelectedSchema != null && SchemaList.SelectedSchema.MainMenu != null)
                        {
                            SchemaItem _MainMenu;
                            _MainMenu = SchemaHelper.ItemOfCommand(SchemaList.SelectedSchema.MainMenu, CommandConstants.CMD_STARTPOLLING);
                            if (_MainMenu != null)
                            {
                              _command = _MainMenu.Path;
                            }
                        }
                      }
					              // Passes the chosen command, possibly empty, to the step that
					              // may ask for confirmation.
					              StartValuesPollingAsync_Message(_command);
					              break;
            }
        }

        /// <summary>
        /// Start values polling with message
        /// </summary>
        /// <param name="command">command</param>
        private void StartValuesPollingAsync_Message(string command)
        {
            // Confirmation is asked only when there is a menu command and the schema's device
            // class is Hydro or Sensor. OK goes on to start polling; cancel stops here, and the
            // return prevents the direct call below from also running. Every other case starts
            // polling without asking.
            if(command != ""){
                if (SchemaList.SelectedSchema.DeviceClass == DeviceClass.Hydro || SchemaList.SelectedSchema.DeviceClass == DeviceClass.Sensor)
                {
                  Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(
                    LngMng.GetString("MsgPollingModeWithSavingSuspend") + Environment.NewLine + LngMng.GetString("MsgBaseContinue"),
                    delegate (bool result)
                    {
                      if (result)
                      {
                        StartValuesPollingAsync_Command(command);
                      }
                    },
                    LngMng.GetString("MsgTitleWarning"),
                    LngMng.GetString("ButtonOk"),
                    LngMng.GetString("ButtonCancel")
                  );
                  return;
                }
            }
           // Reached for an empty command or for device classes other than Hydro and Sensor.
           StartValuesPollingAsync_Command(command);
        }

        /// <summary>
        /// Start values polling async command
        /// </summary>
        /// <param name="command">command</param>
        private void StartValuesPollingAsync_Command(string command)
        {
            // UpdateFragment is registered under the shared callback key before navigating, and
            // the same key is passed in Callback. The schema view model can then notify it and
            // trigger the fragment refresh.
            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, new Action<object>(UpdateFragment));

            // The job is StartPolling with no special flags. The command is either a menu item
            // path or empty.
            NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.StartPolling, SpecialParam = CommunicationSpecialParam.None, Command = command, Callback = MediatorConstants.MEDIATOR_CALLBACK });
        }

        #endregion

        #region StartValuesPollingStorage

        public IMvxCommand StartValuesPollingStorageCommand
        {
            get
            {
                return new MvxCommand(() => { StartValuesPollingStorage(null); });
            }
        }

        private void StartValuesPollingStorage(object args)
        {
            // Ignores args and passes the selected schema to
            // CommunicationCommands.StartValuesPollingStorage.
            CommunicationCommands.StartValuesPollingStorage(NavigationService, SchemaList.SelectedSchema);
        }

        #endregion

        #region StopValuesPolling

        public IMvxCommand StopValuesPollingCommand
        {
            get
            {
                return new MvxCommand(() => { StopValuesPolling(null); });
            }
        }

        /// <summary>
        /// async void so it can sit behind the mediator's Action&lt;object&gt; while still awaiting
        /// the stop call.
        /// </summary>
        private async void StopValuesPolling(object args)
        {
            await CommunicationCommands.StopValuesPolling(NavigationService);
        }

        /// <summary>
        /// update fragment
        /// </summary>
        /// <param name="args">arguments</param>
        private void UpdateFragment(object args)
        {
            // Forwards the polling callback as a fragment-update notification with a null argument
            // and does nothing else.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT, null);
        }

        #endregion

        #region DeviceChart

        /// <summary>
        /// Ignores args and forwards to CommunicationCommands.StartSpectrumMode.
        /// </summary>
        private void StartSpectrumMode(object args)
        {
            CommunicationCommands.StartSpectrumMode(NavigationService);
        }

        /// <summary>
        /// Ignores args and forwards to CommunicationCommands.StopSpectrumMode.
        /// </summary>
        private void StopSpectrumMode(object args)
        {
            CommunicationCommands.StopSpectrumMode(NavigationService);
        }


        #endregion

        #region SchemaPictures

        /// <summary>
        /// Finds the main-menu item with the CAMERA_IMAGES command and sends its Path. If the
        /// schema, its main menu or the item is missing, the command is an empty string and the
        /// navigation still happens.
        /// </summary>
        private void StartLoadCameraImage(object args)
        {
            string _command = "";

            if (SchemaList.SelectedSchema != null && SchemaList.SelectedSchema.MainMenu != null)
            {
                SchemaItem _MainMenu;
                _MainMenu = SchemaHelper.ItemOfCommand(SchemaList.SelectedSchema.MainMenu, CommandConstants.CAMERA_IMAGES);
                if (_MainMenu != null)
                {
                    _command = _MainMenu.Path;
                }
            }

            NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.StartLoadCameraImages, SpecialParam = CommunicationSpecialParam.None, Command = _command });
        }

        #endregion

        #endregion

        #region Data

        #region LoadDataArchive

        public MvxCommand LoadDataArchiveCommand
        {
            get
            {
                return new MvxCommand(() => { LoadDataArchive(null); });
            }
        }

        /// <summary>
        /// Registers OnDataLoaded under the shared callback key and then navigates to the data
        /// communication screen with that key. The archive, maintenance and dump loads all use this
        /// same key and handler, and differ only in the job.
        /// </summary>
        private void LoadDataArchive(object args)
        {
            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, new Action<object>(OnDataLoaded));

            NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadDataArchive, Callback = MediatorConstants.MEDIATOR_CALLBACK });
        }

        #endregion

        #region LoadDataMaintenance

        public MvxCommand LoadDataMaintenanceCommand
        {
            get
            {
                return new MvxCommand(() => { LoadDataMaintenance(null); });
            }
        }

        private void LoadDataMaintenance(object args)
        {
            // Same callback registration as the archive load. Only the job value changes.
            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, new Action<object>(OnDataLoaded));

            NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadDataMaintenance, Callback = MediatorConstants.MEDIATOR_CALLBACK });
        }

        #endregion

        #region LoadDataDump

        public MvxCommand LoadDataDumpCommand
        {
            get
            {
                return new MvxCommand(() => { LoadDataDump(null); });
            }
        }

        private void LoadDataDump(object args)
        {
            // Same callback registration as the archive load, with the LoadDataDump job.
            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, new Action<object>(OnDataLoaded));

            NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadDataDump, Callback = MediatorConstants.MEDIATOR_CALLBACK });
        }

        /// <summary>
        /// On load data
        /// </summary>
        /// <param name="args">callback</param>
        private void OnDataLoaded(object args)
        {
            // The plot screen is opened after a data load only on the Windows platform. On other
            // platforms the callback does nothing.
            if (Config.ProgramPlatform == ProgramPlatform.Windows)
            {
                NavigationService.Navigate<DataPlotViewModel>();
            }
        }

        #endregion


        #region DeleteAllDataPointers

        public MvxCommand DeleteAllDataPointersCommand
        {
            get
            {
                return new MvxCommand(() => { DeleteAllDataPointers(null); });
            }
        }

        /// <summary>
        /// Nothing is sent unless the user confirms. The navigation runs inside the confirmation
        /// callback, so this method returns before the deletion starts, and no completion callback
        /// is registered.
        /// </summary>
        private void DeleteAllDataPointers(object args)
        {
            Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgDataDeleteAllDataPointers"),
                            async delegate (bool result)
                            {
                                if (result)
                                {
                                    // Takes no Callback key, so no handler of this view model runs
                                    // when the job ends.
                                    await NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.DeleteAllDataPointers });
                                }
                            },
                            LngMng.GetString("MsgTitleConfirmation"),
                            LngMng.GetString("ButtonOk"),
                            LngMng.GetString("ButtonCancel"));
        }

        #endregion

        #region ResetDataMemory

        public MvxCommand ResetDataMemoryCommand
        {
            get
            {
                return new MvxCommand(() => { ResetDataMemory(null); });
            }
        }

        /// <summary>
        /// Same confirm-then-navigate pattern as DeleteAllDataPointers, but with the
        /// ResetDataMemory job.
        /// </summary>
        private void ResetDataMemory(object args)
        {
            Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgDataResetDataMemory"),
                            async delegate (bool result)
                            {
                                if (result)
                                {
                                    await NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.ResetDataMemory });
                                }
                            },
                            LngMng.GetString("MsgTitleConfirmation"),
                            LngMng.GetString("ButtonOk"),
                            LngMng.GetString("ButtonCancel"));
        }

        #endregion

        #endregion

        #region Logging log file

        public MvxCommand OpenLogFileDialogCommand
        {
            get
            {
                return new MvxCommand(() => { OpenLogFileDialog(); });
            }
        }

        /// <summary>
        /// Lets the user choose the log file path. It opens a save-file dialog, not an open dialog,
        /// so a file that does not exist yet can be chosen.
        /// </summary>
        private void OpenLogFileDialog()
        {
            // Creae OpenFileDialog
            IFileDialogs _dialog = Mvx.IoCProvider.Resolve<IFileDialogs>();

            // Set filter for file extension and default file extension 
            _dialog.Clear();
            // Clear above runs first, so the title, extension and filters set here replace any
            // left from an earlier use of the same dialog service.
            _dialog.Title(this["DlgTitleOpenLogFile"]);
            _dialog.DefaultExtension(".txt");
            _dialog.AddFilter(this["DlgFileFilterTxt"] + " (*.txt)", "*.txt");
            _dialog.AddFilter(this["DlgFileFilterAll"] + " (*.*)", "*.*");
            // Overwrite prompting is off because the chosen file is only used as the logging
            // target; no file is written here.
            _dialog.OverwritePrompt(false);

            // get file
            string filename = Config.LoggingPath;
            // The current LoggingPath is passed as the starting file. The result replaces it only
            // when it is non-empty, so cancelling the dialog leaves the path unchanged.
            filename = _dialog.SaveFile(filename);

            // set
            if (!String.IsNullOrEmpty(filename))
            {
                Config.LoggingPath = filename;
            }
        }

        #endregion

        #region Station

        #region ScanDevices

        public MvxCommand ScanDevicesCommand
        {
            get
            {
                return new MvxCommand(() => { ScanDevices(null); });
            }
        }

        /// <summary>
        /// Opens the scan screen directly and passes no parameter.
        /// </summary>
        private void ScanDevices(object args)
        {
            NavigationService.Navigate<CommunicationScanViewModel>();
        }

        #endregion

        #region ScanDevicesSaveStation

        public MvxCommand ScanDevicesSaveStationCommand
        {
            get
            {
                return new MvxCommand(() => { ScanDevicesSaveStation(); });
            }
        }

        /// <summary>
        /// Saves the scanned connection as a station. On failure it shows the message from
        /// SaveConnectionStation, or a generic error text when that message is empty, and stops. On
        /// success it shows a notice on Windows only and then switches the program to Running mode.
        /// </summary>
        private void ScanDevicesSaveStation()
        {
            string message;

            if (!StationHelper.SaveConnectionStation(null, out message))
            {
                if (!String.IsNullOrEmpty(message))
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                        message,
                        null,
                        this.LngMng.GetString("MsgTitleError"),
                        this.LngMng.GetString("ButtonOk"));
                }
                else
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                        this.LngMng.GetString("MsgStationSavingNotPossible"),
                        null,
                        this.LngMng.GetString("MsgTitleError"),
                        this.LngMng.GetString("ButtonOk"));
                }
                return;
            }

            if (Config.ProgramPlatform == ProgramPlatform.Windows)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                    this.LngMng.GetString("MsgStationSaved"),
                    null,
                    null,
                    this.LngMng.GetString("ButtonOk"));
            }

            // Reached only after a successful save; every failure path has returned before this
            // point.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SWITCHMODE, ProgramMode.Running);
        }

        #endregion

        #endregion

        #region CheckPort

        public MvxCommand CheckPortCommand
        {
            get
            {
                return new MvxCommand(() => { CheckPort(); });
            }
        }

        private void CheckPort()
        {
            // Starts the port check with only the CheckPort job. No callback and no command are
            // set.
            NavigationService.Navigate<CommunicationCheckViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.CheckPort });
        }

        #endregion

        #region CheckBluetooth

        /// <summary>
        /// Binds with a bool that becomes the handler's argument. True allows the handler to switch
        /// or create a Bluetooth connection when none is selected.
        /// </summary>
        public MvxCommand<bool> CheckBluetoothCommand
        {
            get
            {
                return new MvxCommand<bool>((param) => { CheckBluetooth(param); });
            }
        }

        /// <summary>
        /// Prepares and starts a Bluetooth check. It closes the schema list, makes sure a Bluetooth
        /// connection is selected (switching mode or creating one when args is true), decides the
        /// scan type, then registers OnCheckBluetooth as the callback and navigates to the check
        /// screen. A refused close, a missing Bluetooth connection with args not true, or a
        /// cancelled scan-type dialog each end the method.
        /// </summary>
        private async void CheckBluetooth(object args)
        {
            // Close(true) returning false aborts the whole check before any selection changes.
            if (!SchemaList.Close(true))
            {
                return;
            }

            // reset connection mode wenn only device can be selected
            if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station)
            {
                // These switches happen only when args is the boolean true; otherwise Station mode
                // is left as it is.
                if ((args is bool) && ((bool)args))
                {
                    if (StationsList.SelectedStation != null)
                    {
                        if (StationsList.SelectedStation.ConnectionList.SelectedConnection != null)
                        {
                            // If the station's selected connection is not Bluetooth, the station's
                            // Bluetooth connection is selected when there is one. Without one, the
                            // mode falls back to Connection. A station with no selected connection
                            // is not changed at all.
                            if (StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection.Type != ConnectionType.Bluetooth)
                            {
                                StationConnection _stationconnection = StationsList.SelectedStation.ConnectionList.StationConnectionFromType(ConnectionType.Bluetooth);
                                if (_stationconnection != null)
                                {
                                    StationsList.SelectedStation.ConnectionList.SelectedConnection = _stationconnection;
                                }
                                else
                                {
                                    ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a selected station, Station mode cannot be used, so Connection
                        // mode is set and handled by the block below.
                        ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;
                    }
                }
            }

            // check station
            if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection)
            {
                // Runs for Connection mode, including when it was just set above. It only acts
                // when nothing is selected or the selection is not Bluetooth.
                if ((ConnectionsList.SelectedConnection == null) || (ConnectionsList.SelectedConnection.Type != ConnectionType.Bluetooth))
                {
                    if ((args is bool) && ((bool)args))
                    {
                        ConnectionParamObject _connection;

                        _connection = ConnectionsList.ConnectionFromType(ConnectionType.Bluetooth);

                        // An existing Bluetooth connection is reused. Otherwise a new one with the
                        // Bluetooth type and its label is created and saved.
                        if (_connection != null)
                        {
                            ConnectionsList.SelectedConnection = _connection;
                        }
                        else
                        {
                            _connection = new ConnectionParamObject();
                            _connection.Type = ConnectionType.Bluetooth;
                            _connection.Label = LngMng.GetString("ConnectionTypeBluetooth");

                            if (ConnectionsList.SaveConnection(_connection))
                            {
                                // The saved-connection notice is shown only on Windows.
                                if (Config.ProgramPlatform == ProgramPlatform.Windows)
                                {
                                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                                    this.LngMng.GetString("MsgConnectionSaved"),
                                    null,
                                    null,
                                    this.LngMng.GetString("ButtonOk"));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without args true there is no way to get a Bluetooth connection, so the
                        // check is not started.
                        return;
                    }
                }
            }

            // get bluetooth scan type
            BluetoothScanTypes _scantype = Config.BluetoothScanType;

            // Only the Selection setting asks the user. Any fixed setting is used directly, as in
            // the else branch below.
            if (Config.BluetoothScanType == BluetoothScanTypes.Selection)
            {
                // List
                DialogListObject _dialog = new DialogListObject();
                _dialog.Header = LngMng.GetString("BaseBluetoothType");
                _dialog.Info = this.LngMng.GetString("AssistantInfoBluetoothScanType");
                _dialog.MultiSelect = false;
                BluetoothScanTypesValueConverter _scantypesconverter = new BluetoothScanTypesValueConverter();
                // The check marks are taken from the session value, not the stored setting, so the
                // last choice made in this session is preselected.
                _dialog.AddItem(new DialogListItem(0) { Label = (string)_scantypesconverter.Convert(BluetoothScanTypes.Classic, null, null, null), Checked = ConfigSession.BluetoothScanType == BluetoothScanTypes.Classic });
                _dialog.AddItem(new DialogListItem(1) { Label = (string)_scantypesconverter.Convert(BluetoothScanTypes.BLE, null, null, null), Checked = ConfigSession.BluetoothScanType == BluetoothScanTypes.BLE });
                _dialog.AddItem(new DialogListItem(2) { Label = (string)_scantypesconverter.Convert(BluetoothScanTypes.BLE_Classic, null, null, null), Checked = ConfigSession.BluetoothScanType == BluetoothScanTypes.BLE_Classic });

                ValueReference<bool> _reference = await NavigationService.Navigate<DialogCheckListViewModel, DialogListObject, ValueReference<bool>>(_dialog);
                // A false Value means the dialog was dismissed, and the method returns without
                // scanning.
                if (_reference.Value)
                {
                    // The first checked item decides the type, and the break stops after it. The
                    // choice is written to ConfigSession only, so the stored setting keeps
                    // Selection. If no item is checked, _scantype keeps the value read from Config
                    // before the dialog.
                    foreach (DialogListItem _item in _dialog.List)
                    {
                        if (_item.Checked)
                        {
                            switch (_item.Id)
                            {
                                case 0:
                                    _scantype = BluetoothScanTypes.Classic;
                                    break;
                                case 1:
                                    _scantype = BluetoothScanTypes.BLE;
                                    break;
                                case 2:
                                    _scantype = BluetoothScanTypes.BLE_Classic;
                                    break;
                                default:
                                    return;
                            }
                            // Stored for the session so that the next dialog starts with this item
                            // checked.
                            ConfigSession.BluetoothScanType = _scantype;
                            break;
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Uses the configured type unchanged.
                _scantype = Config.BluetoothScanType;
            }
            //Search
            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, new Action<object>(OnCheckBluetooth));

            // The chosen scan type goes in BluetoothScanType, and the callback key makes the check
            // screen notify OnCheckBluetooth when it finishes.
            NavigationService.Navigate<CommunicationCheckViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.CheckBluetooth, BluetoothScanType = _scantype, Callback = MediatorConstants.MEDIATOR_CALLBACK });
        }

        /// <summary>
        /// Runs after a Bluetooth check. It reads the found address from the selected connection in
        /// Connection mode, or from the selected station's connection in Station mode, and does
        /// nothing if that address is empty. The address is then matched against saved stations to
        /// decide whether to connect, which station to select, or whether to ask about storing the
        /// address.
        /// </summary>
        private void OnCheckBluetooth(object args)
        {
            BluetoothTypes _bluetoothtype;
            string _bluetoothaddress;
            string _bluetoothdevicename;

            switch (ConnectionObject.Instance.ConnectionMode)
            {
                case ConnectionMode.Connection:

                    _bluetoothtype = ConnectionsList.SelectedConnection.BluetoothType;
                    _bluetoothaddress = ConnectionsList.SelectedConnection.BluetoothAddress;
                    _bluetoothdevicename = ConnectionsList.SelectedConnection.BluetoothDeviceName;

                    if (!String.IsNullOrEmpty(_bluetoothaddress))
                    {
                        // A station already using this address takes over. That station is
                        // selected, the copied station gets the type and the active connection and
                        // is saved, and the mode switches to Station before connecting.
                        StationObject _station = StationsList.StationFromBluetoothAddress(_bluetoothaddress);
                        if (_station != null)
                        {
                            // Check if new bluetooth type
                            _station.BluetoothType = _bluetoothtype;

                            // only copied station is current
                            StationsList.SelectedStation = _station;

                            // save bluetooth
                            StationsList.CopiedStation.BluetoothType = _bluetoothtype;
                            // Changes go to the copied station and are saved from it, as the
                            // comment above notes, before the selection is copied back to the
                            // selected station.
                            StationsList.CopiedStation.ActivateConnection(ConnectionsList.SelectedConnection);
                            StationsList.SaveCopiedStation(false);

                            // select bluetooth connection
                            StationsList.SelectedStation.ConnectionList.SelectedConnection = StationsList.CopiedStation.ConnectionList.SelectedConnection;

                            // Switched after the station's connection has been set, so the connect
                            // that follows uses Station mode with that connection.
                            ConnectionObject.Instance.ConnectionMode = ConnectionMode.Station;

                            if (Config.ProgramPlatform == ProgramPlatform.Windows)
                            {
                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                                this.LngMng.GetString("MsgStationSelected"),
                                null,
                                null,
                                this.LngMng.GetString("ButtonOk"));
                            }

                            // Connect is reached only when a station matched. With no matching
                            // station, the else branch asks for a device scan in Connection mode
                            // instead.
                            CommunicationCommands.Connect(NavigationService);
                        }
                        else
                        {
                            // not saved
                            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SCANDEVICES, ConnectionMode.Connection);
                        }
                    }
                    break;
                case ConnectionMode.Station:

                    // In Station mode the address comes from the station's selected connection.
                    // This assumes a station and a connection are selected.
                    _bluetoothtype = StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection.BluetoothType;
                    _bluetoothaddress = StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection.BluetoothAddress;
                    _bluetoothdevicename = StationsList.SelectedStation.ConnectionList.SelectedConnection.Connection.BluetoothDeviceName;

                    if (!String.IsNullOrEmpty(_bluetoothaddress))
                    {
                        // Check bluetooth adress is in use by station
                        if (StationsList.SelectedStation.BluetoothAddress == _bluetoothaddress)
                        {
                            //Connect
                            CommunicationCommands.Connect(NavigationService);
                        }
                        else
                        {
                            // Check if bluetooth address is used by another station
                            StationObject _station = StationsList.StationFromBluetoothAddress(_bluetoothaddress);

                            // save bluetooth address
                            if (_station != null)
                            {
                                // Check if new bluetooth type
                                _station.BluetoothType = _bluetoothtype;

                                // only copied station is current
                                StationsList.SelectedStation = _station;

                                // save bluetooth
                                StationsList.CopiedStation.BluetoothType = _bluetoothtype;
                                // The connection activated on the copied station is the one
                                // selected in the shared connection list, not the station
                                // connection the address was read from.
                                StationsList.CopiedStation.ActivateConnection(ConnectionsList.SelectedConnection);
                                StationsList.SaveCopiedStation(false);

                                // select bluetooth connection
                                StationConnection _stationconnection = StationsList.SelectedStation.ConnectionList.StationConnectionFromType(ConnectionType.Bluetooth);
                                // The station's own Bluetooth connection is reused only if it
                                // exists and is active. Otherwise the shared Bluetooth connection,
                                // created if missing, is activated on the station and saved.
                                if ((_stationconnection != null) && (_stationconnection.Active))
                                {
                                    StationsList.SelectedStation.ConnectionList.SelectedConnection = _stationconnection;

                                    if (Config.ProgramPlatform == ProgramPlatform.Windows)
                                    {
                                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                                        this.LngMng.GetString("MsgStationSelected"),
                                        null,
                                        null,
                                        this.LngMng.GetString("ButtonOk"));
                                    }
                                }
                                else
                                {
                                    ConnectionParamObject _connection;

                                    _connection = ConnectionsList.ConnectionFromType(ConnectionType.Bluetooth);

                                    // A new connection gets the scanned BluetoothType. An existing
                                    // one is used without changing its type.
                                    if (_connection == null)
                                    {
                                        _connection = new ConnectionParamObject();
                                        _connection.Type = ConnectionType.Bluetooth;
                                        _connection.Label = LngMng.GetString("ConnectionTypeBluetooth");
                                        _connection.BluetoothType = _bluetoothtype;

                                        if (ConnectionsList.SaveConnection(_connection))
                                        {
                                            if (Config.ProgramPlatform == ProgramPlatform.Windows)
                                            {
                                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                                                this.LngMng.GetString("MsgConnectionSaved"),
                                                null,
                                                null,
                                                this.LngMng.GetString("ButtonOk"));
                                            }
                                        }
                                    }

                                    // The connection is activated on the selected station, which
                                    // is then saved directly rather than through the copied
                                    // station.
                                    StationsList.SelectedStation.ActivateConnection(_connection);
                                    StationsList.SelectedStation.Save();

                                    if (Config.ProgramPlatform == ProgramPlatform.Windows)
                                    {
                                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                                        this.LngMng.GetString("MsgStationSavedAndSelected"),
                                        null,
                                        null,
                                        this.LngMng.GetString("ButtonOk"));
                                    }
                                }

                                // Runs after either branch, so a station found by address is
                                // always connected.
                                CommunicationCommands.Connect(NavigationService);
                            }
                            else
                            {
                                // No saved station uses the address, so the user decides whether
                                // it belongs to the current station.
                                OnCheckBluetoothAddressToStation(_bluetoothtype, _bluetoothaddress, _bluetoothdevicename);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks whether the scanned address belongs to the selected station. Yes stores the type
        /// and address on the station, saves it, mirrors them on the copied station and connects.
        /// No moves to Connection mode with a Bluetooth connection holding the address and device
        /// name, then asks for a device scan.
        /// </summary>
        private void OnCheckBluetoothAddressToStation(BluetoothTypes bluetoothtype, string bluetoothaddress, string bluetoothdevicename)
        {
            Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(
                LngMng.GetString("MsgCommunicationCheckBluetoothConfirmBluetooth"),
                delegate (bool res)
                {
                    if (res)
                    {
                        // save bluetooth address to station
                        StationsList.SelectedStation.BluetoothType = bluetoothtype;
                        StationsList.SelectedStation.BluetoothAddress = bluetoothaddress;
                        StationsList.SelectedStation.Save();

                        if (Config.ProgramPlatform == ProgramPlatform.Windows)
                        {
                            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                            this.LngMng.GetString("MsgStationSaved"),
                            null,
                            null,
                            this.LngMng.GetString("ButtonOk"));
                        }

                        // Modified is saved before the three writes and restored after them, so
                        // mirroring the saved values leaves the copy's Modified state as it was.
                        // BluetoothAddressModified is cleared because the address now matches what
                        // was saved.
                        bool modified = StationsListObject.Instance.CopiedStation.Modified;
                        StationsListObject.Instance.CopiedStation.BluetoothType = bluetoothtype;
                        StationsListObject.Instance.CopiedStation.BluetoothAddress = bluetoothaddress;
                        StationsListObject.Instance.CopiedStation.BluetoothAddressModified = false;
                        StationsListObject.Instance.CopiedStation.Modified = modified;

                        CommunicationCommands.Connect(NavigationService);
                    }
                    else
                    {
                        // Reuses the shared Bluetooth connection if there is one; otherwise a new
                        // one is created and saved, with a notice on Windows only.
                        ConnectionParamObject _connection = ConnectionsList.ConnectionFromType(ConnectionType.Bluetooth); ;

                        if (_connection != null)
                        {
                            ConnectionsList.SelectedConnection = _connection;
                        }
                        else
                        {
                            _connection = new ConnectionParamObject();
                            _connection.Type = ConnectionType.Bluetooth;
                            _connection.Label = LngMng.GetString("ConnectionTypeBluetooth");

                            if (ConnectionsList.SaveConnection(_connection))
                            {
                                if (Config.ProgramPlatform == ProgramPlatform.Windows)
                                {
                                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                                    this.LngMng.GetString("MsgConnectionSaved"),
                                    null,
                                    null,
                                    this.LngMng.GetString("ButtonOk"));
                                }
                            }
                        }

                        // The mode is switched before the address is written, so the scan request
                        // below runs with a Connection-mode selection.
                        ConnectionObject.Instance.ConnectionMode = ConnectionMode.Connection;

                        // The address and device name from the check are written into the selected
                        // connection. This assumes a connection is selected at this point.
                        ConnectionsList.SelectedConnection.BluetoothAddress = bluetoothaddress;
                        ConnectionsList.SelectedConnection.BluetoothDeviceName = bluetoothdevicename;

                        // The Connection mode argument tells the scan handler which mode to scan
                        // for.
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SCANDEVICES, ConnectionMode.Connection);
                    }
                },
                LngMng.GetString("MsgTitleConfirmation"),
                LngMng.GetString("ButtonYes"),
                LngMng.GetString("ButtonNo"));
        }

        #endregion

        #region Assistant Connection

        public MvxCommand AssistantConnectionCommand
        {
            get
            {
                return new MvxCommand(() => { AssistantConnection(null); });
            }
        }

        /// <summary>
        /// The connection assistant opens only if the schema list agrees to close.
        /// </summary>
        private void AssistantConnection(object args)
        {
            if (SchemaList.Close(true))
            {
                NavigationService.Navigate<AssistantConnectionViewModel, ValueReference<AssistantJobs>>(new ValueReference<AssistantJobs>(AssistantJobs.Connection));
            }
        }

        #endregion

        #region Assistant Radar

        public MvxCommand AssistantRadarCommand
        {
            get
            {
                return new MvxCommand(() => { AssistantRadar(null); });
            }
        }

        private void AssistantRadar(object args)
        {
            // Opens the radar assistant with the Radar job. No schema check or close is done here.
            NavigationService.Navigate<AssistantRadarViewModel, ValueReference<AssistantJobs>>(new ValueReference<AssistantJobs>(AssistantJobs.Radar));
        }
        #endregion

        #region Assistant Profiler Radar Measurement

        private void AssistantProfilerRadarMeasurement(object args){
            // Only schemas read from a device are checked for a radar type. Schemas from other
            // sources skip the check and go straight to the close step.
            if (SchemaList.SelectedSchema.Source == SchemaSource.Device)
            {
                if (!DeviceHelper.DeviceIsRadar(SchemaList.SelectedSchema.DeviceTypeID))
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
                        LngMng.GetString("AssistantInfoSchemaNoRadar"),
                        null,
                        LngMng.GetString("MsgTitleInfo"),
                        LngMng.GetString("ButtonOk"));
                    return;
                }
            }

            // A zero from Close(false) allows the assistant to open. Any other value leaves the
            // schema open and does nothing.
            if (SchemaList.SelectedSchema.Close(false) == 0)
            {
                NavigationService.Navigate<AssistantRadarViewModel, ValueReference<AssistantJobs>>(new ValueReference<AssistantJobs>(AssistantJobs.ProfilerRadarMeasurement));

                // The disconnect screen is requested after the assistant navigation, and only
                // while connected.
                if (ConnectionObject.Instance.IsConnected)
                {
                    NavigationService.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.Disconnect });
                }
            }

        }
        #endregion

        #region Data

        #region Data Import

        private void AssistantDataImport(object args)
        {
            // Ignores args and opens the data assistant with the DataImport job.
            NavigationService.Navigate<AssistantDataViewModel, ValueReference<AssistantJobs>>(new ValueReference<AssistantJobs>(AssistantJobs.DataImport));
        }

        #endregion

        #region Data Upload

        /// <summary>
        /// Only a string argument is accepted. It is stored in DataUploadModel.Instance.File before
        /// navigating, so the upload assistant can read the file. Any other argument is ignored.
        /// </summary>
        private void AssistantDataUpload(object args)
        {
            if (args is string)
            {
                DataUploadModel.Instance.File = (string)args;
                NavigationService.Navigate<AssistantDataUploadViewModel, ValueReference<AssistantJobs>>(new ValueReference<AssistantJobs>(AssistantJobs.DataUpload));
            }
        }

        #endregion

        #endregion

        #region Schema

        #region Command

        /// <summary>
        /// The argument must be an AssistantCommands value other than None; anything else is
        /// ignored without a message.
        /// </summary>
        private void AssistantSchemaCommand(object args)
        {
            if (args is AssistantCommands)
            {
                AssistantCommands _command = (AssistantCommands)args;
                if (_command != AssistantCommands.None)
                {
                    NavigationService.Navigate<AssistantSchemaViewModel, ValueReference<AssistantCommands>>(new ValueReference<AssistantCommands>(_command));
                }
            }
        }

        #endregion

        /// <summary>
        /// Only broadcasts MEDIATOR_CLEARSCHEMALIST with a null argument. This view model registers
        /// no handler for that key, so the clearing is done by whichever colleague listens for it.
        /// </summary>
        public MvxCommand DeleteDevicesCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CLEARSCHEMALIST, null);
                });
            }
        }

        #endregion
    }
}
