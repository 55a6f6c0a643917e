/*
 * Collects the default values and allowed ranges for the radar level parameters. Each parameter is
 * grouped as default, minimum and maximum, and some byte values also have a maximum text length.
 * Because they are const, these values are compiled into every place that uses them.
 */
namespace Commander.Core.Schema.Helper.Parameter.RadarLevel.Constants
{
    public class RadarLevelConstants
    {
        #region MeanValueNumber

        public const byte MEANVALUENUMBER_DEFAULT = 1;
        public const byte MEANVALUENUMBER_MINIMUM = 1;
        public const byte MEANVALUENUMBER_MAXIMUM = 120;
        /// <summary>
        /// A maximum length of 3 fits the widest allowed value, 120.
        /// </summary>
        public const int MEANVALUENUMBER_MAXLENGTH = 3;

        #endregion


        #region FilterType

        /// <summary>
        /// MedianValue encodes as id 4 in RadarLevelParameterHelpers.FilterType.
        /// </summary>
        public const RadarCommon.Constants.RadarCommonParameterFilterType FILTERTYPE_DEFAULT = RadarCommon.Constants.RadarCommonParameterFilterType.MedianValue;

        #endregion


        #region WQFixationLevel

        /// <summary>
        /// The level-type values below all share the same range, -9999999 up to 99999999, with a
        /// default of 0.
        /// </summary>
        public const double WQ_FIXATIONLEVEL_DEFAULT = 0.0D;
        public const double WQ_FIXATIONLEVEL_MINIMUM = -9999999.0D;
        public const double WQ_FIXATIONLEVEL_MAXIMUM = 99999999.0D;

        #endregion


        #region WMA Overflow Level

        public const double WMA_MAXIMUMLEVEL_DEFAULT = 0.0D;
        public const double WMA_MAXIMUMLEVEL_MINIMUM = -9999999.0D;
        public const double WMA_MAXIMUMLEVEL_MAXIMUM = 99999999.0D;

        #endregion


        #region WLLLowLevelBorder

        public const double WLL_LOWLEVELBORDER_DEFAULT = 0.0D;
        public const double WLL_LOWLEVELBORDER_MINIMUM = -9999999.0D;
        public const double WLL_LOWLEVELBORDER_MAXIMUM = 99999999.0D;

        #endregion


        #region WCFCeaseToFlowLevel

        public const double WCF_CEASETOFLOWLEVEL_DEFAULT = 0.0D;
        public const double WCF_CEASETOFLOWLEVEL_MINIMUM = -9999999.0D;
        public const double WCF_CEASETOFLOWLEVEL_MAXIMUM = 99999999.0D;

        #endregion


        #region 4MA Signal Level

        public const double WXT_4MALEVEL_DEFAULT = 0.0D;
        public const double WXT_4MALEVEL_MINIMUM = -9999999.0D;
        public const double WXT_4MALEVEL_MAXIMUM = 99999999.0D;

        #endregion


        #region Supply

        public const CommonSettings.Constants.CommonSettingsParameterSupply SUPPLY_DEFAULT = CommonSettings.Constants.CommonSettingsParameterSupply.AlwaysOn;

        #endregion


        #region WarmupTime

        /// <summary>
        /// The bounds 0 and 255 cover the whole byte range, so any byte value passes. The length of
        /// 3 matches the three digits of 255.
        /// </summary>
        public const byte WARMUPTIME_DEFAULT = 60;
        public const byte WARMUPTIME_MINIMUM = 0;
        public const byte WARMUPTIME_MAXIMUM = 255;
        public const int WARMUPTIME_MAXLENGTH = 3;

        #endregion


        #region InputSpan

        /// <summary>
        /// This is the only double default in the class that is not zero.
        /// </summary>
        public const double INPUTSPAN_DEFAULT = -35D;
        public const double INPUTSPAN_MINIMUM = -9999999D;
        public const double INPUTSPAN_MAXIMUM = 99999999D;

        #endregion


        #region MeasurementsPerCycle

        public const byte MEASUREMENTSPERCYCLE_DEFAULT = 3;
        public const byte MEASUREMENTSPERCYCLE_MINIMUM = 1;
        public const byte MEASUREMENTSPERCYCLE_MAXIMUM = 50;

        #endregion


        #region LevelSource

        /// <summary>
        /// Internal encodes as id 1 in RadarLevelParameterHelpers.LevelSource.
        /// </summary>
        public const RadarLevelParameterLevelSource LEVELSOURCE_DEFAULT = RadarLevelParameterLevelSource.Internal;

        #endregion


        #region Device Number

        /// <summary>
        /// Device and channel numbers accept 0 to 99 but default to 1.
        /// </summary>
        public const byte DEVICENUMBER_DEFAULT = 1;
        public const byte DEVICENUMBER_MINIMUM = 0;
        public const byte DEVICENUMBER_MAXIMUM = 99;

        #endregion


        #region Channel Number

        public const byte CHANNELNUMBER_DEFAULT = 1;
        public const byte CHANNELNUMBER_MINIMUM = 0;
        public const byte CHANNELNUMBER_MAXIMUM = 99;

        #endregion


        #region AdjustmentValue

        public const double ADJUSTMENTVALUE_DEFAULT = 0D;
        public const double ADJUSTMENTVALUE_MINIMUM = -9999999D;
        public const double ADJUSTMENTVALUE_MAXIMUM = 99999999D;

        #endregion
    }
}
