/*
 * Models one measuring station: its identity, location, water, site, folder, comment, coordinates
 * and picture, plus per-station dictionaries of TQ and profiler measurement, calibration and
 * profile info objects taken from the shared list model singleton. Load and Save pass the whole
 * object to XML helpers. Property setters clean their input, keep the folder name in step with the
 * station ID and location, raise the modified flag and send change notifications to bound views,
 * while ErrorMsg checks the fields against the shared stations list. The dictionaries start null
 * and are filled lazily by UpdateLists or shared by CopyFrom; the Update and Delete methods keep
 * them in sync and redraw the rating-curve plot. Each sort property group works as a single active
 * key that the collection getters apply on every read.
 */
namespace Commander.Core.Database.Models.Items.Database
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using MvvmCross;
    using MvvmCross.Commands;

    using Melvato.Core.Common.Helpers.File;
    using Melvato.Core.Common.Helpers.Mediators;
    using Melvato.Core.Common.Helpers.Sort;
    using Melvato.Core.Common.Services;

    using Commander.Core.Base.Helpers.Database;
    using Commander.Core.Base.Helpers.Image;
    using Commander.Core.Base.Helpers.Mediators;
    using Commander.Core.Base.Model.Config;

    using Commander.Core.Lng;

    using Commander.Core.Database.Models.Plots.Database;

    using Commander.Core.Database.Helper.Profiler.Measurement.Xml;
    using Commander.Core.Database.Helper.TQ.Measurement.Xml;

    using Commander.Core.Database.Helper.Database.Station;
    using Commander.Core.Database.Helper.Database.Station.Xml;
    using Commander.Core.Database.Helper.Database.Station.Constants;
    using Commander.Core.Database.Helper.Picture;
    using Commander.Core.Database.Helper.MelvatoData;

    using Commander.Core.Database.Models.Items.Profiler;
    using Commander.Core.Database.Models.Items.TQ;

    using Commander.Core.Protocol.Models.TQ;

    /// <summary>
    ///     The class DatabaseStationObject.
    /// </summary>
    public class DatabaseStationObject : DatabaseBaseObject
    {
        #region Variables

        /// <summary>
        ///     The version.
        /// </summary>
        private string _version = "2.0.0";

        /// <summary>
        ///     The station id.
        /// </summary>
        private string _stationid = string.Empty;

        /// <summary>
        ///     The location.
        /// </summary>
        private string _location = string.Empty;

        /// <summary>
        ///     The water.
        /// </summary>
        private string _water = string.Empty;

        /// <summary>
        ///     The site.
        /// </summary>
        private string _site = string.Empty;

        /// <summary>
        ///     The folder.
        /// </summary>
        private string _folder = string.Empty;

        /// <summary>
        ///     The comment.
        /// </summary>
        private string _comment = string.Empty;

        /// <summary>
        ///     The latitude.
        /// </summary>
        private double _latitude = double.NaN;

        /// <summary>
        ///     The longitude.
        /// </summary>
        private double _longitude = double.NaN;

        /// <summary>
        /// The picture file.
        /// </summary>
        private string _picturefile = string.Empty;

        /// <summary>
        /// The picture list.
        /// </summary>
        private string _picturelist = string.Empty;

        /// <summary>
        /// The creation time.
        /// </summary>
        private DateTime _creationtime;

        /// <summary>
        /// The tq measurement info objects.
        /// </summary>
        private Dictionary<Guid, TQMeasurementInfoObject> _tqmeasurementinfoobjects;

        /// <summary>
        /// The tq calibration setup info objects.
        /// </summary>
        private Dictionary<Guid, TQCalibrationSetupInfoObject> _tqcalibrationsetupinfoobjects;

        /// <summary>
        /// The tq sensor calibration info objects.
        /// </summary>
        private Dictionary<Guid, TQSensorCalibrationInfoObject> _tqsensorcalibrationinfoobjects;

        /// <summary>
        ///     The selectedtqid
        /// </summary>
        private Guid _selectedtqid = Guid.Empty;

        /// <summary>
        /// The profiler measurement info objects.
        /// </summary>
        private Dictionary<Guid, ProfilerMeasurementInfoObject> _profilermeasurementinfoobjects;

        /// <summary>
        /// The profiler profile info objects.
        /// </summary>
        private Dictionary<Guid, ProfilerProfileInfoObject> _profilerprofileinfoobjects;

        /// <summary>
        ///     The selectedprofilerid
        /// </summary>
        private Guid _selectedprofilerid = Guid.Empty;

        /// <summary>
        /// The error.
        /// </summary>
        private bool _error = true;

        /// <summary>
        ///     The language manager.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        ///     The modified.
        /// </summary>
        private bool _modified;

        /// <summary>
        ///     The station tq measurement list modified.
        /// </summary>
        private bool _tqmeasurementlistmodified;

        /// <summary>
        ///     The station profiler measurement list modified.
        /// </summary>
        private bool _profilermeasurementlistmodified;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sorttqactive = SortOrder.None;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sorttqdatetime = SortOrder.Descending;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sorttqmeasurementmode = SortOrder.None;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sorttqorigin = SortOrder.None;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sorttqdischarge = SortOrder.None;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sorttqwaterlevel = SortOrder.None;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sortprofileractive = SortOrder.None;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sortprofilerdatetime = SortOrder.Descending;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sortprofilerdischarge = SortOrder.None;

        /// <summary>
        ///     The sort of GUI elements.
        /// </summary>
        private SortOrder _sortprofilerwaterlevel = SortOrder.None;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DatabaseStationObject" /> class.
        /// </summary>
        public DatabaseStationObject()
        {
            // The data type is set before anything else, so the base object reports itself as a
            // station from the start.
            DataType = DataTypes.Station;
            // The creation time defaults to the moment of construction; Load or CopyFrom later
            // replace it with the stored value.
            CreationTime = DateTime.Now;
            // The setter acts only when the value changes and _modified already starts false, so
            // this raises no notification and sends no mediator message; a new station simply
            // starts out unmodified.
            Modified = false;
        }

        #endregion

        #region Functions

        /// <summary>
        ///     The clear station.
        /// </summary>
        public void Clear()
        {
            // Clear writes the fields directly and bypasses the setters, so no change notification
            // is raised, Modified is not touched and no folder recalculation runs. The measurement
            // dictionaries, selections, sort orders and list-modified flags keep their current
            // values.
            _creationtime = DateTime.Now;
            _version = "2.0.0";
            _stationid = string.Empty;
            _location = string.Empty;
            _water = string.Empty;
            _site = string.Empty;
            _folder = string.Empty;
            _comment = string.Empty;
            // NaN marks a coordinate as unset. Because NaN never compares equal to itself,
            // assigning NaN later through the Latitude or Longitude setter still counts as a
            // change and sets Modified.
            _latitude = double.NaN;
            _longitude = double.NaN;
            _picturefile = string.Empty;
            _picturelist = string.Empty;
        }

        /// <summary>
        ///     Load all station informations from station definition file.
        /// </summary>
        /// <param name="filename">The name of the file.</param>
        /// <returns>The <see cref="int" />.</returns>
        public int Load(string filename)
        {
            // The XML loader fills this same instance from the file, and its integer result code
            // is returned unchanged to the caller.
            return XmlDatabaseStationLoad.LoadStationXmlFile(filename, this);
        }

        /// <summary>
        ///     Save all station informations into station definition file.
        /// </summary>
        /// <returns>The <see cref="int" />.</returns>
        public int Save()
        {
            // The XML saver receives the whole object and returns an integer code, which decides
            // below whether an alert is shown or the modified flag is cleared.
            var error = XmlDatabaseStationSave.SaveStationXmlFile(this);
            switch (error)
            {
                // Only the -16 result produces a user alert, using the MsgFileErrorInvalidFileName
                // text. Any other nonzero code is returned silently, and the caller must handle
                // it.
                case -16:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(this.LngMng.GetString("MsgFileErrorInvalidFileName"), title: this.LngMng.GetString("MsgTitleError"), okText: this.LngMng.GetString("ButtonOk"));
                    break;
                case 0:
                    // Only a zero result clears the flag. This setter resets _modified alone, so
                    // Modified can still read true afterwards when either measurement-list flag is
                    // set.
                    Modified = false;
                    break;
            }

            // The raw code is returned so callers can tell success (0) from the specific failures.
            return error;
        }

        #region Picture

        /// <summary>
        /// The picture take.
        /// </summary>
        /// <param name="datatype">The data type.</param>
        public void PictureTake(DataTypes datatype)
        {
            // The data type picks the callback. A TQ measurement uses the question callback, which
            // can also offer the picture to the stored station. A station uses the plain callback.
            // Any other value does nothing.
            switch (datatype)
            {
                case DataTypes.TQMeasurement:
                    // Both branches pass the same numeric arguments to the picture service and
                    // differ only in the callback that receives the result.
                    Mvx.IoCProvider.Resolve<IPictureService>().PictureTake(500, 90, this.OnPictureQuestionResult);
                    break;
                case DataTypes.Station:
                    Mvx.IoCProvider.Resolve<IPictureService>().PictureTake(500, 90, this.OnPictureResult);
                    break;
            }
        }

        /// <summary>
        ///     Choose an existing picture from gallery or file manager and copies it into data folder.
        /// </summary>
        public void PictureChoose(DataTypes datatype)
        {
            switch (datatype)
            {
                case DataTypes.TQMeasurement:
                    // The picker starts in the import directory from the global configuration, and
                    // the callback is chosen the same way as in PictureTake.
                    Mvx.IoCProvider.Resolve<IPictureService>().PictureChoose(ConfigObject.Instance.PicturesImportDirectory, 500, 90, this.OnPictureQuestionResult);
                    break;
                case DataTypes.Station:
                    Mvx.IoCProvider.Resolve<IPictureService>().PictureChoose(ConfigObject.Instance.PicturesImportDirectory, 500, 90, this.OnPictureResult);
                    break;
            }
        }

        /// <summary>
        /// The on picture result.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="filename">
        /// The file name.
        /// </param>
        private void OnPictureResult(bool result, Stream stream, string filename)
        {
            // When the service reports no result, the stream and file name are ignored and the
            // current picture stays.
            if (result)
            {
                // The incoming name is replaced by the path that PictureHelpers.DataFilename
                // builds for this object, and the picture is written to that path.
                filename = PictureHelpers.DataFilename(this, filename, true);

                // Picture is updated only when CreatePicture returns 0. On any other code the
                // previous picture reference is kept and no error is shown.
                if (FileHelper.CreatePicture(filename, stream) == 0)
                {
                    // Assigning through the Picture setter marks the object modified and notifies
                    // the view, because the new path differs from the old one.
                    Picture = filename;
                }
            }
        }

        /// <summary>
        /// The on picture question result.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="filename">
        /// The file name.
        /// </param>
        private void OnPictureQuestionResult(bool result, Stream stream, string filename)
        {
            // Follows the same store-then-assign steps as OnPictureResult. The question is asked
            // only after the file has been written successfully.
            if (result)
            {
                filename = PictureHelpers.DataFilename(this, filename, true);

                if (FileHelper.CreatePicture(filename, stream) == 0)
                {
                    Picture = filename;
                    // The returned task is not awaited, so this callback returns while the
                    // confirmation dialog is still open; the station update happens later, once
                    // the user answers.
                    this.OnPictureQuestion(filename);
                }
            }
        }

        /// <summary>
        ///     If taken or picked picture is from any station, ask if it should be saved
        ///     as new station picture.
        /// </summary>
        private async Task OnPictureQuestion(string filename)
        {
            // The question is shown only when the shared stations list holds a station with this
            // object's station ID. Otherwise the picture stays with this object alone.
            if (DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(_stationid))
            {
                // Show confirmation
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(this.LngMng.GetString("QstStationSavePictureForStation"), this.LngMng.GetString("MsgTitleConfirmation"), okText: this.LngMng.GetString("ButtonYes"), cancelText: this.LngMng.GetString("ButtonNo")))
                {
                    // Save station
                    DatabaseListModel.Instance.StationsList.StationObjects[_stationid].Picture = filename;
                    // The picture is set on the station held in the shared list, not on this
                    // object, and that station is then written to its own file through Save.
                    DatabaseListModel.Instance.StationsList.StationObjects[_stationid].Save();

                    // The copied station is refreshed from the saved station so that it shows the
                    // new picture. CopyFrom also hands over that station's dictionaries by
                    // reference.
                    DatabaseListModel.Instance.StationsList.CopiedStation.CopyFrom(DatabaseListModel.Instance.StationsList.StationObjects[_stationid]);
                }
            }
        }

        /// <summary>
        ///     Gets the picture open command.
        /// </summary>
        public IMvxCommand PictureOpenCommand =>
            new MvxCommand(() => this.PictureOpen(), null);

        /// <summary>
        ///     Opens the station picture.
        /// </summary>
        private void PictureOpen()
        {
            // An empty picture path opens nothing. The raw field is passed as it is, so a relative
            // name is not resolved here the way the Picture getter resolves it.
            if (!string.IsNullOrEmpty(_picturefile))
            {
                ImageHelper.OpenImage(_picturefile);
            }
        }

        #endregion

        /// <summary>
        ///     The copy from.
        /// </summary>
        /// <param name="reference">
        ///     The reference.
        /// </param>
        public void CopyFrom(DatabaseStationObject reference)
        {
            // Plain copy: the folder is taken from the reference and the rating-curve plot is left
            // untouched.
            this.CopyFrom(reference, false, false);
        }

        /// <summary>
        ///     The copy from.
        /// </summary>
        /// <param name="reference">
        ///     The reference.
        /// </param>
        public void CopyFromWithStationFolder(DatabaseStationObject reference)
        {
            // The folder is recomputed for this object instead of being taken from the reference.
            this.CopyFrom(reference, true, false);
        }

        /// <summary>
        ///     The copy from.
        /// </summary>
        /// <param name="reference">
        ///     The reference.
        /// </param>
        public void CopyFromUpdateRatingCurve(DatabaseStationObject reference)
        {
            // The folder is taken from the reference, and a new rating-curve plot is built when
            // the configuration enables rating curves.
            this.CopyFrom(reference, false, true);
        }

        /// <summary>
        ///     The copy from.
        /// </summary>
        /// <param name="reference">
        ///     The reference.
        /// </param>
        /// <param name="stationfolder">
        ///     The station folder.
        /// </param>
        /// <param name="ratingcurve">
        ///     The rating curve.
        /// </param>
        private void CopyFrom(DatabaseStationObject reference, bool stationfolder, bool ratingcurve)
        {
            // A null reference leaves the object unchanged and raises no notifications.
            if (reference != null)
            {
                // The fields are assigned directly, so the setters' character cleaning, ID
                // truncation, folder renaming and per-field Modified updates all do not run during
                // a copy.
                _creationtime = reference.CreationTime;
                _stationid = reference.StationID;
                _location = reference.Location;
                _water = reference.Water;
                _site = reference.Site;
                // This runs after the station ID, location, water and site have been copied, so
                // the helper receives this object already holding the reference's identity values.
                if (stationfolder)
                    _folder = MelvatoDataHelpers.Station(this).Folder;
                else
                    _folder = reference.Folder;
                _comment = reference.Comment;
                _latitude = reference.Latitude;
                _longitude = reference.Longitude;
                // The raw picture field is copied, so a relative name stays relative. The
                // picture-list fallback is not copied.
                _picturefile = reference.PictureFile;

                // The dictionaries are shared by reference, not cloned. Later Update or Delete
                // calls on either object change the same dictionaries that both objects see.
                _tqmeasurementinfoobjects = reference.TQMeasurementInfoObjects;
                _tqcalibrationsetupinfoobjects = reference.TQCalibrationSetupInfoObjects;
                _tqsensorcalibrationinfoobjects = reference.TQSensorCalibrationInfoObjects;
                // The selected IDs are written to the fields and bypass the setters' checks
                // against the dictionaries. The getters still return Guid.Empty for any ID that is
                // not a key.
                _selectedtqid = reference.SelectedTQId;

                _profilermeasurementinfoobjects = reference.ProfilerMeasurementInfoObjects;
                _profilerprofileinfoobjects = reference.ProfilerProfileInfoObjects;
                _selectedprofilerid = reference.SelectedProfilerId;

                // When rating curves are enabled, this replaces any existing plot model with a new
                // one, attaches the activity handler to every shared measurement info and then
                // draws the plot.
                if (ratingcurve && this.Config.DatabaseRatingCurve)
                {
                    this.RatingCurvePlotModel = new DatabaseRatingCurvePlotModel();
                    // This needs both measurement dictionaries copied above to be non-null,
                    // because UpdateListsEvents enumerates both of them.
                    this.UpdateListsEvents();
                    this.UpdatePlot(true);
                }

                // The base-class file name is copied with the rest of the data.
                FileName = reference.FileName;
                // Clearing both list flags and then Modified makes the Modified getter return
                // false after the copy.
                _tqmeasurementlistmodified = false;
                _profilermeasurementlistmodified = false;
                Modified = false;

                // A single broadcast refreshes every binding, since none of the direct field
                // writes above raised its own notification.
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// The get picture list.
        /// </summary>
        public void GetPictureList()
        {
            // The shared station's picture is borrowed only when this object has no picture of its
            // own and a station with the same ID exists. The station's Picture getter returns its
            // resolved file, or its own list fallback.
            if (string.IsNullOrEmpty(_picturefile) && DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(_stationid))
            {
                PictureList = DatabaseListModel.Instance.StationsList.StationObjects[_stationid].Picture;
            }
        }

        /// <summary>
        /// The check picture present.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CheckPicturePresent()
        {
            // Only the raw picture field counts, so a picture borrowed through PictureList does
            // not make this return true.
            return string.IsNullOrEmpty(_picturefile) ? false : true;
        }

        /// <summary>
        /// The update lists events.
        /// </summary>
        private void UpdateListsEvents()
        {
            // Removing the handler before adding it keeps exactly one subscription per info, even
            // across repeated calls; removing a handler that was never attached does nothing. Both
            // dictionaries must be non-null, or the foreach throws.
            foreach (var info in this.TQMeasurementInfoObjects)
            {
                info.Value.OnStationListActiveChanging -= this.OnStationListActiveChanging;
                info.Value.OnStationListActiveChanging += this.OnStationListActiveChanging;
            }

            foreach (var info in this.ProfilerMeasurementInfoObjects)
            {
                info.Value.OnStationListActiveChanging -= this.OnStationListActiveChanging;
                info.Value.OnStationListActiveChanging += this.OnStationListActiveChanging;
            }
        }

        /// <summary>
        /// The on station list active changing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnStationListActiveChanging(object sender, EventArgs e)
        {
            // The plot is redrawn for every sender before the sender's type decides which list
            // flag to set.
            this.UpdatePlot(true);

            // The type of the sender selects which list flag is set. Modified is raised directly
            // rather than through its setter, so no mediator message is sent, but the getter
            // reports true through the flag.
            if (sender is TQMeasurementInfoObject)
            {
                _tqmeasurementlistmodified = true;
                RaisePropertyChanged(() => Modified);
            }

            if (sender is ProfilerMeasurementInfoObject)
            {
                _profilermeasurementlistmodified = true;
                RaisePropertyChanged(() => Modified);
            }
        }

        #region WorkAround

        /// <summary>
        /// Update tq lists.
        /// </summary>
        public void UpdateLists()
        {
            // Each dictionary is built only while it is null, so repeated calls do not rebuild or
            // refresh it. Later changes arrive through the Update and Delete methods. Each module
            // flag gates its own group of dictionaries.
            if (ConfigSession.Instance.TQCommanderActive)
            {
                if (_tqmeasurementinfoobjects == null)
                {
                    _tqmeasurementinfoobjects = new Dictionary<Guid, TQMeasurementInfoObject>();

                    // In a TQ session the already loaded shared list is filtered, and a null list
                    // leaves the dictionary empty. In other sessions the list is first asked to
                    // initialise infos for this station, and that path does not check the list for
                    // null.
                    if (this.Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ)
                    {
                        if (DatabaseListModel.Instance.TQMeasurementsList != null)
                        {
                            foreach (var info in DatabaseListModel.Instance.TQMeasurementsList.MeasurementInfoObjects)
                            {
                                // Matching uses ordinal, case-sensitive string equality. For
                                // example, an info whose StationID is "a1" is not collected for
                                // station "A1".
                                if (info.Value.StationID.Equals(_stationid))
                                {
                                    // The keys come from another dictionary, so Add cannot meet a
                                    // duplicate key while this dictionary is being filled.
                                    _tqmeasurementinfoobjects.Add(info.Key, info.Value);
                                }
                            }

                            // Activity data is loaded after filling, so it applies to the infos
                            // just collected. An empty dictionary skips loading.
                            this.LoadTQMeasurementListStationActivity();
                            // The setter keeps the shared list's selection only when that ID is
                            // one of this station's measurements; otherwise the selection becomes
                            // Guid.Empty.
                            this.SelectedTQId = DatabaseListModel.Instance.TQMeasurementsList.SelectedID;
                        }
                    }
                    else
                    {
                        // In a non-TQ session the shared list is initialised for this station
                        // before filtering, so infos for this station exist before the loop reads
                        // them.
                        DatabaseListModel.Instance.TQMeasurementsList.InitMeasurementInfosStation(this);

                        foreach (var info in DatabaseListModel.Instance.TQMeasurementsList.MeasurementInfoObjects)
                        {
                            if (info.Value.StationID.Equals(_stationid))
                            {
                                _tqmeasurementinfoobjects.Add(info.Key, info.Value);
                            }
                        }

                        this.LoadTQMeasurementListStationActivity();
                    }
                }

                if (_tqcalibrationsetupinfoobjects == null)
                {
                    _tqcalibrationsetupinfoobjects = new Dictionary<Guid, TQCalibrationSetupInfoObject>();

                    // Calibration setups are collected only in a TQ session with a loaded list.
                    // Otherwise the dictionary stays empty but non-null, which stops later calls
                    // from trying again.
                    if ((this.Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ) && (DatabaseListModel.Instance.TQCalibrationSetupsList != null))
                    {
                        foreach (var info in DatabaseListModel.Instance.TQCalibrationSetupsList.CalibrationSetupInfoObjects)
                        {
                            if (info.Value.StationID.Equals(_stationid))
                            {
                                _tqcalibrationsetupinfoobjects.Add(info.Key, info.Value);
                            }
                        }

                        // Each of these assignments replaces the previous one, and the setter
                        // keeps a value only if it is a key of the TQ measurement dictionary. A
                        // setup-list ID that is not also a measurement ID therefore ends up as
                        // Guid.Empty.
                        this.SelectedTQId = DatabaseListModel.Instance.TQCalibrationSetupsList.SelectedID;
                    }
                }

                if (_tqsensorcalibrationinfoobjects == null)
                {
                    _tqsensorcalibrationinfoobjects = new Dictionary<Guid, TQSensorCalibrationInfoObject>();

                    if ((this.Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ) && (DatabaseListModel.Instance.TQSensorCalibrationsList != null))
                    {
                        foreach (var info in DatabaseListModel.Instance.TQSensorCalibrationsList.SensorCalibrationInfoObjects)
                        {
                            if (info.Value.StationID.Equals(_stationid))
                            {
                                _tqsensorcalibrationinfoobjects.Add(info.Key, info.Value);
                            }
                        }

                        // When this list is present, its selection is applied last in the TQ
                        // group, so it decides the final TQ selection, still checked against the
                        // measurement dictionary.
                        this.SelectedTQId = DatabaseListModel.Instance.TQSensorCalibrationsList.SelectedID;
                    }
                }
            }

            // The profiler group mirrors the TQ group and is gated by its own module flag. Both
            // groups can run in one call.
            if (ConfigSession.Instance.RPCommanderActive)
            {
                if (_profilermeasurementinfoobjects == null)
                {
                    _profilermeasurementinfoobjects = new Dictionary<Guid, ProfilerMeasurementInfoObject>();

                    if (this.Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler)
                    {
                        if (DatabaseListModel.Instance.ProfilerMeasurementsList != null)
                        {
                            foreach (var info in DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementInfoObjects)
                            {
                                // Profiler infos carry the station ID inside StationInfo. The same
                                // ordinal comparison decides which infos belong to this station.
                                if (info.Value.StationInfo.StationID.Equals(_stationid))
                                {
                                    _profilermeasurementinfoobjects.Add(info.Key, info.Value);
                                }
                            }

                            // Activity is loaded after filling, and then the shared selection is
                            // applied through the setter, which checks it against this station's
                            // profiler measurements.
                            this.LoadProfilerMeasurementListStationActivity();
                            this.SelectedProfilerId = DatabaseListModel.Instance.ProfilerMeasurementsList.SelectedID;
                        }
                    }
                    else
                    {
                        // As on the TQ side, the shared list is initialised for this station
                        // before it is filtered.
                        DatabaseListModel.Instance.ProfilerMeasurementsList.InitMeasurementInfosStation(this);

                        foreach (var info in DatabaseListModel.Instance.ProfilerMeasurementsList.MeasurementInfoObjects)
                        {
                            if (info.Value.StationInfo.StationID.Equals(_stationid))
                            {
                                _profilermeasurementinfoobjects.Add(info.Key, info.Value);
                            }
                        }

                        this.LoadProfilerMeasurementListStationActivity();
                    }
                }

                if (_profilerprofileinfoobjects == null)
                {
                    _profilerprofileinfoobjects = new Dictionary<Guid, ProfilerProfileInfoObject>();

                    if (this.Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler)
                    {
                        if (DatabaseListModel.Instance.ProfilerProfilesList != null)
                        {
                            foreach (var info in DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects)
                            {
                                if (info.Value.StationInfo.StationID.Equals(_stationid))
                                {
                                    _profilerprofileinfoobjects.Add(info.Key, info.Value);
                                }
                            }

                            // The profile list's selection is checked against the profiler
                            // measurement dictionary, not against the profiles, and it replaces
                            // the selection set above.
                            this.SelectedProfilerId = DatabaseListModel.Instance.ProfilerProfilesList.SelectedID;
                        }
                    }
                    else
                    {
                        // In a non-profiler session the profile infos are initialised for this
                        // station first. No selection is applied on this path.
                        DatabaseListModel.Instance.ProfilerProfilesList.InitProfileInfosStation(this);

                        foreach (var info in DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects)
                        {
                            if (info.Value.StationInfo.StationID.Equals(_stationid))
                            {
                                _profilerprofileinfoobjects.Add(info.Key, info.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load station activity.
        /// </summary>
        public void LoadMeasurementListStationActivity()
        {
            // Activity is reloaded only for a list flagged as changed. This call does not clear
            // the flag.
            if (ConfigSession.Instance.TQCommanderActive && _tqmeasurementlistmodified)
            {
                this.LoadTQMeasurementListStationActivity();
            }

            if (ConfigSession.Instance.RPCommanderActive && _profilermeasurementlistmodified)
            {
                this.LoadProfilerMeasurementListStationActivity();
            }
        }

        /// <summary>
        /// Save station activity.
        /// </summary>
        public void SaveMeasurementListStationActivity()
        {
            // Activity is written only for changed lists. The flags stay set afterwards, so
            // Modified keeps reporting true until CopyFrom clears them.
            if (ConfigSession.Instance.TQCommanderActive && _tqmeasurementlistmodified)
            {
                this.SaveTQMeasurementListStationActivity();
            }

            if (ConfigSession.Instance.RPCommanderActive && _profilermeasurementlistmodified)
            {
                this.SaveProfilerMeasurementListStationActivity();
            }
        }

        /// <summary>
        /// The update t q measurement list.
        /// </summary>
        /// <param name="measurementinfo">
        /// The measurement info.
        /// </param>
        public void UpdateTQMeasurementList(TQMeasurementInfoObject measurementinfo)
        {
            // Ignored until UpdateLists has built the dictionary or when the TQ module is
            // inactive, so early updates are dropped rather than queued.
            if (ConfigSession.Instance.TQCommanderActive && _tqmeasurementinfoobjects != null)
            {
                var update = false;

                // A known ID is replaced by the new object even if its station ID has changed.
                // Remove followed by Add has the same effect as an indexer assignment.
                if (_tqmeasurementinfoobjects.ContainsKey(measurementinfo.ID))
                {
                    _tqmeasurementinfoobjects.Remove(measurementinfo.ID);
                    _tqmeasurementinfoobjects.Add(measurementinfo.ID, measurementinfo);

                    update = true;
                }
                else if (measurementinfo.StationID.Equals(_stationid))
                {
                    _tqmeasurementinfoobjects.Add(measurementinfo.ID, measurementinfo);

                    update = true;
                }

                if (update)
                {
                    // The plot is redrawn only when the dictionary actually changed.
                    this.UpdatePlot(true);

                    // When this station is the one selected in the shared list, the copied station
                    // is refreshed through the rating-curve copy, which gives it a new plot model
                    // and shares these dictionaries with it.
                    if (DatabaseListModel.Instance.StationsList.SelectedID == _stationid)
                    {
                        DatabaseListModel.Instance.StationsList.CopiedStation?.CopyFromUpdateRatingCurve(this);
                    }
                }
            }
        }

        /// <summary>
        /// The load t q measurement list station activity.
        /// </summary>
        private void LoadTQMeasurementListStationActivity()
        {
            // Nothing happens when the rating-curve activations module is off or the station has
            // no TQ measurements. Count is taken from a freshly built and sorted collection.
            if (ConfigSession.ModuleRatingCurveActivations && this.TQMeasurementInfos.Count > 0)
            {
                // The XML helper receives the live dictionary and applies the stored station-list
                // activity to the infos inside it.
                XmlTQMeasurementInfos.XmlLoadInfosStationActivity(this.TQMeasurementInfoObjects);
            }
        }

        /// <summary>
        /// The save station activity.
        /// </summary>
        private void SaveTQMeasurementListStationActivity()
        {
            // Uses the same guard as loading, so an empty measurement list writes nothing.
            if (ConfigSession.ModuleRatingCurveActivations && this.TQMeasurementInfos.Count > 0)
            {
                XmlTQMeasurementInfos.XmlSaveInfosStationActivity(this.TQMeasurementInfoObjects);
            }
        }

        /// <summary>
        /// The delete t q measurement list.
        /// </summary>
        /// <param name="measurement">
        /// The measurement.
        /// </param>
        public void DeleteTQMeasurementList(TQMeasurementObject measurement)
        {
            // Both public overloads reduce to the ID, so a measurement object and its info object
            // remove the same entry.
            this.DeleteTQMeasurementList(measurement.ID);
        }

        /// <summary>
        /// The delete t q measurement list.
        /// </summary>
        /// <param name="measurementinfo">
        /// The measurement info.
        /// </param>
        public void DeleteTQMeasurementList(TQMeasurementInfoObject measurementinfo)
        {
            this.DeleteTQMeasurementList(measurementinfo.ID);
        }

        /// <summary>
        /// The delete t q measurement list.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        private void DeleteTQMeasurementList(Guid id)
        {
            // A missing dictionary, an unknown ID or an inactive module makes this a no-op.
            // Removal does not set Modified.
            if (ConfigSession.Instance.TQCommanderActive && (_tqmeasurementinfoobjects != null) && _tqmeasurementinfoobjects.ContainsKey(id))
            {
                _tqmeasurementinfoobjects.Remove(id);

                // The plot is redrawn only after an actual removal.
                this.UpdatePlot(true);
            }
        }

        /// <summary>
        /// The update profiler measurement list.
        /// </summary>
        /// <param name="measurementinfo">
        /// The measurement info.
        /// </param>
        public void UpdateProfilerMeasurementList(ProfilerMeasurementInfoObject measurementinfo)
        {
            // Mirrors UpdateTQMeasurementList, except that station membership is read from
            // StationInfo.StationID.
            if (ConfigSession.Instance.RPCommanderActive && _profilermeasurementinfoobjects != null)
            {
                var update = false;

                if (_profilermeasurementinfoobjects.ContainsKey(measurementinfo.ID))
                {
                    // A known ID is replaced even when its station no longer matches this one.
                    _profilermeasurementinfoobjects.Remove(measurementinfo.ID);
                    _profilermeasurementinfoobjects.Add(measurementinfo.ID, measurementinfo);

                    update = true;
                }
                else if (measurementinfo.StationInfo.StationID.Equals(_stationid))
                {
                    _profilermeasurementinfoobjects.Add(measurementinfo.ID, measurementinfo);

                    update = true;
                }

                if (update)
                {
                    // Redraws the plot and, when this station is selected in the shared list,
                    // refreshes the copied station in the same way as the TQ path.
                    this.UpdatePlot(true);

                    if (DatabaseListModel.Instance.StationsList.SelectedID == _stationid)
                    {
                        DatabaseListModel.Instance.StationsList.CopiedStation?.CopyFromUpdateRatingCurve(this);
                    }
                }
            }
        }

        /// <summary>
        /// The delete profiler measurement list.
        /// </summary>
        /// <param name="measurement">
        /// The measurement.
        /// </param>
        public void DeleteProfilerMeasurementList(ProfilerMeasurementObject measurement)
        {
            // Like the TQ overloads, both public forms remove by ID only.
            this.DeleteProfilerMeasurementList(measurement.ID);
        }

        /// <summary>
        /// The delete profiler measurement list.
        /// </summary>
        /// <param name="measurementinfo">
        /// The measurement info.
        /// </param>
        public void DeleteProfilerMeasurementList(ProfilerMeasurementInfoObject measurementinfo)
        {
            this.DeleteProfilerMeasurementList(measurementinfo.ID);
        }

        /// <summary>
        /// The delete profiler measurement list.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        private void DeleteProfilerMeasurementList(Guid id)
        {
            // Uses the same no-op conditions as the TQ removal, and redraws only after an actual
            // removal.
            if (ConfigSession.Instance.RPCommanderActive && (_profilermeasurementinfoobjects != null) && _profilermeasurementinfoobjects.ContainsKey(id))
            {
                _profilermeasurementinfoobjects.Remove(id);

                this.UpdatePlot(true);
            }
        }

        /// <summary>
        /// The load profiler measurement list station activity.
        /// </summary>
        private void LoadProfilerMeasurementListStationActivity()
        {
            // Uses the same guard as the TQ version: the rating-curve activations module must be
            // on and the profiler list must be non-empty.
            if (ConfigSession.ModuleRatingCurveActivations && this.ProfilerMeasurementInfos.Count > 0)
            {
                XmlProfilerMeasurementInfos.XmlLoadInfosStationActivity(this.ProfilerMeasurementInfoObjects);
            }
        }

        /// <summary>
        /// The save profiler measurement list station activity.
        /// </summary>
        private void SaveProfilerMeasurementListStationActivity()
        {
            // The XML helper writes the activity state of the live profiler dictionary.
            if (ConfigSession.ModuleRatingCurveActivations && this.ProfilerMeasurementInfos.Count > 0)
            {
                XmlProfilerMeasurementInfos.XmlSaveInfosStationActivity(this.ProfilerMeasurementInfoObjects);
            }
        }

        /// <summary>
        /// The update profiler profile list.
        /// </summary>
        /// <param name="profileinfo">
        /// The profile info.
        /// </param>
        public void UpdateProfilerProfileList(ProfilerProfileInfoObject profileinfo)
        {
            // Uses the same replace-or-add rule as the measurement lists. Profiles do not feed the
            // plot, so there is no redraw and no refresh of the copied station.
            if (ConfigSession.Instance.RPCommanderActive && _profilerprofileinfoobjects != null)
            {
                // A known ID is swapped for the new object. An unknown ID is added only when
                // StationInfo.StationID matches this station.
                if (_profilerprofileinfoobjects.ContainsKey(profileinfo.ID))
                {
                    _profilerprofileinfoobjects.Remove(profileinfo.ID);
                    _profilerprofileinfoobjects.Add(profileinfo.ID, profileinfo);
                }
                else if (profileinfo.StationInfo.StationID.Equals(_stationid))
                {
                    _profilerprofileinfoobjects.Add(profileinfo.ID, profileinfo);
                }
            }
        }

        /// <summary>
        /// The delete profiler profile list.
        /// </summary>
        /// <param name="profile">
        /// The profile.
        /// </param>
        public void DeleteProfilerProfileList(ProfilerProfileObject profile)
        {
            this.DeleteProfilerProfileList(profile.ID);
        }

        /// <summary>
        /// The delete profiler profile list.
        /// </summary>
        /// <param name="profileinfo">
        /// The profile info.
        /// </param>
        public void DeleteProfilerProfileList(ProfilerProfileInfoObject profileinfo)
        {
            this.DeleteProfilerProfileList(profileinfo.ID);
        }

        /// <summary>
        /// The delete profiler profile list.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        private void DeleteProfilerProfileList(Guid id)
        {
            // Removes the profile when present. An unknown ID, a null dictionary or an inactive
            // module leaves everything unchanged.
            if (ConfigSession.Instance.RPCommanderActive && (_profilerprofileinfoobjects != null) && _profilerprofileinfoobjects.ContainsKey(id))
            {
                _profilerprofileinfoobjects.Remove(id);
            }
        }
        #endregion

        #region Plot

        /// <summary>
        /// The update plot.
        /// </summary>
        /// <param name="reset">
        /// The reset.
        /// </param>
        public void UpdatePlot(bool reset)
        {
            // Nothing happens without a plot model, and a false reset does nothing at all, so only
            // true ever triggers a redraw.
            if (this.RatingCurvePlotModel != null)
            {
                if (reset)
                {
                    // The plot model reads its data back from this station, so the dictionaries
                    // must already hold the current infos.
                    this.RatingCurvePlotModel.UpdatePlot(this);
                    RaisePropertyChanged(() => this.RatingCurvePlotModel);
                }
            }
        }

        /// <summary>
        /// Create the plot of the data
        /// </summary>
        public void CreatePlot()
        {
            // When the configuration disables rating curves, the plot model is dropped. No
            // property change is raised here.
            if (!this.Config.DatabaseRatingCurve)
            {
                this.RatingCurvePlotModel = null;
                return;
            }

            // An existing model is reused, and only its content is redrawn.
            if (this.RatingCurvePlotModel == null)
            {
                this.RatingCurvePlotModel = new DatabaseRatingCurvePlotModel();
            }

            this.UpdatePlot(true);
        }

        #endregion

        #region Sort

        #region SortTQProperties

        /// <summary>
        /// The sort tq active.
        /// </summary>
        public SortOrder SortTQActive
        {
            get
            {
                return _sorttqactive;
            }

            set
            {
                // Only Ascending and Descending are accepted. Assigning None keeps the current
                // order, for example a Descending date sort stays Descending. Views are still
                // notified either way.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    // Every TQ key is reset before the new one is stored, so these setters leave
                    // at most one TQ sort key not None. Setting discharge to Ascending clears the
                    // default Descending date-time sort.
                    this.SortTQPropertyReset();
                    _sorttqactive = value;
                }

                // All six sort properties and the sorted list are notified even when nothing
                // changed.
                this.SortTQPropertyChanged();
            }
        }

        /// <summary>
        ///     The tq sort date time.
        /// </summary>
        public SortOrder SortTQDateTime
        {
            get
            {
                return _sorttqdatetime;
            }

            set
            {
                // Follows the same one-active-key rule. A new station starts with this key
                // Descending, so its list is newest first by default.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortTQPropertyReset();
                    _sorttqdatetime = value;
                }

                this.SortTQPropertyChanged();
            }
        }

        /// <summary>
        ///     The tq sort mode.
        /// </summary>
        public SortOrder SortTQMeasurementMode
        {
            get
            {
                return _sorttqmeasurementmode;
            }

            set
            {
                // Choosing a mode order clears every other TQ key before it is stored.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortTQPropertyReset();
                    _sorttqmeasurementmode = value;
                }

                this.SortTQPropertyChanged();
            }
        }

        /// <summary>
        /// The sort tq origin.
        /// </summary>
        public SortOrder SortTQOrigin
        {
            get
            {
                return _sorttqorigin;
            }

            set
            {
                // Follows the same rule for the origin column, which sorts on the info's Copy
                // value.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortTQPropertyReset();
                    _sorttqorigin = value;
                }

                this.SortTQPropertyChanged();
            }
        }

        /// <summary>
        ///     The tq sort discharge.
        /// </summary>
        public SortOrder SortTQDischarge
        {
            get
            {
                return _sorttqdischarge;
            }

            set
            {
                // Follows the same rule for discharge, which sorts on DischargeMean.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortTQPropertyReset();
                    _sorttqdischarge = value;
                }

                this.SortTQPropertyChanged();
            }
        }

        /// <summary>
        ///     The tq sort water level.
        /// </summary>
        public SortOrder SortTQWaterLevel
        {
            get
            {
                return _sorttqwaterlevel;
            }

            set
            {
                // Follows the same rule for water level. The TQ side sorts on WaterLevel, while
                // the profiler side uses WaterLevelMean.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortTQPropertyReset();
                    _sorttqwaterlevel = value;
                }

                this.SortTQPropertyChanged();
            }
        }

        /// <summary>
        ///     The tq sort properties reset.
        /// </summary>
        private void SortTQPropertyReset()
        {
            // The fields are written directly, so resetting raises nothing on its own; the caller
            // notifies after storing the new key.
            _sorttqactive = SortOrder.None;
            _sorttqdatetime = SortOrder.None;
            _sorttqmeasurementmode = SortOrder.None;
            _sorttqorigin = SortOrder.None;
            _sorttqdischarge = SortOrder.None;
            _sorttqwaterlevel = SortOrder.None;
        }

        /// <summary>
        ///     The tq sort property changed.
        /// </summary>
        private void SortTQPropertyChanged()
        {
            RaisePropertyChanged(() => SortTQActive);
            RaisePropertyChanged(() => SortTQDateTime);
            RaisePropertyChanged(() => SortTQMeasurementMode);
            RaisePropertyChanged(() => SortTQOrigin);
            RaisePropertyChanged(() => SortTQDischarge);
            RaisePropertyChanged(() => SortTQWaterLevel);

            // Notifying the collection makes bound lists read the getter again, which sorts a
            // fresh copy with the new key.
            RaisePropertyChanged(() => TQMeasurementInfos);
        }

        /// <summary>
        /// The get sorted tq measurement infos.
        /// </summary>
        /// <param name="measurementinfos">
        /// The measurement infos.
        /// </param>
        /// <returns>
        /// The <see cref="ObservableCollection{T}"/>.
        /// </returns>
        private ObservableCollection<TQMeasurementInfoObject> GetSortedTQMeasurementInfos(ObservableCollection<TQMeasurementInfoObject> measurementinfos)
        {
            // The keys are checked in a fixed order: active, date, mode, origin, discharge, water
            // level. The first one that is not None decides the order. Through the setters only
            // one can be set at a time.
            switch (this.SortTQActive)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderBy(x => x.StationListActive));
                case SortOrder.Descending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.StationListActive));
            }

            switch (this.SortTQDateTime)
            {
                case SortOrder.Ascending:
                    // OrderBy and OrderByDescending are stable, so infos with equal keys keep
                    // their order from the dictionary.
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderBy(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.CreationTime));
            }

            switch (this.SortTQMeasurementMode)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderBy(x => x.TQMeasurementMode));
                case SortOrder.Descending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.TQMeasurementMode));
            }

            switch (this.SortTQOrigin)
            {
                case SortOrder.Ascending:
                    // The origin column orders by the info's Copy value.
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderBy(x => x.Copy));
                case SortOrder.Descending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.Copy));
            }

            switch (this.SortTQDischarge)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderBy(x => x.DischargeMean));
                case SortOrder.Descending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.DischargeMean));
            }

            switch (this.SortTQWaterLevel)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderBy(x => x.WaterLevel));
                case SortOrder.Descending:
                    return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.WaterLevel));
            }

            // When every key is None, the same collection that was passed in is returned unsorted,
            // in the dictionary's enumeration order.
            return measurementinfos;
        }
        #endregion

        #region SortProfilerProperties

        /// <summary>
        ///     The profiler sort active.
        /// </summary>
        public SortOrder SortProfilerActive
        {
            get
            {
                return _sortprofileractive;
            }

            set
            {
                // The profiler sort keys follow the same rule as the TQ keys: None is ignored and
                // a real order clears the others first.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortProfilerPropertyReset();
                    _sortprofileractive = value;
                }

                this.SortProfilerPropertyChanged();
            }
        }

        /// <summary>
        ///     The profiler sort date time.
        /// </summary>
        public SortOrder SortProfilerDateTime
        {
            get
            {
                return _sortprofilerdatetime;
            }

            set
            {
                // A new station starts with this key Descending, matching the TQ default.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortProfilerPropertyReset();
                    _sortprofilerdatetime = value;
                }

                this.SortProfilerPropertyChanged();
            }
        }

        /// <summary>
        ///     The profiler sort discharge.
        /// </summary>
        public SortOrder SortProfilerDischarge
        {
            get
            {
                return _sortprofilerdischarge;
            }

            set
            {
                // Selecting a discharge order resets the active, date and water-level profiler
                // keys first.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortProfilerPropertyReset();
                    _sortprofilerdischarge = value;
                }

                this.SortProfilerPropertyChanged();
            }
        }

        /// <summary>
        ///     The profiler sort water level.
        /// </summary>
        public SortOrder SortProfilerWaterLevel
        {
            get
            {
                return _sortprofilerwaterlevel;
            }

            set
            {
                // Selecting a water-level order resets the other three profiler keys.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    this.SortProfilerPropertyReset();
                    _sortprofilerwaterlevel = value;
                }

                this.SortProfilerPropertyChanged();
            }
        }

        /// <summary>
        ///     The profiler sort properties reset.
        /// </summary>
        private void SortProfilerPropertyReset()
        {
            // Only the four profiler keys are reset; the TQ sort state is independent of them.
            _sortprofileractive = SortOrder.None;
            _sortprofilerdatetime = SortOrder.None;
            _sortprofilerdischarge = SortOrder.None;
            _sortprofilerwaterlevel = SortOrder.None;
        }

        /// <summary>
        ///     The profiler sort property changed.
        /// </summary>
        private void SortProfilerPropertyChanged()
        {
            RaisePropertyChanged(() => SortProfilerActive);
            RaisePropertyChanged(() => SortProfilerDateTime);
            RaisePropertyChanged(() => SortProfilerDischarge);
            RaisePropertyChanged(() => SortProfilerWaterLevel);

            // Notifying ProfilerMeasurementInfos makes bound views read the list again, sorted
            // with the new key.
            RaisePropertyChanged(() => ProfilerMeasurementInfos);
        }

        /// <summary>
        /// The get sorted profiler measurement infos.
        /// </summary>
        /// <param name="measurementinfos">
        /// The measurement infos.
        /// </param>
        /// <returns>
        /// The <see cref="ObservableCollection{T}"/>.
        /// </returns>
        private ObservableCollection<ProfilerMeasurementInfoObject> GetSortedProfilerMeasurementInfos(ObservableCollection<ProfilerMeasurementInfoObject> measurementinfos)
        {
            // The profiler keys are checked in the order active, date, discharge, water level. The
            // first one that is not None wins.
            switch (this.SortProfilerActive)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderBy(x => x.StationListActive));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.StationListActive));
            }

            switch (this.SortProfilerDateTime)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderBy(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.CreationTime));
            }

            switch (this.SortProfilerDischarge)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderBy(x => x.DischargeMean));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.DischargeMean));
            }

            switch (this.SortProfilerWaterLevel)
            {
                case SortOrder.Ascending:
                    // Profiler infos are ordered by WaterLevelMean, unlike the TQ side, which uses
                    // WaterLevel.
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderBy(x => x.WaterLevelMean));
                case SortOrder.Descending:
                    return new ObservableCollection<ProfilerMeasurementInfoObject>(measurementinfos.OrderByDescending(x => x.WaterLevelMean));
            }

            // With no key set, the input collection itself is returned in dictionary order.
            return measurementinfos;
        }
        #endregion

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// The version of XML station definition file.
        /// </summary>
        public string Version
        {
            get
            {
                return _version;
            }

            set
            {
                // The version is stored as given, with no notification and no Modified change.
                _version = value;
            }
        }

        /// <summary>
        /// The creation time.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return _creationtime;
            }

            set
            {
                _creationtime = value;
                // A change is announced, but Modified stays untouched, so setting the creation
                // time alone does not mark the station as needing a save.
                RaisePropertyChanged(() => this.CreationTime);
            }
        }

        /// <summary>
        /// Unique identification code of station.
        /// </summary>
        public string StationID
        {
            get
            {
                return _stationid;
            }

            set
            {
                // Invalid characters are replaced before any length or equality check, so the
                // stored ID is always the cleaned form.
                value = TQProtocolHelpers.ReplaceInvalidChars(value);

                // A cleaned ID longer than STATION_ID_MAXLENGTH keeps only its first
                // STATION_ID_MAXLENGTH characters.
                if (value.Length > DatabaseStationConstants.STATION_ID_MAXLENGTH)
                {
                    value = value.Substring(0, DatabaseStationConstants.STATION_ID_MAXLENGTH);
                }

                // The comparison uses the cleaned and shortened value, so input that cleans down
                // to the current ID changes nothing apart from the notifications below.
                if (_stationid != value)
                {
                    // The folder is updated before _stationid is overwritten, because the helper
                    // needs both the old and the new ID to rewrite the folder name.
                    _folder = DatabaseStationHelper.UpdateFolderStationID(_folder, _stationid, value);

                    _stationid = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Folder);
                }

                // StationID and ErrorMsg are always announced, so the validation runs again even
                // when the value did not change.
                RaisePropertyChanged(() => this.StationID);
                RaisePropertyChanged(() => this.ErrorMsg);
            }
        }

        /// <summary>
        /// The location.
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }

            set
            {
                // The location is cleaned with the same helper as the ID, but it has no length
                // limit.
                value = TQProtocolHelpers.ReplaceInvalidChars(value);

                if (_location != value)
                {
                    // As with the ID, the folder is derived from the old and new location before
                    // the field is replaced.
                    _folder = DatabaseStationHelper.UpdateFolderLocation(_folder, _location, value);

                    _location = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Location);
                    RaisePropertyChanged(() => this.Folder);
                    RaisePropertyChanged(() => this.ErrorMsg);
                }
            }
        }

        /// <summary>
        /// The water.
        /// </summary>
        public string Water
        {
            get
            {
                return _water;
            }

            set
            {
                // The water name is cleaned with the same helper, and it does not affect the
                // folder.
                value = TQProtocolHelpers.ReplaceInvalidChars(value);

                if (_water != value)
                {
                    _water = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Water);
                }
            }
        }

        /// <summary>
        /// A selectable site of a station.
        /// </summary>
        public string Site
        {
            get
            {
                return _site;
            }

            set
            {
                // The site is stored without any character cleaning.
                if (_site != value)
                {
                    _site = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Site);
                }
            }
        }

        /// <summary>
        /// Station data folder.
        /// </summary>
        public string Folder
        {
            get
            {
                return _folder;
            }

            set
            {
                // File-name characters are cleaned here. Modified is set and notifications are
                // raised even when the folder does not change.
                _folder = FileHelper.ReplaceInvalidFileCharacters(value);

                this.Modified = true;
                RaisePropertyChanged(() => this.Folder);
                RaisePropertyChanged(() => this.ErrorMsg);
            }
        }

        /// <summary>
        /// Comment of station.
        /// </summary>
        public string Comment
        {
            get
            {
                return _comment;
            }

            set
            {
                // The comment is stored as given. Only an actual change sets Modified.
                if (_comment != value)
                {
                    _comment = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Comment);
                }
            }
        }

        /// <summary>
        /// Geographic position of station.
        /// </summary>
        public double Latitude
        {
            get
            {
                return _latitude;
            }

            set
            {
                // Only a differing value sets Modified. Because NaN never equals NaN, assigning
                // NaN again still counts as a change.
                if (_latitude != value)
                {
                    _latitude = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Latitude);
                }
            }
        }

        /// <summary>
        /// Geographic position of station.
        /// </summary>
        public double Longitude
        {
            get
            {
                return _longitude;
            }

            set
            {
                // Follows the same change check as Latitude, including the NaN case.
                if (_longitude != value)
                {
                    _longitude = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Longitude);
                }
            }
        }

        /// <summary>
        /// Picture file to station.
        /// </summary>
        public string Picture
        {
            get
            {
                // A stored relative name is resolved against this station's picture folder, and
                // the rooted path is written back into the field, with no notification and no
                // Modified change. Once this getter has been read, PictureFile also returns the
                // rooted path.
                if (!string.IsNullOrEmpty(_picturefile))
                {
                    if (!Path.IsPathRooted(_picturefile))
                    {
                        _picturefile = Path.Combine(MelvatoDataHelpers.PictureFolder(MelvatoDataHelpers.Station(this)), _picturefile);
                    }

                    return _picturefile;
                }
                else
                {
                    // Without a picture of its own, the borrowed picture from GetPictureList is
                    // shown, which may be an empty string.
                    return _picturelist;
                }
            }

            set
            {
                // The value is stored as given, relative or rooted, without cleaning. Only a
                // different value marks the station modified.
                if (_picturefile != value)
                {
                    _picturefile = value;
                    this.Modified = true;
                    RaisePropertyChanged(() => this.Picture);
                }
            }
        }

        /// <summary>
        /// Picture file to station.
        /// </summary>
        public string PictureFile
        {
            get
            {
                // Returns the raw field, which can still be a relative name until the Picture
                // getter has resolved it.
                return _picturefile;
            }
        }

        /// <summary>
        /// Picture file to station.
        /// </summary>
        public string PictureList
        {
            set
            {
                // This setter is write-only and does not set Modified. It announces Picture
                // because the Picture getter falls back to this value.
                if (_picturelist != value)
                {
                    _picturelist = value;
                    RaisePropertyChanged(() => this.Picture);
                }
            }
        }

        /// <summary>
        /// The plot model.
        /// </summary>
        public DatabaseRatingCurvePlotModel RatingCurvePlotModel { get; set; }

        /// <summary>
        /// Dictionary of t q measurement ids.
        /// </summary>
        public Dictionary<Guid, TQMeasurementInfoObject> TQMeasurementInfoObjects
        {
            get
            {
                // Null until UpdateLists or CopyFrom supplies it. This is the live dictionary that
                // may be shared with a copied station.
                return _tqmeasurementinfoobjects;
            }
        }

        /// <summary>
        ///     Gets the t q measurements.
        /// </summary>
        public ObservableCollection<TQMeasurementInfoObject> TQMeasurementInfos
        {
            get
            {
                // Every read builds a new collection from the dictionary values and sorts it with
                // the current TQ key. A null dictionary gives an empty collection.
                return _tqmeasurementinfoobjects != null
                           ? this.GetSortedTQMeasurementInfos(
                               new ObservableCollection<TQMeasurementInfoObject>(
                                   _tqmeasurementinfoobjects.Values))
                           : new ObservableCollection<TQMeasurementInfoObject>();
            }
        }

        /// <summary>
        /// Gets or sets the selected tq id.
        /// </summary>
        public Guid SelectedTQId
        {
            get
            {
                // The ID is checked on every read, so an ID whose info has been deleted reads as
                // Guid.Empty even though the field still holds it.
                if (_tqmeasurementinfoobjects != null && _tqmeasurementinfoobjects.ContainsKey(_selectedtqid))
                {
                    return _selectedtqid;
                }

                return Guid.Empty;
            }

            set
            {
                // An ID that is not in the dictionary, or any ID while the dictionary is null,
                // clears the selection. Only SelectedTQMeasurementInfo is announced.
                if (_tqmeasurementinfoobjects != null && _tqmeasurementinfoobjects.ContainsKey(value))
                {
                    _selectedtqid = value;
                }
                else
                {
                    _selectedtqid = Guid.Empty;
                }

                RaisePropertyChanged(() => this.SelectedTQMeasurementInfo);
            }
        }

        /// <summary>
        ///     Gets or sets the selected tq measurement info.
        /// </summary>
        public TQMeasurementInfoObject SelectedTQMeasurementInfo
        {
            get
            {
                // The dictionary is read without a null check, so this getter expects UpdateLists
                // or CopyFrom to have supplied it.
                if (_tqmeasurementinfoobjects.ContainsKey(_selectedtqid))
                {
                    return _tqmeasurementinfoobjects[_selectedtqid];
                }

                return null;
            }

            set
            {
                // A non-null value that is already selected, or whose ID is not in the dictionary,
                // leaves the selection as it is.
                if (value != null)
                {
                    if (_selectedtqid != value.ID)
                    {
                        if (_tqmeasurementinfoobjects.ContainsKey(value.ID))
                        {
                            _selectedtqid = value.ID;
                            // Selecting a TQ measurement clears the profiler selection, so at most
                            // one of the two is selected. The null path on the profiler side does
                            // not call back into this setter.
                            this.SelectedProfilerMeasurementInfo = null;
                        }
                    }
                }
                else
                {
                    // Assigning null clears the selection.
                    _selectedtqid = Guid.Empty;
                }

                // The selection is announced even when it did not change.
                RaisePropertyChanged(() => this.SelectedTQMeasurementInfo);
            }
        }

        /// <summary>
        /// Dictionary of t q calibration setup ids.
        /// </summary>
        public Dictionary<Guid, TQCalibrationSetupInfoObject> TQCalibrationSetupInfoObjects
        {
            get
            {
                return _tqcalibrationsetupinfoobjects;
            }
        }

        /// <summary>
        /// Dictionary of t q sensor calibration ids.
        /// </summary>
        public Dictionary<Guid, TQSensorCalibrationInfoObject> TQSensorCalibrationInfoObjects
        {
            get
            {
                // Null until UpdateLists builds it. Outside a TQ session it stays empty.
                return _tqsensorcalibrationinfoobjects;
            }
        }

        /// <summary>
        /// Dictionary of profiler measurement ids.
        /// </summary>
        public Dictionary<Guid, ProfilerMeasurementInfoObject> ProfilerMeasurementInfoObjects
        {
            get
            {
                // Null until UpdateLists or CopyFrom supplies it. The profiler selection and
                // sorting read from this dictionary.
                return _profilermeasurementinfoobjects;
            }
        }

        /// <summary>
        ///     Gets the profiler measurements.
        /// </summary>
        public ObservableCollection<ProfilerMeasurementInfoObject> ProfilerMeasurementInfos
        {
            get
            {
                // Every read builds a new collection sorted with the current profiler key. A null
                // dictionary gives an empty collection.
                return _profilermeasurementinfoobjects != null
                           ? this.GetSortedProfilerMeasurementInfos(
                               new ObservableCollection<ProfilerMeasurementInfoObject>(
                                   _profilermeasurementinfoobjects.Values))
                           : new ObservableCollection<ProfilerMeasurementInfoObject>();
            }
        }

        /// <summary>
        /// Gets or sets the selected profiler id.
        /// </summary>
        public Guid SelectedProfilerId
        {
            get
            {
                // As on the TQ side, an ID whose info has been removed reads as Guid.Empty.
                if (_profilermeasurementinfoobjects != null && _profilermeasurementinfoobjects.ContainsKey(_selectedprofilerid))
                {
                    return _selectedprofilerid;
                }

                return Guid.Empty;
            }

            set
            {
                // An ID that is not one of this station's profiler measurements clears the
                // selection instead of storing it.
                if (_profilermeasurementinfoobjects != null && _profilermeasurementinfoobjects.ContainsKey(value))
                {
                    _selectedprofilerid = value;
                }
                else
                {
                    _selectedprofilerid = Guid.Empty;
                }

                RaisePropertyChanged(() => this.SelectedProfilerMeasurementInfo);
            }
        }

        /// <summary>
        ///     Gets or sets the selected profiler measurement info.
        /// </summary>
        public ProfilerMeasurementInfoObject SelectedProfilerMeasurementInfo
        {
            get
            {
                // Reads the dictionary without a null check, as SelectedTQMeasurementInfo does.
                if (_profilermeasurementinfoobjects.ContainsKey(_selectedprofilerid))
                {
                    return _profilermeasurementinfoobjects[_selectedprofilerid];
                }

                return null;
            }

            set
            {
                if (value != null)
                {
                    if (_selectedprofilerid != value.ID)
                    {
                        // Only an ID present in the dictionary is taken, and taking it clears the
                        // TQ selection, which keeps the two selections exclusive.
                        if (_profilermeasurementinfoobjects.ContainsKey(value.ID))
                        {
                            _selectedprofilerid = value.ID;
                            this.SelectedTQMeasurementInfo = null;
                        }
                    }
                }
                else
                {
                    // Null clears the profiler selection. The TQ setter uses this path when a TQ
                    // measurement is selected.
                    _selectedprofilerid = Guid.Empty;
                }

                RaisePropertyChanged(() => this.SelectedProfilerMeasurementInfo);
            }
        }

        /// <summary>
        /// Dictionary of profiler profile ids.
        /// </summary>
        public Dictionary<Guid, ProfilerProfileInfoObject> ProfilerProfileInfoObjects
        {
            get
            {
                // Null until UpdateLists builds it. The profile Update and Delete methods ignore
                // it while it is null.
                return _profilerprofileinfoobjects;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether error.
        /// </summary>
        public bool Error
        {
            get
            {
                // Starts true and is recalculated whenever ErrorMsg is read.
                return _error;
            }

            set
            {
                // Only a real change raises a notification, so repeated validation with the same
                // outcome stays quiet.
                if (_error != value)
                {
                    _error = value;
                    RaisePropertyChanged(() => this.Error);
                }
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                // The checks run in a fixed order and stop at the first failure. For example, with
                // both the ID and the location empty, only the empty-ID message is returned. Each
                // failing branch sets Error to true.
                if (string.IsNullOrEmpty(_stationid))
                {
                    this.Error = true;

                    return string.Format(this.LngMng.GetString("MsgParameterEmpty"), this.LngMng.GetString("StationID"));
                }

                // The ID is checked for duplicates in the shared stations list, with this object
                // passed along to the check.
                if (DatabaseListModel.Instance.StationsList.CheckStationIDExists(_stationid, this))
                {
                    this.Error = true;
                    return string.Format(this.LngMng.GetString("MsgParameterExists"), this.LngMng.GetString("StationID"));
                }

                if (string.IsNullOrEmpty(_location))
                {
                    this.Error = true;

                    return string.Format(this.LngMng.GetString("MsgParameterEmpty"), this.LngMng.GetString("StationLocation"));
                }

                // The folder is checked as empty and then as already used, after the ID and
                // location checks have passed.
                if (string.IsNullOrEmpty(this._folder))
                {
                    this.Error = true;

                    return string.Format(this.LngMng.GetString("MsgParameterEmpty"), this.LngMng.GetString("BaseFolder"));
                }

                if (DatabaseListModel.Instance.StationsList.CheckFolderExists(_folder, this))
                {
                    this.Error = true;
                    return string.Format(this.LngMng.GetString("MsgParameterExists"), this.LngMng.GetString("BaseFolder"));
                }

                // Error becomes false only when every check passes, and the empty string means the
                // station is valid.
                this.Error = false;

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the localized text for the given key.
        /// </summary>
        public string this[string index]
        {
            get
            {
                // Bindings can fetch localized text by key through this indexer, using the
                // language manager singleton.
                return this.LngMng.GetString(index);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether modified.
        /// </summary>
        public bool Modified
        {
            get
            {
                // Either measurement-list flag makes the station count as modified, whatever
                // _modified holds.
                if (_tqmeasurementlistmodified)
                {
                    return true;
                }

                if (_profilermeasurementlistmodified)
                {
                    return true;
                }

                return _modified;
            }

            set
            {
                // The setter changes only _modified. A notification and a mediator message are
                // sent only on a real change, and setting false while a list flag is set still
                // leaves the getter true.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => this.Modified);
                    // Colleagues registered for the data-update-modified message are told that the
                    // flag changed. No payload is attached.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, null);
                }
            }
        }

        /// <summary>
        /// Gets the config.
        /// </summary>
        public ConfigObject Config
        {
            get
            {
                // Forwards to the singleton, so every station reads the same configuration.
                return ConfigObject.Instance;
            }
        }

        /// <summary>
        /// Gets the config session.
        /// </summary>
        public ConfigSession ConfigSession
        {
            get
            {
                // Forwards to the session singleton, which the list and module checks also use
                // through ConfigSession.Instance.
                return ConfigSession.Instance;
            }
        }

        #endregion
    }
}
