/*
 * Builds and refreshes an OxyPlot chart of calibration points for a TQ calibration setup, with one
 * line series per sensor calibration. The constructor creates the two linear axes once and keeps
 * them. UpdatePlot clears everything and sets the measurement mode, which retitles the axes and
 * sets their units. It then adds a series per sensor, applies the configured line thickness and
 * redraws. The series are tracked both in Plot.Series and in a dictionary keyed by sensor ID, and
 * Reset clears both together.
 */
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System.Collections.Generic;

namespace Commander.Core.Tracer.Models.Plots
{
    public class CalibrationPerformPlotModel : MvxNotifyPropertyChanged
    {
        PlotModel _plot = new PlotModel();
        public PlotModel Plot
        {
            get { return _plot; }
            set
            {
                _plot = value;
                RaisePropertyChanged(() => Plot);
            }
        }

        LinearAxis _horizontalaxis = new LinearAxis();
        LinearAxis _verticalaxis = new LinearAxis();

        /// <summary>
        /// Keyed by SensorID, so two calibrations with the same sensor ID in one setup make Add
        /// throw.
        /// </summary>
        readonly Dictionary<string, LineSeries> _lineseries = new Dictionary<string, LineSeries>();

        readonly LanguageMng LngMng = LanguageMng.Instance;
        readonly ConfigObject Config = ConfigObject.Instance;

        TQMeasurementModes _tqmeasurementmode;
        public TQMeasurementModes TQMeasurementMode
        {
            get { return _tqmeasurementmode; }
            set
            {
                _tqmeasurementmode = value;

                // Runs on every set, even with an unchanged value, and raises no property change
                // notification.
                Labels();
            }
        }

        public CalibrationPerformPlotModel()
        {
            InitModel();
        }

        void InitModel()
        {
            // Plot
            Plot.IsLegendVisible = false;

            // Axis        
            _horizontalaxis = new LinearAxis { Title = "", Position = AxisPosition.Bottom, MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.None, MinimumRange = 1, IntervalLength = 100, AbsoluteMinimum = -1 };
            Plot.Axes.Add(_horizontalaxis);

            _verticalaxis = new LinearAxis { Title = "", Position = AxisPosition.Left, MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.None, MinimumRange = 1, AbsoluteMinimum = -1 };
            Plot.Axes.Add(_verticalaxis);

            UpdateModel();

            // False because no series data exists yet, only axis setup.
            Plot.InvalidatePlot(false);
        }

        void UpdateModel()
        {
            _horizontalaxis.FontSize = Config.FontSize;
            _verticalaxis.FontSize = Config.FontSize;
        }

        void Reset()
        {
            // Setting None takes the default branch of Labels, so the titles stay but both units
            // become empty.
            TQMeasurementMode = TQMeasurementModes.None;

            _lineseries.Clear();
            Plot.Series.Clear();

            // Drops any zoom or pan the user applied to the previous setup.
            Plot.ResetAllAxes();

            // Re-reads the font size so a changed Config.FontSize takes effect on the next update.
            UpdateModel();
        }

        void Labels()
        {
            switch (TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = UnitTQConcentrationConductivityList.Instance.Unit;

                    _verticalaxis.Title = LngMng.GetString("ParamConductivity");
                    _verticalaxis.Unit = UnitConductivityList.Instance.Unit;
                    break;
                case TQMeasurementModes.Fluorescence:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = UnitTQConcentrationFluorescenceList.Instance.Unit;

                    _verticalaxis.Title = LngMng.GetString("ParamValue");
                    _verticalaxis.Unit = UnitVoltageList.Instance.Unit;
                    break;
                default:
                    _horizontalaxis.Title = LngMng.GetString("ParamConcentration");
                    _horizontalaxis.Unit = "";

                    _verticalaxis.Title = LngMng.GetString("ParamConductivity");
                    _verticalaxis.Unit = "";
                    break;
            }
        }

        public void UpdatePlot(TQCalibrationSetupObject calibrationsetup)
        {
            Reset();

            if (calibrationsetup != null)
            {
                // Must come before AddLineSeries, which reads the mode and the axis units that
                // Labels just set.
                TQMeasurementMode = calibrationsetup.TQMeasurementMode;

                AddLineSeries(calibrationsetup);

                // Runs after all series exist, because it only touches series already in the
                // dictionary.
                UpdateSelection();
            }

            // Passing true makes OxyPlot re-read the series data after the points were
            // replaced; a null setup redraws the cleared plot.
            Plot.InvalidatePlot(true);
        }

        void UpdateSelection()
        {
            foreach (KeyValuePair<string, LineSeries> kvp in _lineseries)
            {
                kvp.Value.StrokeThickness = Config.PlotLineThickness;                
            }
        }

        /// <summary>
        /// Callers outside UpdatePlot get the current mode and units and no redraw. The index is
        /// each calibration's 0-based position in SensorCalibrations.
        /// </summary>
        public void AddLineSeries(TQCalibrationSetupObject calibrationsetup)
        {
            int index = 0;
            
            foreach (TQSensorCalibrationObject sensorcalibration in calibrationsetup.SensorCalibrations)
            {
                AddLineSeries(sensorcalibration, index);
                index++;
            }
        }

        public void AddLineSeries(TQSensorCalibrationObject sensorcalibration, int index)
        {            
            LineSeries series = TQPlotHelper.CalibrationSeries(index, TQPlotHelper.FormatConcentration(TQMeasurementMode), TQPlotHelper.FormatValue(TQMeasurementMode), _horizontalaxis.Unit, _verticalaxis.Unit, sensorcalibration.CoefficientIsEdit, sensorcalibration.IsBackground);
            series.Title = sensorcalibration.Sensor.Label;

            // Bounded by Volumes.Count, so Concentrations and Values need at least that many
            // entries or indexing throws.
            for (int i = 0; i < sensorcalibration.Volumes.Count; i++)
            {
                DataPoint datapoint = new DataPoint(TQPlotHelper.ConvertConcentration(sensorcalibration.Concentrations[i], TQMeasurementMode), TQPlotHelper.ConvertValue(sensorcalibration.Values[i], TQMeasurementMode));
                series.Points.Add(datapoint);
            }

            // Each new series goes to the front, so Plot.Series ends up in reverse order: with
            // sensors A, B, C it holds C, B, A.
            Plot.Series.Insert(0, series);
            // If this throws on a duplicate ID, the series has already been inserted into
            // Plot.Series.
            _lineseries.Add(sensorcalibration.Sensor.SensorID, series);
        }
    }
}
