/*
 * Groups the measurement ranges of one device type in a dictionary keyed by ushort. The
 * DeviceTypeID default of 255 is always replaced by the constructor argument.
 */
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.SensorDatabase.Settings.Param
{
    public class SensorDatabaseParamMeasurementRanges
    {
        public byte DeviceTypeID { get; set; } = 255;

        public SensorDatabaseParamMeasurementRanges(byte devicetype)
        {
            DeviceTypeID = devicetype;
        }

        private readonly Dictionary<ushort, SensorDatabaseParamMeasurementRange> _measurementranges = new Dictionary<ushort, SensorDatabaseParamMeasurementRange>();
        public Dictionary<ushort, SensorDatabaseParamMeasurementRange> MeasurementRanges { get { return _measurementranges; } }
    }
}
