/*
 * Holds an in-memory catalogue of TQ sensor calibrations in two Guid-keyed dictionaries: summary
 * info objects for every known file, and full calibration objects that are loaded from XML only
 * when needed. It exposes sorted and filtered views of the summaries for binding, and both are
 * recomputed on every read. Selecting through SelectedSensorCalibrationInfo first awaits an
 * unsaved-changes check on the editable copy. It then sets SelectedID, which may load the full
 * calibration, rebuild the copy and push its modes into the shared session configuration. Loading,
 * deleting and station-folder updates change the dictionaries and then raise change notifications
 * by hand so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.Convert;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Helper.TQ.SensorCalibration;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Xml;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;

namespace Commander.Core.Database.Models.Items.TQ
{
    /// <summary>
    /// Most properties are computed or backed by plain dictionaries, so change notification is
    /// raised by hand; code that changes the dictionaries directly must call UpdateProperties
    /// afterwards for bindings to see it.
    /// </summary>
    public class TQSensorCalibrationsListObject : MvxNotifyPropertyChanged
    {
        #region Sensorcalibrations

        /// <summary>
        /// Full calibrations, keyed by the same ID as their summary; an entry exists only after its
        /// XML file has been loaded, so an ID may be present in the info dictionary and absent
        /// here.
        /// </summary>
        private readonly Dictionary<Guid, TQSensorCalibrationObject>  _sensorcalibrationobjects = new Dictionary<Guid, TQSensorCalibrationObject>();
        /// <summary>
        /// Summaries of every known calibration; this dictionary drives the sorted and filtered
        /// lists, the selection and Count.
        /// </summary>
        private readonly Dictionary<Guid, TQSensorCalibrationInfoObject> _sensorcalibrationinfoobjects = new Dictionary<Guid, TQSensorCalibrationInfoObject>();
        /// <summary>
        /// May hold an ID found in neither dictionary, such as Guid.Empty, which means no
        /// calibration is selected.
        /// </summary>
        private Guid _selectedid = Guid.Empty;
        /// <summary>
        /// Target of a pending selection, stored while the unsaved-changes dialog is open and read
        /// once it has an answer.
        /// </summary>
        private Guid _checkid = Guid.Empty;
        /// <summary>
        /// Shared singletons: the language manager for dialog texts, persistent config flags,
        /// per-session modes and the value converter used by the date filter and the base-value
        /// sort.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;
        private readonly TQConvertObject Convert = TQConvertObject.Instance;


        /// <summary>
        /// Both dictionaries are exposed live; adding or removing through them raises no
        /// notification until UpdateProperties runs.
        /// </summary>
        public Dictionary<Guid, TQSensorCalibrationObject> SensorCalibrationObjects => _sensorcalibrationobjects;
        public Dictionary<Guid, TQSensorCalibrationInfoObject> SensorCalibrationInfoObjects => _sensorcalibrationinfoobjects;

        /// <summary>
        /// Every read builds a new sorted snapshot of the dictionary values, so changing the
        /// returned collection does not change the dictionary.
        /// </summary>
        public ObservableCollection<TQSensorCalibrationInfoObject> SensorCalibrationInfos
        {
            get
            {
                // The sort column is the one chosen by the Sort* properties, which default to
                // CreationTime descending.
                return GetSortedSensorCalibrationInfos(new ObservableCollection<TQSensorCalibrationInfoObject>(_sensorcalibrationinfoobjects.Values));
            }
        }

        /// <summary>
        /// Sorts first, then filters, so the result keeps the sort order; each read repeats both
        /// steps over the whole dictionary.
        /// </summary>
        public ObservableCollection<TQSensorCalibrationInfoObject> FilteredSensorCalibrationInfos
        {
            get
            {
                return GetFilteredSensorCalibrationInfos(SensorCalibrationInfos);
            }
        }

        // need the updates in the methods to be used to update other bindings in ui
        public int Count => SensorCalibrationInfoObjects.Count;

        // need the updates in the methods to reset properties
        public Guid SelectedID
        {
            // The setter checks where the ID is known: as a loaded calibration, as a summary only,
            // or not at all. Each case updates the copy and notifications in its own way.
            get => _selectedid;
            set
            {
                // An equal value returns without any notification; OnModifiedChecked works around
                // this by setting another ID first.
                if (_selectedid != value)
                {
                    // The full calibration is already loaded, so the editable copy can be rebuilt
                    // straight away.
                    if (SensorCalibrationObjects.ContainsKey(value))
                    {
                        _selectedid = value;
                        // With _keepcopied set, the copy holding unsaved edits is left alone and
                        // only the selection properties are re-announced.
                        if (_keepcopied)
                        {
                            RaisePropertyChanged(() => SelectedID);
                            RaisePropertyChanged(() => SelectedSensorCalibration);
                            RaisePropertyChanged(() => SelectedSensorCalibrationInfo);
                        }
                        else
                        {
                            // Builds a fresh copy from the newly selected calibration, aligns the
                            // session modes with it and notifies.
                            UpdateCopiedSensorCalibration();
                        }
                    }
                    else
                    {
                        // Known only as a summary, so the full calibration has to be loaded before
                        // a copy can exist.
                        if (SensorCalibrationInfoObjects.ContainsKey(value))
                        {
                            // Loading happens here only in Data mode, on Windows and outside the
                            // keep-copied path; in the other cases the ID is stored with
                            // SelectedSensorCalibration still null, and CheckLoadSensorCalibration
                            // can load it later.
                            if (Config.ProgramMode == ProgramMode.Data)
                            {
                                if (!_keepcopied)
                                {
                                    if (Config.ProgramPlatform == ProgramPlatform.Windows)
                                    {
                                        if (LoadSensorCalibration(SensorCalibrationInfoObjects[value]) == 0)
                                        {
                                            // _selectedid still holds the old ID, so the recursive
                                            // call passes the equality check; with the calibration
                                            // now loaded it takes the first branch and builds the
                                            // copy. For example, selecting summary B while A is
                                            // selected loads B's file, then re-enters and copies
                                            // B.
                                            SelectedID = value;
                                        }
                                        else
                                        {
                                            // Load failed: the ID is still selected so the list
                                            // shows it, but SelectedSensorCalibration stays null
                                            // and the previous copy is not replaced.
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
                            // The ID is in neither dictionary, for example Guid.Empty after Clear
                            // or after the last visible item was deleted; there is nothing to
                            // edit, so the copy is dropped.
                            _selectedid = value;
                            CopiedSensorCalibration = null;
                            ConfigSession.TQMeasurementMode = TQMeasurementModes.None; // need to set this to None otherwise maybe causes problems with this mode
                            ConfigSession.InjectionMode = TQInjectionModes.None; // need to set this to Undefined otherwise maybe causes problems with this mode
                            // The display type goes back to Plot unless the config keeps it;
                            // UpdateCopiedSensorCalibration and the No branch of
                            // CheckModifiedAsync apply the same rule.
                            if (!Config.CalibrationKeepDisplayType)
                            {
                                ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
                            }

                            RaiseAllPropertiesChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null while the selected summary has not been loaded yet, or when nothing is selected.
        /// </summary>
        public TQSensorCalibrationObject SelectedSensorCalibration
        {
            get
            {
                if (SensorCalibrationObjects.ContainsKey(SelectedID))
                {
                    return SensorCalibrationObjects[SelectedID];
                }

                return null;
            }
        }

        /// <summary>
        /// Null when SelectedID is not a summary key, for example Guid.Empty.
        /// </summary>
        public TQSensorCalibrationInfoObject SelectedSensorCalibrationInfo
        {
            get
            {
                if (SensorCalibrationInfoObjects.ContainsKey(SelectedID))
                {
                    return SensorCalibrationInfoObjects[SelectedID];
                }

                return null;
            }

            // This setter is the entry point for a user selection and routes the change through
            // the unsaved-changes check instead of setting SelectedID directly.
            set
            {
                if (value != null)
                {
                    // Re-selecting the current item, or an object whose ID is not a summary key,
                    // is ignored without notification.
                    if (SelectedID != value.ID)
                    {
                        if (SensorCalibrationInfoObjects.ContainsKey(value.ID))
                        {
                            // _checkid is read only after the await, so if another selection
                            // arrives while the dialog is open, the later target replaces the
                            // earlier one.
                            _checkid = value.ID;
                            // The switch is applied once the unsaved-changes check has an answer.
                            CheckModifiedThenSelect();
                        }
                    }
                }
                else
                {
                    // Clearing the selection skips the unsaved-changes check; unless Guid.Empty is
                    // itself a key, SelectedID takes its last branch and drops the copy.
                    SelectedID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// The setter cannot await, so the check runs from here. When no dialog is needed,
        /// CheckModifiedAsync completes without suspending and the selection is applied before the
        /// setter returns; otherwise it is applied after the user answers.
        /// </summary>
        private async void CheckModifiedThenSelect()
        {
            int result = await CheckModifiedAsync();
            OnModifiedChecked(result);
        }

        /// <summary>
        /// 0 means the switch may go ahead; any other code (98 for cancel, or a non-zero save
        /// result) keeps the current item.
        /// </summary>
        private void OnModifiedChecked(int result)
        {
            if (result == 0)
            {
                // Goes through the SelectedID setter, which loads the calibration if needed and
                // rebuilds the copy.
                SelectedID = _checkid;
            }
            else
            {
                // The list control may already show the new item. Setting SelectedID to the target
                // and straight back produces a real change each time, because an equal value would
                // be ignored. _keepcopied makes both assignments only notify, so the copy with
                // unsaved edits survives and the list snaps back to the current item.
                Guid currentselectedid = SelectedID;
                _keepcopied = true;
                SelectedID = _checkid;
                SelectedID = currentselectedid;
                _keepcopied = false;
            }
        }

        // don't need updates in the method to update other bindings
        private bool _keepcopied = false;
        /// <summary>
        /// Editable copy of the selected calibration, kept as a separate instance so unsaved edits
        /// can be discarded by copying from SelectedSensorCalibration again.
        /// </summary>
        private TQSensorCalibrationObject _copiedsensorcalibration;

        /// <summary>
        /// The setter notifies on every assignment, even when the value is the same.
        /// </summary>
        public TQSensorCalibrationObject CopiedSensorCalibration
        {
            get => _copiedsensorcalibration;
            set
            {
                _copiedsensorcalibration = value;
                RaisePropertyChanged(() => CopiedSensorCalibration);
            }
        }

        /// <summary>
        /// Indexer that returns the localized text for a key through the shared language manager,
        /// so texts can be fetched as this[key] on this object.
        /// </summary>
        public string this[string index] => LngMng.GetString(index);

        /// <summary>
        /// Returns 0 when the selection may change, 98 when the user cancels, and the save result
        /// when the user chooses to save.
        /// </summary>
        public async Task<int> CheckModifiedAsync()
        {
            // No dialog is shown, and 0 is returned, when there is no copy, when the copy is not
            // modified, or while _keepcopied suppresses the check.
            if (CopiedSensorCalibration != null)
            {
                if (CopiedSensorCalibration.Modified)
                {
                    if (!_keepcopied)
                    {
                        // The dialog service is resolved from the MvvmCross IoC container; the
                        // question, title and button captions are looked up by key in the language
                        // manager.
                        ConfirmThreeButtonsResponse result = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("QstSensorCalibrationSaveChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
                        switch (result)
                        {
                            case ConfirmThreeButtonsResponse.Yes:
                                {
                                    // Only a save result of 0 lets OnModifiedChecked apply the new
                                    // selection; a failed save keeps the current item and its
                                    // copy.
                                    return await Save(CopiedSensorCalibration);
                                }

                            case ConfirmThreeButtonsResponse.No:
                                {
                                    if (SelectedSensorCalibration != null)
                                    {
                                        // Discarding the edits means copying the loaded
                                        // calibration back into the copy and restoring the session
                                        // modes and plots to match it.
                                        CopiedSensorCalibration.CopyFrom(SelectedSensorCalibration);
                                        ConfigSession.TQMeasurementMode = SelectedSensorCalibration.TQMeasurementMode;
                                        ConfigSession.InjectionMode = SelectedSensorCalibration.InjectionMode;
                                        if (!Config.CalibrationKeepDisplayType)
                                        {
                                            ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
                                        }

                                        // Plots are rebuilt for the session's current data type so
                                        // they show the reverted data rather than the discarded
                                        // edits.
                                        DatabaseListModel.Instance.RecreateCalibrationPlots(ConfigSession.DataType);
                                        UpdateProperties();
                                    }
                                    else
                                    {
                                        // No loaded calibration to revert to, so the copy is
                                        // dropped instead.
                                        CopiedSensorCalibration = null;
                                    }

                                    // Leaves the switch and falls through to return 0, so the
                                    // pending selection goes ahead.
                                    break;
                                }

                            // Cancel, or any other response, returns 98 and blocks the selection
                            // change.
                            default:
                                {
                                    return 98;
                                }
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Synchronous wrapper. It blocks the calling thread until the dialog and any save have
        /// finished.
        /// </summary>
        public int CheckModified()
        {
            return CheckModifiedAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Each of these forwards to TQSensorCalibrationAsyncHelper and passes its int result
        /// through unchanged.
        /// </summary>
        public async Task<int> Delete(TQSensorCalibrationObject sensorcalibration)
        {
            return await TQSensorCalibrationAsyncHelper.Delete(sensorcalibration);
        }

        public async Task<int> Delete(TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            return await TQSensorCalibrationAsyncHelper.Delete(sensorcalibrationinfo);
        }

        public async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            return await TQSensorCalibrationAsyncHelper.DeleteItems(items);
        }

        public async Task<int> Save(TQSensorCalibrationObject sensorcalibration)
        {
            return await TQSensorCalibrationAsyncHelper.SaveSensorCalibration(sensorcalibration);
        }

        /// <summary>
        /// Empties both dictionaries, then clears the selection; if SelectedID was already
        /// Guid.Empty the setter returns early, so the copy and session modes are left as they
        /// were.
        /// </summary>
        public void Clear()
        {
            SensorCalibrationObjects.Clear();
            SensorCalibrationInfoObjects.Clear();
            SelectedID = Guid.Empty;
        }

        /// <summary>
        /// Internal, so instances are created inside this assembly. UpdateLists fills the mode
        /// filter lists first, so the SelectedFilter* getters find their entries from the start.
        /// </summary>
        internal TQSensorCalibrationsListObject(bool init)
        {
            UpdateLists();
            if (init)
            {
                InitSensorCalibrationInfos();
            }
        }

        internal void InitSensorCalibrationInfos()
        {
        }

        // use these to update bindings
        // RaisePropertyChanged is public
        public void UpdateProperties()
        {
            UpdateProperties(true);
        }

        /// <summary>
        /// Refreshes every derived list and Count. With select true, a missing selection is
        /// replaced by the first filtered item; otherwise only the selection properties are
        /// re-announced.
        /// </summary>
        public void UpdateProperties(bool select)
        {
            RaisePropertyChanged(() => SensorCalibrationObjects);
            RaisePropertyChanged(() => SensorCalibrationInfoObjects);
            RaisePropertyChanged(() => SensorCalibrationInfos);
            RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            RaisePropertyChanged(() => Count);

            if (select)
            {
                // True when SelectedID is not a summary key, for example after Clear or after
                // loading files into an empty list.
                if (SelectedSensorCalibrationInfo == null)
                {
                    // FilteredSensorCalibrationInfos is recomputed on each access, so this test
                    // and the First() call below each sort and filter the whole dictionary again.
                    if (FilteredSensorCalibrationInfos.Count > 0)
                    {
                        // Goes through the info setter, so the unsaved-changes check runs and the
                        // selection may apply only after the dialog is answered.
                        SelectedSensorCalibrationInfo = FilteredSensorCalibrationInfos.First();
                    }
                    else
                    {
                        // Nothing is visible to select, so only notify, letting bindings show an
                        // empty selection.
                        RaisePropertyChanged(() => SelectedID);
                        RaisePropertyChanged(() => SelectedSensorCalibration);
                        RaisePropertyChanged(() => SelectedSensorCalibrationInfo);
                        RaisePropertyChanged(() => CopiedSensorCalibration);
                    }
                }
                else
                {
                    RaisePropertyChanged(() => SelectedID);
                    RaisePropertyChanged(() => SelectedSensorCalibration);
                    RaisePropertyChanged(() => SelectedSensorCalibrationInfo);
                    RaisePropertyChanged(() => CopiedSensorCalibration);
                }
            }
            else
            {
                RaisePropertyChanged(() => SelectedID);
                RaisePropertyChanged(() => SelectedSensorCalibration);
                RaisePropertyChanged(() => SelectedSensorCalibrationInfo);
                RaisePropertyChanged(() => CopiedSensorCalibration);
            }
        }

        /// <summary>
        /// Each filter method returns false for a null summary or a null filter text, and true for
        /// an empty text. Text filters compare by case-insensitive substring after ToUpper.
        /// </summary>
        private bool FilterStationIDMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, string stationid)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            // A null filter text hides every row; the filter fields start as "" and ResetFilter
            // restores "" to avoid this.
            if (stationid == null)
            {
                return false;
            }

            if (stationid.Equals(string.Empty))
            {
                return true;
            }

            // StationID has no column switch, so this filter always applies. For example, filter
            // "st1" matches StationID "ST10-A", because "ST1" is contained in "ST10-A".
            return sensorcalibrationinfo.StationID.ToUpper().Contains(stationid.ToUpper());
        }

        private bool FilterLocationMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, string location)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            if (location == null)
            {
                return false;
            }

            // When the Location column is turned off in the config, any filter text left for it is
            // ignored, so a hidden column cannot remove rows. The Water, Site, DateTime, mode and
            // Sensor filters follow the same rule.
            if (!Config.TQSensorCalibrationColumnLocation)
            {
                return true;
            }

            if (location.Equals(string.Empty))
            {
                return true;
            }

            return sensorcalibrationinfo.Location.ToUpper().Contains(location.ToUpper());
        }

        private bool FilterWaterMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, string water)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            if (water == null)
            {
                return false;
            }

            if (!Config.TQSensorCalibrationColumnWater)
            {
                return true;
            }

            if (water.Equals(string.Empty))
            {
                return true;
            }

            return sensorcalibrationinfo.Water.ToUpper().Contains(water.ToUpper());
        }

        private bool FilterSiteMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, string site)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            if (site == null)
            {
                return false;
            }

            if (!Config.TQSensorCalibrationColumnSite)
            {
                return true;
            }

            if (site.Equals(string.Empty))
            {
                return true;
            }

            return sensorcalibrationinfo.Site.ToUpper().Contains(site.ToUpper());
        }

        private bool FilterDateTimeMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, string datetime)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            if (datetime == null)
            {
                return false;
            }

            if (!Config.TQSensorCalibrationColumnDateTime)
            {
                return true;
            }

            if (datetime == "")
            {
                return true;
            }

            // The filter is matched as a substring of the text Convert.DateTimeMinute returns for
            // CreationTime, not as a date comparison.
            return Convert.DateTimeMinute(sensorcalibrationinfo.CreationTime).ToUpper().Contains(datetime.ToUpper());
        }

        private bool FilterTQMeasurementModeMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, TQMeasurementModes tqmeasurementmode)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            if (!Config.TQSensorCalibrationColumnTQMeasurementMode)
            {
                return true;
            }

            // None is the "no filter" entry of the mode list and matches every row; any other
            // value needs an exact match.
            if (tqmeasurementmode == TQMeasurementModes.None)
            {
                return true;
            }

            if (sensorcalibrationinfo.TQMeasurementMode == tqmeasurementmode)
            {
                return true;
            }

            return false;
        }

        private bool FilterTQInjectionModeMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, TQInjectionModes injectionmode)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            if (!Config.TQSensorCalibrationColumnInjectionMode)
            {
                return true;
            }

            if (injectionmode == TQInjectionModes.None)
            {
                return true;
            }

            if (sensorcalibrationinfo.InjectionMode == injectionmode)
            {
                return true;
            }

            return false;
        }

        private bool FilterSensorMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, string sensor)
        {
            if (sensorcalibrationinfo == null)
            {
                return false;
            }

            if (sensor == null)
            {
                return false;
            }

            if (!Config.TQSensorCalibrationColumnSensor)
            {
                return true;
            }

            if (sensor.Equals(string.Empty))
            {
                return true;
            }

            // Substring matching means choosing sensor label "S1" in the sensor list also shows
            // rows for "S10".
            return sensorcalibrationinfo.SensorLabel.ToUpper().Contains(sensor.ToUpper());
        }

        /// <summary>
        /// Free-text search across StationID and whichever of Location, Water and Site are enabled;
        /// sensor, date and modes are not searched. For example, "lake" matches Water "Lake X" only
        /// while the Water column is enabled.
        /// </summary>
        private bool FilterAllMethod(TQSensorCalibrationInfoObject sensorcalibrationinfo, string filter)
        {
            if (sensorcalibrationinfo == null)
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

            // StationID is searched regardless of column settings, matching FilterStationIDMethod.
            if (sensorcalibrationinfo.StationID.ToUpper().Contains(filter.ToUpper()))
            {
                return true;
            }

            if (Config.TQSensorCalibrationColumnLocation)
            {
                if (sensorcalibrationinfo.Location.ToUpper().Contains(filter.ToUpper()))
                {
                    return true;
                }
            }

            if (Config.TQSensorCalibrationColumnWater)
            {
                if (sensorcalibrationinfo.Water.ToUpper().Contains(filter.ToUpper()))
                {
                    return true;
                }
            }

            if (Config.TQSensorCalibrationColumnSite)
            {
                if (sensorcalibrationinfo.Site.ToUpper().Contains(filter.ToUpper()))
                {
                    return true;
                }
            }

            // No searched field contains the text.
            return false;
        }

        /// <summary>
        /// All nine filters must pass, and &amp;&amp; stops at the first failing one; the input
        /// order is kept, so the result stays in the sorted order.
        /// </summary>
        private ObservableCollection<TQSensorCalibrationInfoObject> GetFilteredSensorCalibrationInfos(ObservableCollection<TQSensorCalibrationInfoObject> sensorcalibrationinfos)
        {
            var filteredsensorcalibrationinfos = new ObservableCollection<TQSensorCalibrationInfoObject>();

            foreach (TQSensorCalibrationInfoObject p in sensorcalibrationinfos.Where(p =>
            FilterStationIDMethod(p, FilterStationID) &&
            FilterLocationMethod(p, FilterLocation) &&
            FilterWaterMethod(p, FilterWater) &&
            FilterSiteMethod(p, FilterSite) &&
            FilterDateTimeMethod(p, FilterDateTime) &&
            FilterTQMeasurementModeMethod(p, FilterTQMeasurementMode) &&
            FilterTQInjectionModeMethod(p, FilterInjectionMode) &&
            FilterSensorMethod(p, FilterSensor) &&
            FilterAllMethod(p, FilterAll)))
            {
                filteredsensorcalibrationinfos.Add(p);
            }

            return filteredsensorcalibrationinfos;
        }

        /// <summary>
        /// Each assignment goes through its property, so a reset raises
        /// FilteredSensorCalibrationInfos nine times, once per filter.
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
            FilterSensor = "";
            FilterAll = "";
        }

        /// <summary>
        /// These start as "", not null, because every filter method treats null as "exclude
        /// everything" and "" as "match all".
        /// </summary>
        private string _filterstationid = "";
        private string _filterlocation = "";
        private string _filterwater = "";
        private string _filtersite = "";
        private string _filterdatetime = "";
        private string _filtersensor = "";
        private string _filterall = "";
        private TQMeasurementModes _filtertqmeasurementmode = TQMeasurementModes.None;
        private TQInjectionModes _filterinjectionmode = TQInjectionModes.None;

        /// <summary>
        /// Each filter setter stores the value without comparing it to the old one, then notifies
        /// both the filter and the derived list.
        /// </summary>
        public string FilterStationID
        {
            get => _filterstationid;
            set
            {
                _filterstationid = value;
                RaisePropertyChanged(() => FilterStationID);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public string FilterLocation
        {
            get => _filterlocation;
            set
            {
                _filterlocation = value;
                RaisePropertyChanged(() => FilterLocation);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public string FilterWater
        {
            get => _filterwater;
            set
            {
                _filterwater = value;
                RaisePropertyChanged(() => FilterWater);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public string FilterSite
        {
            get => _filtersite;
            set
            {
                _filtersite = value;
                RaisePropertyChanged(() => FilterSite);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public string FilterDateTime
        {
            get => _filterdatetime;
            set
            {
                _filterdatetime = value;
                RaisePropertyChanged(() => FilterDateTime);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public TQMeasurementModes FilterTQMeasurementMode
        {
            get => _filtertqmeasurementmode;
            set
            {
                _filtertqmeasurementmode = value;
                RaisePropertyChanged(() => FilterTQMeasurementMode);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public TQInjectionModes FilterInjectionMode
        {
            get => _filterinjectionmode;
            set
            {
                _filterinjectionmode = value;
                RaisePropertyChanged(() => FilterInjectionMode);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public string FilterSensor
        {
            get => _filtersensor;
            set
            {
                _filtersensor = value;
                RaisePropertyChanged(() => FilterSensor);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        public string FilterAll
        {
            get => _filterall;
            set
            {
                _filterall = value;
                RaisePropertyChanged(() => FilterAll);
                RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
            }
        }

        /// <summary>
        /// Rebuilt by UpdateLists, with None mapped to "" as the first entry so "no filter" can be
        /// chosen.
        /// </summary>
        private readonly Dictionary<TQMeasurementModes, string> _filtertqmeasurementmodelist = new Dictionary<TQMeasurementModes, string>();
        private readonly Dictionary<TQInjectionModes, string> _filterinjectionmodelist = new Dictionary<TQInjectionModes, string>();

        public Dictionary<TQMeasurementModes, string> FilterTQMeasurementModeList => _filtertqmeasurementmodelist;

        /// <summary>
        /// Returns the list's own entry for the current mode. If the mode is missing from the list,
        /// it builds a pair whose text comes from the value converter, so the getter always has a
        /// value to return.
        /// </summary>
        public KeyValuePair<TQMeasurementModes, string> SelectedFilterTQMeasurementMode
        {
            get
            {
                foreach (KeyValuePair<TQMeasurementModes, string> pair in FilterTQMeasurementModeList)
                {
                    if (pair.Key == _filtertqmeasurementmode)
                    {
                        return pair;
                    }
                }

                var convert = new TQMeasurementModesValueConverter();
                return new KeyValuePair<TQMeasurementModes, string>(_filtertqmeasurementmode, (string)convert.Convert(_filtertqmeasurementmode, null, null, null));
            }

            // Only the key is used; the text half of the assigned pair is ignored.
            set => FilterTQMeasurementMode = value.Key;
        }

        public Dictionary<TQInjectionModes, string> FilterInjectionModeList => _filterinjectionmodelist;

        public KeyValuePair<TQInjectionModes, string> SelectedFilterInjectionMode
        {
            get
            {
                foreach (KeyValuePair<TQInjectionModes, string> pair in FilterInjectionModeList)
                {
                    if (pair.Key == _filterinjectionmode)
                    {
                        return pair;
                    }
                }

                var convert = new TQInjectionModeValueConverter();
                return new KeyValuePair<TQInjectionModes, string>(_filterinjectionmode, (string)convert.Convert(_filterinjectionmode, null, null, null));
            }

            set => FilterInjectionMode = value.Key;
        }

        /// <summary>
        /// Seeded with an empty key and value, the "no sensor filter" entry; with the default
        /// string comparer the empty key sorts before every label.
        /// </summary>
        private readonly SortedDictionary<string, string> _filtersensorlist = new SortedDictionary<string, string> { { string.Empty, string.Empty } };
        public SortedDictionary<string, string> FilterSensorList => _filtersensorlist;

        /// <summary>
        /// Returns the entry whose label equals the current filter, or an empty pair matching the
        /// seeded "no filter" entry when no label matches.
        /// </summary>
        public KeyValuePair<string, string> SelectedFilterSensor
        {
            get
            {
                foreach (KeyValuePair<string, string> pair in FilterSensorList)
                {
                    if (pair.Key == _filtersensor)
                    {
                        return pair;
                    }
                }

                return new KeyValuePair<string, string>(string.Empty, string.Empty);
            }

            set => FilterSensor = value.Key;
        }

        #endregion Sensorcalibrations

        #region Sorting

        /// <summary>
        /// Sort state: each setter resets all columns before storing its own, so at most one column
        /// is Ascending or Descending at any time.
        /// </summary>
        private SortOrder _sortstationid = SortOrder.None;

        /// <summary>
        /// Assigning None changes nothing, because only Ascending and Descending are stored; a sort
        /// column cannot be switched off directly, only replaced. Notifications are raised either
        /// way. For example, with SortDateTime Descending, setting SortStationID to Ascending
        /// leaves only StationID ascending.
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

        private SortOrder _sortlocation = SortOrder.None;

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

        private SortOrder _sortwater = SortOrder.None;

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

        private SortOrder _sortsite = SortOrder.None;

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

        /// <summary>
        /// The one column sorted by default, so the newest calibrations come first before any sort
        /// is chosen.
        /// </summary>
        private SortOrder _sortdatetime = SortOrder.Descending;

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

        private SortOrder _sorttqmeasurementmode = SortOrder.None;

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

        private SortOrder _sortinjectionmode = SortOrder.None;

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

        private SortOrder _sortsensor = SortOrder.None;

        public SortOrder SortSensor
        {
            get => _sortsensor;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortsensor = value;
                }

                SortPropertyChanged();
            }
        }

        private SortOrder _sortcoefficient = SortOrder.None;

        public SortOrder SortCoefficient
        {
            get => _sortcoefficient;
            set
            {
                if (value == SortOrder.Ascending || value == SortOrder.Descending)
                {
                    SortPropertyReset();
                    _sortcoefficient = value;
                }

                SortPropertyChanged();
            }
        }

        private SortOrder _sortbasevalue = SortOrder.None;

        public SortOrder SortBaseValue
        {
            get => _sortbasevalue;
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

        public SortOrder SortTemperature
        {
            get => _sorttemperature;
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

        /// <summary>
        /// Called before the chosen column is stored, which keeps the single-active-column rule.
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
            _sortsensor = SortOrder.None;
            _sortcoefficient = SortOrder.None;
            _sortbasevalue = SortOrder.None;
            _sorttemperature = SortOrder.None;
        }

        /// <summary>
        /// Every sort property is re-announced because setting one resets the others; both lists
        /// are re-announced because their order changes.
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
            RaisePropertyChanged(() => SortSensor);
            RaisePropertyChanged(() => SortCoefficient);
            RaisePropertyChanged(() => SortBaseValue);
            RaisePropertyChanged(() => SortTemperature);
            RaisePropertyChanged(() => SensorCalibrationInfos);
            RaisePropertyChanged(() => FilteredSensorCalibrationInfos);
        }

        /// <summary>
        /// Checks the columns in a fixed order and returns on the first one not None; with the
        /// single-column rule, that is the active column. It returns a new collection, or the input
        /// unchanged when no column is set.
        /// </summary>
        private ObservableCollection<TQSensorCalibrationInfoObject> GetSortedSensorCalibrationInfos(ObservableCollection<TQSensorCalibrationInfoObject> sensorcalibrationinfos)
        {
            switch (SortStationID)
            {
                case SortOrder.Ascending:
                    // Text columns break ties by CreationTime, newest first; for example, two
                    // entries for station "A" created at 10:00 and 11:00 list the 11:00 one first.
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.StationID).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.StationID).ThenByDescending(x => x.CreationTime));
            }

            switch (SortLocation)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.Location).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.Location).ThenByDescending(x => x.CreationTime));
            }

            switch (SortWater)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.Water).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.Water).ThenByDescending(x => x.CreationTime));
            }

            switch (SortSite)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.Site).ThenByDescending(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.Site).ThenByDescending(x => x.CreationTime));
            }

            switch (SortDateTime)
            {
                case SortOrder.Ascending:
                    // DateTime and the columns after it have no secondary key; LINQ ordering is
                    // stable, so ties keep the dictionary's enumeration order.
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.CreationTime));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.CreationTime));
            }

            switch (SortTQMeasurementMode)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.TQMeasurementMode));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.TQMeasurementMode));
            }

            switch (SortInjectionMode)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.InjectionMode));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.InjectionMode));
            }

            switch (SortSensor)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.SensorLabel));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.SensorLabel));
            }

            switch (SortCoefficient)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.Coefficient));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.Coefficient));
            }

            switch (SortBaseValue)
            {
                case SortOrder.Ascending:
                    // Sorts by the value Convert.Value derives from BaseValue and each item's
                    // measurement mode, not by the raw BaseValue.
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => Convert.Value(x.BaseValue, x.TQMeasurementMode)));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => Convert.Value(x.BaseValue, x.TQMeasurementMode)));
            }

            switch (SortTemperature)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderBy(x => x.Temperature));

                case SortOrder.Descending:
                    return new ObservableCollection<TQSensorCalibrationInfoObject>(sensorcalibrationinfos.OrderByDescending(x => x.Temperature));
            }

            // No column is sorted, so the input is returned as is, in dictionary order.
            return sensorcalibrationinfos;
        }

        #endregion Sorting

        #region Loading/Saving Management

        /// <summary>
        /// Reads only the summary from the file; the full calibration is loaded later, when the
        /// item is selected. Returns the loader's code, where 0 means success.
        /// </summary>
        public int LoadSensorCalibrationInfo(string filename)
        {
            var sensorcalibrationinfo = new TQSensorCalibrationInfoObject();
            // The loader fills the object passed in and returns an error code instead of throwing.
            int error = XmlTQSensorCalibrationLoad.LoadSensorCalibrationInfoXmlFile(filename, sensorcalibrationinfo);
            if (error == 0)
            {
                // A null calibration makes AddSensorCalibration store the summary alone.
                error = AddSensorCalibration(sensorcalibrationinfo, null);
            }

            return error;
        }

        /// <summary>
        /// Reads the file named by the summary into a new object; only on success are both the
        /// calibration and the summary stored.
        /// </summary>
        public int LoadSensorCalibration(TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            var sensorcalibration = new TQSensorCalibrationObject();
            int error = XmlTQSensorCalibrationLoad.LoadSensorCalibrationXmlFile(sensorcalibrationinfo.FileName, sensorcalibration);
            if (error == 0)
            {
                error = AddSensorCalibration(sensorcalibrationinfo, sensorcalibration);
            }

            return error;
        }

        /// <summary>
        /// Non-XML files are skipped, and load errors of single files are discarded.
        /// UpdateProperties runs once at the end and may select the first filtered item.
        /// </summary>
        public void LoadSensorCalibrationInfos(List<string> files)
        {
            foreach (string file in files)
            {
                // The type is decided by FileTypesHelper from the file name.
                if (FileTypesHelper.FileType(file) == FileTypes.Xml)
                {
                    this.LoadSensorCalibrationInfo(file);
                }
            }

            // A single refresh after all files, instead of one per file.
            this.UpdateProperties();
        }

        /// <summary>
        /// Returns 0 when stored and -1120 when the IDs differ. An existing entry with the same ID
        /// is replaced, using Remove and then Add, because Dictionary.Add throws on a duplicate
        /// key.
        /// </summary>
        public int AddSensorCalibration(TQSensorCalibrationInfoObject sensorcalibrationinfo, TQSensorCalibrationObject sensorcalibration)
        {
            if (sensorcalibration == null)
            {
                // Summary only: replaces any summary with this ID and leaves a loaded calibration
                // with that ID in place.
                if (SensorCalibrationInfoObjects.ContainsKey(sensorcalibrationinfo.ID))
                {
                    SensorCalibrationInfoObjects.Remove(sensorcalibrationinfo.ID);
                }

                SensorCalibrationInfoObjects.Add(sensorcalibrationinfo.ID, sensorcalibrationinfo);
                UpdateSensorList(sensorcalibrationinfo);
                return 0;
            }
            else
            {
                // The calibration must belong to the summary; for example, summary ID A with
                // calibration ID B stores nothing and returns -1120.
                if (sensorcalibration.ID == sensorcalibrationinfo.ID)
                {
                    if (SensorCalibrationObjects.ContainsKey(sensorcalibration.ID))
                    {
                        SensorCalibrationObjects.Remove(sensorcalibration.ID);
                    }

                    // Both dictionaries end up holding the objects passed in under the same ID.
                    SensorCalibrationObjects.Add(sensorcalibration.ID, sensorcalibration);
                    if (SensorCalibrationInfoObjects.ContainsKey(sensorcalibrationinfo.ID))
                    {
                        SensorCalibrationInfoObjects.Remove(sensorcalibrationinfo.ID);
                    }

                    SensorCalibrationInfoObjects.Add(sensorcalibrationinfo.ID, sensorcalibrationinfo);
                    UpdateSensorList(sensorcalibrationinfo);
                    return 0;
                }
            }

            // Reached only when a calibration was passed and its ID differs from the summary's.
            return -1120;
        }

        /// <summary>
        /// Maps sensor label to Bluetooth address for the sensor filter. For a duplicate label, the
        /// first address seen is kept, and a notification is raised only when a new label is added.
        /// SensorInfo must not be null.
        /// </summary>
        public void UpdateSensorList(TQSensorCalibrationInfoObject sensorcalibrationinfo)
        {
            if (!FilterSensorList.ContainsKey(sensorcalibrationinfo.SensorInfo.Label))
            {
                FilterSensorList.Add(sensorcalibrationinfo.SensorInfo.Label, sensorcalibrationinfo.SensorInfo.BluetoothAddress);
                RaisePropertyChanged(() => FilterSensorList);
            }
        }

        /// <summary>
        /// Loads the full calibration for the current selection when the SelectedID setter left it
        /// unloaded (another platform, another mode, the keep-copied path or a failed load).
        /// </summary>
        public void CheckLoadSensorCalibration()
        {
            if (!SensorCalibrationObjects.ContainsKey(_selectedid))
            {
                // _selectedid must be a key of SensorCalibrationInfoObjects, because the
                // dictionary indexer throws KeyNotFoundException otherwise, for example for
                // Guid.Empty after Clear.
                if (LoadSensorCalibration(SensorCalibrationInfoObjects[_selectedid]) == 0)
                {
                    UpdateCopiedSensorCalibration();
                }
            }
        }

        /// <summary>
        /// Requires SelectedSensorCalibration to be non-null; its callers reach it only after the
        /// ID was found in SensorCalibrationObjects or was just loaded successfully.
        /// </summary>
        private void UpdateCopiedSensorCalibration()
        {
            // A new instance, so the copy and the selected calibration never share state, and the
            // No branch of CheckModifiedAsync can restore one from the other.
            CopiedSensorCalibration = new TQSensorCalibrationObject();
            CopiedSensorCalibration.CopyFrom(SelectedSensorCalibration);
            // The session modes follow the calibration being edited; the unknown-ID branch of
            // SelectedID sets them back to None.
            ConfigSession.TQMeasurementMode = SelectedSensorCalibration.TQMeasurementMode;
            ConfigSession.InjectionMode = SelectedSensorCalibration.InjectionMode;
            if (!Config.CalibrationKeepDisplayType)
            {
                ConfigSession.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
            }

            // With a selection present, select true only re-announces the properties and does not
            // pick another item.
            UpdateProperties();
        }

        public void SaveInfos()
        {
        }

        /// <summary>
        /// Removes a calibration and its file. When a summary exists, the file goes to the recycle
        /// bin through IFileFunctions and is deleted directly only if that move returns false; the
        /// selection then moves to a neighbouring visible item.
        /// </summary>
        public void Delete(Guid id)
        {
            if (SensorCalibrationInfoObjects.ContainsKey(id))
            {
                // -1 when the deleted entry is not the selected one, or is selected but hidden by
                // the filters.
                int index = -1;
                if (id == _selectedid)
                {
                    // Read before removal, because afterwards the item is no longer in the
                    // filtered view.
                    index = FilteredSensorCalibrationInfos.IndexOf(SelectedSensorCalibrationInfo);
                }

                if (!Mvx.IoCProvider.Resolve<IFileFunctions>().MoveToRecycleBin(SensorCalibrationInfoObjects[id].FileName))
                {
                    FileHelper.DeleteFile(SensorCalibrationInfoObjects[id].FileName);
                }

                SensorCalibrationInfoObjects.Remove(id);
                if (SensorCalibrationObjects.ContainsKey(id))
                {
                    SensorCalibrationObjects.Remove(id);
                }

                // The copy belonged to the deleted entry. With the copy null, CheckModifiedAsync
                // returns 0, so the reselection below runs without a save prompt.
                if (id == _selectedid)
                {
                    CopiedSensorCalibration = null;
                }

                // Nothing left visible, so the selection is cleared, which also resets the session
                // modes.
                if (FilteredSensorCalibrationInfos.Count == 0)
                {
                    SelectedID = Guid.Empty;
                    return;
                }

                if (index >= 0)
                {
                    // Selects the item that was above the deleted one: deleting at filtered index
                    // 3 selects the item now at index 2, and deleting at index 0 selects the new
                    // first item.
                    index--;
                    if (index < 0)
                    {
                        index = 0;
                    }

                    // Goes through the info setter; with the copy already null, the check passes
                    // at once and the selection is applied.
                    SelectedSensorCalibrationInfo = FilteredSensorCalibrationInfos[index];
                    SelectedSensorCalibrationInfo = FilteredSensorCalibrationInfos[index];
                    return;
                }

                // The selection did not change, so only notify, without picking a new item.
                UpdateProperties(false);
            }
            else
            {
                // Only a full calibration is known: its file is deleted directly, with no
                // recycle-bin step, no reselection and no notification.
                if (SensorCalibrationObjects.ContainsKey(id))
                {
                    FileHelper.DeleteFile(SensorCalibrationObjects[id].FileName);
                    SensorCalibrationObjects.Remove(id);
                    if (SensorCalibrationInfoObjects.ContainsKey(id))
                    {
                        SensorCalibrationInfoObjects.Remove(id);
                    }
                }
            }
        }

        /// <summary>
        /// After a station's folder changes, moves every matching calibration and summary to the
        /// new folder. Station IDs are compared ignoring case, and file names are kept.
        /// </summary>
        public void UpdateStationFolder(DatabaseStationObject station)
        {
            // The target folder is derived from the station for TQ sensor-calibration data.
            string folder = MelvatoDataHelpers.Folder(station, ProgramSession.TQ, Base.Helpers.Database.DataTypes.TQSensorCalibration);

            // The selected calibration is reloaded from its current file before the paths are
            // rewritten; the reloaded object replaces the dictionary entry and is then rewritten
            // by the loop below.
            if (SelectedSensorCalibration != null)
            {
                LoadSensorCalibration(SensorCalibrationInfoObjects[SelectedID]);
            }

            // The loop changes only properties of the values, not the dictionary itself, so the
            // enumeration stays valid.
            foreach (KeyValuePair<Guid, TQSensorCalibrationObject> pair in SensorCalibrationObjects)
            {
                if (pair.Value.Station.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
                {
                    // Keeps the file name and swaps the folder; for example, FileName
                    // "old\cal1.xml" with folder "new" becomes "new\cal1.xml".
                    pair.Value.FileName = Path.Combine(folder, Path.GetFileName(pair.Value.FileName));
                    pair.Value.Station.Folder = station.Folder;
                    if (!string.IsNullOrEmpty(pair.Value.Station.Picture))
                    {
                        // Only the file name of the picture is kept, without any directory part.
                        pair.Value.Station.Picture = Path.GetFileName(pair.Value.Station.Picture);
                    }
                }
            }

            // Summaries carry their own FileName and StationInfo, so they are rewritten separately
            // from the calibrations.
            foreach (KeyValuePair<Guid, TQSensorCalibrationInfoObject> pair in SensorCalibrationInfoObjects)
            {
                if (pair.Value.StationInfo.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
                {
                    pair.Value.FileName = Path.Combine(folder, Path.GetFileName(pair.Value.FileName));
                    pair.Value.StationInfo.Folder = station.Folder;
                    if (!string.IsNullOrEmpty(pair.Value.StationInfo.Picture))
                    {
                        pair.Value.StationInfo.Picture = Path.GetFileName(pair.Value.StationInfo.Picture);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both mode filter lists, with None and empty text first as the "no filter"
        /// choice. The shared lists must not contain None, because Add rejects a duplicate key.
        /// </summary>
        public void UpdateLists()
        {
            _filtertqmeasurementmodelist.Clear();
            _filtertqmeasurementmodelist.Add(TQMeasurementModes.None, "");
            foreach (KeyValuePair<TQMeasurementModes, string> pair in TQMeasurementModesList.Instance)
            {
                _filtertqmeasurementmodelist.Add(pair.Key, pair.Value);
            }

            _filterinjectionmodelist.Clear();
            _filterinjectionmodelist.Add(TQInjectionModes.None, "");
            foreach (KeyValuePair<TQInjectionModes, string> pair in TQInjectionModesList.Instance)
            {
                _filterinjectionmodelist.Add(pair.Key, pair.Value);
            }

            // Everything is re-announced so the SelectedFilter* getters re-read the new lists.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// The selected calibration and its copy are separate instances, so each is updated; ?.
        /// skips whichever is missing.
        /// </summary>
        public void UpdateValues()
        {
            SelectedSensorCalibration?.UpdateValues();
            CopiedSensorCalibration?.UpdateValues();
        }

        /// <summary>
        /// The calibration is recalculated on both instances for the same reason, so the copy and
        /// the selected calibration do not drift apart.
        /// </summary>
        public void UpdateCalculations()
        {
            SelectedSensorCalibration?.CalculateCalibration();
            CopiedSensorCalibration?.CalculateCalibration();
        }

        #endregion Loading/Saving Management
    }
}
