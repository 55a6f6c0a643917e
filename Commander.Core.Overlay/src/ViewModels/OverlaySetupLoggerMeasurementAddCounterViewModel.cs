/*
 * Drives the dialog step that adds analog and counter measurement rows to a logger's measurement
 * table, keeping one chosen counter input in step with the analog input object, the selected table
 * row and the bound view. Prepare takes the counter input from an existing row if one is passed.
 * Initialize then creates the AIN input object, settles the counter input through its setter and
 * seeds the sensor from the first row, in that order. Confirm runs Add, which builds rows either
 * from the counter input alone or from the input's active measurements, patches each new row and
 * refreshes the parameter type.
 */
using Commander.Core.Overlay.Helpers.Parameter;

using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Input.Helpers;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Values;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupLoggerMeasurementAddCounterViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel, IMvxViewModel<MeasurementAddNestedParameters>
    {
        /// <summary>
        /// A new value is pushed to the analog input object and, when the table has rows, to the
        /// selected row, so the view, the input and the row describe the same measurement;
        /// assigning the current value does nothing and raises no notifications.
        /// </summary>
        public MeasurementTableParameterSensorMeasurements CounterInput
        {
            get { return _counterinput; }
            set 
            {
                if (_counterinput != value)
                {
                    _counterinput = value;
                    (InputItem as SensorDatabaseInputAnalogObject).CounterInput = _counterinput;
                    if (MeasurementTableList != null && MeasurementTableList.MeasurementTableItems.Count > 0)
                    {
                        MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurementType = _counterinput;
                    }
                    // Choosing SPhaseRMS selects the first parameter type, but only when that
                    // first entry is None; any other first entry leaves the current parameter type
                    // unchanged.
                    if (_counterinput == MeasurementTableParameterSensorMeasurements.SPhaseRMS && InputItem.ParamTypesList.Count > 0)
                    {
                        if (InputItem.ParamTypesList.First().Key == SensorDatabaseParamTypes.None)
                        {
                            SelectedParamType = InputItem.ParamTypesList.First();
                        }
                    }
                    // SelectedCounterInput and SelectedSensor are read from this value, so their
                    // bindings are refreshed as well.
                    RaisePropertyChanged(() => CounterInput);
                    RaisePropertyChanged(() => SelectedCounterInput);
                    RaisePropertyChanged(() => SelectedSensor);
                }
            }
        }
        /// <summary>
        /// Recomputed on every read by filtering the full counter input list with the input item's
        /// sensor ID, so it follows sensor changes without caching.
        /// </summary>
        public Dictionary<MeasurementTableParameterSensorMeasurements, string> CounterInputList { get { return MeasurementTableSensorHelpers.GetFilteredCounterInputList(_counterinputlist, InputItem.SensorID); } }
        public KeyValuePair<MeasurementTableParameterSensorMeasurements, string> SelectedCounterInput
        {
            get
            {
                // Searches the unfiltered list, so a value hidden by the sensor filter is still
                // found here.
                foreach (KeyValuePair<MeasurementTableParameterSensorMeasurements, string> v in _counterinputlist)
                {
                    if (v.Key == _counterinput)
                    {
                        return v;
                    }
                }
                // When no list entry holds the current value, a pair is built on the fly with its
                // text taken from the value converter, so the getter returns a pair for any
                // current value.
                var c = new MeasurementTableParameterSensorMeasurementValueConverter();
                return new KeyValuePair<MeasurementTableParameterSensorMeasurements, string>(_counterinput, (string)c.Convert(_counterinput, null, null, null));
            }
            // Goes through CounterInput, so the same syncing and notifications run as for a direct
            // assignment.
            set { CounterInput = value.Key; }
        }
        public OverlaySetupLoggerMeasurementAddCounterViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        { }
        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);
            // Only when editing an existing row, its stored sensor measurement is turned into a
            // counter input using the AIN sensor type and the schema. The field is written
            // directly, without the setter's syncing; Initialize routes the value through the
            // setter afterwards.
            if (parameters.MeasurementTableItem != null)
            {
                _counterinput = MeasurementTableParameterHelpers.SensorMeasurement(parameters.MeasurementTableItem.SensorMeasurement, MeasurementTableParameterSensorTypes.AIN, Schema);
            }
        }
        public override async Task Initialize()
        {
            await base.Initialize();

            // Prepare input item
            _inputitem = SensorDatabaseInputHelpers.CreateInputObject(Schema, MeasurementTableParameterSensorTypes.AIN);

            // InitInputItem casts InputItem to the analog input type, so the input object has to
            // be created before this call.
            InitInputItem();

            // counter input inits
            CounterInput = MeasurementTableSensorHelpers.InitCounterType(_counterinput, _counterinputlist);

            // The sensor is seeded from the first row only; with an empty table nothing is seeded.
            if (MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.MeasurementTableItems[0], InputItem);
            }
        }
        internal override async Task Confirm(object args)
        {
            // Rows are added first, so they are already in the table when the base confirmation
            // runs.
            Add(null);

            await base.Confirm(args);
        }
        /// <summary>
        /// A sensor key of ushort.MaxValue marks an unknown device, and rows then come from the
        /// counter input and the AIN type alone; otherwise rows are derived from the input's active
        /// measurements.
        /// </summary>
        internal override void Add(object args)
        {
            // if device unknown, add one
            if (SelectedSensor.Key.Equals(ushort.MaxValue))
            {
                List<MeasurementTableObject> tableitems = MeasurementTableHelpers.MeasurementTableItems(MeasurementTableItemTypes.Analog, MeasurementTableParameterSensorTypes.AIN, _counterinput, Schema, MeasurementTableRowInfos);
                base.Add(tableitems);
            }
            else
            {
                List<SensorDatabaseInputMeasurement> activemeasurements = GetActiveMeasurements(InputItem);

                if (activemeasurements.Count > 0)
                {
                    // The inputs and the active measurements are paired by index with the table
                    // rows in the loop below, so row i is updated from measurement i and input i.
                    var inputs = InputsList(activemeasurements, _counterinput);

                    List<MeasurementTableObject> tableitems = MeasurementTableHelpers.MeasurementTableItems(inputs, activemeasurements, Schema, MeasurementTableRowInfos);

                    base.Add(tableitems);

                    // Update the input after measurement table item addition
                    for (int i = 0; i < MeasurementTableList.MeasurementTableItems.Count; i++)
                    {
                        // update inputitem measurementid for update
                        InputItem.MeasurementID = activemeasurements[i].ID;
                        // MeasurementID is set just before each update so UpdateTableItem works
                        // against that row's measurement; only COUNT and AIN rows are updated, and
                        // rows of any other sensor type stay as built.
                        switch (activemeasurements[i].SensorType)
                        {
                            case MeasurementTableParameterSensorTypes.COUNT:
                            case MeasurementTableParameterSensorTypes.AIN:
                                // update the table item
                                UpdateTableItem(activemeasurements[i].SensorType, MeasurementTableList.MeasurementTableItems[i], InputItem, inputs[i]);
                                break;
                        }
                    }
                }
            }
            // Runs on both branches, including when there were no active measurements and nothing
            // was added.
            UpdateParamType();
        }
        /// <summary>
        /// A new command object is built on each read of this property.
        /// </summary>
        public IMvxAsyncCommand AnalogSettingsCommand => new MvxAsyncCommand(() => AnalogSettings());
        #region Private methods

        private async Task AnalogSettings()
        {
            // IsEnabled stays false for as long as the settings dialog navigation is awaited, and
            // the finally block restores it even when navigation throws.
            IsEnabled = false;
            try
            {
                // navigate nested modal to host the next view
                await NavigationService.Navigate<OverlayDialogAnalogSettingsViewModel, MeasurementNestedParameters, ValueReference<bool>>(new MeasurementNestedParameters() { Schema = Schema, MeasurementTableList = MeasurementTableList });
            }
            finally
            {
                IsEnabled = true;
            }
        }

        private void InitInputItem()
        {
            // Recomputes the counter input from the AIN type, the current value, the available
            // list, the schema and the table, then derives the input type from that result so the
            // two agree.
            _counterinput = MeasurementTableSensorHelpers.InitMeasurementInput(MeasurementTableParameterSensorTypes.AIN, _counterinput, _counterinputlist, Schema, MeasurementTableList);

            (InputItem as SensorDatabaseInputAnalogObject).CounterInput = _counterinput;
            InputItem.InputType = SensorDatabaseInputHelpers.InputTypeFromCounterInput(_counterinput, Schema);

            RaisePropertyChanged(() => SelectedParamType);
            RaisePropertyChanged(() => SelectedSensor);
        }
        #endregion
        #region Vitual methods
        /// <summary>
        /// Extends the base row update with a SelectedSensor notification, so bindings on it
        /// re-read after each row update.
        /// </summary>
        internal override void UpdateTableItem(MeasurementTableParameterSensorTypes sensortype, MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem, MeasurementTableParameterSensorMeasurements measurementinput)
        {
            base.UpdateTableItem(sensortype, tableitem, inputitem, measurementinput);
            RaisePropertyChanged(() => SelectedSensor);
        }
        #endregion
    }
}
