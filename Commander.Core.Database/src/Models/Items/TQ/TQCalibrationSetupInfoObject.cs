/*
 * Holds one TQ calibration setup record: its ID, creation time, measurement, fluorescence and
 * injection modes, station, sensor labels and IDs, and per-sensor calibration entries kept in key
 * order. Most setters store the value and raise a property-changed notification. Load passes the
 * object to an XML loader that fills it in. Station fields and first-sensor values are computed
 * again on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Database.Models.Items.Database;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQCalibrationSetupInfoObject : DatabaseBaseObject
    {
        private Guid _id;
        private DateTime _creationtime;
        private TQMeasurementModes _tqmeasurementmode;
        private TQFluorescenceModes _fluorescencemode;
        /// <summary>
        /// This stored value is only returned while ConfigSession.ModuleTracerConstantRate is true.
        /// </summary>
        private TQInjectionModes _injectionmode = TQInjectionModes.SlugInjection;
        private DatabaseStationInfoObject _stationinfo = new DatabaseStationInfoObject();
        private string _sensorlabels = "";
        private List<string> _sensorids = new List<string>();
        /// <summary>
        /// The default string comparer keeps Values in key order, so with keys "A" and "B" the
        /// entry for "A" comes first.
        /// </summary>
        private readonly SortedDictionary<string, TQSensorCalibrationInfoObject> _sensorcalibrationinfoslist = new SortedDictionary<string, TQSensorCalibrationInfoObject>();

        public TQCalibrationSetupInfoObject()
        {
            // Tags the record so the base type can tell which kind of data it holds.
            DataType = DataTypes.TQCalibrationSetup;
        }

        public Guid ID
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        public DateTime CreationTime
        {
            get => _creationtime;
            set
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        public TQMeasurementModes TQMeasurementMode
        {
            get => _tqmeasurementmode;
            set
            {
                _tqmeasurementmode = value;
                RaisePropertyChanged(() => TQMeasurementMode);
            }
        }

        public TQFluorescenceModes FluorescenceMode
        {
            get => _fluorescencemode;
            set
            {
                _fluorescencemode = value;
                RaisePropertyChanged(() => FluorescenceMode);
            }
        }

        public TQInjectionModes InjectionMode
        {
            // The session setting wins unless constant-rate tracer mode is on, so a value set here
            // may not show up when the property is read.
            get => ConfigSession.ModuleTracerConstantRate ? _injectionmode : ConfigSession.InjectionMode;
            set
            {
                // This compares against the stored field, not the getter's result, and skips the
                // notification when nothing changed.
                if (_injectionmode == value) return;
                _injectionmode = value;
                RaisePropertyChanged(() => InjectionMode);
            }
        }

        public DatabaseStationInfoObject StationInfo
        {
            get => _stationinfo;
            set
            {
                _stationinfo = value;
                RaisePropertyChanged(() => StationInfo);
            }
        }

        /// <summary>
        /// These read straight from StationInfo, so a null StationInfo makes them throw.
        /// </summary>
        public string StationID => StationInfo.StationID;
        public string Location => StationInfo.Location;
        public string Water => StationInfo.Water;
        public string Site => StationInfo.Site;

        public string SensorLabels
        {
            get => _sensorlabels;
            set
            {
                _sensorlabels = value;
                RaisePropertyChanged(() => SensorLabels);
            }
        }

        public List<string> SensorIDs
        {
            get => _sensorids;
            set
            {
                _sensorids = value;
                RaisePropertyChanged(() => SensorIDs);
            }
        }

        /// <summary>
        /// Returns the live dictionary, so entries added through it become part of this setup.
        /// </summary>
        public SortedDictionary<string, TQSensorCalibrationInfoObject> SensorCalibrationInfosList =>
            _sensorcalibrationinfoslist;

        /// <summary>
        /// Builds a new snapshot on every read, so changes to the returned collection do not reach
        /// the dictionary.
        /// </summary>
        public ObservableCollection<TQSensorCalibrationInfoObject> SensorCalibrationInfos =>
            new ObservableCollection<TQSensorCalibrationInfoObject>(_sensorcalibrationinfoslist.Values);

        /// <summary>
        /// Uses the entry with the lowest key and gives NaN when there are none.
        /// </summary>
        public double Coefficient => SensorCalibrationInfos.Count > 0 ? SensorCalibrationInfos[0].Coefficient : double.NaN;
        public double BaseValue => SensorCalibrationInfos.Count > 0 ? SensorCalibrationInfos[0].BaseValue : double.NaN;
        public double Temperature => SensorCalibrationInfos.Count > 0 ? SensorCalibrationInfos[0].Temperature : double.NaN;

        public ConfigSession ConfigSession => ConfigSession.Instance;

        public int Load(string filename)
        {
            // The loader fills this instance, and its int result is returned unchanged.
            return XmlTQCalibrationSetupLoad.LoadCalibrationSetupInfoXmlFile(filename, this);
        }
    }

}
