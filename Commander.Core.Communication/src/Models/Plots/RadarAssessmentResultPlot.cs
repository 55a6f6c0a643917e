/*
 * Builds one OxyPlot model with two charts that share the bottom edge. One chart shows a
 * mean-velocity column with a standard-deviation error bar and a coefficient-of-variation column
 * for each result, over a category axis spanning the full width. The other shows a velocity curve
 * over a linear axis confined to the rightmost 40 percent. Clear takes the velocity unit and
 * decimals and rebuilds the series. UpdateVelocities fills the curve from one result and
 * UpdateValues fills the columns from a set of results; both end in InvalidatePlot, which chooses
 * autoscaling or fixed ranges depending on which data exist. Series are created once and reused
 * until CreateNewPlot discards them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class RadarAssessmentResultPlot : MvvmCross.ViewModels.MvxNotifyPropertyChanged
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
        private ErrorColumnSeries _meanseries;
        private ColumnSeries _paramseries;
        private ColumnSeries _dummyseries;
        private LinearAxis _velocityhorizontalaxis = new LinearAxis();
        private CategoryAxis _resulthorizontalaxis = new CategoryAxis();
        private LinearAxis _velocityverticalaxis = new LinearAxis();
        private LinearAxis _paramverticalaxis = new LinearAxis();
        /// <summary>
        /// The velocity unit and decimal count feed the velocity axis unit and the tracker text of
        /// the curve and mean columns; they stay null and zero until Clear gets a non-null object.
        /// </summary>
        private string _unitvelocity;
        private int _decimalsvelocity;

        public RadarAssessmentResultPlot()
        {
            InitModel();
        }

        /// <summary>
        /// Replaces the model and drops all series so UpdateModel builds fresh ones; assigning
        /// through Plot raises a property change, so views bound to Plot show the new model.
        /// </summary>
        public void CreateNewPlot()
        {
            Plot = new PlotModel();
            _velocitylineseries = null;
            _meanseries = null;
            _paramseries = null;
            _dummyseries = null;
            InitModel();
            UpdateModel();
        }

        public void Clear(RadarAssessmentObject radarassessment)
        {
            // A null object keeps the previous unit and decimals but still rebuilds titles, fonts
            // and tracker formats.
            if (radarassessment != null)
            {
                _unitvelocity = radarassessment.UnitVelocity;
                _decimalsvelocity = radarassessment.DecimalsVelocity;
            }
            UpdateModel();
            InvalidatePlot();
        }

        #region Private Methods

        private void InitModel()
        {
            Plot.IsLegendVisible = false;

            // StartPosition 0.6 and EndPosition 1 place this axis under the right part of the plot
            // while the category axis covers the full width beneath it. UpdateVelocities sets its
            // minimum to 0 and its maximum one past the last x; the extra gridline marks x = 0.
            _velocityhorizontalaxis = new LinearAxis()
            {
                Title = "",
                Key = "AxisVelocityHorizontal",
                StartPosition = 0.6d,
                EndPosition = 1,
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinorTickSize = 1,
                MajorStep = 5,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05,
                AbsoluteMinimum = 0,
                ExtraGridlines = new double[] 
                {
                    0
                },
            };
            Plot.Axes.Add(_velocityhorizontalaxis);

            // Categories come from the labels that UpdateValues adds, one per result, in the order
            // the results are enumerated.
            _resulthorizontalaxis = new CategoryAxis()
            {
                Title = "",
                Key = "AxisResultHorizontal",
                StartPosition = 0,
                EndPosition = 1,
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                IntervalLength = 100
            };
            Plot.Axes.Add(_resulthorizontalaxis);

            // Both the curve and the mean columns use this right axis, so the mean values share
            // the velocity scale.
            _velocityverticalaxis = new LinearAxis()
            {
                Title = "",
                Key = "VelocityAxisVertical",
                Position = AxisPosition.Right,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05,
            };
            Plot.Axes.Add(_velocityverticalaxis);

            _paramverticalaxis = new LinearAxis()
            {
                Title = "",
                Key = "ParamAxisVertical",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05,
            };
            Plot.Axes.Add(_paramverticalaxis);

            UpdateModel();
        }

        /// <summary>
        /// Rebuilds the series list in a fixed order. The velocity curve is added, the mean series
        /// and then the param series are inserted at the front, and the dummy goes last, giving
        /// param, mean, curve, dummy. OxyPlot draws series in collection order.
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

            if (_meanseries == null)
            {
                _meanseries = RadarAssessmentPlotHelper.NewMeanSeries();
                _meanseries.XAxisKey = "AxisResultHorizontal";
                _meanseries.YAxisKey = "VelocityAxisVertical";
                _meanseries.Title = "Test";
            }
            _meanseries.TrackerFormatString = RadarAssessmentPlotHelper.MeanTrackerFormatString(_unitvelocity);
            Plot.Series.Insert(0, _meanseries);

            if (_paramseries == null)
            {
                _paramseries = RadarAssessmentPlotHelper.NewParamSeries();
                _paramseries.XAxisKey = "AxisResultHorizontal";
                _paramseries.YAxisKey = "ParamAxisVertical";
            }
            _paramseries.TrackerFormatString = RadarAssessmentPlotHelper.ParamTrackerFormatString();
            Plot.Series.Insert(0, _paramseries);

            // The dummy is a zero-width column holding the single value 10 on the param axis. It
            // is created once and UpdateValues never clears it. It shows no visible bar, but its
            // value takes part in the param axis range when that axis autoscales.
            if (_dummyseries == null)
            {
                _dummyseries = RadarAssessmentPlotHelper.NewParamSeries();
                _dummyseries.XAxisKey = "AxisResultHorizontal";
                _dummyseries.YAxisKey = "ParamAxisVertical";
                _dummyseries.ColumnWidth = 0;
                var dummyitem = RadarAssessmentPlotHelper.NewParamColumn();
                dummyitem.Value = 10;
                _dummyseries.Items.Add(dummyitem);
            }
            Plot.Series.Add(_dummyseries);
        }

        /// <summary>
        /// There are three cases. With both curve points and mean columns, every axis autoscales
        /// and the data are re-read. With only curve points, the velocity axes autoscale while the
        /// category axis is fixed to 0..5 and the param axis to 0..1. Otherwise all axes get fixed
        /// ranges and the plot is redrawn without re-reading data, which includes the case where
        /// mean columns exist but the curve is empty.
        /// </summary>
        public void InvalidatePlot()
        {
            if ((_velocitylineseries.Points.Count > 0) && (_meanseries.Items.Count > 0))
            {
                _velocityhorizontalaxis.Reset();
                _resulthorizontalaxis.Reset();
                _velocityverticalaxis.Reset();
                _paramverticalaxis.Reset();
                Plot.InvalidatePlot(true);
            }
            else if (_velocitylineseries.Points.Count > 0)
            {
                _velocityhorizontalaxis.Reset();
                _resulthorizontalaxis.Zoom(0, 5);
                _velocityverticalaxis.Reset();
                _paramverticalaxis.Zoom(0, 1);
                Plot.InvalidatePlot(true);
            }
            else
            {
                _velocityhorizontalaxis.Zoom(0.5, 1.5);
                _resulthorizontalaxis.Zoom(0, 5);
                _velocityverticalaxis.Zoom(0, 2);
                _paramverticalaxis.Zoom(0, 1);
                Plot.InvalidatePlot(false);
            }
        }

        #endregion Private Methods

        #region Public Methods

        public void UpdateVelocities(RadarAssessmentResultObject radarassessmentresult)
        {
            // The curve and its horizontal axis are set hidden here; points and axis limits are
            // still computed below.
            _velocityhorizontalaxis.IsAxisVisible = false;
            _velocitylineseries.IsVisible = false;
            _velocitylineseries.Points.Clear();
            // NaN lets the velocity axis take its minimum from the data.
            _velocityverticalaxis.Minimum = double.NaN;
            _velocityhorizontalaxis.Minimum = 0;

            if (radarassessmentresult != null)
            {
                // The axis ends one past the largest x the last item can produce: if the last
                // entry in enumeration order has Index 9, its point sits at x = 10 and the maximum
                // is 11. Last() throws on an empty SpectrumItems, so a non-null result must carry
                // at least one item.
                _velocityhorizontalaxis.Maximum = radarassessmentresult.SpectrumItems.Values.Last().Index + 2;
                foreach (var spectrumitem in radarassessmentresult.SpectrumItems)
                {
                    // Inactive items and NaN velocities are skipped; each kept item plots at x =
                    // Index + 1.
                    if (spectrumitem.Value.Active)
                    {
                        if (!double.IsNaN(spectrumitem.Value.Velocity))
                        {
                            _velocitylineseries.Points.Add(new DataPoint(spectrumitem.Value.Index + 1, spectrumitem.Value.Velocity));
                        }
                    }
                }
            }
            InvalidatePlot();
        }

        /// <summary>
        /// Labels, mean columns and param columns are cleared and refilled together, so the i-th
        /// label, mean column and param column describe the same result; the dummy series is left
        /// as it is.
        /// </summary>
        public void UpdateValues(Dictionary<int,RadarAssessmentResultObject> resultitems)
        {
            _resulthorizontalaxis.Labels.Clear();
            _meanseries.Items.Clear();
            _paramseries.Items.Clear();

            if (resultitems != null)
            {
                foreach (var resultitem in resultitems)
                {
                    // The label is the measurement duration followed directly by the localized
                    // seconds unit, with no space between them.
                    _resulthorizontalaxis.Labels.Add($"{resultitem.Value.MeasurementDuration}{LanguageMng.Instance.GetString("UnitTime_s")}");

                    var meancolumn = RadarAssessmentPlotHelper.NewMeanColumn();
                    meancolumn.Value = resultitem.Value.Mean;
                    // The standard deviation is drawn as an error bar around the mean column.
                    meancolumn.Error = resultitem.Value.StandardDeviation;
                    _meanseries.Items.Add(meancolumn);

                    var paramcolumn = RadarAssessmentPlotHelper.NewParamColumn();
                    paramcolumn.Value = resultitem.Value.CoefficientVariation;
                    // Below 3 is green, from 3 up to below 5 is yellow, and 5 or more keeps the
                    // color set by NewParamColumn; for example 2.4 is green, 4.0 yellow and 6.1
                    // unchanged. A NaN fails both tests and also keeps that color.
                    if (paramcolumn.Value < 3)
                    {
                        paramcolumn.Color = RadarAssessmentPlotConstants.PARAM_COLOR_GREEN;
                    }
                    else if (paramcolumn.Value < 5)
                    {
                        paramcolumn.Color = RadarAssessmentPlotConstants.PARAM_COLOR_YELLOW;
                    }
                    _paramseries.Items.Add(paramcolumn);
                }
            }

            InvalidatePlot();
        }

        /// <summary>
        /// Runs on each UpdateModel, so changes to font size, language or velocity unit appear
        /// after Clear or CreateNewPlot.
        /// </summary>
        private void UpdateAxes()
        {
            _resulthorizontalaxis.FontSize = ConfigObject.Instance.FontSize;
            _paramverticalaxis.FontSize = ConfigObject.Instance.FontSize;
            _velocityhorizontalaxis.FontSize = ConfigObject.Instance.FontSize;
            _velocityverticalaxis.FontSize = ConfigObject.Instance.FontSize;

            _velocityverticalaxis.Title = LanguageMng.Instance.GetString("ParamVelocity");
            _velocityverticalaxis.Unit = _unitvelocity;
            _paramverticalaxis.Title = LanguageMng.Instance.GetString("BaseCoefficientOfVariation");
            _paramverticalaxis.Unit = LanguageMng.Instance.GetString("UnitPercent_Percent");
            _velocityhorizontalaxis.Title = LanguageMng.Instance.GetString("ParamVelocities");
            _resulthorizontalaxis.Title = LanguageMng.Instance.GetString("BaseResults");
        }

        #endregion Public Methods
    }
}
