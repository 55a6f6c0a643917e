/*
 * Holds the minimum number of calibration points as a shared constant.
 */
namespace Commander.Core.Tracer.Helpers.Calibration
{
    public class CalibrationProcessConstants
    {

        public const int CALIBRATION_POINTS_MINIMUM = 3;

    }
}
