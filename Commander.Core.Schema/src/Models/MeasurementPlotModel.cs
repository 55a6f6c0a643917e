/*
 * Rebuilds a measurement plot for a schema while keeping the user's line styling across rebuilds.
 * CreateNewMeasurementPlot copies the current legend entries, clears the plot, adds one series per
 * active measurement that has a data channel, and then copies visibility and line and marker
 * settings back onto entries whose key appears again. SelectAllLines writes the legend visibility
 * back into the measurement items, matched by measurement ID.
 */
using Commander.Core.Data.Models;
using Commander.Core.Schema.Helper.Measurement;
using OxyPlot;
using OxyPlot.Axes;
using System.Collections.Generic;

namespace Commander.Core.Schema.Models
{
    public class MeasurementPlotModel : DataPlotModel
    {
        private readonly SchemaMeasurementListObject _measurementlist;

        public MeasurementPlotModel(SchemaMeasurementListObject measurementlist)
        {
            InitModel();

            _measurementlist = measurementlist;
        }

        public void CreateNewMeasurementPlot(SchemaObject schema, bool isdataplot)
        {
            CreateNewDataPlot(isdataplot);

            if (Series.Count > 0)
            {
                // MultiAxes is captured before the rebuild and written back in the finally block,
                // so it comes out unchanged even when a step inside the try throws.
                var multiaxes = MultiAxes;

                try
                {
                    UpdateColorList(schema.DeviceTypeID, schema.ConfigID, schema.OverlayNumber);

                    // The legend entries are copied before Clear so that their visibility and
                    // styling can be reapplied to the new series afterwards.
                    var dictionary = new SortedDictionary<byte, LegendSeries>();

                    foreach (var item in LegendSeries)
                        dictionary.Add(item.Key, item.Value);

                    Clear();

                    foreach (MeasurementItem measurement in _measurementlist.MeasurementItems)
                    {
                        // A series is added only for an active measurement whose ID also exists as
                        // a data channel; for example, an active item with ID 3 but no channel 3
                        // gets no series and no legend entry.
                        if (measurement.Active && _measurementlist.DataFile.DataChannelItems.ContainsKey(measurement.ID))
                            AddSeries(measurement.ID, _measurementlist.DataFile.DataChannelItems[measurement.ID]);
                    }

                    foreach (var item in LegendSeries)
                    {
                        // New entries with no match in the copy keep whatever settings AddSeries
                        // gave them.
                        if (dictionary.ContainsKey(item.Key))
                        {
                            item.Value.IsVisible = dictionary[item.Key].IsVisible;

                            item.Value.Series.StrokeThickness = dictionary[item.Key].Series.StrokeThickness;
                            item.Value.Series.MarkerFill = dictionary[item.Key].Series.MarkerFill;
                            item.Value.Series.MarkerType = dictionary[item.Key].Series.MarkerType;
                        }
                    }

                    UpdateLineSeries();
                }
                finally
                {
                    MultiAxes = multiaxes;
                }
            }
        }

        public override void SelectAllLines(bool select)
        {
            base.SelectAllLines(select);

            foreach (var measurement in _measurementlist.MeasurementItems)
            {
                // Measurements without a legend entry keep their previous SeriesIsVisible value.
                if (LegendSeries.ContainsKey(measurement.ID))
                    measurement.SeriesIsVisible = LegendSeries[measurement.ID].IsVisible;
            }
        }
    }
}
