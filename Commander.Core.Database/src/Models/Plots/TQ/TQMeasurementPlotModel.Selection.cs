/*
 * Puts the plot into the right interaction state for the current display type, edit type and
 * selected sensor. UpdateSelection first resets every line series and annotation to its normal
 * state: base stroke thickness, background colors restored, every mouse and touch handler
 * detached, and all point annotations removed. It then attaches the shared OnMouseDown/Move/Up and
 * OnTouch* handlers to the one element that the current edit mode allows the user to drag or
 * click. That element is drawn one unit thicker, and the cursor is set to match. Because every
 * element shares one set of handlers, the reset must come before any attach.
 */
using System.Collections.Generic;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Plot;
using Melvato.Core.Common.Helpers.Unit;
using Commander.Core.Database.Helper.TQ;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models;
using OxyPlot.Annotations;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Works in two phases, reset then activate. Removing a handler that was never attached has
        /// no effect, so the reset can run on any earlier state. Adding the same handler twice
        /// would fire it twice, which is why every activation branch relies on the reset having run
        /// first. The edit modes that handle themselves return early. All other paths fall through
        /// to the final block, which emphasises the selected sensor's main line.
        /// </summary>
        private void UpdateSelection()
        {
            // Starts from the default cursor. Only the branches that activate a draggable element
            // change it again.
            CursorType = CursorType.Default;
            // Detaches the plot-wide handlers. Only some modes attach them again, so that a press
            // on empty plot area also reaches OnMouseDown/OnTouchStarted.
            _plot.MouseDown -= OnMouseDown;
            _plot.TouchStarted -= OnTouchStarted;
            // Sets the baseline drawing order, with the main measurement lines above the
            // auxiliary, background, constant-rate-offset and area series. Later branches may
            // bring one specific series to the front.
            PlotHelpers.BringToFront(Plot, _lineseries);
            PlotHelpers.SendToBack(Plot, _auxlineseries);
            PlotHelpers.SendToBack(Plot, _backgroundlineseries);
            PlotHelpers.SendToBack(Plot, _constantrateoffsetlineseries);
            PlotHelpers.SendToBack(Plot, _areaseries);
            // Resets every main line series to base thickness and removes all six handlers. The
            // next three loops do the same for the auxiliary, background and constant-rate-offset
            // series.
            foreach (KeyValuePair<string, LineSeries> pair in _lineseries)
            {
                pair.Value.StrokeThickness = Config.PlotLineThickness;
                pair.Value.MouseDown -= OnMouseDown;
                pair.Value.MouseMove -= OnMouseMove;
                pair.Value.MouseUp -= OnMouseUp;
                pair.Value.TouchStarted -= OnTouchStarted;
                pair.Value.TouchDelta -= OnTouchDelta;
                pair.Value.TouchCompleted -= OnTouchCompleted;
            }
            foreach (KeyValuePair<string, LineSeries> pair in _auxlineseries)
            {
                pair.Value.StrokeThickness = Config.PlotLineThickness;
                pair.Value.MouseDown -= OnMouseDown;
                pair.Value.MouseMove -= OnMouseMove;
                pair.Value.MouseUp -= OnMouseUp;
                pair.Value.TouchStarted -= OnTouchStarted;
                pair.Value.TouchDelta -= OnTouchDelta;
                pair.Value.TouchCompleted -= OnTouchCompleted;
            }
            foreach (KeyValuePair<string, LineSeries> pair in _backgroundlineseries)
            {
                pair.Value.StrokeThickness = Config.PlotLineThickness;
                pair.Value.MouseDown -= OnMouseDown;
                pair.Value.MouseMove -= OnMouseMove;
                pair.Value.MouseUp -= OnMouseUp;
                pair.Value.TouchStarted -= OnTouchStarted;
                pair.Value.TouchDelta -= OnTouchDelta;
                pair.Value.TouchCompleted -= OnTouchCompleted;
            }
            foreach (KeyValuePair<string, LineSeries> pair in _constantrateoffsetlineseries)
            {
                pair.Value.StrokeThickness = Config.PlotLineThickness;
                pair.Value.MouseDown -= OnMouseDown;
                pair.Value.MouseMove -= OnMouseMove;
                pair.Value.MouseUp -= OnMouseUp;
                pair.Value.TouchStarted -= OnTouchStarted;
                pair.Value.TouchDelta -= OnTouchDelta;
                pair.Value.TouchCompleted -= OnTouchCompleted;
            }
            // Restores the background sensor's colors: dark on the main series and light on the
            // auxiliary series. The BackgroundTimeShift branch swaps these two colors, so without
            // this step the swap would remain after leaving that mode. If no background sensor is
            // found (null), nothing is recolored.
            string background_id = TQMeasurementCalculationHelper.BackgroundSensorID(_measurement);
            if (background_id != null)
            {
                if (_lineseries.ContainsKey(background_id))
                {
                    _lineseries[background_id].Color = TQPlotConstants.COLOR_BACKGROUND;
                }
                if (_auxlineseries.ContainsKey(background_id))
                {
                    _auxlineseries[background_id].Color = TQPlotConstants.COLOR_BACKGROUND_LIGHT;
                }
            }
            // The calculation start and end annotations lose their highlight, their handlers and
            // their text. Only the calculation-start/end modes in the first switch make one of
            // them active again.
            _calcstartannotation.StrokeThickness = Config.PlotLineThickness;
            _calcstartannotation.MouseDown -= OnMouseDown;
            _calcstartannotation.MouseMove -= OnMouseMove;
            _calcstartannotation.MouseUp -= OnMouseUp;
            _calcstartannotation.TouchStarted -= OnTouchStarted;
            _calcstartannotation.TouchDelta -= OnTouchDelta;
            _calcstartannotation.TouchCompleted -= OnTouchCompleted;
            _calcstartannotation.Text = null;
            _calcendannotation.StrokeThickness = Config.PlotLineThickness;
            _calcendannotation.MouseDown -= OnMouseDown;
            _calcendannotation.MouseMove -= OnMouseMove;
            _calcendannotation.MouseUp -= OnMouseUp;
            _calcendannotation.TouchStarted -= OnTouchStarted;
            _calcendannotation.TouchDelta -= OnTouchDelta;
            _calcendannotation.TouchCompleted -= OnTouchCompleted;
            _calcendannotation.Text = null;
            // Detaches and drops the single value-point annotation. The ValuePoint and
            // ValueRemovePoint modes create a fresh one with the selected series' color. All other
            // modes leave it null.
            if (_valuepointannotation != null)
            {
                _valuepointannotation.MouseDown -= OnMouseDown;
                _valuepointannotation.TouchStarted -= OnTouchStarted;
                _valuepointannotation = null;
            }
            // Resets the base-value annotations for all sensors, since at most one of them is made
            // active below.
            foreach (KeyValuePair<string, LineAnnotation> pair in _basevalueannotation)
            {
                pair.Value.StrokeThickness = Config.PlotLineThickness;
                pair.Value.MouseDown -= OnMouseDown;
                pair.Value.MouseMove -= OnMouseMove;
                pair.Value.MouseUp -= OnMouseUp;
                pair.Value.TouchStarted -= OnTouchStarted;
                pair.Value.TouchDelta -= OnTouchDelta;
                pair.Value.TouchCompleted -= OnTouchCompleted;
            }
            // Resets the constant-rate-offset annotations for all sensors in the same way.
            foreach (KeyValuePair<string, LineAnnotation> pair in _constantrateoffsetannotation)
            {
                pair.Value.StrokeThickness = Config.PlotLineThickness;
                pair.Value.MouseDown -= OnMouseDown;
                pair.Value.MouseMove -= OnMouseMove;
                pair.Value.MouseUp -= OnMouseUp;
                pair.Value.TouchStarted -= OnTouchStarted;
                pair.Value.TouchDelta -= OnTouchDelta;
                pair.Value.TouchCompleted -= OnTouchCompleted;
            }
            // Collects the point annotations first and removes them afterwards, because the
            // Annotations collection cannot be changed while it is being enumerated. This also
            // removes the base start/end points added by the BaseValueSlope mode, so they only
            // reappear when that mode is active.
            List<Annotation> pointAnnotations = new List<Annotation>();
            foreach (Annotation ann in Plot.Annotations)
            {
                if (ann is PointAnnotation)
                {
                    pointAnnotations.Add(ann);
                }
            }
            if (pointAnnotations.Count > 0)
            {
                foreach (Annotation ann in pointAnnotations)
                {
                    Plot.Annotations.Remove(ann);
                }
            }

            // True only when the selected sensor has a time series flagged as background. A sensor
            // id with no time series gives false, which blocks BackgroundTimeShift below.
            bool background_editable = false;
            if (_measurement.TimeSeries.ContainsKey(_selectedsensorid))
            {
                background_editable = _measurement.TimeSeries[_selectedsensorid].IsBackground;
            }

            // Handles the calculation window, which is editable in all four listed display types.
            // The cases break instead of returning, so control continues into the second switch.
            // For example, with Discharge and CalculationEnd, the end annotation becomes draggable
            // here, the second switch has no Discharge case, and the final block then also
            // thickens the selected line.
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Conductivity:
                case TQMeasurementDisplayTypes.MeasurementValues:
                case TQMeasurementDisplayTypes.Concentration:
                case TQMeasurementDisplayTypes.Discharge:
                    switch (ConfigSession.TQMeasurementEditType)
                    {
                        case TQMeasurementEditTypes.CalculationStart:

                            // The one-unit-thicker stroke marks the handle as active. The
                            // plot-wide handlers below let a press anywhere on the plot be handled
                            // as well as a press on the annotation itself.
                            _calcstartannotation.StrokeThickness = Config.PlotLineThickness + 1;
                            _calcstartannotation.MouseDown += OnMouseDown;
                            _calcstartannotation.MouseMove += OnMouseMove;
                            _calcstartannotation.MouseUp += OnMouseUp;
                            _calcstartannotation.TouchStarted += OnTouchStarted;
                            _calcstartannotation.TouchDelta += OnTouchDelta;
                            _calcstartannotation.TouchCompleted += OnTouchCompleted;

                            _plot.MouseDown += OnMouseDown;
                            _plot.TouchStarted += OnTouchStarted;

                            // Uses a horizontal cursor for this handle. The base-value and offset
                            // modes below use a vertical one.
                            CursorType = CursorType.ZoomHorizontal;
                            break;

                        // Same activation as CalculationStart, applied to the end annotation
                        // instead.
                        case TQMeasurementEditTypes.CalculationEnd:

                            _calcendannotation.StrokeThickness = Config.PlotLineThickness + 1;
                            _calcendannotation.MouseDown += OnMouseDown;
                            _calcendannotation.MouseMove += OnMouseMove;
                            _calcendannotation.MouseUp += OnMouseUp;
                            _calcendannotation.TouchStarted += OnTouchStarted;
                            _calcendannotation.TouchDelta += OnTouchDelta;
                            _calcendannotation.TouchCompleted += OnTouchCompleted;

                            _plot.MouseDown += OnMouseDown;
                            _plot.TouchStarted += OnTouchStarted;

                            CursorType = CursorType.ZoomHorizontal;

                            break;

                        default:
                            break;
                    }
                    break;
            }

            // Sensor-specific edit modes exist only for the Conductivity and MeasurementValues
            // display types. Every handled case returns, skipping the final block, even when the
            // selected sensor has no matching element. Only BackgroundTimeShift on a
            // non-background sensor, or an edit type not listed here, falls through.
            switch (ConfigSession.TQMeasurementDisplayType)
            {
                case TQMeasurementDisplayTypes.Conductivity:
                case TQMeasurementDisplayTypes.MeasurementValues:

                    switch (ConfigSession.TQMeasurementEditType)
                    {
                        // Makes the selected sensor's base-value annotation draggable, together
                        // with the plot-wide handlers. It is shown with a vertical cursor. If the
                        // sensor has no base-value annotation, nothing is activated and the method
                        // still returns.
                        case TQMeasurementEditTypes.BaseValueShift:

                            if (_basevalueannotation.ContainsKey(_selectedsensorid))
                            {
                                _basevalueannotation[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                                _basevalueannotation[_selectedsensorid].MouseDown += OnMouseDown;
                                _basevalueannotation[_selectedsensorid].MouseMove += OnMouseMove;
                                _basevalueannotation[_selectedsensorid].MouseUp += OnMouseUp;
                                _basevalueannotation[_selectedsensorid].TouchStarted += OnTouchStarted;
                                _basevalueannotation[_selectedsensorid].TouchDelta += OnTouchDelta;
                                _basevalueannotation[_selectedsensorid].TouchCompleted += OnTouchCompleted;

                                _plot.MouseDown += OnMouseDown;
                                _plot.TouchStarted += OnTouchStarted;

                                CursorType = CursorType.ZoomVertical;
                            }
                            return;

                        // No handlers are attached in this mode. Instead, the sensor's base start
                        // and end point annotations are added back to the plot (the reset removed
                        // them), and each point is added only if one exists. The cursor stays at
                        // its default and the plot-wide handlers stay detached.
                        case TQMeasurementEditTypes.BaseValueSlope:
                            if (_basevalueannotation.ContainsKey(_selectedsensorid))
                            {
                                _basevalueannotation[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;

                                if (_basepointstartannotation.ContainsKey(_selectedsensorid)) 
                                {
                                    Plot.Annotations.Add(_basepointstartannotation[_selectedsensorid]);
                                }

                                if (_basepointendannotation.ContainsKey(_selectedsensorid)) 
                                {
                                    Plot.Annotations.Add(_basepointendannotation[_selectedsensorid]);
                                }
                            }
                            return;

                        // Activates the selected line series for value editing. The new point
                        // annotation takes the series' color but is not added to the plot here.
                        case TQMeasurementEditTypes.ValuePoint:
                            if (_lineseries.ContainsKey(_selectedsensorid))
                            {
                                _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;

                                _valuepointannotation = TQPlotHelper.ValuePointAnnotation(_lineseries[_selectedsensorid].Color);

                                _lineseries[_selectedsensorid].MouseDown += OnMouseDown;
                                _lineseries[_selectedsensorid].MouseMove += OnMouseMove;
                                _lineseries[_selectedsensorid].MouseUp += OnMouseUp;
                                _lineseries[_selectedsensorid].TouchStarted += OnTouchStarted;
                                _lineseries[_selectedsensorid].TouchDelta += OnTouchDelta;
                                _lineseries[_selectedsensorid].TouchCompleted += OnTouchCompleted;
                            }
                            return;

                        // Makes a new, empty sorted dictionary of point annotations keyed by int,
                        // discarding any points collected earlier, and then activates the selected
                        // line with all six handlers.
                        case TQMeasurementEditTypes.ValueTriangle:
                            if (_lineseries.ContainsKey(_selectedsensorid))
                            {
                                _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                                _valuepointannotations = new SortedDictionary<int, PointAnnotation>();

                                _lineseries[_selectedsensorid].MouseDown += OnMouseDown;
                                _lineseries[_selectedsensorid].MouseMove += OnMouseMove;
                                _lineseries[_selectedsensorid].MouseUp += OnMouseUp;
                                _lineseries[_selectedsensorid].TouchStarted += OnTouchStarted;
                                _lineseries[_selectedsensorid].TouchDelta += OnTouchDelta;
                                _lineseries[_selectedsensorid].TouchCompleted += OnTouchCompleted;
                            }
                            return;

                        // Attaches only press handlers (mouse down and touch start), with no move
                        // or release handlers, to both the selected line and the new point
                        // annotation. This makes the mode click-only rather than drag.
                        case TQMeasurementEditTypes.ValueRemovePoint:
                            if (_lineseries.ContainsKey(_selectedsensorid))
                            {
                                _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;

                                _valuepointannotation = TQPlotHelper.ValuePointAnnotation(_lineseries[_selectedsensorid].Color);

                                _lineseries[_selectedsensorid].MouseDown += OnMouseDown;
                                _lineseries[_selectedsensorid].TouchStarted += OnTouchStarted;

                                _valuepointannotation.MouseDown += OnMouseDown;
                                _valuepointannotation.TouchStarted += OnTouchStarted;
                            }
                            return;

                        // Allowed only for a sensor flagged as background. The colors are swapped
                        // compared with the reset: the main line becomes light at normal
                        // thickness, while the auxiliary series becomes dark, thicker and
                        // draggable with a horizontal cursor. For any other sensor, the shared
                        // edit type is set back to None and control falls through to the final
                        // block.
                        case TQMeasurementEditTypes.BackgroundTimeShift:
                            if (background_editable)
                            {
                                if (_lineseries.ContainsKey(_selectedsensorid))
                                {
                                    PlotHelpers.BringToFront(Plot, _lineseries[_selectedsensorid]);
                                    _lineseries[_selectedsensorid].Color = TQPlotConstants.COLOR_BACKGROUND_LIGHT;
                                    _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness;
                                }
                                if (_auxlineseries.ContainsKey(_selectedsensorid))
                                {
                                    PlotHelpers.BringToFront(Plot, _auxlineseries[_selectedsensorid]);
                                    _auxlineseries[_selectedsensorid].Color = TQPlotConstants.COLOR_BACKGROUND;
                                    _auxlineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                                    _auxlineseries[_selectedsensorid].MouseDown += OnMouseDown;
                                    _auxlineseries[_selectedsensorid].MouseMove += OnMouseMove;
                                    _auxlineseries[_selectedsensorid].MouseUp += OnMouseUp;
                                    _auxlineseries[_selectedsensorid].TouchStarted += OnTouchStarted;
                                    _auxlineseries[_selectedsensorid].TouchDelta += OnTouchDelta;
                                    _auxlineseries[_selectedsensorid].TouchCompleted += OnTouchCompleted;

                                    CursorType = CursorType.ZoomHorizontal;
                                }
                                return;
                            }
                            else
                            {
                                // Writes the edit type back through the DatabaseListModel
                                // singleton, so the rejected mode is cleared outside this plot
                                // model as well as inside it.
                                DatabaseListModel.Instance.TQMeasurementEditType = TQMeasurementEditTypes.None;
                            }
                            break;

                        // The selected main line is brought forward at normal thickness first, and
                        // then the sensor's background series is brought forward after it. The
                        // background series is drawn thicker and made draggable with a vertical
                        // cursor. If no background series exists, only the main line is adjusted.
                        case TQMeasurementEditTypes.BackgroundValueOffset:
                            if (_lineseries.ContainsKey(_selectedsensorid))
                            {
                                PlotHelpers.BringToFront(Plot, _lineseries[_selectedsensorid]);
                                _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness;
                            }
                            if (_backgroundlineseries.ContainsKey(_selectedsensorid))
                            {
                                _backgroundlineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                                PlotHelpers.BringToFront(Plot, _backgroundlineseries[_selectedsensorid]);
                                _backgroundlineseries[_selectedsensorid].MouseDown += OnMouseDown;
                                _backgroundlineseries[_selectedsensorid].MouseMove += OnMouseMove;
                                _backgroundlineseries[_selectedsensorid].MouseUp += OnMouseUp;
                                _backgroundlineseries[_selectedsensorid].TouchStarted += OnTouchStarted;
                                _backgroundlineseries[_selectedsensorid].TouchDelta += OnTouchDelta;
                                _backgroundlineseries[_selectedsensorid].TouchCompleted += OnTouchCompleted;

                                CursorType = CursorType.ZoomVertical;
                            }
                            return;

                        // Prefers the sensor's constant-rate-offset line series. The offset
                        // annotation is used only when no such series exists for the sensor, and
                        // only that annotation path also attaches the plot-wide handlers. Both
                        // paths use a vertical cursor.
                        case TQMeasurementEditTypes.ConstantRateOffset:
                            if (_constantrateoffsetlineseries.ContainsKey(_selectedsensorid))
                            {
                                _constantrateoffsetlineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                                PlotHelpers.BringToFront(Plot, _constantrateoffsetlineseries[_selectedsensorid]);
                                _constantrateoffsetlineseries[_selectedsensorid].MouseDown += OnMouseDown;
                                _constantrateoffsetlineseries[_selectedsensorid].MouseMove += OnMouseMove;
                                _constantrateoffsetlineseries[_selectedsensorid].MouseUp += OnMouseUp;
                                _constantrateoffsetlineseries[_selectedsensorid].TouchStarted += OnTouchStarted;
                                _constantrateoffsetlineseries[_selectedsensorid].TouchDelta += OnTouchDelta;
                                _constantrateoffsetlineseries[_selectedsensorid].TouchCompleted += OnTouchCompleted;

                                CursorType = CursorType.ZoomVertical;
                            }
                            else if (_constantrateoffsetannotation.ContainsKey(_selectedsensorid))
                            {
                                _constantrateoffsetannotation[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                                _constantrateoffsetannotation[_selectedsensorid].MouseDown += OnMouseDown;
                                _constantrateoffsetannotation[_selectedsensorid].MouseMove += OnMouseMove;
                                _constantrateoffsetannotation[_selectedsensorid].MouseUp += OnMouseUp;
                                _constantrateoffsetannotation[_selectedsensorid].TouchStarted += OnTouchStarted;
                                _constantrateoffsetannotation[_selectedsensorid].TouchDelta += OnTouchDelta;
                                _constantrateoffsetannotation[_selectedsensorid].TouchCompleted += OnTouchCompleted;

                                _plot.MouseDown += OnMouseDown;
                                _plot.TouchStarted += OnTouchStarted;

                                CursorType = CursorType.ZoomVertical;
                            }
                            return;

                        default:
                            break;
                    }
                    break;
            }

            // The fallback for every path that did not return: display types outside the second
            // switch, edit types with no case there (including the calculation start/end modes),
            // and BackgroundTimeShift rejected for a non-background sensor. It only emphasises the
            // selected line and brings it to the front, without attaching any handlers.
            if (_lineseries.ContainsKey(_selectedsensorid))
            {
                _lineseries[_selectedsensorid].StrokeThickness = Config.PlotLineThickness + 1;
                PlotHelpers.BringToFront(Plot, _lineseries[_selectedsensorid]);
            }
        }
    }
}
