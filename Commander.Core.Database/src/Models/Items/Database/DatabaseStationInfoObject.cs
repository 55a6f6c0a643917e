/*
 * Holds a station's descriptive fields as bindable properties that raise change notifications.
 * Changing StationID or Location also rewrites the stored Folder value through
 * DatabaseStationHelper, which receives both the old and the new value. Water and Site are stored
 * as given. Reading Picture turns a relative stored path into an absolute one under the station's
 * picture folder and writes the result back into the field.
 */
namespace Commander.Core.Database.Models.Items.Database {
    using Commander.Core.Database.Helper.Database.Station;
    using Commander.Core.Database.Helper.MelvatoData;
    using MvvmCross.ViewModels;
    using System;
    using System.IO;

    public class DatabaseStationInfoObject : MvxNotifyPropertyChanged {

        #region Properties

        #region StationID

        private string _stationid = String.Empty;

        public string StationID {
            get {
                return _stationid;
            }
            set {
                // Folder is updated before _stationid is overwritten, so the helper receives the
                // previous ID alongside the new one. No notification for Folder is raised here.
                _folder = DatabaseStationHelper.UpdateFolderStationID(_folder, _stationid, value);
                _stationid = value;
                RaisePropertyChanged(() => StationID);
            }
        }

        #endregion StationID

        #region Location

        private string _location = String.Empty;

        public string Location {
            get {
                return _location;
            }
            set {
                // As with StationID, the old location must still be in the field when the helper
                // runs.
                _folder = DatabaseStationHelper.UpdateFolderLocation(_folder, _location, value);
                _location = value;
                RaisePropertyChanged(() => Location);
            }
        }

        #endregion Location

        #region Water

        private string _water = String.Empty;

        public string Water {
            get {
                return _water;
            }
            set {
                _water = value;
                RaisePropertyChanged(() => Water);
            }
        }

        #endregion Water

        #region Site

        private string _site = String.Empty;

        public string Site {
            get {
                return _site;
            }
            set {
                _site = value;
                RaisePropertyChanged(() => Site);
            }
        }

        #endregion Site

        #region Folder

        private string _folder = String.Empty;

        public string Folder {
            get {
                return _folder;
            }
            set {
                _folder = value;
                RaisePropertyChanged(() => Folder);
            }
        }

        #endregion Folder

        #region Picture

        private string _picture = String.Empty;

        /// <summary>
        /// Returns the raw field, which is relative only until Picture has been read once, because
        /// that getter replaces the field with the rooted path.
        /// </summary>
        public string PictureBase {
            get {
                return _picture;
            }
        }

        public string Picture {
            get {
                //Make Absolute
                if (!string.IsNullOrEmpty(_picture) && !Path.IsPathRooted(_picture)) {
                    // The absolute path is stored back into the field without a change
                    // notification, so later reads skip the combine step.
                    _picture = Path.Combine(MelvatoDataHelpers.PictureFolder(MelvatoDataHelpers.Station(this)), _picture);
                }
                return _picture;
            }
            set {
                // Notifies only on an actual change, unlike the other setters in this class.
                if (_picture != value) {
                    _picture = value;
                    RaisePropertyChanged(() => Picture);
                }
            }
        }

        #endregion Picture

        #endregion Properties

        #region Constructors

        public DatabaseStationInfoObject() { }

        #endregion Constructors
    }
}
