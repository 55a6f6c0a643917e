/*
 * One frequency band entry: its band type, Min and Max bounds that stay NaN until set, and a
 * maximum power that starts at 0.
 */
using Commander.Core.Radio.Helpers.Constants;
using System;

namespace Commander.Core.Radio.Helpers.Filter
{
    public class RadioFilterItem
    {
        public RadioBandTypes Type { get; set; }

        public double Min { get; set; } = double.NaN;

        public double Max { get; set; } = double.NaN;

        public int PowerMax { get; set; } = 0;
    }
}
