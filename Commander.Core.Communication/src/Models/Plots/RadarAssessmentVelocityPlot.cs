/*
 * Draws velocity against measurement index for a radar assessment as an OxyPlot line chart. The
 * model holds two linear axes and one line series linked to them by the axis keys. InitModel adds
 * the axes, and UpdateModel refreshes axis fonts, titles and unit and puts the series back into
 * the model. Clear sets the unit and decimal count used by the vertical axis and the tracker text,
 * UpdateValues fills the series from a result, and InvalidatePlot redraws. CreateNewPlot swaps in
 * a whole new model.
 */
#region Using Directives

using System;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using Commander.Core.Communication.Helpers.RadarAssessment.Spectrum;
using Commander.Core.Communication.Helpers.RadarAssessment.Results;
using Commander.Core.Communication.Helpers.RadarAssessment.Plots;

#endregion

namespace Commander.Core.Communication.Models.Plots
{
    public class RadarAssessmentVelocityPlot : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// The series is reused across UpdateModel calls and is replaced only when it is null.
        /// </summary>
        private LineSeries _velocitylineseries;
        public PlotModel Plot
        {
            get { return _plot; }
            set { _plot = value; RaisePropertyChanged(() => Plot); }
        }

        private PlotModel _plot = new PlotModel();
        private string _unitvelocity;

        /// <summary>
        /// new int() is 0, so the tracker shows no decimals until Clear supplies a value.
        /// </summary>
        private int _decimalsvelocity = new int();

        //Plot
        private LinearAxis _velocityhorizontalaxis = new LinearAxis();
        private LinearAxis _velocityverticalaxis = new LinearAxis();

        /// <summary>
        /// InitModel ends by calling UpdateModel, so the series exists after construction;
        /// InvalidatePlot and UpdateValues depend on that.
        /// </summary>
        public RadarAssessmentVelocityPlot()
        {
            //Init
            InitModel();
        }

        #region Public member

        /// <summary>
        /// Replaces the model and the series, and notifies any view bound to Plot of the new
        /// model.
        /// </summary>
        public void CreateNewPlot()
        {
            //Create new
            Plot = new PlotModel();

            // Nulling here means UpdateModel builds a fresh series, so the old one is never
            // attached to the new model.
            _velocitylineseries = null;

            //Init Model with Axes
            InitModel();

            //Update Model
            UpdateModel();
        }

        /// <summary>
        /// Does not remove points: it takes the unit and decimals from the assessment, or keeps the
        /// previous ones when it is null, rebuilds the series list and redraws.
        /// </summary>
        public void Clear(RadarAssessmentObject radarassessment)
        {
            if (radarassessment != null)
            {
                _unitvelocity = radarassessment.UnitVelocity;
                _decimalsvelocity = radarassessment.DecimalsVelocity;
            }

            //Update Model
            UpdateModel();
            InvalidatePlot();
        }

        #endregion

        #region Private member

        /// <summary>
        /// The axis keys set here must match the XAxisKey and YAxisKey given to the series in
        /// UpdateModel. The horizontal axis has one major gridline per index step and never shows
        /// values below 0.
        /// </summary>
        private void InitModel()
        {
            //Plot
            Plot.IsLegendVisible = false;

            //X-Axis
            _velocityhorizontalaxis = new LinearAxis()
            {
                Title = "",
                Key = "AxisVelocityHorizontal",
                Position = AxisPosition.Bottom,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.None,
                MinorTickSize = 0,
                MajorStep = 1.0,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05,
                AbsoluteMinimum = 0.0
            };
            Plot.Axes.Add(_velocityhorizontalaxis);

            // Y-Axis Base
            _velocityverticalaxis = new LinearAxis()
            {
                Title = "",
                Key = "VelocityAxisVertical",
                Position = AxisPosition.Left,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                MinimumPadding = 0.05,
                MaximumPadding = 0.05
            };
            Plot.Axes.Add(_velocityverticalaxis);

            UpdateModel();
        }

        private void UpdateModel()
        {
            //Update Axes
            UpdateAxes();

            //Series
            Plot.Series.Clear();

            // The series list is cleared first, so re-adding the retained series never leaves two
            // copies in the model.
            if (this._velocitylineseries == null)
            {
                _velocitylineseries = RadarAssessmentPlotHelper.NewVelocityLineSeries();
                _velocitylineseries.XAxisKey = "AxisVelocityHorizontal";
                _velocitylineseries.YAxisKey = "VelocityAxisVertical";
            }
            // The tracker format is rebuilt on every update, so a new unit or decimal count from
            // Clear takes effect.
            _velocitylineseries.TrackerFormatString = RadarAssessmentPlotHelper.VelocityTrackerFormatString(_unitvelocity, _decimalsvelocity);
            Plot.Series.Add(_velocitylineseries);
        }

        public void InvalidatePlot()
        {
            // With points, both axes reset to autoscale and the data is updated. With no points,
            // the axes zoom to fixed ranges, 0.5 to 1.5 and 0 to 2, so the empty chart still shows
            // a range, and the redraw skips the data update.
            if (_velocitylineseries.Points.Count > 0)
            {
                _velocityhorizontalaxis.Reset();

                _velocityverticalaxis.Reset();

                Plot.InvalidatePlot(true);
            }
            else
            {
                _velocityhorizontalaxis.Zoom(0.5, 1.5);
                _velocityverticalaxis.Zoom(0, 2);

                Plot.InvalidatePlot(false);
            }
        }

        public void UpdateValues(RadarAssessmentResultObject radarassessmentresult)
        {
            _velocitylineseries.Points.Clear();
            // A NaN minimum lets the vertical axis scale from the new data instead of a fixed
            // lower bound.
            _velocityverticalaxis.Minimum = Double.NaN;
            
            if (radarassessmentresult != null)
            {
                foreach (var item in radarassessmentresult.SpectrumItems)
                {
                    // NaN velocities are skipped; x is Index + 1, so index 0 is drawn at 1, and
                    // points follow the enumeration order of SpectrumItems.
                    if(!Double.IsNaN(item.Value.Velocity))
                        _velocitylineseries.Points.Add(new DataPoint(item.Value.Index + 1, item.Value.Velocity));
                }
            }

            //Update Plot
            InvalidatePlot();
        }

        /// <summary>
        /// Font size and titles are read again on every update, so font or language changes appear
        /// after the next UpdateModel.
        /// </summary>
        private void UpdateAxes()
        {
            // Update font sizes
            _velocityhorizontalaxis.FontSize = ConfigObject.Instance.FontSize;
            _velocityverticalaxis.FontSize = ConfigObject.Instance.FontSize;

            // Update titles (in case change language)
            _velocityhorizontalaxis.Title = LanguageMng.Instance.GetString("BaseMeasurement");//Xaxis caption
            _velocityverticalaxis.Title = LanguageMng.Instance.GetString("ParamVelocity");

            // Update units
            _velocityverticalaxis.Unit = _unitvelocity;
        }

        #endregion
    }
}
