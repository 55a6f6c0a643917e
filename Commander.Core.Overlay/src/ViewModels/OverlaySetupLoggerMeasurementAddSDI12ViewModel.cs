/*
 * Edits an SDI-12 measurement table row: a device number, a measurement number, a command and a
 * CRC flag that filters the command choices. Prepare restores these values from the edited row.
 * Initialize creates the SDI-12 input object used when a sensor from the database is chosen. Add
 * builds rows either directly from the two numbers or from the chosen sensor's active
 * measurements. The setters keep every row in the edited list in step with the current values, and
 * Confirm calls Add before the base confirms.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Input.Helpers;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupLoggerMeasurementAddSDI12ViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel
    {
        /// <summary>
        /// New rows start with device 1, measurement 1 and the _M command.
        /// </summary>
        private byte _devicenumber = 1;
        private byte _measurementnumber = 1;
        private MeasurementTableSensorAddOns _sdi12command = MeasurementTableSensorAddOns._M;

        public OverlaySetupLoggerMeasurementAddSDI12ViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {

        }

        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);
            if (MeasurementTableList != null && MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                _devicenumber = MeasurementTableList.SelectedMeasurementTableItem.SensorNumber;
                _measurementnumber = MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement;
                _sdi12command = MeasurementTableList.SelectedMeasurementTableItem.SDI12Command;
                // The CRC flag is not stored in the row; it is recovered from the restored
                // command.
                _sdi12crc = MeasurementTableSensorHelpers.SDI12CRC(_sdi12command);
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // The as cast yields null if the created object is not an SDI-12 input object.
            _inputitem = SensorDatabaseInputHelpers.CreateInputObject(Schema, MeasurementTableParameterSensorTypes.SDI12) as SensorDatabaseInputSDI12Object;
            InitInputItem();
        }

        internal override async Task Confirm(object args)
        {
            // Builds rows from the current values before the base confirm runs.
            Add(null);
            await base.Confirm(args);
        }

        internal override void Add(object args)
        {
            // A selected sensor key of ushort.MaxValue builds rows from the device and measurement
            // numbers alone; any other key builds rows from the database sensor's measurements.
            if (SelectedSensor.Key.Equals(ushort.MaxValue))
            {
                List<MeasurementTableObject> measurementtable_items = MeasurementTableHelpers.MeasurementTableItems(
                    MeasurementTableItemTypes.SDI12,
                    MeasurementTableParameterSensorTypes.SDI12,
                    _devicenumber,
                    _measurementnumber,
                    Schema,
                    MeasurementTableRowInfos
                    );
                // The command is set on the first built row only, and this path returns before
                // UpdateParamType.
                if (measurementtable_items.Count > 0)
                    measurementtable_items[0].SDI12Command = _sdi12command;
                base.Add(measurementtable_items);
                return;
            }

            // Only active measurements of the input item produce rows; when there are none,
            // nothing is added and only UpdateParamType runs.
            List<SensorDatabaseInputMeasurement> active_measurements = GetActiveMeasurements(InputItem);
            if (active_measurements.Count > 0)
            {
                List<MeasurementTableParameterSensorMeasurements> measurementinput_items = InputsList(active_measurements, _analoginput);
                List<MeasurementTableObject> measurementtable_items = MeasurementTableHelpers.MeasurementTableItems(
                    measurementinput_items,
                    active_measurements,
                    Schema,
                    MeasurementTableRowInfos
                    );
                base.Add(measurementtable_items);

                // Rows and measurements are paired by position: row i takes active_measurements[i]
                // and measurementinput_items[i]. The measurement ID is set on the input item just
                // before UpdateTableItem receives it.
                for (int i = 0; i < MeasurementTableList.MeasurementTableItems.Count; i++)
                {
                    InputItem.MeasurementID = active_measurements[i].ID;
                    // Only SDI-12 measurements get the device number and command; other rows keep
                    // what the helper built.
                    if (active_measurements[i].SensorType == MeasurementTableParameterSensorTypes.SDI12)
                    {
                        MeasurementTableList.MeasurementTableItems[i].SensorNumber = _devicenumber;
                        UpdateTableItem(
                            active_measurements[i].SensorType,
                            MeasurementTableList.MeasurementTableItems[i],
                            InputItem,
                            measurementinput_items[i]
                            );
                        MeasurementTableList.MeasurementTableItems[i].SDI12Command = _sdi12command;
                    }
                }
            }
            UpdateParamType();
        }

        public byte DeviceNumber
        {
            set
            {
                // Values above 98 are clamped, so 120 is stored as 98.
                if (value < 0)
                    value = 0;
                else if (value > 98)
                    value = 98;
                // There is no change check here, so every assignment raises the event and rewrites
                // both the selected row and every row in the list.
                _devicenumber = value;
                RaisePropertyChanged(() => DeviceNumber);

                if (MeasurementTableList.SelectedMeasurementTableItem != null)
                    MeasurementTableList.SelectedMeasurementTableItem.SensorNumber = _devicenumber;
                foreach (MeasurementTableObject tableitem in MeasurementTableList.MeasurementTableItems)
                    tableitem.SensorNumber = _devicenumber;
            }

            get { return _devicenumber; }
        }

        public byte MeasurementNumber
        {
            set
            {
                if (value < 0)
                    value = 0;
                else if (value > 98)
                    value = 98;

                // Clamped the same way as DeviceNumber, but the event is raised and rows are
                // rewritten only when the value actually changes.
                if (_measurementnumber != value)
                {
                    _measurementnumber = value;
                    RaisePropertyChanged(() => MeasurementNumber);

                    if (MeasurementTableList.SelectedMeasurementTableItem != null)
                        MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement = _measurementnumber;
                    foreach (MeasurementTableObject tableitem in MeasurementTableList.MeasurementTableItems)
                        tableitem.SensorMeasurement = _measurementnumber;
                }
            }

            get { return _measurementnumber; }
        }

        public MeasurementTableSensorAddOns SDI12Command
        {
            set
            {
                if (_sdi12command != value)
                {
                    _sdi12command = value;
                    // SelectedSDI12Command is derived from the command, so it is raised too; the
                    // new command is then copied to every row in the list.
                    RaisePropertyChanged(() => SDI12Command);
                    RaisePropertyChanged(() => SelectedSDI12Command);

                    foreach (MeasurementTableObject tableitem in MeasurementTableList.MeasurementTableItems)
                        tableitem.SDI12Command = _sdi12command;
                }
            }

            get { return _sdi12command; }
        }

        public Dictionary<MeasurementTableSensorAddOns, string> SDI12CommandComboItems
        {
            get
            {
                // Rebuilt on each read from the full command list, filtered by the CRC flag.
                return MeasurementTableSensorHelpers.GetFilteredSDI12CommandComboItems(
                    MeasurementTableSDI12ComandsList.Instance,
                    _sdi12crc
                    );
            }
        }

        public KeyValuePair<MeasurementTableSensorAddOns, string> SelectedSDI12Command
        {
            set
            {
                SDI12Command = value.Key;
            }
            get
            {
                foreach (KeyValuePair<MeasurementTableSensorAddOns, string> x in SDI12CommandComboItems)
                {
                    if (x.Key == SDI12Command)
                        return x;
                }
                // A command missing from the filtered list falls back to its first entry, which
                // needs the filtered list to hold at least one command.
                return SDI12CommandComboItems.First();
            }
        }

        private bool _sdi12crc;

        public bool SDI12CRC
        {
            set
            {
                if (_sdi12crc != value)
                {
                    _sdi12crc = value;
                    RaisePropertyChanged(() => SDI12CRC);
                    // The combo list is raised so the view reloads the choices for the new flag.
                    // SwitchSDI12Command then maps the current command for that flag, and
                    // assigning it through SDI12Command pushes the result to every row.
                    RaisePropertyChanged(() => SDI12CommandComboItems);
                    SDI12Command = MeasurementTableSensorHelpers.SwitchSDI12Command(
                        _sdi12crc,
                        _sdi12command
                        );
                }
            }

            get
            {
                return _sdi12crc;
            }
        }

        internal override void UpdateTableItem(MeasurementTableParameterSensorTypes sensortype, MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem, MeasurementTableParameterSensorMeasurements measurementinput)
        {
            base.UpdateTableItem(
                sensortype,
                tableitem,
                inputitem,
                measurementinput
                );

            // Raised after the base update so the view refreshes the sensor selection for the
            // changed row.
            RaisePropertyChanged(() => SelectedSensor);
        }

        private async Task SDI12Settings()
        {
            // Disables the view while the settings dialog is open; the finally block re-enables it
            // even if navigation throws.
            IsEnabled = false;
            try
            {
                // The dialog receives the same list instance that this view model edits, along
                // with the schema.
                await NavigationService.Navigate<OverlayDialogSDI12SettingsViewModel, MeasurementNestedParameters, ValueReference<bool>>(new MeasurementNestedParameters { Schema = Schema, MeasurementTableList = MeasurementTableList }, null, default(System.Threading.CancellationToken));
            }
            finally
            {
                IsEnabled = true;
            }
        }

        private void InitInputItem()
        {
            // Marks the input object as SDI-12 and raises the parameter type and sensor selections
            // that read it.
            InputItem.InputType = SensorDatabaseInputTypes.SDI12;
            RaisePropertyChanged(() => SelectedParamType);
            RaisePropertyChanged(() => SelectedSensor);
        }

        /// <summary>
        /// A new command object is created on each read of this property.
        /// </summary>
        public IMvxAsyncCommand SDI12SettingsCommand => new MvxAsyncCommand(() => SDI12Settings());
    }
}
