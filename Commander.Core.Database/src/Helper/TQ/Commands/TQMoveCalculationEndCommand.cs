using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Values;
using System;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// This class describes the undo/redo command to move the calculation end timestamp
    /// </summary>
    public class TQMoveCalculationEndCommand : IUndoRedoCommand
    {

        private readonly TQMeasurementObject _measurement;
        private TimeSpan _timespan;

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="TQMoveCalculationEndCommand"/> class.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="timespan">The timespan.</param>
        public TQMoveCalculationEndCommand(TQMeasurementObject measurement, TimeSpan timespan)
        {
            _measurement = measurement;
            // The shift is rounded to whole seconds, so undo restores the exact timestamp.
            _timespan = ValueHelper.TimeSpanRoundToSeconds(timespan);
        }

        #endregion

        #region IUndoRedoCommand Methods

        /// <summary>
        /// Makes a undoable action
        /// </summary>
        public void Execute()
        {
            // No bound is enforced, so the end can move before the start. All series are then
            // recalculated.
            _measurement.CalculationEndTimestamp = _measurement.CalculationEndTimestamp.Add(_timespan);

            _measurement.CalculateDischarges();

            // All line series, annotations and areas are refreshed because the window applies to
            // every series.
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
            // Subtracting the same rounded span returns to the previous end timestamp.
            _measurement.CalculationEndTimestamp = _measurement.CalculationEndTimestamp.Subtract(_timespan);

            _measurement.CalculateDischarges();

            _measurement.MeasurementPlotModel.UpdateLineSeries();
            _measurement.MeasurementPlotModel.UpdateAnnotations(true);
            _measurement.MeasurementPlotModel.UpdateAreas();
            _measurement.MeasurementPlotModel.Plot.InvalidatePlot(false);
        }

        #endregion
    }
}
