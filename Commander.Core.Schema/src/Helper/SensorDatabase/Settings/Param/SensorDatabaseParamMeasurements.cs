/*
 * Groups the measurements of one device type in a dictionary keyed by ushort. The DeviceTypeID
 * default of 255 is always replaced by the constructor argument.
 */
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseParamMeasurements
    {
        public byte DeviceTypeID { get; set; } = 255;

        public SensorDatabaseParamMeasurements(byte devicetype)
        {
            DeviceTypeID = devicetype;
        }

        private readonly Dictionary<ushort, SensorDatabaseParamMeasurement> _measurements = new Dictionary<ushort, SensorDatabaseParamMeasurement>();
        public Dictionary<ushort, SensorDatabaseParamMeasurement> Measurements { get { return _measurements; } }
    }
}
