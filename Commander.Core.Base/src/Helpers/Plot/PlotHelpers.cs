// PlotHelpers.cs

using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Series;

namespace Commander.Core.Base.Helpers.Plot
{
    /// <summary>
    /// Reorders plot.Series. OxyPlot draws series in list order, so entries near the end are drawn
    /// on top.
    /// </summary>
    public class PlotHelpers
    {
        public static void BringToFront(PlotModel plot, Series series)
        {
            // A series that is not in the plot is ignored.
            if (plot.Series.Contains(series))
            {
                plot.Series.Remove(series);
                plot.Series.Add(series);
            }
        }

        public static void BringToFront(PlotModel plot, Dictionary<string, LineSeries> lineseries)
        {
            // Walks the entries in reverse and appends each one, so entries A, B, C end up as ...,
            // C, B, A, with the first entry drawn on top.
            foreach (KeyValuePair<string, LineSeries> line in lineseries.Reverse())
            {
                if (plot.Series.Contains(line.Value))
                {
                    plot.Series.Remove(line.Value);
                    plot.Series.Add(line.Value);
                }
            }
        }

        public static void SendToBack(PlotModel plot, Dictionary<string, LineSeries> lineseries)
        {
            // Each entry is inserted at index 0, so A, B, C end up as C, B, A, ... and the last
            // entry is drawn first, at the bottom.
            foreach (KeyValuePair<string, LineSeries> line in lineseries)
            {
                if (plot.Series.Contains(line.Value))
                {
                    plot.Series.Remove(line.Value);
                    plot.Series.Insert(0, line.Value);
                }
            }
        }

        public static void SendToBack(PlotModel plot, Dictionary<string, AreaSeries> areaseries)
        {
            // Same insert-at-front ordering as the line-series overload.
            foreach (KeyValuePair<string, AreaSeries> area in areaseries)
            {
                if (plot.Series.Contains(area.Value))
                {
                    plot.Series.Remove(area.Value);
                    plot.Series.Insert(0, area.Value);
                }
            }
        }
    }
}
