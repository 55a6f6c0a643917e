using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Models.Items.Database;
using System;

namespace Commander.Core.Database.Models.Items.Profiler
{
    /// <summary>
    /// Summary of a profiler profile file: ID, creation time, station and whether it is an old
    /// Q-profile. The full profile is loaded into a ProfilerProfileObject only when opened.
    /// </summary>
    public class ProfilerProfileInfoObject : DatabaseBaseObject
    {
        #region private members
        private Guid _id;
        private DateTime _creationtime;
        private bool _qprofile;
        private DatabaseStationInfoObject _stationinfo = new DatabaseStationInfoObject();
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
        /// <summary>
        /// True for a file in the old Q-profile format, which has no station block.
        /// </summary>
        public bool QProfile
        {
            get { return _qprofile; }
            set
            {
                _qprofile = value;
                RaisePropertyChanged(() => QProfile);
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
        #endregion

        public ProfilerProfileInfoObject() : base()
        {
            DataType = DataTypes.ProfilerProfile;
        }
    }
}
