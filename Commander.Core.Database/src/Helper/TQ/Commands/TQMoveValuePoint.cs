using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the value of a point inside a time series
    /// </summary>
    public class TQMoveValuePoint : IUndoRedoCommand
    {

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly int _index;
        private readonly double _delta;

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveValuePoint"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="sensorid">The sensorid.</param>
        /// <param name="index">The point index.</param>
        /// <param name="delta">The delta value</param>
        public TQMoveValuePoint(TQMeasurementObject measurement, string sensorid, int index, double delta)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            // The index is not checked. A value outside BaseMeasurementValues throws when the
            // command runs.
            _index = index;
            _delta = delta;
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                var timeseries = _measurement.TimeSeries[_sensorid];
                // The raw base value is edited, so the derived measurement values must be
                // recalculated before the discharge.
                timeseries.BaseMeasurementValues.Values[_index].Value += _delta;

                // This ordering matters: the discharge reads the derived values, which would
                // otherwise be stale.
                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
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
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                var timeseries = _measurement.TimeSeries[_sensorid];
                // Subtracting the delta restores the raw value. Derived values and the discharge
                // are then rebuilt.
                timeseries.BaseMeasurementValues.Values[_index].Value -= _delta;

                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);

                _measurement.Modified = true;
            }
        }

        #endregion
    }
}
