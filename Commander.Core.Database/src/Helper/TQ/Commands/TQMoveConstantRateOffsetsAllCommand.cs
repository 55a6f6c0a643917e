/*
 * Moves the constant rate offsets of several sensors by per-sensor deltas as one undoable command.
 * For each id present in the setup's ConstantRateList, Execute adds the delta to Offset and
 * Unexecute subtracts it. Each change is followed by recalculating that sensor's discharge and
 * redrawing its constant rate offset line; annotations are refreshed and the plot is invalidated
 * once after the loop.
 */
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the offsets for multiple constant rate value
    /// </summary>
    public class TQMoveConstantRateOffsetsAllCommand : IUndoRedoCommand
    {
        #region Private Members

        private readonly TQMeasurementObject _measurement;
        /// <summary>
        /// Maps a sensor id to an offset delta. After construction it holds the caller's dictionary
        /// by reference, so later edits by the caller change what is applied.
        /// </summary>
        private readonly Dictionary<string, double> _deltas = new Dictionary<string, double>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveConstantRateOffsetsAllCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="deltas">The deltas.</param>
        public TQMoveConstantRateOffsetsAllCommand(TQMeasurementObject measurement, Dictionary<string, double> deltas)
        {
            _measurement = measurement;
            _deltas = deltas;
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            foreach (KeyValuePair<string, double> delta in _deltas)
            {
                var sensorid = delta.Key;
                var value = delta.Value;

                // Entries whose id is not in ConstantRateList are skipped. For example, an offset
                // of 4.0 with a delta of 0.25 becomes 4.25, and Unexecute returns it to 4.0.
                if (_measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid))
                {
                    _measurement.MeasurementSetup.ConstantRateList[sensorid].Offset += value;
                    // The discharge is recalculated for each sensor right after its offset
                    // changes.
                    _measurement.CalculateDischarge(sensorid, false, true);

                    _measurement.Modified = true;

                    _measurement.MeasurementPlotModel.UpdateConstantRateOffsetLineSeries(sensorid);
                }
            }

            // Annotations are refreshed once for the whole batch, even when no entry matched.
            _measurement.MeasurementPlotModel.UpdateAnnotations(true);
            _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
        }

        /// <summary>
        /// Makes a redoable action
        /// </summary>
        public void Unexecute()
        {
            foreach (KeyValuePair<string, double> delta in _deltas)
            {
                var sensorid = delta.Key;
                var value = delta.Value;

                if (_measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensorid))
                {
                    // Undo mirrors Execute but does not set Modified.
                    _measurement.MeasurementSetup.ConstantRateList[sensorid].Offset -= value;
                    _measurement.CalculateDischarge(sensorid, false, true);

                    _measurement.MeasurementPlotModel.UpdateConstantRateOffsetLineSeries(sensorid);
                }
            }

            _measurement.MeasurementPlotModel.UpdateAnnotations(true);
            _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
        }

        #endregion
    }
}
