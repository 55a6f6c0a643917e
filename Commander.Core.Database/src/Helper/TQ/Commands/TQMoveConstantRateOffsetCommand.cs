using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the offset for the constant rate value of a specific time series
    /// </summary>
    public class TQMoveConstantRateOffsetCommand : IUndoRedoCommand
    {

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly double _delta;
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveConstantRateOffsetCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid.</param>
        /// <param name="delta">The delta.</param>
        public TQMoveConstantRateOffsetCommand(TQMeasurementObject measurement, string sensorid, double delta)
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

            // Sensors without a constant-rate entry are ignored, and Modified stays untouched.
            if (_measurement.MeasurementSetup.ConstantRateList.ContainsKey(_sensorid))
            {
                _measurement.MeasurementSetup.ConstantRateList[_sensorid].Offset += _delta;
                // Discharge is recalculated before the offset line and annotations are redrawn, so
                // the displayed values match.
                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateConstantRateOffsetLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateAnnotations(true);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);

                _measurement.Modified = true;
            }

        }

        /// <summary>
        /// Makes a redoable action
        /// </summary>
        public void Unexecute()
        {
            if (_measurement.MeasurementSetup.ConstantRateList.ContainsKey(_sensorid))
            {
                // Undo subtracts the same delta to restore the previous offset.
                _measurement.MeasurementSetup.ConstantRateList[_sensorid].Offset -= _delta;
                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateConstantRateOffsetLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateAnnotations(true);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
            }

        }

        #endregion
    }
}
