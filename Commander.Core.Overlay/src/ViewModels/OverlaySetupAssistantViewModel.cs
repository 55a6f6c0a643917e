/*
 * Runs a multi-step overlay assistant for setup, profile editing or quality checks, and picks its
 * behaviour from the mode handed to Prepare. Initialize gathers the live device schemas for that
 * mode into a base dictionary. It then builds editable copies of them from schema files into a
 * second dictionary under the same IDs and passes both to the step list. Step edits stay in the
 * copies until UpdateBaseSchemas writes them back, which happens on upload, on confirm, or when
 * the user accepts changes on leaving. Mediator handlers registered in Initialize and removed in
 * ViewDisappeared open the nested dialogs and start or stop value polling.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using Commander.Core.Connection.Helper.Constants;

using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Mediators;

using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Overlay.Helpers.Parameter;

using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Communication.ViewModels;

using Commander.Core.Schema.Helper.SetupAssistant;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Helper.SetupAssistant.StepItems;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Discharge;
using Commander.Core.Schema.Helper.Parameter.LookupTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Calculation;
using Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants;
using Commander.Core.Schema.Converters;

using Commander.Core.Data.Models;

using Commander.Core.Profile.Models;
using Commander.Core.Profile.ViewModels;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;

using Commander.Core.Stations.Models;
using Commander.Core.Stations.Helper.Station;

using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Overlay.ViewModels;

/// <summary>
/// The mode arrives through IMvxViewModel&lt;T&gt;, so MvvmCross calls Prepare with it before
/// Initialize runs. Every mode-dependent branch below reads _mode, which is why Prepare has to come
/// first.
/// </summary>
public class OverlaySetupAssistantViewModel : OverlayBaseViewModel, MvvmCross.ViewModels.IMvxViewModel<ValueReference<SetupAssistantModes>> 
{        
    #region Fields
    
    /// <summary>
    /// Holds the enum's default value until Prepare assigns the navigation parameter.
    /// </summary>
    private SetupAssistantModes _mode;
    /// <summary>
    /// Created in Initialize only after the working copies exist, and disposed in ViewDisappeared.
    /// Anything that reads StepList before Initialize has built it sees null.
    /// </summary>
    private SetupAssistantStepListObject _steplist;
    /// <summary>
    /// The schema that was selected when a Profile or QualityCheck session opened. No other mode
    /// assigns it, so it stays null there and ViewDisappeared has nothing to restore.
    /// </summary>
    private SchemaObject _mainschema;
    /// <summary>
    /// Reset to null at the start of every Initialize and set again only for Profile and
    /// QualityCheck. UpdateProfile uses null versus non-null to choose the profile handling types.
    /// </summary>
    private SchemaObject _radarschema;
    /// <summary>
    /// Editable copies loaded from schema files, keyed by the ID of the base schema each one
    /// mirrors. Only base schemas that have a MainMenu get a copy, so every lookup checks
    /// ContainsKey first.
    /// </summary>
    private Dictionary<Guid, SchemaObject> _schemalist;
    /// <summary>
    /// Live schema objects taken from SchemaListObject for the current mode. Every working copy is
    /// rebuilt from them, and they change here only through UpdateBaseSchemas.
    /// </summary>
    private Dictionary<Guid, SchemaObject> _baseschemalist;
    /// <summary>
    /// Backing field whose value the ProfileType setter pushes into every profile step item.
    /// </summary>
    private ProfileModes _profiletype;
    /// <summary>
    /// Backing field whose value the ProfileSelect setter pushes into every profile step item.
    /// </summary>
    private bool _profileselect;
    
    #endregion
    
    #region Constructor
    
    public OverlaySetupAssistantViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
    {
    }
    
    #endregion    
    
    #region Properties
    
    public string Title
    {
        get
        {
            // The three profile modes share one title. Any mode not listed falls back to the
            // generic assistant title.
            return _mode switch
            {
                SetupAssistantModes.Setup => LngMng.GetString("OverlayTitleSetupAssistant"),
                SetupAssistantModes.Profile or SetupAssistantModes.ProfileWithoutSchema or SetupAssistantModes.ProfileConversionTable => LngMng.GetString("OverlayTitleProfileAssistant"),
                SetupAssistantModes.QualityCheck => LngMng.GetString("OverlayTitleQualityCheckAssistant"),
                _ => LngMng.GetString("OverlayTitleAssistant"),
            };
        }
    }

    public SetupAssistantStepListObject StepList                           { get { return _steplist; } }
    public SchemaObject RadarSchema                                        { get { return _radarschema; } }

    /// <summary>
    /// Asks the helper again on every access instead of caching the result, so one method that
    /// reads DeviceList several times calls the helper several times.
    /// </summary>
    public StationDeviceList DeviceList                                    { get { return StationDeviceHelper.StationDeviceList(); } }
    /// <summary>
    /// The shared ProfileModel.Instance. The assistant, the zero-point dialog and the discharge
    /// helpers below all work on this same object.
    /// </summary>
    public ProfileModel Profile                                            { get { return ProfileModel.Instance; } }
    
    /// <summary>
    /// Change notification is raised only when the value differs. The loop that copies the value
    /// into profile steps runs on every set, so assigning the current value again resyncs the
    /// steps. StepList must already exist, which holds because the setter is first used after
    /// Initialize builds it.
    /// </summary>
    public ProfileModes ProfileType
    {
        get
        {
            return _profiletype;
        }

        set
        {
            if (_profiletype != value)
            {
                _profiletype = value;
                RaisePropertyChanged(() => ProfileType);
            }

            foreach (SetupAssistantStepBaseItem item in StepList.Steps)
            {            
                if (item is SetupAssistantStepProfileItem profileitem)
                {
                    profileitem.ProfileType = _profiletype;
                }
            }
        }
    }
    
    /// <summary>
    /// Same pattern as ProfileType: notification only on change, but every profile step receives
    /// the value on each assignment.
    /// </summary>
    public bool ProfileSelect
    {
        get
        {
            return _profileselect;
        }

        set
        {
            if (_profileselect != value)
            {
                _profileselect = value;                
                RaisePropertyChanged(() => ProfileSelect);
            }

            foreach (SetupAssistantStepBaseItem item in StepList.Steps)
            {            
                if (item is SetupAssistantStepProfileItem profileitem)
                {
                    profileitem.ProfileSelect = _profileselect;
                }
            }
        }
    }

    #endregion

    #region Methods
    
    /// <summary>
    /// Only stores the mode. The schemas, steps and mediator registrations are set up later in
    /// Initialize.
    /// </summary>
    public void Prepare(ValueReference<SetupAssistantModes> parameter)
    {        
        _mode = parameter.Value;
    }

    public override async Task Initialize()
    {        
        await base.Initialize();
        
        // Every branch below starts from empty dictionaries and a null radar schema, so nothing
        // left from an earlier run of Initialize is kept.
        _radarschema = null;
        _schemalist = [];
        _baseschemalist = [];
        
        switch (_mode)
        {
            case SetupAssistantModes.Profile:
            case SetupAssistantModes.QualityCheck:

                // The radar schema is derived from the currently selected schema, and the
                // profile's device units are updated against it before any schema lists are
                // filled.
                _radarschema = OverlayNumberHelpers.RadarSchema(SchemaListObject.Instance.SelectedSchema);
                Commander.Core.Schema.Helper.Discharge.ProfileCalculationHelper.UpdateProfileDeviceUnits(_radarschema, Profile);

                // Example: if the selected schema L differs from its radar schema R, both go into
                // the base list and the selection moves to R for the session. If L already is R,
                // only one entry is added. The comparison also ensures Dictionary.Add never sees
                // the same ID twice in this branch.
                if (SchemaListObject.Instance.SelectedID != _radarschema.ID)
                {
                    _mainschema = SchemaListObject.Instance.SelectedSchema;
                    _baseschemalist.Add(_mainschema.ID, _mainschema);

                    DeviceList.SelectedID = _radarschema.ID;
                    SchemaListObject.Instance.SelectedSchema = _radarschema;

                    _baseschemalist.Add(_radarschema.ID, _radarschema);
                }
                else
                {
                    _mainschema = SchemaListObject.Instance.SelectedSchema;
                    _baseschemalist.Add(_mainschema.ID, _mainschema);                    
                }                
                break;

            // No schemas at all, so both dictionaries stay empty and the step list is built
            // without device schemas.
            case SetupAssistantModes.ProfileWithoutSchema:
                break;

            default:

                // Without a main overlay device only the selected schema is used. Otherwise the
                // main device's schema and each child device's schema are added, skipping devices
                // with no loaded schema. Dictionary.Add throws if an ID appears twice.
                if (DeviceList != null)
                {
                    StationDevice mainstationdevice = StationDeviceHelper.OverlayMainDevice(DeviceList.SelectedDevice, DeviceList);
                    if (mainstationdevice == null)
                    {
                        SchemaObject mainschema = SchemaListObject.Instance.SelectedSchema;
                        _baseschemalist.Add(mainschema.ID, mainschema);
                    }
                    else
                    {
                        if (SchemaListObject.Instance.SchemaObjects.ContainsKey(mainstationdevice.ID))
                        {
                            _baseschemalist.Add(mainstationdevice.ID, SchemaListObject.Instance.SchemaObjects[mainstationdevice.ID]);
                        }

                        foreach (StationDevice stationdevice in mainstationdevice.DeviceList.Devices)
                        {
                            if (SchemaListObject.Instance.SchemaObjects.ContainsKey(stationdevice.ID))
                            {
                                _baseschemalist.Add(stationdevice.ID, SchemaListObject.Instance.SchemaObjects[stationdevice.ID]);
                            }
                        }
                    }
                }
                break;
        }
        
        // The copies have to exist before the step list is constructed, because the list receives
        // _schemalist. UpdateProfile and InitQualityCheck read StepList, so they run only after it
        // is built.
        UpdateSchemas(true);
        _steplist = new SetupAssistantStepListObject(_schemalist, _baseschemalist, _mode);
        
        switch (_mode)
        {
            case SetupAssistantModes.Profile:
            case SetupAssistantModes.ProfileWithoutSchema:
            case SetupAssistantModes.ProfileConversionTable:

                UpdateProfile();
                break;

            case SetupAssistantModes.QualityCheck:

                InitQualityCheck();
                break;
        }

        // Registered only after the step list exists, because the handlers read StepList.
        // ViewDisappeared unregisters exactly these key and handler pairs.
        Mediator.Register(MediatorConstants.MEDIATOR_UPDATE_LISTS, UpdateLists);
        Mediator.Register(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_STEPCHANGED, OnStepChanged);
        Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, OpenMeasurementItem);
        Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_ANALOGCALCULATION, OpenAnalogCalculation);
        Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_ANALOGSETTINGS, OpenAnalogSettings);
        Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_SDI12SETTINGS, OpenSDI12Settings);
        Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_LOOKUPTABLE, OpenLookupTable);        
        Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_MESSAGECODE, OpenMessageCode);
        Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_APNSELECTION, OpenAPNSelection);
        Mediator.Register(MediatorConstants.MEDIATOR_STARTVALUESPOLLING, StartValuesPolling);
        Mediator.Register(MediatorConstants.MEDIATOR_STOPVALUESPOLLING, StopValuesPolling);        
    }    
    
    public override void ViewDisappeared()
    {
        // Restores the selection that Initialize moved to the radar schema. The device list is
        // reset only when it actually contains the main schema's ID.
        if (_mainschema != null)
        {
            switch (_mode)
            {
                case SetupAssistantModes.Profile:
                case SetupAssistantModes.QualityCheck:
                    
                    if (SchemaListObject.Instance.SelectedID != _mainschema.ID)
                    {
                        SchemaListObject.Instance.SelectedSchema = _mainschema;
                    }

                    if (DeviceList.SelectedID != _mainschema.ID && DeviceList.DeviceObjects.ContainsKey(_mainschema.ID))
                    {
                        DeviceList.SelectedID = _mainschema.ID;
                    }
                    break;
            }
        }

        base.ViewDisappeared();
        
        Mediator.Unregister(MediatorConstants.MEDIATOR_UPDATE_LISTS, UpdateLists);
        Mediator.Unregister(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_STEPCHANGED, OnStepChanged);
        Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, OpenMeasurementItem);
        Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_ANALOGCALCULATION, OpenAnalogCalculation);
        Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_ANALOGSETTINGS, OpenAnalogSettings);
        Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_SDI12SETTINGS, OpenSDI12Settings);
        Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_LOOKUPTABLE, OpenLookupTable);
        Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_MESSAGECODE, OpenMessageCode);
        Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_APNSELECTION, OpenAPNSelection);
        Mediator.Unregister(MediatorConstants.MEDIATOR_STARTVALUESPOLLING, StartValuesPolling);
        Mediator.Unregister(MediatorConstants.MEDIATOR_STOPVALUESPOLLING, StopValuesPolling);        
        
        // Disposed last, after the handlers that use the step list have been unregistered.
        _steplist.Dispose();
    }
    
    #endregion    
    
    #region Methods - Overrides

    /// <summary>
    /// Decides whether the overlay may close. In the profile modes, Profile.Close(false) decides.
    /// In QualityCheck, an active polling or spectrum-mode connection triggers a blocking
    /// three-button prompt. Yes starts the stop job with Back registered under the callback key and
    /// keeps the overlay open. No leaves without stopping. Cancel stays.
    /// </summary>
    internal override void Back(object args)
    {
        bool done = true;
        
        switch (_mode)
        {
            case SetupAssistantModes.Profile:
            case SetupAssistantModes.ProfileWithoutSchema:
            case SetupAssistantModes.ProfileConversionTable:

                done = Profile.Close(false);
                break;

            case SetupAssistantModes.QualityCheck:

                // Polling is checked first, so if both flags are set only the polling prompt
                // appears.
                if (Connection.ConnectionFlags.HasFlag(ConnectionFlags.Polling))
                {
                    switch (Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgConnectionFinishPolling"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")).Result)
                    {
                        case ConfirmThreeButtonsResponse.Yes:

                            // Back registers itself under the callback key passed to the stop job,
                            // and done is set to false so the overlay is not closed yet.
                            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, Back);
                            NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter { Job = CommunicationJobs.StopPolling, SpecialParam = CommunicationSpecialParam.None, Command = "", Callback = MediatorConstants.MEDIATOR_CALLBACK });
                            done = false;
                            break;

                        case ConfirmThreeButtonsResponse.No:

                            done = true;
                            break;

                        case ConfirmThreeButtonsResponse.Cancel:

                            done = false;
                            break;
                    }                 
                }
                else if (Connection.ConnectionFlags.HasFlag(ConnectionFlags.SpectrumMode))
                {
                    switch (Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgConnectionFinishSpectrumMode"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")).Result)
                    {
                        case ConfirmThreeButtonsResponse.Yes:

                            Mediator.Register(MediatorConstants.MEDIATOR_CALLBACK, Back);
                            NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter { Job = CommunicationJobs.StopSpectrumMode, SpecialParam = CommunicationSpecialParam.None, Command = "_ts", Callback = MediatorConstants.MEDIATOR_CALLBACK });
                            done = false;
                            break;

                        case ConfirmThreeButtonsResponse.No:

                            done = true;
                            break;

                        case ConfirmThreeButtonsResponse.Cancel:

                            done = false;
                            break;
                    }
                }
                break;
        }        
        
        // Closing still goes through Cancel, which can ask about unsaved step changes and abort
        // the close.
        if (done)
        {
            Cancel(OverlayConfirmModes.Back).Wait();
        }        
    }

    internal override async Task Confirm(object args)
    {
        // Arguments that are not an OverlayConfirmModes value are ignored.
        if (args is OverlayConfirmModes confirmmode)
        {
            await Cancel(confirmmode);
        }
    }
    
    #endregion    
    
    #region Methods - Commands & Events

    /// <summary>
    /// Each command getter here builds a new command instance on every read.
    /// </summary>
    public IMvxCommand NextStepCommand
    {
        get
        {
            return new MvxCommand(() => NextStep());
        }
    }
    private void NextStep()
    {
        StepList.Next();
    }

    public IMvxCommand BackStepCommand
    {
        get
        {
            return new MvxCommand(() => BackStep());
        }
    }
    private void BackStep()
    {
        StepList.Back();
    }

    /// <summary>
    /// Returns the step list's result. The profile commands fall back to NextStep when the jump
    /// does not happen.
    /// </summary>
    private bool SetStep(SetupAssistantSteps step)
    {
        return StepList.SetStep(step);
    }
    
    public IMvxAsyncCommand UploadParamCommand
    {
        get
        {
            return new MvxAsyncCommand(() => UploadParam());
        }
    }
    private async Task<bool> UploadParam()
    {
        // Read before anything else so the finally block can put both selections back to this ID,
        // whether the send succeeds, fails or throws.
        Guid selectedid = DeviceList.SelectedID;
        try
        {        
            // The order matters: the selected step's edits go into its working copy first, then
            // all working copies are copied into the base schemas that are sent.
            UpdateSchemaOfStep(StepList.SelectedStep);
            UpdateBaseSchemas();

            int ret = await CommunicationCommands.SendParamDevicesModified(NavigationService, true);
            // Either of these two codes counts as success. Any other code returns false and leaves
            // the working copies unchanged.
            if (ret == Commander.Core.Base.Helpers.Error.ErrorConstants.ERR_COMMUNICATION_COMPAREDEVICE || ret == Commander.Core.Base.Helpers.Error.ErrorConstants.ERR_OK)
            {
                // Refreshes the working copies in place from the base schemas, reloads the steps
                // and re-evaluates step visibility.
                UpdateSchemas(false);
                StepList.UpdateSteps();
                OnStepChanged(false);

                return true;
            }
        }
        finally
        {
            DeviceList.SelectedID = selectedid;
            SchemaListObject.Instance.SelectedID = selectedid;
        }

        return false;
    }    
    
    public IMvxAsyncCommand<byte> TestCommand
    {
        get
        {
            return new MvxAsyncCommand<byte>(async (byte param) => await Test(param));
        }
    }
    private async Task Test(byte attribute)
    {        
        SchemaItem schemaitem = null;
        
        // Everything works on the selected step's base schema. Without one, nothing is sent.
        SchemaObject schema = StepList.SelectedStep.BaseSchema;
        if (schema != null)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    
                    // For this device group only the two test attributes are accepted. The item is
                    // found by command, and the selection is switched to the schema before
                    // navigating.
                    if (attribute == SchemaItemHelper.LOGDATATEST_ATTRIBUTE || attribute == SchemaItemHelper.ALARMTEST_ATTRIBUTE)
                    {
                        schemaitem = SchemaHelper.ItemOfCommand(schema.MainMenu, attribute);

                        if (SchemaListObject.Instance.SelectedSchema.ID != schema.ID)
                        {
                            SchemaListObject.Instance.SelectedID = schema.ID;
                            DeviceList.SelectedID = schema.ID;
                        }
                    }
                    break;

                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                    
                    // For this device group the item is the row, in the column at the test index,
                    // whose RowIndex equals the attribute; the first match wins. The selection is
                    // not changed in this branch.
                    SchemaItem testtableiemschemaitem = SchemaHelper.ItemOfIndex(schema.MainMenu, SchemaItemHelper.MEAURIGNTABLE_TEST_INDEX);
                    if (testtableiemschemaitem != null && testtableiemschemaitem is SchemaColumnItem column)
                    {
                        foreach (SchemaItem itemschemaitem in column.SchemaItems)
                        {
                            if (itemschemaitem.RowIndex.Equals(attribute))
                            {
                                schemaitem = itemschemaitem;
                                break;
                            }
                        }
                    }
                    break;
            }
            
            // Other device types, or no matching item, leave schemaitem null and no command is
            // performed.
            if (schemaitem != null)
            {
                await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = schemaitem.Path });
            }
        }
    }
    
    public IMvxAsyncCommand<byte> AdjustCommand
    {
        get
        {
            return new MvxAsyncCommand<byte>(async (byte param) => await Adjust(param));
        }
    }    
    private async Task Adjust(byte attribute)
    {        
        SchemaItem schemaitem = null;
        
        SchemaObject baseschema = StepList.SelectedStep.BaseSchema;
        SchemaObject schema = StepList.SelectedStep.Schema;

        if (baseschema != null && schema != null)
        {        
            // Any pending change in the base schema, the working copy or the step list first needs
            // the user to confirm an upload. Declining or a failed upload ends the method before
            // any adjustment is sent.
            if (baseschema.Modified || schema.Modified || StepList.Modified)
            {
                if (!(await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgOverlayPerformUpload"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel"))))
                {
                    return;
                }

                if (!(await UploadParam()))
                {
                    return;
                }
            }
            
            // Finds the item the same way Test does, but with the adjustment attributes and the
            // adjustment table index.
            switch (baseschema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    
                    if (attribute == SchemaItemHelper.ANALOG_ADJUSTMENT_ATTRIBUTE || attribute == SchemaItemHelper.LEVEL_ADJUSTMENT_COMMAND)
                    {
                        schemaitem = SchemaHelper.ItemOfCommand(baseschema.MainMenu, attribute);

                        if (SchemaListObject.Instance.SelectedSchema.ID != baseschema.ID)
                        {
                            SchemaListObject.Instance.SelectedID = baseschema.ID;
                            DeviceList.SelectedID = baseschema.ID;
                        }
                    }
                    break;

                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:

                    SchemaItem measuringtableadjuschemaitem = SchemaHelper.ItemOfIndex(baseschema.MainMenu, SchemaItemHelper.MEAURIGNTABLE_ADJUST_INDEX);
                    if (measuringtableadjuschemaitem != null && measuringtableadjuschemaitem is SchemaColumnItem column)
                    {
                        foreach (SchemaItem itemschemaitem in column.SchemaItems)
                        {
                            if (itemschemaitem.RowIndex.Equals(attribute))
                            {
                                schemaitem = itemschemaitem;
                                break;
                            }
                        }
                    }
                    break;
            }

            if (schemaitem != null)
            {
                await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter>(new CommunicationParameter { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = schemaitem.Path });

                // After the command, the working copy is refilled from the base schema's
                // parameters and its values are refreshed. It is then passed to the first matching
                // aux step (analog) or level step. Modified is cleared only when such a step
                // exists, because the return leaves the method from inside the loop.
                SchemaHelper.CopySchemaParameter(schema, baseschema, false);
                schema.Parameter.UpdateValues(schema);

                switch (attribute)
                {                    
                    case SchemaItemHelper.ANALOG_ADJUSTMENT_ATTRIBUTE:

                        foreach (SetupAssistantStepBaseItem item in _steplist.Steps)
                        {            
                            if (item is SetupAssistantStepRadarAuxItem auxitem)
                            {                        
                                auxitem.UpdateParameter(schema, false);
                                StepList.Modified = false;                                
                                return;
                            }
                        }
                        break;

                    case SchemaItemHelper.LEVEL_ADJUSTMENT_COMMAND:
                    
                        foreach (SetupAssistantStepBaseItem item in _steplist.Steps)
                        {            
                            if (item is SetupAssistantStepRadarLevelItem levelitem)
                            {                        
                                levelitem.UpdateParameter(schema, false);
                                StepList.Modified = false;
                                return;
                            }
                        }
                        break;
                }
            }
        }
    }

    public IMvxAsyncCommand<string> PerformIndexCommand
    {
        get
        {
            return new MvxAsyncCommand<string>(async (string param) => await PerformIndex(param));
        }
    }    
    private async Task PerformIndex(string index)
    {
        SchemaObject baseschema = StepList.SelectedStep.BaseSchema;
        if (baseschema != null)
        {
            // The item found by its string index must be a command item; anything else does
            // nothing.
            SchemaItem schemaitem = SchemaHelper.ItemOfIndex(baseschema.MainMenu, index);
            if (schemaitem != null && schemaitem is SchemaItemCommand itemcommand)
            {                
                if (SchemaListObject.Instance.SelectedSchema.ID != baseschema.ID)
                {
                    SchemaListObject.Instance.SelectedID = baseschema.ID;
                    DeviceList.SelectedID = baseschema.ID;
                }

                // Before an external-protocol command, the step's protocol is marked as not coming
                // from the device. The matching protocol in the base schema is selected and its
                // ProtocolHex is cleared. After the command, the step therefore receives whatever
                // the command left in the base schema, which is empty if nothing was set.
                if (itemcommand.Command == SchemaItemHelper.DIGITALINP_ATTRIBUTE || itemcommand.Command == SchemaItemHelper.MODBUS_MASTER_ATTRIBUTE || itemcommand.Command == SchemaItemHelper.PROTOCOL_SCRIPT_ATTRIBUTE || itemcommand.Command == SchemaItemHelper.MODBUS_RTU_ATTRIBUTE || itemcommand.Command == SchemaItemHelper.MODBUS_TCP_ATTRIBUTE)
                {
                    SetupAssistantStepLoggerInputItem inputitem = StepList.SelectedStep as SetupAssistantStepLoggerInputItem;
                    if (inputitem != null && inputitem.InputSettings.SelectedExternalProtocol != null)
                    {
                        inputitem.InputSettings.SelectedExternalProtocol.ValuesFromDevice = false;
                        if (baseschema.Parameter.InputSettings.ExternalProtocolList.ContainsKey(inputitem.InputSettings.SelectedExternalProtocol.Index))
                        {
                            baseschema.Parameter.InputSettings.SelectedExternalProtocol = baseschema.Parameter.InputSettings.ExternalProtocolList[inputitem.InputSettings.SelectedExternalProtocol.Index];
                            baseschema.Parameter.InputSettings.SelectedExternalProtocol.ProtocolHex = "";
                        }
                    }
                }

                // The navigation returns a ValueReference<bool>. Follow-up work runs only when its
                // Value is true.
                if ((await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter { Job = CommunicationJobs.PerformCommand, SpecialParam = CommunicationSpecialParam.None, Command = (schemaitem as SchemaItemCommand).Path })).Value)
                {
                    switch (itemcommand.Command)
                    {
                        case SchemaItemHelper.BUTTON_ATTRIBUTE:
                        case SchemaItemHelper.DISPLAY_ATTRIBUTE:

                            // The working copy is reloaded from the base schema and pushed into
                            // the selected step. All bindings are then refreshed and the step list
                            // is marked unmodified.
                            UpdateSchema(baseschema);

                            if (_schemalist.ContainsKey(baseschema.ID))
                            {        
                                StepList.SelectedStep.UpdateParameter(_schemalist[baseschema.ID], false);
                            }

                            await StepList.SelectedStep.RaiseAllPropertiesChanged();                            
                            StepList.Modified = false;
                            break;

                        case SchemaItemHelper.DIGITALINP_ATTRIBUTE:
                        case SchemaItemHelper.MODBUS_MASTER_ATTRIBUTE:
                        case SchemaItemHelper.PROTOCOL_SCRIPT_ATTRIBUTE:
                        case SchemaItemHelper.MODBUS_RTU_ATTRIBUTE:
                        case SchemaItemHelper.MODBUS_TCP_ATTRIBUTE:

                            // Only ProtocolHex and ValueLines are copied back into the step's
                            // selected protocol, and only when both sides have a selected
                            // protocol.
                            if (baseschema.Parameter.InputSettings.SelectedExternalProtocol != null)
                            {
                                SetupAssistantStepLoggerInputItem inputitem = StepList.SelectedStep as SetupAssistantStepLoggerInputItem;
                                if (inputitem != null && inputitem.InputSettings.SelectedExternalProtocol != null)
                                {
                                    inputitem.InputSettings.SelectedExternalProtocol.ProtocolHex = baseschema.Parameter.InputSettings.SelectedExternalProtocol.ProtocolHex;
                                    inputitem.InputSettings.SelectedExternalProtocol.ValueLines = baseschema.Parameter.InputSettings.SelectedExternalProtocol.ValueLines;
                                }
                            }
                            break;
                    }
                }
            }
        }
    }

    public IMvxCommand ProfileNewCommand
    {
        get
        {
            return new MvxCommand(() => ProfileNew());
        }
    }
    private void ProfileNew()
    {
        // Close(true) gates the whole action. If it returns false, the profile and the step stay
        // as they are.
        if (Profile.Close(true))
        {
            UpdateProfile();
            // One session value selects MouseMove lines and the other selects Division. Any other
            // session keeps the current lines mode.
            switch (Config.ProgramSession)
            {
                case Melvato.Core.Common.Helpers.Program.ProgramSession.RQCommanderOverlay:
                    Profile.DischargeLinesMode = DischargeLinesModes.MouseMove;
                    break;

                case Melvato.Core.Common.Helpers.Program.ProgramSession.SQCommander:
                    Profile.DischargeLinesMode = DischargeLinesModes.Division;
                    break;
            }

            // UpdateProfile has just disabled Next if the reset profile has type None. The type is
            // set to None, the profile is put into selection mode, and Next is enabled again so
            // that NextStep can move on.
            ProfileType = ProfileModes.None;
            ProfileSelect = true;
            Profile.Modified = false;

            StepList.NextIsEnabled = true;            
            NextStep();
        }
    }

    public IMvxCommand ProfileOpenCommand
    {
        get
        {
            return new MvxCommand(() => ProfileOpen());
        }
    }
    private void ProfileOpen()
    {
        if (Profile.Close(true))
        {
            Profile.OpenFile();
            ProfileSelect = false;
            UpdateProfile();

            // After opening a file, the assistant jumps straight to the overview step. If the step
            // list contains no such step, it just advances by one.
            if (!SetStep(SetupAssistantSteps.ProfileOverview))
            {
                NextStep();
            }
        }
    }

    public IMvxAsyncCommand ProfileImportCommand
    {
        get
        {
            return new MvxAsyncCommand(() => ProfileImport());
        }
    }
    private async Task ProfileImport()
    {
        if (Profile.Close(true))
        {                
            // Nothing changes unless the import reports success. In that case the assistant jumps
            // to the discharge table step, or advances one step when that step is missing.
            if (await Profile.ImportProfile(NavigationService))
            {                
                // Imported profiles always use MouseMove, independent of the session.
                Profile.DischargeLinesMode = DischargeLinesModes.MouseMove;
                ProfileSelect = false;
                UpdateProfile();

                if (!SetStep(SetupAssistantSteps.ProfileDischargeTable))
                {
                    NextStep();
                }
            }
        }
    }    

    public IMvxCommand<ProfileModes> ProfileTypeCommand
    {
        get
        {
            return new MvxCommand<ProfileModes>((ProfileModes param) => ProfileSelectType(param));
        }
    }
    private void ProfileSelectType(ProfileModes type)
    {
        // The setter pushes the chosen type into all profile steps before the lines mode is
        // adjusted below.
        ProfileType = type;

        // Points depend on a session option. Shape and Form always use MouseMove, and
        // AreaRed keeps the current mode.
        switch (_profiletype)
        {
            case ProfileModes.Points:
                
                // The session option overrides the session-based choice and forces MouseMove for
                // Points.
                if (ConfigSession.OverlayProfileMouseMoveOnly)
                {
                    Profile.DischargeLinesMode = DischargeLinesModes.MouseMove;
                }
                else
                {
                    switch (Config.ProgramSession)
                    {
                        case Melvato.Core.Common.Helpers.Program.ProgramSession.RQCommanderOverlay:
                            Profile.DischargeLinesMode = DischargeLinesModes.MouseMove;
                            break;

                        case Melvato.Core.Common.Helpers.Program.ProgramSession.SQCommander:
                            Profile.DischargeLinesMode = DischargeLinesModes.Division;
                            break;
                    }
                }
                break;

            case ProfileModes.Shape:
                
                Profile.DischargeLinesMode = DischargeLinesModes.MouseMove;
                break;

            case ProfileModes.Form:
                
                Profile.DischargeLinesMode = DischargeLinesModes.MouseMove;
                break;

            case ProfileModes.AreaRed:

                break;

            default:

                // None and any other unlisted type return here, so the profile state, the Next
                // button and the current step stay unchanged.
                return;
        }
        
        // Reached for Points, Shape, Form and AreaRed: the profile is marked unmodified, Next is
        // enabled, selection mode ends and the assistant advances.
        Profile.Modified = false;
        StepList.NextIsEnabled = true;
        ProfileSelect = false;
        NextStep();
    }
    
    public IMvxCommand ProfileSaveCommand
    {
        get
        {
            return new MvxCommand(() => ProfileSave());
        }
    }
    private void ProfileSave()
    {
        Profile.SaveFile();
    }

    public IMvxAsyncCommand ProfileUploadCommand
    {
        get
        {
            return new MvxAsyncCommand(() => ProfileUpload());
        }
    }
    private async Task ProfileUpload()
    {
        SchemaObject baseschema = StepList.SelectedStep.BaseSchema;
        if (baseschema != null)
        {
            // A radar device with its own discharge table takes precedence. Otherwise the overlay
            // needs both a discharge table and a passing conversion-table check before anything is
            // sent.
            if (DeviceHelper.RadarDeviceHasDischargeTable(baseschema.DeviceTypeID, baseschema.ConfigID))
            {
                if ((await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter { Job = CommunicationJobs.SendDischargeTableWithAdopt, SpecialParam = CommunicationSpecialParam.None, Command = "" })).Value)
                {
                    // After a successful send, the table items are rebuilt and the working copy is
                    // reloaded from the base schema.
                    baseschema.Parameter.RadarDischargeTableList.UpdateTableItems(baseschema);
                    UpdateSchema(baseschema);
                }
            }
            else if (DeviceHelper.DeviceOverlayHasDischargeTable(baseschema.DeviceTypeID, baseschema.ConfigID, baseschema.OverlayNumber) && DischargeHelper.CheckDischargeTableToConversionTable(baseschema))
            {
                if ((await NavigationService.Navigate<CommunicationSchemaViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter { Job = CommunicationJobs.SendDischargeTableToConversionTable, SpecialParam = CommunicationSpecialParam.None, Command = "" })).Value )
                {
                    // In the conversion-table path the radar discharge table list may be absent,
                    // so it is refreshed only when present.
                    if (baseschema.Parameter.RadarDischargeTableList != null)
                    {
                        baseschema.Parameter.RadarDischargeTableList.UpdateTableItems(baseschema);
                    }
                    UpdateSchema(baseschema);
                }
            }
        }
    }    

    public IMvxAsyncCommand ProfileAdoptCommand
    {
        get
        {
            return new MvxAsyncCommand(() => ProfileAdopt());
        }
    }
    private async Task ProfileAdopt()
    {
        SchemaObject baseschema = StepList.SelectedStep.BaseSchema;
        if (baseschema != null)
        {
            // Same two device paths as ProfileUpload, but the adoption happens locally without any
            // device communication.
            if (DeviceHelper.RadarDeviceHasDischargeTable(baseschema.DeviceTypeID, baseschema.ConfigID))
            {
                await DischargeHelper.AdoptDischargeTable(baseschema, Profile);

                baseschema.Parameter.RadarDischargeTableList.UpdateTableItems(baseschema);
                UpdateSchema(baseschema);
            }
            else if (DeviceHelper.DeviceOverlayHasDischargeTable(baseschema.DeviceTypeID, baseschema.ConfigID, baseschema.OverlayNumber) && DischargeHelper.AdoptDischargeTableToConversionTable(baseschema, Profile) == 0)
            {
                // Reached only when the overlay check passed and
                // AdoptDischargeTableToConversionTable, which runs as part of the condition,
                // returned 0. Any other return value skips the refresh.
                if (baseschema.Parameter.RadarDischargeTableList != null)
                {
                    baseschema.Parameter.RadarDischargeTableList.UpdateTableItems(baseschema);
                }
                UpdateSchema(baseschema);
            }
        }
    }

    public IMvxAsyncCommand ProfileZeroPointCommand
    {
        get
        {
            return new MvxAsyncCommand(() => ProfileZeroPoint());
        }
    }
    private async Task ProfileZeroPoint()
    {
        // Opens the zero-point dialog on the same shared profile instance.
        await NavigationService.Navigate<ProfileZeroPointViewModel, ProfileModel>(Profile);
    }
    
    private async void OpenMeasurementItem(object args)
    {
        // Args that are not MeasurementItemNestedParameters, or that carry no schema, are ignored.
        // Being async void, the handler is not awaited by whoever raised the mediator message.
        MeasurementItemNestedParameters parameters = args as MeasurementItemNestedParameters;
        if (parameters != null)
        {
            if (parameters.Schema != null)
            {
                // Each sensor type maps to its own add dialog. SBP and MIO share one, RECYC and
                // RECYCM share the function dialog, and any unlisted type opens nothing.
                switch (parameters.Type)
                {
                    case MeasurementTableParameterSensorTypes.SBP:
                    case MeasurementTableParameterSensorTypes.MIO:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddMelvatoViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.AIN:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddAnalogViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.WIND:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddWindViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.SDI12:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddSDI12ViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.COUNT:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddCounterViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.SYS:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddSystemViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.RECYC:
                    case MeasurementTableParameterSensorTypes.RECYCM:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddFunctionViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.EXT:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddEXTViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;

                    case MeasurementTableParameterSensorTypes.GPS:

                        await NavigationService.Navigate<OverlaySetupLoggerMeasurementAddGPSViewModel, MeasurementAddNestedParameters>(new MeasurementAddNestedParameters { Schema = parameters.Schema, MeasurementTableItem = parameters.Item });
                        break;
                }
            }
        }
    }

    private async void OpenAnalogCalculation(object args)
    {
        MeasurementAnalogCalculationNestedParameter parameter = args as MeasurementAnalogCalculationNestedParameter;
        if (parameter != null)
        {
            try
            {
                // PopupMode stays set while the dialog is open and is cleared in finally, even if
                // navigation throws.
                ConfigSession.PopupMode = true;
                MeasurementAnalogCalculationNestedParameter analogcalculationnestedparameter = parameter;
                SensorDatabaseCalculationObject calculation_ = await NavigationService.Navigate<OverlayDialogInputCalculationViewModel, SensorDatabaseBaseInputObject, SensorDatabaseCalculationObject>(parameter.InputItem);
                // The dialog result is stored on the same parameter object the sender passed in.
                // Because the handler is async void, this write can happen after the mediator call
                // has already returned.
                analogcalculationnestedparameter.Calculation = calculation_;
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }            
        }
    }

    private async void OpenAnalogSettings(object args)
    {
        MeasurementNestedParameters parameters = args as MeasurementNestedParameters;
        if (parameters != null)
        {
            try
            {
                // Same PopupMode bracket as the other dialogs. The dialog's boolean result is not
                // used here.
                ConfigSession.PopupMode = true;
                await NavigationService.Navigate<OverlayDialogAnalogSettingsViewModel, MeasurementNestedParameters, ValueReference<bool>>(parameters);
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }
    }

    private async void OpenSDI12Settings(object args)
    {        
        MeasurementNestedParameters parameters = args as MeasurementNestedParameters;
        if (parameters != null)
        {
            try
            {
                // Same PopupMode bracket. The dialog's boolean result is ignored.
                ConfigSession.PopupMode = true;
                await NavigationService.Navigate<OverlayDialogSDI12SettingsViewModel, MeasurementNestedParameters, ValueReference<bool>>(parameters);
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }            
        }
    }

    private async void OpenLookupTable(object args)
    {
        LookupTableNestedParameters parameters = args as LookupTableNestedParameters;
        if (parameters != null)
        {                    
            try
            {
                // Same PopupMode bracket around the lookup table dialog. Its boolean result is
                // ignored.
                ConfigSession.PopupMode = true;
                await NavigationService.Navigate<OverlayDialogLookupTableViewModel, LookupTableNestedParameters, ValueReference<bool>>(parameters);
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }            
        }
    }
    
    private async void OpenMessageCode(object args)
    {
        // Works only while a messages step is selected and the args are
        // MessagesCodeNestedParameters. Otherwise the handler does nothing and never touches
        // PopupMode.
        if (_steplist.SelectedStep != null)
        {
            SetupAssistantStepBaseItem step = _steplist.SelectedStep;
            if (step is SetupAssistantStepLoggerMessagesItem messagesitemstep)
            {
                MessagesCodeNestedParameters parameters = args as MessagesCodeNestedParameters;
                if (parameters != null)
                {
                    try
                    {                
                        ConfigSession.PopupMode = true;
                        
                        string code = await NavigationService.Navigate<OverlayDialogMessageCodeViewModel, SchemaObject, string>(parameters.Schema);
                        // A null or empty code from the dialog leaves the text and the selection
                        // unchanged.
                        if (!string.IsNullOrEmpty(code))
                        {                    
                            string text;
                            string textselected;
                            int selectionstart;
                            int selectionlength;

                            // The stored subject or content is converted before splicing, and the
                            // result is converted back before it is stored. The splice therefore
                            // works on the converted form.
                            EscapeItemStringValueConverter escapeitemconverter = new EscapeItemStringValueConverter();

                            switch (parameters.Code)
                            {
                                case MessagesCodeTypes.Subject:
                                    
                                    text = (string)escapeitemconverter.Convert(parameters.MessagesTableItem.Subject, null, null, null);
                                    textselected = messagesitemstep.SubjectSelectedText;
                                    selectionstart = messagesitemstep.SubjectSelectionStart;
                                    selectionlength = messagesitemstep.SubjectSelectionLength;
                                    break;

                                case MessagesCodeTypes.Content:

                                    text = (string)escapeitemconverter.Convert(parameters.MessagesTableItem.Content, null, null, null);
                                    textselected = messagesitemstep.ContentSelectedText;
                                    selectionstart = messagesitemstep.ContentSelectionStart;
                                    selectionlength = messagesitemstep.ContentSelectionLength;
                                    break;

                                default:
                                    return;
                            }

                            // The code replaces the selected range. Example: text "abcdef",
                            // selectionstart 2 and selectionlength 2 give "ab" + code + "ef".
                            // Substring and Remove throw if the range goes past the text.
                            string newtext = text.Substring(0, selectionstart);
                            newtext += code;
                            newtext += text.Remove(0, selectionstart + selectionlength);
                            
                            // The text is written only when the step's remembered selected text
                            // still matches the range. In the example above, that range is "cd".
                            if (textselected.Equals(text.Substring(selectionstart, selectionlength)))
                            {
                                switch (parameters.Code)
                                {
                                    case MessagesCodeTypes.Subject:
                                        
                                        parameters.MessagesTableItem.Subject = (string)escapeitemconverter.ConvertBack(newtext, null, null, null);                            

                                        // The selection moves to cover the inserted code: it
                                        // starts at the same place and has the code's length.
                                        messagesitemstep.SubjectSelectionStart = selectionstart;
                                        messagesitemstep.SubjectSelectionLength = code.Length;

                                        break;

                                    case MessagesCodeTypes.Content:

                                        parameters.MessagesTableItem.Content = (string)escapeitemconverter.ConvertBack(newtext, null, null, null);

                                        messagesitemstep.ContentSelectionStart = selectionstart;
                                        messagesitemstep.ContentSelectionLength = code.Length;
                                        break;

                                    default:
                                        return;
                                }                        
                            }
                        }
                    }
                    finally
                    {
                        ConfigSession.PopupMode = false;
                    }
                }
            }
        }        
    }

    public IMvxCommand<InputSettingsExternalProtocolNestedParameters> ExternalProtocolClipboardCommand
    {
        get
        {
            return new MvxCommand<InputSettingsExternalProtocolNestedParameters>((InputSettingsExternalProtocolNestedParameters param) => ExternalProtocolClipboard(param));
        }
    }
    private void ExternalProtocolClipboard(InputSettingsExternalProtocolNestedParameters param)
    {
        // Works only while a logger input step is selected. That step must have a selected
        // external protocol, because it is dereferenced without a check.
        SetupAssistantStepLoggerInputItem inputitemstep = StepList.SelectedStep as SetupAssistantStepLoggerInputItem;
        if (inputitemstep != null)
        {
            inputitemstep.InputSettings.SelectedExternalProtocol.ClipboardCommand(param);
        }
    }

    public IMvxCommand<InputSettingsExternalProtocolNestedParameters> ExternalProtocolInsertControlCharacterCommand
    {
        get
        {
            return new MvxCommand<InputSettingsExternalProtocolNestedParameters>((InputSettingsExternalProtocolNestedParameters param) => ExternalProtocolInsertControlCharacter(param));
        }
    }
    private void ExternalProtocolInsertControlCharacter(InputSettingsExternalProtocolNestedParameters param)
    {
        // Same precondition as the clipboard command: an input step with a selected external
        // protocol.
        SetupAssistantStepLoggerInputItem inputitemstep = StepList.SelectedStep as SetupAssistantStepLoggerInputItem;
        if (inputitemstep != null)
        {
            inputitemstep.InputSettings.SelectedExternalProtocol.InsertControlCharacter(param);
        }
    }

    public IMvxCommand<InputSettingsExternalProtocolNestedParameters> ExternalProtocolInsertWildcardCommand
    {
        get
        {
            return new MvxCommand<InputSettingsExternalProtocolNestedParameters>((InputSettingsExternalProtocolNestedParameters param) => ExternalProtocolInsertWildcard(param));
        }
    }
    private void ExternalProtocolInsertWildcard(InputSettingsExternalProtocolNestedParameters param)
    {
        // Same precondition: an input step with a selected external protocol.
        SetupAssistantStepLoggerInputItem inputitemstep = StepList.SelectedStep as SetupAssistantStepLoggerInputItem;
        if (inputitemstep != null)
        {
            inputitemstep.InputSettings.SelectedExternalProtocol.InsertWildcard(param);
        }
    }
    
    private async void OpenAPNSelection(object args)
    {
        APNSelectionNestedParameters parameters = args as APNSelectionNestedParameters;
        if (parameters != null)
        {
            try
            {
                ConfigSession.PopupMode = true;
                // A separate schema with the same four identifiers is loaded and filled with the
                // passed schema's parameters. The dialog therefore edits this copy, not
                // parameters.Schema.
                SchemaObject schema = new SchemaObject() { SystemID = parameters.Schema.SystemID, DeviceTypeID = parameters.Schema.DeviceTypeID, SetupID = parameters.Schema.SetupID, ConfigID = parameters.Schema.ConfigID };
                schema.LoadSchemaFile();

                SchemaHelper.CopySchemaParameter(schema, parameters.Schema, false);
                if ((await NavigationService.Navigate<OverlayDialogModemAPNViewModel, SchemaObject, ValueReference<bool>>(schema)).Value)
                {
                    // Only after the dialog confirms are the address, username and password copied
                    // into the modem settings, each only if its item exists in the copy.
                    SchemaItem configapnaddress = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemHelper.CONFIG_APNADDRESS_ATTRIBUTE);
                    if (configapnaddress != null)
                    {
                        parameters.ModemSettings.ConfigAPNAddress = configapnaddress.Value;
                    }

                    SchemaItem configapnusername = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemHelper.CONFIG_APNUSERNAME_ATTRIBUTE);
                    if (configapnusername != null)
                    {
                        parameters.ModemSettings.ConfigAPNUsername = configapnusername.Value;
                    }

                    SchemaItem configapnpassword = SchemaHelper.ItemOfAttribute(schema.MainMenu, SchemaItemHelper.CONFIG_APNPASSWORD_ATTRIBUTE);
                    if (configapnpassword != null)
                    {
                        parameters.ModemSettings.ConfigAPNPassword = configapnpassword.Value;
                    }
                }
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }
    }

    private async void StartValuesPolling(object args)
    {
        // Args that are not a SchemaObject are ignored. The stop handler below ignores its args
        // entirely.
        SchemaObject schema = (args as SchemaObject);
        if (schema != null)
        {
            await CommunicationCommands.StartValuesPolling(NavigationService, schema, true, false);                
        }
    }

    private async void StopValuesPolling(object args)
    {
        await CommunicationCommands.StopValuesPolling(NavigationService);
    }
    
    #endregion    
    
    #region Methods
    
    private void UpdateSchemas(bool create)
    {        
        // With create true, every working copy is rebuilt from scratch. With false, each existing
        // copy is refreshed in place through UpdateSchema.
        if (create)
        {
            _schemalist.Clear();
            foreach (SchemaObject schema in _baseschemalist.Values)
            {
                string schemafilename = SchemaHelper.CreateSchemaFileName(schema);
                // The base schema's file is written first if it is missing, so the load below has
                // a file to read.
                if (!FileHelper.FileExists(schemafilename))
                {
                    schema.SaveSchemaFile();
                }

                SchemaObject schemanew = new SchemaObject();
                schemanew.LoadSchemaFile(schemafilename);

                // Base schemas without a MainMenu get no working copy, and later lookups skip them
                // through ContainsKey.
                if (schema.MainMenu != null)
                {                            
                    schemanew.SoftwareVersionID = schema.SoftwareVersionID;
                    schemanew.HardwareVersionID = schema.HardwareVersionID;
                    schemanew.OverlayNumber = schema.OverlayNumber;

                    // Version IDs and the overlay number come from the base schema. The parameter
                    // copy receives the base schema's Modified flag, and items are updated before
                    // values.
                    SchemaHelper.CopySchemaParameter(schemanew, schema, schema.Modified);
                    schemanew.Parameter.UpdateItems(schemanew);
                    schemanew.Parameter.UpdateValues(schemanew);

                    // The copy takes its base schema's ID, so it is stored and later matched under
                    // the same key as the base.
                    schemanew.ID = schema.ID;
                    _schemalist.Add(schemanew.ID, schemanew);
                }
            }
        }
        else
        {    
            foreach (SchemaObject schema in _baseschemalist.Values)
            {
                UpdateSchema(schema);
            }
        }
    }

    private void UpdateSchema(SchemaObject baseschema)
    {
        // Refreshes an existing working copy in place; the object itself is kept. A base schema
        // that has no copy is skipped.
        if (_schemalist.ContainsKey(baseschema.ID))
        {
            SchemaObject schema = _schemalist[baseschema.ID];
            
            string schemafilename = SchemaHelper.CreateSchemaFileName(baseschema);
            if (!FileHelper.FileExists(schemafilename))
            {
                baseschema.SaveSchemaFile();
            }

            schema.LoadSchemaFile(schemafilename);

            schema.SoftwareVersionID = baseschema.SoftwareVersionID;
            schema.HardwareVersionID = baseschema.HardwareVersionID;
            schema.OverlayNumber = baseschema.OverlayNumber;

            // Unlike the initial build, this refresh passes false to the parameter copy and
            // updates only the values, not the items.
            SchemaHelper.CopySchemaParameter(schema, baseschema, false);
            schema.Parameter.UpdateValues(schema);
        }
    }

    private void UpdateSchemaOfStep(SetupAssistantStepBaseItem step)
    {
        // Writes the step's state into the working copy that matches its base schema. Keys are
        // unique, so at most one entry matches. The step and its BaseSchema must not be null.
        foreach (Guid id in _baseschemalist.Keys)
        {
            if (_schemalist.ContainsKey(id) && step.BaseSchema.ID.Equals(id))
            {
                step.UpdateSchema(_schemalist[id]);
            }
        }
    }

    private void UpdateBaseSchemas()
    {
        foreach (Guid id in _baseschemalist.Keys)
        {
            if (_schemalist.ContainsKey(id))
            {
                // The first argument receives the parameters, so here the base schema takes them
                // from its working copy. The values are then refreshed on the base schema.
                SchemaHelper.CopySchemaParameter(_baseschemalist[id], _schemalist[id], true);
                _baseschemalist[id].Parameter.UpdateValues(_baseschemalist[id]);
            }
        }
    }

    private void UpdateProfile()
    {
        // Derives the profile mode from the profile's item type. Point gives Points, the geometric
        // shapes give Shape, and the Form types give Form.
        switch (Profile.ItemType)
        {
            case ProfileItemTypes.Point:
                    
                ProfileType = ProfileModes.Points;
                break;

            case ProfileItemTypes.Circle:
            case ProfileItemTypes.CircleSegment:
            case ProfileItemTypes.Rectangle:
            case ProfileItemTypes.Trapeze:
                    
                ProfileType = ProfileModes.Shape;
                break;

            case ProfileItemTypes.FormCircle:
            case ProfileItemTypes.FormOvoid:
            case ProfileItemTypes.FormOvoidLinzer:
            case ProfileItemTypes.FormArch:
            case ProfileItemTypes.FormHorseshoe:
            case ProfileItemTypes.FormEllipse:

                ProfileType = ProfileModes.Form;
                break;

            default:

                // For other item types the mode is AreaRed only when the first discharge item is
                // AreaRed. An empty discharge list gives None.
                if (Profile.DischargeList.DischargeItems.Count > 0)
                {
                    if (Profile.DischargeList.DischargeItems.First().ItemType == DischargeItemTypes.AreaRed)
                    {
                        ProfileType = ProfileModes.AreaRed;
                    }
                    else
                    {
                        ProfileType = ProfileModes.None;
                    }                    
                }
                else
                {
                    ProfileType = ProfileModes.None;
                }
                break;
        }

        // Next is enabled for the four concrete modes and disabled for None.
        switch (_profiletype)
        {
            case ProfileModes.Points:
            case ProfileModes.Shape:
            case ProfileModes.Form:
            case ProfileModes.AreaRed:

                StepList.NextIsEnabled = true;
                break;

            default:

                StepList.NextIsEnabled = false;
                break;
        }

        if (StepList.ContainsStep(SetupAssistantSteps.ProfileRoughness))
        {
            // The roughness step is marked Advanced exactly when the profile already has roughness
            // items, and only if the step list contains that step.
            StepList.Step(SetupAssistantSteps.ProfileRoughness).Advanced = Profile.RoughnessList.RoughnessItems.Count > 0;
        }

        // Without a radar schema, overlay numbers 2 and 3 restrict handling to Level and any other
        // number allows All. With no selected device, HandlingTypes is left unchanged. With a
        // radar schema, it is always All.
        if (_radarschema == null)
        {
            if (DeviceList.SelectedDevice != null)
            {
                switch (DeviceList.SelectedDevice.OverlayNumber)
                {
                    case 2:
                    case 3:

                        Profile.HandlingTypes = ProfileHandlingTypes.Level;
                        break;

                    default:

                        Profile.HandlingTypes = ProfileHandlingTypes.All;
                        break;
                }
            }
        }
        else
        {
            Profile.HandlingTypes = ProfileHandlingTypes.All;
        }
    }

    private void InitQualityCheck()
    {
        // Refreshes the plots and line series of the selected step's base schema. The casts throw
        // InvalidCastException if DataPlot is not a DataPlotModel.
        SchemaObject baseschema = StepList.SelectedStep.BaseSchema;
        if (baseschema != null)
        {
            ((DataPlotModel)baseschema.MeasurementList.DataPlot).UpdatePlots();
            ((DataPlotModel)baseschema.MeasurementList.DataPlot).UpdateLineSeries();
        }        
    }

    private async Task Cancel(OverlayConfirmModes confirmmode)
    {
        bool updateschema = false;

        // Home and Back ask about unsaved step changes only when the step list is modified.
        // Confirm always writes the changes back without asking.
        switch (confirmmode)
        {
            case OverlayConfirmModes.Home:
            case OverlayConfirmModes.Back:

                if (StepList.Modified)
                {
                    // Yes writes the changes back and No discards them. Cancel, or any other
                    // answer, returns without navigating, so the overlay stays open.
                    switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgOverlayAcceptChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                    {
                        case ConfirmThreeButtonsResponse.Yes:

                            updateschema = true;
                            break;

                        case ConfirmThreeButtonsResponse.No:

                            break;

                        default:

                            return;
                    }
                }

                break;

            case OverlayConfirmModes.Confirm:

                updateschema = true;
                break;
        }

        // Writing back follows the same order as UploadParam: first the selected step into its
        // copy, then all copies into the base schemas.
        if (updateschema)
        {
            UpdateSchemaOfStep(StepList.SelectedStep);
            UpdateBaseSchemas();
        }

        // Home goes through the base class. Every other mode blocks on navigating to the overlay's
        // stored back target.
        if (confirmmode == OverlayConfirmModes.Home)
        {
            Home(confirmmode);
        }
        else
        {
            NavigationService.Navigate(OverlayObject.BackViewModel).Wait();
        }
    }
    
    private void OnStepChanged(object args)
    {
        // Notifies each step that its visibility may have changed. If the selected step is no
        // longer visible, the step list moves to the next step.
        foreach (SetupAssistantStepBaseItem step in StepList.Steps)
        {
            step.RaisePropertyChanged(() => step.IsVisible);
        }

        if (StepList.SelectedStep != null)
        {
            if (!StepList.SelectedStep.IsVisible)
            {
                StepList.Next();
            }
        }
    }

    private void UpdateLists(object args)
    {
        // Passes the list-update message on to every step.
        foreach (SetupAssistantStepBaseItem item in _steplist.Steps)
        {
            item.UpdateLists();
        }
    }
    

    #endregion    
}
