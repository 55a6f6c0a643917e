/*
 * Supports rating-curve plots. It builds a marker-only series and converts discharge and distance
 * values from base into the current display units. It also builds the tracker format text that
 * shows both values with their unit's decimal places.
 */
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Database.Plot.Constants;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Annotations;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.Database.Plot
{
    internal class DatabasePlotHelper
    {
        #region Line
        /// <summary>
        /// Points are drawn as small filled diamonds with no connecting line, coloured by the
        /// caller.
        /// </summary>
        internal static LineSeries RatingCurveLineSeries(OxyColor color)
        {
            LineSeries seriesActual = new LineSeries();
            seriesActual.IsVisible = true;
            seriesActual.LineStyle = LineStyle.None;
            seriesActual.MarkerType = MarkerType.Diamond;
            seriesActual.MarkerFill = color;
            seriesActual.MarkerSize = 2;
            return seriesActual;
        }
        #endregion

        #region Units
        public static double ConvertDischarge(double value)
        {
            return UnitDischargeList.Instance.ValueFromBaseAsFloat(value);
        }

        public static double ConvertDistance(double value)
        {
            return UnitDistanceList.Instance.ValueFromBaseAsFloat(value);
        }

        public static string TrackerFormatString(string unitdischarge, string unitlevel)
        {
            UnitTypes u = UnitDischargeList.Instance.TypeFromUnit(unitdischarge);
            string discharge = ValueHelper.FloatFormat(UnitDischargeList.Instance.DecimalPlacesOfType(u), true);
            u = UnitDistanceList.Instance.TypeFromUnit(unitlevel);
            string distance = ValueHelper.FloatFormat(UnitDistanceList.Instance.DecimalPlacesOfType(u), true);

            // OxyPlot fills {1} and {3} with the X and Y axis titles, and {2} and {4} with the X
            // and Y values. Discharge is therefore expected on the X axis and level on the Y axis,
            // and each value's format comes from its unit's decimal places.
            return "{1}: {2:" + discharge + "} " + unitdischarge + "\n{3}: {4:" + distance + "} " + unitlevel;
        }
        #endregion
    }
}
