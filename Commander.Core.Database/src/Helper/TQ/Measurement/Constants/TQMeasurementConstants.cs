/*
 * Shared constants for tracer measurements: a version string, a prefix, a calculation time window
 * and page indices numbered 0 to 5. The two timestamps are mutable static fields, not constants,
 * and start out spanning the whole DateTime range.
 */
using System;

namespace Commander.Core.Database.Helper.TQ.Measurement.Constants
{
	public class TQMeasurementConstants
	{
		public const string MEASUREMENT_VERSION = "2.1.1";

		public const string PREFIX_MEASUREMENT = "M";

		public static DateTime CALCULATIONSTARTTIMESTAMP = DateTime.MinValue;
		public static DateTime CALCULATIONENDTIMESTAMP = DateTime.MaxValue;

    //0 Measurement
    public const int PAGEINDEX_TQMEASUREMENT_MEASUREMENT = 0;
    //1 Calibration
    public const int PAGEINDEX_TQMEASUREMENT_CALIBRATION = 1;
    //2 Parameter
    public const int PAGEINDEX_TQMEASUREMENT_PARAMETER = 2;
    //3 Uncertainty
    public const int PAGEINDEX_TQMEASUREMENT_UNCERTAINTY = 3;
    //4 Data
    public const int PAGEINDEX_TQMEASUREMENT_DATA = 4;
    //5 Sensors
    public const int PAGEINDEX_TQMEASUREMENT_SENSORS = 5;

  }
}
