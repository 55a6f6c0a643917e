/*
 * Builds a flat list of calibration rows for one sensor or for a whole setup, where each row is a
 * TQCalibrationItems holding one TQCalibrationItem per sensor ID. Each Update overload clears the
 * list and rebuilds it. The single-sensor path creates new items from the sensor calibration's
 * parallel value lists. The setup path reuses the items already held in each sensor calibration's
 * own list and pads shorter sensors with NaN placeholders. When the ModuleTracerEditCalibration
 * flag is on, Update also subscribes item events to the source objects and to
 * CalibrationItemActivityChanged, which copies one item's Activity to every item in the same row.
 */
using System.Collections.ObjectModel;
using Commander.Core.Database.Helper.TQ.Events;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using System.Linq;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQCalibrationItemsList : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Rows in display order; each row's ItemsList is keyed by sensor ID.
        /// </summary>
        private readonly ObservableCollection<TQCalibrationItems> _calibrationitems = new ObservableCollection<TQCalibrationItems>();
        /// <summary>
        /// Sensor IDs in the order they were added; in the setup path this order decides which
        /// sensor supplies a row's volume and concentration.
        /// </summary>
        private readonly ObservableCollection<string> _sensorids = new ObservableCollection<string>();

        /// <summary>
        /// Can still point to a row removed by Clear, so the getters check membership instead of
        /// trusting the field.
        /// </summary>
        private TQCalibrationItems _selecteditem = null;

        public ObservableCollection<TQCalibrationItems> CalibrationItems { get { return _calibrationitems; } }

        public ObservableCollection<string> SensorIds { get { return _sensorids; } }

        public int SensorCount { get { return _sensorids.Count; } }

        public TQCalibrationItems SelectedItem
        {
            get
            {
                // After a rebuild, a selection that is no longer in the list reads as null, but no
                // change notification is raised for it.
                return CalibrationItems.Contains(_selecteditem) ? _selecteditem : null;
            }
            set
            {
                // A value that is not in the list, including null, is stored as null, which clears
                // the selection. SelectedItemIsLast is raised too because it depends on this
                // field.
                _selecteditem = CalibrationItems.Contains(value) ? value : null;
                RaisePropertyChanged(() => SelectedItem);
                RaisePropertyChanged(() => SelectedItemIsLast);
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Returns -1 when there is no valid selection.
                return SelectedItem != null ? CalibrationItems.IndexOf(_selecteditem) : -1;
            }
        }

        public bool SelectedItemIsLast
        {
            get
            {
                // The Count guard is needed because Last() throws on an empty sequence.
                return CalibrationItems.Count > 0 && _selecteditem == CalibrationItems.Last();
            }
        }

        private void Clear()
        {
            // Leaves _selecteditem untouched and raises nothing; only
            // Update(TQSensorCalibrationObject) raises SensorCount afterwards.
            _sensorids.Clear();
            _calibrationitems.Clear();
        }

        /// <summary>
        /// Rebuilds the rows from a single sensor. The subscriptions are added only when
        /// calibration editing is enabled in the session config.
        /// </summary>
        public void Update(TQSensorCalibrationObject sensorcalibration)
        {
            Clear();
            Add(sensorcalibration);

            if (ConfigSession.Instance.ModuleTracerEditCalibration)
            {
                foreach (TQCalibrationItems item in CalibrationItems)
                {
                    foreach (TQCalibrationItem calibrationitem in item.Items)
                    {
                        // Each item forwards activity changes both to its sensor calibration and
                        // to this list, so the whole row follows the toggle.
                        calibrationitem.OnCalibrationItemActivityChanged += sensorcalibration.CalibrationItemActivityChanged;
                        calibrationitem.OnCalibrationItemActivityChanged += CalibrationItemActivityChanged;
                        calibrationitem.OnCalibrationItemValueChanged += sensorcalibration.CalibrationItemValueChanged;   
                    }
                }
            }
     
            RaisePropertyChanged(() => SensorCount);
        }

        /// <summary>
        /// Rebuilds the rows across all sensors of a setup. These items are the same objects held
        /// by the sensor calibrations, so the handlers are attached to shared items.
        /// </summary>
        public void Update(TQCalibrationSetupObject calibrationsetup)
        {
            Clear();
            Add(calibrationsetup);

            if (ConfigSession.Instance.ModuleTracerEditCalibration)
            {
                foreach (TQCalibrationItems item in CalibrationItems)
                {
                    foreach (TQCalibrationItem calibrationitem in item.Items)
                    {
                        calibrationitem.OnCalibrationItemActivityChanged += calibrationsetup.CalibrationItemActivityChanged;
                        calibrationitem.OnCalibrationItemActivityChanged += CalibrationItemActivityChanged;

                        // Every sensor calibration in the setup subscribes to every item's value
                        // change, not only to items of its own sensor.
                        foreach (TQSensorCalibrationObject sensorcalibration in calibrationsetup.SensorCalibrations)
                        {
                            calibrationitem.OnCalibrationItemValueChanged += sensorcalibration.CalibrationItemValueChanged;
                        }      
                    }
                }
            }
        }

        /// <summary>
        /// Adds one row per Volumes entry. Concentrations, Values and Temperatures are indexed
        /// directly, so they need at least Volumes.Count entries. Shorter Additions, Activities,
        /// Deltas, Deviations, Coefficients, Correlations and UsedValues lists fall back to
        /// defaults.
        /// </summary>
        private void Add(TQSensorCalibrationObject sensorcalibration)
        {
            _sensorids.Add(sensorcalibration.Sensor.SensorID);

            for (int i = 0; i < sensorcalibration.Volumes.Count; i++)
            {
                // Loading stays true while the fields are filled and is reset to false once they
                // are all set.
                var calibrationitem = new TQCalibrationItem
                {
                    SensorID = sensorcalibration.Sensor.SensorID,
                    SensorLabel = sensorcalibration.Sensor.Label,
                    AmplifierType = sensorcalibration.Sensor.AmplifierType,
                    TQMeasurementMode = sensorcalibration.TQMeasurementMode,
                    IsBackground = sensorcalibration.IsBackground,
                    HasTemperature = sensorcalibration.HasTemperature,
                    Loading = true,
                };

                if (sensorcalibration.Additions.Count > i)
                {
                    calibrationitem.Additions = sensorcalibration.Additions[i];
                }
                else
                {
                    // A missing addition number defaults to the row index; for example, the third
                    // row gets 2.
                    calibrationitem.Additions = i;
                }
                calibrationitem.Volume = sensorcalibration.Volumes[i];
                calibrationitem.Concentration = sensorcalibration.Concentrations[i];
                // Stored activities are used only while editing is enabled; otherwise every point
                // starts active.
                if (ConfigSession.Instance.ModuleTracerEditCalibration && sensorcalibration.Activities.Count > i)
                {
                    calibrationitem.Activity = sensorcalibration.Activities[i];
                }
                else
                {
                    calibrationitem.Activity = true;
                }       
                calibrationitem.ValueFloat = sensorcalibration.Values[i];
                if (sensorcalibration.Deltas.Count > i)
                {
                    calibrationitem.DeltaFloat = sensorcalibration.Deltas[i];
                }
                else
                {
                    calibrationitem.DeltaFloat = 0;
                }
                if (sensorcalibration.Deviations.Count > i)
                {
                    calibrationitem.DeviationFloat = sensorcalibration.Deviations[i];
                }
                else
                {
                    calibrationitem.DeviationFloat = 0;
                }
                if (sensorcalibration.Coefficients.Count > i)
                {
                    calibrationitem.Coefficient = sensorcalibration.Coefficients[i];
                }
                else
                {
                    calibrationitem.Coefficient = 0;
                }
                if (sensorcalibration.Correlations.Count > i)
                {
                    calibrationitem.Correlation = sensorcalibration.Correlations[i];
                }
                else
                {
                    calibrationitem.Correlation = 0;
                }

                calibrationitem.Temperature = sensorcalibration.Temperatures[i];
                // Used requires a non-NaN used value at this index and no edited coefficient. For
                // example, UsedValues [1.2, NaN] gives true for row 0 and false for row 1, and
                // every row is false when CoefficientIsEdit is set.
                calibrationitem.Used = sensorcalibration.UsedValues.Count > i && !double.IsNaN(sensorcalibration.UsedValues[i]) && !sensorcalibration.CoefficientIsEdit;
                calibrationitem.Loading = false;

                // In this path each row holds a single item under the sensor's ID; UpdateItems
                // runs after ItemsList is filled.
                var items = new TQCalibrationItems(sensorcalibration.TQMeasurementMode);
                items.ItemsList.Add(sensorcalibration.Sensor.SensorID, calibrationitem);
                items.UpdateItems();
                CalibrationItems.Add(items);
            }
        }

        /// <summary>
        /// Does nothing unless the setup has both sensors and sensor calibrations. The row count is
        /// the length of the longest per-sensor list.
        /// </summary>
        private void Add(TQCalibrationSetupObject calibrationsetup)
        {
            if (calibrationsetup.Sensors.Count > 0 && calibrationsetup.SensorCalibrations.Count > 0)
            {
                int count = 0;
                foreach (TQSensorCalibrationObject sensorcalibration in calibrationsetup.SensorCalibrations)
                {
                    _sensorids.Add(sensorcalibration.Sensor.SensorID);
                    // For example, per-sensor lists of 5 and 3 rows give count 5, and rows 3 and 4
                    // of the shorter sensor become placeholders.
                    if (count < sensorcalibration.CalibrationItemsList.CalibrationItems.Count)
                    {
                        count = sensorcalibration.CalibrationItemsList.CalibrationItems.Count();
                    }
                }

                for (int count2 = 0; count2 < count; count2++)
                {
                    var items = new TQCalibrationItems(calibrationsetup.TQMeasurementMode);
                    double volume = double.NaN, concentration = double.NaN;

                    foreach (string sensorid in _sensorids)
                    {
                        // Returning here stops the whole build: rows already added stay, and the
                        // row being assembled is dropped.
                        if (!calibrationsetup.SensorCalibrationsList.ContainsKey(sensorid))
                        {
                            return;
                        }
                        // Fills a gap for a sensor whose list has no row at this index. The
                        // placeholder has NaN values, is active and unused, and its Additions is
                        // the row index, so the activity handler can still find its row.
                        if (calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems.Count <= count2)
                        {
                            var calibrationitem = new TQCalibrationItem
                            {
                                SensorID = calibrationsetup.SensorCalibrationsList[sensorid].Sensor.SensorID,
                                SensorLabel = calibrationsetup.SensorCalibrationsList[sensorid].Sensor.Label,
                                AmplifierType = calibrationsetup.SensorCalibrationsList[sensorid].Sensor.AmplifierType,
                                TQMeasurementMode = calibrationsetup.SensorCalibrationsList[sensorid].TQMeasurementMode,
                                IsBackground = calibrationsetup.SensorCalibrationsList[sensorid].IsBackground,
                                HasTemperature = calibrationsetup.SensorCalibrationsList[sensorid].HasTemperature,
                                Additions =  count2,
                                Volume = double.NaN,
                                Concentration = double.NaN,
                                Activity = true,
                                ValueFloat = double.NaN,
                                DeltaFloat = double.NaN,
                                DeviationFloat = double.NaN,
                                Coefficient = double.NaN,
                                Correlation = double.NaN,
                                Temperature = double.NaN,
                                Used = false,
                            };  
                            // Keeps only the first placeholder when a sensor ID repeats in
                            // _sensorids.
                            if (!items.ItemsList.ContainsKey(sensorid))
                            {
                                items.ItemsList.Add(sensorid, calibrationitem);
                            }
                        }
                        else
                        {
                            // An existing row without an entry for its own sensor ID also aborts
                            // the build, the same way as at the check above.
                            if (!calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList.ContainsKey(sensorid))
                            {
                                return;
                            }
                            // Copies the current flags from the owning sensor calibration onto the
                            // item before it is shared into this row.
                            calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList[sensorid].IsBackground = calibrationsetup.SensorCalibrationsList[sensorid].IsBackground;
                            calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList[sensorid].HasTemperature = calibrationsetup.SensorCalibrationsList[sensorid].HasTemperature;
                            // The same item object is added, so edits made through this list also
                            // change the sensor calibration's own list.
                            items.ItemsList.Add(sensorid, calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList[sensorid]);

                            // The first sensor in _sensorids order that has both Volume and
                            // Concentration set supplies them for the whole row.
                            if (!double.IsNaN(calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList[sensorid].Volume) &&
                                !double.IsNaN(calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList[sensorid].Concentration) &&
                                double.IsNaN(volume) && double.IsNaN(concentration))
                            {
                                volume = calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList[sensorid].Volume;
                                concentration = calibrationsetup.SensorCalibrationsList[sensorid].CalibrationItemsList.CalibrationItems[count2].ItemsList[sensorid].Concentration;
                            }
                        }
                    }

                    // Gives placeholders, and any item with NaN volume or concentration, the row's
                    // values. If no sensor supplied them, they stay NaN.
                    foreach(var calibrationitem in items.ItemsList)
                    {
                        if (double.IsNaN(calibrationitem.Value.Volume))
                        {
                            calibrationitem.Value.Volume = volume;
                        }
                        if (double.IsNaN(calibrationitem.Value.Concentration))
                        {
                            calibrationitem.Value.Concentration = concentration;
                        }
                    }

                    items.UpdateItems();
                    CalibrationItems.Add(items);
                }
            }
        }

        /// <summary>
        /// Drops the sensor's ID and its item from every row. Rows left empty stay in
        /// CalibrationItems.
        /// </summary>
        public void Remove(string sensorid)
        {
            if (SensorIds.Contains(sensorid))
            {
                SensorIds.Remove(sensorid);
            }

            foreach (TQCalibrationItems item in CalibrationItems)
            {
                if (item.ItemsList.ContainsKey(sensorid))
                {
                    item.ItemsList.Remove(sensorid);
                }
            }
        }

        /// <summary>
        /// Uses the changed item's Additions as the row index, so this works only where Additions
        /// matches the row position. An index outside the list is ignored. Every item in that row,
        /// including the sender, gets the new Activity; for example, toggling an item with
        /// Additions 2 updates all items in CalibrationItems[2].
        /// </summary>
        public void CalibrationItemActivityChanged(object sender, TQCalibrationItemChangedArgs e)
        {
            if (e.CalibrationItem.Additions < CalibrationItems.Count)
            {
                foreach (TQCalibrationItem item in CalibrationItems[e.CalibrationItem.Additions].Items)
                {
                    item.Loading = true;
                    item.Activity = e.CalibrationItem.Activity;
                    item.Loading = false;
                }           
            }
        }
    }
}
