
namespace Commander.Core.Communication.Helpers.RadarAssessment.Constants
{
    /// <summary>
    /// radar assessment static constants
    /// </summary>
    public class RadarAssessmentConstants
    {
        /// <summary>
        /// messdauer größer bei Aufnahme
        /// </summary>
        public const int SETTING_MEASUREMENTDURATION = 20;

        /// <summary>
        /// messungenanzahl größer bei Aufnahme
        /// </summary>
        public const int SETTING_MEASUREMENTNUMBER = 20;

        /// <summary>
        /// Limit gilt für: singimax, singiconti
        /// velocity kleiner als dieser Wert gelten als stehendes Wasser
        /// </summary>
        public const double CALC_VELOCITY_LIMIT = 0.54;

        /// <summary>
        /// SNR-K-Wert, zur Berechnung des SNR
        /// </summary>
        public const double CALC_SNR_K = 230000;

        /// <summary>
        /// must % points in spectrum can be calculated
        /// </summary>
        public const double LIMIT_PERCENT_POINTS = 0.75;

        /// <summary>
        /// how much differ points in spectra
        /// </summary>
        public const int LIMIT_SPECTRUM_POINTS_MAX_DIFF = 60;

        /// <summary>
        /// These limits are in percent, on the same scale as CoefficientVariation. The red limit of
        /// 5 is above the yellow limit of 3.
        /// </summary>
        public const double INTERPRETATION_CV_PLOT_MINRANGE = 10.0;
        public const double INTERPRETATION_CV_RED = 5.0;
        public const double INTERPRETATION_CV_YELLOW = 3.0;

        /// <summary>
        /// These decimal counts are used when displaying the results.
        /// </summary>
        public const int DECIMALS_VELOCITY_MEAN = 4;
        public const int DECIMALS_VELOCITY_STDDEV = 4;
        public const int DECIMALS_VELOCITY_CV = 2;

        public const int DECIMALS_DIRECTIONRATION = 2;

        public const int DECIMALS_SNR = 0;
    }
}
