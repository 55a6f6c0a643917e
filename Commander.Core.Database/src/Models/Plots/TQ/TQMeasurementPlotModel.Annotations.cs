/*
 * Keeps the plot's annotations in step with the measurement setup: the calculation window markers,
 * the value labels for the current edit mode, and each sensor's base value line, its start and end
 * point markers and its constant rate offset line. UpdateAnnotations either rebuilds everything or
 * touches only what the current edit type changes. The annotation dictionaries are keyed by sensor
 * id and shared across both passes. The X values of _calcstartannotation and _calcendannotation
 * are written first and read by every later step. UpdateCalibrationRange adds horizontal lines and
 * a band for the calibration range, and a right double-click resets the zoom.
 */
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using System;
using MvvmCross.ViewModels;
using System.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ.Measurement.Constants;
using Commander.Core.Database.Helper.TQ.Plot;

namespace Commander.Core.Database.Models.Plots.TQ
{
    public partial class TQMeasurementPlotModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// With calculateall true, every annotation is recomputed from _measurement. With false,
        /// only the annotations tied to ConfigSession.TQMeasurementEditType are touched, and edit
        /// types the partial pass does not handle fall through to a full pass.
        /// </summary>
        public void UpdateAnnotations(bool calculateall)
        {

            if (calculateall)
            {
                // These two X values must be set before anything else, because the labels, the
                // line clipping ranges and the point markers below all read them.
                _calcstartannotation.X = DateTimeAxis.ToDouble(_measurement.CalculationStartTimestamp);
                _calcendannotation.X = DateTimeAxis.ToDouble(_measurement.CalculationEndTimestamp);

                // Only the label or labels belonging to the current edit type are moved or
                // rewritten. Labels for other modes keep whatever state they last had.
                switch (ConfigSession.TQMeasurementEditType)
                {
                    case TQMeasurementEditTypes.CalculationStart:
                        _lefttextannotation.TextHorizontalAlignment = HorizontalAlignment.Left;
                        _lefttextannotation.TextVerticalAlignment = VerticalAlignment.Top;
                        // Shifts the text right of the start line by the left padding plus the
                        // line thickness minus one, so it clears the line. For example, padding 4
                        // and thickness 2 give 5 pixels. Anchoring at ActualMaximum pins the label
                        // to the top edge of the visible plot.
                        _lefttextannotation.Offset = new ScreenVector(_lefttextannotation.Padding.Left + Config.PlotLineThickness - 1, _lefttextannotation.Padding.Top);
                        _lefttextannotation.TextPosition = new DataPoint(_calcstartannotation.X, _verticalaxis.ActualMaximum);
                        // The label shows the start marker's time as HH:mm:ss, converted back from
                        // the axis double it was placed at.
                        _lefttextannotation.Text = DateTimeAxis.ToDateTime(_lefttextannotation.TextPosition.X).ToString("HH:mm:ss");
                        _lefttextannotation.Stroke = TQPlotConstants.COLOR_TEXT_BORDER;
                        break;
                    case TQMeasurementEditTypes.CalculationEnd:
                        _righttextannotation.TextHorizontalAlignment = HorizontalAlignment.Right;
                        _righttextannotation.TextVerticalAlignment = VerticalAlignment.Top;
                        // Mirror of the start case: the negated X offset pushes the text left of
                        // the end line, and it is right-aligned.
                        _righttextannotation.Offset = new ScreenVector(-(_righttextannotation.Padding.Right + Config.PlotLineThickness - 1), _righttextannotation.Padding.Top);
                        _righttextannotation.TextPosition = new DataPoint(_calcendannotation.X, _verticalaxis.ActualMaximum);
                        _righttextannotation.Text = DateTimeAxis.ToDateTime(_righttextannotation.TextPosition.X).ToString("HH:mm:ss");
                        _righttextannotation.Stroke = TQPlotConstants.COLOR_TEXT_BORDER;
                        break;
                    case TQMeasurementEditTypes.BaseValueShift:
                    case TQMeasurementEditTypes.BaseValueSlope:

                        // Both labels need a base value entry for the selected sensor. Without one
                        // they stay as they were.
                        if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(SelectedSensorId))
                        {
                            _lefttextannotation.TextHorizontalAlignment = HorizontalAlignment.Left;
                            _lefttextannotation.TextVerticalAlignment = VerticalAlignment.Bottom;
                            // The negative Y offset lifts the text above the line by twice the
                            // bottom padding plus the thickness. For example, padding 4 and
                            // thickness 2 give -10 pixels.
                            _lefttextannotation.Offset = new ScreenVector(_lefttextannotation.Padding.Left + Config.PlotLineThickness - 1, -(_lefttextannotation.Padding.Bottom * 2 + Config.PlotLineThickness));
                            // The raw start value is converted with TQMeasurementMode, the same
                            // conversion the plotted line uses, so label and line agree.
                            _lefttextannotation.TextPosition = new DataPoint(_calcstartannotation.X, TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.BaseValueList[SelectedSensorId].LinePointStart.Value, TQMeasurementMode));
                            _lefttextannotation.Text = TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.BaseValueList[SelectedSensorId].LinePointStart.Value, TQMeasurementMode).ToString(TQPlotHelper.FormatValue(TQMeasurementMode));
                            // The left label takes the line's color only if that line annotation
                            // exists. Otherwise it keeps its previous stroke.
                            if (_basevalueannotation.ContainsKey(_selectedsensorid))
                            {
                                _lefttextannotation.Stroke = _basevalueannotation[_selectedsensorid].Color;
                            }

                            _righttextannotation.TextHorizontalAlignment = HorizontalAlignment.Right;
                            _righttextannotation.TextVerticalAlignment = VerticalAlignment.Bottom;
                            _righttextannotation.Offset = new ScreenVector(-(_righttextannotation.Padding.Right + Config.PlotLineThickness - 1), -(_righttextannotation.Padding.Bottom * 2 + Config.PlotLineThickness));
                            _righttextannotation.TextPosition = new DataPoint(_calcendannotation.X, TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.BaseValueList[SelectedSensorId].LinePointEnd.Value, TQMeasurementMode));
                            _righttextannotation.Text = TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.BaseValueList[SelectedSensorId].LinePointEnd.Value, TQMeasurementMode).ToString(TQPlotHelper.FormatValue(TQMeasurementMode));
                            // The right label copies the left label's stroke, so both always share
                            // one color.
                            _righttextannotation.Stroke = _lefttextannotation.Stroke;

                        }
                        break;
                    case TQMeasurementEditTypes.ConstantRateOffset:

                        // When an offset series exists for the sensor, the label height is that
                        // series' first point. An existing but empty series leaves the label
                        // unchanged, and the else branch is not tried.
                        if (_constantrateoffsetlineseries.ContainsKey(_selectedsensorid))
                        {
                            if (_constantrateoffsetlineseries[_selectedsensorid].Points.Count > 0)
                            {
                                _lefttextannotation.TextHorizontalAlignment = HorizontalAlignment.Left;
                                _lefttextannotation.TextVerticalAlignment = VerticalAlignment.Bottom;
                                _lefttextannotation.Offset = new ScreenVector(_lefttextannotation.Padding.Left + Config.PlotLineThickness - 1, -(_lefttextannotation.Padding.Bottom * 2 + Config.PlotLineThickness));
                                _lefttextannotation.TextPosition = new DataPoint(_calcstartannotation.X, _constantrateoffsetlineseries[_selectedsensorid].Points.First().Y);
                                _lefttextannotation.Text = TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.ConstantRateList[SelectedSensorId].Offset, TQMeasurementMode).ToString(TQPlotHelper.FormatValue(TQMeasurementMode));
                                if (_constantrateoffsetannotation.ContainsKey(_selectedsensorid))
                                {
                                    _lefttextannotation.Stroke = _constantrateoffsetannotation[_selectedsensorid].Color;
                                }
                            }
                        }
                        else if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(SelectedSensorId) &&
                                 _measurement.MeasurementSetup.ConstantRateList.ContainsKey(SelectedSensorId))
                        {
                            _lefttextannotation.TextHorizontalAlignment = HorizontalAlignment.Left;
                            _lefttextannotation.TextVerticalAlignment = VerticalAlignment.Bottom;
                            _lefttextannotation.Offset = new ScreenVector(_lefttextannotation.Padding.Left + Config.PlotLineThickness - 1, -(_lefttextannotation.Padding.Bottom * 2 + Config.PlotLineThickness));
                            // Start value and offset are added raw and converted together for the
                            // position, while the text shows only the converted offset.
                            _lefttextannotation.TextPosition = new DataPoint(_calcstartannotation.X, TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.BaseValueList[SelectedSensorId].LinePointStart.Value + _measurement.MeasurementSetup.ConstantRateList[SelectedSensorId].Offset, TQMeasurementMode));
                            _lefttextannotation.Text = TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.ConstantRateList[SelectedSensorId].Offset, TQMeasurementMode).ToString(TQPlotHelper.FormatValue(TQMeasurementMode));
                            if (_constantrateoffsetannotation.ContainsKey(_selectedsensorid))
                            {
                                _lefttextannotation.Stroke = _constantrateoffsetannotation[_selectedsensorid].Color;
                            }
                        }
                        break;
                }

                // Full rebuild over every base value entry, whether or not it belongs to the
                // selected sensor.
                foreach (var measurementbasevalue in _measurement.MeasurementSetup.BaseValueList)
                {
                    // A line whose start or end value is NaN keeps its previous geometry.
                    // Otherwise its drawn range is clipped to the calculation window.
                    if (_basevalueannotation.ContainsKey(measurementbasevalue.Key) &&
                        !double.IsNaN(measurementbasevalue.Value.LinePointStart.Value) &&
                        !double.IsNaN(measurementbasevalue.Value.LinePointEnd.Value))
                    {
                        _basevalueannotation[measurementbasevalue.Key].MinimumX = _calcstartannotation.X;
                        _basevalueannotation[measurementbasevalue.Key].MaximumX = _calcendannotation.X;

                        DataPoint p0;
                        // A start timestamp equal to CALCULATIONSTARTTIMESTAMP means the line
                        // starts at the calculation start, so the real window start is
                        // substituted.
                        if (measurementbasevalue.Value.LinePointStart.TimeStamp.Equals(TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP))
                        {
                            p0 = new DataPoint(DateTimeAxis.ToDouble(_measurement.CalculationStartTimestamp), TQPlotHelper.ConvertValue(measurementbasevalue.Value.LinePointStart.Value, TQMeasurementMode));
                        }
                        else
                        {
                            p0 = new DataPoint(DateTimeAxis.ToDouble(measurementbasevalue.Value.LinePointStart.TimeStamp), TQPlotHelper.ConvertValue(measurementbasevalue.Value.LinePointStart.Value, TQMeasurementMode));
                        }

                        DataPoint p1;
                        // End timestamps beyond 9999-01-01 are treated as open-ended and pinned to
                        // the calculation end.
                        if (measurementbasevalue.Value.LinePointEnd.TimeStamp > new DateTime(9999, 1, 1))
                        {
                            p1 = new DataPoint(DateTimeAxis.ToDouble(_measurement.CalculationEndTimestamp), TQPlotHelper.ConvertValue(measurementbasevalue.Value.LinePointEnd.Value, TQMeasurementMode));
                        }
                        else
                        {
                            p1 = new DataPoint(DateTimeAxis.ToDouble(measurementbasevalue.Value.LinePointEnd.TimeStamp), TQPlotHelper.ConvertValue(measurementbasevalue.Value.LinePointEnd.Value, TQMeasurementMode));
                        }

                        // Equal values give a horizontal line. Otherwise slope and intercept pass
                        // through both points, and Y holds their midpoint. For example, p0 = (10,
                        // 2) and p1 = (20, 4) give slope 0.2, intercept 4 - 0.2*20 = 0 and Y = 3.
                        if (p0.Y == p1.Y)
                        {
                            _basevalueannotation[measurementbasevalue.Key].Type = LineAnnotationType.Horizontal;
                            _basevalueannotation[measurementbasevalue.Key].Y = p0.Y;
                            _basevalueannotation[measurementbasevalue.Key].Slope = 0;
                            _basevalueannotation[measurementbasevalue.Key].Intercept = p0.Y;
                        }
                        else
                        {
                            _basevalueannotation[measurementbasevalue.Key].Type = LineAnnotationType.LinearEquation;
                            _basevalueannotation[measurementbasevalue.Key].Y = (p0.Y + p1.Y) / 2;
                            _basevalueannotation[measurementbasevalue.Key].Slope = (p1.Y - p0.Y) / (p1.X - p0.X);
                            _basevalueannotation[measurementbasevalue.Key].Intercept = p1.Y - _basevalueannotation[measurementbasevalue.Key].Slope * p1.X;
                        }
                    }

                    // The point markers sit at the window edges, with Y evaluated from the line
                    // equation, so they lie on the line even when the stored points fall outside
                    // the window. When the line was skipped for NaN, its previous slope and
                    // intercept are used.
                    if (_basepointstartannotation.ContainsKey(measurementbasevalue.Key))
                    {
                        _basepointstartannotation[measurementbasevalue.Key].X = _calcstartannotation.X;
                        _basepointstartannotation[measurementbasevalue.Key].Y = _basevalueannotation[measurementbasevalue.Key].Slope * _calcstartannotation.X + _basevalueannotation[measurementbasevalue.Key].Intercept;
                    }
                    if (_basepointendannotation.ContainsKey(measurementbasevalue.Key))
                    {
                        _basepointendannotation[measurementbasevalue.Key].X = _calcendannotation.X;
                        _basepointendannotation[measurementbasevalue.Key].Y = _basevalueannotation[measurementbasevalue.Key].Slope * _calcendannotation.X + _basevalueannotation[measurementbasevalue.Key].Intercept;
                    }

                    // The offset line is the base line shifted vertically by the converted offset,
                    // with the same type and slope. For example, intercept 0 and offset 1.5 give
                    // intercept 1.5, and Y 3 becomes 4.5. A NaN offset leaves the offset line
                    // untouched.
                    if (_constantrateoffsetannotation.ContainsKey(measurementbasevalue.Key) &&
                        _basevalueannotation.ContainsKey(measurementbasevalue.Key) &&
                        _measurement.MeasurementSetup.ConstantRateList.ContainsKey(measurementbasevalue.Key))
                    {
                        var off = _measurement.MeasurementSetup.ConstantRateList[measurementbasevalue.Key].Offset;
                        if (!double.IsNaN(off))
                        {
                            off = TQPlotHelper.ConvertValue(off, TQMeasurementMode);

                            _constantrateoffsetannotation[measurementbasevalue.Key].Type = _basevalueannotation[measurementbasevalue.Key].Type;
                            _constantrateoffsetannotation[measurementbasevalue.Key].Y = _basevalueannotation[measurementbasevalue.Key].Y + off;
                            _constantrateoffsetannotation[measurementbasevalue.Key].Slope = _basevalueannotation[measurementbasevalue.Key].Slope;
                            _constantrateoffsetannotation[measurementbasevalue.Key].Intercept = _basevalueannotation[measurementbasevalue.Key].Intercept + off;

                            // The range comes straight from the calculation timestamps, the same
                            // values written to the window markers above.
                            _constantrateoffsetannotation[measurementbasevalue.Key].MinimumX = DateTimeAxis.ToDouble(_measurement.CalculationStartTimestamp);
                            _constantrateoffsetannotation[measurementbasevalue.Key].MaximumX = DateTimeAxis.ToDouble(_measurement.CalculationEndTimestamp);
                        }
                    }
                }
            }
            else
            {
                // Partial pass: only the annotations the current edit type can change are
                // recomputed. Labels and offset lines are not touched here.
                switch (ConfigSession.TQMeasurementEditType)
                {
                    case TQMeasurementEditTypes.CalculationStart:
                        // For every sensor, the start marker moves to the stored start point, with
                        // its raw timestamp and converted value, and the line's left limit follows
                        // it.
                        foreach (var p in _measurement.MeasurementSetup.BaseValueList)
                        {
                            if (_basepointstartannotation.ContainsKey(p.Key))
                            {
                                _basepointstartannotation[p.Key].X = DateTimeAxis.ToDouble(p.Value.LinePointStart.TimeStamp);
                                _basepointstartannotation[p.Key].Y = TQPlotHelper.ConvertValue(p.Value.LinePointStart.Value, TQMeasurementMode);
                            }

                            if (_basevalueannotation.ContainsKey(p.Key))
                            {
                                _basevalueannotation[p.Key].MinimumX = DateTimeAxis.ToDouble(p.Value.LinePointStart.TimeStamp);
                                // The line is recomputed by TQPlotHelper.CalcLineEquation from the
                                // start marker's new Y with true. The end case makes the same call
                                // with false.
                                TQPlotHelper.CalcLineEquation(_basevalueannotation[p.Key], _basepointstartannotation[p.Key].Y, true);
                            }
                        }
                        break;
                    case TQMeasurementEditTypes.CalculationEnd:
                        foreach (var p in _measurement.MeasurementSetup.BaseValueList)
                        {
                            if (_basepointendannotation.ContainsKey(p.Key))
                            {
                                // Same as the start case, but for the end marker and the line's
                                // right limit.
                                _basepointendannotation[p.Key].X = DateTimeAxis.ToDouble(p.Value.LinePointEnd.TimeStamp);
                                _basepointendannotation[p.Key].Y = TQPlotHelper.ConvertValue(p.Value.LinePointEnd.Value, TQMeasurementMode);
                            }

                            if (_basevalueannotation.ContainsKey(p.Key))
                            {
                                _basevalueannotation[p.Key].MaximumX = DateTimeAxis.ToDouble(p.Value.LinePointEnd.TimeStamp);
                                TQPlotHelper.CalcLineEquation(_basevalueannotation[p.Key], _basepointendannotation[p.Key].Y, false);
                            }
                        }
                        break;
                    case TQMeasurementEditTypes.BaseValueShift:
                        // Every annotation of the selected sensor is flattened to its converted
                        // start value: both markers, plus the line's Y and intercept with slope 0.
                        // The line's Type is left as it was.
                        double p2;

                        if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_selectedsensorid))
                        {
                            p2 = TQPlotHelper.ConvertValue(_measurement.MeasurementSetup.BaseValueList[_selectedsensorid].LinePointStart.Value, TQMeasurementMode);
                            if (_basepointstartannotation.ContainsKey(_selectedsensorid))
                            {
                                _basepointstartannotation[_selectedsensorid].Y = p2;
                            }

                            if (_basepointendannotation.ContainsKey(_selectedsensorid))
                            {
                                _basepointendannotation[_selectedsensorid].Y = p2;
                            }

                            if (_basevalueannotation.ContainsKey(_selectedsensorid))
                            {
                                _basevalueannotation[_selectedsensorid].Y = p2;
                                _basevalueannotation[_selectedsensorid].Slope = 0;
                                _basevalueannotation[_selectedsensorid].Intercept = p2;
                            }
                        }

                        break;
                    // Rebuilds only the selected sensor's line the way the full pass does. Unlike
                    // the full pass, it does not check for NaN values first.
                    case TQMeasurementEditTypes.BaseValueSlope:

                        if (_measurement.MeasurementSetup.BaseValueList.ContainsKey(_selectedsensorid))
                        {
                            var bv = _measurement.MeasurementSetup.BaseValueList[_selectedsensorid];

                            if (_basevalueannotation.ContainsKey(_selectedsensorid))
                            {
                                _basevalueannotation[_selectedsensorid].MinimumX = _calcstartannotation.X;
                                _basevalueannotation[_selectedsensorid].MaximumX = _calcendannotation.X;

                                // As in the full pass, the start constant and an open-ended end
                                // are replaced by the calculation window limits.
                                var p0 = new DataPoint(bv.LinePointStart.TimeStamp.Equals(TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP) ? DateTimeAxis.ToDouble(_measurement.CalculationStartTimestamp) : DateTimeAxis.ToDouble(bv.LinePointStart.TimeStamp), TQPlotHelper.ConvertValue(bv.LinePointStart.Value, TQMeasurementMode));
                                var p1 = new DataPoint(bv.LinePointEnd.TimeStamp > new DateTime(9999, 1, 1) ? DateTimeAxis.ToDouble(_measurement.CalculationEndTimestamp) : DateTimeAxis.ToDouble(bv.LinePointEnd.TimeStamp), TQPlotHelper.ConvertValue(bv.LinePointEnd.Value, TQMeasurementMode));

                                if (p0.Y == p1.Y)
                                {
                                    _basevalueannotation[_selectedsensorid].Type = LineAnnotationType.Horizontal;
                                    _basevalueannotation[_selectedsensorid].Y = p0.Y;
                                    _basevalueannotation[_selectedsensorid].Slope = 0;
                                    _basevalueannotation[_selectedsensorid].Intercept = p0.Y;
                                }
                                else
                                {
                                    _basevalueannotation[_selectedsensorid].Type = LineAnnotationType.LinearEquation;
                                    _basevalueannotation[_selectedsensorid].Y = (p0.Y + p1.Y) / 2;
                                    _basevalueannotation[_selectedsensorid].Slope = (p1.Y - p0.Y) / (p1.X - p0.X);
                                    _basevalueannotation[_selectedsensorid].Intercept = p1.Y - _basevalueannotation[_selectedsensorid].Slope * p1.X;
                                }
                            }

                            // The markers are placed on the new line at the window edges, the same
                            // way as in the full pass.
                            if (_basepointstartannotation.ContainsKey(_selectedsensorid))
                            {
                                _basepointstartannotation[_selectedsensorid].X = _calcstartannotation.X;
                                _basepointstartannotation[_selectedsensorid].Y = _basevalueannotation[_selectedsensorid].Slope * _calcstartannotation.X + _basevalueannotation[_selectedsensorid].Intercept;
                            }

                            if (_basepointendannotation.ContainsKey(_selectedsensorid))
                            {
                                _basepointendannotation[_selectedsensorid].X = _calcendannotation.X;
                                _basepointendannotation[_selectedsensorid].Y = _basevalueannotation[_selectedsensorid].Slope * _calcendannotation.X + _basevalueannotation[_selectedsensorid].Intercept;
                            }
                        }

                        break;
                    // Any other edit type runs the full pass, so a call with false is valid in
                    // every mode. The recursion is one level deep, because the true branch never
                    // calls back.
                    default:
                        UpdateAnnotations(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds calibration range annotations to Plot. By the comparisons, MinBaseValue ends up as
        /// the largest BaseValue and MaxMaximumValue as the smallest MaximumValue, giving the range
        /// shared by all sensors. For example, sensors (0, 100) and (5, 80) give 5 and 80.
        /// </summary>
        private void UpdateCalibrationRange()
        {

            // NaN marks "no calibration seen yet". With an empty list, both values stay NaN and
            // nothing is added.
            double MinBaseValue = double.NaN;
            double MaxMaximumValue = double.NaN;

            foreach (var calibration in _measurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
            {
                if (double.IsNaN(MinBaseValue) || MinBaseValue < calibration.BaseValue)
                {
                    MinBaseValue = calibration.BaseValue;
                }
                if (double.IsNaN(MaxMaximumValue) || MaxMaximumValue > calibration.MaximumValue)
                {
                    MaxMaximumValue = calibration.MaximumValue;
                }
            }

            // Each bound line is added on its own, converted with TQMeasurementMode. The shaded
            // band appears only when both bounds exist.
            if ((!double.IsNaN(MinBaseValue)))
            {
                MinBaseValue = TQPlotHelper.ConvertValue(MinBaseValue, TQMeasurementMode);
                var minlinevalue = TQPlotHelper.CalibrationValueRangeLineAnnotation();
                minlinevalue.Y = MinBaseValue;
                Plot.Annotations.Add(minlinevalue);
            }
            if ((!double.IsNaN(MaxMaximumValue)))
            {
                MaxMaximumValue = TQPlotHelper.ConvertValue(MaxMaximumValue, TQMeasurementMode);
                var maxlinevalue = TQPlotHelper.CalibrationValueRangeLineAnnotation();
                maxlinevalue.Y = MaxMaximumValue;
                Plot.Annotations.Add(maxlinevalue);
            }
            if ((!double.IsNaN(MinBaseValue)) && (!double.IsNaN(MaxMaximumValue)))
            {
                // The band spans the same converted values as the two lines.
                var cvraa = TQPlotHelper.CalibrationValueRangeAreaAnnotation();
                cvraa.MinimumY = MinBaseValue;
                cvraa.MaximumY = MaxMaximumValue;
                Plot.Annotations.Add(cvraa);
            }
        }

        /// <summary>
        /// Only a right-button double-click counts. It resets the zoom only while HasRangeZoom is
        /// false; single clicks and other buttons do nothing.
        /// </summary>
        private void OnMouseDoubleClick(object sender, OxyMouseDownEventArgs e)
        {
            if (e.ChangedButton == OxyMouseButton.Right && e.ClickCount == 2)
            {
                if (!HasRangeZoom)
                    Unzoom();
            }
        }
    }
}
