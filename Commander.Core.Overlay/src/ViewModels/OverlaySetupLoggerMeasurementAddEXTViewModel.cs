/*
 * Handles the dialog step that adds external-protocol (EXT) measurement rows, keeping an external
 * protocol number and a measurement number that are mirrored onto every row of the measurement
 * table. Prepare seeds both numbers from the selected row when the table has rows, and the setters
 * then push each change to the selected row and to all rows. Confirm runs Add, which builds rows
 * from the two numbers when the sensor is unknown, or otherwise from the input's active
 * measurements, stamping the protocol number on EXT rows before updating them. Add then refreshes
 * the parameter type.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;


using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupLoggerMeasurementAddEXTViewModel : OverlaySetupLoggerMeasurementAddBaseViewModel, IMvxViewModel<MeasurementAddNestedParameters>
    {
        #region Variables
        /// <summary>
        /// Both numbers start at 1 and keep that value when Prepare finds no rows to copy from.
        /// </summary>
        private byte _externalprotocolnumber = 1;
        private byte _measurementnumber = 1;
        public byte ExternalProtocolNumber
        {
            get { return _externalprotocolnumber; }
            set
            {
                if (_externalprotocolnumber != value)
                {
                    // The value is written to the selected row and then to every row, so all rows
                    // share one protocol number; SelectedExternalProtocol is notified because it
                    // is derived from this value.
                    _externalprotocolnumber = value;
                    RaisePropertyChanged(() => ExternalProtocolNumber);
                    RaisePropertyChanged(() => SelectedExternalProtocol);
                    if (MeasurementTableList.SelectedMeasurementTableItem != null)
                    {
                        MeasurementTableList.SelectedMeasurementTableItem.SensorNumber = _externalprotocolnumber;
                    }
                    foreach (MeasurementTableObject item in MeasurementTableList.MeasurementTableItems)
                    {
                        item.SensorNumber = _externalprotocolnumber;
                    }
                }
            }
        }
        private Dictionary<byte, string> _externalprotocollist;
        public Dictionary<byte, string> ExternalProtocolList { get { return _externalprotocollist; } }
        public KeyValuePair<byte, string> SelectedExternalProtocol
        {
            get
            {
                // Returns the entry matching the current number; if none matches it falls back to
                // the first entry, and First throws when the list is empty.
                foreach (KeyValuePair<byte, string> v in _externalprotocollist)
                {
                    if (v.Key == _externalprotocolnumber)
                    {
                        return v;
                    }
                }
                return _externalprotocollist.First();
            }
            set
            {
                // Routes through ExternalProtocolNumber, so the rows are updated as well.
                ExternalProtocolNumber = value.Key;
            }
        }
        public byte MeasurementNumber
        {
            get { return _measurementnumber; }
            set
            {
                // validate
                if (value < 0) value = 0;
                else if (value > 98) value = 98;

                // Values over 98 are clamped to 98 before the comparison, so entering 120 stores
                // 98, and nothing happens when 98 is already stored.
                if (_measurementnumber != value)
                {
                    _measurementnumber = value;
                    // update selected measurement table item
                    RaisePropertyChanged(() => MeasurementNumber);
                    // As with the protocol number, the value goes to the selected row and then to
                    // every row.
                    if (MeasurementTableList.SelectedMeasurementTableItem != null)
                    {
                        MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement = _measurementnumber;
                    }

                    // update the rest of measurement table items
                    foreach (MeasurementTableObject item in MeasurementTableList.MeasurementTableItems)
                    {
                        item.SensorMeasurement = _measurementnumber;
                    }
                }
            }
        }
        #endregion
        #region Constructor
        public OverlaySetupLoggerMeasurementAddEXTViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        { }
        #endregion
        #region Override methods
        public override void Prepare(MeasurementAddNestedParameters parameters)
        {
            base.Prepare(parameters);
            // Copies both numbers from the selected row straight into the fields, bypassing the
            // setters, so no notifications are raised and no rows are rewritten; an empty table
            // keeps the defaults of 1.
            if (MeasurementTableList != null && MeasurementTableList.MeasurementTableItems.Count > 0)
            {
                _externalprotocolnumber = MeasurementTableList.SelectedMeasurementTableItem.SensorNumber;
                _measurementnumber = MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement;
            }
        }
        #endregion
        #region IConfirm methods overriden
        internal override async Task Confirm(object args)
        {
            // Pending rows are added first, so they are in the table when the base confirmation
            // runs.
            Add(null);

            await base.Confirm(args);
        }
        internal override void Add(object args)
        {
            // if device unknown, add one
            if (SelectedSensor.Key.Equals(ushort.MaxValue))
            {
                // For an unknown device (key ushort.MaxValue), rows are built from the EXT type
                // with the current protocol and measurement numbers.
                List<MeasurementTableObject> tableitems = MeasurementTableHelpers.MeasurementTableItems(MeasurementTableItemTypes.EXT, MeasurementTableParameterSensorTypes.EXT, _externalprotocolnumber, _measurementnumber, Schema, MeasurementTableRowInfos);

                // create table item (it goes throught the dialog overview grid)
                base.Add(tableitems);
            }
            else
            {
                List<SensorDatabaseInputMeasurement> activemeasurements = GetActiveMeasurements(InputItem);

                if (activemeasurements.Count > 0)
                {
                    // Row inputs here come from _analoginput; they are paired by index with the
                    // active measurements and with the table rows in the loop below.
                    var inputs = InputsList(activemeasurements, _analoginput);

                    List<MeasurementTableObject> tableitems = MeasurementTableHelpers.MeasurementTableItems(inputs, activemeasurements, Schema, MeasurementTableRowInfos);

                    base.Add(tableitems);

                    // Update the input after measurement table item addition
                    for (int i = 0; i < MeasurementTableList.MeasurementTableItems.Count; i++)
                    {
                        // update inputitem measurementid for update
                        InputItem.MeasurementID = activemeasurements[i].ID;
                        switch (activemeasurements[i].SensorType)
                        {
                            // Only EXT rows are touched. The protocol number is set before
                            // UpdateTableItem so the update sees it, and rows of other sensor
                            // types stay as built.
                            case MeasurementTableParameterSensorTypes.EXT:
                                // update external protocol number
                                MeasurementTableList.MeasurementTableItems[i].SensorNumber = _externalprotocolnumber;
                                // update the table item
                                UpdateTableItem(activemeasurements[i].SensorType, MeasurementTableList.MeasurementTableItems[i], InputItem, inputs[i]);
                                break;
                        }
                    }
                }
            }
            // Runs whichever branch was taken, even when no rows were added.
            UpdateParamType();
        }
        private void InitInputItem()
        {
            // Fixes the input type to EXT regardless of its previous value, then notifies the
            // parameter type and sensor bindings.
            InputItem.InputType = SensorDatabaseInputTypes.EXT;

            RaisePropertyChanged(() => SelectedParamType);
            RaisePropertyChanged(() => SelectedSensor);
        }
        #endregion
        #region Vitual methods
        internal override void UpdateTableItem(MeasurementTableParameterSensorTypes sensortype, MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem, MeasurementTableParameterSensorMeasurements measurementinput)
        {
            // Adds a SelectedSensor notification after each base row update, so bindings on it
            // re-read the sensor.
            base.UpdateTableItem(sensortype, tableitem, inputitem, measurementinput);
            RaisePropertyChanged(() => SelectedSensor);
        }
        #endregion
    }
}
