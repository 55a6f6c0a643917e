using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move a start value and time for the base value
    /// </summary>
    public class TQMoveBaseValuePointStartCommand : IUndoRedoCommand
    {

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly double _delta;
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBaseValuePointStartCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid.</param>
        /// <param name="delta">The delta.</param>
        public TQMoveBaseValuePointStartCommand(TQMeasurementObject measurement, string sensorid, double delta)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            _delta = delta;
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {

            if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_sensorid))
            {
                // The start point's Value is shifted by the delta and the discharge follows.
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointStart.Value += _delta;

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
                // Undo subtracts the same delta. Modified is not reset.
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointStart.Value -= _delta;

                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateAnnotations(true);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
            }
        }

        #endregion
    }
}
