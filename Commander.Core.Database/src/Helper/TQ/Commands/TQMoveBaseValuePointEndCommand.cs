using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move ends value and time for the base value of a specific time series
    /// </summary>
    public class TQMoveBaseValuePointEndCommand : IUndoRedoCommand
    {

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly double _delta;
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBaseValuePointEndCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid.</param>
        /// <param name="delta">The delta.</param>
        public TQMoveBaseValuePointEndCommand(TQMeasurementObject measurement, string sensorid, double delta)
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
                // The delta is added to the end point's Value. Whether that is a time or a level
                // depends on LinePointEnd.
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointEnd.Value += _delta;

                // Recalculation happens before redrawing so the area under the moved baseline
                // matches the new discharge.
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
                // Undo subtracts the same delta. Modified stays as Execute left it.
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointEnd.Value -= _delta;

                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateAnnotations(true);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
            }
        }

        #endregion
    }
}
