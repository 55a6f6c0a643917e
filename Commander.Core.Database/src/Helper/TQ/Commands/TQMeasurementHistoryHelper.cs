/*
 * Three undo/redo commands that edit one sensor's time series in a TQ measurement: moving value
 * points by position, removing one point, and applying a batch of shifts and additions keyed by
 * timestamp. Each Execute and Unexecute looks up the series by sensor ID and does nothing if it is
 * absent. Otherwise it edits BaseMeasurementValues, then calls CalculateMeasurementValues and
 * CalculateDischarge for that sensor, and finally refreshes the line series and area and
 * invalidates the plot without reloading data. Every Execute sets Modified; among the Unexecute
 * methods, only TQMoveValuePoints does. Each Unexecute assumes the series is in the state its
 * Execute left.
 */
using Commander.Core.Base.Helpers.UndoRedo;
using Commander.Core.Database.Models.Items.TQ;
using System.Collections.Generic;

namespace Commander.Core.Database.Helper.TQ.Commands
{
    /// <summary>
    /// Applies a run of deltas to consecutive points, starting at _startindex in the order the
    /// series' values enumerate. Each tuple's bool selects the kind: true adds Item2, and false
    /// sets the point to Item2. For example, start 5 with [(true, 0.2), (false, 3.0)] raises point
    /// 5 by 0.2, stores point 6's old value under key 1, and sets point 6 to 3.0.
    /// </summary>
    public class TQMoveValuePoints : IUndoRedoCommand
    {
        #region PRIVATE FIELDS

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly int _startindex;
        private readonly List<System.Tuple<bool, double>> _deltas;
        /// <summary>
        /// Keyed by delta index, not point index, and filled only for absolute deltas during
        /// Execute. A repeated Execute overwrites the stored values with whatever is current at
        /// that moment.
        /// </summary>
        private readonly Dictionary<int, double> _oldvalues = new Dictionary<int, double>();

        #endregion PRIVATE FIELDS

        #region CONSTRUCTION

        public TQMoveValuePoints(TQMeasurementObject measurement, string sensorid, int startindex, List<System.Tuple<bool, double>> deltas)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            _startindex = startindex;
            // If the sensor is absent at construction, the deltas are replaced by an empty list.
            // No point is ever edited afterwards, even if the sensor is added later, although the
            // recalculation and plot refresh still run.
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                _deltas = deltas;
            }
            else
            {
                _deltas = new List<System.Tuple<bool, double>>();
            }
        }

        #endregion CONSTRUCTION

        #region IUndoRedoCommand

        public void Execute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                //execute actions
                TQTimeSeriesObject timeseries = _measurement.TimeSeries[_sensorid];
                // A new list of the values is made for positional access. The value objects
                // themselves are shared with the series, so writing Value changes the series.
                // _startindex plus the delta count must not exceed the list length, or the indexer
                // throws.
                List<TQMeasurementValueObject> measurementvalues = new List<TQMeasurementValueObject>(timeseries.BaseMeasurementValues.Values);

                for (int i = 0; i < _deltas.Count; i++)
                {
                    if (_deltas[i].Item1)
                    {
                        measurementvalues[_startindex + i].Value += _deltas[i].Item2;
                    }
                    else
                    {
                        _oldvalues[i] = measurementvalues[_startindex + i].Value;
                        measurementvalues[_startindex + i].Value = _deltas[i].Item2;
                    }
                }

                // Recalculation runs once after all edits, so the derived values and discharge see
                // the complete change.
                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                //Update Plots
                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(updateData: false);

                //measurement is dirty
                _measurement.Modified = true;
            }
        }

        /// <summary>
        /// Reverts Execute in reverse sense; relative deltas subtract back exactly, and absolute
        /// ones restore the value stored by Execute.
        /// </summary>
        public void Unexecute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                //execute actions
                TQTimeSeriesObject timeseries = _measurement.TimeSeries[_sensorid];
                List<TQMeasurementValueObject> measurementvalues = new List<TQMeasurementValueObject>(timeseries.BaseMeasurementValues.Values);

                for (int i = 0; i < _deltas.Count; i++)
                {
                    if (_deltas[i].Item1)
                    {
                        measurementvalues[_startindex + i].Value -= _deltas[i].Item2;
                    }
                    else
                    {
                        double oldvalue;
                        // With no stored value for this index, as when Unexecute runs without a
                        // prior Execute, the point is set to NaN.
                        measurementvalues[_startindex + i].Value = _oldvalues.TryGetValue(i, out oldvalue) ? oldvalue : double.NaN;
                    }
                }

                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                //Update Plots
                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(updateData: false);

                //measurement is dirty
                _measurement.Modified = true;
            }
        }

        #endregion IUndoRedoCommand
    }

    /// <summary>
    /// Keeps the removed value object itself, so that Unexecute can put the same instance back.
    /// </summary>
    public class TQRemoveValuePoint : IUndoRedoCommand
    {
        #region PRIVATE FIELDS

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly TQMeasurementValueObject _measurementvalue;

        #endregion PRIVATE FIELDS

        #region CONSTRUCTION

        public TQRemoveValuePoint(TQMeasurementObject measurement, string sensorid, TQMeasurementValueObject measurementvalue)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            _measurementvalue = measurementvalue;
        }

        #endregion CONSTRUCTION

        #region IUndoRedoCommand

        public void Execute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                //execute actions
                TQTimeSeriesObject timeseries = _measurement.TimeSeries[_sensorid];
                // A timestamp that is already missing is skipped, but the recalculation, plot
                // refresh and Modified flag still follow.
                if (timeseries.BaseMeasurementValues.ContainsKey(_measurementvalue.TimeStamp))
                {
                    timeseries.BaseMeasurementValues.Remove(_measurementvalue.TimeStamp);
                }

                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                //Update Plots
                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(updateData: false);

                //measurement is dirty
                _measurement.Modified = true;
            }
        }

        public void Unexecute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                //execute actions
                TQTimeSeriesObject timeseries = _measurement.TimeSeries[_sensorid];
                // Re-adds through the series' AddValue rather than the dictionary's Add, and
                // without checking whether the timestamp is present.
                timeseries.AddValue(_measurementvalue);

                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                //Update Plots
                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(updateData: false);
            }
        }

        #endregion IUndoRedoCommand
    }

    /// <summary>
    /// Each tuple's mode decides what its value object means. For Shift, Value and Temperature are
    /// offsets added to the existing point at that timestamp, and a NaN offset leaves that field
    /// alone. For Add, the object is inserted if its timestamp is free. For example, Shift with
    /// Value 0.5 and Temperature NaN raises the point's Value by 0.5 and keeps its Temperature. Any
    /// other mode is ignored.
    /// </summary>
    public class TQUpdateSensorMeasurements : IUndoRedoCommand
    {
        #region PRIVATE FIELDS

        private readonly TQMeasurementObject _measurement;
        private readonly string _sensorid;
        private readonly List<System.Tuple<UndoRedoModes, TQMeasurementValueObject>> _list;

        #endregion PRIVATE FIELDS

        #region CONSTRUCTION

        public TQUpdateSensorMeasurements(TQMeasurementObject measurement, string sensorid, List<System.Tuple<UndoRedoModes, TQMeasurementValueObject>> list)
        {
            _measurement = measurement;
            _sensorid = sensorid;
            _list = list;
        }

        #endregion CONSTRUCTION

        #region IUndoRedoCommand

        public void Execute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                //execute actions
                TQTimeSeriesObject timeseries = _measurement.TimeSeries[_sensorid];
                foreach (var tuple in _list)
                {
                    switch (tuple.Item1)
                    {
                        case UndoRedoModes.Shift:
                            // A Shift whose timestamp is not in the series changes nothing in
                            // either direction.
                            if (timeseries.BaseMeasurementValues.ContainsKey(tuple.Item2.TimeStamp))
                            {
                                if (!double.IsNaN(tuple.Item2.Value))
                                {
                                    timeseries.BaseMeasurementValues[tuple.Item2.TimeStamp].Value += tuple.Item2.Value;
                                }

                                if (!double.IsNaN(tuple.Item2.Temperature))
                                {
                                    timeseries.BaseMeasurementValues[tuple.Item2.TimeStamp].Temperature += tuple.Item2.Temperature;
                                }
                            }
                            break;

                        case UndoRedoModes.Add:
                            // An occupied timestamp is left as it is here, but Unexecute removes
                            // the entry at this timestamp either way.
                            if (!timeseries.BaseMeasurementValues.ContainsKey(tuple.Item2.TimeStamp))
                            {
                                timeseries.BaseMeasurementValues.Add(tuple.Item2.TimeStamp, tuple.Item2);
                            }
                            break;
                    }
                }

                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                //Update Plots
                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(updateData: false);

                //measurement is dirty
                _measurement.Modified = true;
            }
        }

        public void Unexecute()
        {
            if (_measurement.TimeSeries.ContainsKey(_sensorid))
            {
                //execute actions
                TQTimeSeriesObject timeseries = _measurement.TimeSeries[_sensorid];

                // Undo walks the list in the same forward order and subtracts the same offsets. A
                // shift that is applied and then undone returns to its starting value, up to
                // floating-point rounding.
                foreach (var tuple in _list)
                {
                    switch (tuple.Item1)
                    {
                        case UndoRedoModes.Shift:
                            if (timeseries.BaseMeasurementValues.ContainsKey(tuple.Item2.TimeStamp))
                            {
                                if (!double.IsNaN(tuple.Item2.Value))
                                {
                                    timeseries.BaseMeasurementValues[tuple.Item2.TimeStamp].Value -= tuple.Item2.Value;
                                }

                                if (!double.IsNaN(tuple.Item2.Temperature))
                                {
                                    timeseries.BaseMeasurementValues[tuple.Item2.TimeStamp].Temperature -= tuple.Item2.Temperature;
                                }
                            }
                            break;

                        case UndoRedoModes.Add:
                            if (timeseries.BaseMeasurementValues.ContainsKey(tuple.Item2.TimeStamp))
                            {
                                timeseries.BaseMeasurementValues.Remove(tuple.Item2.TimeStamp);
                            }
                            break;
                    }
                }

                timeseries.CalculateMeasurementValues();
                _measurement.CalculateDischarge(_sensorid, false, true);

                //Update Plots
                _measurement.MeasurementPlotModel.UpdateLineSeries(_sensorid);
                _measurement.MeasurementPlotModel.UpdateArea(_sensorid);
                _measurement.MeasurementPlotModel.Plot.InvalidatePlot(updateData: false);
            }
        }

        #endregion IUndoRedoCommand
    }
}
