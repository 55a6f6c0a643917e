/*
 * Turns the end of a mouse or touch drag on the measurement plot into undoable edit commands, and
 * keeps the axes, cursor and zoom flag in line with the plot. OnMouseUp reads the edit mode from
 * the session config and the drag state held in fields: preview annotations, the dragged line
 * series, the first and last drag points, and the selected sensor and index. It converts plot
 * values back with TQPlotHelper.ConvertBackValue and pushes a command holding the difference from
 * the stored value onto the measurement's UndoRedo stack. The touch handlers wrap touch events as
 * mouse events and forward start, delta and completion to OnMouseDown, OnMouseMove and OnMouseUp.
 * The remaining methods label the vertical axis, reapply the cursor, track zooming and trim area
 * series to the visible time range.
 */
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels; 
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ;
using Commander.Core.Database.Helper.TQ.Commands;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Logging;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel :  MvxNotifyPropertyChanged
    {
        #region Methods

        #region Mouse

        /// <summary>
        /// Ends an edit drag. For each edit mode, the final position of the preview element is
        /// turned into an offset from the value currently stored in the measurement, and that
        /// offset is pushed as a command onto _measurement.UndoRedo. Modes whose preview is missing
        /// break out with no command. The event args are never read, which is why OnTouchCompleted
        /// can pass an empty instance.
        /// </summary>
        public void OnMouseUp(object sender, OxyMouseEventArgs e)
        {
            switch (ConfigSession.TQMeasurementEditType)
            {
                case TQMeasurementEditTypes.CalculationStart:
                    if (_mouselineannotation == null) break;
                    // The offset is a TimeSpan: the time under the vertical preview line minus the
                    // current calculation start. For example, a line at 10:05 and a start at 10:00
                    // give +5 minutes.
                    _measurement.UndoRedo.AddCommand(new TQMoveCalculationStartCommand(_measurement, DateTimeAxis.ToDateTime(_mouselineannotation.X).Subtract(_measurement.CalculationStartTimestamp)));
                    break;
                case TQMeasurementEditTypes.CalculationEnd:
                    if (_mouselineannotation == null) break;
                    // Same as the start case, but measured from the calculation end timestamp.
                    _measurement.UndoRedo.AddCommand(new TQMoveCalculationEndCommand(_measurement, DateTimeAxis.ToDateTime(_mouselineannotation.X).Subtract(_measurement.CalculationEndTimestamp)));
                    break;
                case TQMeasurementEditTypes.BaseValueShift:
                    // Skipped when the selected sensor has no base value line, since the
                    // dictionary lookups below would otherwise throw.
                    if (_mouselineannotation == null || !_measurement.MeasurementSetup.BaseValueList.ContainsKey(_selectedsensorid)) break;
                    // The preview line's Y is in plot units. ConvertBackValue maps it into the
                    // stored unit of the current measurement mode before any difference is taken.
                    var basevaluediff = TQPlotHelper.ConvertBackValue(_mouselineannotation.Y, TQMeasurementMode);
                    // Both offsets are measured from the same target value, so they differ when
                    // the line is sloped. For example, start 2, end 4 and target 5 give offsets 3
                    // and 1.
                    _measurement.UndoRedo.AddCommand(new TQMoveBaseValueCommand(_measurement, _selectedsensorid,
                        basevaluediff - _measurement.MeasurementSetup.BaseValueList[_selectedsensorid].LinePointStart.Value,
                        basevaluediff - _measurement.MeasurementSetup.BaseValueList[_selectedsensorid].LinePointEnd.Value));
                    break;
                case TQMeasurementEditTypes.BaseValueSlope:
                    // The cursor is reset before the guard, so it is restored even when no command
                    // is made.
                    CursorType = CursorType.Default;
                    if (_mouselineannotation == null || !_measurement.MeasurementSetup.BaseValueList.ContainsKey(_selectedsensorid)) break;
                    // _startpoint chooses which end of the base value line moves; only that end
                    // gets an offset.
                    if (_startpoint)
                    {
                        _measurement.UndoRedo.AddCommand(new TQMoveBaseValuePointStartCommand(_measurement, _selectedsensorid,
                            TQPlotHelper.ConvertBackValue(_mouselineannotation.Y, TQMeasurementMode) - _measurement.MeasurementSetup.BaseValueList[_selectedsensorid].LinePointStart.Value));
                    }
                    else
                    {
                        _measurement.UndoRedo.AddCommand(new TQMoveBaseValuePointEndCommand(_measurement, _selectedsensorid,
                            TQPlotHelper.ConvertBackValue(_mouselineannotation.Y, TQMeasurementMode) - _measurement.MeasurementSetup.BaseValueList[_selectedsensorid].LinePointEnd.Value));
                    }
                    break;
                case TQMeasurementEditTypes.ValuePoint:
                    {
                        CursorType = CursorType.Default;
                        // Without a dragged point there is nothing to commit; the cursor has
                        // already been reset.
                        if (_mousepointannotation == null) break;

                        // The preview marker is removed before the sensor check, so it disappears
                        // even if no command follows.
                        if (Plot.Annotations.Contains(_valuepointannotation))
                        {
                            Plot.Annotations.Remove(_valuepointannotation);
                        }

                        if (!_measurement.TimeSeries.ContainsKey(_selectedsensorid)) break;
                        var valuesList = _measurement.TimeSeries[_selectedsensorid].CalcMeasurementValuesList();

                        // When the plotted series and the computed values have the same count, the
                        // plot index is used directly as the value index.
                        if (_mouselineseries.Points.Count == valuesList.Count)
                        {
                            _measurement.UndoRedo.AddCommand(new TQMoveValuePoint(_measurement, _selectedsensorid, _mouseindex, TQPlotHelper.ConvertBackValue(_mousepointannotation.Y, TQMeasurementMode) - valuesList[_mouseindex].Value));
                        }
                        else
                        {
                            var found = false;
                            // Otherwise the value is found by the plotted point's time: the first
                            // entry with an equal timestamp and a non-NaN value wins.
                            var time = DateTimeAxis.ToDateTime(_mouselineseries.Points[_mouseindex].X);

                            for (var i = 0; i < valuesList.Count; i++)
                            {
                                var value = valuesList[i];
                                if (value.TimeStamp.Equals(time) && !double.IsNaN(value.Value))
                                {
                                    _measurement.UndoRedo.AddCommand(new TQMoveValuePoint(_measurement, _selectedsensorid, i, TQPlotHelper.ConvertBackValue(_mousepointannotation.Y, TQMeasurementMode) - value.Value));
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                // With no match the plot and the time series no longer line up, so
                                // the drag is dropped with a warning and nothing is applied.
                                Logger.ClassedWarning(this, "Move Value Point", "Different number of values in plot and timeseries");
                            }
                        }

                        break;
                    }
                case TQMeasurementEditTypes.ValueTriangle:
                    CursorType = CursorType.Default;
                    // _valuepointannotations is a SortedDictionary keyed by index, so its first
                    // and third keys bound the dragged range; at least three markers are needed.
                    if (_valuepointannotations.Count > 2 && _measurement.TimeSeries.ContainsKey(_selectedsensorid))
                    {
                        var firstindex = _valuepointannotations.Keys.ElementAt(0);
                        // Each entry pairs a flag with a number. True comes with an offset from
                        // the stored value. False comes with the plotted value itself, used when
                        // the stored value is NaN and no offset can be formed.
                        var valuemovelist = new List<Tuple<bool, double>>();
                        var valuesList = _measurement.TimeSeries[_selectedsensorid].CalcMeasurementValuesList();

                        if (_mouselineseries.Points.Count == valuesList.Count)
                        {
                            // The range starts at the first marker's index and stops before the
                            // third, so the third marker's point is not included.
                            for (var i = firstindex; i < _valuepointannotations.Keys.ElementAt(2); i++)
                            {
                                if (!double.IsNaN(valuesList[i].Value))
                                {
                                    valuemovelist.Add(new Tuple<bool, double>(true, TQPlotHelper.ConvertBackValue(_mouselineseries.Points[i].Y, TQMeasurementMode) - valuesList[i].Value));
                                }
                                else
                                {
                                    valuemovelist.Add(new Tuple<bool, double>(false, TQPlotHelper.ConvertBackValue(_mouselineseries.Points[i].Y, TQMeasurementMode)));
                                }
                            }

                            _measurement.UndoRedo.AddCommand(new TQMoveValuePoints(_measurement, _selectedsensorid, firstindex, valuemovelist));
                        }
                        else
                        {
                            var valuesListNew = new List<TQMeasurementValueObject>();
                            // When the counts differ, the values are filtered to the calculation
                            // window, with both ends inclusive, and the plot's point count is
                            // compared against that filtered list.
                            var calcStart = DateTimeAxis.ToDouble(_measurement.CalculationStartTimestamp);
                            var calcEnd = DateTimeAxis.ToDouble(_measurement.CalculationEndTimestamp);
                            var startIndex = -1;
                            for (var i = 0; i < valuesList.Count; i++)
                            {
                                var timestamp = DateTimeAxis.ToDouble(valuesList[i].TimeStamp);
                                if (timestamp < calcStart || timestamp > calcEnd) continue;
                                // startIndex records where the window begins in the full list, so
                                // a filtered index can be mapped back to a full-list index.
                                if (startIndex < 0) startIndex = i;
                                valuesListNew.Add(valuesList[i]);
                            }

                            if (_mouselineseries.Points.Count == valuesListNew.Count)
                            {
                                for (var i = firstindex; i < _valuepointannotations.Keys.ElementAt(2); i++)
                                {
                                    if (!double.IsNaN(valuesListNew[i].Value))
                                    {
                                        valuemovelist.Add(new Tuple<bool, double>(true, TQPlotHelper.ConvertBackValue(_mouselineseries.Points[i].Y, TQMeasurementMode) - valuesListNew[i].Value));
                                    }
                                    else
                                    {
                                        valuemovelist.Add(new Tuple<bool, double>(false, TQPlotHelper.ConvertBackValue(_mouselineseries.Points[i].Y, TQMeasurementMode)));
                                    }
                                }

                                // The command takes full-list indices. For example, a window
                                // starting at value 5 and a first marker at plot index 3 give
                                // index 8.
                                _measurement.UndoRedo.AddCommand(new TQMoveValuePoints(_measurement, _selectedsensorid, firstindex + startIndex, valuemovelist));
                            }
                            else
                            {
                                Logger.ClassedWarning(this, "Move Values Triangle", "Different number of values in plot and timeseries");
                            }
                        }

                        // The markers are taken off the plot and the dictionary is replaced, so
                        // the next drag starts with no markers.
                        if (_valuepointannotations.Count > 0)
                        {
                            foreach (var annotation in _valuepointannotations)
                            {
                                Plot.Annotations.Remove(annotation.Value);
                            }
                            _valuepointannotations = new SortedDictionary<int, PointAnnotation>();
                        }
                    }

                    // Reached on every ValueTriangle release, even when the guard above failed.
                    // _mouselineseries must not be null here, or the subscription throws.
                    _mouselineseries.MouseDown += OnMouseDown;
                    _mouselineseries.MouseMove += OnMouseMove;
                    _mouselineseries.MouseUp += OnMouseUp;
                    _mouselineseries.TouchStarted += OnTouchStarted;
                    _mouselineseries.TouchDelta += OnTouchDelta;
                    _mouselineseries.TouchCompleted += OnTouchCompleted;
                    break;
                case TQMeasurementEditTypes.BackgroundTimeShift:
                    // The drag preview series is dropped. The offset below uses only the stored
                    // first and last drag points.
                    _mouselineseries = null;
                    var offsetTime = DateTimeAxis.ToDateTime(_mouselastpoint.X).Subtract(DateTimeAxis.ToDateTime(_mousefirstpoint.X));
                    // A shift is committed unless it is negative while no offset exists yet. For
                    // example, with no offset, a drag 3 s to the left gives -3 s, so
                    // UpdateLineSeries is called for the sensor instead of pushing a command.
                    if (!_measurement.TimeSeries[_selectedsensorid].BackgroundOffsetTime.Equals(TimeSpan.Zero) || offsetTime >= TimeSpan.Zero)
                    {
                        _measurement.UndoRedo.AddCommand(new TQMoveBackgroundTimeCommand(_measurement, _selectedsensorid, offsetTime));
                    }
                    else
                    {
                        UpdateLineSeries(_selectedsensorid);
                    }
                    break;
                case TQMeasurementEditTypes.BackgroundValueOffset:
                    _mouselineseries = null;
                    // Each drag point is converted back on its own before subtracting, so the
                    // offset is a difference of stored-unit values.
                    _measurement.UndoRedo.AddCommand(new TQMoveBackgroundValueCommand(_measurement, _selectedsensorid, TQPlotHelper.ConvertBackValue(_mouselastpoint.Y, TQMeasurementMode) - TQPlotHelper.ConvertBackValue(_mousefirstpoint.Y, TQMeasurementMode)));
                    break;
                case TQMeasurementEditTypes.ConstantRateOffset:
                    // NaN marks that neither branch produced a new offset, which skips the commit
                    // below.
                    var amount = double.NaN;
                    if (_mouselineseries != null)
                    {
                        _mouselineseries = null;
                        // With a dragged series, the new absolute offset is the drag difference
                        // plus the current offset. For example, offset 2 and a drag of +1.5 give
                        // 3.5.
                        amount = TQPlotHelper.ConvertBackValue(_mouselastpoint.Y, TQMeasurementMode) - TQPlotHelper.ConvertBackValue(_mousefirstpoint.Y, TQMeasurementMode);
                        amount += _measurement.MeasurementSetup.ConstantRateList[_selectedsensorid].Offset;
                    }
                    else if (_mouselineannotation != null && _basevalueannotation.ContainsKey(_selectedsensorid) && _measurement.MeasurementSetup.ConstantRateList.ContainsKey(_selectedsensorid))
                    {
                        // Without a dragged series, the offset is the gap between the preview line
                        // and the sensor's base value line: their Y values for horizontal lines,
                        // and their intercepts otherwise.
                        if (_mouselineannotation.Type == LineAnnotationType.Horizontal)
                        {
                            // Here the plot-unit difference itself is converted, unlike the drag
                            // branch, which converts each point first.
                            amount = TQPlotHelper.ConvertBackValue(_mouselineannotation.Y - _basevalueannotation[_selectedsensorid].Y, TQMeasurementMode);
                        }
                        else
                        {
                            amount = TQPlotHelper.ConvertBackValue(_mouselineannotation.Intercept - _basevalueannotation[_selectedsensorid].Intercept, TQMeasurementMode);
                        }
                    }
                    if (!double.IsNaN(amount))
                    {
                        // A negative offset is never stored. If the offset is already 0, the
                        // previews are redrawn and the case ends. Otherwise the amount is clamped
                        // to 0, so the command resets the offset.
                        if (amount < 0)
                        {
                            if (_measurement.MeasurementSetup.ConstantRateList[_selectedsensorid].Offset == 0)
                            {
                                UpdateConstantRateOffsetLineSeries(_selectedsensorid);
                                UpdateAnnotations(true);
                                break;
                            }
                            else amount = 0.0; //Create an UndoRedoCommand to reset
                        }
                        
                        // The command gets the change, not the target. For example, a current
                        // offset of 2 and a clamped amount of 0 give -2.
                        _measurement.UndoRedo.AddCommand(new TQMoveConstantRateOffsetCommand(_measurement, _selectedsensorid, amount - _measurement.MeasurementSetup.ConstantRateList[_selectedsensorid].Offset));
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the value under the dragged point through a
        /// TQRemoveValuePoint command. Returns true whenever the user confirms, even if no value
        /// was found, and false when the user declines.
        /// </summary>
        private async Task<bool> RemoveValuePoint()
        {
            // The dialog service is resolved from the MvvmCross IoC container on each call, and
            // all dialog texts come from localized string keys.
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("QstMeasurementRemovePoint"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo")))
            {                
                if (_mousepointannotation != null)
                {
                    if (Plot.Annotations.Contains(_valuepointannotation))
                    {
                        Plot.Annotations.Remove(_valuepointannotation);
                    }
                    if (_measurement.TimeSeries.ContainsKey(_selectedsensorid))
                    {
                        var measurementValues = _measurement.TimeSeries[_selectedsensorid].CalcMeasurementValuesList();

                        // The lookup mirrors the ValuePoint case of OnMouseUp: the same index when
                        // counts match, otherwise the first non-NaN value with the plotted point's
                        // timestamp. The command receives the value object, not an index.
                        if (_mouselineseries.Points.Count == measurementValues.Count)
                        {
                            _measurement.UndoRedo.AddCommand(new TQRemoveValuePoint(_measurement, _selectedsensorid, measurementValues[_mouseindex]));
                        }
                        else
                        {
                            var found = false;
                            var time = DateTimeAxis.ToDateTime(_mouselineseries.Points[_mouseindex].X);

                            foreach (var value in measurementValues)
                            {
                                if (value.TimeStamp.Equals(time) && !double.IsNaN(value.Value))
                                {
                                    _measurement.UndoRedo.AddCommand(new TQRemoveValuePoint(_measurement, _selectedsensorid, value));
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                Logger.ClassedWarning(this, "Move Value Point", "Different number of values in plot and timeseries");
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        #endregion Mouse

        #region Touch

        /// <summary>
        /// Adapts a touch start into a left-button mouse down for OnMouseDown, then copies the
        /// position and handled flag back to the touch args.
        /// </summary>
        private void OnTouchStarted(object sender, OxyTouchEventArgs e)
        {
            var d = new OxyMouseDownEventArgs
            {
                ChangedButton = OxyMouseButton.Left,
                Position = e.Position,
                Handled = e.Handled
            };

            switch (ConfigSession.TQMeasurementEditType)
            {
                // Value edit modes do not forward a touch start to OnMouseDown. They only flag
                // touch input and consume the event.
                case TQMeasurementEditTypes.ValuePoint: case TQMeasurementEditTypes.ValueTriangle: case TQMeasurementEditTypes.ValueRemovePoint:
                    IsTouch = true;
                    e.Handled = true;
                    return;                        
                case TQMeasurementEditTypes.BackgroundTimeShift: case TQMeasurementEditTypes.BackgroundValueOffset: case TQMeasurementEditTypes.ConstantRateOffset:
                    LineSeries lineseries = null;
                    // For drag modes, the mode's series for the selected sensor is hit-tested at
                    // the touch point with a tolerance of 10, and any hit is attached to the
                    // forwarded args. If that series is missing or nothing is hit, the args carry
                    // no hit result.
                    if (sender is LineSeries)
                    {
                        switch (ConfigSession.TQMeasurementEditType)
                        {
                            case TQMeasurementEditTypes.BackgroundTimeShift:
                                if (_auxlineseries.ContainsKey(_selectedsensorid)) lineseries = _auxlineseries[_selectedsensorid];
                                break;
                            case TQMeasurementEditTypes.BackgroundValueOffset:
                                if (_backgroundlineseries.ContainsKey(_selectedsensorid)) lineseries = _backgroundlineseries[_selectedsensorid];
                                break;
                            case TQMeasurementEditTypes.ConstantRateOffset:
                                if (_constantrateoffsetlineseries.ContainsKey(_selectedsensorid)) lineseries = _constantrateoffsetlineseries[_selectedsensorid];
                                break;
                        }

                        if (lineseries != null)
                        {
                            var hitTestResult = lineseries.HitTest(new HitTestArguments(e.Position, 10));
                            if (hitTestResult != null)
                            {
                                d.HitTestResult = hitTestResult;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            
            OnMouseDown(sender, d);
            
            e.Position = d.Position;
            e.Handled = d.Handled;
            
            // IsTouch is set only after forwarding, so OnMouseDown still sees its earlier value.
            IsTouch = true;
        }
        
        /// <summary>
        /// Forwards a touch move as a mouse move, then copies the position and handled flag back to
        /// the touch args.
        /// </summary>
        private void OnTouchDelta(object sender, OxyTouchEventArgs e)
        {
            var d = new OxyMouseEventArgs
            {
                Position = e.Position,
                Handled = e.Handled
            };

            OnMouseMove(sender, d);

            e.Position = d.Position;
            e.Handled = d.Handled;
        }

        private void OnTouchCompleted(object sender, OxyTouchEventArgs e)
        {
            // OnMouseUp ignores its args and works from the drag state held in fields, so an empty
            // instance is enough.
            OnMouseUp(sender, new OxyMouseEventArgs());
        }

        #endregion Touch

        /// <summary>
        /// Sets the vertical axis title and unit from the display type and the measurement mode.
        /// Display types not listed leave the axis unchanged, and an unlisted mode gives an empty
        /// unit.
        /// </summary>
        private void UpdateAxes()
        {
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                // Conductivity and measurement-value displays share labels. In fluorescence mode
                // the axis gets a generic value title with the voltage unit.
                case TQMeasurementDisplayTypes.Conductivity: case TQMeasurementDisplayTypes.MeasurementValues:
                    switch (TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            _verticalaxis.Title = LngMng.GetString("ParamConductivity");
                            _verticalaxis.Unit = Config.UnitConductivity;
                            break;
                        case TQMeasurementModes.Fluorescence:
                            _verticalaxis.Title = LngMng.GetString("ParamValue");
                            _verticalaxis.Unit = Config.UnitVoltage;
                            break;
                        default:
                            _verticalaxis.Title = LngMng.GetString("ParamConductivity");
                            _verticalaxis.Unit = "";
                            break;
                    }
                    break;
                case TQMeasurementDisplayTypes.Concentration:
                    _verticalaxis.Title = LngMng.GetString("ParamConcentration");
                    switch (TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            _verticalaxis.Unit = Config.UnitTQConcentrationConductivity;
                            break;
                        case TQMeasurementModes.Fluorescence:
                            _verticalaxis.Unit = Config.UnitTQConcentrationFluorescence;
                            break;
                        default:
                            _verticalaxis.Unit = "";
                            break;
                    }
                    break;
                case TQMeasurementDisplayTypes.Discharge:
                    _verticalaxis.Title = LngMng.GetString("ParamDischarge");
                    _verticalaxis.Unit = Config.UnitDischarge;
                    break;
                case TQMeasurementDisplayTypes.Temperature:
                    _verticalaxis.Title = LngMng.GetString("ParamTemperature");
                    _verticalaxis.Unit = Config.UnitTemperature;
                    break;
            }
        }

        private void OnAxisTransformChanged(object sender, EventArgs e)
        {
            // Reapplies the stored cursor type after an axis transform change. If PlotView is
            // null, nothing happens.
            Plot.PlotView?.SetCursorType(_cursortype);
        }

        private void OnAxisChanged(object sender, AxisChangedEventArgs e)
        {
            // Any non-zoom axis change, such as a pan or a reset, clears IsZoomed.
            if (e.ChangeType == AxisChangeTypes.Zoom)
            {
                IsZoomed = true;
            }
            else
            {
                IsZoomed = false;
            }
        }

        /// <summary>
        /// Removes from every area series each point, in both Points and Points2, whose X lies
        /// outside the horizontal axis's current visible range, then redraws. This changes the
        /// series data itself, and nothing here puts the points back.
        /// </summary>
        public void PdfWorkaround()
        {
            foreach (var series in Plot.Series)
            {
                if (series is AreaSeries areaseries)
                {
                    // Points are collected first and removed afterwards, because removing from a
                    // list while enumerating it throws.
                    var invisiblepoints = new List<DataPoint>();
                    foreach (var point in areaseries.Points)
                    {
                        if (point.X < _horizontalaxis.ActualMinimum || point.X > _horizontalaxis.ActualMaximum)
                        {
                            invisiblepoints.Add(point);
                        }
                    }

                    foreach (var point in invisiblepoints)
                    {
                        areaseries.Points.Remove(point);
                    }

                    invisiblepoints = new List<DataPoint>();
                    foreach (var point in areaseries.Points2)
                    {
                        if (point.X < _horizontalaxis.ActualMinimum || point.X > _horizontalaxis.ActualMaximum)
                        {
                            invisiblepoints.Add(point);
                        }
                    }

                    foreach (var point in invisiblepoints)
                    {
                        areaseries.Points2.Remove(point);
                    }
                }
            }

            // Passing false tells OxyPlot to redraw without updating the series data.
            Plot.InvalidatePlot(false);
        }
    }

    #endregion Methods
}
