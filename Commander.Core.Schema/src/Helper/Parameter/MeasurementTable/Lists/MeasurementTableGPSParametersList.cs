/*
 * Offers up to four GPS measurements in the fixed order latitude, longitude, altitude and
 * satellites. How many appear depends on the size of the list that
 * MeasurementTableHelpers.SensorNumberList returns for this schema and the argument 11. Update
 * clears first, so it can be called again to rebuild the list.
 */
using System.Collections.Generic;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    public class MeasurementTableGPSParametersList : Dictionary<MeasurementTableParameterSensorMeasurements, string>
    {
        public MeasurementTableGPSParametersList(SchemaObject schema)
        {
            Update(schema);
        }

        public void Update(SchemaObject schema)
        {
            Clear();

            var converter = new MeasurementTableParameterSensorMeasurementValueConverter();

            var num = MeasurementTableHelpers.SensorNumberList(schema, 11).Count;

            // Each threshold admits one more entry in order. For example, num 2 adds latitude and
            // longitude, num 0 leaves the dictionary empty, and num 4 or more adds all four.
            if (num > 0)
                Add(MeasurementTableParameterSensorMeasurements.GPSLatitude, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.GPSLatitude, null, null, null));
            if (num > 1)
                Add(MeasurementTableParameterSensorMeasurements.GPSLongitude, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.GPSLongitude, null, null, null));
            if (num > 2)
                Add(MeasurementTableParameterSensorMeasurements.GPSAltitude, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.GPSAltitude, null, null, null));
            if (num > 3)
                Add(MeasurementTableParameterSensorMeasurements.GPSSatellites, (string)converter.Convert(MeasurementTableParameterSensorMeasurements.GPSSatellites, null, null, null));
        }
    }
}
