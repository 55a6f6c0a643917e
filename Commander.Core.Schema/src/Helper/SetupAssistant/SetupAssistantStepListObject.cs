/*
 * Builds an ordered list of setup assistant steps over one or more schema objects and drives
 * navigation between them. The constructor picks the steps from the device type, the assistant
 * mode, the overlay number and feature flags in the schema parameters, selects a starting step,
 * and registers two mediator handlers that Dispose removes again. Every move goes through SetStep,
 * which asks the current step whether it may leave, lets it update its schema, selects the target,
 * loads the target's parameters and broadcasts a step-changed message. Modified is a latched flag
 * fed by the schemas, the steps and child-object events; UpdateSteps reloads the steps from the
 * schema dictionary and clears it.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.LookupTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.ModemSettings;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Helper.SetupAssistant.Objects;
using Commander.Core.Schema.Helper.SetupAssistant.StepItems;
using Commander.Core.Schema.Models;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Commander.Core.Schema.Helper.SetupAssistant
{
    public class SetupAssistantStepListObject : MvxNotifyPropertyChanged, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Steps in display order; AddStep sets each item's Index to its position here, and
        /// SetStep's forward guard compares that Index with SelectedIndex.
        /// </summary>
        private readonly ObservableCollection<SetupAssistantStepBaseItem> _stepitems;
        /// <summary>
        /// Schemas supplied by the caller, held by reference; AddSteps passes its values as the
        /// first schema argument of each step, and UpdateSteps matches steps against its keys.
        /// </summary>
        private readonly Dictionary<Guid, SchemaObject> _schemalist;
        /// <summary>
        /// Companion dictionary keyed the same way as _schemalist; AddSteps passes its values as
        /// the second schema argument of each step.
        /// </summary>
        private readonly Dictionary<Guid, SchemaObject> _baseschemalist;

        /// <summary>
        /// Fixed at construction; it decides which steps AddSteps creates and which step the
        /// constructor selects first.
        /// </summary>
        private readonly SetupAssistantModes _mode;

        /// <summary>
        /// -1 means no step is selected; the SelectedStep getter returns null for it or for any
        /// index outside the list.
        /// </summary>
        private int _selectedindex = -1;
        /// <summary>
        /// When false, SetStep refuses moves to a step with a higher Index, while moves back or to
        /// the same step still go through.
        /// </summary>
        private bool _nextisenabled = true;
        /// <summary>
        /// Latched flag: once set, the Modified getter stops scanning the steps until something
        /// assigns false.
        /// </summary>
        private bool _modified = false;

        #endregion Private Fields

        #region Public Properties

        public ObservableCollection<SetupAssistantStepBaseItem> Steps => _stepitems;

        /// <summary>
        /// Assigning the current value does nothing, so UpdateSelected and the notifications below
        /// only run on a real change.
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedindex;
            set
            {
                if (_selectedindex != value)
                {
                    _selectedindex = value;

                    // The step Selected flags must be refreshed before the notifications fire, so
                    // views bound to a step's Selected state see the new value.
                    UpdateSelected();

                    // Every property derived from the index is re-raised here, because none of
                    // them has a backing field of its own that could raise its own change.
                    RaisePropertyChanged(() => SelectedIndex);
                    RaisePropertyChanged(() => SelectedStep);
                    RaisePropertyChanged(() => ChangeStep);
                    RaisePropertyChanged(() => IsNext);
                    RaisePropertyChanged(() => IsBack);
                    RaisePropertyChanged(() => IsLast);
                }
            }
        }

        /// <summary>
        /// Reads and writes the selection by item instead of index; assigning bypasses SetStep, so
        /// no BeforeStepChange check or schema transfer happens.
        /// </summary>
        public SetupAssistantStepBaseItem SelectedStep
        {
            get
            {
                // Covers both the -1 start value and an index beyond the end, for example index 5
                // on a list of 5 steps.
                if (_selectedindex < 0 || _selectedindex > _stepitems.Count - 1)
                    return null;

                return _stepitems[_selectedindex];
            }
            set
            {
                // A step that is not in this list, null included, clears the selection to -1
                // rather than throwing.
                if (_stepitems.Contains(value))
                    SelectedIndex = _stepitems.IndexOf(value);
                else
                    SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Binding-friendly alias: reading mirrors SelectedStep, but writing runs the full SetStep
        /// path, so the Next guard and BeforeStepChange apply to selections made from a view.
        /// </summary>
        public SetupAssistantStepBaseItem ChangeStep
        {
            get => SelectedStep;
            set
            {
                SetStep(value);
            }
        }

        /// <summary>
        /// Based only on position and ignoring step visibility; with 5 steps, index 3 gives true
        /// and index 4 gives false.
        /// </summary>
        public bool IsNext => _selectedindex < _stepitems.Count - 1;

        public bool IsBack => _selectedindex > 0;

        /// <summary>
        /// For an empty list with index -1 this is true, while IsNext and IsBack are both false.
        /// </summary>
        public bool IsLast => _selectedindex == _stepitems.Count - 1;

        /// <summary>
        /// Raises a change only when the value actually differs; SetStep sets it for the profile
        /// selection and profile type steps.
        /// </summary>
        public bool NextIsEnabled
        {
            get => _nextisenabled;
            set
            {
                if (_nextisenabled != value)
                {
                    _nextisenabled = value;

                    RaisePropertyChanged(() => NextIsEnabled);
                }
            }
        }

        public SetupAssistantModes Mode => _mode;

        /// <summary>
        /// Getter scans the steps only while the latch is clear and keeps the first true it finds;
        /// the setter notifies only on a change of value.
        /// </summary>
        public bool Modified
        {
            get
            {
                // Once any step reports Modified, the latch stays true even if that step later
                // clears its own flag.
                if (!_modified)
                {
                    foreach (SetupAssistantStepBaseItem step in _stepitems)
                    {
                        if (step.Modified)
                        {
                            _modified = true;
                            break;
                        }
                    }
                }

                return _modified;
            }
            // Assigning false resets the latch, so the next read scans the steps again.
            set
            {
                if (_modified != value)
                {
                    _modified = value;

                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Step creation needs both dictionaries filled already, because AddSteps reads them
        /// immediately; the mediator handlers are registered only after the first selection is
        /// made.
        /// </summary>
        public SetupAssistantStepListObject(Dictionary<Guid, SchemaObject> schemalist, Dictionary<Guid, SchemaObject> baseschemalist, SetupAssistantModes mode)
        {
            _schemalist = schemalist;
            _baseschemalist = baseschemalist;

            _mode = mode;

            _stepitems = new ObservableCollection<SetupAssistantStepBaseItem>();

            // Fills _stepitems; it can leave the list empty, for example with no schemas outside
            // ProfileWithoutSchema mode or an unhandled device type.
            AddSteps();

            // Assigning SelectedStep directly here skips SetStep, so BeforeStepChange is not
            // consulted for the first step.
            if (_stepitems.Count > 0)
            {
                switch (_mode)
                {
                    case SetupAssistantModes.Setup:
                        {
                            SelectedStep = _stepitems.First();

                            SelectedStep.UpdateParameter(SelectedStep.Schema, false);
                            break;
                        }
                    // With existing profile or discharge items these modes open on the overview
                    // step; if that step is not in the list, Step returns null and the selection
                    // becomes -1.
                    case SetupAssistantModes.Profile:
                    case SetupAssistantModes.ProfileConversionTable:
                        {
                            // ProfileModel is a shared singleton, so the starting step depends on
                            // profile data loaded before this constructor runs.
                            if (ProfileModel.Instance.ProfileList.ProfileItems.Count > 0 || ProfileModel.Instance.DischargeList.DischargeItems.Count > 0)
                            {
                                SelectedStep = Step(SetupAssistantSteps.ProfileOverview);
                                break;
                            }
                            else
                            {
                                SelectedStep = _stepitems.First();
                                break;
                            }
                        }
                    default:
                        {
                            SelectedStep = _stepitems.First();
                            break;
                        }
                }
            }

            // A schema that already carries changes marks the whole assistant as modified from the
            // start.
            foreach (SchemaObject schema in _schemalist.Values)
            {
                if (schema.Modified)
                    Modified = true;
            }

            // Both handlers stay registered until Dispose, apart from the short gaps SetStep and
            // UpdateSteps create for StepModified.
            Mediator.Register(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, StepModified);
            Mediator.Register(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_UPDATE, StepUpdate);
        }

        #endregion Constructors

        #region IDisposable

        /// <summary>
        /// Removes the two handlers the constructor registered, so this list stops reacting to
        /// step-modified and step-update messages.
        /// </summary>
        public void Dispose()
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, StepModified);
            Mediator.Unregister(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_UPDATE, StepUpdate);
        }

        #endregion IDisposable

        #region MyRegion

        /// <summary>
        /// Handler attached by AddStep to child output, input, measurement, message and modem
        /// objects; any change there re-raises every property of this list.
        /// </summary>
        private void OnModifiedChanged(object sender, EventArgs e)
        {
            RaiseAllPropertiesChanged();
        }

        #endregion MyRegion

        #region Public Methods

        /// <summary>
        /// Walks forward from the next index until it finds a visible step; with index 2, step 3
        /// hidden and step 4 visible, it moves to step 4, subject to SetStep's checks.
        /// </summary>
        public void Next()
        {
            if (IsNext)
            {
                int nextindex = SelectedIndex + 1;

                // IsNext only guarantees that a later index exists, not that a later step is
                // visible.
                while (!_stepitems[nextindex].IsVisible)
                    nextindex++;

                SetStep(_stepitems[nextindex]);
            }
        }

        /// <summary>
        /// Mirror of Next: walks backward from the previous index, skipping steps whose IsVisible
        /// is false.
        /// </summary>
        public void Back()
        {
            if (IsBack)
            {
                int backindex = SelectedIndex - 1;

                // IsBack only guarantees that an earlier index exists, not that an earlier step is
                // visible.
                while (!_stepitems[backindex].IsVisible)
                    backindex--;

                SetStep(_stepitems[backindex]);
            }
        }

        /// <summary>
        /// Central navigation path used by Next, Back, ChangeStep and the step-enum overload; every
        /// selection change with a schema transfer goes through here.
        /// </summary>
        public void SetStep(SetupAssistantStepBaseItem step)
        {
            // Forward moves are blocked while Next is disabled; for example, from index 2 a target
            // with Index 5 is ignored, while Index 1 is allowed.
            if (!_nextisenabled && step.Index > SelectedIndex)
                return;

            // The current step can veto leaving by returning false, in which case nothing changes,
            // including NextIsEnabled.
            if (SelectedStep.BeforeStepChange(step.Step))
            {
                // StepModified is detached while the old step updates its schema and the new step
                // loads its parameters, so modified messages sent during that transfer do not
                // reach it.
                Mediator.Unregister(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, StepModified);

                SelectedStep.UpdateSchema(SelectedStep.Schema);

                SelectedStep = step;
                SelectedStep.UpdateParameter(SelectedStep.Schema, false);

                Mediator.Register(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, StepModified);

                // Steps created without a schema, as in ProfileWithoutSchema mode, have a null
                // Schema and leave the latch untouched.
                if (SelectedStep.Schema != null)
                {
                    if (SelectedStep.Schema.Modified)
                        _modified = true;
                }

                // Sets the latch field directly above, so the property change is raised here
                // explicitly after the step-changed broadcast.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_STEPCHANGED, true);
                RaisePropertyChanged(() => Modified);

                // Only these two step kinds change NextIsEnabled; any other target keeps the value
                // left by the previous step.
                switch (SelectedStep.Step)
                {
                    case SetupAssistantSteps.ProfileSelection:
                        // In the Start, Stop and View profile modes the selection step never
                        // blocks moving on; in any other mode Next is enabled only while the
                        // step's ProfileSelect is false.
                        switch (ProfileModel.Instance.ProfileMode)
                        {
                            case Profile.Helper.Constants.ProfileModes.Start:
                            case Profile.Helper.Constants.ProfileModes.Stop:
                            case Profile.Helper.Constants.ProfileModes.View:
                                NextIsEnabled = true;
                                break;
                            default:
                                // The cast assumes the profile selection step is a
                                // SetupAssistantStepProfileItem, which AddStep always creates for
                                // this step kind.
                                NextIsEnabled = !(step as SetupAssistantStepProfileItem).ProfileSelect;
                                break;
                        }
                        break;
                    // The profile type step always opens with Next disabled, so moving forward
                    // waits until NextIsEnabled is set to true again.
                    case SetupAssistantSteps.ProfileType:
                        NextIsEnabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true when a matching step exists, even if SetStep then refuses the move because
        /// of the Next guard or BeforeStepChange; false means no such step is in the list.
        /// </summary>
        public bool SetStep(SetupAssistantSteps step)
        {
            SetupAssistantStepBaseItem result = Step(step);

            if (result != null)
            {
                SetStep(result);
                return true;
            }

            return false;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Chooses the schema pair from the dictionaries, then adds steps by device type and mode;
        /// a device type outside the two handled groups adds no steps.
        /// </summary>
        private void AddSteps()
        {
            SchemaObject baseschema = null;
            SchemaObject schema = null;
            SchemaObject loggerschema = null;
            SchemaObject loggerbaseschema = null;

            // With no schemas only ProfileWithoutSchema mode produces steps, all with null
            // schemas; every other mode leaves the list empty.
            if (_schemalist.Count < 1)
            {
                if (_mode == SetupAssistantModes.ProfileWithoutSchema)
                {
                    AddStep(SetupAssistantSteps.ProfileSelection, null, null);
                    AddStep(SetupAssistantSteps.ProfileType, null, null);
                    AddStep(SetupAssistantSteps.ProfileCommon, null, null);
                    AddStep(SetupAssistantSteps.ProfileItems, null, null);
                    AddStep(SetupAssistantSteps.ProfileRadar, null, null);
                    AddStep(SetupAssistantSteps.ProfileRoughness, null, null);

                    // The line distribution and discharge table steps are left out when the
                    // session config limits profile overlays to mouse-move handling.
                    if (!ConfigSession.Instance.OverlayProfileMouseMoveOnly)
                        AddStep(SetupAssistantSteps.ProfileLineDistribution, null, null);

                    AddStep(SetupAssistantSteps.ProfileRange, null, null);

                    if (!ConfigSession.Instance.OverlayProfileMouseMoveOnly)
                        AddStep(SetupAssistantSteps.ProfileDischargeTable, null, null);

                    AddStep(SetupAssistantSteps.ProfileOverview, null, null);
                    AddStep(SetupAssistantSteps.ProfileTransfer, null, null);
                }
            }
            else if (_schemalist.Count == 1)
            {
                // With a single schema each variable takes the first value its dictionary
                // enumerates.
                baseschema = _schemalist.Values.First();
                schema = _baseschemalist.Values.First();
            }
            else if (_schemalist.Count > 1)
            {
                // Same starting pair as the single-schema case; the mode switch below may replace
                // it or add a second pair.
                baseschema = _schemalist.Values.First();
                schema = _baseschemalist.Values.First();

                // RadarSchema looks up a related schema from the first one; it is used only when
                // its ID is a key in both dictionaries.
                switch (_mode)
                {
                    case SetupAssistantModes.Profile:
                    case SetupAssistantModes.QualityCheck:
                        // Profile and quality check modes replace the pair with the radar schema
                        // pair, so their steps work on the radar device.
                        SchemaObject overlayschemaprofile = OverlayNumberHelpers.RadarSchema(baseschema);

                        if (overlayschemaprofile != null && _schemalist.ContainsKey(overlayschemaprofile.ID) && _baseschemalist.ContainsKey(overlayschemaprofile.ID))
                        {
                            baseschema = _schemalist[overlayschemaprofile.ID];
                            schema = _baseschemalist[overlayschemaprofile.ID];
                        }
                        break;
                    // Setup mode keeps the first pair and stores the radar pair separately, so
                    // overlay 1 steps can combine logger and radar schemas.
                    case SetupAssistantModes.Setup:
                        SchemaObject overlayschemasetup = OverlayNumberHelpers.RadarSchema(baseschema);

                        if (overlayschemasetup != null && _schemalist.ContainsKey(overlayschemasetup.ID) && _baseschemalist.ContainsKey(overlayschemasetup.ID))
                        {
                            loggerschema = _schemalist[overlayschemasetup.ID];
                            loggerbaseschema = _baseschemalist[overlayschemasetup.ID];
                        }
                        break;
                }
            }

            // The device type of the schema taken from _schemalist decides the step set; its
            // partner from _baseschemalist travels with it into each step.
            if (baseschema != null && schema != null)
            {
                switch (baseschema.DeviceTypeID)
                {
                    case DeviceConstants.DEV_BYTE_RX30:
                    case DeviceConstants.DEV_BYTE_RXEX:
                    case DeviceConstants.DEV_BYTE_RXFW4:
                        {
                            switch (_mode)
                            {
                                case SetupAssistantModes.Setup:
                                    {
                                        AddStep(SetupAssistantSteps.RadarCommon, baseschema, schema);
                                        AddStep(SetupAssistantSteps.RadarUnits, baseschema, schema);

                                        // Config ID 6 leaves out the measurement and output steps;
                                        // the later velocity, level, aux and output steps depend
                                        // on flags in the schema parameters.
                                        if (baseschema.ConfigID != 6)
                                            AddStep(SetupAssistantSteps.RadarMeasurement, baseschema, schema);

                                        AddStep(SetupAssistantSteps.RadarVelocity, baseschema, schema);

                                        if (baseschema.Parameter.RadarLevel != null && baseschema.Parameter.RadarLevel.LevelActive)
                                            AddStep(SetupAssistantSteps.RadarLevel, baseschema, schema);

                                        if (baseschema.Parameter.RadarAux != null && baseschema.Parameter.RadarAux.AuxActive)
                                            AddStep(SetupAssistantSteps.RadarAux, baseschema, schema);

                                        if (DeviceHelper.RadarDeviceHasDischargeTable(baseschema.DeviceTypeID, baseschema.ConfigID))
                                            AddStep(SetupAssistantSteps.RadarDischargeTable, baseschema, schema);

                                        if (baseschema.Parameter.RadarOutput != null && baseschema.Parameter.RadarOutput.DigitalOutputActive)
                                            AddStep(SetupAssistantSteps.RadarDigitalOutput, baseschema, schema);

                                        if (baseschema.Parameter.RadarOutput != null && baseschema.Parameter.RadarOutput.AnalogOutputActive)
                                            AddStep(SetupAssistantSteps.RadarAnalogOutput, baseschema, schema);

                                        if (baseschema.ConfigID != 6)
                                            AddStep(SetupAssistantSteps.RadarOutput, baseschema, schema);

                                        // The commands step needs config 9, 10 or 11 and
                                        // ConnectionObject reporting that a connection is possible
                                        // at construction time.
                                        if ((baseschema.ConfigID == 9 ||
                                            baseschema.ConfigID == 10 ||
                                            baseschema.ConfigID == 11) &&
                                            ConnectionObject.Instance.IsPossible)
                                        {
                                            AddStep(SetupAssistantSteps.RadarCommands, baseschema, schema);
                                        }
                                        break;
                                    }
                                // Radar profile mode adds the same profile step sequence as
                                // ProfileWithoutSchema, with the same two config-dependent
                                // omissions.
                                case SetupAssistantModes.Profile:
                                    AddStep(SetupAssistantSteps.ProfileSelection, baseschema, schema);
                                    AddStep(SetupAssistantSteps.ProfileType, baseschema, schema);
                                    AddStep(SetupAssistantSteps.ProfileCommon, baseschema, schema);
                                    AddStep(SetupAssistantSteps.ProfileItems, baseschema, schema);
                                    AddStep(SetupAssistantSteps.ProfileRadar, baseschema, schema);
                                    AddStep(SetupAssistantSteps.ProfileRoughness, baseschema, schema);

                                    if(!ConfigSession.Instance.OverlayProfileMouseMoveOnly)
                                        AddStep(SetupAssistantSteps.ProfileLineDistribution, baseschema, schema);

                                    AddStep(SetupAssistantSteps.ProfileRange, baseschema, schema);
                                    
                                    if (!ConfigSession.Instance.OverlayProfileMouseMoveOnly)
                                        AddStep(SetupAssistantSteps.ProfileDischargeTable, null, null);

                                    AddStep(SetupAssistantSteps.ProfileOverview, baseschema, schema);
                                    AddStep(SetupAssistantSteps.ProfileTransfer, baseschema, schema);
                                    break;
                                case SetupAssistantModes.QualityCheck:
                                    // QualityCheckObject is a shared singleton, so building a
                                    // quality check assistant discards results held from any
                                    // earlier run.
                                    QualityCheckObject.Instance.Clear();

                                    AddStep(SetupAssistantSteps.QualityCheckSpectrum, baseschema, schema);

                                    // The self-check step appears only when the measurement list
                                    // of the schema enables it; spectrum and save steps are always
                                    // added.
                                    if (baseschema.MeasurementList.SelfCheck)
                                        AddStep(SetupAssistantSteps.QualityCheckSelfCheck, baseschema, schema);

                                    AddStep(SetupAssistantSteps.QualityCheckSave, baseschema, schema);
                                    break;
                            }
                            break;
                        }
                    // Logger device group: only Setup and ProfileConversionTable modes add steps,
                    // so Profile or QualityCheck mode leaves the list empty here.
                    case DeviceConstants.DEV_BYTE_MRL6:
                    case DeviceConstants.DEV_BYTE_MRL7:
                    case DeviceConstants.DEV_BYTE_MAE:
                    case DeviceConstants.DEV_BYTE_MRL8:
                    {
                        switch (_mode)
                        {
                            case SetupAssistantModes.Setup:
                                // The overlay number picks one of three step sets: 1 combines
                                // logger and radar schemas, 2 and 3 use overlay steps, and any
                                // other value builds the full logger sequence.
                                switch (baseschema.OverlayNumber)
                                {
                                    // Overlay 1 adds steps only when a radar schema pair was found
                                    // in Setup mode; otherwise the list stays empty.
                                    case 1:
                                        if (loggerschema != null && DeviceHelper.DeviceIsRadar(loggerschema.DeviceTypeID))
                                        {
                                            // Steps that touch both devices receive the other
                                            // device's schema as updateschemas; the radar-based
                                            // steps take the radar pair as their own schemas.
                                            AddStep(SetupAssistantSteps.LoggerTimeSettings, baseschema, schema, new List<SchemaObject>() { loggerschema });
                                            AddStep(SetupAssistantSteps.OverlayUnits, loggerschema, loggerbaseschema, new List<SchemaObject> { baseschema });
                                            AddStep(SetupAssistantSteps.OverlayAdjustment, baseschema, schema);
                                            AddStep(SetupAssistantSteps.RadarVelocity, loggerschema, loggerbaseschema, new List<SchemaObject> { baseschema });

                                            if (loggerschema.Parameter.RadarLevel != null && loggerschema.Parameter.RadarLevel.LevelActive)
                                                AddStep(SetupAssistantSteps.RadarLevel, loggerschema, loggerbaseschema, new List<SchemaObject> { baseschema });

                                            if (DeviceHelper.RadarDeviceHasDischargeTable(loggerschema.DeviceTypeID, loggerschema.ConfigID))
                                                AddStep(SetupAssistantSteps.RadarDischargeTable, loggerschema, loggerbaseschema);

                                            if (baseschema.Parameter.OutputSettings != null && baseschema.Parameter.OutputSettings.AnalogOutputsActive)
                                                AddStep(SetupAssistantSteps.LoggerAnalogOutputs, baseschema, schema);

                                            if (baseschema.Parameter.OutputSettings != null && baseschema.Parameter.OutputSettings.DigitalOutputsActive)
                                                AddStep(SetupAssistantSteps.LoggerDigitalOutputs, baseschema, schema);

                                            AddStep(SetupAssistantSteps.LoggerOutput, baseschema, schema, new List<SchemaObject>() { loggerschema });
                                            AddStep(SetupAssistantSteps.OverlayPowerManagement, baseschema, schema, new List<SchemaObject>() { loggerschema });
                                        }
                                        break;
                                    // Overlays 2 and 3 share one sequence; overlay 3 adds the
                                    // water level sensor step after adjustment.
                                    case 2:
                                    case 3:
                                        AddStep(SetupAssistantSteps.LoggerTimeSettings, baseschema, schema);
                                        AddStep(SetupAssistantSteps.OverlayUnits, baseschema, schema);
                                        AddStep(SetupAssistantSteps.OverlayAdjustment, baseschema, schema);

                                        // Inside the shared branch this check separates overlay 3
                                        // from overlay 2.
                                        if (baseschema.OverlayNumber == 3)
                                            AddStep(SetupAssistantSteps.OverlayWaterLevelSensor, baseschema, schema);

                                        if (baseschema.Parameter.OutputSettings != null && baseschema.Parameter.OutputSettings.AnalogOutputsActive)
                                            AddStep(SetupAssistantSteps.LoggerAnalogOutputs, baseschema, schema);

                                        if (baseschema.Parameter.OutputSettings != null && baseschema.Parameter.OutputSettings.DigitalOutputsActive)
                                            AddStep(SetupAssistantSteps.LoggerDigitalOutputs, baseschema, schema);

                                        AddStep(SetupAssistantSteps.LoggerOutput, baseschema, schema);

                                        AddStep(SetupAssistantSteps.OverlayConversionTable, baseschema, schema);
                                        break;
                                    // Full logger sequence: fixed common, time and measurement
                                    // steps, then optional steps gated by the active flags in the
                                    // parameter sections.
                                    default:
                                        AddStep(SetupAssistantSteps.LoggerCommon, baseschema, schema);
                                        AddStep(SetupAssistantSteps.LoggerTimeSettings, baseschema, schema);
                                        AddStep(SetupAssistantSteps.LoggerMeasurements, baseschema, schema);

                                        if (baseschema.Parameter.MessagesTableList != null && baseschema.Parameter.MessagesTableList.MessagesActive)
                                            AddStep(SetupAssistantSteps.LoggerMessages, baseschema, schema);

                                        // Modem and data transmission steps are added together,
                                        // both gated by the same ModemActive flag.
                                        if (baseschema.Parameter.ModemSettings != null && baseschema.Parameter.ModemSettings.ModemActive)
                                        {
                                            AddStep(SetupAssistantSteps.LoggerModem, baseschema, schema);
                                            AddStep(SetupAssistantSteps.LoggerDataTransmission, baseschema, schema);
                                        }

                                        if (baseschema.Parameter.CameraSettings != null && baseschema.Parameter.CameraSettings.CameraActive)
                                            AddStep(SetupAssistantSteps.LoggerCamera, baseschema, schema);

                                        if (baseschema.Parameter.OutputSettings != null && baseschema.Parameter.OutputSettings.AnalogOutputsActive)
                                            AddStep(SetupAssistantSteps.LoggerAnalogOutputs, baseschema, schema);

                                        if (baseschema.Parameter.OutputSettings != null && baseschema.Parameter.OutputSettings.DigitalOutputsActive)
                                            AddStep(SetupAssistantSteps.LoggerDigitalOutputs, baseschema, schema);

                                        AddStep(SetupAssistantSteps.LoggerOutput, baseschema, schema);

                                        if (baseschema.Parameter.InputSettings != null && baseschema.Parameter.InputSettings.ExternalProtocolActive)
                                            AddStep(SetupAssistantSteps.LoggerDigitalInput, baseschema, schema);
                                        break;
                                }
                                break;
                            // Conversion table mode builds the profile sequence for logger
                            // devices.
                            case SetupAssistantModes.ProfileConversionTable:
                                AddStep(SetupAssistantSteps.ProfileSelection, baseschema, schema);
                                AddStep(SetupAssistantSteps.ProfileType, baseschema, schema);
                                AddStep(SetupAssistantSteps.ProfileCommon, baseschema, schema);
                                AddStep(SetupAssistantSteps.ProfileItems, baseschema, schema);

                                // Overlays 2 and 3 leave out the profile radar step; every other
                                // overlay number includes it.
                                switch (baseschema.OverlayNumber)
                                {
                                    case 2:
                                    case 3:
                                        break;
                                    default:
                                        AddStep(SetupAssistantSteps.ProfileRadar, baseschema, schema);
                                        break;

                                }

                                AddStep(SetupAssistantSteps.ProfileRoughness, baseschema, schema);

                                if (!ConfigSession.Instance.OverlayProfileMouseMoveOnly)
                                    AddStep(SetupAssistantSteps.ProfileLineDistribution, baseschema, schema);

                                AddStep(SetupAssistantSteps.ProfileRange, baseschema, schema);

                                if (!ConfigSession.Instance.OverlayProfileMouseMoveOnly)
                                    AddStep(SetupAssistantSteps.ProfileDischargeTable, baseschema, schema);

                                AddStep(SetupAssistantSteps.ProfileOverview, baseschema, schema);
                                AddStep(SetupAssistantSteps.ProfileTransfer, baseschema, schema);
                                break;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload for steps that need no extra schemas to update.
        /// </summary>
        private void AddStep(SetupAssistantSteps step, SchemaObject schema, SchemaObject baseschema)
        {
            AddStep(step, schema, baseschema, null);
        }

        /// <summary>
        /// Maps a step kind to its item class, passes the two schemas through and, for some kinds,
        /// subscribes to child modified events; a step kind without a case creates nothing and is
        /// silently skipped.
        /// </summary>
        private void AddStep(SetupAssistantSteps step, SchemaObject schema, SchemaObject baseschema, List<SchemaObject> updateschemas)
        {
            SetupAssistantStepBaseItem item = null;

            switch (step)
            {
                case SetupAssistantSteps.LoggerCommon:
                case SetupAssistantSteps.LoggerCamera:
                    item = new SetupAssistantStepLoggerItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.LoggerAnalogOutputs:
                    item = new SetupAssistantStepLoggerItem(schema, baseschema);

                    // Only the output items present at construction are subscribed; each later
                    // change among them re-raises all properties through OnModifiedChanged.
                    foreach (OutputSettingsAnalogOutputObject output in (item as SetupAssistantStepLoggerItem).OutputSettings.AnalogOutputItems)
                    {
                        output.OnModifiedChanged += OnModifiedChanged;
                    }
                    break;
                case SetupAssistantSteps.LoggerDigitalOutputs:
                    item = new SetupAssistantStepLoggerItem(schema, baseschema);

                    foreach (OutputSettingsDigitalOutputObject output in (item as SetupAssistantStepLoggerItem).OutputSettings.DigitalOutputItems)
                    {
                        output.OnModifiedChanged += OnModifiedChanged;
                    }
                    break;
                case SetupAssistantSteps.LoggerDigitalInput:
                    item = new SetupAssistantStepLoggerInputItem(schema, baseschema);

                    foreach (InputSettingsExternalProtocolObject output in (item as SetupAssistantStepLoggerInputItem).InputSettings.ExternalProtocolItems)
                    {
                        output.OnModifiedChanged += OnModifiedChanged;
                    }
                    break;
                // Time settings and output steps accept updateschemas, so with overlay 1 they also
                // receive the radar schema.
                case SetupAssistantSteps.LoggerTimeSettings:
                case SetupAssistantSteps.LoggerOutput:
                    item = new SetupAssistantStepLoggerItem(schema, baseschema, updateschemas);
                    break;
                case SetupAssistantSteps.LoggerMeasurements:
                    item = new SetupAssistantStepLoggerMeasurementsItem(schema, baseschema);
                    (item as SetupAssistantStepLoggerMeasurementsItem).MeasurementTableList.OnModifiedChanged += OnModifiedChanged;
                    break;
                case SetupAssistantSteps.LoggerMessages:
                    item = new SetupAssistantStepLoggerMessagesItem(schema, baseschema);
                    (item as SetupAssistantStepLoggerMessagesItem).OnModifiedChanged += OnModifiedChanged;
                    break;
                case SetupAssistantSteps.LoggerModem:
                case SetupAssistantSteps.LoggerDataTransmission:
                    item = new SetupAssistantStepLoggerModemItem(schema, baseschema);
                    foreach (ModemDataTransmissionObject dt in (item as SetupAssistantStepLoggerModemItem).DataTransmissions)
                    {
                        dt.OnModifiedChanged += OnModifiedChanged;
                    }
                    break;
                case SetupAssistantSteps.LoggerConversionTableA:
                    item = new SetupAssistantStepLoggerLookupTable(schema, baseschema, LookupTableType.A);
                    break;
                case SetupAssistantSteps.LoggerConversionTableB:
                    item = new SetupAssistantStepLoggerLookupTable(schema, baseschema, LookupTableType.B);
                    break;
                case SetupAssistantSteps.OverlayUnits:
                    item = new SetupAssistantStepOverlayUnitsItem(schema, baseschema, updateschemas);
                    break;
                case SetupAssistantSteps.OverlayAdjustment:
                    item = new SetupAssistantStepOverlayAdjustmentItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.OverlayPowerManagement:
                    item = new SetupAssistantStepOverlayPowerManagementItem(schema, baseschema, updateschemas);
                    break;
                case SetupAssistantSteps.OverlayConversionTable:
                    item = new SetupAssistantStepLoggerLookupTable(schema, baseschema, LookupTableType.A);
                    break;
                case SetupAssistantSteps.OverlayWaterLevelSensor:
                    item = new SetupAssistantStepOverlaySpecialItem(schema, baseschema, step);
                    break;
                case SetupAssistantSteps.RadarCommon:
                    item = new SetupAssistantStepRadarCommonItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.RadarUnits:
                    item = new SetupAssistantStepRadarUnitsItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.RadarMeasurement:
                    item = new SetupAssistantStepRadarMeasurementItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.RadarVelocity:
                    item = new SetupAssistantStepRadarVelocityItem(schema, baseschema, updateschemas);

                    (item as SetupAssistantStepRadarVelocityItem).Advanced2 = true;
                    break;
                case SetupAssistantSteps.RadarLevel:
                    item = new SetupAssistantStepRadarLevelItem(schema, baseschema, updateschemas);
                    break;
                case SetupAssistantSteps.RadarAux:
                    item = new SetupAssistantStepRadarAuxItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.RadarDigitalOutput:
                case SetupAssistantSteps.RadarAnalogOutput:
                case SetupAssistantSteps.RadarOutput:
                    item = new SetupAssistantStepRadarOutputItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.RadarDischargeTable:
                    item = new SetupAssistantStepRadarDischargeTable(schema, baseschema);
                    break;
                case SetupAssistantSteps.RadarCommands:
                    // The commands step uses the plain base item; as with every step, its kind is
                    // told apart by the Step value set below.
                    item = new SetupAssistantStepBaseItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.ProfileSelection:
                case SetupAssistantSteps.ProfileType:
                case SetupAssistantSteps.ProfileCommon:
                case SetupAssistantSteps.ProfileItems:
                case SetupAssistantSteps.ProfileRadar:
                case SetupAssistantSteps.ProfileRoughness:
                case SetupAssistantSteps.ProfileLineDistribution:
                case SetupAssistantSteps.ProfileRange:
                case SetupAssistantSteps.ProfileDischargeTable:
                case SetupAssistantSteps.ProfileOverview:
                case SetupAssistantSteps.ProfileTransfer:
                    // All profile steps share one item class and differ only in the Step value
                    // assigned after creation.
                    item = new SetupAssistantStepProfileItem(schema, baseschema);
                    break;
                case SetupAssistantSteps.QualityCheckSelfCheck:
                    item = new SetupAssistantStepQualityCheckItem(schema, baseschema);

                    (item as SetupAssistantStepQualityCheckItem).Advanced2 = true;
                    break;
                case SetupAssistantSteps.QualityCheckSpectrum:
                    item = new SetupAssistantStepQualityCheckItem(schema, baseschema);

                    (item as SetupAssistantStepQualityCheckItem).Advanced = true;
                    break;
                case SetupAssistantSteps.QualityCheckSave:
                    item = new SetupAssistantStepQualityCheckItem(schema, baseschema);
                    break;
            }

            // Index is the count before adding, so it always equals the item's position in
            // _stepitems.
            if (item != null)
            {
                // SetStep compares this Index with SelectedIndex for its forward guard, so it has
                // to match the list position.
                item.Index = _stepitems.Count;
                item.Step = step;

                _stepitems.Add(item);
            }
        }

        /// <summary>
        /// Linear scan by step kind; true as soon as the first match is found.
        /// </summary>
        public bool ContainsStep(SetupAssistantSteps step)
        {
            foreach (SetupAssistantStepBaseItem item in _stepitems)
            {
                if (item.Step == step)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first item with the given step kind, or null when none was added, for
        /// example a step skipped by a config or flag check.
        /// </summary>
        public SetupAssistantStepBaseItem Step(SetupAssistantSteps step)
        {
            foreach (SetupAssistantStepBaseItem item in _stepitems)
            {
                if (item.Step == step)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Leaves exactly one step Selected for an index in range and none for -1.
        /// </summary>
        private void UpdateSelected()
        {
            for (int i = 0; i < _stepitems.Count; i++)
            {
                if (i == _selectedindex)
                    _stepitems[i].Selected = true;
                else
                    _stepitems[i].Selected = false;
            }
        }

        /// <summary>
        /// Reloads every step whose schema ID is a key of _schemalist from the matching dictionary
        /// schema, then clears the modified state of those steps and of the list.
        /// </summary>
        public void UpdateSteps()
        {
            // StepModified is detached so reloading the steps raises no modified notifications
            // until the reset is complete.
            Mediator.Unregister(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, StepModified);

            foreach (KeyValuePair<Guid, SchemaObject> schema in _schemalist)
            {
                foreach (SetupAssistantStepBaseItem step in _stepitems)
                {
                    // Steps are matched by schema ID, so several steps built on the same schema
                    // are all reloaded from one dictionary entry.
                    if (step.Schema.ID.Equals(schema.Key))
                    {
                        // SchemaHelper.CopySchemaParameter is called with the step's schema and
                        // the dictionary schema before the step reloads its parameters from the
                        // dictionary schema.
                        SchemaHelper.CopySchemaParameter(step.Schema, schema.Value, false);

                        step.UpdateParameter(schema.Value, false);

                        // The flag is raised explicitly as well, so views bound to the step
                        // refresh it.
                        step.Modified = false;
                        step.RaisePropertyChanged(() => step.Modified);
                    }
                }
            }

            // Clears the latch; the explicit raise below fires the notification even when the
            // setter saw no change.
            Modified = false;
            RaisePropertyChanged(() => Modified);

            Mediator.Register(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, StepModified);
        }

        /// <summary>
        /// Mediator handler: re-raises Modified so the getter rescans the steps, and refreshes the
        /// selected step's own Modified binding.
        /// </summary>
        private void StepModified(object args)
        {
            RaisePropertyChanged(() => Modified);
            SelectedStep.RaisePropertyChanged(() => SelectedStep.Modified);
        }

        /// <summary>
        /// Mediator handler: re-raises IsVisible on every step so views re-evaluate which steps are
        /// shown; Next and Back read the same flag when skipping steps.
        /// </summary>
        private void StepUpdate(object args)
        {
            foreach (SetupAssistantStepBaseItem step in Steps)
            {
                step.RaisePropertyChanged(() => step.IsVisible);
            }            
        }

        #endregion Private Methods
    }
}
