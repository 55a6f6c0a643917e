using System.Collections.Generic;
using OxyPlot;

namespace Commander.Core.Data.Helper.Plot
{
    /// <summary>
    /// Colour lists of the data plot for the device families that have their own channel order.
    /// </summary>
    public static class DataPlotConstants
    {
        /// <summary>
        /// 	Radar: Wasserstand, Fließgeschwindigkeit, Abfluss, dann die weiteren Kanäle
        /// </summary>
        public static readonly IList<OxyColor> COLORLIST_RADAR = new List<OxyColor>
        {
            OxyColors.RoyalBlue,
            OxyColors.ForestGreen,
            OxyColors.OrangeRed,
            OxyColors.DarkViolet,
            OxyColors.Goldenrod,
            OxyColors.Teal,
            OxyColors.SaddleBrown,
            OxyColors.DeepPink,
        };

        /// <summary>
        /// 	ATEX-Geräte
        /// </summary>
        public static readonly IList<OxyColor> COLORLIST_ATEX = new List<OxyColor>
        {
            OxyColors.Firebrick,
            OxyColors.DarkOrange,
            OxyColors.SteelBlue,
            OxyColors.OliveDrab,
            OxyColors.SlateGray,
            OxyColors.MediumPurple,
            OxyColors.CadetBlue,
            OxyColors.Peru,
        };

        /// <summary>
        /// 	PQ-Box (Spannungen L1-L3, Ströme L1-L3, dann die weiteren Kanäle)
        /// </summary>
        public static readonly IList<OxyColor> COLORLIST_PQ = new List<OxyColor>
        {
            OxyColors.SaddleBrown,
            OxyColors.Black,
            OxyColors.Gray,
            OxyColors.Peru,
            OxyColors.DimGray,
            OxyColors.DarkGray,
            OxyColors.Blue,
            OxyColors.Green,
        };
    }
}
