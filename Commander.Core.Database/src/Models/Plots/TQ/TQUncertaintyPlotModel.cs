/*
 * Builds and refreshes an OxyPlot horizontal bar chart of a measurement's uncertainty
 * contributions, with one colored bar per entry. The constructor stores the measurement and sets
 * up the axes and tracker text once. UpdatePlot then clears the chart, reattaches the single bar
 * series, and reapplies font size and axis title from the shared config and language singletons.
 * If a measurement is present, it refills bars and labels from the measurement's uncertainty list
 * and redraws.
 */
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Models.Items.TQ;
using OxyPlot;
using OxyPlot.Axes;
using MvvmCross.ViewModels;
using OxyPlot.Series;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Unit;

namespace Commander.Core.Database.Models.Plots.TQ {
    /// <summary>
    /// Třída TQUncertaintyPlotModel pro plot nejistoty
    /// </summary>
    public class TQUncertaintyPlotModel : MvxNotifyPropertyChanged {
        /// <summary>
        /// Měření
        /// </summary>
        private readonly TQMeasurementObject _measurement;

        /// <summary>
        /// Plot model od OxyPlot
        /// </summary>
        public PlotModel Plot {
            get { return _plot; }
            set {
                _plot = value;
                // Raises a change notification so bound views pick up a replaced plot model.
                RaisePropertyChanged(() => Plot);
            }
        }

        /// <summary>
        /// Created inline so that InitModel, called from the constructor, can add axes to it
        /// straight away.
        /// </summary>
        private PlotModel _plot = new PlotModel();

        /// <summary>
        /// Vodorovná osa
        /// </summary>
        private LinearAxis _horizontalaxis = new LinearAxis();

        /// <summary>
        /// Svislá osa
        /// </summary>
        private CategoryAxis _verticalaxis = new CategoryAxis();

        /// <summary>
        /// Bar series
        /// </summary>
        private readonly BarSeries _uncertaintybarseries = new BarSeries();

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Instance
        /// </summary>
        private readonly Base.Model.Config.ConfigObject Config = Base.Model.Config.ConfigObject.Instance;

        /// <summary>
        /// Konstruktor pro TQUncertaintyPlotModel
        /// </summary>
        /// <param name="measurement">Měření</param>
        public TQUncertaintyPlotModel(TQMeasurementObject measurement)
        {
            _measurement = measurement;
            InitModel();
        }

        /// <summary>
        /// Inicializace modelu
        /// </summary>
        private void InitModel() {
            Plot.IsLegendVisible = false;

            // Replaces the field's initial instance; AbsoluteMinimum 0 keeps the value axis from
            // extending below zero.
            _horizontalaxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                AbsoluteMinimum = 0,
                Unit = "%"
            };
            Plot.Axes.Add(_horizontalaxis);

            // With the category axis on the left, the bar series is drawn horizontally, one
            // category per label.
            _verticalaxis = new CategoryAxis();
            _verticalaxis.Position = AxisPosition.Left;
            Plot.Axes.Add(_verticalaxis);

            _horizontalaxis.IsZoomEnabled = false;
            _horizontalaxis.IsPanEnabled = false;

            _verticalaxis.IsZoomEnabled = false;
            _verticalaxis.IsPanEnabled = false;

            // For bar items, {1} is the category label and {2} the value, so the tracker reads
            // e.g. "name: 3.5 %".
            _uncertaintybarseries.TrackerFormatString = "{1}: {2} %";

            // No series is attached yet, so the plot shows only axes until UpdatePlot runs; false
            // redraws without re-reading data.
            UpdateModel();
            Plot.InvalidatePlot(false);
        }

        /// <summary>
        /// Aktualizace popisků
        /// </summary>
        private void UpdateLabels() {
            // The title is read again on every update, so a language change shows on the next
            // UpdatePlot.
            _horizontalaxis.Title = LngMng.GetString("UncertaintyAtk1");
        }

        /// <summary>
        /// Aktualizace modelu
        /// </summary>
        private void UpdateModel() {
            _horizontalaxis.FontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;

            UpdateLabels();
        }

        /// <summary>
        /// Resetování plotu
        /// </summary>
        private void Reset() {
            // Clearing Series and then re-adding the same object leaves exactly one series, both
            // on the first call and on later calls.
            _uncertaintybarseries.Items.Clear();
            Plot.Series.Clear();
            Plot.Series.Add(_uncertaintybarseries);
            _verticalaxis.Labels.Clear();

            // Drops any earlier axis ranges so the axes refit to the new bars.
            Plot.ResetAllAxes();

            UpdateModel();
        }

        /// <summary>
        /// Update plotu
        /// </summary>
        public void UpdatePlot() {
            Reset();

            // With no measurement the chart stays reset, with axes and no bars.
            if (_measurement != null) {
                UpdateUncertainties();
                InvalidatePlot();
            }
        }

        /// <summary>
        /// Aktualizujeme nejistoty
        /// </summary>
        private void UpdateUncertainties() {
            // Cleared again so this method does not depend on Reset having run first.
            _uncertaintybarseries.Items.Clear();
            _verticalaxis.Labels.Clear();

            var converter = new TQUncertaintyTypesValueConverter();

            foreach (var data  in _measurement.UncertaintyList) {
                var name = (string) converter.Convert(data.Key, null, null, null);

                var color = OxyColors.Red;

                // Thresholds apply to the raw base value before unit conversion, in steps of 0.01.
                // For example, 0.025 gives GreenYellow, and 0.08 or more keeps the default Red.
                if (data.Value < 0.01) color = OxyColors.Green;
                else if (data.Value < 0.02) color = OxyColors.YellowGreen;
                else if (data.Value < 0.03) color = OxyColors.GreenYellow;
                else if (data.Value < 0.04) color = OxyColors.Yellow;
                else if (data.Value < 0.05) color = OxyColors.Gold;
                else if (data.Value < 0.06) color = OxyColors.Orange;
                else if (data.Value < 0.07) color = OxyColors.DarkOrange;
                else if (data.Value < 0.08) color = OxyColors.OrangeRed;

                // Converts the base value to the percent unit so bar lengths match the axis unit.
                var tvalue = UnitPercentList.Instance.ValueFromBaseAsFloat(data.Value,
                    Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.PCN);

                // Labels and bars are both inserted at index 0, so index i still pairs a label
                // with its bar. The list order ends up reversed, which places the first entry at
                // the top of the axis.
                _verticalaxis.Labels.Insert(0, name);

                _uncertaintybarseries.Items.Insert(0,new BarItem
                {
                    Value = tvalue,
                    Color = color
                });
            }
        }

        /// <summary>
        /// Passing true makes the series re-read its Items before drawing.
        /// </summary>
        public void InvalidatePlot() {
            Plot.InvalidatePlot(true);
        }
    }
}
