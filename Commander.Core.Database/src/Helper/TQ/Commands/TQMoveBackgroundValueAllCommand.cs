/*
 * Applies a set of per-sensor background value shifts as one undoable command. Each dictionary
 * entry maps a sensor id to a delta that Execute adds to, and Unexecute subtracts from, that
 * series' BackgroundOffsetValue. After each change the series recomputes its background values
 * against the series returned by TQMeasurementCalculationHelper.BackgroundTimeSeries, discharges
 * are recalculated and that sensor's plot line and area are redrawn.
 */
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Models.Items.TQ;
using System.Collections.Generic;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the value for the background value of multiple time series
    /// </summary>
    public class TQMoveBackgroundValueAllCommand : IUndoRedoCommand
    {
        #region Private Members

        private readonly TQMeasurementObject _measurement;
        /// <summary>
        /// Holds the caller's dictionary itself, so any later change the caller makes to it alters
        /// what both methods apply.
        /// </summary>
        private readonly Dictionary<string, double> _deltalist;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBackgroundValueAllCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement object.</param>
        /// <param name="deltalist">The delta background value list.</param>
        public TQMoveBackgroundValueAllCommand(TQMeasurementObject measurement, Dictionary<string, double> deltalist)
        {
            _measurement = measurement;
            _deltalist = deltalist;
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            // Work is done per entry: discharges and plot invalidation run once for each matched
            // sensor, not once for the batch. For example, an entry of 0.5 on an offset of 1.2
            // gives 1.7, and Unexecute brings it back to 1.2.
            foreach (var delta in _deltalist)
            {
                var sensorid = delta.Key;
                var value = delta.Value;

                // Ids with no time series are skipped; if none match, nothing changes and Modified
                // stays as it was.
                if (_measurement.TimeSeries.ContainsKey(sensorid))
                {
                    var ts = _measurement.TimeSeries[sensorid];
                    ts.BackgroundOffsetValue += value;
                    ts.CalculateBackgroundMeasurementValues(TQMeasurementCalculationHelper.BackgroundTimeSeries(_measurement));

                    _measurement.CalculateDischarges();

                    _measurement.MeasurementPlotModel.UpdateLineSeries(sensorid);
                    _measurement.MeasurementPlotModel.UpdateArea(sensorid);
                    _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
                    _measurement.Modified = true;
                }
            }
        }

        /// <summary>
        /// Makes a redoable action
        /// </summary>
        public void Unexecute()
        {
            foreach (var delta in _deltalist)
            {
                var sensorid = delta.Key;
                var value = delta.Value;

                if (_measurement.TimeSeries.ContainsKey(sensorid))
                {
                    var ts = _measurement.TimeSeries[sensorid];
                    // Reverses the shift for the same entries in the same order; Modified is not
                    // set here.
                    ts.BackgroundOffsetValue -= value;
                    ts.CalculateBackgroundMeasurementValues(TQMeasurementCalculationHelper.BackgroundTimeSeries(_measurement));

                    _measurement.CalculateDischarges();

                    _measurement.MeasurementPlotModel.UpdateLineSeries(sensorid);
                    _measurement.MeasurementPlotModel.UpdateArea(sensorid);
                    _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
                }
            }
        }

        #endregion
    }
}
