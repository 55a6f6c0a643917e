/*
 * Keeps two Guid-keyed dictionaries of measurements: light info records read from every XML
 * measurement file, and full measurement objects that are loaded only when a record is selected.
 * Selecting an ID loads the full object if needed and builds an editable clone, CopiedMeasurement,
 * which the views edit. Before the selection moves, unsaved edits in that clone lead to a save,
 * discard or cancel prompt. The filter and sort properties rebuild FilteredMeasurementInfos on
 * every read, and their setters raise change notifications so bound lists refresh. Save, copy and
 * delete keep files, pictures and the owning station's selection in step, and mediator messages
 * about sensors update the clone.
 */
namespace Commander.Core.Database.Models.Items.TQ
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Commander.Core.Base.Helpers;
    using Commander.Core.Base.Helpers.Database;
    using Commander.Core.Base.Helpers.File;
    using Commander.Core.Base.Helpers.Mediators;
    using Commander.Core.Base.Helpers.ProgramMode;
    using Commander.Core.Base.Helpers.TQ;
    using Commander.Core.Base.Helpers.UndoRedo;
    using Commander.Core.Base.Model.Config;
    using Commander.Core.Database.Converters.TQ;
    using Commander.Core.Database.Helper;
    using Commander.Core.Database.Helper.MelvatoData;
    using Commander.Core.Database.Helper.TQ.Commands;
    using Commander.Core.Database.Helper.TQ.Convert;
    using Commander.Core.Database.Helper.TQ.Events;
    using Commander.Core.Database.Helper.TQ.Lists;
    using Commander.Core.Database.Helper.TQ.Measurement;
    using Commander.Core.Database.Helper.TQ.Measurement.Xml;
    using Commander.Core.Database.Models.Items.Database;
    using Commander.Core.Lng;
    using MvvmCross;
    using MvvmCross.IoC;
    using MvvmCross.ViewModels;
    using Melvato.Core.Common.Helpers;
    using Melvato.Core.Common.Helpers.File;
    using Melvato.Core.Common.Helpers.Mediators;
    using Melvato.Core.Common.Helpers.Program;
    using Melvato.Core.Common.Helpers.Sort;
    using Melvato.Core.Common.Helpers.UserInteraction;
    using Melvato.Core.Common.Services;

    /// <summary>
    /// Derives from MvxNotifyPropertyChanged, so RaisePropertyChanged and RaiseAllPropertiesChanged
    /// come from the base class; callers that mutate the dictionaries directly must call
    /// UpdateProperties to refresh views.
    /// </summary>
    public class TQMeasurementsListObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Full measurement objects. Only AddMeasurement adds to this dictionary, and only when it
        /// is given a non-null measurement whose ID matches its info, so a key here is also a key
        /// in _measurementinfoobjects after that call.
        /// </summary>
        private readonly Dictionary<Guid, TQMeasurementObject> _measurementobjects =
             new Dictionary<Guid, TQMeasurementObject>();

        /// <summary>
        /// Info records for every known measurement file. MeasurementInfos and
        /// FilteredMeasurementInfos are built from these values, and a key here without a full
        /// object means the record is listed but not yet loaded.
        /// </summary>
        private readonly Dictionary<Guid, TQMeasurementInfoObject> _measurementinfoobjects =
             new Dictionary<Guid, TQMeasurementInfoObject>();

        /// <summary>
        /// Guid.Empty means nothing is selected. Outside Clear and the initial value, it is written
        /// only by the SelectedID setter.
        /// </summary>
        private Guid _selectedid = Guid.Empty;
        /// <summary>
        /// Holds the ID requested through SelectedMeasurementInfo while the asynchronous modified
        /// check runs; OnModifiedChecked reads it after the dialog has been answered.
        /// </summary>
        private Guid _checkid = Guid.Empty;
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;
        private readonly TQConvertObject Convert = TQConvertObject.Instance;
        /// <summary>
        /// While true, the SelectedID setter does not rebuild CopiedMeasurement and the Profiler
        /// branch does not load the full object. CheckModifiedAsync also shows no dialog.
        /// OnModifiedChecked sets it for two assignments only.
        /// </summary>
        private bool _keepcopied;
        /// <summary>
        /// Editable clone of the selected measurement, or a fresh unsaved measurement made by Add;
        /// null when nothing is being edited.
        /// </summary>
        private TQMeasurementObject _copiedmeasurement = null;
        /// <summary>
        /// Set when the user cancels the save prompt. The next CheckModifiedAsync then returns 98
        /// without asking and clears it. Selecting an ID whose full object is loaded also clears
        /// it.
        /// </summary>
        private bool _cancelled;

        // filter
        private string _filterstationid = "";
        private string _filterlocation = "";
        private string _filterwater = "";
        private string _filtersite = "";
        private string _filterdatetime = "";
        /// <summary>
        /// The enum filters use None to mean no filter, which matches the None entry that
        /// UpdateLists places first in each lookup list.
        /// </summary>
        private TQMeasurementModes _filtertqmeasurementmode = TQMeasurementModes.None;
        private TQInjectionModes _filterinjectionmode = TQInjectionModes.None;
        private TQAmplifierTypes _filteramplifiertype = TQAmplifierTypes.None;
        private TQMeasurementOriginTypes _filterorigin = TQMeasurementOriginTypes.None;
        /// <summary>
        /// Free-text filter that is matched against several columns at once; see FilterAllMethod.
        /// </summary>
        private string _filterall = "";

        /// <summary>
        /// Lookup lists for the enum filter choosers. UpdateLists fills each one with None mapped
        /// to empty text, followed by the entries of the matching singleton list.
        /// </summary>
        private readonly Dictionary<TQMeasurementModes, string>
            _filtertqmeasurementmodelist = new Dictionary<TQMeasurementModes, string>();

        private readonly Dictionary<TQInjectionModes, string>
            _filterinjectionmodelist = new Dictionary<TQInjectionModes, string>();
        private readonly Dictionary<TQAmplifierTypes, string>
            _filteramplifiertypelist = new Dictionary<TQAmplifierTypes, string>();
        private readonly Dictionary<TQMeasurementOriginTypes, string>
            _filteroriginlist = new Dictionary<TQMeasurementOriginTypes, string>();

        // sort
        private SortOrder _sortstationid = SortOrder.None;
        private SortOrder _sortlocation = SortOrder.None;
        private SortOrder _sortwater = SortOrder.None;
        private SortOrder _sortsite = SortOrder.None;
        /// <summary>
        /// Date descending is the only sort active at start, so the first list shows the newest
        /// records first. Each sort setter clears the others, so at most one sort field stays
        /// non-None.
        /// </summary>
        private SortOrder _sortdatetime = SortOrder.Descending;
        private SortOrder _sorttqmeasurementmode = SortOrder.None;
        private SortOrder _sortinjectionmode = SortOrder.None;
        private SortOrder _sortamplifiertype = SortOrder.None;
        private SortOrder _sortorigin = SortOrder.None;
        private SortOrder _sortdischarge = SortOrder.None;

        /// <summary>
        /// UpdateLists runs first so the filter choosers have entries even when init is false. With
        /// init false, no files are read and no mediator handlers are registered, so that instance
        /// ignores sensor messages.
        /// </summary>
        internal TQMeasurementsListObject(bool init)
        {
            UpdateLists();
            if (init)
            {
                // Registration happens after the infos load, so sensor messages are handled only
                // by instances constructed with init true.
                InitMeasurementInfos();
                Mediator.Register(MediatorConstants.MEDIATOR_TQ_SENSOR_ACTIVATION, OnSensorActivation);
                Mediator.Register(MediatorConstants.MEDIATOR_TQ_SENSOR_BACKGROUNDSHIFT, OnSensorBackgroundShift);
            }
        }

        /// <summary>
        /// Uses the cached info list when LoadInfos succeeds. Otherwise it rebuilds both
        /// dictionaries from the XML files in the data folder and then restores the previous
        /// selection if that ID was found again.
        /// </summary>
        internal void InitMeasurementInfos()
        {
            if (!LoadInfos())
            {
                // The selection is saved and cleared before the dictionaries are emptied. This way
                // SelectedID never refers to a missing entry while files load, and a non-empty old
                // ID takes the setter's last branch, which drops CopiedMeasurement.
                var selectedid = _selectedid;
                SelectedID = Guid.Empty;
                try
                {
                    _measurementobjects.Clear();
                    _measurementinfoobjects.Clear();
                    // Each file is loaded on its own, and its error code is ignored, so one
                    // unreadable file does not stop the scan.
                    foreach (var file in MelvatoDataHelpers.FileList(ProgramSession.Profiler, DataTypes.TQMeasurement))
                    {
                        // The extension is upper-cased, so ".xml" and ".Xml" are accepted too;
                        // files with any other extension are skipped.
                        if (Path.GetExtension(file).ToUpper() == ".XML")
                        {
                            LoadMeasurementInfo(file, false);
                        }
                    }
                }
                finally
                {
                    // The finally block merges station activity data and restores the selection
                    // even if a file load throws partway through the scan.
                    if (ConfigSession.ModuleRatingCurveActivations)
                    {
                        XmlTQMeasurementInfos.XmlLoadInfosStationActivity(_measurementinfoobjects);
                    }

                    // Restoring goes through the SelectedID setter. Because the full objects were
                    // cleared, the info branch runs, and in Profiler mode on Windows it reloads
                    // the full measurement and rebuilds the clone.
                    if (_measurementinfoobjects.ContainsKey(selectedid))
                    {
                        SelectedID = selectedid;
                    }
                }
            }
        }

        /// <summary>
        /// Adds or replaces the info records from one station's files without clearing records of
        /// other stations. It raises no notifications, so callers must call UpdateProperties
        /// afterwards.
        /// </summary>
        internal void InitMeasurementInfosStation(DatabaseStationObject station)
        {
            foreach (var file in MelvatoDataHelpers.StationFileList(ProgramSession.Profiler, DataTypes.TQMeasurement, station))
            {
                if (Path.GetExtension(file).ToUpper() == ".XML")
                {
                    LoadMeasurementInfo(file, false);
                }
            }
        }

        #region measurementobjects

        /// <summary>
        /// Returns the live dictionary, not a copy; changes made through it are not announced to
        /// views.
        /// </summary>
        public Dictionary<Guid, TQMeasurementObject> MeasurementObjects => _measurementobjects;

        public Dictionary<Guid, TQMeasurementInfoObject> MeasurementInfoObjects => _measurementinfoobjects;

        #endregion measurementobjects

        #region measurement

        /// <summary>
        /// Built anew on every read from the dictionary values and then sorted. When no sort is
        /// active, dictionary enumeration order is used unchanged.
        /// </summary>
        public ObservableCollection<TQMeasurementInfoObject> MeasurementInfos =>
            GetSortedMeasurementInfos(new ObservableCollection<TQMeasurementInfoObject>(_measurementinfoobjects.Values));

        /// <summary>
        /// Runs sorting and then filtering each time it is read, so Delete and UpdateProperties,
        /// which read it several times, repeat that work each time.
        /// </summary>
        public ObservableCollection<TQMeasurementInfoObject> FilteredMeasurementInfos =>
            GetFilteredMeasurementInfos(MeasurementInfos);

        public int Count => MeasurementInfoObjects.Count;

        public Guid SelectedID
        {
            get => _selectedid;
            set
            {
                // Assigning the current ID changes nothing and only re-raises
                // SelectedMeasurementInfo; see the else branch below.
                if (_selectedid != value)
                {
                    // The full object is already loaded. The ID is stored and then, unless
                    // _keepcopied holds, UpdateCopiedMeasurement rebuilds the editable clone and
                    // raises the change notifications.
                    if (MeasurementObjects.ContainsKey(value))
                    {
                        _cancelled = false;
                        _selectedid = value;
                        if (_keepcopied)
                        {
                            // During the revert in OnModifiedChecked, only the selection
                            // properties are raised, so the clone keeps its unsaved edits.
                            RaisePropertyChanged(() => SelectedID);
                            RaisePropertyChanged(() => SelectedMeasurement);
                            RaisePropertyChanged(() => SelectedMeasurementInfo);
                        }
                        else
                        {
                            UpdateCopiedMeasurement();
                        }
                    }
                    else if (MeasurementInfoObjects.ContainsKey(value))
                    {
                        // Only the info is known. The full object is loaded here only in Profiler
                        // mode, in a Profiler session on Windows, and when _keepcopied is false.
                        // In every other case the ID is stored without a full object, so
                        // SelectedMeasurement stays null.
                        if (Config.ProgramMode == ProgramMode.Profiler)
                        {
                            if (!_keepcopied && Config.ProgramSession == ProgramSession.Profiler &&
                                Config.ProgramPlatform == ProgramPlatform.Windows &&
                                LoadMeasurement(MeasurementInfoObjects[value]) == 0)
                            {
                                // On a successful load AddMeasurement has stored the full object,
                                // but _selectedid still differs from value, so this re-entry takes
                                // the first branch and builds the clone.
                                SelectedID = value;
                            }
                            else
                            {
                                _selectedid = value;
                                RaiseAllPropertiesChanged();
                            }
                        }
                        else
                        {
                            _selectedid = value;
                            RaiseAllPropertiesChanged();
                        }
                    }
                    else
                    {
                        // Unknown ID, Guid.Empty included: the selection is cleared and the
                        // session's measurement mode, injection mode and edit type go back to
                        // None. The calibration display returns to Plot unless the configuration
                        // asks to keep it.
                        _selectedid = value;
                        CopiedMeasurement = null;
                        ConfigSession.TQMeasurementMode = TQMeasurementModes.None;
                        ConfigSession.InjectionMode = TQInjectionModes.None;
                        ConfigSession.TQMeasurementEditType = TQMeasurementEditTypes.None;
                        if (!Config.CalibrationKeepDisplayType)
                        {
                            ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
                        }

                        RaiseAllPropertiesChanged();
                    }
                }
                else
                {
                    // Reassigning the same ID re-announces SelectedMeasurementInfo, which lets a
                    // list whose highlighted row has moved snap back to the real selection.
                    RaisePropertyChanged(() => SelectedMeasurementInfo);
                }
            }
        }

        /// <summary>
        /// Null when the record is known only by its info, even though SelectedMeasurementInfo is
        /// then non-null.
        /// </summary>
        public TQMeasurementObject SelectedMeasurement =>
            MeasurementObjects.ContainsKey(SelectedID) ? MeasurementObjects[SelectedID] : null;

        public TQMeasurementInfoObject SelectedMeasurementInfo
        {
            get => !MeasurementInfoObjects.ContainsKey(SelectedID) ? null : MeasurementInfoObjects[SelectedID];
            // Entry point for list selection. A different, known ID starts the asynchronous save
            // check and the setter returns before the selection changes. Null clears the selection
            // directly through SelectedID without any save prompt.
            set
            {
                if (value != null)
                {
                    // The same ID, or an ID missing from the info dictionary, is ignored.
                    if (SelectedID != value.ID && MeasurementInfoObjects.ContainsKey(value.ID))
                    {
                        _cancelled = false;
                        // The target is kept in a field because the check finishes after this
                        // setter has returned.
                        _checkid = value.ID;

                        CheckModifiedThenSelect();
                    }
                }
                else
                {
                    SelectedID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// An async void method lets a property setter start the dialog. The setter cannot await
        /// it, and exceptions are not returned to the setter's caller.
        /// </summary>
        private async void CheckModifiedThenSelect()
        {
            var checkmodified = await CheckModifiedAsync();
            OnModifiedChecked(checkmodified);
        }

        /// <summary>
        /// A result of 0 means the edits were saved, discarded, or absent, so the requested ID is
        /// selected. Any other result, such as a cancel or a failed save, keeps the old selection.
        /// The ID is switched to the requested one and straight back with _keepcopied set, so a
        /// view that had already moved to the new row is told to return to the old one, and the
        /// clone keeps its edits.
        /// </summary>
        private void OnModifiedChecked(int result)
        {
            if (result == 0)
            {
                SelectedID = _checkid;
            }
            else
            {
                var idold = SelectedID;
                _keepcopied = true; // prevent confirm save measurement dialog show
                SelectedID = _checkid;
                SelectedID = idold;
                _keepcopied = false;
            }
        }

        public TQMeasurementObject CopiedMeasurement
        {
            get => _copiedmeasurement;
            set
            {
                // Assigning the same instance still raises the notification, which
                // UpdateCopiedMeasurement relies on when it replaces the clone.
                _copiedmeasurement = value;
                RaisePropertyChanged(() => CopiedMeasurement);
            }
        }

        public bool Cancelled
        {
            // Write-only. It lets callers set or clear the pending-cancel state that
            // CheckModifiedAsync consults.
            set => _cancelled = value;
        }

        /// <summary>
        /// This blocks the calling thread until the dialog is answered.
        /// </summary>
        public int CheckModified()
        {
            return CheckModifiedAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns 0 when the caller may proceed, 98 after a cancel, or the result of Save. The
        /// dialog appears only when a clone exists, it has unsaved changes, _keepcopied is false,
        /// and no cancel is pending.
        /// </summary>
        public async Task<int> CheckModifiedAsync()
        {
            if (CopiedMeasurement != null && CopiedMeasurement.Modified && !_keepcopied && !_cancelled)
            {
                switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(
                    LngMng.GetString("QstMeasurementSaveChanges"),
                    LngMng.GetString("MsgTitleConfirmation"),
                    LngMng.GetString("ButtonYes"),
                    LngMng.GetString("ButtonNo"),
                    LngMng.GetString("ButtonCancel")))
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        // save
                        return await Save(CopiedMeasurement, true);
                    case ConfirmThreeButtonsResponse.No:
                        // no save
                        if (SelectedMeasurementInfo != null)
                        {
                            // Discarding copies the stored measurement back over the clone, then
                            // resets the session modes from its setup and rebuilds the calibration
                            // plots to match the restored data.
                            CopiedMeasurement.CopyFrom(SelectedMeasurement);
                            ConfigSession.TQMeasurementMode = SelectedMeasurement.MeasurementSetup.TQMeasurementMode;
                            ConfigSession.InjectionMode = SelectedMeasurement.MeasurementSetup.InjectionMode;
                            ConfigSession.TQMeasurementEditType = TQMeasurementEditTypes.None;
                            if (!Config.CalibrationKeepDisplayType)
                            {
                                ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
                            }

                            DatabaseListModel.Instance.RecreateCalibrationPlots(ConfigSession.DataType);

                            UpdateProperties();
                        }
                        else
                        {
                            // With no selected info, the clone is an unsaved measurement from Add,
                            // so discarding drops it.
                            CopiedMeasurement = null;
                        }

                        break;
                    // Cancel, and any response other than Yes or No, records the cancel so the
                    // next check also returns 98 once without asking.
                    default:
                        // cancel
                        _cancelled = true;
                        return 98;
                }
            }
            else
            {
                // Reached when nothing needs saving or a cancel is pending. A pending cancel is
                // consumed here: after a cancel the next call returns 98 without a dialog, and the
                // call after that behaves normally.
                if (_cancelled)
                {
                    _cancelled = false;
                    return 98;
                }

                _cancelled = false;
            }

            return 0;
        }

        /// <summary>
        /// Asks about unsaved edits first and returns that result. Only when it is 0 is the
        /// selection cleared and a fresh clone created.
        /// </summary>
        public async Task<int> Add()
        {
            var chk = await CheckModifiedAsync();
            if (chk == 0)
            {
                // Null takes the direct path in the setter, so no second save prompt appears after
                // the check just done.
                SelectedMeasurementInfo = null;

                // Copy is true and FileName is empty, so Save writes it as a new record. It checks
                // the station first and skips the save-as-copy confirmation.
                CopiedMeasurement = new TQMeasurementObject {ID = Guid.NewGuid(), Copy = true};
            }
                
            return chk;
        }

        /// <summary>
        /// Returns -1052 when nothing is being edited. Otherwise it offers to save the current
        /// clone, unsaved edits included, as a new record.
        /// </summary>
        public async Task<int> Copy()
        {
            if (CopiedMeasurement == null)
            {
                return -1052;
            }

            return await SaveCopyConfirmation(CopiedMeasurement);
        }

        public async Task<int> Delete(TQMeasurementObject measurement)
        {
            // Forwards to the asynchronous helper and returns its result code; the Guid overload
            // further down works on this list's dictionaries directly.
            return await TQMeasurementAsyncHelper.Delete(measurement);
        }

        public async Task<int> Delete(TQMeasurementInfoObject measurementinfo)
        {
            return await TQMeasurementAsyncHelper.Delete(measurementinfo);
        }

        public async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            return await TQMeasurementAsyncHelper.DeleteItems(items);
        }

        /// <summary>
        /// New records, which have no FileName, first need their station in the station list.
        /// Original records saved with copy set go to SaveCopyConfirmation. Existing files are
        /// saved in place, and old files are cleaned up when the target directory has changed.
        /// </summary>
        public async Task<int> Save(TQMeasurementObject measurement, bool copy)
        {
            if (string.IsNullOrEmpty(measurement.FileName))
            {
                // The station check applies only to records never saved before, since a saved
                // record already has a FileName.
                if (!DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(measurement.MeasurementSetup
                    .Station.StationID))
                {
                    // Starts at 98, so declining the dialog, a null station from the builder, and
                    // a failed station save all lead to the alert and return 98.
                    var ok = 98;
                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                        LngMng.GetString("QstImportCreateStation"),
                        LngMng.GetString("MsgTitleConfirmation"),
                        LngMng.GetString("ButtonOk"),
                        LngMng.GetString("ButtonCancel")))
                    {
                        var stationnew = MelvatoDataHelpers.Station(measurement.MeasurementSetup.Station);
                        if (stationnew != null)
                        {
                            ok = await DatabaseListModel.Instance.StationsList.Save(stationnew, null);
                        }
                    }

                    if (ok != 0)
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgBaseNotSaved"), null,
                            LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                        return 98;
                    }
                }
            }

            // For example, Save(original, true) from the save prompt never touches the original's
            // file; it asks to write a clone with a new ID.
            if (copy && !measurement.Copy)
            {
                return await SaveCopyConfirmation(measurement);
            }

            if (!string.IsNullOrEmpty(measurement.FileName))
            {
                var pathchanged = false;
                var oldfilename = measurement.FileName;

                // The target file name is derived from the measurement's current data, so changing
                // its station can move the file to another folder.
                var filename = XmlTQMeasurementHelper.XmlFilename(measurement);
                // Only the directories are compared, ignoring case. The old file is removed below
                // only when the directory differs.
                if (!Path.GetDirectoryName(oldfilename).Equals(Path.GetDirectoryName(filename),
                    StringComparison.OrdinalIgnoreCase))
                {
                    pathchanged = true;
                }

                // The new file is written first, and the old one is deleted only after a
                // successful save, so a failed save leaves the old file in place.
                var error = await TQMeasurementAsyncHelper.SaveMeasurement(measurement);
                if (error == 0)
                {
                    if (pathchanged)
                    {
                        // check if old FileName exists
                        if (FileHelper.FileExists(oldfilename))
                        {
                            FileHelper.DeleteFile(oldfilename);
                        }

                        // check if picture exists
                        if (!string.IsNullOrEmpty(measurement.MeasurementSetup.Picture))
                        {
                            // The old picture is looked for two levels above the old file's
                            // folder, in the configured pictures subfolder. For old file
                            // D/S/T/m.xml, the three GetDirectoryName calls yield D/S/T, D/S and
                            // D, so the path checked is D/<pictures subfolder>/<picture file
                            // name>.
                            var oldfilepictur = Path.GetDirectoryName(oldfilename);
                            oldfilepictur = Path.GetDirectoryName(oldfilepictur);
                            oldfilepictur = Path.GetDirectoryName(oldfilepictur);
                            oldfilepictur = Path.Combine(oldfilepictur,
                                ConfigObject.Instance.MelvatoDataPicturesSubfolder);
                            oldfilepictur = Path.Combine(oldfilepictur,
                                Path.GetFileName(measurement.MeasurementSetup.Picture));
                            if (FileHelper.FileExists(oldfilepictur))
                            {
                                // The target is the picture folder of the station built from the
                                // measurement's setup, keeping the same file name.
                                var filepicnew = Path.Combine(
                                    MelvatoDataHelpers.PictureFolder(
                                        MelvatoDataHelpers.Station(measurement.MeasurementSetup.Station)),
                                    Path.GetFileName(measurement.MeasurementSetup.Picture));

                                // The picture is copied, and this code does not delete the old
                                // picture.
                                FileHelper.TryCopy(oldfilepictur, filepicnew, false);
                            }
                        }
                    }
                }

                return error;
            }

            // Records never saved before have no old file or picture to move.
            return await TQMeasurementAsyncHelper.SaveMeasurement(measurement);
        }

        /// <summary>
        /// Clones the measurement only after the user confirms. The clone gets a new ID, set after
        /// CopyFrom so that it does not share the source's key, and it is marked as a copy.
        /// Declining returns 98 and writes nothing.
        /// </summary>
        private async Task<int> SaveCopyConfirmation(TQMeasurementObject measurement)
        {
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                LngMng.GetString("QstCreateMeasurementCopy"),
                LngMng.GetString("MsgTitleConfirmation"),
                LngMng.GetString("ButtonOk"),
                LngMng.GetString("ButtonCancel")))
            {
                var copymeasurement = new TQMeasurementObject();
                copymeasurement.CopyFrom(measurement);
                copymeasurement.ID = Guid.NewGuid();
                copymeasurement.Copy = true;

                var error = await TQMeasurementAsyncHelper.SaveMeasurement(copymeasurement);
                if (error == 0)
                {
                    // The new ID is selected only after a successful save, through the SelectedID
                    // setter. Which branch runs depends on where the save helper registered the
                    // record.
                    SelectedID = copymeasurement.ID;
                }

                return error;
            }

            return 98;
        }

        /// <summary>
        /// Empties both dictionaries before clearing the selection, so the setter takes its
        /// unknown-ID branch and drops the clone. If the selection was already Guid.Empty, only
        /// SelectedMeasurementInfo is re-raised and the clone is kept.
        /// </summary>
        public void Clear()
        {
            MeasurementObjects.Clear();
            MeasurementInfoObjects.Clear();
            SelectedID = Guid.Empty;
        }

        public void UpdateProperties()
        {
            UpdateProperties(true);
        }

        /// <summary>
        /// Refreshes every list-related property. With select true and no full object for the
        /// current selection, it selects the first filtered row through SelectedMeasurementInfo,
        /// which runs the asynchronous save check. With select false the selection never changes.
        /// </summary>
        public void UpdateProperties(bool select)
        {
            RaisePropertyChanged(() => MeasurementObjects);
            RaisePropertyChanged(() => MeasurementInfoObjects);
            RaisePropertyChanged(() => MeasurementInfos);
            RaisePropertyChanged(() => FilteredMeasurementInfos);
            RaisePropertyChanged(() => Count);
            if (select && (SelectedMeasurement == null && FilteredMeasurementInfos.Count > 0))
            {
                SelectedMeasurementInfo = FilteredMeasurementInfos.First();
            }
            else
            {
                RaisePropertyChanged(() => SelectedID);
                RaisePropertyChanged(() => SelectedMeasurement);
                RaisePropertyChanged(() => SelectedMeasurementInfo);
                RaisePropertyChanged(() => CopiedMeasurement);
            }
        }

        /// <summary>
        /// Mediator handler for sensor activation. It acts only on the clone, so the stored
        /// measurement changes only when the clone is saved, and it ignores arguments of any other
        /// type.
        /// </summary>
        private void OnSensorActivation(object args)
        {
            if (CopiedMeasurement != null)
            {
                var activationargs = args as TQSensorActivationArgs;
                if (activationargs != null)
                {
                    CopiedMeasurement.SensorActivation(activationargs);

                    // A deactivated sensor that is currently selected is unselected, so the views
                    // stop showing an inactive sensor as selected.
                    if (!activationargs.Active)
                    {
                        if (CopiedMeasurement.SelectedSensor != null)
                        {
                            if (CopiedMeasurement.SelectedSensor.SensorID == activationargs.SensorId)
                            {
                                CopiedMeasurement.SelectedSensor = null;
                            }
                        }
                    }

                    // The mean discharge is recomputed after activation changes, and the active
                    // results are re-announced on the clone itself, not on this list.
                    CopiedMeasurement.CalculateDischargeMean();
                    CopiedMeasurement.RaisePropertyChanged(() => CopiedMeasurement.ActiveMeasurementResults);
                }
            }
        }

        /// <summary>
        /// Mediator handler for background time shifts. A shift is recorded only when it targets
        /// the clone's selected sensor, and the shift is added to the clone's undo history as a
        /// command. Shifts for other sensors are dropped.
        /// </summary>
        private void OnSensorBackgroundShift(object args)
        {
            if (CopiedMeasurement != null)
            {
                var shiftargs = args as TQSensorBackgroundShiftArgs;
                if (shiftargs != null)
                {
                    if (CopiedMeasurement.SelectedSensor != null)
                    {
                        if (CopiedMeasurement.SelectedSensor.SensorID == shiftargs.SensorId)
                        {
                            CopiedMeasurement.UndoRedo.AddCommand(new TQMoveBackgroundTimeCommand(CopiedMeasurement,
                                shiftargs.SensorId, shiftargs.DeltaOffset));
                        }
                    }
                }
            }
        }

        #endregion measurement

        #region filter

        /// <summary>
        /// Each filter setter stores the value without comparing it, then re-announces the filter
        /// and FilteredMeasurementInfos, so the list is filtered again on every assignment.
        /// </summary>
        public string FilterStationID
        {
            get => _filterstationid;
            set
            {
                _filterstationid = value;
                RaisePropertyChanged(() => FilterStationID);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public string FilterLocation
        {
            get => _filterlocation;
            set
            {
                _filterlocation = value;
                RaisePropertyChanged(() => FilterLocation);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public string FilterWater
        {
            get => _filterwater;
            set
            {
                _filterwater = value;
                RaisePropertyChanged(() => FilterWater);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public string FilterSite
        {
            get => _filtersite;
            set
            {
                _filtersite = value;
                RaisePropertyChanged(() => FilterSite);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public string FilterDateTime
        {
            get => _filterdatetime;
            set
            {
                _filterdatetime = value;
                RaisePropertyChanged(() => FilterDateTime);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        /// <summary>
        /// None shows all modes. The chooser binds through SelectedFilterTQMeasurementMode, which
        /// maps to this property.
        /// </summary>
        public TQMeasurementModes FilterTQMeasurementMode
        {
            get => _filtertqmeasurementmode;
            set
            { 
                _filtertqmeasurementmode = value;
                RaisePropertyChanged(() => FilterTQMeasurementMode);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public TQInjectionModes FilterInjectionMode
        {
            get => _filterinjectionmode;
            set
            { 
                _filterinjectionmode = value;
                RaisePropertyChanged(() => FilterInjectionMode);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public TQAmplifierTypes FilterAmplifierType
        {
            get => _filteramplifiertype;
            set
            { 
                _filteramplifiertype = value;
                RaisePropertyChanged(() => FilterAmplifierType);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public TQMeasurementOriginTypes FilterOrigin
        {
            get => _filterorigin;
            set
            { 
                _filterorigin = value;
                RaisePropertyChanged(() => FilterOrigin);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        /// <summary>
        /// Matched against several text columns at once; see FilterAllMethod.
        /// </summary>
        public string FilterAll
        {
            get => _filterall;
            set
            {
                _filterall = value;
                RaisePropertyChanged(() => FilterAll);
                RaisePropertyChanged(() => FilteredMeasurementInfos);
            }
        }

        public Dictionary<TQMeasurementModes, string> FilterTQMeasurementModeList => _filtertqmeasurementmodelist;

        /// <summary>
        /// Returns the list entry whose key matches the current filter. If the key is missing from
        /// the list, for example before UpdateLists has added it, it builds a pair whose text comes
        /// from the value converter. The setter forwards only the key.
        /// </summary>
        public KeyValuePair<TQMeasurementModes, string> SelectedFilterTQMeasurementMode
        {
            get
            {
                foreach (var item in FilterTQMeasurementModeList)
                {
                    if (item.Key == FilterTQMeasurementMode)
                    {
                        return item;
                    }
                }

                var converter = new TQMeasurementModesValueConverter();
                return new KeyValuePair<TQMeasurementModes, string>(FilterTQMeasurementMode,
                    (string) converter.Convert(FilterTQMeasurementMode, null, null, null));
            }
            set => FilterTQMeasurementMode = value.Key;
        }

        public Dictionary<TQInjectionModes, string> FilterInjectionModeList => _filterinjectionmodelist;

        /// <summary>
        /// Same lookup as the measurement-mode chooser, using the injection mode list and
        /// converter.
        /// </summary>
        public KeyValuePair<TQInjectionModes, string> SelectedFilterInjectionMode
        {
            get
            {
                foreach (var item in FilterInjectionModeList)
                {
                    if (item.Key == FilterInjectionMode)
                    {
                        return item;
                    }
                }

                var converter = new TQInjectionModeValueConverter();
                return new KeyValuePair<TQInjectionModes, string>(FilterInjectionMode,
                    (string) converter.Convert(FilterInjectionMode, null, null, null));
            }
            set => FilterInjectionMode = value.Key;
        }

        public Dictionary<TQAmplifierTypes, string> FilterAmplifierTypeList => _filteramplifiertypelist;

        /// <summary>
        /// Same lookup, using the amplifier type list and converter.
        /// </summary>
        public KeyValuePair<TQAmplifierTypes, string> SelectedFilterAmplifierType
        {
            get
            {
                foreach (var item in FilterAmplifierTypeList)
                {
                    if (item.Key == FilterAmplifierType)
                    {
                        return item;
                    }
                }

                var converter = new TQAmplifierTypeValueConverter();
                return new KeyValuePair<TQAmplifierTypes, string>(FilterAmplifierType,
                    (string) converter.Convert(FilterAmplifierType, null, null, null));
            }
            set => FilterAmplifierType = value.Key;
        }

        public Dictionary<TQMeasurementOriginTypes, string> FilterOriginList => _filteroriginlist;

        /// <summary>
        /// Same lookup, using the origin list and converter.
        /// </summary>
        public KeyValuePair<TQMeasurementOriginTypes, string> SelectedFilterOrigin
        {
            get
            {
                foreach (var item in FilterOriginList)
                {
                    if (item.Key == FilterOrigin)
                    {
                        return item;
                    }
                }

                var converter = new TQMeasurementOriginValueConverter();
                return new KeyValuePair<TQMeasurementOriginTypes, string>(FilterOrigin,
                    (string) converter.Convert(FilterOrigin, null, null, null));
            }
            set => FilterOrigin = value.Key;
        }

        /// <summary>
        /// A null record or a null filter rejects the record, and an empty filter accepts it.
        /// Otherwise the match is a substring test on upper-cased text: filter "ab" matches station
        /// "XAB12". Unlike the other text filters, this one ignores the column visibility settings.
        /// </summary>
        private bool FilterStationIDMethod(TQMeasurementInfoObject measurementinfo, string stationid)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (stationid == null)
            {
                return false;
            }

            if (stationid.Equals(string.Empty))
            {
                return true;
            }

            return measurementinfo.StationID.ToUpper().Contains(stationid.ToUpper());
        }

        private bool FilterLocationMethod(TQMeasurementInfoObject measurementinfo, string location)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (location == null)
            {
                return false;
            }

            // When the column is hidden, its filter text is ignored, so text left over from a
            // hidden column cannot hide rows.
            if (!Config.TQMeasurementColumnLocation)
            {
                return true;
            }

            if (location.Equals(string.Empty))
            {
                return true;
            }

            return measurementinfo.Location.ToUpper().Contains(location.ToUpper());
        }

        private bool FilterWaterMethod(TQMeasurementInfoObject measurementinfo, string water)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (water == null)
            {
                return false;
            }

            if (!Config.TQMeasurementColumnWater)
            {
                return true;
            }

            if (water.Equals(string.Empty))
            {
                return true;
            }

            return measurementinfo.Water.ToUpper().Contains(water.ToUpper());
        }

        private bool FilterSiteMethod(TQMeasurementInfoObject measurementinfo, string site)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (site == null)
            {
                return false;
            }

            if (!Config.TQMeasurementColumnSite)
            {
                return true;
            }

            if (site.Equals(string.Empty))
            {
                return true;
            }

            return measurementinfo.Site.ToUpper().Contains(site.ToUpper());
        }

        private bool FilterDateTimeMethod(TQMeasurementInfoObject measurementinfo, string datetime)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (datetime == null)
            {
                return false;
            }

            if (!Config.TQMeasurementColumnDateTime)
            {
                return true;
            }

            if (datetime == "")
            {
                return true;
            }

            // The text is compared with the creation time formatted by the converter's
            // DateTimeMinute, so matches depend on that format rather than on the raw DateTime.
            return Convert.DateTimeMinute(measurementinfo.CreationTime).ToUpper().Contains(datetime.ToUpper());
        }

        /// <summary>
        /// For enum filters, None or a hidden column accepts every record. Otherwise the mode must
        /// be equal.
        /// </summary>
        private bool FilterTQMeasurementModeMethod(TQMeasurementInfoObject measurementinfo, TQMeasurementModes tqmeasurementmode)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (!Config.TQMeasurementColumnTQMeasurementMode)
            {
                return true;
            }

            if (tqmeasurementmode == TQMeasurementModes.None)
            {
                return true;
            }

            return measurementinfo.TQMeasurementMode == tqmeasurementmode;
        }

        private bool FilterTQInjectionModeMethod(TQMeasurementInfoObject measurementinfo, TQInjectionModes injectionmode)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (!Config.TQMeasurementColumnInjectionMode)
            {
                return true;
            }

            if (injectionmode == TQInjectionModes.None)
            {
                return true;
            }

            return measurementinfo.InjectionMode == injectionmode;
        }

        private bool FilterAmplifierTypeMethod(TQMeasurementInfoObject measurementinfo, TQAmplifierTypes amplifiertype)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (!Config.TQMeasurementColumnAmplifierType)
            {
                return true;
            }

            if (amplifiertype == TQAmplifierTypes.None)
            {
                return true;
            }

            // Tests the record's AmplifierTypes collection, so a record with several amplifier
            // types passes if any one matches. Sorting, by contrast, uses the single AmplifierType
            // value.
            return measurementinfo.AmplifierTypes.Contains(amplifiertype);
        }

        private bool FilterOriginMethod(TQMeasurementInfoObject measurementinfo, TQMeasurementOriginTypes measurementorigin)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (!Config.TQMeasurementColumnOrigin)
            {
                return true;
            }

            if (measurementorigin == TQMeasurementOriginTypes.None)
            {
                return true;
            }

            switch (measurementorigin)
            {
                case TQMeasurementOriginTypes.None: return true;
                // Original keeps records whose Copy flag is false, Copy keeps those where it is
                // true, and any other enum value rejects the record.
                case TQMeasurementOriginTypes.Original: return !measurementinfo.Copy;
                case TQMeasurementOriginTypes.Copy: return measurementinfo.Copy;
            }

            return false;
        }

        /// <summary>
        /// An OR across columns. Station ID is always searched, while location, water and site are
        /// searched only when their columns are shown. Date and the enum columns are never searched
        /// here.
        /// </summary>
        private bool FilterAllMethod(TQMeasurementInfoObject measurementinfo, string filter)
        {
            if (measurementinfo == null)
            {
                return false;
            }

            if (filter == null)
            {
                return false;
            }

            if (filter.Equals(string.Empty))
            {
                return true;
            }

            if (measurementinfo.StationID.ToUpper().Contains(filter.ToUpper()))
            {
                return true;
            }

            if (Config.TQMeasurementColumnLocation)
            {
                if (measurementinfo.Location.ToUpper().Contains(filter.ToUpper()))
                {
                    return true;
                }
            }

            if (Config.TQMeasurementColumnWater)
            {
                if (measurementinfo.Water.ToUpper().Contains(filter.ToUpper()))
                {
                    return true;
                }
            }

            if (Config.TQMeasurementColumnSite)
            {
                if (measurementinfo.Site.ToUpper().Contains(filter.ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Where keeps the input order, so the filtered list keeps the active sort.
        /// </summary>
        private ObservableCollection<TQMeasurementInfoObject> GetFilteredMeasurementInfos(
            ObservableCollection<TQMeasurementInfoObject> measurementinfos)
        {
            var measurementinfoscollection =
                new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.Where(measurementinfo => ApplyFilter(measurementinfo)));

            return measurementinfoscollection;
        }

        /// <summary>
        /// An AND of every filter; evaluation stops at the first filter that rejects the record.
        /// </summary>
        private bool ApplyFilter(TQMeasurementInfoObject measurementinfo)
        {
            return FilterStationIDMethod(measurementinfo, FilterStationID) &&
                   FilterLocationMethod(measurementinfo, FilterLocation) &&
                   FilterWaterMethod(measurementinfo, FilterWater) &&
                   FilterSiteMethod(measurementinfo, FilterSite) &&
                   FilterDateTimeMethod(measurementinfo, FilterDateTime) &&
                   FilterTQMeasurementModeMethod(measurementinfo, FilterTQMeasurementMode) &&
                   FilterTQInjectionModeMethod(measurementinfo, FilterInjectionMode) &&
                   FilterAmplifierTypeMethod(measurementinfo, FilterAmplifierType) &&
                   FilterOriginMethod(measurementinfo, FilterOrigin) &&
                   FilterAllMethod(measurementinfo, FilterAll);
        }

        /// <summary>
        /// Clears each filter that would hide the given record, so a newly selected record stays
        /// visible in the filtered list. For the enum filters, the chooser properties are also
        /// re-announced. A null record fails every check, so every filter is reset.
        /// </summary>
        private void ApplyFilterReset(TQMeasurementInfoObject measurementinfo)
        {
            if (!FilterStationIDMethod(measurementinfo, FilterStationID))
            {
                FilterStationID = "";
            }

            if (!FilterLocationMethod(measurementinfo, FilterLocation))
            {
                FilterLocation = "";
            }

            if (!FilterWaterMethod(measurementinfo, FilterWater))
            {
                FilterWater = "";
            }

            if (!FilterSiteMethod(measurementinfo, FilterSite))
            {
                FilterSite = "";
            }

            if (!FilterDateTimeMethod(measurementinfo, FilterDateTime))
            {
                FilterDateTime = "";
            }

            if (!FilterTQMeasurementModeMethod(measurementinfo, FilterTQMeasurementMode))
            {
                FilterTQMeasurementMode = TQMeasurementModes.None;
                RaisePropertyChanged(() => SelectedFilterTQMeasurementMode);
            }

            if (!FilterTQInjectionModeMethod(measurementinfo, FilterInjectionMode))
            {
                FilterInjectionMode = TQInjectionModes.None;
                RaisePropertyChanged(() => SelectedFilterInjectionMode);
            }

            if (!FilterAmplifierTypeMethod(measurementinfo, FilterAmplifierType))
            {
                FilterAmplifierType = TQAmplifierTypes.None;
                RaisePropertyChanged(() => SelectedFilterAmplifierType);
            }

            if (!FilterOriginMethod(measurementinfo, FilterOrigin))
            {
                FilterOrigin = TQMeasurementOriginTypes.None;
                RaisePropertyChanged(() => SelectedFilterOrigin);
            }

            if (!FilterAllMethod(measurementinfo, FilterAll))
            {
                FilterAll = "";
            }
        }

        /// <summary>
        /// Each assignment goes through its setter, so FilteredMeasurementInfos is announced once
        /// for each of the ten filters.
        /// </summary>
        public void ResetFilter()
        {
            FilterStationID = "";
            FilterLocation = "";
            FilterWater = "";
            FilterSite = "";
            FilterDateTime = "";
            FilterTQMeasurementMode = TQMeasurementModes.None;
            FilterInjectionMode = TQInjectionModes.None;
            FilterAmplifierType = TQAmplifierTypes.None;
            FilterOrigin = TQMeasurementOriginTypes.None;
            FilterAll = "";
        }

        #endregion filter

        #region sort

        /// <summary>
        /// Only Ascending or Descending is stored, and storing one first clears every other sort
        /// field; for example, setting SortWater to Ascending turns the default date sort to None.
        /// Any other value is not stored, so assigning None cannot clear the active sort, though
        /// all sort properties are still re-announced.
        /// </summary>
        public SortOrder SortStationID
        {
            get => _sortstationid;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortstationid = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortLocation
        {
            get => _sortlocation;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortlocation = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortWater
        {
            get => _sortwater;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortwater = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortSite
        {
            get => _sortsite;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortsite = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortDateTime
        {
            get => _sortdatetime;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortdatetime = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortTQMeasurementMode
        {
            get => _sorttqmeasurementmode;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sorttqmeasurementmode = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortInjectionMode
        {
            get => _sortinjectionmode;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortinjectionmode = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortAmplifierType
        {
            get => _sortamplifiertype;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortamplifiertype = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortOrigin
        {
            get => _sortorigin;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortorigin = value;
                }

                SortPropertyChanged();
            }
        }

        public SortOrder SortDischarge
        {
            get => _sortdischarge;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortdischarge = value;
                }

                SortPropertyChanged();
            }
        }

        /// <summary>
        /// Writes the fields directly and raises nothing; callers follow it with
        /// SortPropertyChanged.
        /// </summary>
        private void SortPropertyReset()
        {
            _sortstationid = SortOrder.None;
            _sortlocation = SortOrder.None;
            _sortwater = SortOrder.None;
            _sortsite = SortOrder.None;
            _sortdatetime = SortOrder.None;
            _sorttqmeasurementmode = SortOrder.None;
            _sortinjectionmode = SortOrder.None;
            _sortamplifiertype = SortOrder.None;
            _sortorigin = SortOrder.None;
            _sortdischarge = SortOrder.None;
        }

        /// <summary>
        /// Besides every sort property, it re-announces both lists, which makes the views read them
        /// again and so sort them again.
        /// </summary>
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => SortStationID);
            RaisePropertyChanged(() => SortLocation);
            RaisePropertyChanged(() => SortWater);
            RaisePropertyChanged(() => SortSite);
            RaisePropertyChanged(() => SortDateTime);
            RaisePropertyChanged(() => SortTQMeasurementMode);
            RaisePropertyChanged(() => SortInjectionMode);
            RaisePropertyChanged(() => SortAmplifierType);
            RaisePropertyChanged(() => SortOrigin);
            RaisePropertyChanged(() => SortDischarge);
            RaisePropertyChanged(() => MeasurementInfos);
            RaisePropertyChanged(() => FilteredMeasurementInfos);
        }

        /// <summary>
        /// Checks the sort fields in a fixed order and applies the first active one. Text columns
        /// break ties by the newest creation time and then by copies first, since ThenByDescending
        /// on a bool puts true first. A date sort breaks ties by station ID. Enum, origin and
        /// discharge sorts have no tie-breaker, and because LINQ ordering is stable, tied records
        /// keep their input order.
        /// </summary>
        private ObservableCollection<TQMeasurementInfoObject> GetSortedMeasurementInfos(
            ObservableCollection<TQMeasurementInfoObject> measurementinfos)
        {
            // station id
            if (SortStationID == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.StationID).ThenByDescending(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            if (SortStationID == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.StationID).ThenByDescending(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            // location
            if (SortLocation == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.Location).ThenByDescending(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            if (SortLocation == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.Location).ThenByDescending(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            // water
            if (SortWater == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.Water).ThenByDescending(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            if (SortWater == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.Water).ThenByDescending(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            // site
            if (SortSite == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.Site).ThenByDescending(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            if (SortSite == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.Site).ThenBy(x => x.CreationTime)
                        .ThenByDescending(x => x.Copy));
            }

            // datetime
            if (SortDateTime == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.CreationTime).ThenBy(x => x.StationID)
                        .ThenByDescending(x => x.Copy));
            }

            if (SortDateTime == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.CreationTime).ThenBy(x => x.StationID)
                        .ThenByDescending(x => x.Copy));
            }

            // tqmeasurementmode
            if (SortTQMeasurementMode == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.TQMeasurementMode));
            }

            if (SortTQMeasurementMode == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.TQMeasurementMode));
            }

            // injectionmode
            if (SortInjectionMode == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.InjectionMode));
            }

            if (SortInjectionMode == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.InjectionMode));
            }

            // amplifiertype
            if (SortAmplifierType == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.AmplifierType));
            }

            if (SortAmplifierType == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.AmplifierType));
            }

            // origin
            if (SortOrigin == SortOrder.Ascending)
            {
                // Ascending on the bool puts originals (false) before copies (true).
                return new ObservableCollection<TQMeasurementInfoObject>(measurementinfos.OrderBy(x => x.Copy));
            }

            if (SortOrigin == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.Copy));
            }

            // discharge
            if (SortDischarge == SortOrder.Ascending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderBy(x => x.DischargeMean));
            }

            if (SortDischarge == SortOrder.Descending)
            {
                return new ObservableCollection<TQMeasurementInfoObject>(
                    measurementinfos.OrderByDescending(x => x.DischargeMean));
            }

            // default
            return measurementinfos;
        }

        #endregion sort

        #region infos

        /// <summary>
        /// Parses one info XML file into a new info record. The fendeza flag is passed through to
        /// the loader. On success the record is added or replaced by its ID; otherwise the loader's
        /// error is returned and nothing is stored.
        /// </summary>
        public int LoadMeasurementInfo(string filename, bool fendeza)
        {
            var measurementinfo = new TQMeasurementInfoObject();
            var error = XmlTQMeasurementLoad.LoadMeasurementInfoXmlFile(filename, measurementinfo, fendeza);
            if (error == 0)
            {
                error = AddMeasurement(measurementinfo, null);
            }

            return error;
        }

        /// <summary>
        /// Reads the full measurement from the info's FileName and stores it together with the
        /// info. If the file's ID differs from the info's ID, AddMeasurement returns -1120 and
        /// neither dictionary changes.
        /// </summary>
        public int LoadMeasurement(TQMeasurementInfoObject measurementinfo)
        {
            var measurement = new TQMeasurementObject();
            var error = XmlTQMeasurementLoad.LoadMeasurementXmlFile(measurementinfo.FileName, measurement);
            if (error == 0)
            {
                error = AddMeasurement(measurementinfo, measurement);
            }

            return error;
        }

        /// <summary>
        /// Uses the file type helper instead of the extension test used in InitMeasurementInfos,
        /// and it ignores per-file errors. The final UpdateProperties may select the first filtered
        /// row.
        /// </summary>
        public void LoadMeasurementInfos(List<string> files, bool fendeza)
        {
            foreach (var file in files)
            {
                if (FileTypesHelper.FileType(file) == FileTypes.Xml)
                {
                    LoadMeasurementInfo(file, fendeza);
                }
            }

            UpdateProperties();
        }

        /// <summary>
        /// Replaces entries by removing and then adding, because Dictionary.Add throws on a key
        /// that is already present. The info-only path always returns 0 and never touches the full
        /// objects.
        /// </summary>
        public int AddMeasurement(TQMeasurementInfoObject measurementinfo, TQMeasurementObject measurement)
        {
            // no measurement, use measurementinfo instead
            if (measurement == null)
            {
                if (MeasurementInfoObjects.ContainsKey(measurementinfo.ID))
                {
                    MeasurementInfoObjects.Remove(measurementinfo.ID);
                }

                MeasurementInfoObjects.Add(measurementinfo.ID, measurementinfo);
                return 0;
            }

            // The full object is stored only when both IDs agree, which keeps the two dictionaries
            // keyed by the same ID.
            if (measurement.ID == measurementinfo.ID)
            {
                if (MeasurementObjects.ContainsKey(measurement.ID))
                {
                    MeasurementObjects.Remove(measurement.ID);
                }

                MeasurementObjects.Add(measurement.ID, measurement);

                if (MeasurementInfoObjects.ContainsKey(measurementinfo.ID))
                {
                    MeasurementInfoObjects.Remove(measurementinfo.ID);
                }

                MeasurementInfoObjects.Add(measurementinfo.ID, measurementinfo);
                return 0;
            }

            return -1120;
        }

        /// <summary>
        /// Makes sure the selection has a full object, loading it and rebuilding the clone if
        /// needed. The selected ID must be a key in the info dictionary; otherwise the indexer
        /// throws KeyNotFoundException. It returns false when loading fails.
        /// </summary>
        public bool CheckLoadMeasurement()
        {
            if (!MeasurementObjects.ContainsKey(_selectedid))
            {
                if (LoadMeasurement(MeasurementInfoObjects[_selectedid]) == 0)
                {
                    UpdateCopiedMeasurement();
                    return true;
                }

                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Requires SelectedMeasurement to be non-null, since it is cloned and its setup is read. A
        /// fresh clone is built, so edits never touch the stored object until saved. The filters
        /// are reset before UpdateProperties, so the refreshed list already contains the selected
        /// row.
        /// </summary>
        private void UpdateCopiedMeasurement()
        {
            CopiedMeasurement = new TQMeasurementObject();
            CopiedMeasurement.CopyFrom(SelectedMeasurement);

            // A measurement with exactly one sensor gets that sensor selected at once, in the
            // clone and in its plot if a plot model exists.
            if (CopiedMeasurement.Sensors.Count == 1)
            {
                CopiedMeasurement.SelectedSensor = CopiedMeasurement.Sensors.First();
                CopiedMeasurement.MeasurementPlotModel?.SelectSensor(CopiedMeasurement.SelectedSensor.SensorID);
            }

            ConfigSession.TQMeasurementMode = SelectedMeasurement.MeasurementSetup.TQMeasurementMode;
            ConfigSession.InjectionMode = SelectedMeasurement.MeasurementSetup.InjectionMode;
            ConfigSession.TQMeasurementEditType = TQMeasurementEditTypes.None;
            if (!Config.CalibrationKeepDisplayType)
            {
                ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
            }

            // Runs after the session modes are set and before the station and the views are
            // updated, so the lists announced next include the selection.
            ApplyFilterReset(SelectedMeasurementInfo);
            UpdateStation(SelectedMeasurement);
            UpdateProperties();
        }

        /// <summary>
        /// Writes the info dictionary to the cache that LoadInfos reads back.
        /// </summary>
        public void SaveInfos()
        {
            XmlTQMeasurementInfos.XmlSaveInfos(_measurementinfoobjects);
        }

        /// <summary>
        /// Returns true only when the cache is enabled and produced at least one record. An empty
        /// cache returns false, so InitMeasurementInfos falls back to scanning the files.
        /// </summary>
        private bool LoadInfos()
        {
            if (Config.MelvatoDataInfos)
            {
                _measurementinfoobjects.Clear();
                XmlTQMeasurementInfos.XmlLoadInfos(_measurementinfoobjects);
                if (_measurementinfoobjects.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion infos

        /// <summary>
        /// For a listed record, the selected row's position in the filtered list is noted before
        /// removal. The file is moved to the recycle bin, or deleted if that fails, and both
        /// dictionaries drop the ID. A neighbouring row is then selected.
        /// </summary>
        public void Delete(Guid id)
        {
            if (MeasurementInfoObjects.ContainsKey(id))
            {
                var index = -1;
                // The position is noted only when the deleted record is the selection; otherwise
                // index stays -1 and the selection is left alone.
                if (id == _selectedid)
                {
                    index = FilteredMeasurementInfos.IndexOf(SelectedMeasurementInfo);
                }

                if (!Mvx.IoCProvider.Resolve<IFileFunctions>().MoveToRecycleBin(MeasurementInfoObjects[id].FileName))
                {
                    FileHelper.DeleteFile(MeasurementInfoObjects[id].FileName);
                }

                MeasurementInfoObjects.Remove(id);

                if (MeasurementObjects.ContainsKey(id))
                {
                    MeasurementObjects.Remove(id);
                }

                // The editable copy is dropped only when the selected record was deleted.
                if (id == _selectedid) CopiedMeasurement = null;

                // Checks the filtered list, not all records, so the selection is cleared even when
                // records hidden by filters remain.
                if (FilteredMeasurementInfos.Count == 0)
                {
                    SelectedID = Guid.Empty;
                }
                else
                {
                    if (index >= 0)
                    {
                        // Moves to the row above the deleted one. For example, deleting the row at
                        // index 3 selects the new index 2, while deleting index 0 selects the row
                        // that moved up into index 0.
                        index--;
                        if (index < 0)
                        {
                            index = 0;
                        }

                        // Goes through the SelectedMeasurementInfo setter and its asynchronous
                        // save check. The clone was dropped above, so no prompt appears unless a
                        // cancel is pending.
                        SelectedMeasurementInfo = FilteredMeasurementInfos[index];
                        SelectedMeasurementInfo = FilteredMeasurementInfos[index];
                    }
                }
            }
            else if (MeasurementObjects.ContainsKey(id))
            {
                // A full object with no info record is deleted outright, without the recycle bin,
                // and no other row is selected.
                FileHelper.DeleteFile(MeasurementObjects[id].FileName);

                MeasurementObjects.Remove(id);

                if (MeasurementInfoObjects.ContainsKey(id))
                {
                    MeasurementInfoObjects.Remove(id);
                }
            }
        }

        /// <summary>
        /// After a station's folder has moved, every loaded full object and info record of that
        /// station, matched by station ID ignoring case, gets the new folder with its file name
        /// kept, and its picture paths cut down to bare file names. No notifications are raised.
        /// </summary>
        public void UpdateStationFolder(DatabaseStationObject station)
        {
            var folder = MelvatoDataHelpers.Folder(station, ProgramSession.Profiler, DataTypes.TQMeasurement);
            if (SelectedMeasurement != null)
            {
                // Reloads the selected measurement before any path is rewritten, so it reads the
                // file name the info held before this call and replaces the stored full object.
                LoadMeasurement(_measurementinfoobjects[SelectedID]);
            }

            foreach (var measurement in _measurementobjects)
            {
                if (measurement.Value.MeasurementSetup.Station.StationID.Equals(station.StationID,
                    StringComparison.OrdinalIgnoreCase))
                {
                    measurement.Value.FileName = Path.Combine(folder, Path.GetFileName(measurement.Value.FileName));
                    measurement.Value.MeasurementSetup.Station.Folder = station.Folder;
                    if (!string.IsNullOrEmpty(measurement.Value.MeasurementSetup.Station.Picture))
                    {
                        measurement.Value.MeasurementSetup.Station.Picture =
                            Path.GetFileName(measurement.Value.MeasurementSetup.Station.Picture);
                    }

                    if (!string.IsNullOrEmpty(measurement.Value.MeasurementSetup.Picture))
                    {
                        measurement.Value.MeasurementSetup.Picture =
                            Path.GetFileName(measurement.Value.MeasurementSetup.Picture);
                    }
                }
            }

            foreach (var measurementinfo in _measurementinfoobjects)
            {
                if (measurementinfo.Value.MeasurementSetupInfo.StationInfo.StationID.Equals(station.StationID,
                    StringComparison.OrdinalIgnoreCase))
                {
                    measurementinfo.Value.FileName =
                        Path.Combine(folder, Path.GetFileName(measurementinfo.Value.FileName));
                    measurementinfo.Value.MeasurementSetupInfo.StationInfo.Folder = station.Folder;
                    if (!string.IsNullOrEmpty(measurementinfo.Value.MeasurementSetupInfo.StationInfo.Picture))
                    {
                        measurementinfo.Value.MeasurementSetupInfo.StationInfo.Picture =
                            Path.GetFileName(measurementinfo.Value.MeasurementSetupInfo.StationInfo.Picture);
                    }

                    if (!string.IsNullOrEmpty(measurementinfo.Value.MeasurementSetupInfo.Picture))
                    {
                        measurementinfo.Value.MeasurementSetupInfo.Picture =
                            Path.GetFileName(measurementinfo.Value.MeasurementSetupInfo.Picture);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the four filter lookup lists, placing None with empty text first. The source
        /// lists must not contain None themselves, or Add throws on the duplicate key.
        /// </summary>
        public void UpdateLists()
        {
            _filtertqmeasurementmodelist.Clear();
            _filtertqmeasurementmodelist.Add(TQMeasurementModes.None, "");
            foreach (var item in TQMeasurementModesList.Instance)
            {
                _filtertqmeasurementmodelist.Add(item.Key, item.Value);
            }

            _filterinjectionmodelist.Clear();
            _filterinjectionmodelist.Add(TQInjectionModes.None, "");
            foreach (var item in TQInjectionModesList.Instance)
            {
                _filterinjectionmodelist.Add(item.Key, item.Value);
            }

            _filteramplifiertypelist.Clear();
            _filteramplifiertypelist.Add(TQAmplifierTypes.None, "");
            foreach (var item in TQAmplifierTypesList.Instance)
            {
                _filteramplifiertypelist.Add(item.Key, item.Value);
            }

            _filteroriginlist.Clear();
            _filteroriginlist.Add(TQMeasurementOriginTypes.None, "");
            foreach (var item in TQMeasurementOriginTypesList.Instance)
            {
                _filteroriginlist.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Refreshes values on both the stored object and the clone, then re-announces the
        /// properties without changing the selection.
        /// </summary>
        public void UpdateValues()
        {
            SelectedMeasurement?.UpdateValues();
            CopiedMeasurement?.UpdateValues();
            UpdateProperties(false);
        }

        /// <summary>
        /// Same as UpdateValues but recalculates, again without changing the selection.
        /// </summary>
        public void UpdateCalculations()
        {
            SelectedMeasurement?.UpdateCalculation();
            CopiedMeasurement?.UpdateCalculation();
            UpdateProperties(false);
        }

        /// <summary>
        /// Records the measurement as the selected one on its station in the station list, and on
        /// the station's editing copy if that copy is for the same station. It clears
        /// SelectedProfilerMeasurementInfo on both. Stations missing from the list are left alone.
        /// </summary>
        private void UpdateStation(TQMeasurementObject measurement)
        {
            if (measurement != null &&
                DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(measurement.MeasurementSetup.Station
                    .StationID))
            {
                DatabaseStationObject dbstation =
                    DatabaseListModel.Instance.StationsList.StationObjects[measurement.MeasurementSetup.Station
                        .StationID];
                dbstation.SelectedTQId = measurement.ID;
                dbstation.SelectedProfilerMeasurementInfo = null;
                if (DatabaseListModel.Instance.StationsList.CopiedStation != null &&
                    DatabaseListModel.Instance.StationsList.CopiedStation.StationID.Equals(measurement.MeasurementSetup
                        .Station.StationID))
                {
                    DatabaseListModel.Instance.StationsList.CopiedStation.SelectedTQId = measurement.ID;
                    DatabaseListModel.Instance.StationsList.CopiedStation.SelectedProfilerMeasurementInfo = null;
                }
            }
        }
    }
}
