/*
 * Draws a velocity curve and a level curve with OxyPlot over one shared horizontal axis of
 * spectrum positions, with velocity on a left axis and level on a right axis. Clear takes units,
 * decimal counts and the level switch from an assessment object, then rebuilds axis titles and
 * series. UpdateValues refills the points from a result. InvalidatePlot then either autoscales to
 * the data or falls back to fixed ranges. The series objects are created once and reused, so their
 * points survive Clear until the next UpdateValues.
 */
using System;
using System.Text;
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Helpers.RadarAssessment.Plots;
using Commander.Core.Communication.Helpers.RadarAssessment.Results;
using Commander.Core.Lng;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Commander.Core.Communication.Models.Plots
{
    public class RadarAssessmentCurvesPlot : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        private PlotModel _plot = new PlotModel();
        public PlotModel Plot
        {
            get { return _plot; }
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }
        private LineSeries _velocitylineseries;
        private LineSeries _levellineseries;
        private LinearAxis _horizontalaxis = new LinearAxis();
        private LinearAxis _velocityverticalaxis = new LinearAxis();
        private LinearAxis _levelverticalaxis = new LinearAxis();
        /// <summary>
        /// Units and decimal counts feed the axis units and the tracker text; they stay null and
        /// zero until Clear receives a non-null assessment object.
        /// </summary>
        private string _unitvelocity;
        private int _decimalsvelocity;
        private string _unitlevel;
        private int _decimalslevel;
        /// <summary>
        /// Decides whether level points are collected and whether the level series and its axis are
        /// shown; a change made by Clear only shows on the next UpdateValues call.
        /// </summary>
        private bool _levelactive = true;

        public RadarAssessmentCurvesPlot()
        {
            InitModel();
        }

        public void Clear(RadarAssessmentObject radarassessment)
        {
            // A null object keeps the previous units, decimals and level switch but still
            // refreshes titles, fonts and tracker formats.
            if (radarassessment != null)
            {
                _unitvelocity = radarassessment.UnitVelocity;
                _decimalsvelocity = radarassessment.DecimalsVelocity;
                _unitlevel = radarassessment.UnitLevel;
                _decimalslevel = radarassessment.DecimalsLevel;
                _levelactive = radarassessment.LevelActive;
            }
            UpdateModel();
            InvalidatePlot();
        }

        #region Private Methods

        /// <summary>
        /// Axes are added before UpdateModel because each series finds its axes through XAxisKey
        /// and YAxisKey, which must equal the Key strings given here.
        /// </summary>
        private void InitModel()
        {
            Plot.IsLegendVisible = false;

            // Positions are whole-number spectrum indices, so major steps are kept at least 1;
            // AbsoluteMinimum 0 stops panning or zooming to the left of zero.
            _horizontalaxis = new LinearAxis()
            {
                Title = "",
                Key = "AxisVelocityHorizontal",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinorTickSize = 0,
                MinimumMajorStep = 1,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05,
                AbsoluteMinimum = 0
            };
            Plot.Axes.Add(_horizontalaxis);

            _velocityverticalaxis = new LinearAxis()
            {
                Title = "",
                Key = "VelocityAxisVertical",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05,
            };
            Plot.Axes.Add(_velocityverticalaxis);

            _levelverticalaxis = new LinearAxis()
            {
                Title = "",
                Key = "LevelAxisVertical",
                Position = AxisPosition.Right,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05,
            };
            Plot.Axes.Add(_levelverticalaxis);


            UpdateModel();
        }

        /// <summary>
        /// Called from InitModel and Clear. Series are removed and re-added rather than rebuilt, so
        /// existing points are kept; only the tracker format strings are recomputed from the
        /// current units and decimals.
        /// </summary>
        private void UpdateModel()
        {
            UpdateAxes();
            Plot.Series.Clear();

            if (_velocitylineseries == null)
            {
                _velocitylineseries = RadarAssessmentPlotHelper.NewVelocityLineSeries();
                _velocitylineseries.XAxisKey = "AxisVelocityHorizontal";
                _velocitylineseries.YAxisKey = "VelocityAxisVertical";
            }
            _velocitylineseries.TrackerFormatString = RadarAssessmentPlotHelper.VelocityTrackerFormatString(_unitvelocity, _decimalsvelocity);
            Plot.Series.Add(_velocitylineseries);

            if (_levellineseries == null)
            {
                _levellineseries = RadarAssessmentPlotHelper.NewLevelLineSeries();
                _levellineseries.XAxisKey = "AxisVelocityHorizontal";
                _levellineseries.YAxisKey = "LevelAxisVertical";
            }
            _levellineseries.TrackerFormatString = RadarAssessmentPlotHelper.LevelTrackerFormatString(_unitlevel, _decimalslevel);
            Plot.Series.Add(_levellineseries);
        }

        /// <summary>
        /// With velocity points, Reset drops any zoom so the axes autoscale to the data, and
        /// passing true makes OxyPlot re-read the series. Without velocity points the axes are
        /// zoomed to fixed ranges (horizontal 0.5 to 1.5, velocity 0 to 2, level 0 to 10) so an
        /// empty plot still shows a frame; this branch is taken even when level points exist.
        /// </summary>
        public void InvalidatePlot()
        {
            if (_velocitylineseries.Points.Count > 0)
            {
                _horizontalaxis.Reset();
                _velocityverticalaxis.Reset();
                _levelverticalaxis.Reset();
                Plot.InvalidatePlot(true);
            }
            else
            {
                _horizontalaxis.Zoom(0.5, 1.5);
                _velocityverticalaxis.Zoom(0, 2);
                _levelverticalaxis.Zoom(0, 10);
                Plot.InvalidatePlot(false);
            }
        }

        #endregion Private Methods

        #region Public Methods

        public void UpdateValues(RadarAssessmentResultObject radarassessmentresult)
        {
            _velocitylineseries.Points.Clear();
            _levellineseries.Points.Clear();
            _levellineseries.IsVisible = _levelactive;
            // NaN lets both vertical axes take their minimum from the data again.
            _velocityverticalaxis.Minimum = double.NaN;
            _levelverticalaxis.Minimum = double.NaN;
            _levelverticalaxis.IsAxisVisible = _levelactive;

            if (radarassessmentresult != null)
            {
                // Only active items with a non-NaN value become points, at x = Index + 1; an item
                // with Index 0 and velocity 1.2 gives the point (1, 1.2). A NaN velocity drops
                // that item from the velocity curve without affecting its level point.
                foreach (var spectrumitem in radarassessmentresult.SpectrumItems)
                {
                    if (spectrumitem.Value.Active)
                    {
                        if (!double.IsNaN(spectrumitem.Value.Velocity))
                        {
                            _velocitylineseries.Points.Add(new DataPoint(spectrumitem.Value.Index + 1, spectrumitem.Value.Velocity));
                        }

                        if (_levelactive && !double.IsNaN(spectrumitem.Value.Level))
                        {
                            _levellineseries.Points.Add(new DataPoint(spectrumitem.Value.Index + 1, spectrumitem.Value.Level));
                        }
                    }
                }
            }

            InvalidatePlot();
        }

        /// <summary>
        /// Reads the shared font size and localized titles on every model update, so a changed font
        /// size or language appears after the next Clear.
        /// </summary>
        private void UpdateAxes()
        {
            _horizontalaxis.FontSize = ConfigObject.Instance.FontSize;
            _velocityverticalaxis.FontSize = ConfigObject.Instance.FontSize;
            _levelverticalaxis.FontSize = ConfigObject.Instance.FontSize;

            _horizontalaxis.Title = LanguageMng.Instance.GetString("BaseMeasurement");
            _velocityverticalaxis.Title = LanguageMng.Instance.GetString("ParamVelocity");
            _velocityverticalaxis.Unit = _unitvelocity;
            _levelverticalaxis.Title = LanguageMng.Instance.GetString("MeasurementValueWaterLevel");
            _levelverticalaxis.Unit = _unitlevel;
        }

        #endregion Public Methods
    }
}
