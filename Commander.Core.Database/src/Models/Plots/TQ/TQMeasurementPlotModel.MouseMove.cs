/*
 * Handles mouse moves while the user drags an element of a TQ measurement plot. The edit mode in
 * ConfigSession decides which element moves: the calculation start or end line, the base-value
 * line, a value point, a triangle of value points, a background series, or a constant-rate offset.
 * Each branch turns the pointer position into data coordinates through the grabbed annotation or
 * series. It clamps that point, moves the element by the change since _mouselastpoint, updates the
 * matching text labels, redraws and marks the event handled. The grabbed fields
 * (_mouselineannotation, _mouselineseries, _mousepointannotation, _mouselastpoint, _mouseindex and
 * _mousefirstpoint) must already be set before a move arrives, because this method only reads and
 * advances them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper;
using Commander.Core.Database.Helper.TQ.Plot;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross.ViewModels;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel : MvxNotifyPropertyChanged
    {
        #region events + Eventhandling

        #region Plot-Events

        /// <summary>
        /// Does nothing and leaves the event unhandled when the mode is not listed below or the
        /// element that mode needs has not been grabbed.
        /// </summary>
        public void OnMouseMove(object sender, OxyMouseEventArgs e)
        {
            switch (ConfigSession.TQMeasurementEditType)
            {
                case TQMeasurementEditTypes.CalculationStart:
                    //Set new time start time
                    if (_mouselineannotation != null)
                    {
                        // InverseTransform maps the screen position into data coordinates on the
                        // axes of the grabbed line annotation.
                        var newpoint = _mouselineannotation.InverseTransform(e.Position);

                        //Restrict to heating model values
                        if (newpoint.X < _minx)
                            newpoint = new DataPoint(_minx, newpoint.Y);

                        // Moves the line by the pointer's change rather than snapping it to the
                        // pointer. Example: line at 100, last pointer X 95, pointer now 98 gives
                        // newtime 103.
                        var newtime = _mouselineannotation.X + newpoint.X - _mouselastpoint.X;

                        //Restrict to the end time
                        if (newtime > _calcendannotation.X)
                            newtime = _calcendannotation.X;

                        // By this point newtime is capped at the end marker's X, so the start line
                        // cannot be dragged past the end line.
                        _mouselineannotation.X = newtime;

                        // The left label follows the line. DateTimeAxis.ToDateTime turns the axis
                        // double back into a DateTime, which is shown as clock time.
                        _lefttextannotation.TextPosition = new DataPoint(newtime, _lefttextannotation.TextPosition.Y);
                        _lefttextannotation.Text =
                            DateTimeAxis.ToDateTime(_lefttextannotation.TextPosition.X).ToString("HH:mm:ss");

                        // Stores the clamped pointer, not the line position, so the next delta is
                        // measured from where the pointer was last seen.
                        _mouselastpoint = newpoint;

                        // Every base-value annotation starts its visible range at the calculation
                        // start, so its left bound moves with the line.
                        foreach (var pair in _basevalueannotation)
                            pair.Value.MinimumX = newtime;

                        // Redraws with updateData false, so the annotations and points changed
                        // here are shown without rebuilding the series data.
                        Plot.InvalidatePlot(false);

                        // Marks the event consumed so the plot's default mouse handling does not
                        // also act on this drag.
                        e.Handled = true;
                    }

                    break;

                // Mirrors CalculationStart: the pointer is capped at _maxx, and the line may not
                // go left of the start marker.
                case TQMeasurementEditTypes.CalculationEnd:
                    //Set new time stop time
                    if (_mouselineannotation != null)
                    {
                        var newpoint = _mouselineannotation.InverseTransform(e.Position);

                        //Restrict to heating model values
                        if (newpoint.X > _maxx)
                            newpoint = new DataPoint(_maxx, newpoint.Y);

                        // Example: line at 200, last pointer X 210, pointer now 205 gives newtime
                        // 195, then raised to the start marker's X if it is lower.
                        var newtime = _mouselineannotation.X + newpoint.X - _mouselastpoint.X;

                        //Restrict to the start time
                        if (newtime < _calcstartannotation.X)
                            newtime = _calcstartannotation.X;

                        _mouselineannotation.X = newtime;
                        _righttextannotation.TextPosition = new DataPoint(newtime, _righttextannotation.TextPosition.Y);
                        _righttextannotation.Text =
                            DateTimeAxis.ToDateTime(_righttextannotation.TextPosition.X).ToString("HH:mm:ss");

                        _mouselastpoint = newpoint;

                        // The base-value annotations end their visible range at the calculation
                        // end.
                        foreach (var pair in _basevalueannotation)
                            pair.Value.MaximumX = newtime;

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;

                // Moves the base-value line up or down, with the pointer kept inside the vertical
                // axis's current visible range.
                case TQMeasurementEditTypes.BaseValueShift:
                    //Set new base value
                    if (_mouselineannotation != null)
                    {
                        var newpoint = _mouselineannotation.InverseTransform(e.Position);

                        //Restrict to yAxis
                        if (newpoint.Y < _verticalaxis.ActualMinimum)
                            newpoint = new DataPoint(newpoint.X, _verticalaxis.ActualMinimum);
                        else if (newpoint.Y > _verticalaxis.ActualMaximum)
                            newpoint = new DataPoint(newpoint.X, _verticalaxis.ActualMaximum);

                        double newvalue;

                        // A horizontal line is shifted by the vertical delta. A sloped line is
                        // instead flattened to a horizontal line at the pointer height, and Slope
                        // and Intercept are reset so no old slope remains.
                        if (_mouselineannotation.Type == LineAnnotationType.Horizontal)
                        {
                            newvalue = _mouselineannotation.Y + newpoint.Y - _mouselastpoint.Y;
                            _mouselineannotation.Y = newvalue;
                        }
                        else
                        {
                            _mouselineannotation.Type = LineAnnotationType.Horizontal;
                            newvalue = newpoint.Y;
                            _mouselineannotation.Slope = 0.0;
                            _mouselineannotation.Intercept = newvalue;
                            _mouselineannotation.Y = newvalue;
                        }

                        // A horizontal line has the same value at both ends, so both labels move
                        // to newvalue and show it in the format TQPlotHelper.FormatValue picks for
                        // the current measurement mode.
                        _lefttextannotation.TextPosition = new DataPoint(_lefttextannotation.TextPosition.X, newvalue);
                        _lefttextannotation.Text = _lefttextannotation.TextPosition.Y.ToString(TQPlotHelper
                            .FormatValue(TQMeasurementMode));
                        _righttextannotation.TextPosition =
                            new DataPoint(_righttextannotation.TextPosition.X, newvalue);
                        _righttextannotation.Text = _righttextannotation.TextPosition.Y.ToString(TQPlotHelper
                            .FormatValue(TQMeasurementMode));
                        _mouselastpoint = newpoint;

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;

                // Tilts the base-value line by dragging one of its end points vertically; the line
                // becomes a linear equation through that point.
                case TQMeasurementEditTypes.BaseValueSlope:

                    if (_mouselineannotation != null)
                    {
                        _mouselineannotation.Type = LineAnnotationType.LinearEquation;

                        // The pointer is converted through the point annotation's axes, and the
                        // point's Y moves by the clamped vertical delta.
                        var secondPoint = _mousepointannotation.InverseTransform(e.Position);

                        //Restrict to yAxis
                        if (secondPoint.Y < _verticalaxis.ActualMinimum)
                            secondPoint = new DataPoint(secondPoint.X, _verticalaxis.ActualMinimum);
                        else if (secondPoint.Y > _verticalaxis.ActualMaximum)
                            secondPoint = new DataPoint(secondPoint.X, _verticalaxis.ActualMaximum);

                        var newvalue = _mousepointannotation.Y + secondPoint.Y - _mouselastpoint.Y;
                        _mousepointannotation.Y = newvalue;

                        // TQPlotHelper.CalcLineEquation recomputes the line from the new end
                        // value, with _startpoint telling it which end was dragged.
                        TQPlotHelper.CalcLineEquation(_mouselineannotation, newvalue, _startpoint);

                        // Only the label on the dragged end changes; the other end keeps its
                        // value.
                        if (_startpoint)
                        {
                            _lefttextannotation.TextPosition =
                                new DataPoint(_lefttextannotation.TextPosition.X, newvalue);
                            _lefttextannotation.Text = _lefttextannotation.TextPosition.Y.ToString(TQPlotHelper
                                .FormatValue(TQMeasurementMode));
                        }
                        else
                        {
                            _righttextannotation.TextPosition =
                                new DataPoint(_righttextannotation.TextPosition.X, newvalue);
                            _righttextannotation.Text = _righttextannotation.TextPosition.Y.ToString(TQPlotHelper
                                .FormatValue(TQMeasurementMode));
                        }

                        // Keeps the clamped pointer as the reference for the next delta.
                        _mouselastpoint = secondPoint;

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;

                // Sets the grabbed point, at index _mouseindex, to the pointer's Y directly. It
                // uses no delta, does not clamp to the axis and keeps X unchanged.
                case TQMeasurementEditTypes.ValuePoint:
                    if (_mouselineseries != null)
                    {
                        var point = _mouselineseries.InverseTransform(e.Position);

                        _mousepointannotation.Y = point.Y;
                        _mouselineseries.Points[_mouseindex] = new DataPoint(_mouselineseries.Points[_mouseindex].X,
                            _mousepointannotation.Y);

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;

                // Reshapes a series as two straight segments meeting at the dragged point
                // annotation. The keys of _valuepointannotations are used as indices into the
                // series points, and the values are annotations with X and Y.
                case TQMeasurementEditTypes.ValueTriangle:
                    if (_mouselineseries != null)
                    {
                        // Needs the grabbed point and more than two stored annotations; otherwise
                        // the method returns without marking the event handled.
                        if (_mousepointannotation == null || _valuepointannotations.Count <= 2)
                            return;

                        var point = _mouselineseries.InverseTransform(e.Position);

                        _mousepointannotation.Y = point.Y;

                        //Fist Curve
                        var slope = (_mousepointannotation.Y - _valuepointannotations.Values.ElementAt(0).Y) /
                                    (_mousepointannotation.X - _valuepointannotations.Values.ElementAt(0).X);
                        // Line through the first stored annotation and the dragged point, as slope
                        // m and intercept b = y − m·x.
                        var intercept = _mousepointannotation.Y - slope * _mousepointannotation.X;

                        // Walks down from the second key to just above the first. Example: keys
                        // 10, 20, 30 rewrite points 20 down to 11 onto the first segment.
                        for (var i = _valuepointannotations.Keys.ElementAt(1);
                            i > _valuepointannotations.Keys.ElementAt(0);
                            i--)
                            _mouselineseries.Points[i] = new DataPoint(_mouselineseries.Points[i].X,
                                slope * _mouselineseries.Points[i].X + intercept);

                        //Second Curve
                        slope = (_valuepointannotations.Values.ElementAt(2).Y - _mousepointannotation.Y) /
                                (_valuepointannotations.Values.ElementAt(2).X - _mousepointannotation.X);
                        // Second segment runs from the dragged point to the third stored
                        // annotation.
                        intercept = _mousepointannotation.Y - slope * _mousepointannotation.X;

                        // Rewrites points from the second key up to just below the third. With
                        // keys 10, 20, 30 that is points 20 to 29, so point 20 ends on the second
                        // segment, which also passes through the dragged point.
                        for (var i = _valuepointannotations.Keys.ElementAt(1);
                            i < _valuepointannotations.Keys.ElementAt(2);
                            i++)
                            _mouselineseries.Points[i] = new DataPoint(_mouselineseries.Points[i].X,
                                slope * _mouselineseries.Points[i].X + intercept);

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;

                // Slides the whole background series sideways by the pointer's horizontal change;
                // X is not clamped.
                case TQMeasurementEditTypes.BackgroundTimeShift:
                    if (_mouselineseries != null)
                    {
                        var point = _mouselineseries.InverseTransform(e.Position);

                        var offset = point.X - _mouselastpoint.X;

                        // Each DataPoint is recreated with X + offset, then the series contents
                        // are replaced in one step.
                        var newpointlist = new List<DataPoint>();
                        foreach (var oldpoint in _mouselineseries.Points)
                            newpointlist.Add(new DataPoint(oldpoint.X + offset, oldpoint.Y));

                        _mouselineseries.Points.Clear();
                        _mouselineseries.Points.AddRange(newpointlist);

                        // The next move's offset is measured from this pointer position.
                        _mouselastpoint = point;

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;

                // Shifts the whole background series vertically by the change of the clamped
                // pointer Y.
                case TQMeasurementEditTypes.BackgroundValueOffset:
                    if (_mouselineseries != null)
                    {
                        var point = _mouselineseries.InverseTransform(e.Position);

                        //Restrict to yAxis
                        if (point.Y < _verticalaxis.ActualMinimum)
                            point = new DataPoint(point.X, _verticalaxis.ActualMinimum);
                        else if (point.Y > _verticalaxis.ActualMaximum)
                            point = new DataPoint(point.X, _verticalaxis.ActualMaximum);

                        var offset = point.Y - _mouselastpoint.Y;

                        var newpointlist = new List<DataPoint>();
                        foreach (var oldpoint in _mouselineseries.Points)
                            newpointlist.Add(new DataPoint(oldpoint.X, oldpoint.Y + offset));

                        _mouselineseries.Points.Clear();
                        _mouselineseries.Points.AddRange(newpointlist);

                        _mouselastpoint = point;

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;

                // A constant-rate offset is dragged either as a series, when one is grabbed, or as
                // a line annotation.
                case TQMeasurementEditTypes.ConstantRateOffset:
                    if (_mouselineseries != null)
                    {
                        var point = _mouselineseries.InverseTransform(e.Position);

                        //Restrict to yAxis
                        if (point.Y < _verticalaxis.ActualMinimum)
                            point = new DataPoint(point.X, _verticalaxis.ActualMinimum);
                        else if (point.Y > _verticalaxis.ActualMaximum)
                            point = new DataPoint(point.X, _verticalaxis.ActualMaximum);

                        // Every point of the grabbed series moves by the same vertical delta since
                        // the last move.
                        var offset = point.Y - _mouselastpoint.Y;

                        var newpointlist = new List<DataPoint>();

                        foreach (var oldpoint in _mouselineseries.Points)
                            newpointlist.Add(new DataPoint(oldpoint.X, oldpoint.Y + offset));

                        _mouselineseries.Points.Clear();
                        _mouselineseries.Points.AddRange(newpointlist);

                        //Move Offset-Mark
                        var newvalue = TQPlotHelper.ConvertValue(
                                           _measurement.MeasurementSetup.ConstantRateList[_selectedsensorid].Offset,
                                           TQMeasurementMode) + point.Y
                                                              - _mousefirstpoint.Y;
                        // The label's height is taken from the first point of the selected
                        // sensor's offset series, while its X stays the same.
                        _lefttextannotation.TextPosition =
                            new DataPoint(_lefttextannotation.TextPosition.X,
                                _constantrateoffsetlineseries[_selectedsensorid].Points.First().Y);
                        _lefttextannotation.Text = newvalue.ToString(TQPlotHelper.FormatValue(TQMeasurementMode));

                        _mouselastpoint = point;

                        Plot.InvalidatePlot(false);
                        e.Handled = true;
                    }
                    else if (_mouselineannotation != null)
                    {
                        var point = _mouselineannotation.InverseTransform(e.Position);

                        //Restrict to yAxis
                        if (point.Y < _verticalaxis.ActualMinimum)
                            point = new DataPoint(point.X, _verticalaxis.ActualMinimum);
                        else if (point.Y > _verticalaxis.ActualMaximum)
                            point = new DataPoint(point.X, _verticalaxis.ActualMaximum);

                        // Moves the grabbed line annotation by the clamped vertical delta.
                        var newvalue = _mouselineannotation.Y + point.Y - _mouselastpoint.Y;
                        _mouselineannotation.Y = newvalue;

                        // For a sloped line the intercept is shifted by the same delta, and the
                        // label height becomes the line's value at the label's X (slope · x +
                        // intercept).
                        if (_mouselineannotation.Type != LineAnnotationType.Horizontal)
                        {
                            _mouselineannotation.Intercept = _mouselineannotation.Intercept + point.Y - _mouselastpoint.Y;
                            newvalue = _lefttextannotation.TextPosition.X * _mouselineannotation.Slope +
                                       _mouselineannotation.Intercept;
                        }

                        // The label text is the difference between this line's Y and the selected
                        // sensor's base-value line, which is the offset relative to the base
                        // value.
                        var offset = _mouselineannotation.Y - _basevalueannotation[_selectedsensorid].Y;

                        _lefttextannotation.TextPosition =
                            new DataPoint(_lefttextannotation.TextPosition.X, newvalue);
                        _lefttextannotation.Text = offset.ToString(TQPlotHelper
                            .FormatValue(TQMeasurementMode));

                        // Stores the clamped pointer so the next move applies only the new change.
                        _mouselastpoint = point;

                        Plot.InvalidatePlot(false);

                        e.Handled = true;
                    }

                    break;
            }
        }
        #endregion

        #endregion events + Eventhandling
    }
}
