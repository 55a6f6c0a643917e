/*
 * Holds the format version that is written into every saved calibration-parameter block.
 */
namespace Commander.Core.Database.Helper.TQ.CalibrationParam.Constants
{
    internal class TQCalibrationParamConstants
    {
        #region constants

        public const string CALIBRATIONPARAM_VERSION = "2.1.1";

        #endregion constants
    }
}
