/*
 * Backs the step for adding analog-input rows to a logger measurement table: the user picks an
 * analog input and optionally a sensor, and Add or Confirm turns that choice into measurement
 * table rows. Prepare seeds the input from an existing row. Initialize then creates the analog
 * input object and syncs the first table row to it. Changing the input and adding rows both pass
 * through CheckInputsUsed, which asks the user before reusing an input the schema's table already
 * holds. Input changes flow into the input object via InitInputItem, then into the first row via
 * UpdateTableItem.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Commander.Core.Overlay.Helpers.Parameter;

using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Input.Helpers;

using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupLoggerMeasurementAddAnalogViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel,
        IMvxViewModel<MeasurementAddNestedParameters> 
    {
        #region Properties
        public MeasurementTableParameterSensorMeasurements AnalogInput
        {
            get => _analoginput;
            // The setter returns at once, and the value is stored only after ApplyAnalogInput's
            // check, which may wait on a dialog. Until then the getter still returns the old
            // value.
            set => ApplyAnalogInput(value);
        }
        /// <summary>
        /// Runs unawaited from the setter. If the input is free, or the user agrees to reuse it,
        /// the value is applied. Otherwise the field is unchanged and both properties are raised so
        /// bound controls read back the old selection.
        /// </summary>
        async void ApplyAnalogInput(MeasurementTableParameterSensorMeasurements value)
        {
            if (await CheckInputsUsed(new List<MeasurementTableParameterSensorMeasurements>() { value }) == true)
            {
                SetAnalogInput(value);
                return;
            }

            RaisePropertyChanged(() => AnalogInput);
            RaisePropertyChanged(() => SelectedAnalogInput);
        }
        private void SetAnalogInput(MeasurementTableParameterSensorMeasurements value)
        {
            _analoginput = value;

            // InitInputItem may replace the value just stored with the helper's result and resets
            // the input type, so the sensor check below sees the new input.
            InitInputItem();
            // A sensor missing from the new input's sensor list is reset to UInt16.MaxValue, the
            // value AddChecked treats as no sensor selected.
            if (InputItem.SensorInfoList.ContainsKey(InputItem.SensorID) == true)
                InputItem.UpdateSensor();
            else
                InputItem.SensorID = UInt16.MaxValue;

            // Only the first row follows the picked input; an empty table is left as it is.
            if (MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                UpdateTableItem(MeasurementTableParameterSensorTypes.AIN, MeasurementTableList.MeasurementTableItems[0], InputItem, _analoginput);
                MeasurementTableList.MeasurementTableItems[0].SensorMeasurementType = _analoginput;
            }

            RaisePropertyChanged(() => AnalogInput);
        }

        public Dictionary<MeasurementTableParameterSensorMeasurements, String> AnalogInputList => _analoginputlist;

        public KeyValuePair<MeasurementTableParameterSensorMeasurements, String> SelectedAnalogInput
        {
            get 
            {
                // Returns the list's own pair when the current input is listed, so a bound
                // selector finds a matching entry.
                foreach(var pair in _analoginputlist)
                    if(pair.Key == _analoginput)
                        return pair;

                // For an input missing from the list, builds a pair labelled by the value
                // converter, so the display still shows text.
                var converter = new MeasurementTableParameterSensorMeasurementValueConverter();
                return new KeyValuePair<MeasurementTableParameterSensorMeasurements, String>(_analoginput, (String)converter.Convert(_analoginput, default(System.Type), null, default(CultureInfo)));
            }
            // Goes through AnalogInput so a selection gets the same in-use check.
            set => AnalogInput = value.Key;
        }
        #endregion

        #region Constructors
        public OverlaySetupLoggerMeasurementAddAnalogViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region View-Model Lifecycle
        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);

            // Without an existing row the field keeps its current value; Initialize later passes
            // it through InitMeasurementInput in InitInputItem.
            if (parameters.MeasurementTableItem != null)
                _analoginput = MeasurementTableParameterHelpers.SensorMeasurement(parameters.MeasurementTableItem.SensorMeasurement,
                    MeasurementTableParameterSensorTypes.AIN, Schema);
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The input object must exist before InitInputItem writes its InputType. The as cast
            // yields null if the helper returns another type.
            _inputitem = SensorDatabaseInputHelpers.CreateInputObject(Schema, 
                MeasurementTableParameterSensorTypes.AIN) as SensorDatabaseInputAnalogObject;
            InitInputItem();

            if (MeasurementTableList.MeasurementTableItems.Count > 0)
                MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.MeasurementTableItems[0], InputItem);
        }
        #endregion
        
        #region Methods Implementation
        /// <summary>
        /// Rows are added before base.Confirm runs. A declined in-use prompt only skips the adding,
        /// and Confirm still proceeds.
        /// </summary>
        internal override async Task Confirm(object args)
        {
            await AddChecked();
            await base.Confirm(args);
        }

        /// <summary>
        /// async void, so callers cannot await the prompt or the adding.
        /// </summary>
        internal override async void Add(object args)
        {
            await AddChecked();
        }

        async Task AddChecked()
        {
            // UInt16.MaxValue means no sensor. Rows are built from the analog item type and the
            // picked input alone, and this branch returns before UpdateParamType.
            if (SelectedSensor.Key.Equals(UInt16.MaxValue))
            {
                var itemlist = MeasurementTableHelpers.MeasurementTableItems(MeasurementTableItemTypes.Analog, MeasurementTableParameterSensorTypes.AIN, _analoginput, 
                    Schema, MeasurementTableRowInfos);

                if (await CheckInputsUsed(itemlist) == false)
                    return;

                base.Add(itemlist);
                return;
            }

            // With a sensor, the measurements the input object reports as active each get an input
            // and row. If none are active, nothing is added but UpdateParamType still runs.
            var activelist = GetActiveMeasurements(InputItem);
            if (activelist.Count > 0)
            {
                var inputlist = InputsList(activelist, _analoginput);
                var itemlist = MeasurementTableHelpers.MeasurementTableItems(inputlist, activelist, Schema, MeasurementTableRowInfos);

                if (await CheckInputsUsed(itemlist) == false)
                    return;

                base.Add(itemlist);

                // After adding, each row is paired with the active measurement at the same index.
                // MeasurementID is set before each update, and only AIN and COUNT rows are
                // refreshed.
                for (int index = 0; index < MeasurementTableList.MeasurementTableItems.Count; index++)
                {
                    InputItem.MeasurementID = activelist[index].ID;
                    if ((activelist[index].SensorType == MeasurementTableParameterSensorTypes.AIN) ||
                        (activelist[index].SensorType == MeasurementTableParameterSensorTypes.COUNT))
                        UpdateTableItem(activelist[index].SensorType, MeasurementTableList.MeasurementTableItems[index], InputItem, inputlist[index]);
                }
            }
            
            UpdateParamType();
        }
        #endregion

        #region Methods
        public IMvxAsyncCommand AnalogSettingsCommand => new MvxAsyncCommand(() => AnalogSettings());
        /// <summary>
        /// IsEnabled is cleared while the dialog is open and restored in finally, even if
        /// navigation throws.
        /// </summary>
        async Task AnalogSettings()
        {
            IsEnabled = false;
            try
            {
                await NavigationService.Navigate<OverlayDialogAnalogSettingsViewModel, 
                    Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants.MeasurementNestedParameters, ValueReference<bool>>(
                    new Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants.MeasurementNestedParameters()
                {
                    Schema = this.Schema,
                    MeasurementTableList = MeasurementTableList
                });
            }
            finally
            {
                IsEnabled = true;
            }
        }

        
        /// <summary>
        /// Normalizes _analoginput through the helper against the offered list and the current
        /// table, then derives the input object's type from it. The raises let the parameter-type
        /// and sensor selectors reread values that depend on the input.
        /// </summary>
        void InitInputItem()
        {
            _analoginput = MeasurementTableSensorHelpers.InitMeasurementInput(MeasurementTableParameterSensorTypes.AIN, 
                _analoginput, _analoginputlist, Schema, MeasurementTableList);
            InputItem.InputType = SensorDatabaseInputHelpers.InputTypeFromAnalogInput(_analoginput, Schema);
            RaisePropertyChanged(() => SelectedParamType);
            RaisePropertyChanged(() => SelectedSensor);
        }

        internal override void UpdateTableItem(MeasurementTableParameterSensorTypes sensortype, MeasurementTableObject tableitem,
            SensorDatabaseBaseInputObject inputitem, MeasurementTableParameterSensorMeasurements sensormeasurementtype)
        {
            base.UpdateTableItem(sensortype, tableitem, inputitem, sensormeasurementtype);
            // Raised after every row update so the bound sensor selection rereads its value.
            RaisePropertyChanged(() => SelectedSensor);
        }

        /// <summary>
        /// Reduces rows to their measurement types so both overloads share one check.
        /// </summary>
        Task<bool> CheckInputsUsed(List<MeasurementTableObject> itemlist)
        {
            var inputslist = new List<MeasurementTableParameterSensorMeasurements>();
            foreach (var item in itemlist)
                inputslist.Add(item.SensorMeasurementType);

            return CheckInputsUsed(inputslist);
        }

        /// <summary>
        /// Inputs are matched against the schema's AIN list at the index from
        /// MeasurementTableList.FirstIndex(). An empty list returns true. Example: for [A, B] with
        /// only B in use, A passes and B prompts; No returns false, Yes returns true.
        /// </summary>
        async Task<bool> CheckInputsUsed(List<MeasurementTableParameterSensorMeasurements> inputslist)
        {
            foreach (var input in inputslist)
            {
                if (Schema.Parameter.MeasurementTableList.SensorMeasurementsList(MeasurementTableParameterSensorTypes.AIN, 
                    MeasurementTableList.FirstIndex()).Contains(input))
                {
                    // Awaits the confirm dialog's task, so the setter or Add waits
                    // for the user's answer before going on. Returning false here stops the caller
                    // from applying the input or adding rows.
                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                        LngMng.GetString("MsgOverlayAnalogInputInUse"),
                        LngMng.GetString("MsgTitleConfirmation"),
                        LngMng.GetString("ButtonYes"),
                        LngMng.GetString("ButtonNo")) == false)
                        return false;

                    // After a Yes the remaining inputs go unchecked, so at most one prompt is
                    // shown per call.
                    break;
                }
            }

            return true;
        }
        #endregion
    }
}
