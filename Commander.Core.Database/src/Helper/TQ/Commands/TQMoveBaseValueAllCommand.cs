/*
 * Moves the start and end points of several base value lines by per-sensor deltas as one undoable
 * command. For each sensor id found in the setup's BaseValueList, Execute adds the two deltas to
 * LinePointStart.Value and LinePointEnd.Value and Unexecute subtracts them. Each change is
 * followed by a CalculateDischarge call for that sensor, and the plot's annotations and areas are
 * refreshed once after the loop.
 */
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the value and time for the base values of multiple time series
    /// </summary>
    public class TQMoveBaseValueAllCommand : IUndoRedoCommand
    {
        /// <summary>
        /// Maps a sensor id to a DoubleArray that is read at index 0 for the start delta and at
        /// index 1 for the end delta. After construction it holds the caller's dictionary by
        /// reference.
        /// </summary>
        private readonly Dictionary<string, DoubleArray> _array = new Dictionary<string, DoubleArray>();
        private readonly TQMeasurementObject _measurement;

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBaseValueAllCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="array">The array.</param>
        public TQMoveBaseValueAllCommand(TQMeasurementObject measurement, Dictionary<string, DoubleArray> array)
        {
            _measurement = measurement;
            _array = array;
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            foreach (var arr in _array)
            {
                var sensorid = arr.Key;
                var start = arr.Value[0];
                var end = arr.Value[1];

                // Ids missing from BaseValueList are skipped. For example, deltas of 2.0 and -1.0
                // on a line from 10 to 12 move it to 12 and 11; Unexecute returns it to 10 and 12.
                if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                {
                    _measurement.MeasurementSetup.BaseValueList[sensorid].LinePointStart.Value += start;
                    _measurement.MeasurementSetup.BaseValueList[sensorid].LinePointEnd.Value += end;

                    _measurement.CalculateDischarge(sensorid, false, true);
                    _measurement.Modified = true;
                }
            }

            // Runs after the loop even when no id matched, redrawing all areas rather than one per
            // sensor.
            _measurement.MeasurementPlotModel.UpdateAnnotations(true);
            _measurement.MeasurementPlotModel.UpdateAreas();
            _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
        }

        /// <summary>
        /// Makes a redoable action
        /// </summary>
        public void Unexecute()
        {
            foreach (var arr in _array)
            {
                var sensorid = arr.Key;
                var start = arr.Value[0];
                var end = arr.Value[1];

                if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                {
                    // Undo subtracts the same pair and recalculates, but does not set Modified.
                    _measurement.MeasurementSetup.BaseValueList[sensorid].LinePointStart.Value -= start;
                    _measurement.MeasurementSetup.BaseValueList[sensorid].LinePointEnd.Value -= end;

                    _measurement.CalculateDischarge(sensorid, false, true);
                }
            }

            _measurement.MeasurementPlotModel.UpdateAnnotations(true);
            _measurement.MeasurementPlotModel.UpdateAreas();
            _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
        }

        #endregion
    }
}
