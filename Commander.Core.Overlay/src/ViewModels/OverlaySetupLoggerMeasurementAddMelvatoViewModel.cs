/*
 * Lets the user add measurement-table rows for a Melvato device from the selected entry of
 * DeviceList, either from a sensor database entry or as default rows. Prepare seeds the device and
 * measurement numbers from the selected table row. Initialize then creates the SBP input object
 * and builds the connected-device list. ConnectedDevice and DeviceNumber keep each other in step:
 * picking a device copies its number and sensor, and entering a number picks the matching device.
 * Confirm calls Add, which builds the rows and stamps the device number onto them before the base
 * confirmation runs.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Input.Helpers;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Commander.Core.Stations.Models;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// Receives MeasurementAddNestedParameters through Prepare, which MvvmCross calls before
    /// Initialize.
    /// </summary>
    public class OverlaySetupLoggerMeasurementAddMelvatoViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel, IMvxViewModel<MeasurementAddNestedParameters>
    {
        /// <summary>
        /// Maps a display label to a device and is built by UpdateConnectedDevices. A single entry
        /// with a null value stands for a device that is not in the list. The field stays null
        /// until Initialize runs.
        /// </summary>
        private Dictionary<string, StationDevice> _connecteddevices;
        public Dictionary<string, StationDevice> ConnectedDevices => _connecteddevices;

        private StationDevice _connecteddevice;
        /// <summary>
        /// Setting a device copies its number and preset sensor. Setting null picks the next free
        /// device number and clears the sensor. Change events fire only when the reference changes.
        /// </summary>
        public StationDevice ConnectedDevice
        {
            get { return _connecteddevice; }
            set
            {
                if (_connecteddevice != value)
                {
                    _connecteddevice = value;

                    if (_connecteddevice != null)
                    {
                        // device number 
                        DeviceNumber = _connecteddevice.DeviceNumber;

                        // select sensor
                        ushort newsensor = (ushort)SensorDatabaseHelper.GetSensorFromMelvatoDevice(_connecteddevice.DeviceTypeID, _connecteddevice.ConfigID, _connecteddevice.OverlayNumber);

                        if (InputItem.SensorInfoList.ContainsKey(newsensor))
                        {
                            InputItem.SensorID = newsensor;
                        }
                        else
                        {
                            // The sensor is not in the current list, so ParamType is reset to None
                            // and the same lookup is repeated. If it still fails, 0xffff marks
                            // that no sensor is preset.
                            InputItem.ParamType = SensorDatabaseParamTypes.None;

                            if (InputItem.SensorInfoList.ContainsKey(newsensor))
                            {
                                InputItem.SensorID = newsensor;
                            }
                            else
                            {
                                InputItem.SensorID = 0xffff;
                            }
                        }
                    }
                    else
                    {
                        // device number 
                        byte newdevicenumber = 1;

                        // Yields one above the highest device number in use, and at least 1. For
                        // devices 1 and 4 in either order, the result is 5. At 255 the byte cast
                        // gives 0.
                        foreach (KeyValuePair<string, StationDevice> item in _connecteddevices)
                        {
                            if (item.Value != null)
                            {
                                if (newdevicenumber <= item.Value.DeviceNumber)
                                {
                                    newdevicenumber = (byte)(item.Value.DeviceNumber + 1);
                                }
                            }
                        }

                        // No device has this number, so the setter's search sets ConnectedDevice
                        // to null, which it already is, and the recursion ends there.
                        DeviceNumber = newdevicenumber;

                        // select sensor
                        InputItem.SensorID = 0xffff;
                    }

                    // SelectedConnectedDevice, SelectedParamType and SelectedSensor all depend on
                    // the device, so each of them is refreshed.
                    RaisePropertyChanged(() => ConnectedDevice);
                    RaisePropertyChanged(() => SelectedConnectedDevice);
                    RaisePropertyChanged(() => SelectedParamType);
                    RaisePropertyChanged(() => SelectedSensor);
                }
            }
        }

        /// <summary>
        /// Searches by reference for the entry that holds the current device. A null device matches
        /// the null-valued other entry when that entry exists. With no match, the result is an
        /// empty label paired with null.
        /// </summary>
        public KeyValuePair<string, StationDevice> SelectedConnectedDevice
        {
            get
            {
                foreach (KeyValuePair<string, StationDevice> item in _connecteddevices)
                {
                    if (item.Value == _connecteddevice)
                    {
                        return item;
                    }
                }

                return new KeyValuePair<string, StationDevice>("", null);
            }
            set
            {
                // Goes through the ConnectedDevice setter and then raises ConnectedDevice again,
                // even when nothing changed.
                ConnectedDevice = value.Value;
                RaisePropertyChanged(() => ConnectedDevice);
            }
        }

        private byte _devicenumber = 1;
        /// <summary>
        /// Values above 98 are stored as 98.
        /// </summary>
        public byte DeviceNumber
        {
            get { return _devicenumber; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 98)
                {
                    value = 98;
                }

                if (_devicenumber != value)
                {
                    _devicenumber = value;
                    RaisePropertyChanged(() => DeviceNumber);

                    // Picks the device whose number matches, or null. This cannot loop: the chosen
                    // device's number equals the stored one, so the nested DeviceNumber set does
                    // nothing. With no match and a device previously chosen, the null branch of
                    // ConnectedDevice assigns the next free number, which replaces the one just
                    // entered.
                    if (_connecteddevices.Count > 0)
                    {
                        // select connected device 
                        bool found = false;

                        foreach (KeyValuePair<string, StationDevice> item in _connecteddevices)
                        {
                            if (item.Value != null)
                            {
                                if (item.Value.DeviceNumber == _devicenumber)
                                {
                                    ConnectedDevice = item.Value;
                                    found = true;
                                    break;
                                }
                            }
                        }

                        if (!found)
                        {
                            ConnectedDevice = null;
                        }
                    }

                    // Every row in the table gets the new number, not only the selected row.
                    foreach (MeasurementTableObject item in MeasurementTableList.MeasurementTableItems)
                    {
                        item.SensorNumber = _devicenumber;
                    }
                }
            }
        }

        private byte _measurementnumber = 1;
        public byte MeasurementNumber
        {
            get { return _measurementnumber; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 98)
                {
                    value = 98;
                }

                if (_measurementnumber != value)
                {
                    _measurementnumber = value;
                    RaisePropertyChanged(() => MeasurementNumber);

                    // Unlike DeviceNumber, only the selected row receives the measurement number.
                    MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement = _measurementnumber;
                }
            }
        }

        public OverlaySetupLoggerMeasurementAddMelvatoViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);

            if (MeasurementTableList != null)
            {
                if (MeasurementTableList.MeasurementTableItems.Count > 0)
                {
                    // The backing fields are written directly because the setters read
                    // _connecteddevices, which stays null until Initialize builds it. With no
                    // rows, both numbers stay at 1.
                    _devicenumber = MeasurementTableList.SelectedMeasurementTableItem.SensorNumber;
                    _measurementnumber = MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement;

                    if (MeasurementTableList.SelectedMeasurementTableItem.UnitList == null)
                    {
                        MeasurementTableList.SelectedMeasurementTableItem.UnitList = MeasurementTableHelpers.UnitListFromUnit(MeasurementTableList.SelectedMeasurementTableItem.Unit);
                    }
                }
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Creates the SBP sensor database input object that sensor and measurement selection
            // work on.
            _inputitem = SensorDatabaseInputHelpers.CreateInputObject(Schema, MeasurementTableParameterSensorTypes.SBP) as SensorDatabaseInputMelvatoObject;

            InitInputItem();
            // Builds the device list. For a new row the first entry is applied through
            // ConnectedDevice, which sets DeviceNumber and the sensor; an edited row keeps its number.
            UpdateConnectedDevices();
        }

        internal override async Task Confirm(object args)
        {
            // Rows are added before the base confirmation runs.
            Add(null);

            await base.Confirm(args);
        }

        internal override void Add(object args)
        {
            KeyValuePair<ushort, string> newsensor = SelectedSensor;

            // 0xffff means no sensor preset, so default Melvato rows are built for the device
            // number.
            if (newsensor.Key == 0xffff)
            {
                List<MeasurementTableObject> newList = MeasurementTableHelpers.MeasurementTableItems(MeasurementTableItemTypes.Melvato, MeasurementTableParameterSensorTypes.SBP, _devicenumber, Schema, MeasurementTableRowInfos);

                base.Add(newList);
                return;
            }
            else
            {
                // With a sensor preset, rows come from the input item's active measurements. If
                // none are active, nothing is added, but UpdateParamType still runs.
                List<SensorDatabaseInputMeasurement> activemeasurements = GetActiveMeasurements(InputItem);

                if (activemeasurements.Count > 0)
                {
                    List<MeasurementTableParameterSensorMeasurements> measurementinputs = InputsList(activemeasurements, _analoginput);
                    List<MeasurementTableObject> newList = MeasurementTableHelpers.MeasurementTableItems(measurementinputs, activemeasurements, Schema, MeasurementTableRowInfos);

                    // add
                    base.Add(newList);

                    // Only rows of Melvato type get the device number and the sensor database
                    // values.
                    for (int i = 0; i < MeasurementTableList.MeasurementTableItems.Count; i++)
                    {
                        // Rows, active measurements and measurement inputs are paired by index.
                        // MeasurementID is set on the shared InputItem before UpdateTableItem
                        // receives it for that row.
                        InputItem.MeasurementID = activemeasurements[i].ID;

                        if (activemeasurements[i].SensorType == MeasurementTableParameterSensorTypes.SBP)
                        {
                            MeasurementTableList.MeasurementTableItems[i].SensorNumber = _devicenumber;
                            UpdateTableItem(activemeasurements[i].SensorType, MeasurementTableList.MeasurementTableItems[i], InputItem, measurementinputs[i]);
                        }
                    }
                }
            }

            // Only reached on the sensor path, because the default-row path returns early.
            UpdateParamType();
        }

        private void InitInputItem()
        {
            InputItem.InputType = SensorDatabaseInputTypes.SBP;
            RaisePropertyChanged(() => SelectedParamType);
            RaisePropertyChanged(() => SelectedSensor);
        }

        internal override void UpdateTableItem(MeasurementTableParameterSensorTypes sensortype, MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem, MeasurementTableParameterSensorMeasurements measurementinput)
        {
            base.UpdateTableItem(sensortype, tableitem, inputitem, measurementinput);
            
            // SelectedSensor is refreshed after each row update.
            RaisePropertyChanged(() => SelectedSensor);
        }

        private void UpdateConnectedDevices()
        {
            // The list is rebuilt from scratch on each call.
            _connecteddevices = new Dictionary<string, StationDevice>();

            foreach (StationDevice item in DeviceList.SelectedDevice.Devices)
            {
                // Each key joins a two-digit device number and the device name, so device 3 named
                // Pump gives "03 Pump". Dictionary.Add throws ArgumentException if two devices
                // produce the same key.
                _connecteddevices.Add($"{item.DeviceNumber:D2} {item.Device}", item);
            }

            if (_connecteddevices.Count > 0)
            {
                // The other entry's label is the first character of the first key plus X, so "03
                // Pump" gives "0X" and "12 Gate" gives "1X". The localized BaseOther text follows
                // it.
                string oknumber = $"{_connecteddevices.First().Key.Substring(0, 1)}X";

                _connecteddevices.Add($"{oknumber} {LngMng.GetString("BaseOther")}", null);
            }

            if (_connecteddevices.Count > 0 && MeasurementTableList != null && MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                // Editing: match the seeded device number without running the setter's side effects.
                _connecteddevice = _connecteddevices.Values.FirstOrDefault(d => d != null && d.DeviceNumber == _devicenumber);
                RaisePropertyChanged(() => ConnectedDevice);
                RaisePropertyChanged(() => SelectedConnectedDevice);
            }
            else if (_connecteddevices.Count > 0)
            {
                ConnectedDevice = _connecteddevices.First().Value;
            }
            else
            {
                // With no devices, nothing is selected and DeviceNumber keeps its current value.
                _connecteddevice = null;
            }
        }
    }
}
