/*
 * Resolves, for one database page or tab, which copied record its views bind to, chosen by
 * PageType. Each content property switches on the page type and reads the current copy held
 * statically by the measurement, calibration setup, sensor calibration, sensor or station lists.
 * Nothing is cached, so every read follows the latest copy. A top-level page keeps its tabs in
 * DataPages; each tab is a plain instance of this class that differs only in PageType. Page types
 * a property does not list get null, or -1 for the sensor index. The calibration display type
 * lives in ConfigSession and is therefore shared by every page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Converters.Database;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.Database;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Models.Plots.TQ;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabasePagesViewModel : DatabaseItemViewModel
    {
        #region Properties
        /// <summary>
        /// Selects which copied record each switch below reads from. The derived page classes set
        /// it in Initialize, and the tab instances set it in their object initializers.
        /// </summary>
        private DataPageTypes _pagetype;
        /// <summary>
        /// Setting it raises no change notification, so bound properties show values for the new
        /// type only once they are read again.
        /// </summary>
        public DataPageTypes PageType
        {
            get { return _pagetype; }
            set { _pagetype = value; }
        }

        /// <summary>
        /// Tabs of a top-level page. The derived page classes fill it in Initialize; the tab
        /// instances they create leave it unset.
        /// </summary>
        private ObservableCollection<DatabasePagesViewModel> _datapages;
        public ObservableCollection<DatabasePagesViewModel> DataPages
        {
            get { return _datapages; }
            set { _datapages = value; }
        }

        /// <summary>
        /// Measurement, MeasurementSetup and MeasurementPlotModel ignore PageType and follow the
        /// copied measurement on every page. They return null when no measurement is copied.
        /// </summary>
        public TQMeasurementObject Measurement
        {
            get { return TQMeasurementsList.CopiedMeasurement; }
        }
        public TQMeasurementSetupObject MeasurementSetup
        {
            get { return TQMeasurementsList.CopiedMeasurement?.MeasurementSetup; }
        }
        /// <summary>
        /// Measurement pages reach the calibration setup through the copied measurement's setup,
        /// while calibration setup pages use the copied calibration setup directly.
        /// Measurement_Sensors and the sensor calibration pages get null.
        /// </summary>
        public TQCalibrationSetupObject CalibrationSetup
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Measurement:
                    case DataPageTypes.Measurement_Calibration:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup;
                }

                return null;
            }
        }
        /// <summary>
        /// Unlike CalibrationSetup, this also answers on Measurement_Sensors and on sensor
        /// calibration pages; the latter read the copied sensor calibration's own parameters.
        /// </summary>
        public TQCalibrationParamObject CalibrationParam
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Measurement:
                    case DataPageTypes.Measurement_Calibration:
                    case DataPageTypes.Measurement_Sensors:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.CalibrationParam;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.CalibrationParam;
                    case DataPageTypes.SensorCalibration:
                    case DataPageTypes.SensorCalibration_Calibration:
                        return TQSensorCalibrationsList.CopiedSensorCalibration.CalibrationParam;
                }
                return null;
            }
        }
        /// <summary>
        /// On Measurement_Measurement this gives null even though CalibrationParam answers there.
        /// Only the parent Measurement type and its Calibration tab resolve the measurement's list.
        /// </summary>
        public ObservableCollection<TQSensorCalibrationObject> SensorCalibrations
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Calibration:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.SensorCalibrations;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.SensorCalibrations;
                    case DataPageTypes.SensorCalibration:
                    case DataPageTypes.SensorCalibration_Calibration:
                        // A sensor calibration has no list of its own, so the single copied
                        // calibration is wrapped in a new collection on each read. Items added to
                        // or removed from the returned collection are not kept.
                        return new ObservableCollection<TQSensorCalibrationObject> { TQSensorCalibrationsList.CopiedSensorCalibration };
                }

                return null;
            }
        }
        /// <summary>
        /// Get and set cover the same page types, and the setter writes into the same calibration
        /// setup the getter reads. On any other page the getter returns null and the setter
        /// discards the value.
        /// </summary>
        public TQSensorCalibrationObject SelectedSensorCalibration
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Calibration:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.SelectedSensorCalibration;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.SelectedSensorCalibration;
                }

                return null;
            }
            set
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Calibration:
                        TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.SelectedSensorCalibration = value;
                        break;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        TQCalibrationSetupsList.CopiedCalibrationSetup.SelectedSensorCalibration = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Index of the selected sensor, or -1 when the page type is not listed or the copy it
        /// needs is null.
        /// </summary>
        public int SelectedSensorIndex
        {
            get
            {
                switch (_pagetype)
                {
                    // The measurement's own selection serves these tabs, while the Calibration tab
                    // below reads the selection kept in the measurement's calibration setup.
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Measurement:
                    case DataPageTypes.Measurement_Data:
                    case DataPageTypes.Measurement_Parameter:
                        if (TQMeasurementsList.CopiedMeasurement != null)
                        {
                            return TQMeasurementsList.CopiedMeasurement.SelectedSensorIndex;
                        }
                        break;
                    case DataPageTypes.Measurement_Calibration:
                        if (TQMeasurementsList.CopiedMeasurement != null)
                        {
                            return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.SelectedSensorIndex;
                        }
                        break;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        if (TQCalibrationSetupsList.CopiedCalibrationSetup != null)
                        {
                            return TQCalibrationSetupsList.CopiedCalibrationSetup.SelectedSensorIndex;
                        }
                        break;
                    case DataPageTypes.SensorCalibration:
                    case DataPageTypes.SensorCalibration_Calibration:
                        // On these pages SensorCalibrations holds just the one copied calibration,
                        // so its index is 0.
                        return 0;
                }

                return -1;
            }
        }

        /// <summary>
        /// Answers only on the parent SensorCalibration page type, not on its Calibration tab.
        /// </summary>
        public TQSensorCalibrationObject SensorCalibration
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.SensorCalibration:
                        return TQSensorCalibrationsList.CopiedSensorCalibration;
                }
                return null;
            }
        }
        /// <summary>
        /// Most measurement tabs show the measurement setup's station, but the Calibration tab
        /// shows the station stored in the measurement's calibration setup. Each other family
        /// returns the station of its own copied record, and station pages return the copied
        /// station.
        /// </summary>
        public DatabaseStationObject Station
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Measurement:
                    case DataPageTypes.Measurement_Uncertainty:
                    case DataPageTypes.Measurement_Data:
                    case DataPageTypes.Measurement_Parameter:
                    case DataPageTypes.Measurement_Sensors:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.Station;
                    case DataPageTypes.Measurement_Calibration:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.Station;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.Station;
                    case DataPageTypes.SensorCalibration:
                    case DataPageTypes.SensorCalibration_Calibration:
                        return TQSensorCalibrationsList.CopiedSensorCalibration.Station;
                    case DataPageTypes.Station:
                    case DataPageTypes.Station_Station:
                        return StationsList.CopiedStation;
                }
                return null;
            }
        }
        /// <summary>
        /// As with SensorCalibration, only the parent SensorCalibration type resolves the
        /// calibration's sensor. Both sensor page types return the copied sensor.
        /// </summary>
        public TQSensorObject Sensor
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.SensorCalibration:
                        return TQSensorCalibrationsList.CopiedSensorCalibration.Sensor;
                    case DataPageTypes.Sensor:
                    case DataPageTypes.Sensor_Sensor:
                        return TQSensorsList.CopiedSensor;
                }
                return null;
            }
        }
        /// <summary>
        /// Measurement pages use the setup's measurement uncertainty parameters, and
        /// UncertaintyParamCalibration below serves calibration setup and sensor calibration pages.
        /// Measurement_Data and Measurement_Parameter get neither.
        /// </summary>
        public TQUncertaintyParamMeasurementObject UncertaintyParamMeasurement
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Measurement:
                    case DataPageTypes.Measurement_Calibration:
                    case DataPageTypes.Measurement_Uncertainty:
                    case DataPageTypes.Measurement_Sensors:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.UncertaintyParam;
                }

                return null;
            }
        }
        public TQUncertaintyParamCalibrationObject UncertaintyParamCalibration
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.UncertaintyParam;
                    case DataPageTypes.SensorCalibration:
                    case DataPageTypes.SensorCalibration_Calibration:
                        return TQSensorCalibrationsList.CopiedSensorCalibration.UncertaintyParam;
                }

                return null;
            }
        }

        public TQMeasurementPlotModel MeasurementPlotModel
        {
            get { return TQMeasurementsList.CopiedMeasurement?.MeasurementPlotModel; }
        }
        /// <summary>
        /// The calibration and deviation plot models come from the same three sources: the
        /// measurement's calibration setup for the Measurement type and its Calibration tab, the
        /// copied calibration setup, or the copied sensor calibration.
        /// </summary>
        public TQCalibrationPlotModel CalibrationPlotModel
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Calibration:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.CalibrationPlotModel;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.CalibrationPlotModel;
                    case DataPageTypes.SensorCalibration:
                    case DataPageTypes.SensorCalibration_Calibration:
                        return TQSensorCalibrationsList.CopiedSensorCalibration.CalibrationPlotModel;
                }

                return null;
            }
        }
        public TQDeviationPlotModel DeviationPlotModel
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Calibration:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.DeviationPlotModel;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.DeviationPlotModel;
                    case DataPageTypes.SensorCalibration:
                    case DataPageTypes.SensorCalibration_Calibration:
                        return TQSensorCalibrationsList.CopiedSensorCalibration.DeviationPlotModel;
                }

                return null;
            }
        }

        /// <summary>
        /// Calibration items resolve only for calibration setups, so sensor calibration pages get
        /// null here even though they have plot models.
        /// </summary>
        public TQCalibrationItemsList CalibrationItemsList
        {
            get
            {
                switch (_pagetype)
                {
                    case DataPageTypes.Measurement:
                    case DataPageTypes.Measurement_Calibration:
                        return TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.CalibrationItemsList;
                    case DataPageTypes.CalibrationSetup:
                    case DataPageTypes.CalibrationSetup_Calibration:
                        return TQCalibrationSetupsList.CopiedCalibrationSetup.CalibrationItemsList;
                }
                return null;
            }
        }

        /// <summary>
        /// Backed by ConfigSession, so a value set on one page is what every page reads.
        /// Notifications are raised only on this instance, for both this property and the combo
        /// selection that mirrors it.
        /// </summary>
        public TQCalibrationDisplayTypes CalibrationDisplayType
        {
            get { return ConfigSession.TQCalibrationDisplayType; }
            set
            {
                // An equal value changes nothing and raises no notification.
                if (ConfigSession.TQCalibrationDisplayType != value)
                {
                    ConfigSession.TQCalibrationDisplayType = value;
                    RaisePropertyChanged(() => CalibrationDisplayType);
                    RaisePropertyChanged(() => SelectedCalibrationDisplayType);
                }
            }
        }
        public Dictionary<TQCalibrationDisplayTypes, string> CalibrationDisplayTypesComboList
        {
            get { return TQCalibrationDisplayTypesList.Instance; }
        }
        /// <summary>
        /// Finds the entry whose key matches the stored display type, so the combo box is handed an
        /// item from its own list.
        /// </summary>
        public KeyValuePair<TQCalibrationDisplayTypes, string> SelectedCalibrationDisplayType
        {
            get
            {
                foreach (KeyValuePair<TQCalibrationDisplayTypes, string> item in CalibrationDisplayTypesComboList)
                {
                    if (item.Key == ConfigSession.TQCalibrationDisplayType)
                    {
                        return item;
                    }
                }

                // When the stored type has no entry in the list, a pair is built with text from
                // the display type converter, so the selection is never empty.
                var converter = new TQCalibrationDisplayTypeValueConverter();
                return new KeyValuePair<TQCalibrationDisplayTypes, string>(ConfigSession.TQCalibrationDisplayType, (string)converter.Convert(ConfigSession.TQCalibrationDisplayType, null, null, null));
            }
            set
            {
                // Routing through CalibrationDisplayType stores the key and raises both
                // notifications; the string half of the pair is ignored.
                if (ConfigSession.TQCalibrationDisplayType != value.Key)
                {
                    CalibrationDisplayType = value.Key;
                }
            }
        }
        #endregion

        #region Constructor
        public DatabasePagesViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion
    }
}
