/*
 * One warning threshold: the level to raise, how to compare it with the measurement, and the
 * limit. Value starts as NaN, which MeasurementItem.CheckWarning skips, so the rule stays inert
 * until a limit is set.
 */
using Commander.Core.Schema.Helper.Measurement.Constants;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Measurement
{
    public class MeasurementWarningItem
    {
        #region properties
        public MeasurementWarningModes Warning { get; set; }
        public ValueCompareModes CompareMode { get; set; }
        public double Value { get; set; } = double.NaN;
        #endregion
    }
}
