/*
 * Shifts the background offset time of one sensor's time series by a fixed span as an undoable
 * command. Execute and Unexecute run the same chain: adjust the offset, recompute that series, and
 * copy the offset into the matching measurement result. Then every series recomputes its
 * background values against the moved one, all discharges are recalculated, each series is redrawn
 * and the plot is invalidated once. Execute may shrink the stored span, and Unexecute subtracts
 * whatever is stored.
 */
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;
using System;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the timing for the background value of a specific time series
    /// </summary>
    public class TQMoveBackgroundTimeCommand : IUndoRedoCommand
    {
        #region Private Members

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        /// <summary>
        /// Not readonly because Execute can replace it with a clamped span.
        /// </summary>
        private TimeSpan _timespan;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBackgroundTimeCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid.</param>
        /// <param name="timespan">The timespan.</param>
        public TQMoveBackgroundTimeCommand(TQMeasurementObject measurement, string sensorid, TimeSpan timespan)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            // The span is passed through ValueHelper.TimeSpanRoundToSeconds once here, and every
            // later add and subtract uses the adjusted value.
            _timespan = ValueHelper.TimeSpanRoundToSeconds(timespan);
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

                // Keeps the offset from going below zero. With an offset of 10 s and a span of -30
                // s the sum is -20 s, so _timespan becomes -10 s and the offset ends at zero;
                // Unexecute then subtracts -10 s and restores 10 s.
                if (ts.BackgroundOffsetTime + _timespan < TimeSpan.Zero)
                {
                    _timespan = -ts.BackgroundOffsetTime;
                }

                ts.BackgroundOffsetTime += _timespan;
                ts.CalculateMeasurementValues();
                if (_measurement.MeasurementResultList.ContainsKey(_sensorid))
                {
                    var mr = _measurement.MeasurementResultList[_sensorid];
                    mr.Loading = true;
                    // Keeps the result entry's offset equal to the series offset; the assignment
                    // is made while Loading is true.
                    mr.BackgroundOffsetTime = ts.BackgroundOffsetTime;
                    mr.Loading = false;
                }

                // Each series, the moved one included, recomputes its background values with ts as
                // the reference, so ts must already be recalculated.
                foreach (var timeSeries in _measurement.TimeSeries)
                {
                    timeSeries.Value.CalculateBackgroundMeasurementValues(ts);
                }

                _measurement.CalculateDischarges();

                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);

                // The other series are redrawn as well because the loop above changed their
                // background values.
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
                // There is no clamping on undo, and Modified is not set.
                ts.BackgroundOffsetTime -= _timespan;
                ts.CalculateMeasurementValues();
                if (_measurement.MeasurementResultList.ContainsKey(_sensorid))
                {
                    var mr = _measurement.MeasurementResultList[_sensorid];
                    mr.Loading = true;
                    mr.BackgroundOffsetTime = ts.BackgroundOffsetTime;
                    mr.Loading = false;
                }

                foreach (var timeSeries in _measurement.TimeSeries)
                {
                    timeSeries.Value.CalculateBackgroundMeasurementValues(ts);
                }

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
