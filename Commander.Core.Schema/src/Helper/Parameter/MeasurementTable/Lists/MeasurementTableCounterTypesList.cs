/*
 * Builds the counter measurements offered for the schema's device, keyed by sensor measurement and
 * labelled through the value converter. It gets the COUNT sensor-type id, finds the item indexed
 * "generic-measurement-table-s-mea" in the main menu, and asks that combo item for the
 * configuration stored under the id. The configuration's Count decides how many sensor slots are
 * probed. Update is public and clears first, so it can be called again to rebuild the list for a
 * changed schema.
 */
using Commander.Core.Base.Helpers.Device;
using System;
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableCounterTypesList : Dictionary<MeasurementTableParameterSensorMeasurements, string>
    {
        public MeasurementTableCounterTypesList(SchemaObject schema)
        {
            Update(schema);
        }

        public void Update(SchemaObject schema)
        {
            Clear();

            var converter = new MeasurementTableParameterSensorMeasurementValueConverter();
            // This id is the key later handed to ConfigurationItem to select the counter
            // configuration.
            var id = MeasurementTableParameterHelpers.SensorType(MeasurementTableParameterSensorTypes.COUNT, schema);

            var schemaItem = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-measurement-table-s-mea");
            // If the item is missing or is not an integer combo, the else branch falls back to the
            // single Counter entry. If the combo has no configuration for the id, nothing is added
            // and the dictionary stays empty.
            if (schemaItem != null && schemaItem is SchemaColumnItemIntegerCombo)
            {
                var configItem = (schemaItem as SchemaColumnItemIntegerCombo).ConfigurationItem(id);
                if (configItem != null)
                {
                    if (configItem.Count > 0)
                    {
                        // Slots are probed 1-based through Count inclusive; for example, a Count
                        // of 3 asks for the measurements of slots 1, 2 and 3.
                        for (byte i = 1; i <= configItem.Count; i++)
                        {
                            var sensor = MeasurementTableParameterHelpers.SensorMeasurement(i, MeasurementTableParameterSensorTypes.COUNT, schema);

                            // Only these five counter members are kept, and any other measurement
                            // a slot maps to is skipped. Add throws ArgumentException if two slots
                            // map to the same member.
                            switch (sensor)
                            {
                                case MeasurementTableParameterSensorMeasurements.Counter:
                                case MeasurementTableParameterSensorMeasurements.Counter1:
                                case MeasurementTableParameterSensorMeasurements.Counter2:
                                case MeasurementTableParameterSensorMeasurements.Counter2a:
                                case MeasurementTableParameterSensorMeasurements.Counter2ab:
                                    Add(sensor, (string)converter.Convert(sensor, null, null, null));
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // With a configuration whose Count is zero, a per-device default is used:
                        // DEV_BYTE_MRL6 gets Counter1, DEV_BYTE_MAE gets Counter, and other device
                        // types get nothing.
                        switch ((int)schema.DeviceTypeID)
                        {
                            case DeviceConstants.DEV_BYTE_MRL6:
                                if (!ContainsKey(MeasurementTableParameterSensorMeasurements.Counter1))
                                    Add(MeasurementTableParameterSensorMeasurements.Counter1, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Counter1, null, null, null));
                                break;
                            case DeviceConstants.DEV_BYTE_MAE:
                                if (!ContainsKey(MeasurementTableParameterSensorMeasurements.Counter))
                                    Add(MeasurementTableParameterSensorMeasurements.Counter, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Counter, null, null, null));
                                break;
                        }
                    }
                }
            }
            else
            {
                // This is the fallback when the menu has no usable combo item: the generic Counter
                // entry alone.
                Add(MeasurementTableParameterSensorMeasurements.Counter, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Counter, null, null, null));
            }
        }
    }
}
