/*
 * Public constants for sensor calibrations: a version string, a two-letter prefix, an all-ones
 * default calibration ID and a sensor count.
 */
namespace Commander.Core.Database.Helper.TQ.SensorCalibration.Constants
{
    public class TQSensorCalibrationConstants
    {
        public const string SENSORCALIBRATION_VERSION = "2.1.1";

        public const string PREFIX_SENSORCALIBRATION = "SC";

        public const uint CALIBRATIONID_DEFAULT = 0xFFFFFFFF;

        public const int CALIBRATION_TABLE_SENSOR_NUMBER = 6;
    }
}
