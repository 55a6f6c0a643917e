/*
 * Lets the user choose which stored profile the current profiler measurement uses, or create or
 * import a new one. The station-filter flag is stored on the shared
 * DatabaseListModel.Instance.ProfilerProfilesList, where it writes the filter fields, and
 * SelectedProfileFilter maps the two-entry dictionary built in Initialize onto that flag.
 * Initialize must run before SelectedProfileFilter is read, because that getter reads the
 * dictionary it creates. Next decides whether to copy the selected profile into
 * Measurement.Profile, rebuild the passages from the measurement's own profile, or simply advance.
 * NewProfile and ImportProfile both add an entry with ProfilerProfilesList.Add, copy the resulting
 * CopiedProfile into the measurement and jump straight to the Profile step in edit mode.
 */
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Profiler.ViewModels
{
    /// <summary>
    /// Class ProfilerMeasurementProfileSelectViewModel.
    /// Implements the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    /// </summary>
    /// <seealso cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    public class ProfilerMeasurementProfileSelectViewModel : ProfilerMeasurementBaseViewModel
    {
        /// <summary>
        /// The _profilefilterlist
        /// </summary>
        private Dictionary<bool, string> _profilefilterlist;
        /// <summary>
        /// Gets the profiler profiles list.
        /// </summary>
        /// <value>The profiler profiles list.</value>
        public ProfilerProfilesListObject ProfilerProfilesList
        {
            get
            {
                return DataList.ProfilerProfilesList;
            }
        }
        /// <summary>
        /// Gets or sets the selected data items.
        /// </summary>
        /// <value>The selected data items.</value>
        public System.Collections.IList SelectedDataItems
        {
            get
            {
                return DataList.SelectedItems;
            }
            set
            {
                // The existing collection is cleared and refilled rather than replaced, so
                // anything holding DataList.SelectedItems keeps the same list object; a null value
                // simply leaves it empty.
                DataList.SelectedItems.Clear();
                if (value != null)
                {
                    // The foreach casts each element to DatabaseBaseObject, so an element of any
                    // other type throws InvalidCastException partway through, after the clear.
                    foreach (Database.Models.Items.Database.DatabaseBaseObject item in value)
                    {
                        DataList.SelectedItems.Add(item);
                    }
                }
                // A single notification is raised after the whole batch, so listeners see only the
                // final selection.
                DataList.RaisePropertyChanged(() => DataList.SelectedItems);
            }
        }
        /// <summary>
        /// Gets or sets the filter station identifier full.
        /// </summary>
        /// <value>The filter station identifier full.</value>
        public bool FilterStationIDFull
        {
            get
            {
                return DatabaseListModel.Instance.ProfilerProfilesList.FilterStationIDFull;
            }
            set
            {
                // Nothing is written or raised when the value is unchanged.
                if (DatabaseListModel.Instance.ProfilerProfilesList.FilterStationIDFull != value)
                {
                    DatabaseListModel.Instance.ProfilerProfilesList.FilterStationIDFull = value;
                    if (DatabaseListModel.Instance.ProfilerProfilesList.FilterStationIDFull)
                    {
                        // Turning the filter on fills station ID, location and water from the
                        // measurement's station; FilterSite is not touched in this branch.
                        DatabaseListModel.Instance.ProfilerProfilesList.FilterStationID = Measurement.Station.StationID;
                        DatabaseListModel.Instance.ProfilerProfilesList.FilterLocation = Measurement.Station.Location;
                        DatabaseListModel.Instance.ProfilerProfilesList.FilterWater = Measurement.Station.Water;
                    }
                    else
                    {
                        // Turning the filter off empties all four filter fields, including
                        // FilterSite.
                        DatabaseListModel.Instance.ProfilerProfilesList.FilterStationID = "";
                        DatabaseListModel.Instance.ProfilerProfilesList.FilterLocation = "";
                        DatabaseListModel.Instance.ProfilerProfilesList.FilterWater = "";
                        DatabaseListModel.Instance.ProfilerProfilesList.FilterSite = "";
                    }
                    RaisePropertyChanged(() => FilterStationIDFull);
                    // SelectedProfileFilter is derived from this flag, so it is notified together
                    // with it.
                    RaisePropertyChanged(() => SelectedProfileFilter);
                }
            }
        }
        /// <summary>
        /// Gets the profile filter list.
        /// </summary>
        /// <value>The profile filter list.</value>
        public Dictionary<bool, string> ProfileFilterList
        {
            get
            {
                return _profilefilterlist;
            }
        }
        /// <summary>
        /// Gets or sets the selected profile filter.
        /// </summary>
        /// <value>The selected profile filter.</value>
        public KeyValuePair<bool, string> SelectedProfileFilter
        {
            get
            {
                // Returns the entry whose key equals the flag, e.g. flag true gives the station
                // entry; since Initialize adds both a true and a false key, the loop finds a match
                // once Initialize has run.
                foreach (KeyValuePair<bool, string> filter in ProfileFilterList)
                    if (filter.Key == FilterStationIDFull)
                        return filter;
                // Reads the dictionary created in Initialize, so this getter depends on Initialize
                // having run first.
                return _profilefilterlist.First();
            }
            set
            {
                // Routes through FilterStationIDFull so the filter fields and both notifications
                // are handled in one place.
                FilterStationIDFull = value.Key;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilerMeasurementProfileSelectViewModel"/> class.
        /// </summary>
        /// <param name="navigationservice">The navigation service.</param>
        public ProfilerMeasurementProfileSelectViewModel(MvvmCross.Navigation.IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        /// <summary>
        /// Initialize as an asynchronous operation.
        /// </summary>
        /// <returns>Task.</returns>
        public override async Task Initialize()
        {
            await base.Initialize();

            // The keys pair with FilterStationIDFull: true is the station-filtered label and false
            // is the all-profiles label, both fetched through LngMng.
            _profilefilterlist = new Dictionary<bool, string>()
            {
                {true, LngMng.GetString("ProfilerProfileFilterStation") },
                {false, LngMng.GetString("ProfilerProfileFilterAll") }
            };

            // Preselects the measurement's current profile, but only when the shared list has an
            // info object under its ID.
            if ((Measurement.Profile != null) && (DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects.ContainsKey(Measurement.Profile.ID)))
            {
                // Resetting to null first means the next assignment is always a change from null,
                // even if the same info object was already selected.
                ProfilerProfilesList.SelectedProfileInfo = null;
                ProfilerProfilesList.SelectedProfileInfo = DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects[Measurement.Profile.ID];
            }

            // Auto-selects only when nothing is selected yet, the station filter is on and exactly
            // one profile passes it; with zero or two or more the choice is left to the user.
            if ((ProfilerProfilesList.SelectedProfileInfo == null) && (DatabaseListModel.Instance.ProfilerProfilesList.FilterStationIDFull) && (ProfilerProfilesList.FilteredProfileInfos.Count == 1))
                ProfilerProfilesList.SelectedProfileInfo = ProfilerProfilesList.FilteredProfileInfos.First();
        }
        /// <summary>
        /// Nexts this instance.
        /// </summary>
        /// <returns>Task.</returns>
        internal override async Task Next()
        {
            // _copy copies the selected stored profile into the measurement, _update rebuilds the
            // passages from the measurement's existing profile, and _next advances the step; if
            // none is set the user stays on this step.
            bool _copy = false;
            bool _update = false;
            bool _next = false;

            // With no list selection, a measurement that already has a profile keeps it and only
            // has its passages rebuilt.
            if (ProfilerProfilesList.SelectedProfile == null)
            {
                if (Measurement.Profile != null)
                {
                    _update = true;
                    _next = true;
                }
                else
                {
                    // Only when the list holds profiles does the user get a confirmation;
                    // confirming clears the measurement profile and gives it the measurement's
                    // station, and with zero profiles nothing is set so the step does not change.
                    if (ProfilerProfilesList.Count > 0)
                    {
                        if (await MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgProfilerNoProfileContinue"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                        {
                            Measurement.Profile.Clear();
                            Measurement.Profile.Station.CopyFrom(Measurement.Station);
                            _next = true;
                        }
                    }
                }
            }
            else if (ProfilerProfilesList.SelectedID == Measurement.Profile.ID)
            {
                // The selected profile is the one already on the measurement: if it was modified,
                // Yes copies the stored profile over the edits, No keeps the edits, and Cancel
                // matches no case so the step stays.
                if (Measurement.Profile.Modified)
                {
                    Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse result = await MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgProfilerProfileModifiedOverwrite"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
                    switch (result)
                    {
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                            _copy = true;
                            _next = true;
                            break;
                        case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                            _next = true;
                            break;
                    }
                }
                else
                {
                    // An unmodified profile that matches the selection advances without copying or
                    // rebuilding.
                    _next = true;
                }
            }
            else if (Measurement.Profile.ID == System.Guid.Empty)
            {
                // A measurement profile with an empty ID, like any other profile that differs from
                // the selection, is overwritten by the selected one.
                _copy = true;
                _next = true;
            }
            else
            {
                _copy = true;
                _next = true;
            }

            // Plot updates are switched off and Loading is set while the profile and passages
            // change, then both are restored and UpdateCalculations runs once at the end.
            if ((_copy) || (_update))
            {
                DataList.UpdateOxyPlots(false);
                Measurement.Loading = true;
                if (_copy)
                    Measurement.Profile.CopyFrom(ProfilerProfilesList.SelectedProfile, false);
                // The passage list is emptied and rebuilt from the profile's passages, and the
                // selected passage's start time is set to now.
                Measurement.PassagesList.RemoveAllSectionItems();
                Measurement.PassagesList.CopyFrom(Measurement.Profile.PassagesList, Measurement);
                Measurement.PassagesList.SelectedItem.DateTimeStart = System.DateTime.Now;
                if (_copy)
                {
                    // After a copy the start water level comes from the selected stored profile's
                    // calculation item ZPos.
                    Measurement.PassagesList.SelectedItem.WaterLevelStart = ProfilerProfilesList.SelectedProfile.Profile.DischargeList.CalculationItem.ZPos;
                }
                else if (_update)
                {
                    // After an update the start level is taken from the ZMax of the profile's
                    // profile list instead.
                    LevelStart = Measurement.Profile.Profile.ProfileList.ZMax;
                }
                Measurement.Loading = false;
                Measurement.UpdateCalculations(true);
                DataList.UpdateOxyPlots(true);
            }
            if (_next)
            {
                // The edit flag is cleared before advancing; NewProfile and ImportProfile set it
                // instead.
                Dialog.FlagEditProfile = false;
                await base.Next();
            }
        }
        /// <summary>
        /// Gets the new profile command.
        /// </summary>
        /// <value>The new profile command.</value>
        public MvvmCross.Commands.IMvxAsyncCommand NewProfileCommand
        {
            get
            {
                // Each read of the property creates a new command instance.
                return new MvvmCross.Commands.MvxAsyncCommand(() => { return NewProfile(); });
            }
        }
        /// <summary>
        /// News this profile.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task NewProfile()
        {
            // A result of 0 from Add counts as success, and the copy happens only if a
            // CopiedProfile was produced as well.
            int creatingresult = await ProfilerProfilesList.Add();
            if (creatingresult == 0)
            {
                if (ProfilerProfilesList.CopiedProfile != null)
                {
                    // The measurement's station is written into the new profile before that
                    // profile is copied into Measurement.Profile.
                    ProfilerProfilesList.CopiedProfile.Station.CopyFrom(Measurement.Station);
                    Measurement.Profile.CopyFrom(ProfilerProfilesList.CopiedProfile, true);
                    // Modified is cleared after the copy, so the profile counts as unmodified when
                    // the edit step opens.
                    Measurement.Profile.Modified = false;
                    Dialog.FlagEditProfile = true;
                    // Jumps directly to the Profile step in edit mode instead of going through
                    // Next.
                    Dialog.Step = Base.Helpers.Dialog.DialogSteps.Profile;
                }
            }
        }
        /// <summary>
        /// Gets the import profile command.
        /// </summary>
        /// <value>The import profile command.</value>
        public MvvmCross.Commands.IMvxAsyncCommand ImportProfileCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxAsyncCommand(() => { return ImportProfile(); });
            }
        }
        /// <summary>
        /// Imports the profile.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task ImportProfile()
        {
            // Builds a two-entry choice list whose item IDs 0 and 1 are mapped to file types
            // below.
            Melvato.Core.Common.Helpers.Dialog.DialogListObject dialoglist = new Melvato.Core.Common.Helpers.Dialog.DialogListObject()
            {
                Header = LngMng.GetString("DlgTitleImportProfile")
            };
            dialoglist.AddItem(new Melvato.Core.Common.Helpers.Dialog.DialogListItem(0)
            {
                Label = LngMng.GetString("BaseProfile"),
                Info = LngMng.GetString("ButtonImportCommanderProfile")
            });
            dialoglist.AddItem(new Melvato.Core.Common.Helpers.Dialog.DialogListItem(1)
            {
                Label = LngMng.GetString("ButtonOutputCsv"),
                Info = LngMng.GetString("ButtonImportCsvFile")
            });

            int result = -1;
            // The dialog returns a ValueReference whose Value is the chosen ID.
            result = (await NavigationService.Navigate<Base.ViewModels.DialogButtonListViewModel, Melvato.Core.Common.Helpers.Dialog.DialogListObject, Melvato.Core.Common.Helpers.Values.ValueReference<int>>(dialoglist)).Value;

            Base.Helpers.File.FileTypes filetype;
            // 0 selects XML profile import and 1 selects CSV; any other value ends the import
            // without changes.
            switch (result)
            {
                case 0:
                    filetype = Base.Helpers.File.FileTypes.XmlProfile;
                    break;
                case 1:
                    filetype = Base.Helpers.File.FileTypes.Csv;
                    break;
                default:
                    return;
            }
            // A null or empty file name from ImportFiles ends the import.
            string filename = await ProfilerProfilesList.ImportFiles(filetype);
            if (!string.IsNullOrEmpty(filename))
            {
                // Adds an entry the same way NewProfile does; the file is loaded into
                // CopiedProfile only if Add returns 0 and CopiedProfile is set.
                int creatingresult = await ProfilerProfilesList.Add();
                if (creatingresult == 0)
                {
                    if (ProfilerProfilesList.CopiedProfile != null)
                    {
                        bool ok = false;

                        switch (filetype)
                        {
                            case Base.Helpers.File.FileTypes.XmlProfile:
                                // For XML, OpenFile returning 0 is taken as success.
                                if (ProfilerProfilesList.CopiedProfile.Profile.OpenFile(filename) == 0)
                                    ok = true;
                                break;
                            case Base.Helpers.File.FileTypes.Csv:
                                // For CSV, the shared ProfileImportModel must get the file name
                                // and have its lines opened before the import view is shown, since
                                // that view edits CopiedProfile.Profile.
                                ProfileImportModel.Instance.FileName = filename;
                                ProfileImportModel.Instance.OpenLines();
                                if ((await NavigationService.Navigate<Commander.Core.Profile.ViewModels.ProfileImportViewModel, Commander.Core.Profile.Models.ProfileModel, Melvato.Core.Common.Helpers.Values.ValueReference<bool>>(ProfilerProfilesList.CopiedProfile.Profile)).Value)
                                {
                                    // On acceptance the file's folder is remembered in the
                                    // configuration for the next CSV import.
                                    Config.ProfilerProfileCSVImportDirectory = System.IO.Path.GetDirectoryName(filename);
                                    ok = true;
                                }
                                break;
                        }

                        if (ok)
                        {
                            ProfilerProfilesList.CopiedProfile.Station.CopyFrom(Measurement.Station);
                            Measurement.Profile.CopyFrom(ProfilerProfilesList.CopiedProfile, true);
                            
                            // With at least one sorted discharge item, the start level is taken
                            // from the first item's ZPos; with none it is left unchanged.
                            if (Measurement.Profile.Profile.DischargeList.SortedDischargeItems.Count > 0)
                            {
                                LevelStartFromProfileZPos = Measurement.Profile.Profile.DischargeList.SortedDischargeItems.First().ZPos;
                            }
                            Measurement.Profile.Modified = false;
                            Dialog.FlagEditProfile = true;
                            Dialog.Step = Base.Helpers.Dialog.DialogSteps.Profile;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called when [shortcut].
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal override void OnShortcut(object args)
        {
            // Column 1 starts a new profile and column 2 starts an import; the base handler runs
            // afterwards in every case.
            switch (args as string)
            {
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1:
                    NewProfileCommand.Execute();
                    break;
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2:
                    ImportProfileCommand.Execute();
                    break;
            }
            base.OnShortcut(args);
        }
    }
}
