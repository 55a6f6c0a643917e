/*
 * Configures a wind sensor and turns its sensor-database measurements into measurement table rows.
 * Initialize creates the WIND input object, then resolves the wind input and input type. When
 * editing, it loads the input item from the first existing row. Add, run from Confirm, builds
 * default wind rows when no sensor preset is chosen. Otherwise it builds one row per active
 * measurement, fills WIND rows from the input item, and resolves the two references of each RECYCM
 * row into table positions. The analog settings dialog is opened on the same schema and table list
 * while the page is disabled.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Input.Helpers;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// Add-measurement page for wind sensors, including sonic sub-measurements.
    /// </summary>
    public class OverlaySetupLoggerMeasurementAddWindViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel, IMvxViewModel<MeasurementAddNestedParameters>
    {
        public OverlaySetupLoggerMeasurementAddWindViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// Only forwards to the base; this page seeds nothing of its own before Initialize.
        /// </summary>
        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Must run after base.Initialize, which provides Schema; InitInputItem and Add reach
            // this object through InputItem.
            _inputitem = SensorDatabaseInputHelpers.CreateInputObject(Schema, MeasurementTableParameterSensorTypes.WIND);

            InitInputItem();
            
            // When editing, the input item is filled from the first existing row.
            if (MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                // Only row 0 is read to seed the input item, even when the table holds several
                // rows.
                MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.MeasurementTableItems[0], InputItem);
            }
        }

        internal override async Task Confirm(object args)
        {
            // Rows are rebuilt from the current sensor selection before base.Confirm runs.
            Add(null);

            await base.Confirm(args);
        }

        public IMvxAsyncCommand AnalogSettingsCommand
        {
            get
            {
                // A new command object is created each time the property is read.
                return new MvxAsyncCommand(() => AnalogSettings());
            }
        }

        private async Task AnalogSettings()
        {
            // Disables the page while the dialog is open. The finally block re-enables it even if
            // navigation throws.
            IsEnabled = false;

            try
            {
                // The dialog receives the schema and the table list this page works on; its bool
                // result is not read here.
                await NavigationService.Navigate<OverlayDialogAnalogSettingsViewModel, MeasurementNestedParameters, ValueReference<bool>>(new MeasurementNestedParameters()
                {
                    Schema = Schema,
                    MeasurementTableList = MeasurementTableList
                }); 
            }
            finally
            {
                IsEnabled = true;
            }
        }

        internal override void Add(object args)
        {
            // Read once, so the whole method works on a single sensor choice.
            KeyValuePair<ushort, string> newsensor = SelectedSensor;

            // 0xffff means no sensor preset, so default wind rows are added.
            if (newsensor.Key == 0xffff)
            {
                List<MeasurementTableObject> newlist = MeasurementTableHelpers.MeasurementTableItems(MeasurementTableItemTypes.Wind, MeasurementTableParameterSensorTypes.WIND, MeasurementTableParameterSensorMeasurements.Wind, Schema, MeasurementTableRowInfos);

                // add columns
                base.Add(newlist);
                // Returning here also skips UpdateParamType at the end, which runs only on the
                // preset path, including when no measurement is active.
                return;
            }
            else
            {
                List<SensorDatabaseInputMeasurement> activemeasurements = GetActiveMeasurements(InputItem);

                if (activemeasurements.Count > 0)
                {
                    // Each measurement input is later read with the same index as its active
                    // measurement.
                    List<MeasurementTableParameterSensorMeasurements> measurementinputs = InputsList(activemeasurements, _analoginput);
                    List<MeasurementTableObject> newlist = MeasurementTableHelpers.MeasurementTableItems(measurementinputs, activemeasurements, Schema, MeasurementTableRowInfos);

                    // add columns
                    base.Add(newlist);

                    // The loop walks the table but indexes activemeasurements and
                    // measurementinputs with the same i, so it relies on the table holding one row
                    // per active measurement, in the same order.
                    for (int i = 0; i < MeasurementTableList.MeasurementTableItems.Count; i++)
                    {
                        // Set before each row because the sonic lookups below read
                        // InputItem.MeasurementID, and UpdateTableItem receives the input item
                        // carrying that ID.
                        InputItem.MeasurementID = activemeasurements[i].ID;

                        // Rows of any other sensor type pass through the switch unchanged.
                        switch (activemeasurements[i].SensorType)
                        {
                            case MeasurementTableParameterSensorTypes.WIND:
                                // set new values
                                UpdateTableItem(activemeasurements[i].SensorType, MeasurementTableList.MeasurementTableItems[i], InputItem, measurementinputs[i]);
                                break;

                            // Sonic rows point at other measurements of the same sensor. The
                            // referenced measurement ID is turned into that row's table position
                            // as Index+1. For example, if it matches element 2 and that row has
                            // Index 4, the value stored is 5.
                            case MeasurementTableParameterSensorTypes.RECYCM:

                                bool found_sonicnumber = false;
                                byte sonicnumber = InputItem.Sensor.MeasurementSensorNumber(MeasurementTableParameterSensorTypes.RECYCM, Schema.DeviceTypeID, InputItem.MeasurementID);
                                
                                for (int element = 0; element < activemeasurements.Count; element++)
                                {
                                    // The element < newlist.Count check keeps the lookup inside
                                    // the rows just built; an ID with no such row leaves found
                                    // false and SensorNumber untouched.
                                    if (activemeasurements[element].ID == sonicnumber && element < newlist.Count)
                                    {
                                        found_sonicnumber = true;
                                        sonicnumber = (byte)(newlist[element].Index + 1);
                                        break;
                                    }
                                }

                                if (found_sonicnumber)
                                {
                                    MeasurementTableList.MeasurementTableItems[i].SensorNumber = sonicnumber;
                                }

                                bool found_sonicmeasurement = false;
                                // Same translation as above, for the referenced measurement,
                                // resolved against the same new rows.
                                byte sonicmeasurement = InputItem.Sensor.MeasurementSensorMeasurement(MeasurementTableParameterSensorTypes.RECYCM, Schema.DeviceTypeID, InputItem.MeasurementID);

                                for (int element = 0; element < activemeasurements.Count; element++)
                                {
                                    if (activemeasurements[element].ID == sonicmeasurement && element < newlist.Count)
                                    {
                                        found_sonicmeasurement = true;
                                        sonicmeasurement = (byte)(newlist[element].Index + 1);
                                        break;
                                    }
                                }

                                if (found_sonicmeasurement)
                                {
                                    MeasurementTableList.MeasurementTableItems[i].SensorMeasurement = sonicmeasurement;
                                }

                                // Sensor values are applied only when both references resolved.
                                // Otherwise the row is reset to defaults.
                                if (found_sonicnumber && found_sonicmeasurement)
                                {
                                    // With both references resolved, the row keeps the positions
                                    // written above and gets sensor values, passing None in place
                                    // of its measurementinputs entry.
                                    UpdateTableItem(activemeasurements[i].SensorType, MeasurementTableList.MeasurementTableItems[i], InputItem, MeasurementTableParameterSensorMeasurements.None);
                                }
                                else
                                {
                                    MeasurementTableList.MeasurementTableItems[i].Default(true);
                                }

                                break;
                        }
                    }
                }
            }

            UpdateParamType();
        }

        private void InitInputItem()
        {
            // The wind input must be resolved before the input type is derived from it.
            _windinput = MeasurementTableSensorHelpers.InitMeasurementInput(MeasurementTableParameterSensorTypes.WIND, _windinput, _windinputlist, Schema, MeasurementTableList);

            // Runs after the wind input is resolved, so the input type follows the current wind
            // input.
            InputItem.InputType = SensorDatabaseInputHelpers.InputTypeFromWindInput();
            RaisePropertyChanged(() => SelectedParamType);
            RaisePropertyChanged(() => SelectedSensor);
        }

        internal override void UpdateTableItem(MeasurementTableParameterSensorTypes sensortype, MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem, MeasurementTableParameterSensorMeasurements measurementinput)
        {
            base.UpdateTableItem(sensortype, tableitem, inputitem, measurementinput);
           
            // Raised after every row update, so the sensor picker is refreshed once per updated
            // row.
            RaisePropertyChanged(() => SelectedSensor);
        }
    }
}
