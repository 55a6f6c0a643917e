/*
 * Keeps the catalogue of TQ calibration setups in two Guid-keyed dictionaries. The info dictionary
 * holds the light entries and is filled from a saved info cache or a scan of the setup folder. The
 * setup dictionary holds full setups, read from their files on demand. Views bind to sorted and
 * filtered lists that are rebuilt on every read from the sort and filter fields. Choosing an entry
 * through SelectedCalibrationSetupInfo first runs an async save prompt, and only then moves
 * SelectedID. Setting SelectedID builds a fresh working copy for editing and sets the session
 * measurement mode, injection mode and display type from the stored setup.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.CalibrationSetup;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Commander.Core.Database.Models.Items.TQ
{
    /// <summary>
    /// Change notifications are raised through the MvvmCross base class with expression lambdas, so
    /// renaming a property also updates every RaisePropertyChanged call that names it. The
    /// constructor is internal, so instances come from inside this assembly.
    /// </summary>
    public class TQCalibrationSetupsListObject : MvxNotifyPropertyChanged
    {
        #region Properties

        //------------------------------------------------------------------
        readonly Dictionary<Guid, TQCalibrationSetupObject> _calibrationsetupobjects = new Dictionary<Guid, TQCalibrationSetupObject>();
        /// <summary>
        /// Dictionary of calibrationsetups.
        /// Key is calibrationsetup.ID.
        /// </summary>
        public Dictionary<Guid, TQCalibrationSetupObject> CalibrationSetupObjects
        {
            // The live dictionary is returned, not a copy. A caller that adds or removes entries
            // directly gets no notification and must call UpdateProperties afterwards so the bound
            // lists rebuild.
            get { return _calibrationsetupobjects; }
        }
        //------------------------------------------------------------------
        readonly Dictionary<Guid, TQCalibrationSetupInfoObject> _calibrationsetupinfoobjects = new Dictionary<Guid, TQCalibrationSetupInfoObject>();
        /// <summary>
        /// Dictionary of calibrationsetupinfos.
        /// Key is calibrationsetupinfo.ID.
        /// </summary>
        public Dictionary<Guid, TQCalibrationSetupInfoObject> CalibrationSetupInfoObjects
        {
            // AddCalibrationSetup writes to this dictionary every time it writes to the setup
            // dictionary. So every loaded setup also has an info entry here, and only entries here
            // appear in the lists.
            get { return _calibrationsetupinfoobjects; }
        }
        //------------------------------------------------------------------
        public ObservableCollection<TQCalibrationSetupInfoObject> CalibrationSetupInfos
        {
            // Each read builds a new sorted collection from the info dictionary, so bound views
            // only see changes after a property-changed notification, and edits to the returned
            // collection never reach the dictionary.
            get { return GetSortedCalibrationSetupInfos(new ObservableCollection<TQCalibrationSetupInfoObject>(_calibrationsetupinfoobjects.Values)); }
        }
        //------------------------------------------------------------------
        public ObservableCollection<TQCalibrationSetupInfoObject> FilteredCalibrationSetupInfos
        {
            // Also rebuilt on every read: filtering runs over the sorted list, so the filtered
            // result keeps the active sort order.
            get { return GetFilteredCalibrationSetupInfos(CalibrationSetupInfos); }
        }
        //------------------------------------------------------------------
        public int Count
        {
            // Counts info entries, not loaded setups, so it matches the unfiltered list size even
            // when no full setup has been read yet.
            get { return CalibrationSetupInfoObjects.Count; }
        }
        //------------------------------------------------------------------
        Guid _selectedid = Guid.Empty;
        /// <summary>
        /// Setting this drives the whole selection state. A fully loaded setup gets a fresh working
        /// copy. An info-only entry may load its file first. An unknown ID, including Guid.Empty,
        /// clears the copy and resets the session modes.
        /// </summary>
        public Guid SelectedID
        {
            get { return _selectedid; }
            set
            {
                // Assigning the current ID again skips all loading and copying. It only renews
                // SelectedCalibrationSetupInfo, which lets a view that moved its own selection
                // snap back to this entry.
                if (_selectedid != value)
                {
                    // The setup is already loaded. Each new selection clears any pending cancel
                    // flag.
                    if (CalibrationSetupObjects.ContainsKey(value))
                    {
                        _cancelled = false;

                        // The field is set before the copy is built because
                        // UpdateCopiedCalibrationSetup reads SelectedCalibrationSetup, which looks
                        // up the stored setup by SelectedID.
                        _selectedid = value;
                        // _keepcopied is true only while OnModifiedChecked reverts a selection. In
                        // that case the working copy holds the user's unsaved edits and must not
                        // be overwritten, so only the notifications are raised.
                        if (_keepcopied)
                        {
                            RaisePropertyChanged(() => SelectedID);
                            RaisePropertyChanged(() => SelectedCalibrationSetup);
                            RaisePropertyChanged(() => SelectedCalibrationSetupInfo);
                        }
                        else UpdateCopiedCalibrationSetup();
                    }
                    else if (CalibrationSetupInfoObjects.ContainsKey(value))
                    {
                        // The program mode decides whether a selection reads the full file. In the
                        // other modes only the info entry is selected, and
                        // CheckLoadCalibrationSetup can load the setup later.
                        switch (Config.ProgramMode)
                        {
                            case ProgramMode.Measurement:
                            case ProgramMode.Tracer:

                                // Only on desktop and in the two CopyCat modes: load the full
                                // setup file. If loading succeeds, the recursive assignment runs
                                // again. _selectedid has not changed yet, so it now takes the
                                // first branch and builds the working copy. If loading fails, the
                                // info entry is still selected, without a loaded setup.
                                if (!_keepcopied && Config.ProgramPlatform == ProgramPlatform.Windows && LoadCalibrationSetup(CalibrationSetupInfoObjects[value]) == 0)
                                    SelectedID = value; // will call this again!!!
                                else
                                {
                                    // _keepcopied also lands here, so the revert in
                                    // OnModifiedChecked never reads a file. The working copy is
                                    // left as it was, and only notifications are raised.
                                    _selectedid = value;
                                    RaiseAllPropertiesChanged();
                                }
                                break;

                            default:

                                // Outside the two listed modes SelectedCalibrationSetup stays null
                                // for this entry, and CopiedCalibrationSetup is not touched by
                                // this branch.
                                _selectedid = value;
                                RaiseAllPropertiesChanged();
                                break;
                        }
                    }
                    else
                    {
                        // The ID matches no entry, for example Guid.Empty after a clear or delete.
                        // Nothing is selected, so the session modes go back to Unknown.
                        _selectedid = value;
                        CopiedCalibrationSetup = null;
                        ConfigSession.TQMeasurementMode = Core.Base.Helpers.TQ.TQMeasurementModes.None;
                        ConfigSession.InjectionMode = Core.Base.Helpers.TQ.TQInjectionModes.None;
                        // With CalibrationKeepDisplayType set in the config, the user's current
                        // display type survives selection changes. Otherwise it returns to the
                        // table view. The same rule is repeated wherever the selection changes.
                        if (!Config.CalibrationKeepDisplayType)
                            ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Table;
                        // Everything is raised at once because the selection, the working copy and
                        // both list properties may all have changed.
                        RaiseAllPropertiesChanged();
                    }
                }
                else RaisePropertyChanged(() => SelectedCalibrationSetupInfo);
            }
        }
        //------------------------------------------------------------------
        bool _keepcopied = false;
        //------------------------------------------------------------------
        public TQCalibrationSetupObject SelectedCalibrationSetup
        {
            // Null while nothing is selected or while only the info entry is present.
            // UpdateCopiedCalibrationSetup and UpdateStationFolder use this to decide whether a
            // full setup exists.
            get
            {
                if (CalibrationSetupObjects.ContainsKey(SelectedID))
                    return CalibrationSetupObjects[SelectedID];
                else return null;
            }
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Selected calibrationsetupinfo.
        /// </summary>
        public TQCalibrationSetupInfoObject SelectedCalibrationSetupInfo
        {
            // Looks up the info dictionary with SelectedID. After an info-only selection this can
            // be non-null while SelectedCalibrationSetup is null.
            get
            {
                if (CalibrationSetupInfoObjects.ContainsKey(SelectedID))
                    return CalibrationSetupInfoObjects[SelectedID];
                else return null;
            }
            // Selecting through this setter first checks for unsaved changes in the working copy.
            // Null clears the selection directly without asking. IDs that are not in the info
            // dictionary are ignored.
            set
            {
                if (value != null)
                {
                    // Writing back the already selected item does nothing, so a view that echoes
                    // its selection never triggers a save prompt.
                    if (SelectedID != value.ID)
                        if (CalibrationSetupInfoObjects.ContainsKey(value.ID))
                        {
                            _cancelled = false;

                            // Kept in a field so OnModifiedChecked knows the target after the
                            // check.
                            _checkid = value.ID;
                            // The switch is applied once the user answers the save prompt.
                            CheckModifiedThenSelect();
                        }
                }
                else SelectedID = Guid.Empty;
            }
        }
        //------------------------------------------------------------------
        private async void CheckModifiedThenSelect()
        {
            // The setter calls this without awaiting it, so the setter returns before the user
            // answers. Until OnModifiedChecked runs, SelectedID still holds the old ID and views
            // still show the old working copy.
            int result = await CheckModifiedAsync();
            // Runs after the prompt has been answered, using the _checkid captured when the setter
            // ran.
            OnModifiedChecked(result);
        }
        /// <summary>
        /// Continue after check modified.
        /// </summary>
        private void OnModifiedChecked(int result)
        {
            // A result of 0 means the edits were saved, discarded or absent, so the move can go
            // ahead. Any other value (98 for cancel, or a nonzero save result) keeps the current
            // setup.
            if (result == 0)
                SelectedID = _checkid;
            else
            {
                // This switches to the target and straight back with _keepcopied set. The view
                // that already moved its selection gets notified that the old ID is selected
                // again, and the working copy with its edits stays untouched. The flag must be
                // reset afterwards, or later selections would never refresh the copy.
                Guid id = SelectedID;
                _keepcopied = true;
                // With _keepcopied set, this takes either the notify-only branch or the info-only
                // branch. Neither reads a file or rebuilds the copy, as long as the target is
                // still in the dictionaries.
                SelectedID = _checkid;
                // Returning to the old ID raises its notifications again, so views that already
                // showed the target move back to the old row.
                SelectedID = id;
                _keepcopied = false;
            }
        }
        //------------------------------------------------------------------
        /// <summary>
        /// For changing (copied) a calibrationsetup for edit.
        /// </summary>
        TQCalibrationSetupObject _copiedcalibrationsetup;
        /// <summary>
        /// The setter raises only its own notification. Views bound to SelectedCalibrationSetup or
        /// the lists are renewed through UpdateProperties or RaiseAllPropertiesChanged.
        /// </summary>
        public TQCalibrationSetupObject CopiedCalibrationSetup
        {
            get { return _copiedcalibrationsetup; }
            set
            {
                _copiedcalibrationsetup = value;
                RaisePropertyChanged(() => CopiedCalibrationSetup);
            }
        }
        //------------------------------------------------------------------
        bool _cancelled = false;
        /// <summary>
        /// Write-only. Outside code can set the flag so the next CheckModifiedAsync returns the
        /// cancel result without a prompt, even if the copy is modified, or clear it so the prompt
        /// shows again.
        /// </summary>
        public bool Cancelled
        {
            set { _cancelled = value; }
        }
        //------------------------------------------------------------------
        readonly LanguageMng LngMng = LanguageMng.Instance;
        /// <summary>
        /// Shared singletons are read on every call. Config changes, such as which columns are
        /// shown, take effect on the next filter, sort or selection without rebuilding this object.
        /// </summary>
        readonly ConfigObject Config = ConfigObject.Instance;
        readonly ConfigSession ConfigSession = ConfigSession.Instance;
        /// <summary>
        /// Inside this class the name Convert refers to this field, not to System.Convert. It
        /// formats creation times for the date filter and converts base values for sorting.
        /// </summary>
        readonly TQConvertObject Convert = TQConvertObject.Instance;
        //------------------------------------------------------------------
        //------------------------------------------------------------------
        Guid _checkid = Guid.Empty;
        //------------------------------------------------------------------
        internal TQCalibrationSetupsListObject(bool init)
        {
            // The lists must exist before UpdateLists fills them. They are readonly, so they are
            // created once here and later only cleared and refilled.
            _filtertqmeasurementmodelist = new Dictionary<TQMeasurementModes, string>();
            _filterinjectionmodelist = new Dictionary<TQInjectionModes, string>();
            // The empty key is the "all sensors" entry, matching the empty FilterSensorLabels that
            // FilterSensorsMethod treats as no filter.
            _filtersensorslist = new SortedDictionary<string, string> { { "", "" } };
            // This fills the mode filter lists and raises all properties before any info is
            // loaded, so bound views first see empty setup lists.
            UpdateLists();
            // With init false the dictionaries start empty. The caller fills them later through
            // InitCalibrationSetupInfos or LoadCalibrationSetupInfos.
            if (init) InitCalibrationSetupInfos();
        }
        //------------------------------------------------------------------
        internal void InitCalibrationSetupInfos()
        {
            // A filled cache skips the file scan. In that case the selection is kept and the
            // loaded full setups are not cleared, only the info dictionary is refilled.
            if (!LoadInfos())
            {
                // The current selection is remembered and cleared so the reload does not act on
                // entries about to be removed. The finally block restores it only if the same ID
                // is found again, even when the scan throws.
                Guid id = _selectedid;
                SelectedID = Guid.Empty;

                try
                {
                    // Loaded setups are dropped too, so every full setup is read again from disk
                    // the next time it is selected.
                    _calibrationsetupobjects.Clear();
                    _calibrationsetupinfoobjects.Clear();

                    // Lists every file of the calibration setup data type for the current TQ
                    // session. Files without an xml extension are skipped below.
                    var filelist = MelvatoDataHelpers.FileList(ProgramSession.TQ, DataTypes.TQCalibrationSetup);
                    foreach (string file in filelist)
                        if (Path.GetExtension(file).ToUpper() == ".xml".ToUpper()) // only xml
                            LoadCalibrationSetupInfo(file);
                }
                finally
                {
                    if (_calibrationsetupinfoobjects.ContainsKey(id)) SelectedID = id;
                }
            }
        }
        //------------------------------------------------------------------
        public int CheckModified()
        {
            // Blocks the calling thread until the user answers, and returns the same codes as
            // CheckModifiedAsync.
            return CheckModifiedAsync().GetAwaiter().GetResult();
        }
        //------------------------------------------------------------------
        public async Task<int> CheckModifiedAsync()
        {
            // The prompt appears only for a modified working copy while no revert is running and
            // no cancel is pending. Otherwise the branches below decide without asking.
            if (CopiedCalibrationSetup != null && CopiedCalibrationSetup.Modified && !_keepcopied && !_cancelled)
            {
                // The dialog service is resolved from the MvvmCross IoC container on each call.
                // All texts come from the language manager, so they follow the current language.
                switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("QstCalibrationSetupSaveChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                {
                    case ConfirmThreeButtonsResponse.Yes:

                        // Yes: the working copy is saved, and the caller proceeds only if Save
                        // returns 0.
                        return await Save(CopiedCalibrationSetup);

                    case ConfirmThreeButtonsResponse.No:

                        // No: the edits are thrown away by copying the stored setup back into the
                        // working copy, and the session modes and plots are restored from it.
                        if (SelectedCalibrationSetup != null)
                        {
                            CopiedCalibrationSetup.CopyFrom(SelectedCalibrationSetup);

                            ConfigSession.TQMeasurementMode = SelectedCalibrationSetup.TQMeasurementMode;
                            ConfigSession.InjectionMode = SelectedCalibrationSetup.InjectionMode;
                            if (!Config.CalibrationKeepDisplayType)
                                ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Table;

                            // The plots are rebuilt because the discarded edits may have changed
                            // them.
                            DatabaseListModel.Instance.RecreateCalibrationPlots(ConfigSession.DataType);

                            // A selection exists here, so UpdateProperties does not pick the first
                            // entry. It only raises the list and selection notifications.
                            UpdateProperties();
                        }
                        else CopiedCalibrationSetup = null;
                        // Returns 0 both when the edits were reverted and when the copy was
                        // dropped, so the caller goes ahead either way.
                        return 0;

                    default: // ButtonThree

                        // Cancel: stays set so a follow-up check in the same action also returns
                        // 98 without asking again.
                        _cancelled = true;

                        return Base.Helpers.Error.ErrorConstants.ERR_CANCEL;
                }
            }
            else if (_cancelled)
            {
                // A cancel left by an earlier answer is used up by this one check, so the check
                // after it goes ahead normally.
                _cancelled = false;
                return 98;
            }
            // Reaching this line means there are no unsaved edits, or a revert is running. The
            // flag is cleared so an old cancel never blocks a later switch.
            _cancelled = false;
            return 0;
        }
        //------------------------------------------------------------------
        public async Task<int> Delete(TQCalibrationSetupObject calibrationsetup)
        {
            // Delegates to the async helper and passes its result code back unchanged. The two
            // overloads below do the same for an info entry and for a list of items.
            return await TQCalibrationSetupAsyncHelper.Delete(calibrationsetup);
        }
        //------------------------------------------------------------------
        public async Task<int> Delete(TQCalibrationSetupInfoObject calibrationinfosetup)
        {
            return await TQCalibrationSetupAsyncHelper.Delete(calibrationinfosetup);
        }
        //------------------------------------------------------------------
        public async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            return await TQCalibrationSetupAsyncHelper.DeleteItems(items);
        }
        //------------------------------------------------------------------
        public async Task<int> Save(TQCalibrationSetupObject calibrationsetup)
        {
            // CheckModifiedAsync returns this result directly on Yes, so only 0 lets the pending
            // selection change go ahead.
            return await TQCalibrationSetupAsyncHelper.SaveCalibrationSetup(calibrationsetup);
        }
        //------------------------------------------------------------------
        public void Clear()
        {
            CalibrationSetupObjects.Clear();
            CalibrationSetupInfoObjects.Clear();
            // Clearing the selection after emptying both dictionaries takes the Guid.Empty path
            // and resets the working copy and session modes.
            SelectedID = Guid.Empty;
        }
        //------------------------------------------------------------------
        public void UpdateProperties()
        {
            // With select true, UpdateProperties also selects the first filtered entry when
            // nothing is selected, which runs the modified check and may load that setup.
            UpdateProperties(true);
        }
        //------------------------------------------------------------------
        public void UpdateProperties(bool select)
        {
            // The list properties are raised before any selection change, so views have the new
            // rows before the selection points into them.
            RaisePropertyChanged(() => CalibrationSetupObjects);
            RaisePropertyChanged(() => CalibrationSetupInfoObjects);
            RaisePropertyChanged(() => CalibrationSetupInfos);
            RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            RaisePropertyChanged(() => Count);

            // Otherwise only the selection properties are renewed, so views pick up changes inside
            // the selected objects.
            if (select && SelectedCalibrationSetupInfo == null && FilteredCalibrationSetupInfos.Count > 0)
                SelectedCalibrationSetupInfo = FilteredCalibrationSetupInfos.First();
            else
            {
                // These are raised when a selection already exists, or when select is false, or
                // when the filtered list is empty. They let views pick up changes inside the
                // selected objects.
                RaisePropertyChanged(() => SelectedID);
                RaisePropertyChanged(() => SelectedCalibrationSetup);
                RaisePropertyChanged(() => SelectedCalibrationSetupInfo);
                RaisePropertyChanged(() => CopiedCalibrationSetup);
            }
        }
        //------------------------------------------------------------------
        #endregion

        #region Filter

        private string _filterstationid = "";
        //------------------------------------------------------------------
        public string FilterStationID
        {
            // In every text filter below, null hides all entries, an empty string shows all, and
            // any other value is a case-insensitive substring match.
            get { return _filterstationid; }
            set
            {
                _filterstationid = value;
                RaisePropertyChanged(() => FilterStationID);
                // Raising FilteredCalibrationSetupInfos makes bound lists read it again, which
                // reruns the sort and every filter over all info entries.
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private string _filterlocation = "";
        //------------------------------------------------------------------
        public string FilterLocation
        {
            get { return _filterlocation; }
            set
            {
                // Location is ignored while its column is hidden in the config, even when this
                // text is set. The same holds for water and site below.
                _filterlocation = value;
                RaisePropertyChanged(() => FilterLocation);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private string _filterwater = "";
        //------------------------------------------------------------------
        public string FilterWater
        {
            get { return _filterwater; }
            set
            {
                _filterwater = value;
                RaisePropertyChanged(() => FilterWater);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private string _filtersite = "";
        //------------------------------------------------------------------
        public string FilterSite
        {
            get { return _filtersite; }
            set
            {
                _filtersite = value;
                RaisePropertyChanged(() => FilterSite);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private string _filterdatetime = "";
        //------------------------------------------------------------------
        public string FilterDateTime
        {
            get { return _filterdatetime; }
            set
            {
                // Matched against the creation time formatted to minutes, not against a parsed
                // date.
                _filterdatetime = value;
                RaisePropertyChanged(() => FilterDateTime);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private TQMeasurementModes _filtertqmeasurementmode;
        //------------------------------------------------------------------
        public TQMeasurementModes FilterTQMeasurementMode
        {
            get { return _filtertqmeasurementmode; }
            set
            {
                // None shows all modes. Any other value keeps only entries whose mode is exactly
                // this value.
                _filtertqmeasurementmode = value;
                RaisePropertyChanged(() => FilterTQMeasurementMode);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private TQInjectionModes _filterinjectionmode;
        //------------------------------------------------------------------
        public TQInjectionModes FilterInjectionMode
        {
            get { return _filterinjectionmode; }
            set
            {
                _filterinjectionmode = value;
                RaisePropertyChanged(() => FilterInjectionMode);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private string _filtersensorlabels = "";
        //------------------------------------------------------------------
        public string FilterSensorLabels
        {
            get { return _filtersensorlabels; }
            set
            {
                // Usually set through SelectedFilterSensors. The keys are whole label strings, but
                // matching is by substring, so a key that is part of another entry's labels also
                // matches that entry.
                _filtersensorlabels = value;
                RaisePropertyChanged(() => FilterSensorLabels);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        private string _filterall = "";
        //------------------------------------------------------------------
        public string FilterAll
        {
            get { return _filterall; }
            set
            {
                // Searched across StationID and the visible Location, Water and Site columns. It
                // is combined with the column filters by AND, so it narrows their result further.
                _filterall = value;
                RaisePropertyChanged(() => FilterAll);
                RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
            }
        }

        //------------------------------------------------------------------
        private readonly Dictionary<TQMeasurementModes, string> _filtertqmeasurementmodelist;
        //------------------------------------------------------------------
        public Dictionary<TQMeasurementModes, string> FilterTQMeasurementModeList
        {
            // UpdateLists fills this with None first, followed by the pairs of the shared
            // measurement mode list.
            get { return _filtertqmeasurementmodelist; }
        }
        //------------------------------------------------------------------
        public KeyValuePair<TQMeasurementModes, string> SelectedFilterTQMeasurementMode
        {
            // When the current value is not in the list, a pair is built with the converter's
            // text, so the binding always gets a valid pair.
            get
            {
                //------------------------------------------------------------------
                foreach (KeyValuePair<TQMeasurementModes, string> pair in FilterTQMeasurementModeList)
                    if (pair.Key == _filtertqmeasurementmode) return pair;
                //------------------------------------------------------------------
                //------------------------------------------------------------------
                TQMeasurementModesValueConverter converter = new TQMeasurementModesValueConverter();
                // The converter is called with no target type, parameter or culture, and its
                // result is cast to string for the pair's display text.
                return new KeyValuePair<TQMeasurementModes, string>(_filtertqmeasurementmode, (string)converter.Convert(_filtertqmeasurementmode, null, null, null));
            }
            // Only the key is kept. The display text is looked up again on read.
            set { FilterTQMeasurementMode = value.Key; }
        }

        //------------------------------------------------------------------
        private readonly Dictionary<TQInjectionModes, string> _filterinjectionmodelist;
        //------------------------------------------------------------------
        public Dictionary<TQInjectionModes, string> FilterInjectionModeList
        {
            // Built like FilterTQMeasurementModeList, with None and empty text first, followed by
            // the shared injection mode list.
            get { return _filterinjectionmodelist; }
        }
        //------------------------------------------------------------------
        public KeyValuePair<TQInjectionModes, string> SelectedFilterInjectionMode
        {
            get
            {
                //------------------------------------------------------------------
                foreach (KeyValuePair<TQInjectionModes, string> pair in FilterInjectionModeList)
                    if (pair.Key == _filterinjectionmode) return pair;
                //------------------------------------------------------------------

                //------------------------------------------------------------------
                TQInjectionModeValueConverter converter = new TQInjectionModeValueConverter();
                // Same fallback as for measurement modes, using the injection mode converter's
                // text.
                return new KeyValuePair<TQInjectionModes, string>(_filterinjectionmode, (string)converter.Convert(_filterinjectionmode, null, null, null));
            }
            // Only the key is stored, as in SelectedFilterTQMeasurementMode.
            set { FilterInjectionMode = value.Key; }
        }

        //------------------------------------------------------------------
        private readonly SortedDictionary<string, string> _filtersensorslist;
        //------------------------------------------------------------------
        public SortedDictionary<string, string> FilterSensorsList
        {
            // Key and value are the same label string. The default string order puts the empty
            // "all" entry first.
            get { return _filtersensorslist; }
        }
        //------------------------------------------------------------------
        public KeyValuePair<string, string> SelectedFilterSensors
        {
            get
            {
                // The key must equal the filter text exactly. A typed substring that is not a full
                // label falls through to the "all" pair.
                foreach (KeyValuePair<string, string> pair in FilterSensorsList)
                    if (pair.Key == _filtersensorlabels) return pair;

                // A label no longer in the list falls back to the "all" entry. The filter value
                // itself is left unchanged.
                return new KeyValuePair<string, string>("", "");
            }
            // Choosing the empty pair sets an empty filter, which FilterSensorsMethod treats as
            // showing all entries.
            set { FilterSensorLabels = value.Key; }
        }

        //------------------------------------------------------------------
        private bool FilterStationIDMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string stationid)
        {
            // StationID is always filtered. The other columns below are filtered only while the
            // config shows that column, so a hidden column never hides rows.
            if (calibrationsetupinfo == null) return false;

            if (stationid == null) return false;
            if (stationid.Equals(string.Empty)) return true;

            // Example: the filter "ab" matches the station ID "XABY" after both are upper-cased.
            // StationID must not be null, since ToUpper is called on it.
            return calibrationsetupinfo.StationID.ToUpper().Contains(stationid.ToUpper());
        }
        //------------------------------------------------------------------
        private bool FilterLocationMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string location)
        {
            if (calibrationsetupinfo == null) return false;

            if (location == null) return false;
            // The column check comes after the null check. A null filter therefore still hides
            // every row, even while the Location column is hidden.
            if (!Config.TQCalibrationSetupColumnLocation) return true;
            if (location.Equals(string.Empty)) return true;

            return calibrationsetupinfo.Location.ToUpper().Contains(location.ToUpper());
        }
        //------------------------------------------------------------------
        private bool FilterWaterMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string water)
        {
            if (calibrationsetupinfo == null) return false;

            if (water == null) return false;
            if (!Config.TQCalibrationSetupColumnWater) return true;
            if (water.Equals(string.Empty)) return true;

            // As for Location: both sides are upper-cased, and Water must not be null when the
            // column is shown and the filter is not empty.
            return calibrationsetupinfo.Water.ToUpper().Contains(water.ToUpper());
        }
        //------------------------------------------------------------------
        private bool FilterSiteMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string site)
        {
            if (calibrationsetupinfo == null) return false;

            if (site == null) return false;
            if (!Config.TQCalibrationSetupColumnSite) return true;
            if (site.Equals(string.Empty)) return true;

            // Same substring rule for Site, which is checked only while its column is shown.
            return calibrationsetupinfo.Site.ToUpper().Contains(site.ToUpper());
        }
        //------------------------------------------------------------------
        private bool FilterDateTimeMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string datetime)
        {
            if (calibrationsetupinfo == null) return false;

            if (datetime == null) return false;
            if (!Config.TQCalibrationSetupColumnDateTime) return true;
            // Compared with "" by operator here, which gives the same result as the
            // Equals(string.Empty) checks above.
            if (datetime == "") return true;

            // The match is against the creation time as formatted to minutes, so partial input
            // such as a date alone matches by substring.
            return Convert.DateTimeMinute(calibrationsetupinfo.CreationTime).ToUpper().Contains(datetime.ToUpper());
        }
        //------------------------------------------------------------------
        private bool FilterTQMeasurementModeMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, TQMeasurementModes tqmeasurementmode)
        {
            if (calibrationsetupinfo == null) return false;

            // There is no null case here because the filter is an enum. A hidden column passes
            // every entry, whatever mode is set.
            if (!Config.TQCalibrationSetupColumnTQMeasurementMode) return true;
            // Unknown is the empty "no filter" entry added in UpdateLists.
            if (tqmeasurementmode == TQMeasurementModes.None) return true;

            // Exact equality only, so one mode value never matches another.
            if (calibrationsetupinfo.TQMeasurementMode == tqmeasurementmode) return true;
            return false;
        }
        //------------------------------------------------------------------
        private bool FilterInjectionModeMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, TQInjectionModes injectionmode)
        {
            if (calibrationsetupinfo == null) return false;

            if (!Config.TQCalibrationSetupColumnInjectionMode) return true;
            // None is the no-filter value that ResetFilter sets and that UpdateLists puts first in
            // the list.
            if (injectionmode == TQInjectionModes.None) return true;

            if (calibrationsetupinfo.InjectionMode == injectionmode) return true;
            return false;
        }
        //------------------------------------------------------------------
        private bool FilterSensorsMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string sensor)
        {
            if (calibrationsetupinfo == null) return false;

            // No null check here: a null sensor filter reaches the Contains call, unlike the other
            // text filters.
            if (sensor == "") return true;
            // Here the empty check comes before the column check, unlike the other text filters,
            // but both return true.
            if (!Config.TQCalibrationSetupColumnSensors) return true;

            // SensorLabels is the same string that UpdateSensorList used as the key in
            // FilterSensorsList.
            return calibrationsetupinfo.SensorLabels.ToUpper().Contains(sensor.ToUpper());
        }
        //------------------------------------------------------------------
        private bool FilterAllMethod(TQCalibrationSetupInfoObject calibrationsetupinfo, string filter)
        {
            if (calibrationsetupinfo == null) return false;

            if (filter == null) return false;
            if (filter.Equals(string.Empty)) return true;

            // StationID is searched whether or not columns are hidden. Mode, injection, date and
            // sensor values are never part of this search.
            if (calibrationsetupinfo.StationID.ToUpper().Contains(filter.ToUpper())) return true;
            if (Config.TQCalibrationSetupColumnLocation && calibrationsetupinfo.Location.ToUpper().Contains(filter.ToUpper())) return true;
            if (Config.TQCalibrationSetupColumnWater && calibrationsetupinfo.Water.ToUpper().Contains(filter.ToUpper())) return true;
            if (Config.TQCalibrationSetupColumnSite && calibrationsetupinfo.Site.ToUpper().Contains(filter.ToUpper())) return true;

            // No searched column contains the text, so the entry is hidden.
            return false;
        }
        //------------------------------------------------------------------
        private ObservableCollection<TQCalibrationSetupInfoObject> GetFilteredCalibrationSetupInfos(ObservableCollection<TQCalibrationSetupInfoObject> calibrationsetupinfos)
        {
            // A new collection on each call. Where keeps the input order, so the sort chosen in
            // GetSortedCalibrationSetupInfos carries over.
            ObservableCollection<TQCalibrationSetupInfoObject> filteredcalibrationsetupinfos = new ObservableCollection<TQCalibrationSetupInfoObject>();
            // An entry must pass every filter, so the filters combine with AND.
            foreach (TQCalibrationSetupInfoObject calibrationsetupinfo in calibrationsetupinfos.Where(p => FilterStationIDMethod(p, FilterStationID) && FilterLocationMethod(p, FilterLocation) && FilterWaterMethod(p, FilterWater) && FilterSiteMethod(p, FilterSite) && FilterDateTimeMethod(p, FilterDateTime) && FilterSensorsMethod(p, FilterSensorLabels) && FilterTQMeasurementModeMethod(p, FilterTQMeasurementMode) && FilterInjectionModeMethod(p, FilterInjectionMode) && FilterAllMethod(p, FilterAll)))
                filteredcalibrationsetupinfos.Add(calibrationsetupinfo);

            return filteredcalibrationsetupinfos;
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Reset all filterproperties.
        /// </summary>
        public void ResetFilter()
        {
            // Each setter raises FilteredCalibrationSetupInfos, so one reset sends nine rebuild
            // notifications.
            FilterStationID = "";
            FilterLocation = "";
            FilterWater = "";
            FilterSite = "";
            FilterDateTime = "";
            // None is the no-filter value for both mode filters, matching the empty first entry of
            // their lists.
            FilterTQMeasurementMode = TQMeasurementModes.None;
            FilterInjectionMode = TQInjectionModes.None;
            FilterSensorLabels = "";
            FilterAll = "";
        }
        //------------------------------------------------------------------
        #endregion

        #region Sort

        private SortOrder _sortstationid = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortStationID
        {
            get { return _sortstationid; }
            set
            {
                // Only Ascending or Descending set a column, and all others are cleared first.
                // Sorting starts with DateTime descending and every change sets exactly one field,
                // so one sort field is always active. Assigning None changes nothing and only
                // raises the notifications again.
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortstationid = value;
                }
                // Raised even when nothing changed, so a view toggling a column header always gets
                // freshly sorted lists.
                SortPropertyChanged();
            }
        }

        private SortOrder _sortlocation = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortLocation
        {
            get { return _sortlocation; }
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

        private SortOrder _sortwater = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortWater
        {
            get { return _sortwater; }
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

        private SortOrder _sortsite = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortSite
        {
            get { return _sortsite; }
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

        /// <summary>
        /// Newest first by creation time is the starting order.
        /// </summary>
        private SortOrder _sortdatetime = SortOrder.Descending;
        //------------------------------------------------------------------
        public SortOrder SortDateTime
        {
            // Choosing any other column clears this one. Newest-first order then returns only when
            // DateTime is chosen again.
            get { return _sortdatetime; }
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

        private SortOrder _sorttqmeasurementmode = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortTQMeasurementMode
        {
            get { return _sorttqmeasurementmode; }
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

        private SortOrder _sortinjectionmode = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortInjectionMode
        {
            get { return _sortinjectionmode; }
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

        private SortOrder _sortsensors = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortSensors
        {
            get { return _sortsensors; }
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortsensors = value;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sortbasevalue = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortBaseValue
        {
            get { return _sortbasevalue; }
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortbasevalue = value;
                }
                SortPropertyChanged();
            }
        }

        private SortOrder _sorttemperature = SortOrder.None;
        //------------------------------------------------------------------
        public SortOrder SortTemperature
        {
            get { return _sorttemperature; }
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sorttemperature = value;
                }
                SortPropertyChanged();
            }
        }

        //------------------------------------------------------------------
        private void SortPropertyReset()
        {
            // Writes the fields directly, without the setters, so no notification fires until
            // SortPropertyChanged.
            _sortstationid = SortOrder.None;
            _sortlocation = SortOrder.None;
            _sortwater = SortOrder.None;
            _sortsite = SortOrder.None;
            _sortdatetime = SortOrder.None;
            _sorttqmeasurementmode = SortOrder.None;
            _sortinjectionmode = SortOrder.None;
            _sortsensors = SortOrder.None;
            _sortbasevalue = SortOrder.None;
            _sorttemperature = SortOrder.None;
        }
        //------------------------------------------------------------------
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => SortStationID);
            RaisePropertyChanged(() => SortLocation);
            RaisePropertyChanged(() => SortWater);
            RaisePropertyChanged(() => SortSite);
            RaisePropertyChanged(() => SortDateTime);
            RaisePropertyChanged(() => SortTQMeasurementMode);
            RaisePropertyChanged(() => SortInjectionMode);
            RaisePropertyChanged(() => SortSensors);
            RaisePropertyChanged(() => SortBaseValue);
            RaisePropertyChanged(() => SortTemperature);
            // Both list properties are raised because their getters sort again on every read.
            RaisePropertyChanged(() => CalibrationSetupInfos);
            RaisePropertyChanged(() => FilteredCalibrationSetupInfos);
        }
        //------------------------------------------------------------------
        private ObservableCollection<TQCalibrationSetupInfoObject> GetSortedCalibrationSetupInfos(ObservableCollection<TQCalibrationSetupInfoObject> calibrationsetupinfos)
        {
            //------------------------------------------------------------------
            switch (SortStationID)
            {
                case SortOrder.Ascending:
                    // For text columns, ties are broken newest first. For example, two setups of
                    // one station appear with the most recent on top.
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.StationID).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.StationID).ThenByDescending(x => x.CreationTime));
            }
            //------------------------------------------------------------------
            switch (SortLocation)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.Location).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.Location).ThenByDescending(x => x.CreationTime));
            }
            //------------------------------------------------------------------
            switch (SortWater)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.Water).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.Water).ThenByDescending(x => x.CreationTime));
            }
            //------------------------------------------------------------------
            switch (SortSite)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.Site).ThenByDescending(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.Site).ThenByDescending(x => x.CreationTime));
            }
            //------------------------------------------------------------------
            switch (SortDateTime)
            {
                case SortOrder.Ascending:
                    // Creation time alone decides this order. Equal times keep their order from
                    // the dictionary's value sequence.
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.CreationTime));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.CreationTime));
            }
            //------------------------------------------------------------------
            switch (SortTQMeasurementMode)
            {
                case SortOrder.Ascending:
                    // Enum values sort by their underlying numbers, not by their display text.
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.TQMeasurementMode));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.TQMeasurementMode));
            }
            //------------------------------------------------------------------
            switch (SortInjectionMode)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.InjectionMode));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.InjectionMode));
            }
            //------------------------------------------------------------------
            switch (SortSensors)
            {
                case SortOrder.Ascending:
                    // The label strings are compared with the default string comparer, and there
                    // is no tie-breaker on creation time here.
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.SensorLabels));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.SensorLabels));
            }
            //------------------------------------------------------------------
            switch (SortBaseValue)
            {
                case SortOrder.Ascending:
                    // Base values are sorted after conversion for each entry's measurement mode,
                    // so entries of different modes compare on converted numbers.
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => Convert.Value(x.BaseValue, x.TQMeasurementMode)));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => Convert.Value(x.BaseValue, x.TQMeasurementMode)));
            }
            //------------------------------------------------------------------
            switch (SortTemperature)
            {
                case SortOrder.Ascending:
                    // Temperature is sorted as stored, without conversion, unlike the base value
                    // above.
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderBy(x => x.Temperature));
                case SortOrder.Descending:
                    return new ObservableCollection<TQCalibrationSetupInfoObject>(calibrationsetupinfos.OrderByDescending(x => x.Temperature));
            }
            //------------------------------------------------------------------
            return calibrationsetupinfos;
        }
        //------------------------------------------------------------------
        #endregion

        #region Other

        //------------------------------------------------------------------
        public int LoadCalibrationSetupInfo(string filename)
        {
            // A fresh object for each file, so a failed load leaves no partial entry in the
            // dictionaries.
            TQCalibrationSetupInfoObject calibrationsetupinfo = new TQCalibrationSetupInfoObject();
            // The loader fills the object. 0 means success, and any other code is returned to the
            // caller unchanged.
            int result = XmlTQCalibrationSetupLoad.LoadCalibrationSetupInfoXmlFile(filename, calibrationsetupinfo);
            if (result == 0)
                result = AddCalibrationSetup(calibrationsetupinfo, null);
            return result;
        }
        //------------------------------------------------------------------
        public int LoadCalibrationSetup(TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            TQCalibrationSetupObject calibrationsetup = new TQCalibrationSetupObject();

            // Reads the file named by the info entry. The info object itself is stored again next
            // to the full setup.
            int result = XmlTQCalibrationSetupLoad.LoadCalibrationSetupXmlFile(calibrationsetupinfo.FileName, calibrationsetup);
            // On success both dictionaries hold this ID, so the next SelectedID assignment takes
            // the branch that builds the working copy.
            if (result == 0)
                result = AddCalibrationSetup(calibrationsetupinfo, calibrationsetup);

            return result;
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Load a list of calibrationsetupinfos.
        /// </summary>
        public void LoadCalibrationSetupInfos(List<string> files)
        {
            // Files whose type is not Xml are skipped, and each file's load result is ignored.
            foreach (string filename in files)
                if (FileTypesHelper.FileType(filename) == FileTypes.Xml) //  xmlcalibrationsetup
                    LoadCalibrationSetupInfo(filename);

            // A single UpdateProperties for the whole batch. It also selects the first filtered
            // entry if nothing was selected.
            UpdateProperties();
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Add a calibrationsetup and update lists.
        /// </summary>
        public int AddCalibrationSetup(TQCalibrationSetupInfoObject calibrationsetupinfo, TQCalibrationSetupObject calibrationsetup)
        {
            // A null setup means an info-only add, as done by LoadCalibrationSetupInfo and the
            // folder scan.
            if (calibrationsetup == null)
            {
                // An entry with the same ID is replaced, so reloading a file overwrites its entry
                // instead of throwing on a duplicate key.
                if (CalibrationSetupInfoObjects.ContainsKey(calibrationsetupinfo.ID)) CalibrationSetupInfoObjects.Remove(calibrationsetupinfo.ID);
                CalibrationSetupInfoObjects.Add(calibrationsetupinfo.ID, calibrationsetupinfo);

                UpdateSensorList(calibrationsetupinfo);
                return 0;
            }

            // A full setup is stored only when its ID matches the info's. If a file holds another
            // ID, the mismatch code is returned and neither dictionary changes.
            if (calibrationsetup.ID == calibrationsetupinfo.ID)
            {
                if (CalibrationSetupObjects.ContainsKey(calibrationsetup.ID)) CalibrationSetupObjects.Remove(calibrationsetup.ID);
                CalibrationSetupObjects.Add(calibrationsetup.ID, calibrationsetup);

                if (CalibrationSetupInfoObjects.ContainsKey(calibrationsetupinfo.ID)) CalibrationSetupInfoObjects.Remove(calibrationsetupinfo.ID);
                CalibrationSetupInfoObjects.Add(calibrationsetupinfo.ID, calibrationsetupinfo);

                // Keeps the sensor filter list in step with every info entry that is added or
                // replaced.
                UpdateSensorList(calibrationsetupinfo);

                return 0;
            }
            return -1120; // A ID missmatch.
        }
        //------------------------------------------------------------------
        /// <summary>
        /// Update all calibrationsetupinfolists.
        /// </summary>
        public void UpdateSensorList(TQCalibrationSetupInfoObject calibrationsetupinfo)
        {
            // Adds each distinct label set once, so the sensor filter offers every combination
            // seen while loading. Entries are never removed here.
            if (!FilterSensorsList.ContainsKey(calibrationsetupinfo.SensorLabels))
            {
                // Key and display text are the same label string. Entries stay even after every
                // setup with these labels is deleted.
                FilterSensorsList.Add(calibrationsetupinfo.SensorLabels, calibrationsetupinfo.SensorLabels);
                RaisePropertyChanged(() => FilterSensorsList);
            }
        }
        //------------------------------------------------------------------
        //------------------------------------------------------------------
        //------------------------------------------------------------------
        public void CheckLoadCalibrationSetup()
        {
            // This assumes _selectedid is an info key, since the indexer throws otherwise. It
            // loads the full setup on demand when only the info is present.
            if (!CalibrationSetupObjects.ContainsKey(_selectedid))
                if (LoadCalibrationSetup(CalibrationSetupInfoObjects[_selectedid]) == 0)
                    UpdateCopiedCalibrationSetup();
        }
        //------------------------------------------------------------------
        private void UpdateCopiedCalibrationSetup()
        {
            // A new object each time, so edits never touch the stored setup until saved.
            // SelectedCalibrationSetup must not be null here.
            CopiedCalibrationSetup = new TQCalibrationSetupObject();
            // CopyFrom fills the new object from the stored setup, which must not be null here.
            CopiedCalibrationSetup.CopyFrom(SelectedCalibrationSetup);

            // With exactly one sensor, it is preselected in the copy and in both plots, so the
            // user does not have to pick it.
            if (CopiedCalibrationSetup.Sensors.Count == 1)
            {
                CopiedCalibrationSetup.SelectedSensor = CopiedCalibrationSetup.Sensors.First();
                CopiedCalibrationSetup.CalibrationPlotModel?.SelectSensor(CopiedCalibrationSetup.SelectedSensor.SensorID);
                CopiedCalibrationSetup.DeviationPlotModel?.SelectSensor(CopiedCalibrationSetup.SelectedSensor.SensorID);
            }

            // The session modes follow the stored setup, so the view starts in the setup's own
            // measurement and injection mode.
            ConfigSession.TQMeasurementMode = SelectedCalibrationSetup.TQMeasurementMode;
            ConfigSession.InjectionMode = SelectedCalibrationSetup.InjectionMode;
            if (!Config.CalibrationKeepDisplayType)
                ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Table;

            // A selection exists at this point, so UpdateProperties only raises notifications and
            // selects nothing new.
            UpdateProperties();
        }
        //------------------------------------------------------------------
        //------------------------------------------------------------------
        public void SaveInfos()
        {
            // Writes the info cache that LoadInfos reads on the next start.
            XmlTQCalibrationSetupInfos.XmlSaveInfos(_calibrationsetupinfoobjects);
        }
        //------------------------------------------------------------------
        private bool LoadInfos()
        {
            // Returns true only when the cache is enabled and holds at least one entry. An empty
            // cache falls back to scanning files.
            if (Config.MelvatoDataInfos)
            {
                // Cleared even when the cache turns out empty, so InitCalibrationSetupInfos starts
                // its scan from an empty dictionary.
                _calibrationsetupinfoobjects.Clear();
                XmlTQCalibrationSetupInfos.XmlLoadInfos(_calibrationsetupinfoobjects);
                // No files are read on this path, so the sensor filter list is filled from the
                // cached infos instead.
                foreach (TQCalibrationSetupInfoObject info in _calibrationsetupinfoobjects.Values)
                    UpdateSensorList(info);
                if (_calibrationsetupinfoobjects.Count > 0)
                    return true;

            }
            // False both when the cache is off and when it held no entries, and the caller then
            // scans the files.
            return false;
        }
        //------------------------------------------------------------------
        //------------------------------------------------------------------
        public void Delete(Guid id)
        {
            // The first branch handles listed entries. The second covers a loaded setup that has
            // no info entry.
            if (CalibrationSetupInfoObjects.ContainsKey(id))
            {
                // The selected entry's position is taken before removal, so the entry above it can
                // be selected afterwards.
                int selectedindex = -1;
                // Only deleting the selected entry moves the selection. Deleting another entry
                // keeps the current one.
                if (id == _selectedid)
                    selectedindex = FilteredCalibrationSetupInfos.IndexOf(SelectedCalibrationSetupInfo);

                // Try to move to recyclebin
                if (!Mvx.IoCProvider.Resolve<IFileFunctions>().MoveToRecycleBin(CalibrationSetupInfoObjects[id].FileName))
                    // Move failed, delete from disk!
                    FileHelper.DeleteFile(CalibrationSetupInfoObjects[id].FileName);

                // Removed after the file is handled, because the file name is read from this entry
                // above.
                CalibrationSetupInfoObjects.Remove(id);

                // The full setup, if it was loaded, is dropped too, so the ID is gone from both
                // dictionaries.
                if (CalibrationSetupObjects.ContainsKey(id)) CalibrationSetupObjects.Remove(id);
                // The working copy is dropped without a save prompt, since its file is gone.
                if (id == _selectedid) CopiedCalibrationSetup = null;

                // FilteredCalibrationSetupInfos is read again here, so it already lacks the
                // deleted entry.
                if (FilteredCalibrationSetupInfos.Count == 0) SelectedID = Guid.Empty; // select none
                else if (selectedindex >= 0)
                {
                    // The previous row is chosen, or the first row if the top row was deleted. The
                    // assignment goes through the modified check, but the copy is already null, so
                    // no prompt appears.
                    selectedindex--;
                    // Example: deleting row 0 gives -1, clamped to 0, so the new top row is
                    // chosen. Deleting row 3 selects row 2, the entry that was just above it.
                    if (selectedindex < 0) selectedindex = 0;
                    SelectedCalibrationSetupInfo = FilteredCalibrationSetupInfos[selectedindex];
                    SelectedCalibrationSetupInfo = FilteredCalibrationSetupInfos[selectedindex]; // select another
                }
            }
            else if (CalibrationSetupObjects.ContainsKey(id))
            {
                // In this branch the file is deleted directly, without trying the recycle bin, and
                // the selection is not changed.
                FileHelper.DeleteFile(CalibrationSetupObjects[id].FileName);

                CalibrationSetupObjects.Remove(id);
                if (CalibrationSetupInfoObjects.ContainsKey(id)) CalibrationSetupInfoObjects.Remove(id);
            }
        }
        //------------------------------------------------------------------
        //------------------------------------------------------------------
        public void UpdateStationFolder(DatabaseStationObject station)
        {
            //------------------------------------------------------------------
            string oldfolder = MelvatoDataHelpers.Folder(station, ProgramSession.TQ, DataTypes.TQCalibrationSetup);
            //------------------------------------------------------------------
            //------------------------------------------------------------------
            if (SelectedCalibrationSetup != null) LoadCalibrationSetup(_calibrationsetupinfoobjects[SelectedID]);
            // Every loaded setup of this station, matched by station ID regardless of case, gets
            // its file path rebuilt from the folder computed above and its station folder set from
            // the given station.
            foreach (KeyValuePair<Guid, TQCalibrationSetupObject> pair in _calibrationsetupobjects)
                if (pair.Value.Station.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the file's name is kept from the old path, and its directory is
                    // replaced.
                    pair.Value.FileName = Path.Combine(oldfolder, Path.GetFileName(pair.Value.FileName));
                    pair.Value.Station.Folder = station.Folder;
                    // Picture paths are reduced to their bare file name.
                    if (!string.IsNullOrEmpty(pair.Value.Station.Picture))
                        pair.Value.Station.Picture = Path.GetFileName(pair.Value.Station.Picture);
                }
            //------------------------------------------------------------------
            foreach (KeyValuePair<Guid, TQCalibrationSetupInfoObject> pair in _calibrationsetupinfoobjects)
                if (pair.Value.StationInfo.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
                {
                    // The same rewrite is applied to the info entries, so both dictionaries point
                    // at the same new paths.
                    pair.Value.FileName = Path.Combine(oldfolder, Path.GetFileName(pair.Value.FileName));
                    pair.Value.StationInfo.Folder = station.Folder;
                    if (!string.IsNullOrEmpty(pair.Value.StationInfo.Picture))
                        pair.Value.StationInfo.Picture = Path.GetFileName(pair.Value.StationInfo.Picture);
                }
            //------------------------------------------------------------------
        }
        //------------------------------------------------------------------
        public void UpdateLists()
        {
            //------------------------------------------------------------------
            _filtertqmeasurementmodelist.Clear();
            // Unknown with empty text is the "no filter" entry. The instance lists must not
            // contain Unknown, since Add throws on a duplicate key.
            _filtertqmeasurementmodelist.Add(TQMeasurementModes.None, "");
            foreach (KeyValuePair<TQMeasurementModes, string> pair in TQMeasurementModesList.Instance)
                _filtertqmeasurementmodelist.Add(pair.Key, pair.Value);
            //------------------------------------------------------------------
            //------------------------------------------------------------------
            _filterinjectionmodelist.Clear();
            // None with empty text comes first for injection modes as well, and the shared list
            // must not contain None either.
            _filterinjectionmodelist.Add(TQInjectionModes.None, "");
            // Filled from the shared injection mode list, whose texts come from outside this
            // class.
            foreach (KeyValuePair<TQInjectionModes, string> pair in TQInjectionModesList.Instance)
                _filterinjectionmodelist.Add(pair.Key, pair.Value);

            // All properties are raised because the display texts of the selected filter pairs may
            // have changed, for example after a language switch.
            RaiseAllPropertiesChanged();
        }
        //------------------------------------------------------------------
        //------------------------------------------------------------------
        public void UpdateValues()
        {
            // Both the stored setup and the working copy are refreshed, because views may show
            // either one, and either may be null.
            SelectedCalibrationSetup?.UpdateValues();
            CopiedCalibrationSetup?.UpdateValues();
        }
        //------------------------------------------------------------------
        public void UpdateCalculations()
        {
            // Recalculates the calibration on both objects. The working copy is recalculated
            // separately, so its edits are kept.
            SelectedCalibrationSetup?.CalculateCalibration();
            CopiedCalibrationSetup?.CalculateCalibration();
        }
        //------------------------------------------------------------------
        #endregion
    }
    //------------------------------------------------------------------
}
