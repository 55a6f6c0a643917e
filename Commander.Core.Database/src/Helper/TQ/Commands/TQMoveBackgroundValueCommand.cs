/*
 * Shifts one sensor's background offset value by a fixed delta as an undoable command. Execute
 * adds the delta and Unexecute subtracts it. Both then recompute that series' background values
 * against the series given by TQMeasurementCalculationHelper.BackgroundTimeSeries, recalculate
 * discharges for the whole measurement, and redraw the line and area of every time series before
 * invalidating the plot once. Nothing happens when the sensor id has no time series.
 */
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the value for the background value of a specific time series
    /// </summary>
    public class TQMoveBackgroundValueCommand : IUndoRedoCommand
    {
        #region Private Members

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        /// <summary>
        /// The delta is stored unchanged. With an offset of 2.0 and a delta of -0.5, Execute gives
        /// 1.5 and Unexecute gives 2.0 again; unlike the background time command, there is no lower
        /// bound.
        /// </summary>
        private readonly double _deltavalue;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBackgroundValueCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid.</param>
        /// <param name="deltavalue">The deltavalue.</param>
        public TQMoveBackgroundValueCommand(TQMeasurementObject measurement, string sensorid, double deltavalue)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            _deltavalue = deltavalue;
        }

        #endregion

        #region IUndoRedo Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                var ts = _measurement.TimeSeries[_sensorid];
                ts.BackgroundOffsetValue += _deltavalue;
                // BackgroundTimeSeries is looked up on every call rather than kept in a field, so
                // it reflects the measurement's current state.
                ts.CalculateBackgroundMeasurementValues(TQMeasurementCalculationHelper.BackgroundTimeSeries(_measurement));

                // Uses CalculateDischarges rather than a single-sensor recalculation, so every
                // sensor's discharge is refreshed after the change.
                _measurement.CalculateDischarges();

                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);

                // The moved sensor is drawn first, then each remaining series, because the whole
                // measurement was recalculated.
                foreach (var timeseries in _measurement.TimeSeries)
                {
                    if (timeseries.Key != _sensorid)
                    {
                        _measurement.MeasurementPlotModel.UpdateLineSeries(timeseries.Key);
                        _measurement.MeasurementPlotModel.UpdateArea(timeseries.Key);
                    }
                }

                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
                _measurement.Modified = true;
            }
        }

        /// <summary>
        /// Makes a redoable action
        /// </summary>
        public void Unexecute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                var ts = _measurement.TimeSeries[_sensorid];
                // Mirrors Execute step for step but leaves Modified untouched.
                ts.BackgroundOffsetValue -= _deltavalue;
                ts.CalculateBackgroundMeasurementValues(TQMeasurementCalculationHelper.BackgroundTimeSeries(_measurement));

                _measurement.CalculateDischarges();

                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);

                foreach (var timeseries in _measurement.TimeSeries)
                {
                    if (timeseries.Key != _sensorid)
                    {
                        _measurement.MeasurementPlotModel.UpdateLineSeries(timeseries.Key);
                        _measurement.MeasurementPlotModel.UpdateArea(timeseries.Key);
                    }
                }

                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
            }
        }

        #endregion
    }
}
