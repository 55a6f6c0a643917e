using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the value and time for the base value of a specific time series
    /// </summary>
    public class TQMoveBaseValueCommand : IUndoRedoCommand
    {
        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly double _deltastart;
        private readonly double _deltaend;

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveBaseValueCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid.</param>
        /// <param name="deltastart">The deltastart.</param>
        /// <param name="deltaend">The deltaend.</param>
        public TQMoveBaseValueCommand(TQMeasurementObject measurement, string sensorid, double deltastart, double deltaend)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            _deltastart = deltastart;
            _deltaend = deltaend;
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {

            // Without a base value entry for the sensor, nothing changes and Modified stays
            // untouched.
            if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_sensorid))
            {
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointStart.Value += _deltastart;
                _measurement.MeasurementSetup.BaseValueList[_sensorid].LinePointEnd.Value += _deltaend;

                // Discharge must be recalculated before the plot updates, because the annotations
                // and area reflect the new result.
                _measurement.CalculateDischarge(_sensorid, false, true);

                // Annotations are refreshed for all sensors, but only this sensor's area is
                // rebuilt.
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
