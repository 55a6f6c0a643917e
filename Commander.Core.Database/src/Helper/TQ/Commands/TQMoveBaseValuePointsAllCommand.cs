/*
 * Shifts both end points of several base value lines at once as an undoable command, keyed by
 * sensor id. Execute adds, and Unexecute subtracts, a start delta and an end delta on each
 * matching BaseValueList entry, recalculating that sensor's discharge after each change. It then
 * refreshes annotations and all areas and invalidates the plot a single time.
 */
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move both the start and end points of multiple base values
    /// </summary>
    public class TQMoveBaseValuePointsAllCommand : IUndoRedoCommand
    {
        /// <summary>
        /// Each DoubleArray supplies the start delta at index 0 and the end delta at index 1; after
        /// construction this field holds the caller's dictionary by reference.
        /// </summary>
        private readonly Dictionary<string, DoubleArray> _array = new Dictionary<string, DoubleArray>();
        private readonly TQMeasurementObject _measurement;

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBaseValuePointsAllCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="array">The array.</param>
        public TQMoveBaseValuePointsAllCommand(TQMeasurementObject measurement, Dictionary<string, DoubleArray> array)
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

                // Unknown sensor ids are skipped silently. For example, a start delta of -3 and an
                // end delta of 5 on points valued 20 and 25 give 17 and 30.
                if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(sensorid))
                {
                    _measurement.MeasurementSetup.BaseValueList[sensorid].LinePointStart.Value += start;
                    _measurement.MeasurementSetup.BaseValueList[sensorid].LinePointEnd.Value += end;

                    _measurement.CalculateDischarge(sensorid, false, true);
                    // Modified is set only when at least one entry matched.
                    _measurement.Modified = true;
                }
            }

            // The plot is refreshed once for the batch, after all discharges have been
            // recalculated.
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
                    // Applies the negated deltas, so after Execute and then Unexecute the points
                    // are back at 20 and 25 in the example above; Modified is left as it is.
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
