/*
 * Builds the observable list of sensor measurement headers shown to the user, together with the
 * currently selected entry. AddHeader takes one '|' separated header response and uses
 * TQProtocolHelpers to pull out time, id, station, sensor type and fluorescence type. When the
 * station id is known to DatabaseListModel's station list, it also fills in location, water and
 * site, then appends the new item. SensorTypeInfo latches to true once any header carries a sensor
 * type other than None. Lookups by measurement id are linear scans over the same collection.
 */
using System.Collections.ObjectModel;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Protocol.Models.TQ;
using MvvmCross.ViewModels;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQSensorMeasurementsListObject : MvxNotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Readonly and exposed as the same instance, so bindings stay attached; Clear and AddRange
        /// change it in place instead of replacing it.
        /// </summary>
        private readonly ObservableCollection<TQSensorMeasurementObject> _sensormeasurements = new ObservableCollection<TQSensorMeasurementObject>();

        private TQSensorMeasurementObject _selectedsensormeasurement;

        /// <summary>
        /// Latched flag: set in AddHeader, never reset by Clear or anything else in this class.
        /// </summary>
        private bool _sensortypeinfo;

        #endregion Fields

        #region Properties

        public ObservableCollection<TQSensorMeasurementObject> SensorMeasurements => _sensormeasurements;

        public TQSensorMeasurementObject SelectedSensorMeasurement
        {
            get => _selectedsensormeasurement;
            set
            {
                if (_selectedsensormeasurement != value)
                {
                    _selectedsensormeasurement = value;
                    RaisePropertyChanged(() => SelectedSensorMeasurement);
                }
            }
        }

        /// <summary>
        /// No change notification is raised when the flag turns true, so bound views see it only
        /// when they re-read the property.
        /// </summary>
        public bool SensorTypeInfo => _sensortypeinfo;

        #endregion Properties

        #region Methods

        public void AddHeader(string header)
        {
            string[] commaSeparatedSaple = header.Split('|');
            // Anything with fewer than five fields, or whose first field has no "h", is ignored
            // without error or feedback.
            if (commaSeparatedSaple.Length >= 5 && commaSeparatedSaple[0].Contains("h"))
            {
                System.DateTime starttime = TQProtocolHelpers.TimeStampOfResponse(commaSeparatedSaple, TQProtocolStringTypes.Header);
                uint sensormeasurementid = TQProtocolHelpers.SensorMeasurementIDOfResponse(commaSeparatedSaple);
                string stationid = TQProtocolHelpers.StationIDOfResponse(commaSeparatedSaple, TQProtocolStringTypes.Header);
                string stationlocation = "";
                string stationwater = "";
                string stationsite = "";
                TQMeasurementModes sensortype = TQProtocolHelpers.SensorTypeOfResponse(commaSeparatedSaple);
                // The sensor type just parsed is passed in as context for reading the fluorescence
                // type.
                TQFluorescenceModes fluorescencetype = TQProtocolHelpers.FluorescenceTypeOfResponse(commaSeparatedSaple, sensortype);

                if (sensortype != TQMeasurementModes.None) _sensortypeinfo = true;

                // For an unknown station id, location, water and site stay empty strings while the
                // id itself is still stored.
                if (DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(stationid))
                {
                    stationlocation = DatabaseListModel.Instance.StationsList.StationObjects[stationid].Location;
                    stationwater = DatabaseListModel.Instance.StationsList.StationObjects[stationid].Water;
                    stationsite = DatabaseListModel.Instance.StationsList.StationObjects[stationid].Site;
                }

                TQSensorMeasurementObject newsensormeasurement = new TQSensorMeasurementObject
                {
                    StartTime = starttime,
                    SensorMeasurementID = sensormeasurementid,
                    SensorType = sensortype,
                    FluorescenceType = fluorescencetype,
                    StationID = stationid,
                    StationLocation = stationlocation,
                    StationWater = stationwater,
                    StationSite = stationsite,
                };
                // No duplicate check: a header with an id already present is added again, and
                // SensorMeasurementOfId then returns the earlier one.
                _sensormeasurements.Add(newsensormeasurement);
            }
        }

        /// <summary>
        /// Only the items are removed; SelectedSensorMeasurement and SensorTypeInfo keep their
        /// values.
        /// </summary>
        public void Clear()
        {
            _sensormeasurements.Clear();
        }

        /// <summary>
        /// Items are added one at a time, so each raises its own collection change event; ids are
        /// not checked for duplicates.
        /// </summary>
        public void AddRange(ObservableCollection<TQSensorMeasurementObject> sensormeasurements)
        {
            foreach (TQSensorMeasurementObject newsensormeasurement in sensormeasurements)
            {
                _sensormeasurements.Add(newsensormeasurement);
            }
        }

        /// <summary>
        /// Linear scan that returns the first item with a matching id, or null when none matches.
        /// </summary>
        public TQSensorMeasurementObject SensorMeasurementOfId(uint sensormeasurementid)
        {
            foreach (TQSensorMeasurementObject sensormeasurements in _sensormeasurements)
            {
                if (sensormeasurements.SensorMeasurementID.Equals(sensormeasurementid))
                {
                    return sensormeasurements;
                }
            }
            return null;
        }

        public bool ContainsSensorMeasurementId(uint sensormeasurementid)
        {
            return SensorMeasurementOfId(sensormeasurementid) != null;
        }

        #endregion Methods
    }
}
