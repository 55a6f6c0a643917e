using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move both the start and end points of a base value
    /// </summary>
    public class TQMoveBaseValuePointsCommand : IUndoRedoCommand
    {
        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly double _deltastart;
        private readonly double _deltaend;

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBaseValuePointsCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid of the base value</param>
        /// <param name="deltastart">The time or value of the delta of the base value start point</param>
        /// <param name="deltaend">The time or value of the delta of the base value end point</param>
        public TQMoveBaseValuePointsCommand(TQMeasurementObject measurement, string sensorid, double deltastart, double deltaend)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            _deltastart = deltastart;
            _deltaend = deltaend;
        }
        #endregion

        #region IUndoRedoCommand Mehtods


        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            // If the sensor has no baseline, no state or flag changes, so undo is a no-op as well.
            if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_sensorid))
            {
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointStart.Value += _deltastart;
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointEnd.Value += _deltaend;

                // Discharge is recalculated first so the redrawn area and annotations show the new
                // result.
                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateAnnotations(true);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);

                _measurement.Modified = true;
            }
        }
        /// <summary>
        /// Makes a redoable action
        /// </summary>
        public void Unexecute()
        {
            if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_sensorid))
            {
                // Subtracting both deltas restores the previous baseline.
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointStart.Value -= _deltastart;
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointEnd.Value -= _deltaend;

                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateAnnotations(true);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
            }
        }

        #endregion
    }
}
