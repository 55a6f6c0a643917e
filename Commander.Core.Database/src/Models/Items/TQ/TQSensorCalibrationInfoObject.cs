/*
 * Holds one sensor calibration record tied to a station and a sensor, and notifies listeners
 * through RaisePropertyChanged when its properties are set. Reading the injection mode depends on
 * the global ConfigSession, so the stored value is not always the one returned. The coefficient's
 * display text is built by the shared converter from the coefficient and the measurement mode.
 * Load fills this same instance from an XML file through the calibration loader.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Xml;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Linq.Expressions;
using Convert = Commander.Core.Database.Helper.TQ.Convert.TQConvertObject;

namespace Commander.Core.Database.Models.Items.TQ
{
    /// <summary>
    ///     TQ Sensor Calibration data
    /// </summary>
    public class TQSensorCalibrationInfoObject : DatabaseBaseObject
    {
        private Guid _id;
        private DateTime _creationtime;
        private TQMeasurementModes _tqmeasurementmode;
        private TQInjectionModes _injectionmode = TQInjectionModes.SlugInjection;
        /// <summary>
        /// Numeric fields start as NaN so that a value which was never set stays distinct from a
        /// real zero.
        /// </summary>
        private double _coefficient = double.NaN;
        private double _basevalue = double.NaN;
        private double _temperature = double.NaN;
        /// <summary>
        /// Created up front so that StationID, Location, Water, Site and SensorLabel can read
        /// through on a new instance.
        /// </summary>
        private DatabaseStationInfoObject _stationinfo = new DatabaseStationInfoObject();
        private TQSensorInfoObject _sensorinfo = new TQSensorInfoObject();
        /// <summary>
        /// This is the shared converter instance, and it is used only by CoefficientString.
        /// </summary>
        private readonly Convert Convert = Convert.Instance;

        /// <summary>
        ///     ID
        /// </summary>
        public Guid ID
        {
            // The ID, CreationTime and TQMeasurementMode setters raise a change even when the new
            // value equals the old one.
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        /// <summary>
        ///     Creation time
        /// </summary>
        public DateTime CreationTime
        {
            get => _creationtime;
            set
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        /// <summary>
        ///     TQ measurement mode
        /// </summary>
        public TQMeasurementModes TQMeasurementMode
        {
            get => _tqmeasurementmode;
            set
            {
                _tqmeasurementmode = value;
                RaisePropertyChanged(() => TQMeasurementMode);
            }
        }

        /// <summary>
        ///     TQ Injection mode
        /// </summary>
        public TQInjectionModes InjectionMode
        {
            // The stored mode is returned only when ModuleTracerConstantRate is true. Otherwise
            // ConfigSession's InjectionMode wins, so a value set here is kept but not seen until
            // that flag turns on.
            get { return !ConfigSession.Instance.ModuleTracerConstantRate ? ConfigSession.Instance.InjectionMode : _injectionmode; }
            set
            {
                // A change is raised only when the stored field actually differs. The getter may
                // already be showing the config value.
                if (_injectionmode != value)
                {
                    _injectionmode = value;
                    RaisePropertyChanged(() => InjectionMode);
                }
            }
        }

        /// <summary>
        ///     TQ Sensor coefficient
        /// </summary>
        public double Coefficient
        {
            get => _coefficient;
            set
            {
                // The values are compared through ValueHelper.DoubleEqual rather than plain !=,
                // unlike BaseValue and Temperature.
                if (!ValueHelper.DoubleEqual(_coefficient, value))
                {
                    _coefficient = value;
                    RaisePropertyChanged(() => Coefficient);
                }
            }
        }

        /// <summary>
        ///     TQ Sensor coefficient string format
        /// </summary>
        public string CoefficientString => Convert.CoefficientString(this._coefficient, this._tqmeasurementmode);

        /// <summary>
        ///     TQ Sensor zero flow value
        /// </summary>
        public double BaseValue
        {
            get => _basevalue;
            set
            {
                // With plain != a NaN never equals itself, so setting NaN over NaN still raises a
                // change each time.
                if (_basevalue != value)
                {
                    _basevalue = value;
                    RaisePropertyChanged(() => BaseValue);
                }
            }
        }

        /// <summary>
        ///     TQ Temperature
        /// </summary>
        public double Temperature
        {
            get => _temperature;
            set
            {
                // This follows the same rule as BaseValue, so assigning NaN while the field is
                // already NaN still raises a change.
                if (_temperature != value)
                {
                    _temperature = value;
                    RaisePropertyChanged(() => Temperature);
                }
            }
        }

        /// <summary>
        ///     Station data
        /// </summary>
        public DatabaseStationInfoObject StationInfo
        {
            get => _stationinfo;
            set
            {
                // A change is raised only for StationInfo itself. The pass-through properties such
                // as StationID read the new object on their next access.
                _stationinfo = value;
                RaisePropertyChanged(() => StationInfo);
            }
        }

        /// <summary>
        ///     Station ID
        /// </summary>
        public string StationID => StationInfo.StationID;

        /// <summary>
        ///     Location
        /// </summary>
        public string Location => StationInfo.Location;

        /// <summary>
        ///     Water body
        /// </summary>
        public string Water => StationInfo.Water;

        /// <summary>
        ///     Site text
        /// </summary>
        public string Site => StationInfo.Site;

        /// <summary>
        ///     Sensor data
        /// </summary>
        public TQSensorInfoObject SensorInfo
        {
            get => _sensorinfo;
            set
            {
                _sensorinfo = value;
                RaisePropertyChanged(() => SensorInfo);
            }
        }

        /// <summary>
        ///     Sensor label
        /// </summary>
        public string SensorLabel => SensorInfo.Label;

        /// <summary>
        ///     Ctor
        /// </summary>
        public TQSensorCalibrationInfoObject() : base()
        {
            // Tags the record kind for the DatabaseBaseObject base class after the base
            // constructor has run.
            DataType = Base.Helpers.Database.DataTypes.TQSensorCalibration;
        }

        /// <summary>
        ///     Load dialog set from an external file
        /// </summary>
        public int Load(string filename)
        {
            // Passes this instance to the loader, which fills its properties. The loader's int
            // result is returned unchanged.
            return XmlTQSensorCalibrationLoad.LoadSensorCalibrationInfoXmlFile(filename, this);
        }
    }
}
