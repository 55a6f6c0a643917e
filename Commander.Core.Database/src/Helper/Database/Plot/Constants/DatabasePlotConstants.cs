/*
 * Fixed plot colours: blue marks profiler data and green marks TQ data.
 */
namespace Commander.Core.Database.Helper.Database.Plot.Constants
{
    using OxyPlot;
    using Melvato.Core.Common.Helpers.Unit.Constants;

    class DatabasePlotConstants
    {
        public static OxyColor COLOR_PROFILER = OxyColors.Blue;
        public static OxyColor COLOR_TQ = OxyColors.Green;
    }
}
