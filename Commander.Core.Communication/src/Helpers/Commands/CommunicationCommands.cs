/*
 * Static entry points that turn menu actions into navigation to communication view models. The
 * actions are connect, route, loading and sending device parameters, polling, spectrum mode, data,
 * time, discharge table, scan and measurement. Each navigation carries a CommunicationParameter
 * whose Job, SpecialParam, Command and optional Callback tell the target what to do. Before
 * navigating, most methods check shared singleton state: the connection object, the selected
 * connection or station, and the schema list. When a check fails they return early with an alert,
 * a mediator message or a status code. The send methods build a SpecialParam bit set from modified
 * schema items and from three-button dialogs: Overwrite sets a bit, Keep leaves it cleared, and
 * Cancel stops before any navigation.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using System.Threading.Tasks;

namespace Commander.Core.Communication.Helpers.Commands
{
    /// <summary>
    /// Has no fields and every member is static, so all work goes through the navigation service
    /// passed in and the shared singletons; callers need no instance.
    /// </summary>
    public class CommunicationCommands
    {
        #region Connection
        #region Connect / Disconnect
        /// <summary>
        /// Validates the connection setup for the active mode and opens the connect view only when
        /// every check passes. Each failed check ends the method without navigating. A missing
        /// selection returns silently, some failures send a mediator message (Bluetooth check or
        /// device scan), and others show a localized alert. The Navigate call is not awaited, so
        /// Connect returns as soon as navigation has been started.
        /// </summary>
        public static void Connect(IMvxNavigationService navigationservice)
        {
            // Only the Connection and Station modes have checks here; any other mode value goes
            // straight to the navigation below.
            switch (Commander.Core.Connection.ConnectionObject.Instance.ConnectionMode)
            {
                case Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection:
                    // With no selected connection there is nothing to validate, so the method
                    // returns without any message to the user.
                    if (Commander.Core.Connections.Models.ConnectionParamListObject.Instance.SelectedConnection == null)
                    {
                        return;
                    }

                    // Connection types other than Bluetooth, IPCall and Socket have no checks in
                    // this switch and fall through to navigation.
                    switch (Commander.Core.Connections.Models.ConnectionParamListObject.Instance.SelectedConnection.Type)
                    {
                        case Commander.Core.Connections.Helper.Constants.ConnectionType.Bluetooth:
                            // A null or empty Bluetooth address sends MEDIATOR_CHECKBLUETOOTH with
                            // the argument false and stops. The device-list check below is reached
                            // only when an address is set.
                            if (string.IsNullOrEmpty(Commander.Core.Connections.Models.ConnectionParamListObject.Instance.SelectedConnection.BluetoothAddress))
                            {
                                Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CHECKBLUETOOTH, false);
                                return;
                            }
                            // When the connection device list is empty, a scan is requested
                            // through the mediator with ConnectionMode.Connection as the message
                            // argument, and the connect view is not opened in this call. For
                            // example, a valid address with zero devices ends here, while one or
                            // more devices lets the break continue to navigation.
                            if (Commander.Core.Stations.Models.ConnectionDeviceList.Instance.DeviceObjects.Count < 1)
                            {
                                Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_SCANDEVICES, Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection);
                                return;
                            }
                            break;
                        case Commander.Core.Connections.Helper.Constants.ConnectionType.IPCall:
                            // IPCall needs only a station number; unlike Bluetooth and Socket it
                            // does not require scanned devices before connecting. A null or empty
                            // number shows a localized alert and stops.
                            if (string.IsNullOrEmpty(Commander.Core.Connections.Models.ConnectionParamListObject.Instance.SelectedConnection.IPCallStationNumber))
                            {
                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgConnectionErrorStationNumberNotValid"), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleInfo"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                                return;
                            }
                            break;
                        case Commander.Core.Connections.Helper.Constants.ConnectionType.Socket:
                            // Socket runs the same two checks as Bluetooth, address first and
                            // device list second. A missing address is reported with an alert
                            // instead of a mediator message.
                            if (string.IsNullOrEmpty(Commander.Core.Connections.Models.ConnectionParamListObject.Instance.SelectedConnection.SocketAddress))
                            {
                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgConnectionErrorSocketAddressNotValid"), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleInfo"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                                return;
                            }
                            if (Commander.Core.Stations.Models.ConnectionDeviceList.Instance.DeviceObjects.Count < 1)
                            {
                                Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_SCANDEVICES, Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection);
                                return;
                            }
                            break;
                    }
                    break;
                case Commander.Core.Connection.Helper.Constants.ConnectionMode.Station:
                    // The scan is requested only when a station is selected and its device list is
                    // empty. With no selected station at all the condition is false, and the code
                    // goes on to open the connect view.
                    if ((Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation != null) && (Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.DeviceList.Devices.Count < 1))
                    {
                        Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_SCANDEVICES, Commander.Core.Connection.Helper.Constants.ConnectionMode.Station);
                        return;
                    }
                    break;
            }

            // Both branches open the same view with the Connect job. They differ only in the
            // Callback key, which is set only in a restricted session.
            if (Commander.Core.Base.Model.Config.ConfigObject.Instance.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Restricted)
            {
                //Restricted Mode: Connect or Disconnect allowed only --> no other menu command(s) allowed
                navigationservice.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.Connect, Callback = Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK });
            }
            else
            {
                navigationservice.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.Connect });
            }
        }

        /// <summary>
        /// Opens the connect view with the Disconnect job. No connection state is checked here
        /// first, and the returned task is not awaited.
        /// </summary>
        public static void Disconnect(IMvxNavigationService navigationservice)
        {
            navigationservice.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.Disconnect });
        }
        #endregion
        #region Route / Unroute
        /// <summary>
        /// Like Disconnect, it starts navigation with the Route job and returns at once, without
        /// awaiting or checking connection state.
        /// </summary>
        public static void Route(IMvxNavigationService navigationservice)
        {
            navigationservice.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.Route });
        }

        /// <summary>
        /// Differs from Route only in the job value, RouteWithoutBeQuiet, handed to the same view
        /// model.
        /// </summary>
        public static void RouteWithoutBeQuiet(IMvxNavigationService navigationservice)
        {
            navigationservice.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.RouteWithoutBeQuiet });
        }

        /// <summary>
        /// Unlike Route, this checks state first and awaits the navigation. The view opens only
        /// when the connection object reports both connected and routed. For example, connected but
        /// not routed skips the view entirely and the task completes at once.
        /// </summary>
        public static async Task Unroute(IMvxNavigationService navigationservice)
        {
            if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected && Commander.Core.Connection.ConnectionObject.Instance.IsRouted)
            {
                await navigationservice.Navigate<CommunicationConnectViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.Unroute });
            }
        }
        #endregion
        #endregion
        #region Param Device
        /// <summary>
        /// Shorthand for the two-argument overload with close set to true, so the selected schema
        /// is closed before loading.
        /// </summary>
        public static async Task<bool> LoadParamDevice(IMvxNavigationService navigationservice)
        {
            return await LoadParamDevice(navigationservice, true);
        }

        /// <summary>
        /// Loads the parameters of one device through the schema view and returns the navigation
        /// result. With close false the current schema stays open and the load starts at once. With
        /// close true the selected schema is closed first, and the load runs only when Close(false)
        /// returns 0. Otherwise false is returned without navigating.
        /// </summary>
        public static async Task<bool> LoadParamDevice(IMvxNavigationService navigationservice, bool close)
        {
            bool result;

            // Skipping the close also skips the station-mode scan check, so a caller passing close
            // false gets only the load.
            if (close == false)
            {
                // OnParamLoaded is registered under the same key that is passed as Callback, so a
                // mediator notification on that key refreshes the schema views and runs the
                // overlay check. The handler is registered before navigation so it is in place by
                // the time the load reports back.
                Mediator.Register(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK, OnParamLoaded);
                result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadParamDevice, SpecialParam = CommunicationSpecialParam.None, Command = "", Callback = Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK });
            }
            else
            {
                // Close is called on SelectedSchema directly, so this branch requires a selected
                // schema. Any nonzero return from Close counts as refusal and leads to a false
                // result.
                if (Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.Close(false) == 0)
                {
                    // In station mode, with a selected station that has no devices, the scan view
                    // is opened first. ScanDevices does not await its navigation, so the load
                    // navigation below starts right after it.
                    if (Commander.Core.Connection.ConnectionObject.Instance.ConnectionMode == Commander.Core.Connection.Helper.Constants.ConnectionMode.Station)
                    {
                        if ((Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation != null) && (Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.DeviceList.Devices.Count < 1))
                        {
                            ScanDevices(navigationservice);
                        }
                    }

                    Mediator.Register(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK, OnParamLoaded);
                    result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadParamDevice, SpecialParam = CommunicationSpecialParam.None, Command = "", Callback = Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK });
                }
                else
                {
                    // False here means the close was refused; no handler has been registered and
                    // no view has been opened on this path.
                    result = false;
                }
            }

            return result;
        }

        #endregion
        #region Param Devices
        public static async Task<bool> LoadParamDevices(IMvxNavigationService navigationservice)
        {
            // Loads parameters for all devices, but first the whole schema list must close. The
            // list's Close(false) returns a bool, unlike the single schema's Close, which returns
            // an int compared with 0. On refusal the method returns false without registering a
            // handler or navigating.
            if (Commander.Core.Schema.Models.SchemaListObject.Instance.Close(false))
            {
                // OnParamDevicesLoaded is registered instead of OnParamLoaded, so the load
                // callback also checks overlay numbers across every schema in the list.
                Mediator.Register(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK, OnParamDevicesLoaded);
                return await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadParamDevices, SpecialParam = CommunicationSpecialParam.None, Command = "", Callback = Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK });
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region Set Param
        /// <summary>
        /// Mediator callback for a finished load. It always refreshes the plots and the
        /// property-change notifications of the selected schema and of the list, then sends the
        /// fragment update message. The overlay check runs only when the argument is the boolean
        /// true; null, false or any non-bool argument skips it.
        /// </summary>
        private static void OnParamLoaded(object args)
        {
            Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.UpdateOxyPlots(true);
            Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.RaiseAllPropertiesChanged();
            Commander.Core.Schema.Models.SchemaListObject.Instance.RaiseAllPropertiesChanged();
            Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT);

            if ((args is bool) && ((bool)args) == true)
            {
                // CheckOverlayEnabled is tested on the selected schema only. A false result shows
                // the localized error, with the program name and the short name filled into the
                // message format.
                if (Commander.Core.Schema.Helper.Schema.SchemaHelper.CheckOverlayEnabled(Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema) == false)
                {
                    //error invalid overlay number in current schema
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaErrorOverlayNumberInvalid"), Commander.Core.Base.Model.Config.ConfigObject.Instance.ProgramName, Commander.Core.Base.Model.Config.ConfigObject.Instance.ShortNameMelvatoSQ), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleError"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                }
            }
        }

        /// <summary>
        /// Callback for the multi-device load. It first runs OnParamLoaded, so the refresh and the
        /// single-schema check always happen. Then, for the same true argument, it checks overlay
        /// numbers across the whole list. For example, when overlay is not enabled for the selected
        /// schema, OnParamLoaded shows the error and the list check is skipped. When it is enabled
        /// and some schema has an invalid number, the second alert appears instead.
        /// </summary>
        private static void OnParamDevicesLoaded(object args)
        {
            OnParamLoaded(args);

            if ((args is bool) && ((bool)args) == true)
            {
                // The list-wide CheckOverlayNumberValid runs only when overlay is enabled for the
                // selected schema, which is the opposite of the condition that raised the alert in
                // OnParamLoaded.
                if (Commander.Core.Schema.Helper.Schema.SchemaHelper.CheckOverlayEnabled(Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema) == true)
                {
                    if (Commander.Core.Schema.Models.SchemaListObject.Instance.CheckOverlayNumberValid() == false)
                    {
                        //error overlay number in one or more schemas is invalid
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaErrorOverlayNumberInvalid"), Commander.Core.Base.Model.Config.ConfigObject.Instance.ProgramName, Commander.Core.Base.Model.Config.ConfigObject.Instance.ShortNameMelvatoSQ), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleError"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                    }
                }
            }
        }
        #endregion
        #region Send Param
        /// <summary>
        /// Sends only the modified parameters of one schema and returns whether the send view
        /// reported success. An unmodified schema shows an info alert and returns false. The
        /// station number is flagged without asking whenever its item is modified. MelvatoID and
        /// protocol address are flagged only after the user picks Overwrite, and Cancel on either
        /// dialog returns false before navigating.
        /// </summary>
        public static async Task<bool> SendParamDeviceModified(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject schema, bool autosave)
        {
            if (schema.Modified == false)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaNotModified"), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleInfo"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                return false;
            }

            // The selected station device supplies the current MelvatoID and protocol address for
            // the dialogs. It may be null: the MelvatoID dialog then shows an empty old value, and
            // the protocol address check is skipped.
            Commander.Core.Stations.Models.StationDevice device = Commander.Core.Stations.Helper.Station.StationDeviceHelper.SelectedStationDevice();
            CommunicationSpecialParam specialparam = CommunicationSpecialParam.None;

            // Starting from None, this leaves the StationNumber bit cleared; the bit is set below
            // only when the station-number item exists and is modified.
            specialparam = (specialparam & ~CommunicationSpecialParam.StationNumber);
            // ItemOfAttribute gives null when the main menu has no item for the attribute. A
            // missing item leaves the bit cleared, just like an unmodified one.
            Commander.Core.Schema.Models.Items.SchemaItem menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfAttribute(schema.MainMenu, Commander.Core.Schema.Helper.Schema.Constants.AttributeConstants.CHANGE_STATIONNUMBER);
            if (menuitem != null)
            {
                if (menuitem.Modified == true)
                {
                    specialparam |= CommunicationSpecialParam.StationNumber;
                }
            }

            specialparam = (specialparam & ~CommunicationSpecialParam.MelvatoID);
            // Attribute 41 drives the MelvatoID flag, but unlike attribute 42 it is sent only
            // after the user picks Overwrite.
            menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfAttribute(schema.MainMenu, Commander.Core.Schema.Helper.Schema.Constants.AttributeConstants.CHANGE_SOMMERID);
            if (menuitem != null)
            {
                if (menuitem.Modified == true)
                {
                    // The old MelvatoID is formatted with D8, which pads the integer to eight
                    // digits; for example 1234 becomes 00001234. Overwrite sets the MelvatoID bit,
                    // and Keep keeps it cleared while the send goes on. Cancel, or any other
                    // response, stops with false.
                    Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteMelvatoID"), device?.MelvatoID.ToString("D8") ?? string.Empty, menuitem.Value), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                    switch (response)
                    {
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                            specialparam |= CommunicationSpecialParam.MelvatoID;
                            break;
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                            specialparam = (specialparam & ~CommunicationSpecialParam.MelvatoID);
                            break;
                        default:
                            return false;
                    }
                }
            }

            if (device != null)
            {
                // The protocol address dialog appears only when CheckSendProtocolAddress returns
                // true for this schema and device; otherwise the bit stays cleared without asking.
                if (Commander.Core.Schema.Helper.Schema.SchemaHelper.CheckSendProtocolAddress(schema, device))
                {
                    // The message shows the device's current address first and the schema's
                    // address second. Keep leaves the bit cleared and the send continues; Cancel
                    // returns false.
                    Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber"), device.ProtocolAddress, Commander.Core.Schema.Helper.Schema.SchemaHelper.ProtocolAddress(schema)), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                    switch (response)
                    {
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                            specialparam |= CommunicationSpecialParam.ProtocolAddress;
                            break;
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                            break;
                        default:
                            return false;
                    }
                }
            }

            // Navigation is awaited with a ValueReference<bool> result, so this method returns
            // only after the send view reports its outcome. For example, station number modified,
            // MelvatoID Keep and protocol address Overwrite give SpecialParam = StationNumber |
            // ProtocolAddress.
            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.SendParamDeviceModified, SpecialParam = specialparam, Command = "" });
            if (result.Value == true)
            {
                // Autosave runs only after a successful send, so a failed or aborted send leaves
                // the local param file untouched.
                if (autosave == true)
                {
                    schema.SaveParamFileAuto();
                }
            }

            return result.Value;
        }

        /// <summary>
        /// Sends all parameters of one schema after a warning confirmation. Station number and
        /// MelvatoID are always left out of a complete send; only the protocol address can be
        /// added, and only after confirmation.
        /// </summary>
        public static async Task<bool> SendParamDeviceComplete(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject schema, bool autosave)
        {
            // The warning confirmation comes first; declining returns false before the station
            // device is read or any other dialog is shown.
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaSendParamComplete"), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleWarning"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel")) == false)
            {
                return false;
            }

            CommunicationSpecialParam specialparam = CommunicationSpecialParam.None;

            //MelvatoID
            specialparam = (specialparam & ~CommunicationSpecialParam.StationNumber);
            specialparam = (specialparam & ~CommunicationSpecialParam.MelvatoID);

            //Complex key
            Commander.Core.Stations.Models.StationDevice device = Commander.Core.Stations.Helper.Station.StationDeviceHelper.SelectedStationDevice();
            // Unlike the modified send, no menu items are looked at here; only the selected
            // station device decides whether the protocol address dialog appears. With no selected
            // device, the send runs with SpecialParam None.
            if (device != null)
            {
                if (Commander.Core.Schema.Helper.Schema.SchemaHelper.CheckSendProtocolAddress(schema, device))
                {
                    Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber"), device.ProtocolAddress, Commander.Core.Schema.Helper.Schema.SchemaHelper.ProtocolAddress(schema)), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                    switch (response)
                    {
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                            specialparam |= CommunicationSpecialParam.ProtocolAddress;
                            break;
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                            break;
                        default:
                            return false;
                    }
                }
            }

            // Same success handling as the modified send: result.Value decides both the autosave
            // and the returned bool.
            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.SendParamDeviceComplete, SpecialParam = specialparam, Command = "" });
            if (result.Value == true)
            {
                if (autosave == true)
                {
                    schema.SaveParamFileAuto();
                }
            }

            return result.Value;
        }
        #endregion
        #region Send Params
        /// <summary>
        /// Sends the modified parameters of every schema in the list as one job and returns a
        /// status code. It gives -41 when nothing is modified, 98 when a dialog is cancelled or the
        /// send does not succeed, and 0 after a successful send. Flags are gathered across all
        /// schemas first, and each overwrite dialog is shown at most once per job, so the user's
        /// choice applies to every schema.
        /// </summary>
        public static async Task<int> SendParamDevicesModified(IMvxNavigationService navigationservice, bool autosave)
        {
            bool modified = false;
            // This pass only decides whether any schema is modified; it does not stop at the first
            // hit, and an empty list counts as unmodified.
            foreach (System.Collections.Generic.KeyValuePair<System.Guid, Commander.Core.Schema.Models.SchemaObject> kvp in Commander.Core.Schema.Models.SchemaListObject.Instance.SchemaObjects)
            {
                if (kvp.Value.Modified == true)
                {
                    modified = true;
                }
            }

            if (modified == false)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaNotModified"), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleInfo"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                // The -41 code is returned right after the alert, before any flag gathering or
                // dialog, so nothing is sent.
                return -41;
            }

            CommunicationSpecialParam specialparam = CommunicationSpecialParam.None;

            // These hold the old and new values shown in the two dialogs, and each is overwritten
            // by every schema that sets the matching bit.
            string newfriendlyname = string.Empty;
            string oldfriendlyname = string.Empty;
            string protocoladdressnew = string.Empty;
            string protocoladdressold = string.Empty;

            foreach (System.Collections.Generic.KeyValuePair<System.Guid, Commander.Core.Schema.Models.SchemaObject> kvp in Commander.Core.Schema.Models.SchemaListObject.Instance.SchemaObjects)
            {
                // The device is looked up by the schema's ID, unlike the single-schema send, which
                // uses the selected device. A null device still allows the station-number and
                // MelvatoID bits but skips the protocol address check.
                Commander.Core.Stations.Models.StationDevice device = Commander.Core.Stations.Helper.Station.StationDeviceHelper.StationDeviceOfID(kvp.Value.ID);

                Commander.Core.Schema.Models.Items.SchemaItem menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfAttribute(kvp.Value.MainMenu, Commander.Core.Schema.Helper.Schema.Constants.AttributeConstants.CHANGE_STATIONNUMBER);
                if (menuitem != null)
                {
                    if (menuitem.Modified == true)
                    {
                        // The station number is not asked about: one modified station-number item
                        // in any schema sets the bit for the whole job.
                        specialparam |= CommunicationSpecialParam.StationNumber;
                    }
                }


                menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfAttribute(kvp.Value.MainMenu, Commander.Core.Schema.Helper.Schema.Constants.AttributeConstants.CHANGE_SOMMERID);
                if (menuitem != null)
                {
                    if (menuitem.Modified == true)
                    {
                        // Once one schema sets the bit it stays set for the job; later schemas
                        // without a modified item do not clear it.
                        specialparam |= CommunicationSpecialParam.MelvatoID;
                        // Only one old/new pair is kept for the dialog: when several schemas have
                        // a modified MelvatoID, the values from the last one in enumeration order
                        // are shown.
                        newfriendlyname = menuitem.Value;
                        oldfriendlyname = device?.MelvatoID.ToString("D8") ?? string.Empty;
                    }
                }

                if (device != null)
                {
                    if (Commander.Core.Schema.Helper.Schema.SchemaHelper.CheckSendProtocolAddress(kvp.Value, device))
                    {
                        specialparam |= CommunicationSpecialParam.ProtocolAddress;
                        // As with the MelvatoID pair, the dialog shows the addresses of the last
                        // schema in enumeration order that passes CheckSendProtocolAddress.
                        protocoladdressnew = Commander.Core.Schema.Helper.Schema.SchemaHelper.ProtocolAddress(kvp.Value);
                        protocoladdressold = device.ProtocolAddress;
                    }
                }
            }

            // HasFlag is tested only after the loop, so the dialog is shown once even when many
            // schemas set the bit. Overwrite leaves the bit set and Keep clears it. Any other
            // response returns 98 before the protocol address dialog or navigation.
            if (specialparam.HasFlag(CommunicationSpecialParam.MelvatoID))
            {
                Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteMelvatoID"), oldfriendlyname, newfriendlyname), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                switch (response)
                {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        //OK-Button-->do nothing
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        // Clearing the bit here means no schema in this job has its MelvatoID
                        // written, even those that were not shown in the dialog.
                        specialparam = (specialparam & ~CommunicationSpecialParam.MelvatoID);
                        break;
                    default:
                        return 98;
                }
            }

            // Runs after the MelvatoID dialog, so a cancel there means this dialog never appears.
            // Choosing Keep here clears ProtocolAddress for every schema in the job.
            if (specialparam.HasFlag(CommunicationSpecialParam.ProtocolAddress))
            {
                Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber"), protocoladdressold, protocoladdressnew), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                switch (response)
                {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        //OK-Button-->do nothing
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        specialparam = (specialparam & ~CommunicationSpecialParam.ProtocolAddress);
                        break;
                    default:
                        return 98;
                }
            }

            // The job value tells the send view to work on the whole list, and SpecialParam
            // carries the combined bits left after both dialogs.
            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.SendParamDevicesModified, SpecialParam = specialparam, Command = "" });
            if (result.Value == true)
            {
                if (autosave == true)
                {
                    // With autosave, every schema in the list has its param file saved, including
                    // schemas that were not modified.
                    foreach (System.Collections.Generic.KeyValuePair<System.Guid, Commander.Core.Schema.Models.SchemaObject> kvp in Commander.Core.Schema.Models.SchemaListObject.Instance.SchemaObjects)
                    {
                        kvp.Value.SaveParamFileAuto();
                    }
                }
            }

            // A failed send returns 98, the same code as a cancelled dialog, so the code alone
            // does not tell the two apart.
            return result.Value ? 0 : 98;
        }

        /// <summary>
        /// Sends the modified parameters for the device of mainschema and the devices reached from
        /// it. It returns 0, -41, 98 or an ErrorConstants value. The device tree is checked before
        /// anything else: an empty station device list, no device for the main schema's ID, or an
        /// empty list under that device each return an error without any dialog. Flag gathering and
        /// the two dialogs then work as in SendParamDevicesModified, but only over the collected
        /// schemas.
        /// </summary>
        public static async Task<int> SendParamSubdevicesModified(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject mainschema, bool autosave)
        {
            System.Guid mainschemaid = mainschema.ID;
            Commander.Core.Stations.Models.StationDeviceList devicelist = Commander.Core.Stations.Helper.Station.StationDeviceHelper.StationDeviceList();
            if (devicelist == null || devicelist.DeviceObjects.Count < 1)
            {
                // The station device list must exist and hold at least one device before the main
                // schema's device is looked up.
                return ErrorConstants.ERR_DEVICELIST_EMPTY;
            }

            Commander.Core.Stations.Models.StationDevice searchdevice = Commander.Core.Stations.Helper.Station.StationDeviceHelper.StationDeviceOfID(mainschemaid);
            if (searchdevice == null)
            {
                return ErrorConstants.ERR_DEVICELIST_DEVICENOTFOUND;
            }

            // This check uses the device's own sub-list; once it passes, devicelist is replaced by
            // the new list below, so the sub-list itself is not what gets flattened.
            devicelist = searchdevice.DeviceList;
            if (devicelist == null || devicelist.DeviceObjects.Count < 1)
            {
                return ErrorConstants.ERR_DEVICELIST_EMPTY;
            }

            //create tempo devicelist with only the subdevice of the current mainschema
            devicelist = new Commander.Core.Stations.Models.StationDeviceList(null);
            // The temporary list holds one entry, the main device keyed by the main schema's ID.
            // FlattenDevices therefore starts from that device alone, and other top-level devices
            // of the station are not considered.
            devicelist.DeviceObjects.Add(mainschemaid, searchdevice);

            //consider all devices in this devicelist if they are schemas and have been modified
            System.Collections.Generic.List<Commander.Core.Schema.Models.SchemaObject> schemas = new System.Collections.Generic.List<Commander.Core.Schema.Models.SchemaObject>();
            bool modified = false;
            // A device counts only when a schema with its ID exists in the schema list and is
            // modified; devices without a schema are skipped. For example, if FlattenDevices
            // yields the main device and two others and only one of those has a modified schema,
            // schemas gets just that one.
            foreach (Commander.Core.Stations.Models.StationDevice device in devicelist.FlattenDevices)
            {
                if ((Commander.Core.Schema.Models.SchemaListObject.Instance.SchemaObjects.ContainsKey(device.ID)) && (Commander.Core.Schema.Models.SchemaListObject.Instance.SchemaObjects[device.ID].Modified == true))
                {
                    modified = true;
                    schemas.Add(Commander.Core.Schema.Models.SchemaListObject.Instance.SchemaObjects[device.ID]);
                }
            }

            if (modified == false)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaNotModified"), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleInfo"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                return -41;
            }

            CommunicationSpecialParam specialparam = CommunicationSpecialParam.None;

            string newfriendlyname = string.Empty;
            string oldfriendlyname = string.Empty;
            string protocoladdressnew = string.Empty;
            string protocoladdressold = string.Empty;

            // Flags come only from the collected schemas, each looked up by ID for its station
            // device. The dialog values again come from the last schema that sets each bit.
            foreach (Commander.Core.Schema.Models.SchemaObject schema in schemas)
            {
                Commander.Core.Stations.Models.StationDevice device = Commander.Core.Stations.Helper.Station.StationDeviceHelper.StationDeviceOfID(schema.ID);

                Commander.Core.Schema.Models.Items.SchemaItem menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfAttribute(schema.MainMenu, Commander.Core.Schema.Helper.Schema.Constants.AttributeConstants.CHANGE_STATIONNUMBER);
                if (menuitem != null)
                {
                    if (menuitem.Modified == true)
                    {
                        specialparam |= CommunicationSpecialParam.StationNumber;
                    }
                }


                menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfAttribute(schema.MainMenu, Commander.Core.Schema.Helper.Schema.Constants.AttributeConstants.CHANGE_SOMMERID);
                if (menuitem != null)
                {
                    if (menuitem.Modified == true)
                    {
                        specialparam |= CommunicationSpecialParam.MelvatoID;
                        newfriendlyname = menuitem.Value;
                        oldfriendlyname = device.MelvatoID.ToString("D8");
                    }
                }

                if (device != null)
                {
                    if (Commander.Core.Schema.Helper.Schema.SchemaHelper.CheckSendProtocolAddress(schema, device))
                    {
                        specialparam |= CommunicationSpecialParam.ProtocolAddress;
                        protocoladdressnew = Commander.Core.Schema.Helper.Schema.SchemaHelper.ProtocolAddress(schema);
                        protocoladdressold = device.ProtocolAddress;
                    }
                }
            }

            if (specialparam.HasFlag(CommunicationSpecialParam.MelvatoID))
            {
                Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteMelvatoID"), oldfriendlyname, newfriendlyname), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                switch (response)
                {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        //OK-Button-->do nothing
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        specialparam = (specialparam & ~CommunicationSpecialParam.MelvatoID);
                        break;
                    default:
                        return 98;
                }
            }

            if (specialparam.HasFlag(CommunicationSpecialParam.ProtocolAddress))
            {
                Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber"), protocoladdressold, protocoladdressnew), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                switch (response)
                {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        //OK-Button-->do nothing
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        specialparam = (specialparam & ~CommunicationSpecialParam.ProtocolAddress);
                        break;
                    default:
                        return 98;
                }
            }

            // Only the job value and SpecialParam go to the send view; the schemas list built
            // above is not passed along.
            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.SendParamSubdevicesModified, SpecialParam = specialparam, Command = "" });
            if (result.Value == true)
            {
                if (autosave == true)
                {
                    // Autosave covers the whole schema list, not just the schemas collected above.
                    foreach (System.Collections.Generic.KeyValuePair<System.Guid, Commander.Core.Schema.Models.SchemaObject> kvp in Commander.Core.Schema.Models.SchemaListObject.Instance.SchemaObjects)
                    {
                        kvp.Value.SaveParamFileAuto();
                    }
                }
            }

            return result.Value ? 0 : 98;
        }

        /// <summary>
        /// Same flow as SendParamDeviceComplete, but it returns an int. It gives 98 when the
        /// warning or the protocol address dialog is cancelled or the send fails, and 0 on success.
        /// The protocol address check again uses the selected station device, not the device with
        /// the given schema's ID.
        /// </summary>
        public static async Task<int> SendParamSubdevicesComplete(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject schema, bool autosave)
        {
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaSendParamComplete"), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleWarning"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel")) == false)
            {
                return 98;
            }

            CommunicationSpecialParam specialparam = CommunicationSpecialParam.None;

            //MelvatoID
            specialparam = (specialparam & ~CommunicationSpecialParam.StationNumber);
            specialparam = (specialparam & ~CommunicationSpecialParam.MelvatoID);

            //Complex key
            Commander.Core.Stations.Models.StationDevice device = Commander.Core.Stations.Helper.Station.StationDeviceHelper.SelectedStationDevice();
            if (device != null)
            {
                if (Commander.Core.Schema.Helper.Schema.SchemaHelper.CheckSendProtocolAddress(schema, device))
                {
                    Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse response = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(string.Format(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaOverwriteComplexeKeyAndDeviceNumber"), device.ProtocolAddress, Commander.Core.Schema.Helper.Schema.SchemaHelper.ProtocolAddress(schema)), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOverwrite"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonKeep"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel"));
                    switch (response)
                    {
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                            specialparam |= CommunicationSpecialParam.ProtocolAddress;
                            break;
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                            break;
                        default:
                            return 98;
                    }
                }
            }

            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.SendParamSubdevicesComplete, SpecialParam = specialparam, Command = "" });
            if (result.Value == true)
            {
                if (autosave == true)
                {
                    // Only the schema passed in is autosaved after success, unlike the subdevices
                    // modified send, which saves every schema in the list.
                    schema.SaveParamFileAuto();
                }
            }

            return result.Value ? 0 : 98;
        }

        #endregion
        #region Command
        /// <summary>
        /// Runs the command at the given item path, but only for schemas whose source is Device;
        /// any other source shows an info alert instead. Navigation is started without awaiting, so
        /// the method returns before the command finishes.
        /// </summary>
        public static void SendItemCommand(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject schema, string path)
        {
            switch (schema.Source)
            {
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaSource.Device:
                    navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = path });
                    break;
                default:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgCommandSchemaSourceNotDevice"), title: Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleInfo"), okText: Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                    break;
            }
        }
        #endregion
        #region Polling & Storgage
        /// <summary>
        /// Starts value polling and returns the navigation result; a Local source returns false at
        /// once. In test mode, the command is the path of the main menu item found by ItemOfCommand
        /// for 192, and it stays empty without such an item. The warning dialog appears only when
        /// warning is true, a command was found, and the device class is F2G2 or F2G2V2. Declining
        /// it returns false before navigating.
        /// </summary>
        public static async Task<bool> StartValuesPolling(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject schema, bool testmode = false, bool warning = true)
        {
            switch (schema.Source)
            {
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaSource.Local:
                    return false;
                default:
                    {
                        string command = "";
                        // The schema must be non-null when the method is called, since the switch
                        // above already reads schema.Source.
                        if (testmode && schema != null && schema.MainMenu != null)
                        {
                            Commander.Core.Schema.Models.Items.SchemaItem menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfCommand(schema.MainMenu, 192);
                            if (menuitem != null)
                            {
                                // The item's Path, not its value, becomes the Command passed to
                                // the polling job.
                                command = menuitem.Path;
                            }
                        }

                        // Device classes other than F2G2 and F2G2V2 have no case here, so they
                        // start polling without a warning even in test mode.
                        if (warning && command != "")
                        {
                            switch (schema.DeviceClass)
                            {
                                case DeviceClass.F2G2:
                                case DeviceClass.F2G2V2:
                                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgPollingModeWithSavingSuspend") + System.Environment.NewLine + Commander.Core.Lng.LanguageMng.Instance.GetString("MsgBaseContinue"), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleWarning"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel")) == false)
                                    {
                                        return false;
                                    }
                                    break;
                            }
                        }

                        // UpdateFragment runs after the awaited navigation returns, whatever its
                        // result, so the fragment is refreshed after both success and failure.
                        Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.StartPolling, SpecialParam = CommunicationSpecialParam.None, Command = command });
                        UpdateFragment();

                        return result.Value;
                    }
            }
        }

        /// <summary>
        /// Same shape as StartValuesPolling but without test mode or warning. A Local source
        /// returns false. Otherwise the storage polling job starts with the callback key set, and
        /// the fragment is updated after navigation.
        /// </summary>
        public static async Task<bool> StartValuesPollingStorage(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject schema)
        {
            switch (schema.Source)
            {
                case Commander.Core.Schema.Helper.Schema.Constants.SchemaSource.Local:
                    return false;
                default:
                    Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.StartPollingStorage, SpecialParam = CommunicationSpecialParam.None, Command = "", Callback = Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_CALLBACK });
                    UpdateFragment();

                    return result.Value;
            }
        }
        /// <summary>
        /// Stops polling only when the connection is up, no job is running and the Polling flag is
        /// set. In every other case no view opens and false is returned.
        /// </summary>
        public static async Task<bool> StopValuesPolling(IMvxNavigationService navigationservice)
        {
            // Starting with a false ValueReference lets every skipped path return false through
            // the same final line.
            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = new Melvato.Core.Common.Helpers.Values.ValueReference<bool>(false);

            // The stop is skipped while IsJobRunning is true, even when polling is active.
            if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected && (Commander.Core.Connection.ConnectionObject.Instance.IsJobRunning == false))
            {
                if (Commander.Core.Connection.ConnectionObject.Instance.ConnectionFlags.HasFlag(Commander.Core.Connection.Helper.Constants.ConnectionFlags.Polling))
                {
                    result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.StopPolling, SpecialParam = CommunicationSpecialParam.None, Command = "" });
                    // The fragment update sits inside the inner branch, so it happens only when a
                    // stop was actually attempted.
                    UpdateFragment();
                }
            }

            return result.Value;
        }
        #endregion
        #region Spectrum Mode
        /// <summary>
        /// Starts spectrum mode with the path of the selected schema's main menu item found by
        /// ItemOfCommand for 32. The command stays empty when there is no selected schema, no main
        /// menu or no such item. Unlike the stop method, it navigates without checking connection
        /// state or running jobs, then updates the fragment and returns the navigation result.
        /// </summary>
        public static async Task<bool> StartSpectrumMode(IMvxNavigationService navigationservice)
        {
            Melvato.Core.Common.Helpers.Values.ValueReference<bool> _ = new Melvato.Core.Common.Helpers.Values.ValueReference<bool>(false);
            string command = "";
            if (Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema != null)
            {
                if (Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.MainMenu != null)
                {
                    Commander.Core.Schema.Models.Items.SchemaItem menuitem = Commander.Core.Schema.Helper.Schema.SchemaHelper.ItemOfCommand(Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.MainMenu, 32);
                    if (menuitem != null)
                    {
                        command = menuitem.Path;
                    }
                }
            }

            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.StartSpectrumMode, SpecialParam = CommunicationSpecialParam.None, Command = command });
            UpdateFragment();

            return result.Value;
        }

        /// <summary>
        /// Mirrors StopValuesPolling but tests the SpectrumMode connection flag, and it sends a
        /// fixed command string instead of an empty one.
        /// </summary>
        public static async Task<bool> StopSpectrumMode(IMvxNavigationService navigationservice)
        {
            Melvato.Core.Common.Helpers.Values.ValueReference<bool> result = new Melvato.Core.Common.Helpers.Values.ValueReference<bool>(false);

            if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected && (Commander.Core.Connection.ConnectionObject.Instance.IsJobRunning == false))
            {
                if (Commander.Core.Connection.ConnectionObject.Instance.ConnectionFlags.HasFlag(Commander.Core.Connection.Helper.Constants.ConnectionFlags.SpectrumMode))
                {
                    // The stop command is fixed here; no menu item lookup is done, unlike
                    // StartSpectrumMode.
                    string command = "_ts";

                    result = await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(new CommunicationParameter() { Job = CommunicationJobs.StopSpectrumMode, SpecialParam = CommunicationSpecialParam.None, Command = command });

                    UpdateFragment();
                }
            }

            return result.Value;
        }
        #endregion
        #region Data
        /// <summary>
        /// Both data loads open CommunicationDataViewModel and differ only in the job; they await
        /// the navigation but return no result.
        /// </summary>
        public static async Task LoadDataArchive(IMvxNavigationService navigationservice)
        {
            await navigationservice.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadDataArchive });
        }

        public static async Task LoadDataMaintenance(IMvxNavigationService navigationservice)
        {
            await navigationservice.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.LoadDataMaintenance });
        }
        #endregion
        #region DeviceTime
        /// <summary>
        /// Opens the date-time view with the SendDateTime job. When settimezone is true,
        /// SetTimeZone replaces None, so the special parameter holds either no bits or just that
        /// one.
        /// </summary>
        public static async Task DeviceTime(IMvxNavigationService navigationservice, bool settimezone)
        {
            CommunicationSpecialParam specialparam = CommunicationSpecialParam.None;
            if (settimezone)
            {
                specialparam = CommunicationSpecialParam.SetTimeZone;
            }

            await navigationservice.Navigate<CommunicationDateTimeViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.SendDateTime, SpecialParam = specialparam });
        }
        #endregion
        #region Table & Graphic
        /// <summary>
        /// Send Discharge Table
        /// </summary>
        /// <param name="navigationservice"></param>
        /// <returns></returns>
        public static async Task<int> SendDischargeTable(IMvxNavigationService navigationservice)
        {
            // Asks for confirmation first; declining returns 98. On the WASM platform, the
            // selected schema adopts the table directly and its int result is returned without
            // opening any view. On other platforms, the send-with-adopt job runs through the
            // schema view and 0 is returned once that navigation completes.
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSchemaSendDischargeTable"), Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleConfirmation"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonCancel")) == true)
            {
                if (Commander.Core.Base.Model.Config.ConfigObject.Instance.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.WASM)
                {
                    // AdoptDischargeTable is called on SelectedSchema directly, so a schema must
                    // be selected on this platform path.
                    return await Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.AdoptDischargeTable();
                }
                else
                {
                    await navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.SendDischargeTableWithAdopt, SpecialParam = CommunicationSpecialParam.None, Command = "" });
                    return 0;   //irrelevant return value
                }
            }
            else
            {
                return 98;
            }
        }
        #endregion
        #region Helper
        /// <summary>
        /// Sends the same fragment update message that OnParamLoaded sends directly; the polling
        /// and spectrum methods call it after their navigation.
        /// </summary>
        private static void UpdateFragment()
        {
            Mediator.NotifyColleagues(Commander.Core.Base.Helpers.Mediators.MediatorConstants.MEDIATOR_DROID_UPDATEFRAGMENT);
        }
        #endregion
        #region Assessment
        /// <summary>
        /// Sets ConfigSession PopupMode to true while the radar assessment view is opened and
        /// clears it in finally, so the flag is reset even if Navigate throws synchronously.
        /// Navigate is not awaited, so the reset runs as soon as the call returns its task, not
        /// when the view closes.
        /// </summary>
        public static void RadarAssessment(IMvxNavigationService navigationservice)
        {
            try
            {
                Commander.Core.Base.Model.Config.ConfigSession.Instance.PopupMode = true;
                navigationservice.Navigate<RadarAssessmentViewModel>();
            }
            finally
            {
                Commander.Core.Base.Model.Config.ConfigSession.Instance.PopupMode = false;
            }
        }
        #endregion
        #region Scan Device
        /// <summary>
        /// Opens the scan view without a parameter and without awaiting. LoadParamDevice calls it
        /// before starting a load in station mode.
        /// </summary>
        public static void ScanDevices(IMvxNavigationService navigationservice)
        {
            navigationservice.Navigate<CommunicationScanViewModel>();
        }
        #endregion
        #region Measure
        /// <summary>
        /// Sends a fixed command string as a PerformCommand job. Unlike SendItemCommand, no schema
        /// source check is made before navigating, and the navigation is not awaited.
        /// </summary>
        public static void PerformMeasurement(IMvxNavigationService navigationservice, Commander.Core.Schema.Models.SchemaObject schema)
        {
            navigationservice.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter() { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = "$mt" });
        }
        #endregion
    }
}
