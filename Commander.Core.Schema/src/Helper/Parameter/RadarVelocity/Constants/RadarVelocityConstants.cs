/*
 * Holds the compile-time defaults, allowed ranges and field lengths for the radar velocity
 * parameters, plus the names used for the RadarVelocity XML root and its parameter entries. Most
 * numeric parameters come as a group of DEFAULT, MINIMUM, MAXIMUM and often MAXLENGTH constants,
 * and every default shown lies inside its own minimum and maximum. The enum-typed parameters have
 * only a default. Because these are const fields, their values are compiled into any assembly that
 * reads them.
 */
namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    public class RadarVelocityConstants
    {
        #region Default definitions

        /// <summary>
        /// The enum defaults have no range constants, since their allowed values are the members of
        /// each enum type.
        /// </summary>
        public const RadarVelocityParameterViewingDirection VIEWINGDIRECTION_DEFAULT = RadarVelocityParameterViewingDirection.Upstream;
        public const RadarVelocityParameterPossibleFlowDirection POSSIBLEFLOWDIRECTION_DEFAULT = RadarVelocityParameterPossibleFlowDirection.JustDownstream;
        public const int RIVERINCLINATION_DEFAULT = 0;
        public const int RIVERINCLINATION_MINIMUM = 0;
        public const int RIVERINCLINATION_MAXIMUM = 90;
        /// <summary>
        /// Each MAXLENGTH equals the character count of its range's widest value: 90 and 60 need
        /// two digits, 240, 120 and 100 need three, and 1000 needs four.
        /// </summary>
        public const int RIVERINCLINATION_MAXLENGTH = 2;
        public const int YAWANGLE_DEFAULT = 0;
        public const int YAWANGLE_MINIMUM = 0;
        public const int YAWANGLE_MAXIMUM = 60;
        public const int YAWANGLE_MAXLENGTH = 2;
        public const int MEASUREMENTDURATION_DEFAULT = 20;
        public const int MEASUREMENTDURATION_MINIMUM = 5;
        public const int MEASUREMENTDURATION_MAXIMUM = 240;
        public const int MEASUREMENTDURATION_MAXLENGTH = 3;
        public const int FILTERNUMBER_DEFAULT = 1;
        public const int FILTERNUMBER_MINIMUM = 1;
        public const int FILTERNUMBER_MAXIMUM = 120;
        public const int FILTERNUMBER_MAXLENGTH = 3;
        /// <summary>
        /// The filter type enum belongs to the RadarCommon constants namespace, so this default
        /// names it fully qualified.
        /// </summary>
        public const Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants.RadarCommonParameterFilterType FILTERTYPE_DEFAULT = Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants.RadarCommonParameterFilterType.MovingAverage;
        /// <summary>
        /// The minimum and maximum velocity parameters share the range 0 to 99999.999, and their
        /// defaults (0.15 and 10) keep the minimum below the maximum; no constant here ties the two
        /// together.
        /// </summary>
        public const double MINIMUMVELOCITY_DEFAULT = 0.15;
        public const double MINIMUMVELOCITY_MINIMUM = 0;
        public const double MINIMUMVELOCITY_MAXIMUM = 99999.999;
        public const double MAXIMUMVELOCITY_DEFAULT = 10;
        public const double MAXIMUMVELOCITY_MINIMUM = 0;
        public const double MAXIMUMVELOCITY_MAXIMUM = 99999.999;
        public const RadarVelocityParameterMeasurementSpotOptimization MEASUREMENTSPOTOPTIMIZATION_DEFAULT = RadarVelocityParameterMeasurementSpotOptimization.Standard;
        public const RadarVelocityParameterMeasurementType MEASUREMENTTYPE_DEFAULT = RadarVelocityParameterMeasurementType.Continuous;
        /// <summary>
        /// The default of 30 lies in the range 7 to 100, so the lower bound is 7, not 0.
        /// </summary>
        public const int STOPMINIMUMQUALITY_DEFAULT = 30;
        public const int STOPMINIMUMQUALITY_MINIMUM = 7;
        public const int STOPMINIMUMQUALITY_MAXIMUM = 100;
        public const int STOPMINIMUMQUALITY_MAXLENGTH = 3;
        /// <summary>
        /// The default of 150 fits in the range 0 to 1000, whose upper bound needs the four
        /// characters given by MAXLENGTH.
        /// </summary>
        public const int STOPMAXOPPOSITEDIRCETION_DEFAULT = 150;
        public const int STOPMAXOPPOSITEDIRCETION_MINIMUM = 0;
        public const int STOPMAXOPPOSITEDIRCETION_MAXIMUM = 1000;
        public const int STOPMAXOPPOSITEDIRCETION_MAXLENGTH = 4;
        public const int STOPNUMBERVALIDMEASUREMENTS_DEFAULT = 3;
        public const int STOPNUMBERVALIDMEASUREMENTS_MINIMUM = 1;
        public const int STOPNUMBERVALIDMEASUREMENTS_MAXIMUM = 20;
        public const int STOPNUMBERVALIDMEASUREMENTS_MAXLENGTH = 2;
        /// <summary>
        /// The default stop behavior is UseReplaceValue, and STOPREPLACEVALUE_DEFAULT of -99 sits
        /// inside its range of -9999999 to 99999999.
        /// </summary>
        public const RadarVelocityParameterStopBehavior STOPBEHAVIOR_DEFAULT = RadarVelocityParameterStopBehavior.UseReplaceValue;
        public const double STOPREPLACEVALUE_DEFAULT = -99;
        public const double STOPREPLACEVALUE_MINIMUM = -9999999;
        public const double STOPREPLACEVALUE_MAXIMUM = 99999999;
        /// <summary>
        /// The range here is asymmetric: the maximum has eight digits while the minimum has seven
        /// digits plus a sign.
        /// </summary>
        public const double STARTVELOCITYATWLL_DEFAULT = 0;
        public const double STARTVELOCITYATWLL_MINIMUM = -9999999;
        public const double STARTVELOCITYATWLL_MAXIMUM = 99999999;
        public const RadarVelocityParameterVelocityOutput VELOCITYOUTPUT_DEFAULT = RadarVelocityParameterVelocityOutput.SurfaceVelocity;
        /// <summary>
        /// Spot weight is the only signed integer range here; MAXLENGTH is 4 so that -100, three
        /// digits plus the minus sign, fits.
        /// </summary>
        public const int MEASUREMENTSPOTWEIGHT_DEFAULT = 0;
        public const int MEASUREMENTSPOTWEIGHT_MINIMUM = -100;
        public const int MEASUREMENTSPOTWEIGHT_MAXIMUM = 100;
        public const int MEASUREMENTSPOTWEIGHT_MAXLENGTH = 4;

        #endregion Default definitions

        #region XML file constants

        /// <summary>
        /// The root name and each parameter name below share a suffix with the DEFAULT group for
        /// the same setting above, which lets each name be matched with its limits.
        /// </summary>
        public const string XML_ROOT_RADARVELOCITY = "RadarVelocity";
        public const string XML_PARAM_VIEWINGDIRECTION = "ViewingDirection";
        public const string XML_PARAM_POSSIBLEFLOWDIRECTION = "PossibleFlowDirection";
        public const string XML_PARAM_RIVERINCLINATION = "RiverInclination";
        public const string XML_PARAM_YAWANGLE = "YawAngle";
        public const string XML_PARAM_MEASUREMENTDURATION = "MeasurementDuration";
        public const string XML_PARAM_FILTERNUMBER = "FilterNumber";
        public const string XML_PARAM_FILTERTYPE = "FilterType";
        public const string XML_PARAM_MINIMUMVELOCITY = "MinimumVelocity";
        public const string XML_PARAM_MAXIMUMVELOCITY = "MaximumVelocity";
        public const string XML_PARAM_MEASUREMENTSPOTOPTIMIZATION = "MeasurementSpotOptimization";
        public const string XML_PARAM_MEASUREMENTTYPE = "MeasurementType";
        public const string XML_PARAM_STOPMINIMUMQUALITY = "StopMinimumQuality";
        public const string XML_PARAM_STOPMAXOPPOSITEDIRCETION = "StopMaxOppositeDircetion";
        public const string XML_PARAM_STOPNUMBERVALIDMEASUREMENTS = "StopNumberValidMeasurements";
        public const string XML_PARAM_STOPBEHAVIOR = "StopBehavior";
        public const string XML_PARAM_STOPREPLACEVALUE = "StopReplaceValue";
        public const string XML_PARAM_STARTVELOCITYATWLL = "StartVelocityAtWLL";
        public const string XML_PARAM_VELOCITYOUTPUT = "VelocityOutput";
        public const string XML_PARAM_MEASUREMENTSPOTWEIGHT = "MeasurementSpotWeight";

        #endregion XML file constants
    }
}
