/*
 * Builds a lookup from analog-input measurement values to display labels for the schema's device
 * type. Each label comes from passing the enum value alone through the sensor-measurement value
 * converter. The constructor fills the dictionary once, and Update is private, so the contents
 * stay fixed after construction. DEV_BYTE_MRL6, DEV_BYTE_MRL7 and DEV_BYTE_MRL8 share four
 * entries, DEV_BYTE_MAE gets eight type entries, and any other device type leaves the dictionary
 * empty.
 */
using Commander.Core.Base.Helpers.Device;
using System;
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableAnalogInputsList : Dictionary<MeasurementTableParameterSensorMeasurements, string>
    {
        public MeasurementTableAnalogInputsList(SchemaObject schema)
        {
            Update(schema);
        }

        private void Update(SchemaObject schema)
        {
            // Clearing first makes Update rebuild the entries from scratch instead of appending,
            // which would otherwise make Add throw on the keys already present.
            Clear();
            var converter = new MeasurementTableParameterSensorMeasurementValueConverter();

			// The cast to int is needed because the case labels are int constants. A device type
			// matching no case adds nothing and raises no error.
			switch ((int)schema.DeviceTypeID)
			{
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					// Only the enum value is passed, with the other three converter arguments
					// null, so each label depends on the member alone. The string cast throws
					// InvalidCastException if the converter returns a non-string.
					Add(MeasurementTableParameterSensorMeasurements.Analog1, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog1, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog2, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog2, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog3N, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog3N, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog4D, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog4D, null, null, null));
					break;
					
				// Unlike the MRL group, this device type gets eight per-input type entries rather
				// than the four measurement entries.
				case DeviceConstants.DEV_BYTE_MAE:
					Add(MeasurementTableParameterSensorMeasurements.Analog1Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog1Type, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog2Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog2Type, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog3Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog3Type, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog4Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog4Type, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog5Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog5Type, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog6Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog6Type, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog7Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog7Type, null, null, null));
					Add(MeasurementTableParameterSensorMeasurements.Analog8Type, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.Analog8Type, null, null, null));
					break;
			}
        }
    }
}
