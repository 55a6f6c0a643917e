/*
 * Shared base for overlay setup screens: it receives which overlay device to work on, picks the
 * matching station device and schema while initializing, and exposes commands driven by the
 * schema. Prepare stores the OverlayDevice before Initialize runs. Initialize then either resolves
 * the main device directly, or first moves the selection to the radar device and derives the main
 * device from there. Device and schema selections live in shared list objects, so changing
 * SelectedID here also changes what other screens read. OnClosing offers to save a modified schema
 * and disconnects an open connection, unless the close is cancelled.
 */
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Overlay.Helpers.Commands;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Schema.Helper.ParameterInfo.Items;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupBaseViewModel : OverlayBaseViewModel, IMvxViewModel<ValueReference<OverlayDevice>>
    {
        /// <summary>
        /// Schema being edited. Initialize fills it from the selected schema only while it is still
        /// null, so a value assigned through Schema beforehand is kept unless the Main or Radar
        /// branch switches the selection.
        /// </summary>
        private SchemaObject _schema;
        /// <summary>
        /// Reset to null on every Initialize. It stays null for OverlayDevice values other than
        /// Main or Radar, or when the helper finds no main device.
        /// </summary>
        private StationDevice _maindevice;
        private OverlayDevice _overlaydevice;
        private ParameterInfoItem _parameterinfo;
        public SchemaObject Schema
        {
            get
            {
                return _schema;
            }
            set
            {
                _schema = value;
            }
        }
        public StationDevice MainDevice
        {
            get
            {
                return _maindevice;
            }
        }
        public SchemaListObject SchemaList
        {
            get
            {
                return SchemaListObject.Instance;
            }
        }
        public StationDeviceList DeviceList
        {
            get
            {
                // Calls the helper on every read instead of keeping the list in a field.
                return StationDeviceHelper.StationDeviceList();
            }
        }
        public OverlayDevice OverlayDevice
        {
            get
            {
                return _overlaydevice;
            }
        }
        public ParameterInfoItem ParameterInfo
        {
            get
            {
                return _parameterinfo;
            }
            set
            {
                _parameterinfo = value;
                // Raises the change notification on every assignment, even when the value is
                // unchanged.
                RaisePropertyChanged(() => ParameterInfo);
            }
        }
        public OverlaySetupBaseViewModel(IMvxNavigationService navigationservice)
        : base(navigationservice)
        {

        }
        /// <summary>
        /// MvvmCross passes the navigation parameter here before Initialize, and the stored
        /// OverlayDevice steers the switch there.
        /// </summary>
        public void Prepare(ValueReference<OverlayDevice> parameter)
        {
            _overlaydevice = parameter.Value;
        }
        public override async Task Initialize()
        {
            await base.Initialize();
            _maindevice = null;
            if (_schema == null)
            {
                _schema = SchemaList.SelectedSchema;
            }
            switch(_overlaydevice)
            {
                case OverlayDevice.Main:
                    _maindevice = StationDeviceHelper.OverlayMainDevice(DeviceList.SelectedDevice, DeviceList);
                    if (_maindevice != null)
                    {
                        // Device and schema selections are moved together so the schema read next
                        // belongs to that device. The schema is reloaded only when the selection
                        // actually changes.
                        if (DeviceList.SelectedID != _maindevice.ID)
                        {
                            DeviceList.SelectedID = _maindevice.ID;
                            SchemaList.SelectedID = _maindevice.ID;
                            _schema = SchemaList.SelectedSchema;
                        }
                    }
                    break;
                case OverlayDevice.Radar:
                    // For Radar, the selection first moves to the radar device linked to the
                    // current device. The main device is looked up afterwards from that new
                    // selection, so these two steps must stay in this order.
                    StationDevice radardevice = StationDeviceHelper.RadarDevice(DeviceList.SelectedDevice);
                    if (radardevice != null)
                    {
                        if (DeviceList.SelectedID != radardevice.ID)
                        {
                            DeviceList.SelectedID = radardevice.ID;
                            SchemaList.SelectedID = radardevice.ID;
                            _schema = SchemaList.SelectedSchema;
                        }
                    }
                    _maindevice = StationDeviceHelper.OverlayMainDevice(DeviceList.SelectedDevice, DeviceList);
                    break;
            }
            if (DeviceList.SelectedDevice != null)
            {
                // Copies the schema's Modified state into the selected device's overlay flags,
                // relying on _schema having been set above.
                DeviceList.SelectedDevice.OverlayFlags.SchemaModified = _schema.Modified;
            }
        }
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
        }

        public void OnClosing(CancelEventArgs e)
        {
            bool cancel;
            // cancel starts false and is read right after ConfirmThreeButtons returns, so only a
            // callback that has already run by then can stop the close.
            if (CheckClosing())
            {
                cancel = false;
                string msg;
                if (!string.IsNullOrEmpty(_schema.FileName))
                {
                    // Includes just the file name, without its directory, in the prompt when the
                    // schema has a file.
                    msg = string.Format(LngMng.GetString("MsgFileSaveChangesFilename"), Path.GetFileName(_schema.FileName));
                }
                else
                {
                    msg = LngMng.GetString("MsgFileSaveChanges");
                }
                Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtons(msg, result =>
                {
                    switch (result)
                    {
                        // Yes saves, and a nonzero result from SaveClosing keeps the window open.
                        // No closes without saving. Any other answer, such as Cancel, also keeps
                        // the window open.
                        case ConfirmThreeButtonsResponse.Yes:
                            if (SaveClosing() != 0)
                            {
                                cancel = true;
                                return;
                            }
                            break;
                        case ConfirmThreeButtonsResponse.No:
                            break;
                        default:
                            cancel = true;
                            break;
                    }
                }, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
                if (cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Reached only when the close goes ahead, either because nothing was modified or
            // because the user chose Yes with a successful save or chose No.
            if (ConnectionObject.Instance.IsConnected)
            {
                CommunicationCommands.Disconnect(NavigationService);
            }
        }
        /// <summary>
        /// Virtual, so a derived screen can widen the check; the base only looks at the schema's
        /// Modified flag.
        /// </summary>
        public virtual bool CheckClosing()
        {
            if (_schema.Modified)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// OnClosing reads a return value of 0 as success and any other value as failure.
        /// </summary>
        public virtual int SaveClosing()
        {
            return _schema.SaveParamFile();
        }
        internal override void Back(object args)
        {
            // Wait blocks the caller until navigation to the stored back view model finishes.
            NavigationService.Navigate(OverlayObject.BackViewModel).Wait();
        }
        public IMvxAsyncCommand<string> PerformIndexCommand
        {
            get
            {
                return new MvxAsyncCommand<string>(param => PerformIndex(param));
            }
        }
        /// <summary>
        /// Looks up the index in the schema's main menu. Only command items lead anywhere: their
        /// Path is sent as a PerformCommand job to the communication screen. Unknown indexes and
        /// other item kinds do nothing.
        /// </summary>
        private async Task PerformIndex(string index)
        {
            SchemaItem item = SchemaHelper.ItemOfIndex(_schema.MainMenu, index);
            if (item != null)
            {
                if (item is SchemaItemCommand)
                {
                    await NavigationService.Navigate<CommunicationSchemaViewModel, Communication.Helpers.Constants.CommunicationParameter, ValueReference<bool>>(new Communication.Helpers.Constants.CommunicationParameter()
                    {
                        Job = Communication.Helpers.Constants.CommunicationJobs.PerformCommand,
                        SpecialParam = Communication.Helpers.Constants.CommunicationSpecialParam.None,
                        Command = (item as SchemaItemCommand).Path
                    });
                }
            }
        }
        public IMvxCommand<string> ParamInfoCommand
        {
            get
            {
                return new MvxCommand<string>(param => ParamInfo(param));
            }
        }
        private void ParamInfo(string id)
        {
            // A null or empty id clears ParameterInfo. Any other id looks up the info in the
            // current schema's parameter info list.
            if (!string.IsNullOrEmpty(id))
            {
                ParameterInfo = _schema.Parameter.ParameterInfoList.ParameterInfo(id);
                return;
            }
            ParameterInfo = null;
        }
        public virtual async Task Cancel(OverlayConfirmModes confirmmode)
        {
            // Home mode goes to the home view. Every other mode reloads the setup view for the
            // selected device.
            if (confirmmode == OverlayConfirmModes.Home)
            {
                Home(confirmmode);
            }
            else
            {
                await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService, null, false);
            }

        }
    }
}
