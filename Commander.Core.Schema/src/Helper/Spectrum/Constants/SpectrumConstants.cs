/*
 * Holds constants for spectrum plots: scale factors for time (1), frequency (10) and velocity
 * (100), plus five OxyPlot colours.
 */
using OxyPlot;

namespace Commander.Core.Schema.Helper.Spectrum.Constants
{
    public class SpectrumConstants
    {
        public const double PLOT_FACTOR_TIME = 1;

        public const double PLOT_FACTOR_FREQUENCY = 10;

        public const double PLOT_FACTOR_VELOCITY = 100;

        public static OxyColor[] SpectrumColors = new OxyColor[5] { OxyColors.Red, OxyColors.Blue, OxyColors.Green, OxyColors.Aqua, OxyColors.Lime };
    }
}
