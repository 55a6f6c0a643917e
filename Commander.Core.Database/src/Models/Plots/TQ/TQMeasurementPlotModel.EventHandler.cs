/*
 * Handles a mouse press on the TQ measurement plot, its line series and its point annotations, and
 * sets the drag state held in shared fields of this partial class. A left press clears that state,
 * then the current edit type from ConfigSession picks which line annotation, point annotation or
 * series of the selected sensor becomes the drag target, and records the press position in data
 * coordinates. If a target was picked, the plot is redrawn, the event is marked handled and the
 * method returns; a press on the plot controller in the calculation or base value shift modes also
 * runs OnMouseMove and OnMouseUp at once. In ValueTriangle mode up to three markers are collected,
 * after which the series' handlers move to the middle marker. A right press in ValuePoint mode
 * removes the value point; the remaining paths end by clearing the triangle markers and the drag
 * state.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Plot;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel
    {
        #region Plot Events

        /// <summary>Tritt bei dem Drücken einer Maustaste oder am Anfang oder am Ende eines Fingerdrucks auf</summary>
        public async void OnMouseDown(object sender, OxyMouseDownEventArgs e)
        {
            // Only the left button starts an edit; right and other buttons skip the whole
            // selection switch.
            if (e.ChangedButton == OxyMouseButton.Left)
            {
                //Falls Drücken von Maus oder Finger

                IsTouch = false;

                //Setze wichtige Sachen zurück
                _mouseindex = -1;
                // Nulling both targets first is what lets the check after the switch tell whether
                // any edit mode picked something to drag.
                _mouselineseries = null;
                _mouselineannotation = null;

                //Wahl nach Edit-Modus
                switch (ConfigSession.TQMeasurementEditType)
                {
                    case TQMeasurementEditTypes.CalculationStart:
                        {
                            // InverseTransform turns the screen position into data coordinates of
                            // the annotation's axes, so _mouselastpoint holds data values, not
                            // pixels.
                            _mouselineannotation = _calcstartannotation;
                            //Setze wichtige Sachen
                            _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                            break;
                        }
                    case TQMeasurementEditTypes.CalculationEnd:
                        {
                            _mouselineannotation = _calcendannotation;
                            //Setze wichtige Sachen
                            _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                            break;
                        }
                    // Without a base value annotation for the selected sensor nothing is picked,
                    // both targets stay null, and the press falls through to the final cleanup.
                    case TQMeasurementEditTypes.BaseValueShift:
                        {
                            //Prüfe ob bereits BaseValue für einen Sensor existiert
                            if (_basevalueannotation.ContainsKey(_selectedsensorid))
                            {
                                //Setze gewünschte Annotation
                                _mouselineannotation = _basevalueannotation[_selectedsensorid];
                                //Setze wichtige Sachen
                                _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                            }
                            break;
                        }
                    // Which dictionary holds the pressed annotation decides _startpoint, but the
                    // annotation stored in _mousepointannotation is the selected sensor's entry
                    // from that dictionary, not necessarily the pressed object itself.
                    case TQMeasurementEditTypes.BaseValueSlope:
                        {
                            //Prüfe ob bereits Punkte für eine Ref-Null-Regression existiert
                            if (_basevalueannotation.ContainsKey(_selectedsensorid))
                            {
                                //Prüfe ob das reagierende Annotation-Objekt ein Punkt ist
                                if (sender is PointAnnotation an)
                                {
                                    //Prüfe ob das reagierende Annotation-Objekt zum ausgewählten Sensor gehört
                                    if (_basepointstartannotation.ContainsValue(an))
                                    {//Wenn start-point
                                        //Setze gewünschte Annotation
                                        _mousepointannotation = _basepointstartannotation[_selectedsensorid];
                                        //Setze wichtige Sachen
                                        _startpoint = true;
                                    }
                                    else if (_basepointendannotation.ContainsValue(an))
                                    {//Wenn end-point
                                        //Setze gewünschte Annotation, 
                                        _mousepointannotation = _basepointendannotation[_selectedsensorid];
                                        //Setze wichtige Sachen
                                        _startpoint = false;
                                    }
                                    // Setting the sensor's base value line as the line target is
                                    // what makes the common block below treat this press as
                                    // started, even though the drag reference point comes from the
                                    // point annotation.
                                    _mouselineannotation = _basevalueannotation[_selectedsensorid];
                                    //Setze wichtige Sachen
                                    _mouselastpoint = _mousepointannotation.InverseTransform(e.Position);
                                    // The vertical zoom cursor is shown only when a point
                                    // annotation was pressed; a slope press on any other sender
                                    // picks nothing.
                                    CursorType = CursorType.ZoomVertical;
                                }
                            }
                            break;
                        }
                    // ValuePoint marks one point of the sensor's series with the single shared
                    // _valuepointannotation, which is moved rather than recreated on every press.
                    case TQMeasurementEditTypes.ValuePoint:
                        {
                            //Prüfe ob bereits eine Linienserie für einen Sensor existiert
                            if (_lineseries.ContainsKey(_selectedsensorid))
                            {
                                //Prüfe ob das reagierende Objekt vom richtigen Typ ist
                                if (sender is LineSeries)
                                {
                                    _mouselineseries = _lineseries[_selectedsensorid];

                                    //Setze index auf Stelle die gerade betroffen ist
                                    _mouseindex = (int)Math.Round(e.HitTestResult.Index);
                                    //Hole Punkt und füge ihn an passender Stelle ein
                                    var point = _mouselineseries.Points[_mouseindex];
                                    _mousepointannotation = _valuepointannotation;
                                    _mousepointannotation.X = point.X;
                                    _mousepointannotation.Y = point.Y;
                                    // The shared marker is added to the plot only once, so
                                    // repeated presses just move it instead of stacking duplicate
                                    // annotations.
                                    if (!Plot.Annotations.Contains(_valuepointannotation))
                                    {
                                        Plot.Annotations.Add(_valuepointannotation);
                                    }
                                    // A right press in ValuePoint mode later compares its own
                                    // rounded hit index with the _mouseindex kept here to decide
                                    // whether to remove the value point.
                                    CursorType = CursorType.ZoomVertical;
                                }
                            }
                            break;
                        }
                    case TQMeasurementEditTypes.ValueTriangle:
                        {
                            //Prüfe ob bereits eine Linienserie für einen Sensor existiert
                            if (_lineseries.ContainsKey(_selectedsensorid))
                            {
                                //Prüfe ob das reagierende Objekt vom richtigen Typ ist
                                if (sender is LineSeries)
                                {
                                    _mouselineseries = _lineseries[_selectedsensorid];

                                    //Setze index auf Stelle die gerade betroffen ist
                                    _mouseindex = (int)Math.Round(e.HitTestResult.Index);

                                    // Markers are keyed by rounded sample index, so a second press
                                    // on the same sample adds nothing, and no more than three
                                    // markers are ever kept.
                                    if (!_valuepointannotations.ContainsKey(_mouseindex) && _valuepointannotations.Count < 3)
                                    {
                                        //Hole Punkt und füge ihn an passender Stelle ein
                                        var point = _mouselineseries.Points[_mouseindex];
                                        // Each triangle marker is a new annotation coloured like
                                        // the series, unlike the single shared marker used by
                                        // ValuePoint and ValueRemovePoint.
                                        var valuepointannotation = TQPlotHelper.ValuePointAnnotation(_mouselineseries.Color);
                                        valuepointannotation.X = point.X;
                                        valuepointannotation.Y = point.Y;
                                        if (!Plot.Annotations.Contains(valuepointannotation))
                                        {
                                            Plot.Annotations.Add(valuepointannotation);
                                        }
                                        _valuepointannotations.Add(_mouseindex, valuepointannotation);

                                        //Wenn alle Punkte Plot erstellt wurden
                                        if (_valuepointannotations.Count == 3)
                                        {
                                            // Detaching the series' press, move, release and touch
                                            // handlers stops further presses on the series from
                                            // adding a fourth marker.
                                            _mouselineseries.MouseDown -= OnMouseDown;
                                            _mouselineseries.MouseMove -= OnMouseMove;
                                            _mouselineseries.MouseUp -= OnMouseUp;
                                            _mouselineseries.TouchStarted -= OnTouchStarted;
                                            _mouselineseries.TouchDelta -= OnTouchDelta;
                                            _mouselineseries.TouchCompleted -= OnTouchCompleted;

                                            // The dictionary is sorted by sample index, so
                                            // ElementAt(1) is the middle point by position, not by
                                            // click order: presses at samples 40, 10 and 25 give
                                            // keys 10, 25, 40, and the marker at sample 25
                                            // receives the handlers.
                                            _mousepointannotation = _valuepointannotations.Values.ElementAt(1);
                                            _mousepointannotation.MouseDown += OnMouseDown;
                                            _mousepointannotation.MouseMove += OnMouseMove;
                                            _mousepointannotation.MouseUp += OnMouseUp;
                                            _mousepointannotation.TouchStarted += OnTouchStarted;
                                            _mousepointannotation.TouchDelta += OnTouchDelta;
                                            _mousepointannotation.TouchCompleted += OnTouchCompleted;

                                            // When the middle marker is not the one just placed,
                                            // the method returns here without setting e.Handled;
                                            // when it is, execution breaks out and the common
                                            // block below marks the event handled.
                                            if (_mousepointannotation != valuepointannotation)
                                            {
                                                Plot.InvalidatePlot(false);
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            // After the first or second marker the method returns
                                            // at once, keeping the collected markers because the
                                            // cleanup at the end is never reached.
                                            Plot.InvalidatePlot(false);
                                            return;
                                        }
                                    }
                                }
                                else if (sender is PointAnnotation an)
                                {
                                    // A press on a point annotation, such as the middle triangle
                                    // marker wired above, only re-selects the sensor's series as
                                    // the drag target and changes the cursor.
                                    _mouselineseries = _lineseries[_selectedsensorid];
                                    CursorType = CursorType.ZoomVertical;
                                }
                            }
                            break;
                        }
                    // ValueRemovePoint places the shared marker on the pressed sample like
                    // ValuePoint does, but keeps the default cursor.
                    case TQMeasurementEditTypes.ValueRemovePoint:
                        {
                            //Prüfe ob bereits eine Linienserie für einen Sensor existiert
                            if (_lineseries.ContainsKey(_selectedsensorid))
                            {
                                //Prüfe ob das reagierende Objekt vom richtigen Typ ist
                                if (sender is LineSeries)
                                {
                                    _mouselineseries = _lineseries[_selectedsensorid];

                                    //Setze index auf Stelle die gerade betroffen ist
                                    _mouseindex = (int)Math.Round(e.HitTestResult.Index);
                                    //Hole Punkt und füge ihn an passender Stelle ein
                                    var point = _mouselineseries.Points[_mouseindex];
                                    _mousepointannotation = _valuepointannotation;
                                    _mousepointannotation.X = point.X;
                                    _mousepointannotation.Y = point.Y;
                                    if (!Plot.Annotations.Contains(_valuepointannotation))
                                    {
                                        Plot.Annotations.Add(_valuepointannotation);
                                    }
                                }
                            }
                            break;
                        }
                    case TQMeasurementEditTypes.BackgroundTimeShift:
                        {
                            // This branch and the two after it also require a non-null hit test
                            // result before reading its index.
                            if (_auxlineseries.ContainsKey(_selectedsensorid) && sender is LineSeries && e.HitTestResult != null)
                            {
                                // The time shift works on the auxiliary series of the sensor, not
                                // on its main measurement series.
                                _mouselineseries = _auxlineseries[_selectedsensorid];
                                _mouseindex = (int)Math.Round(e.HitTestResult.Index);

                                // The first and last point both start at the pressed sample, so
                                // the start of the drag and its most recent position are equal at
                                // press time.
                                _mousefirstpoint = _mouselineseries.Points[_mouseindex];
                                _mouselastpoint = _mouselineseries.Points[_mouseindex];
                            }
                            break;
                        }
                    case TQMeasurementEditTypes.BackgroundValueOffset:
                        {
                            if (_backgroundlineseries.ContainsKey(_selectedsensorid) && sender is LineSeries && e.HitTestResult != null)
                            {
                                // The value offset drags the sensor's background series; the
                                // reference points are set the same way as for the time shift.
                                _mouselineseries = _backgroundlineseries[_selectedsensorid];
                                _mouseindex = (int)Math.Round(e.HitTestResult.Index);

                                _mousefirstpoint = _mouselineseries.Points[_mouseindex];
                                _mouselastpoint = _mouselineseries.Points[_mouseindex];
                            }
                            break;
                        }
                    // The constant rate offset series takes precedence; the line annotation is
                    // used only when no such series exists for the selected sensor.
                    case TQMeasurementEditTypes.ConstantRateOffset:
                        {
                            //Prüfe ob bereits eine Linienserie für einen Sensor existiert
                            if (_constantrateoffsetlineseries.ContainsKey(_selectedsensorid))
                            {
                                //Prüfe ob das reagierende Objekt vom richtigen Typ ist
                                if (sender is LineSeries && e.HitTestResult != null)
                                {
                                    _mouselineseries = _constantrateoffsetlineseries[_selectedsensorid];

                                    _mouseindex = (int)Math.Round(e.HitTestResult.Index);

                                    _mousefirstpoint = _mouselineseries.Points[_mouseindex];
                                    _mouselastpoint = _mouselineseries.Points[_mouseindex];
                                }
                            }
                            else if (_constantrateoffsetannotation.ContainsKey(_selectedsensorid))
                            {
                                //Setze gewünschte Annotation
                                _mouselineannotation = _constantrateoffsetannotation[_selectedsensorid];
                                //Setze wichtige Sachen
                                _mouselastpoint = _mouselineannotation.InverseTransform(e.Position);
                            }

                            break;
                        }
                }
                //Wenn Anfang
                if (_mouselineannotation != null || _mouselineseries != null)
                {
                    //Trigger Plot Aktualisierung
                    Plot.InvalidatePlot(false);
                    //Kennzeichne das belangent Event als behandelt
                    e.Handled = true;

                    //Überprüfe den Typ des Objekts
                    if (sender is PlotController)
                    {
                        //Wahl nach Edit-Modus
                        switch (ConfigSession.TQMeasurementEditType)
                        {
                            // A press on the plot controller means empty plot area rather than a
                            // series or annotation, so the line is moved straight to the press
                            // position in a single step.
                            case TQMeasurementEditTypes.CalculationStart:
                            case TQMeasurementEditTypes.CalculationEnd:
                                {
                                    // The reference point takes the line's own X, so the following
                                    // move is measured from where the vertical line currently sits
                                    // rather than from the press position.
                                    _mouselastpoint = new DataPoint(_mouselineannotation.X, _mouselastpoint.Y);
                                    // The move event is built with only the press position, and
                                    // the original down event is reused as the release event,
                                    // ending the drag immediately.
                                    OnMouseMove(sender, new OxyMouseEventArgs() { Position = e.Position });
                                    OnMouseUp(sender, e);
                                    break;
                                }
                            case TQMeasurementEditTypes.BaseValueShift:
                                {
                                    // For the horizontal base value line the reference keeps the
                                    // press X but takes the line's current Y, the mirror of the
                                    // vertical case above.
                                    _mouselastpoint = new DataPoint(_mouselastpoint.X, _mouselineannotation.Y);
                                    OnMouseMove(sender, new OxyMouseEventArgs() { Position = e.Position });
                                    OnMouseUp(sender, e);
                                    break;
                                }
                        }
                    }
                    // Returning here keeps the drag targets and any triangle markers, skipping the
                    // cleanup that follows.
                    return;
                }
            }
            else if (e.ChangedButton == OxyMouseButton.Right)
            {
                // Right-press removal is handled only in ValuePoint mode; right presses in other
                // modes go straight to the cleanup.
                if (ConfigSession.TQMeasurementEditType == TQMeasurementEditTypes.ValuePoint)
                {
                    // On the series the value point is removed only when the rounded hit index
                    // matches the index stored by the last left press; on an annotation it is
                    // removed unconditionally, and both paths return before the cleanup.
                    if (sender is LineSeries)//Wenn am LineSeries
                    {
                        //Überprüfe ob es sich um den selben Punkt beim Start handelt
                        if (_mouseindex == (int)Math.Round(e.HitTestResult.Index))
                        {
                            //Entferne Wert Punkt von Plot
                            await RemoveValuePoint();
                        }
                        //Kennzeichne das belangent Event als behandelt
                        e.Handled = true;
                        //Dann raus aus Sub
                        return;
                    }
                    else if (sender is PointAnnotation)//Wenn am Annotation
                    {
                        //Kennzeichne das belangent Event als behandelt
                        e.Handled = true;
                        //Entferne Wert Punkt von Plot
                        await RemoveValuePoint();
                        //Dann raus aus Sub
                        return;
                    }
                }
            }
            //Bereinige eventuelle Markierungen
            if (_valuepointannotations.Count > 0)
            {
                // Each collected triangle marker is taken off the plot before the dictionary
                // itself is replaced.
                foreach (var valuepointannotation in _valuepointannotations)
                {
                    Plot.Annotations.Remove(valuepointannotation.Value);
                }
                // The count must be read before the dictionary is replaced, because a count of
                // exactly three is the only sign that the series' handlers were detached.
                bool detached = _valuepointannotations.Count == 3;
                // A new empty sorted dictionary replaces the old one, so the next triangle starts
                // again from zero markers.
                _valuepointannotations = new SortedDictionary<int, PointAnnotation>();
                Plot.InvalidatePlot(false);
                // Handlers are reattached only when the third ValidRange point detached them.
                // The series detached after the third ValidRange point gets its press and drag
                // handling back here.
                if (detached && _lineseries.ContainsKey(_selectedsensorid))
                {
                    // The handlers go back onto the series of the currently selected sensor,
                    // looked up again here because _mouselineseries may already hold a different
                    // series or null.
                    var heldseries = _lineseries[_selectedsensorid];
                    heldseries.MouseDown += OnMouseDown;
                    heldseries.MouseMove += OnMouseMove;
                    heldseries.MouseUp += OnMouseUp;
                    heldseries.TouchStarted += OnTouchStarted;
                    heldseries.TouchDelta += OnTouchDelta;
                    heldseries.TouchCompleted += OnTouchCompleted;
                }
            }
            // This final reset is reached after the cleanup, so a press that picked no target
            // leaves no stale index or drag target behind.
            _mouseindex = -1;
            _mouselineseries = null;
            _mouselineannotation = null;
        }

        #endregion
    }
}
