/*
 * Holds the header data of one profiler measurement as a bindable item: its identity, creation
 * time, picture path, three mean values and the station it belongs to. Most setters store the
 * value and raise a change notification; OldFormat only stores it. The Picture getter turns a
 * relative file name into a full path under the station's picture folder. StationListActive fires
 * its own event after a real change, so listeners can react to the switch. The constructor tags
 * the instance as a profiler measurement through the inherited DataType.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using System;
using System.IO;

namespace Commander.Core.Database.Models.Items.Profiler
{
    public class ProfilerMeasurementInfoObject : DatabaseBaseObject 
    {
        #region private members
        private Guid _id;
        public bool _oldformat;
        private DateTime _creationtime;
        private string _picture = string.Empty;
        /// <summary>
        /// The three means start as NaN rather than zero, so an unset mean reads as NaN and not as
        /// a measured 0.
        /// </summary>
        private double _dischargemean = double.NaN;
        private double _waterlevelmean = double.NaN;
        private double _profilelevelmean = double.NaN;
        /// <summary>
        /// Starts as a new, empty station object, so StationInfo is not null until a caller assigns
        /// one.
        /// </summary>
        private DatabaseStationInfoObject _stationinfo = new DatabaseStationInfoObject();
        private bool _stationlistactive = true;
        #endregion

        #region properties
        public Guid ID 
        { 
            get { return _id; } 
            set 
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            } 
        }
        public DateTime CreationTime
        { 
            get { return _creationtime; } 
            set 
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            } 
        }
        public bool OldFormat
        {
            get { return _oldformat; }
            set { _oldformat = value; }
        }
        public string PictureBase
        {
            get { return _picture; }
        }
        public string Picture
        {
            get 
            {
                // Only a non-empty, relative name is resolved. The combined path is written back
                // into _picture without a notification. After the first read the field already
                // holds the rooted path, so later reads skip this branch and PictureBase also
                // returns the full path. Example: a stored "a.jpg" becomes the station's picture
                // folder plus "a.jpg" on the first get.
                if (!string.IsNullOrEmpty(_picture) && !Path.IsPathRooted(_picture))
                {
                    _picture = Path.Combine(MelvatoDataHelpers.PictureFolder(MelvatoDataHelpers.Station(StationInfo)), _picture);
                }
                return _picture;
            }
            set
            {
                // The notification fires only when the new string differs from the stored one.
                if (_picture != value)
                {
                    _picture = value;
                    RaisePropertyChanged(() => Picture);
                }
            }
        }
        public double DischargeMean 
        { 
            get { return _dischargemean; } 
            set 
            {
                _dischargemean = value;
                RaisePropertyChanged(() => DischargeMean);
            } 
        }
        public double WaterLevelMean
        { 
            get { return _waterlevelmean; } 
            set 
            {
                _waterlevelmean = value;
                RaisePropertyChanged(() => WaterLevelMean);
            } 
        }
        public double ProfileLevelMean 
        { 
            get { return _profilelevelmean; } 
            set 
            {
                _profilelevelmean = value;
                RaisePropertyChanged(() => ProfileLevelMean);
            } 
        }
        public DatabaseStationInfoObject StationInfo
        {
            get { return _stationinfo; }
            set
            {
                _stationinfo = value;
                RaisePropertyChanged(() => StationInfo);
            }
        }
        public bool StationListActive
        {
            get { return _stationlistactive; }
            set
            {
                // The property notification and then OnStationListActiveChanging fire only when
                // the value actually flips; setting the same value twice raises nothing.
                if (_stationlistactive != value)
                {
                    _stationlistactive = value;
                    RaisePropertyChanged(() => StationListActive);

                    OnStationListActiveChanging?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public ConfigObject Config
        {
            // Returns the shared ConfigObject instance rather than a per-item copy.
            get { return ConfigObject.Instance; }
        }
        #endregion

        public delegate void StationListActiveChangingEvent(object sender, EventArgs e);

        public ProfilerMeasurementInfoObject() : base()
        {
            DataType = DataTypes.ProfilerMeasurement;
        }
        #region events
        public event StationListActiveChangingEvent OnStationListActiveChanging;
        #endregion
    }
}
