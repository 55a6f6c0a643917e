/*
 * Drives the synchronize screen for tracer data by exposing the four TQ list objects held by the
 * shared SynchronizeObject.Instance. Filters on both DataList and SynchronizeObject are cleared
 * when the view model initializes and again when the view disappears. SetDataType turns a string
 * into a DataTypes value, switches the session's data type, clears both selections and refreshes
 * every binding. DoUpdate, after a successful operation with result 0, selects the affected item
 * in the list matching its data type and refreshes that list, then always hands over to the base
 * implementation.
 */
using System.Threading.Tasks;

using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.ViewModels;

using MvvmCross.Navigation;

using Commander.Core.Base.Helpers.Database;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// Synchronize ViewModel
    /// </summary>
    public class TracerSynchronizeViewModel : DatabaseSynchronizeViewModel
    {
        #region Properties

        /// <summary>
        /// Measurements
        /// </summary>
        public TQMeasurementsListObject SynchronizeTQMeasurementsList => SynchronizeObject.Instance.TQMeasurementsList;

        /// <summary>
        /// Calibrations
        /// </summary>
        public TQCalibrationSetupsListObject SynchronizeTQCalibrationSetupsList => SynchronizeObject.Instance.TQCalibrationSetupsList;

        /// <summary>
        /// Calibrations
        /// </summary>
        public TQSensorCalibrationsListObject SynchronizeTQSensorCalibrationsList => SynchronizeObject.Instance.TQSensorCalibrationsList;

        /// <summary>
        /// Sensors
        /// </summary>
        public TQSensorsListObject SynchronizeTQSensorsList => SynchronizeObject.Instance.TQSensorsList;

        // Exportfile
        private string _zipfile = "";
        /// <summary>
        /// Zip file
        /// </summary>
        public string ZipFile
        {
            // A plain field-backed property with no change notification, so a bound view does not
            // see later assignments on its own.
            get => _zipfile;
            set => _zipfile = value;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Synchronize ViewModel
        /// </summary>
        /// <param name="navigationservice">Navigation service</param>
        public TracerSynchronizeViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initialize
        /// </summary>
        /// <returns>Task</returns>
        public override async Task Initialize()
        {
            // Initialize
            await base.Initialize();

            // Reset filter
            DataList.FilterAll = "";
            // Both filters are cleared so the local list and the synchronize list start unfiltered
            // together.
            SynchronizeObject.FilterAll = "";
        }
        #endregion

        #region Synchronize Base
        /// <summary>
        /// View disappeared
        /// </summary>
        public override void ViewDisappeared()
        {
            // Reset filter
            DataList.FilterAll = "";
            // Filters are cleared again on leaving, so the next visit does not inherit a filter
            // typed earlier.
            SynchronizeObject.FilterAll = "";
            // Base
            base.ViewDisappeared();
        }

        /// <summary>
        /// Set data type
        /// </summary>
        /// <param name="param">Type raw value</param>
        public override void SetDataType(string param)
        {
            // The empty catch swallows every failure in this block: a null or unknown name makes
            // Enum.Parse throw, which leaves the data type and selections unchanged with no
            // message.
            try
            {
                // Enum.Parse is case-sensitive here and also accepts a numeric string, so
                // "TQSensor" and the matching number both map to DataTypes.TQSensor.
                DataTypes type = (DataTypes)System.Enum.Parse(typeof(DataTypes), param);
                // The session-wide data type is set first, so the refresh below reads the lists
                // for the new type.
                ConfigSession.DataType = type;
                SelectedDataItems.Clear();
                // Both selections are emptied so no items picked under the old type stay selected
                // under the new one.
                SynchronizeObject.SelectedItems.Clear();
                this.RaiseAllPropertiesChanged();
                // Both this view model and the shared synchronize object raise all properties,
                // since each exposes lists that depend on the data type.
                SynchronizeObject.RaiseAllPropertiesChanged();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Do update
        /// </summary>
        /// <param name="datatype">Data type</param>
        /// <param name="data">Data object</param>
        /// <param name="result">Return code</param>
        public override void DoUpdate(DataTypes datatype, DatabaseBaseObject data, int result)
        {
            // Has result?
            if (result == 0)
            {
                // Setup
                switch (datatype)
                {
                    // Type: Measurement
                    case DataTypes.TQMeasurement:
                        // Cast
                        TQMeasurementObject measurement = data as TQMeasurementObject;
                        // Has measurement?
                        if (measurement != null)
                        {
                            // Set selection
                            SynchronizeTQMeasurementsList.SelectedID = measurement.ID;
                        }
                        // Update
                        SynchronizeTQMeasurementsList.UpdateProperties();
                        // data is cast with as, so a null or differently typed object skips the
                        // selection but the list is still refreshed.
                        break;

                    // Type: Calibration
                    case DataTypes.TQCalibrationSetup:
                        // Has object?
                        if (data != null)
                        {
                            // Cast
                            TQCalibrationSetupObject calibration = data as TQCalibrationSetupObject;
                            // Has object?
                            if (calibration != null)
                            {
                                // Set selection
                                SynchronizeTQCalibrationSetupsList.SelectedID = calibration.ID;
                            }
                        }
                        // Update
                        SynchronizeTQCalibrationSetupsList.UpdateProperties();
                        // Same handling for calibration setups: the selection is set by ID only
                        // when data is a TQCalibrationSetupObject, and the list is refreshed in
                        // every case.
                        break;

                    // Type: Sensor calibration
                    case DataTypes.TQSensorCalibration:
                        // Cast
                        TQSensorCalibrationObject sensorcalibration = data as TQSensorCalibrationObject;
                        // Has sensorcalibration?
                        if (sensorcalibration != null)
                        {
                            // Set selection
                            SynchronizeTQSensorCalibrationsList.SelectedID = sensorcalibration.ID;
                        }
                        // Update
                        SynchronizeTQSensorCalibrationsList.UpdateProperties();
                        // Sensor calibrations are selected by their ID, following the same
                        // pattern.
                        break;

                    // Type: Sensor
                    case DataTypes.TQSensor:
                        // Cast
                        TQSensorObject sensor = data as TQSensorObject;
                        // Has sensor?
                        if (sensor != null)
                        {
                            // Set selection
                            SynchronizeTQSensorsList.SelectedID = sensor.SensorID;
                        }
                        // Update
                        SynchronizeTQSensorsList.UpdateProperties();
                        // Unlike the other types, sensors are selected by SensorID rather than ID;
                        // for any result other than 0 no list is touched before the base call.
                        break;
                }
            }
            // Base
            base.DoUpdate(datatype, data, result);
        }
        #endregion

    }
}
