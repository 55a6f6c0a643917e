/*
 * Adds device-level actions to the overlay setup base: saving and opening parameter files,
 * uploading modified or complete parameters, setting the device time, and opening the setup,
 * profile and quality-check assistants. Most actions choose between a subdevice variant and a
 * single-device variant by asking SchemaHelper whether the schema's overlay has subdevices. Before
 * navigating to an assistant, each action stores this view model in OverlayObject.BackViewModel so
 * the assistant can come back here. While the view is visible it listens on a mediator channel for
 * changes of the selected device and reloads the matching setup view.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Connection;
using Commander.Core.Connections.ViewModels;
using Commander.Core.Overlay.Helpers.Commands;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Overlay.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using Path = System.IO.Path;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupDeviceBaseViewModel : OverlaySetupBaseViewModel
    {
        private bool _hasdischargetable;
        public bool HasDischargeTable
        {
            get
            {
                return _hasdischargetable;
            }
            set
            {
                // The notification fires only when the value actually changes.
                if (_hasdischargetable != value)
                {
                    _hasdischargetable = value;
                    RaisePropertyChanged(() => HasDischargeTable);
                }
            }
        }
        /// <summary>
        /// Backed by OverlayObject.Instance rather than this instance, so every reader of
        /// FlagSetupAdvanced sees the same value.
        /// </summary>
        public bool Advanced
        {
            get
            {
                return OverlayObject.Instance.FlagSetupAdvanced;
            }
            set
            {
                if (OverlayObject.Instance.FlagSetupAdvanced != value)
                {
                    OverlayObject.Instance.FlagSetupAdvanced = value;
                    RaisePropertyChanged(() => Advanced);
                }
            }
        }
        public OverlaySetupDeviceBaseViewModel(IMvxNavigationService navigationservice)
        : base(navigationservice)
        {

        }
        public override async Task Initialize()
        {
            await base.Initialize();
            // Runs after the base has chosen the device and schema.
            OverlayObject.HomeButtonVisible = true;
        }
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // The mediator registration is paired with removal in ViewDisappeared, so a hidden
            // screen does not react to device changes and a returning one does again.
            Melvato.Core.Common.Helpers.Mediators.Mediator.Register(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, SelectedDeviceChanged);
        }
        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            Melvato.Core.Common.Helpers.Mediators.Mediator.Unregister(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, SelectedDeviceChanged);
        }
        internal override void Back(object args)
        {
            // Resets the overlay level to 0, then reloads the setup view for the selected device,
            // blocking until that command completes.
            OverlayObject.FlagLevel = 0;
            CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService).Wait();
        }
        public IMvxCommand SaveParameterCommand
        {
            get
            {
                return new MvxCommand(() => SaveParameter());
            }
        }
        private void SaveParameter()
        {
            // When the schema has no file name yet, a name is generated and placed in the
            // parameter directory. If generation returns an empty name, FileName stays empty and
            // the save below is still called.
            if (string.IsNullOrEmpty(Schema.FileName))
            {
                string filename = SchemaHelper.CreateParamFileName(false, true);
                if (!string.IsNullOrEmpty(filename))
                {
                    Schema.FileName = Path.Combine(Config.ParameterDirectory, filename);
                }
            }
            // Schemas with subdevices are saved by schema ID; the others go through the
            // single-file save, which gets the navigation service.
            if (SchemaHelper.OverlayHasSubdevices(Schema))
            {
                SchemaCommands.SaveParamSubdevicesFile(Schema.ID);
            }
            else
            {
                SchemaCommands.SaveParamFile(NavigationService, false);
            }
        }
        public IMvxCommand SaveParameterDevicesCommand
        {
            get
            {
                return new MvxCommand(() => SaveParameterDevices());
            }
        }
        private void SaveParameterDevices()
        {
            SchemaCommands.SaveParamDevicesFile();
        }
        public IMvxAsyncCommand OpenParameterCommand
        {
            get
            {
                return new MvxAsyncCommand(() => OpenParameter());
            }
        }
        private async Task OpenParameter()
        {
            // In both branches, the setup view is reloaded for the selected device only when the
            // open call returns 0.
            if (SchemaHelper.OverlayHasSubdevices(Schema))
            {
                if (await SchemaListObject.Instance.OpenParamSubdevicesFile(Schema.ID) == 0)
                {
                    await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService, null, false);
                }
            }
            else if (await SchemaListObject.Instance.OpenParamSingleFile() == 0)
            {
                await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService, null, false);
            }
        }
        public IMvxAsyncCommand SetupUploadModifiedCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SetupUploadModified());
            }
        }
        private async Task SetupUploadModified()
        {
            // Uploads send SchemaList.SelectedSchema, not the Schema property. The two can differ
            // when Schema was assigned before Initialize and the selection was not switched there.
            if (SchemaHelper.OverlayHasSubdevices(Schema))
            {
                await CommunicationCommands.SendParamSubdevicesModified(NavigationService, SchemaList.SelectedSchema, true);
            }
            else
            {
                await CommunicationCommands.SendParamDeviceModified(NavigationService, SchemaList.SelectedSchema, true);
            }
        }
        public IMvxAsyncCommand SetupUploadCompleteCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SetupUploadComplete());
            }
        }
        private async Task SetupUploadComplete()
        {
            if (SchemaHelper.OverlayHasSubdevices(Schema))
            {
                await CommunicationCommands.SendParamSubdevicesComplete(NavigationService, SchemaList.SelectedSchema, true);
            }
            else
            {
                await CommunicationCommands.SendParamDeviceComplete(NavigationService, SchemaList.SelectedSchema, true);
            }
        }
        public IMvxAsyncCommand SetupAssistantCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SetupAssistant());
            }
        }
        private async Task SetupAssistant()
        {
            bool check = false;
            // The assistant opens for the listed MRL and RX device types, and for MAE except on
            // overlay 1 without a radar schema. Example: an MAE schema with OverlayNumber 2 opens
            // directly, while OverlayNumber 1 needs RadarSchema to return a schema. Any other
            // device type leaves check false, and nothing happens.
            switch (Schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MRL8:
                    check = true;
                    break;
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    check = true;
                    break;
                case DeviceConstants.DEV_BYTE_MAE:
                    switch (Schema.OverlayNumber)
                    {
                        case 1:
                            if (OverlayNumberHelpers.RadarSchema(Schema) != null)
                            {
                                check = true;
                            }
                            break;
                        default:
                            check = true;
                            break;
                    }
                    break;
            }
            if (check)
            {
                // Lets the assistant navigate back to this screen.
                OverlayObject.BackViewModel = this;
                await NavigationService.Navigate<OverlaySetupAssistantViewModel, ValueReference<SetupAssistantModes>>(new ValueReference<SetupAssistantModes>(SetupAssistantModes.Setup));
            }
        }
        public IMvxAsyncCommand ProfileAssistantCommand
        {
            get
            {
                return new MvxAsyncCommand(() => ProfileAssistant());
            }
        }
        private async Task ProfileAssistant()
        {
            // With a radar schema, the radar's device type and config decide whether the Profile
            // mode opens. Without one, the schema's own type, config and overlay number decide
            // whether the ProfileConversionTable mode opens. If the discharge table check fails,
            // nothing happens.
            SchemaObject radarschema = OverlayNumberHelpers.RadarSchema(Schema);
            if (radarschema != null)
            {
                if (DeviceHelper.RadarDeviceHasDischargeTable(radarschema.DeviceTypeID, radarschema.ConfigID))
                {
                    OverlayObject.BackViewModel = this;
                    await NavigationService.Navigate<OverlaySetupAssistantViewModel, ValueReference<SetupAssistantModes>>(new ValueReference<SetupAssistantModes>(SetupAssistantModes.Profile));
                }
            }
            else
            {
                if (DeviceHelper.DeviceOverlayHasDischargeTable(Schema.DeviceTypeID, Schema.ConfigID, Schema.OverlayNumber))
                {
                    OverlayObject.BackViewModel = this;
                    await NavigationService.Navigate<OverlaySetupAssistantViewModel, ValueReference<SetupAssistantModes>>(new ValueReference<SetupAssistantModes>(SetupAssistantModes.ProfileConversionTable));
                }
            }
        }
        public IMvxAsyncCommand QualityCheckAssistantCommand
        {
            get
            {
                return new MvxAsyncCommand(() => QualityCheckAssistant());
            }
        }
        private async Task QualityCheckAssistant()
        {
            // Opens only when a radar schema is linked to this schema.
            if (OverlayNumberHelpers.RadarSchema(Schema) != null)
            {
                OverlayObject.BackViewModel = this;
                await NavigationService.Navigate<OverlaySetupAssistantViewModel, ValueReference<SetupAssistantModes>>(new ValueReference<SetupAssistantModes>(SetupAssistantModes.QualityCheck));
            }
        }
        public IMvxCommand<bool> SetupAdvancedCommand
        {
            get
            {
                return new MvxCommand<bool>(param => SetupAdvanced(param));
            }
        }
        private void SetupAdvanced(bool param)
        {
            Advanced = param;
        }
        public IMvxAsyncCommand DeviceTimeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => DeviceTime());
            }
        }
        private async Task DeviceTime()
        {
            // IsEnabled is cleared during the request and restored in finally, so the screen
            // becomes usable again even when DeviceTime throws.
            IsEnabled = false;
            try
            {
                await CommunicationCommands.DeviceTime(NavigationService, true);
            }
            finally
            {
                IsEnabled = true;
            }
        }
        /// <summary>
        /// This reacts only in Expert mode. Schemas from the Local source go to the generic setup
        /// view at level 0, and others reload the setup screen for the newly selected device.
        /// </summary>
        private void SelectedDeviceChanged(object args)
        {
            // Reacts only when Config.ProgramMode is ProgramMode.Schema; in any other mode the
            // notification is ignored.
            if (Config.ProgramMode == ProgramMode.Schema)
            {
                if (SchemaListObject.Instance.SelectedSchema.Source == SchemaSource.Local)
                {
                    OverlayObject.FlagLevel = 0;
                    // Wait blocks the mediator callback until the navigation has finished.
                    NavigationService.Navigate<OverlaySetupViewModel>().Wait();
                }
                else
                {
                    // Schemas from any other source reload the setup view for the device that is
                    // now selected.
                    CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService, null, false).Wait();
                }
            }
        }
    }
}
