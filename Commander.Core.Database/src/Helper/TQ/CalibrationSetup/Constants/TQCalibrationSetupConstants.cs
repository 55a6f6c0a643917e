/*
 * Holds the calibration setup format version, the same value the save code writes as a literal,
 * and a short prefix string.
 */
namespace Commander.Core.Database.Helper.TQ.CalibrationSetup.Constants
{
    internal class TQCalibrationSetupConstants
    {
        internal const string CALIBRATIONSETUP_VERSION = "2.1.1";
        internal const string PREFIX_CALIBRATIONSETUP = "CS";
    }
}
