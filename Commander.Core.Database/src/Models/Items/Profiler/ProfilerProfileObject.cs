using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Helper.Profiler.Profile.Xml;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Plots.Profiler;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Xml;
using Commander.Core.Profile.Models;
using System;
using System.Xml.Linq;

namespace Commander.Core.Database.Models.Items.Profiler
{
    /// <summary>
    /// A profiler profile of the database: the cross-section (ProfileModel) of a station together
    /// with the section positions at which a profiler measurement takes its velocities.
    /// </summary>
    public class ProfilerProfileObject : DatabaseBaseObject
    {
        #region public definitions
        private Guid _id;
        public Guid ID
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        private DateTime _creationtime;
        public DateTime CreationTime
        {
            get { return _creationtime; }
            set
            {
                _creationtime = value;
                Modified = true;
                RaisePropertyChanged(() => CreationTime);
            }
        }

        private string _version = "3.0";
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// True for a profile read from an old Q-profile file (no station block). Saving writes the
        /// current format and clears it.
        /// </summary>
        private bool _qprofile;
        public bool QProfile
        {
            get { return _qprofile; }
            set { _qprofile = value; }
        }

        private DatabaseStationObject _station;
        public DatabaseStationObject Station
        {
            get
            {
                if (_station == null) _station = new DatabaseStationObject();
                return _station;
            }
            set
            {
                _station = value;
                Modified = true;
                RaisePropertyChanged(() => Station);
            }
        }

        private readonly ProfileModel _profile;
        public ProfileModel Profile => _profile;

        /// <summary>
        /// Created once in the constructor; CopyFrom and Clear reuse the same instance.
        /// </summary>
        private readonly ProfilerPassagesListObject _passageslist;
        public ProfilerPassagesListObject PassagesList => _passageslist;

        /// <summary>
        /// The sections of the selected passage, or null when no passage is selected.
        /// </summary>
        public ProfilerSectionsListObject SectionsList
        {
            get
            {
                if (PassagesList.SelectedItem != null) return PassagesList.SelectedItem.SectionsList;
                else return null;
            }
        }

        private readonly ProfilerSectionsPlotModel _plotmodelsections;
        public ProfilerSectionsPlotModel PlotModelSections => _plotmodelsections;

        /// <summary>
        /// A profile is valid once its cross-section has items to calculate and draw.
        /// </summary>
        public bool Valid => Profile.ItemType != ProfileItemTypes.None;

        /// <summary>
        /// Reports true when this object, its Station or its cross-section is modified. Setting it
        /// to false clears the own flag and the cross-section's flag.
        /// </summary>
        public bool Modified
        {
            get
            {
                if (_modified) return true;
                if (Station.Modified) return true;
                if (Profile.Modified) return true;
                return false;
            }
            set
            {
                if (!value) Profile.Modified = false;
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        private bool _loading;
        public bool Loading
        {
            get => _loading;
            set => _loading = value;
        }
        #endregion

        #region private definitions
        private bool _modified;
        #endregion

        #region construction
        public ProfilerProfileObject()
        {
            // ID stays empty until the profile is added to the database or loaded from a file.
            DataType = DataTypes.ProfilerProfile;
            _creationtime = DateTime.Now;
            _profile = new ProfileModel();
            _passageslist = new ProfilerPassagesListObject(this);
            _passageslist.AddItem(this);
            _plotmodelsections = new ProfilerSectionsPlotModel(this);
            _modified = false;
        }

        public void Clear()
        {
            _id = Guid.Empty;
            _creationtime = DateTime.Now;
            _version = "3.0";
            _qprofile = false;
            FileName = string.Empty;
            _station?.Clear();
            Profile.Clear();
            _passageslist.Clear();
            // After Clear there is always exactly one passage, owned by this profile.
            _passageslist.AddItem(this);
            _plotmodelsections.Clear();
            Modified = false;
        }

        /// <summary>
        /// Writes the profile file; 0 on success, else the error of XmlProfilerProfileSave.
        /// </summary>
        public int Save()
        {
            return XmlProfilerProfileSave.SaveProfileXmlFile(this);
        }
        #endregion

        #region copy method
        /// <summary>
        /// Copies the reference into this profile. The cross-section is copied through its XML
        /// form, so nothing is shared with the reference. With update the calculations, values and
        /// plots are refreshed afterwards; without it the caller does that.
        /// </summary>
        public void CopyFrom(ProfilerProfileObject reference, bool update)
        {
            if (reference != null)
            {
                Loading = true;
                _id = reference.ID;
                _version = reference.Version;
                _creationtime = reference.CreationTime;
                _qprofile = reference.QProfile;
                FileName = reference.FileName;
                Station.CopyFromWithStationFolder(reference.Station);

                XElement xprofile = new XElement("Profile");
                XmlProfileSave.SaveProfileXml(xprofile, reference.Profile);
                bool profileloading = Profile.Loading;
                Profile.Loading = true;
                XmlProfileOpen.OpenProfileXml(xprofile, Profile);
                Profile.Loading = profileloading;
                Profile.FileName = reference.Profile.FileName;

                _passageslist.CopyFrom(reference.PassagesList, this);
                Loading = false;
                if (update) UpdateCalculations(true);
                Modified = false;
            }
        }
        #endregion

        #region view methods
        /// <summary>
        /// Recalculates the cross-section and the sections of every passage. A bool argument
        /// decides whether the plots are fully rebuilt (true) or only their current section is
        /// refreshed (false); null or any other value counts as a full rebuild. While Loading is
        /// set, nothing runs.
        /// </summary>
        public void UpdateCalculations(object args = null)
        {
            if (!_loading)
            {
                bool update = true;
                if (args is bool)
                {
                    update = (bool)args;
                }
                Profile.UpdateCalculations();
                foreach (ProfilerPassageObject passage in PassagesList.PassageItems)
                {
                    passage.UpdateDischargeCalculations();
                }
                UpdateValues();
                UpdatePlots(update);
            }
        }

        /// <summary>
        /// A false argument skips the refresh; null or any non-bool value refreshes the values and
        /// fully rebuilds the plots. Nothing is recalculated.
        /// </summary>
        public void UpdateViews(object args)
        {
            if (!_loading)
            {
                bool profile = true;
                if (args is bool)
                {
                    profile = (bool)args;
                }
                if (profile)
                {
                    UpdateValues();
                    UpdatePlots(true);
                }
            }
        }

        public void UpdateValues()
        {
            if (!_loading)
            {
                RaiseAllPropertiesChanged();
                PassagesList.UpdateValues();
            }
        }

        public void UpdatePlots(bool reset)
        {
            if (!_loading)
            {
                if (PlotModelSections != null)
                {
                    if (reset) PlotModelSections.UpdatePlot();
                    else PlotModelSections.UpdateSection();
                }
                Profile.UpdatePlots(reset);
            }
        }
        #endregion
    }
}
