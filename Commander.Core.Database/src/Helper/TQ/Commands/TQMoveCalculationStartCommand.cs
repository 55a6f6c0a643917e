using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;
using System;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the calculation start timestamp
    /// </summary>
    public class TQMoveCalculationStartCommand : IUndoRedoCommand
    {

        private readonly TQMeasurementObject _measurement;
        private TimeSpan _timespan;
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveCalculationStartCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="timespan">The timespan.</param>
        public TQMoveCalculationStartCommand(TQMeasurementObject measurement, TimeSpan timespan)
        {
            _measurement = measurement;
            // Rounded to whole seconds so Execute and Unexecute stay exact inverses.
            _timespan = ValueHelper.TimeSpanRoundToSeconds(timespan);
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            // The start is not checked against the end. Every discharge is recalculated.
            _measurement.CalculationStartTimestamp = _measurement.CalculationStartTimestamp.Add(_timespan);

            _measurement.CalculateDischarges();

            _measurement.MeasurementPlotModel.UpdateLineSeries();
            _measurement.MeasurementPlotModel.UpdateAnnotations(true);
            _measurement.MeasurementPlotModel.UpdateAreas();
            _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);

            _measurement.Modified = true;
        }

        /// <summary>
        /// Makes a redoable action
        /// </summary>
        public void Unexecute()
        {
            // Undo subtracts the same span and redraws the full chart.
            _measurement.CalculationStartTimestamp = _measurement.CalculationStartTimestamp.Subtract(_timespan);

            _measurement.CalculateDischarges();

            _measurement.MeasurementPlotModel.UpdateLineSeries();
            _measurement.MeasurementPlotModel.UpdateAnnotations(true);
            _measurement.MeasurementPlotModel.UpdateAreas();
            _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
        }

        #endregion
    }
}
