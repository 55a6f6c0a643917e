namespace Commander.Core.Database.Helper.TQ.Uncertainty.Constants
{
    /// <summary>
    /// Konstanten zur bestimmung der Unsicherheiten
    /// </summary>
    class TQUncertaintyConstants
    {
        /// <summary>
        /// Written into the Info/Version element of every saved uncertainty block. Changing it
        /// alters the files produced.
        /// </summary>
        internal const string UNCERTAINTY_VERSION = "1.0.2";

        /// <summary>
        /// Anzahl der Iterationen (Gleichungssystem s. Berechnung Unsicherheit aus der der Massenwiderfindung) 100000
        /// </summary>
        internal const int UNCERTAINTY_CALC_CALIBRATIONFACTOR_LOOP = 100000;
        /// <summary>
        /// Anzahl der Iterationen zur Mittelwertbildung des Kalibrierfaktors 100
        /// </summary>
        internal const int UNCERTAINTY_CALC_CALIBRATIONFACTOR_MEAN_LOOP = 100;

        /// <summary>
        /// Limit for input in next measurement as % of dilution factor; sa User Specification
        /// </summary>
        internal const double UNCERTAINTY_CALC_RANGE_AREAABOVE_PERCENT = 0.03;


        /// <summary>
        /// Minimale Anzahl der Punkte (signal to noise) 20
        /// </summary>
        internal const int UNCERTAINTY_CALC_SIGNALTONOISE_MINPOINTS = 20;

        /// <summary>
        /// Anzahl der Iterationen (Matrixinverse/Gaußelimination) 100000
        /// </summary>
        internal const int UNCERTAINTY_CALC_SAMPLING_LOOP = 100000;


        /// <summary>
        /// All edited: calibration factor uncertainty (uncertainty as 0.04, when all parameters are edited)
        /// </summary>
        internal const double UNCERTAINTY_VALUE_CALIBRATIONFACTOR_ALL_EDITED = 0.04;

        /// <summary>
        /// Stepped uncertainty limits from 1 to 8 percent, as fractions in 0.01 steps.
        /// </summary>
        internal const double UNCERTAINTY_LIMIT_1 = 0.01;
        internal const double UNCERTAINTY_LIMIT_2 = 0.02;
        internal const double UNCERTAINTY_LIMIT_3 = 0.03;
        internal const double UNCERTAINTY_LIMIT_4 = 0.04;
        internal const double UNCERTAINTY_LIMIT_5 = 0.05;
        internal const double UNCERTAINTY_LIMIT_6 = 0.06;
        internal const double UNCERTAINTY_LIMIT_7 = 0.07;
        internal const double UNCERTAINTY_LIMIT_8 = 0.08;
    }
}
