/*
 * Builds an OxyPlot rating curve with discharge on the horizontal axis and water level on the
 * vertical one, drawing a station's profiler and TQ measurements as two line series. The
 * constructor creates the axes and applies font size and labels. The series exist only after the
 * first UpdatePlot, which clears the plot, creates fresh series, reapplies settings, fills in
 * points and redraws. Fonts, units and titles are read from the config and language singletons on
 * each update.
 */
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Database.Plot;
using Commander.Core.Database.Helper.Database.Plot.Constants;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Lng;
using System.Linq.Expressions;

namespace Commander.Core.Database.Models.Plots.Database
{
    public class DatabaseRatingCurvePlotModel : MvxNotifyPropertyChanged
    {
        #region definitions

        public PlotModel Plot
        {
            get { return _plot; }
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }
        private PlotModel _plot = new PlotModel();

        private LinearAxis _horizontalaxis = new LinearAxis();
        private LinearAxis _verticalaxis = new LinearAxis();
        /// <summary>
        /// Null until Reset runs; UpdateLabels checks for this before setting tracker formats.
        /// </summary>
        private LineSeries _profilerseries;
        private LineSeries _tqseries;

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        #endregion

        #region constructors

        public DatabaseRatingCurvePlotModel()
        {
            InitModel();
        }

        #endregion

        #region methods

        private void InitModel()
        {
            Plot.Title = "";
            Plot.IsLegendVisible = false;

            _horizontalaxis = new LinearAxis()
            {
                Title = "",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None
            };
            Plot.Axes.Add(_horizontalaxis);

            _verticalaxis = new LinearAxis()
            {
                Title = "",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None
            };
            Plot.Axes.Add(_verticalaxis);

            UpdateModel();

            // Passing false redraws without updating data, since no series exist yet.
            Plot.InvalidatePlot(false);
        }

        private void UpdateLabels()
        {
            _horizontalaxis.Title = LngMng.GetString("ParamDischarge");
            _horizontalaxis.Unit = Config.UnitDischarge;
            _verticalaxis.Title = LngMng.GetString("ParamWaterLevel");
            _verticalaxis.Unit = Config.UnitDistance;

            // On the constructor path the series are still null, so the tracker format is first
            // set when Reset calls UpdateModel after creating them. Both series share one format
            // built from the current units.
            if (_profilerseries != null && _tqseries != null)
            {
                _profilerseries.TrackerFormatString = DatabasePlotHelper.TrackerFormatString(_horizontalaxis.Unit, _verticalaxis.Unit);
                _tqseries.TrackerFormatString = _profilerseries.TrackerFormatString;
            }
        }

        private void UpdateModel()
        {
            _horizontalaxis.FontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;

            UpdateLabels();
        }

        /// <summary>
        /// Both series are rebuilt on every call, so points from a previous station never
        /// accumulate. Resetting the axes drops any zoom or pan so the new data is framed.
        /// </summary>
        private void Reset()
        {
            Plot.Annotations.Clear();
            Plot.Series.Clear();

            _profilerseries = DatabasePlotHelper.RatingCurveLineSeries(DatabasePlotConstants.COLOR_PROFILER);
            Plot.Series.Add(_profilerseries);
            _tqseries = DatabasePlotHelper.RatingCurveLineSeries(DatabasePlotConstants.COLOR_TQ);
            Plot.Series.Add(_tqseries);

            Plot.ResetAllAxes();

            UpdateModel();
        }

        public void UpdatePlot(DatabaseStationObject station)
        {
            Reset();

            // Profiler points need the RP commander session flag and TQ points need the TQ flag.
            // Items not active in the station list, or with a NaN discharge or level, are skipped,
            // and values are converted to display units before plotting.
            if (ConfigSession.Instance.RPCommanderActive && station.ProfilerMeasurementInfos.Count > 0)
            {
                foreach (var item in station.ProfilerMeasurementInfos)
                {
                    if (item.StationListActive && !double.IsNaN(item.DischargeMean) && !double.IsNaN(item.WaterLevelMean))
                        _profilerseries.Points.Add(
                            new DataPoint(
                                DatabasePlotHelper.ConvertDischarge(
                                    item.DischargeMean),
                                    DatabasePlotHelper.ConvertDistance(
                                        item.WaterLevelMean)));
                }
            }

            if (ConfigSession.Instance.TQCommanderActive && station.TQMeasurementInfos.Count > 0)
            {
                foreach (var item in station.TQMeasurementInfos)
                {
                    // TQ points use WaterLevel, whereas profiler points use WaterLevelMean.
                    if (item.StationListActive && !double.IsNaN(item.DischargeMean) && !double.IsNaN(item.WaterLevel))
                        _tqseries.Points.Add(
                            new DataPoint(
                                DatabasePlotHelper.ConvertDischarge(
                                    item.DischargeMean),
                                    DatabasePlotHelper.ConvertDistance(
                                        item.WaterLevel)));
                }
            }

            // Passing true makes OxyPlot update its data from the series' points before redrawing.
            Plot.InvalidatePlot(true);
        }

        #endregion
    }
}
