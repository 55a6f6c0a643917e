/*
 * Holds the profiler's profiles in two maps keyed by profile ID. One holds lightweight info
 * records for every known file, the other holds fully loaded profiles only for those read in, and
 * beside them sits an editable copy of the selected profile. Selecting an ID can load the full
 * profile on demand, makes a fresh copy and sends that copy's plot to other components through the
 * mediator. Before switching away, CheckModifiedAsync asks whether to save, discard or cancel
 * unsaved edits in the copy. The exposed info list is rebuilt on every read, first sorted by the
 * one active sort column and then run through all text filters, so filter and sort setters only
 * raise change notifications. Loading, adding, deleting and folder updates keep both maps in step
 * under the same key.
 */
using Commander.Core.Database.Helper.Profiler.Profile.Xml;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Commander.Core.Base.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Database.Helper.Profiler.Profile;
using Commander.Core.Base.Helpers.Database;

namespace Commander.Core.Database.Models.Items.Profiler
{
	public class ProfilerProfilesListObject : MvxNotifyPropertyChanged
	{
		/// <summary>
		/// Full profiles, present only for profiles whose data file has been loaded. LoadProfile
		/// forces each profile's ID to its info's ID, so keys here always have a matching key in
		/// the info map when added that way.
		/// </summary>
		private readonly Dictionary<Guid, ProfilerProfileObject> _profileobjects = new Dictionary<Guid, ProfilerProfileObject>();
		/// <summary>
		/// Info records for every profile file found by a scan or restored from the saved infos; a
		/// key can be here with no loaded profile behind it.
		/// </summary>
		private readonly Dictionary<Guid, ProfilerProfileInfoObject> _profileinfoobjects = new Dictionary<Guid, ProfilerProfileInfoObject>();
		/// <summary>
		/// Guid.Empty stands for no selection; the setter treats it like any ID missing from both
		/// maps.
		/// </summary>
		private Guid _selectedid = Guid.Empty;

		/// <summary>
		/// While true, changing SelectedID only raises notifications and never replaces the copy,
		/// and CheckModifiedAsync skips its prompt; CheckModifiedThenSelect sets it briefly so an
		/// edited copy survives a cancelled switch.
		/// </summary>
		private bool _keepcopied;
		private ProfilerProfileObject _copiedprofile;
		/// <summary>
		/// Set while the save prompt is open, so a nested check made during the prompt returns 0 at
		/// once instead of opening a second dialog.
		/// </summary>
		private bool _checkmodified;

		public Dictionary<Guid, ProfilerProfileObject> ProfileObjects => _profileobjects;
		public Dictionary<Guid, ProfilerProfileInfoObject> ProfileInfoObjects => _profileinfoobjects;
		/// <summary>
		/// A new collection is built on each read, so callers get a sorted snapshot rather than a
		/// live view of the dictionary.
		/// </summary>
		public ObservableCollection<ProfilerProfileInfoObject> ProfileInfos =>
			GetSortedProfileInfos(new ObservableCollection<ProfilerProfileInfoObject>(_profileinfoobjects.Values));
		/// <summary>
		/// Filtering runs on the already sorted list, so the filtered order follows the active sort
		/// column.
		/// </summary>
		public ObservableCollection<ProfilerProfileInfoObject> FilteredProfileInfos => GetFilteredProfileInfos(ProfileInfos);
		public int Count => ProfileInfoObjects.Count;

		public Guid SelectedID
		{
			get { return _selectedid; }
			// Three cases: the full profile is loaded, only its info is known, or the ID is in
			// neither map (Guid.Empty included). Assigning the current value does nothing and
			// raises nothing.
			set
			{
				if (_selectedid != value)
				{
					if (ProfileObjects.ContainsKey(value))
					{
						_selectedid = value;
						// Keeping the copy means only notifications go out; otherwise the plot is
						// cleared with null first, a new copy is taken from the loaded profile and
						// that copy's plot is sent.
						if (_keepcopied)
						{
							RaisePropertyChanged(() => SelectedID);
							RaisePropertyChanged(() => SelectedProfile);
							RaisePropertyChanged(() => SelectedProfileInfo);
						}
						else
						{
							Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTPROFILE, null);

							CopiedProfile = new ProfilerProfileObject();
							CopiedProfile.CopyFrom(SelectedProfile, true);

							Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTPROFILE, CopiedProfile.PlotModelSections.Plot);

							UpdateProperties();
						}
					}
					else
					{
						if (ProfileInfoObjects.ContainsKey(value))
						{
							// In the two profile modes on Android a selected info is loaded right
							// away; on success the recursive assignment finds the profile in the
							// profile map, takes the first branch and builds the copy. On load
							// failure, on other platforms or in other modes only the ID is stored,
							// and CopiedProfile keeps whatever it held.
							switch (Config.ProgramMode)
							{
								case ProgramMode.Profile:
								case ProgramMode.Profiler:
									if (!_keepcopied)
									{
										if (Config.ProgramPlatform == ProgramPlatform.Android)
										{
											int errnum = LoadProfile(ProfileInfoObjects[value]);
											if (errnum == 0)
											{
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
										_selectedid = value;
										RaiseAllPropertiesChanged();
									}
									break;
								default:
									_selectedid = value;
									RaiseAllPropertiesChanged();
									break;
							}
						}
						else
						{
							// An ID in neither map drops the copy, so no edits from the previous
							// selection stay visible.
							_selectedid = value;
							CopiedProfile = null;
							RaiseAllPropertiesChanged();
						}
					}
				}
			}
		}

		public ProfilerProfileObject SelectedProfile
		{
			get
			{
				if (ProfileObjects.ContainsKey(SelectedID))
				{
					return ProfileObjects[SelectedID];
				}
				return null;
			}
		}

		public ProfilerProfileInfoObject SelectedProfileInfo
		{
			get
			{
				return ProfileInfoObjects.ContainsKey(SelectedID) ? ProfileInfoObjects[SelectedID] : null;
			}
			set
			{
				// Null clears the selection; an info whose ID is already selected or is not in the
				// info map is ignored. Selection goes through the async check, so SelectedID
				// changes only after the user answers any save prompt.
				if (value != null)
				{
					if (SelectedID != value.ID)
					{
						if (ProfileInfoObjects.ContainsKey(value.ID))
						{
							CheckModifiedThenSelect(value.ID);
						}
					}
				}
				else
				{
					SelectedID = Guid.Empty;
				}
			}
		}

		/// <summary>
		/// The setter that calls this returns before it finishes, so SelectedID still holds the old
		/// value while the prompt is open.
		/// </summary>
		private async void CheckModifiedThenSelect(Guid selectid)
		{
			if (await CheckModifiedAsync() == 0)
			{
				SelectedID = selectid;
			}
			else
			{
				// On cancel or a failed save the old selection is restored. Setting the new ID and
				// then the old one raises change notifications for both, so bindings that already
				// moved see the old selection again, while _keepcopied stops the edited copy from
				// being replaced.
				if (SelectedID != Guid.Empty)
				{
					Guid id = SelectedID;
					_keepcopied = true;
					SelectedID = selectid;
					SelectedID = id;
					_keepcopied = false;
				}
			}
		}

		public ProfilerProfileObject CopiedProfile
		{
			get { return _copiedprofile; }
			set
			{
				_copiedprofile = value;
				RaisePropertyChanged(() => CopiedProfile);
			}
		}

		/// <summary>
		/// Both are shared singletons; Config decides mode, platform, visible columns and
		/// directories used below.
		/// </summary>
		private readonly LanguageMng LngMng = LanguageMng.Instance;
		private readonly ConfigObject Config = ConfigObject.Instance;

		/// <summary>
		/// Filters start empty, which each filter method treats as match all; a null filter makes
		/// its method reject every item.
		/// </summary>
		private string _filterstationid = "";
		private bool _filterstationidfull;
		private string _filterlocation = "";
		private string _filterwater = "";
		private string _filtersite = "";
		private string _filterdatetime = "";
		private string _filterall = "";
		private SortOrder _sortstationid = SortOrder.None;
		private SortOrder _sortlocation = SortOrder.None;
		private SortOrder _sortwater = SortOrder.None;
		private SortOrder _sortsite = SortOrder.None;
		/// <summary>
		/// Default order is newest first by creation time; setting any sort column clears the
		/// others, so at most one is active.
		/// </summary>
		private SortOrder _sortdatetime = SortOrder.Descending;
		private SortOrder _sortorigin = SortOrder.None;

		/// <summary>
		/// With init false both maps stay empty for the caller to fill, for example through
		/// InitProfileInfosStation or LoadProfileInfos.
		/// </summary>
		internal ProfilerProfilesListObject(bool init)
		{
			UpdateLists();
			if (init)
			{
				InitProfileInfos();
			}
		}

		internal void InitProfileInfos()
		{
			// When saved infos load, the directory scan is skipped and the current selection is
			// left as it is.
			if (!LoadInfos())
			{
				// The selection is cleared before the maps are emptied and restored in finally
				// only if the same ID turns up again among the rescanned infos.
				Guid selectid = _selectedid;
				SelectedID = Guid.Empty;

				try
				{
					_profileobjects.Clear();
					_profileinfoobjects.Clear();

					List<string> files = MelvatoDataHelpers.FileList(ProgramSession.Profiler,
						DataTypes.ProfilerProfile);
					foreach (string file in files)
					{
						string extension = Path.GetExtension(file);

						// Extensions are compared case-insensitively by upper-casing both sides;
						// only info records are read here, and profile data is loaded later on
						// demand.
						if (extension.ToUpper() == ".xml".ToUpper() ||
						  extension.ToUpper() == ".xml".ToUpper() ||
						  extension.ToUpper() == ".xmlp".ToUpper())
						{
							LoadProfileInfo(file);
						}
					}
				}
				finally
				{
					if (_profileinfoobjects.ContainsKey(selectid))
					{
						SelectedID = selectid;
					}
				}
			}
		}

		/// <summary>
		/// Init the ProfileInfos of a given station
		/// </summary>
		internal void InitProfileInfosStation(DatabaseStationObject station)
		{
			// Adds to the existing maps without clearing them, so a file whose info ID is already
			// known replaces that entry through AddProfile.
			List<string> files = MelvatoDataHelpers.StationFileList(ProgramSession.Profiler,
				DataTypes.ProfilerProfile, station);
			foreach (string file in files)
			{
				string extension = Path.GetExtension(file);

				if (extension.ToUpper() == ".xml".ToUpper() ||
				  extension.ToUpper() == ".xml".ToUpper() ||
				  extension.ToUpper() == ".xmlp".ToUpper())
				{
					LoadProfileInfo(file);
				}
			}
		}

		/// <summary>
		/// Check if the current selected profile if changed
		/// </summary>
		/// <returns>0 = OK, 98 = Cancel, else the error of saving</returns>
		public int CheckModified()
		{
			// Blocks the calling thread until the user has answered any prompt and any chosen save
			// has finished.
			return CheckModifiedAsync().GetAwaiter().GetResult();
		}

		/// <summary>
		/// Check if the current selected profile if changed
		/// </summary>
		/// <returns>0 = OK, 98 = Cancel, else the error of saving</returns>
		public async Task<int> CheckModifiedAsync()
		{
			// A prompt appears only when a copy exists, reports itself modified, and neither the
			// keep flag nor the reentry guard is set; in every other case the result is 0.
			if (CopiedProfile != null && CopiedProfile.Modified &&
				!_keepcopied && !_checkmodified)
			{
				try
				{
					_checkmodified = true;
					IUserInteraction messageService =
						Mvx.IoCProvider.Resolve<IUserInteraction>();
					switch (await messageService.ConfirmThreeButtonsAsync(LngMng.GetString("MsgProfilerSaveChangesProfile"),
						LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"),
						LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
					{
						// Yes saves the copy with the station check, and the save result is
						// returned, so a failed save stops the caller just like a cancel.
						case ConfirmThreeButtonsResponse.Yes:
							return await Save(CopiedProfile, true);

						// No discards the edits by copying again from the selected profile, or
						// drops the copy when no info is selected, then returns 0.
						case ConfirmThreeButtonsResponse.No:
							if (SelectedProfileInfo != null)
							{
								CopiedProfile.CopyFrom(SelectedProfile, true);
								UpdateProperties();
							}
							else
							{
								CopiedProfile = null;
							}
							break;

						// Cancel, and any other answer, returns the cancel code so the caller
						// keeps the current selection.
						default:
							return Base.Helpers.Error.ErrorConstants.ERR_CANCEL;
					}
				}
				finally
				{
					// Runs even if the save throws, so later checks can prompt again.
					_checkmodified = false;
				}
			}
			return 0;
		}

		/// <summary>
		/// Add a new profile
		/// </summary>
		/// <returns>0 = OK, 98 = Cancel</returns>
		public async Task<int> Add()
		{
			int errnum = await CheckModifiedAsync();
			if (errnum == 0)
			{
				// The selection is cleared first so the blank copy is not tied to an existing
				// entry; its fresh ID is in neither map until it is saved.
				SelectedProfileInfo = null;
				CopiedProfile = new ProfilerProfileObject
				{
					ID = Guid.NewGuid()
				};
			}

			return errnum;
		}

		#region Import/Merge

		/// <summary>
		/// Returns the path chosen in the dialog, or null when the modified check does not return 0
		/// or the file type has no case here; reading the file is left to the caller.
		/// </summary>
		public async Task<string> ImportFiles(FileTypes filetype)
		{
			if (await CheckModifiedAsync() == 0)
			{
				IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
				filedialog.Clear();

				switch (filetype)
				{
					case FileTypes.XmlProfile:
						filedialog.Title(LngMng.GetString("DlgTitleOpenImportFile"));
						filedialog.DefaultExtension(".xmlp");
						filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlProfile") + " (*.xmlp)", "*.xmlp");
						filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
						filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

						return filedialog.OpenFile(Config.ProfileCommanderDirectory);

					case FileTypes.Csv:
						filedialog.Title(LngMng.GetString("DlgTitleOpenImportFile"));
						filedialog.DefaultExtension(".csv");
						filedialog.AddFilter(LngMng.GetString("DlgFileFilterCsv") + " (*.csv)", "*.csv");
						filedialog.AddFilter(LngMng.GetString("DlgFileFilterTxt") + " (*.txt)", "*.txt");
						filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

						return filedialog.OpenFile(Config.ProfilerProfileCSVImportDirectory);
				}
			}
			return null;
		}

		#endregion

		public async Task<int> Delete(ProfilerProfileObject profile)
		{
			return await ProfilerProfileHelper.Delete(profile);
		}

		public async Task<int> Delete(ProfilerProfileInfoObject profileinfo)
		{
			return await ProfilerProfileHelper.Delete(profileinfo);
		}

		public async Task<int> DeleteItems(
			 ObservableCollection<DatabaseBaseObject> items)
		{
			return await ProfilerProfileHelper.DeleteItems(items);
		}

		/// <summary>
		/// On success the profile's own notifications are raised and its ID is stored as selected
		/// without using the setter, so no reload, copy or list notifications happen and neither
		/// map is changed here.
		/// </summary>
		public async Task<int> Save(ProfilerProfileObject profile, bool checkstation)
		{
			int errnum = await ProfilerProfileHelper.SaveProfile(profile, checkstation);
			if (errnum == 0)
			{
				await profile.RaiseAllPropertiesChanged();
				_selectedid = profile.ID;
			}
			return errnum;
		}

		#region Load

		/// <summary>
		/// Delete all profiles of the list
		/// </summary>
		public void Clear()
		{
			ProfileObjects.Clear();
			ProfileInfoObjects.Clear();
			// After both maps are cleared the ID is in neither map, so the setter drops the copy
			// and raises all notifications.
			SelectedID = Guid.Empty;
		}

		/// <summary>
		/// Update the viewmodel for databinding
		/// </summary>
		public void UpdateProperties()
		{
			UpdateProperties(true);
		}

		/// <summary>
		/// Update the viewmodel for databinding
		/// </summary>
		public void UpdateProperties(bool select)
		{
			Guid id = _selectedid;

			RaisePropertyChanged(() => ProfileObjects);
			RaisePropertyChanged(() => ProfileInfoObjects);
			RaisePropertyChanged(() => ProfileInfos);
			RaisePropertyChanged(() => FilteredProfileInfos);
			RaisePropertyChanged(() => Count);

			if (_selectedid == Guid.Empty)
			{
				SelectedID = id;
			}

			// With select true and no loaded profile for the current ID, the first filtered item
			// is selected through SelectedProfileInfo, which goes through the modified check. This
			// means an info that is selected but not loaded is replaced by the first filtered item
			// unless it is that item.
			if (select && SelectedProfile == null && FilteredProfileInfos.Count > 0)
			{
				SelectedProfileInfo = FilteredProfileInfos.First();
			}
			else
			{
				RaisePropertyChanged(() => SelectedID);
				RaisePropertyChanged(() => SelectedProfile);
				RaisePropertyChanged(() => SelectedProfileInfo);
				RaisePropertyChanged(() => CopiedProfile);
			}
		}

		#endregion

		#region Filter

		/// <summary>
		/// Each filter setter only stores its value and raises notifications; FilteredProfileInfos
		/// is recomputed on its next read.
		/// </summary>
		public string FilterStationID
		{
			get { return _filterstationid; }
			set
			{
				_filterstationid = value;
				RaisePropertyChanged(() => FilterStationID);
				RaisePropertyChanged(() => FilteredProfileInfos);
			}
		}

		public bool FilterStationIDFull
		{
			get { return _filterstationidfull; }
			set
			{
				_filterstationidfull = value;
				RaisePropertyChanged(() => FilterStationIDFull);
				RaisePropertyChanged(() => FilteredProfileInfos);
			}
		}

		public string FilterLocation
		{
			get { return _filterlocation; }
			set
			{
				_filterlocation = value;
				RaisePropertyChanged(() => FilterLocation);
				RaisePropertyChanged(() => FilteredProfileInfos);
			}
		}

		public string FilterWater
		{
			get { return _filterwater; }
			set
			{
				_filterwater = value;
				RaisePropertyChanged(() => FilterWater);
				RaisePropertyChanged(() => FilteredProfileInfos);
			}
		}

		public string FilterSite
		{
			get { return _filtersite; }
			set
			{
				_filtersite = value;
				RaisePropertyChanged(() => FilterSite);
				RaisePropertyChanged(() => FilteredProfileInfos);
			}
		}

		public string FilterDateTime
		{
			get { return _filterdatetime; }
			set
			{
				_filterdatetime = value;
				RaisePropertyChanged(() => FilterDateTime);
				RaisePropertyChanged(() => FilteredProfileInfos);
			}
		}

		public string FilterAll
		{
			get { return _filterall; }
			set
			{
				_filterall = value;
				RaisePropertyChanged(() => FilterAll);
				RaisePropertyChanged(() => FilteredProfileInfos);
			}
		}

		/// <summary>
		/// In full mode the station ID must equal the filter ignoring case, even when the filter is
		/// empty. Example: filter "ab" in full mode matches "AB" only, and in partial mode it also
		/// matches "XAB1".
		/// </summary>
		private bool FilterStationIDMethod(ProfilerProfileInfoObject profileinfo, string stationid, bool stationidfull)
		{
			if (profileinfo == null)
			{
				return false;
			}

			if (stationid == null)
			{
				return false;
			}

			if (stationidfull)
			{
				return profileinfo.StationInfo.StationID.ToUpper().Equals(stationid.ToUpper());
			}

			if (stationid.Equals(string.Empty))
			{
				return true;
			}

			return profileinfo.StationInfo.StationID.ToUpper().Contains(stationid.ToUpper());
		}

		private bool FilterLocationMethod(ProfilerProfileInfoObject profileinfo, string location)
		{
			if (profileinfo == null)
			{
				return false;
			}

			if (location == null)
			{
				return false;
			}

			// When the location column is turned off in Config, this filter passes every item
			// whatever its text; the water, site and date filters follow the same rule.
			if (!Config.ProfilerProfileColumnLocation)
			{
				return true;
			}

			if (location.Equals(string.Empty))
			{
				return true;
			}

			return profileinfo.StationInfo.Location.ToUpper().Contains(location.ToUpper());
		}

		private bool FilterWaterMethod(ProfilerProfileInfoObject profileinfo, string water)
		{
			if (profileinfo == null)
			{
				return false;
			}

			if (water == null)
			{
				return false;
			}

			if (!Config.ProfilerProfileColumnWater)
			{
				return true;
			}

			if (water.Equals(string.Empty))
			{
				return true;
			}

			return profileinfo.StationInfo.Water.ToUpper().Contains(water.ToUpper());
		}

		private bool FilterSiteMethod(ProfilerProfileInfoObject profileinfo, string site)
		{
			if (profileinfo == null)
			{
				return false;
			}

			if (site == null)
			{
				return false;
			}

			if (!Config.ProfilerProfileColumnSite)
			{
				return true;
			}

			if (site.Equals(string.Empty))
			{
				return true;
			}

			return profileinfo.StationInfo.Site.ToUpper().Contains(site.ToUpper());
		}

		private bool FilterDateTimeMethod(ProfilerProfileInfoObject profileinfo, string datetime)
		{
			if (profileinfo == null)
			{
				return false;
			}

			if (datetime == null)
			{
				return false;
			}

			if (!Config.ProfilerProfileColumnDateTime)
			{
				return true;
			}

			if (datetime == "")
			{
				return true;
			}

			// Matches the text as a substring of the creation time after ValueHelper formats it to
			// minutes.
			return ValueHelper.DateTimeToMelvatoDateTimeMinutes(profileinfo.CreationTime).ToUpper().Contains(datetime.ToUpper());
		}

		/// <summary>
		/// Searches all visible columns at once: the station ID is always checked, and location,
		/// water and site only when their column is enabled in Config. The date column is not
		/// searched.
		/// </summary>
		private bool FilterAllMethod(ProfilerProfileInfoObject profileinfo, string filter)
		{
			if (profileinfo == null)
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

			if (profileinfo.StationInfo.StationID.ToUpper().Contains(filter.ToUpper()))
			{
				return true;
			}

			if (Config.ProfilerProfileColumnLocation)
			{
				if (profileinfo.StationInfo.Location.ToUpper().Contains(filter.ToUpper()))
				{
					return true;
				}
			}

			if (Config.ProfilerProfileColumnWater)
			{
				if (profileinfo.StationInfo.Water.ToUpper().Contains(filter.ToUpper()))
				{
					return true;
				}
			}

			if (Config.ProfilerProfileColumnSite)
			{
				if (profileinfo.StationInfo.Site.ToUpper().Contains(filter.ToUpper()))
				{
					return true;
				}
			}

			return false;
		}

		private ObservableCollection<ProfilerProfileInfoObject> GetFilteredProfileInfos(ObservableCollection<ProfilerProfileInfoObject> profileinfos)
		{
			ObservableCollection<ProfilerProfileInfoObject> filteredprofileinfos =
				new ObservableCollection<ProfilerProfileInfoObject>();
			// An item is kept only if all six filters pass; each filter reads the current property
			// values at the time of the read.
			foreach (ProfilerProfileInfoObject profileinfo in profileinfos.Where(p =>
				FilterStationIDMethod(p, FilterStationID, FilterStationIDFull) &&
				FilterLocationMethod(p, FilterLocation) &&
				FilterWaterMethod(p, FilterWater) &&
				FilterSiteMethod(p, FilterSite) &&
				FilterDateTimeMethod(p, FilterDateTime) &&
				FilterAllMethod(p, FilterAll)))
			{
				filteredprofileinfos.Add(profileinfo);
			}
			return filteredprofileinfos;
		}

		/// <summary>
		/// Each setter raises its own notifications, so bound views may recompute the filtered list
		/// once per assignment.
		/// </summary>
		public void ResetFilter()
		{
			FilterStationID = "";
			FilterStationIDFull = false;
			FilterLocation = "";
			FilterWater = "";
			FilterSite = "";
			FilterDateTime = "";
			FilterAll = "";
		}

		#endregion

		#region Sort

		public SortOrder SortStationID
		{
			get
			{
				return _sortstationid;
			}
			set
			{
				// Only Ascending or Descending take effect, and they clear every other column
				// first. Any other value leaves all columns unchanged but still raises
				// notifications. Example: SortLocation = Ascending turns off the default date
				// sort.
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
			get
			{
				return _sortlocation;
			}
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
			get
			{
				return _sortwater;
			}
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
			get
			{
				return _sortsite;
			}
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
			get
			{
				return _sortdatetime;
			}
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

		public SortOrder SortOrigin
		{
			get
			{
				return _sortorigin;
			}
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

		private void SortPropertyReset()
		{
			_sortstationid = SortOrder.None;
			_sortlocation = SortOrder.None;
			_sortwater = SortOrder.None;
			_sortsite = SortOrder.None;
			_sortdatetime = SortOrder.None;
			_sortorigin = SortOrder.None;
		}

		private void SortPropertyChanged()
		{
			RaisePropertyChanged(() => SortStationID);
			RaisePropertyChanged(() => SortLocation);
			RaisePropertyChanged(() => SortWater);
			RaisePropertyChanged(() => SortSite);
			RaisePropertyChanged(() => SortDateTime);
			RaisePropertyChanged(() => SortOrigin);

			RaisePropertyChanged(() => ProfileInfos);
			RaisePropertyChanged(() => FilteredProfileInfos);
		}

		/// <summary>
		/// The first active column wins in the order station ID, location, water, site, date time.
		/// Column sorts break ties by creation time. SortOrigin has no case here, so with only it
		/// set the list keeps the order in which the dictionary enumerates.
		/// </summary>
		private ObservableCollection<ProfilerProfileInfoObject> GetSortedProfileInfos(ObservableCollection<ProfilerProfileInfoObject> profileinfos)
		{
			switch (SortStationID)
			{
				case SortOrder.Ascending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderBy(x => x.StationInfo.StationID).
						ThenByDescending(x => x.CreationTime));
				case SortOrder.Descending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderByDescending(x => x.StationInfo.StationID).
						ThenByDescending(x => x.CreationTime));
			}
			switch (SortLocation)
			{
				case SortOrder.Ascending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderBy(x => x.StationInfo.Location).
						ThenByDescending(x => x.CreationTime));
				case SortOrder.Descending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderByDescending(x => x.StationInfo.Location).
						ThenByDescending(x => x.CreationTime));
			}
			switch (SortWater)
			{
				case SortOrder.Ascending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderBy(x => x.StationInfo.Water).
						ThenByDescending(x => x.CreationTime));
				case SortOrder.Descending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderByDescending(x => x.StationInfo.Water).
						ThenByDescending(x => x.CreationTime));
			}
			switch (SortSite)
			{
				case SortOrder.Ascending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderBy(x => x.StationInfo.Site).
						ThenByDescending(x => x.CreationTime));
				case SortOrder.Descending:
					return new ObservableCollection<ProfilerProfileInfoObject>
						(profileinfos.OrderByDescending(x => x.StationInfo.Site).
						ThenBy(x => x.CreationTime));
			}
			switch (SortDateTime)
			{
				case SortOrder.Ascending:
					return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderBy(x => x.CreationTime));
				case SortOrder.Descending:
					return new ObservableCollection<ProfilerProfileInfoObject>(profileinfos.OrderByDescending(x => x.CreationTime));
			}
			return profileinfos;
		}

		#endregion

		/// <summary>
		/// Load the info data of the profile
		/// </summary>
		/// <param name="filename">File</param>
		/// <returns>Error</returns>
		public int LoadProfileInfo(string filename)
		{
			// The info is read from the file; on success AddProfile with no profile replaces any
			// info already stored under the same ID.
			ProfilerProfileInfoObject profileinfo = new ProfilerProfileInfoObject();
			int errnum = XmlProfilerProfileLoad.LoadProfileInfoXmlFile(filename,
				 profileinfo);
			if (errnum == 0)
			{
				errnum = AddProfile(profileinfo, null);
			}

			return errnum;
		}

		/// <summary>
		/// Load the data of the profile
		/// </summary>
		/// <param name="profileinfo">The info of the profile to load</param>
		/// <returns>Error</returns>
		public int LoadProfile(ProfilerProfileInfoObject profileinfo)
		{
			ProfilerProfileObject profile = new ProfilerProfileObject();
			int errnum;

			// After a successful read the profile's ID is set to the info's ID, so both maps share
			// the key and AddProfile accepts the pair.
			errnum = XmlProfilerProfileLoad.LoadProfileXmlFile(profileinfo.FileName, profile);

			if (errnum == 0)
			{
				if (!profile.ID.Equals(profileinfo.ID))
				{
					profile.ID = profileinfo.ID;
				}
				errnum = AddProfile(profileinfo, profile);
			}

			return errnum;
		}

		public void LoadProfileInfos(List<string> files)
		{
			foreach (string file in files)
			{
				// Here the type comes from FileTypesHelper rather than an extension check, and a
				// single UpdateProperties follows once all files are read.
				FileTypes filetype = FileTypesHelper.FileType(file);
				if (filetype == FileTypes.XmlProfile ||
					 filetype == FileTypes.Xml)
				{
					LoadProfileInfo(file);
				}
			}
			UpdateProperties();
		}

		/// <summary>
		/// Add a new profile to the lists
		/// </summary>
		public int AddProfile(ProfilerProfileInfoObject profileinfo,
			ProfilerProfileObject profile)
		{
			// Info only: the info is replaced while any loaded profile under that ID stays. A pair
			// with different IDs returns an error and changes neither map.
			if (profile == null)
			{
				// only info
				if (ProfileInfoObjects.ContainsKey(profileinfo.ID))
				{
					ProfileInfoObjects.Remove(profileinfo.ID);
				}

				ProfileInfoObjects.Add(profileinfo.ID, profileinfo);
			}
			else
			{
				if (profile.ID == profileinfo.ID)
				{
					// profile
					if (ProfileObjects.ContainsKey(profile.ID))
					{
						ProfileObjects.Remove(profile.ID);
					}

					ProfileObjects.Add(profile.ID, profile);

					// profile info
					if (ProfileInfoObjects.ContainsKey(profileinfo.ID))
					{
						ProfileInfoObjects.Remove(profileinfo.ID);
					}

					ProfileInfoObjects.Add(profileinfo.ID, profileinfo);

					return 0;
				}
				else
				{
					return -1120;
				}
			}

			return 0;
		}

		/// <summary>
		/// Check the autoload
		/// </summary>
		public bool CheckLoadProfile()
		{
			// The selected ID must be in the info map, since it is read through the indexer
			// without a check. A load that fails leaves the copy untouched and returns false.
			if (!ProfileObjects.ContainsKey(_selectedid))
			{
				if (LoadProfile(ProfileInfoObjects[_selectedid]) == 0)
				{
					CopiedProfile = new ProfilerProfileObject();
					CopiedProfile.CopyFrom(SelectedProfile, true);

					UpdateProperties();

					return true;
				}

				return false;
			}

			return true;
		}

		#region Save/Load Infos

		/// <summary>
		/// Save the infos
		/// </summary>
		public void SaveInfos()
		{
			// These saved infos let LoadInfos skip the directory scan on the next start when
			// Config.MelvatoDataInfos is set.
			XmlProfilerProfileInfos.XmlSaveInfos(_profileinfoobjects);
		}

		/// <summary>
		/// Returns true only when the option is on and at least one info was read; an empty result
		/// falls back to the scan in InitProfileInfos.
		/// </summary>
		private bool LoadInfos()
		{
			if (Config.MelvatoDataInfos)
			{
				_profileinfoobjects.Clear();
				XmlProfilerProfileInfos.XmlLoadInfos(_profileinfoobjects);
				if (_profileinfoobjects.Count > 0)
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		/// <summary>
		/// Delete the profile from the list and the disk
		/// </summary>
		public void Delete(Guid id)
		{
			if (ProfileInfoObjects.ContainsKey(id))
			{
				// The position in the filtered list is taken before removal so the item just above
				// it can be selected afterwards.
				int index = -1;
				if (id == _selectedid)
				{
					index = FilteredProfileInfos.IndexOf(SelectedProfileInfo);
				}

				// If moving the file to the recycle bin reports failure, the file is deleted
				// outright.
				if (!Mvx.IoCProvider.Resolve<IFileFunctions>().MoveToRecycleBin(ProfileInfoObjects[id].FileName))
				{
					FileHelper.DeleteFile(ProfileInfoObjects[id].FileName);
				}

				ProfileInfoObjects.Remove(id);

				if (ProfileObjects.ContainsKey(id))
				{
					ProfileObjects.Remove(id);
				}

				// The copy of the deleted profile is dropped without asking.
				if (id == _selectedid) CopiedProfile = null;

				if (FilteredProfileInfos.Count == 0)
				{
					SelectedID = Guid.Empty;
				}
				else
				{
					// Only runs when the deleted profile was selected and was in the filtered
					// list. Example: deleting filtered index 3 selects the item now at index 2,
					// and deleting index 0 selects the new first item.
					if (index >= 0)
					{
						index = index - 1;
						if (index < 0)
						{
							index = 0;
						}
						SelectedProfileInfo = FilteredProfileInfos[index];
						SelectedProfileInfo = FilteredProfileInfos[index];
					}
				}
			}
			else
			{
				// A loaded profile with no info has its file deleted directly, with no recycle bin
				// and no new selection.
				if (ProfileObjects.ContainsKey(id))
				{
					FileHelper.DeleteFile(ProfileObjects[id].FileName);
					ProfileObjects.Remove(id);

					if (ProfileInfoObjects.ContainsKey(id))
					{
						ProfileInfoObjects.Remove(id);
					}
				}
			}
		}

		#region UpdateStationFolder

		/// <summary>
		/// Update the folder of a station
		/// </summary>
		public void UpdateStationFolder(DatabaseStationObject station)
		{
			// The target folder comes from the station. A selected loaded profile is first
			// reloaded from its info's current file. Then every loaded profile and info of this
			// station, matched by ID ignoring case, gets its path rebuilt in the new folder with
			// the same file name and its picture cut down to a bare file name. No files are moved
			// here.
			string newfolder = MelvatoDataHelpers.Folder(station, ProgramSession.Profiler,
				DataTypes.ProfilerProfile);

			if (SelectedProfile != null)
			{
				LoadProfile(_profileinfoobjects[SelectedID]);
			}

			// Update profiles
			foreach (KeyValuePair<Guid, ProfilerProfileObject> keyvalue in _profileobjects)
			{
				if (keyvalue.Value.Station.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
				{
					keyvalue.Value.FileName = Path.Combine(newfolder, Path.GetFileName(keyvalue.Value.FileName));
					keyvalue.Value.Station.Folder = station.Folder;
					if (!string.IsNullOrEmpty(keyvalue.Value.Station.Picture))
					{
						keyvalue.Value.Station.Picture = Path.GetFileName(keyvalue.Value.Station.Picture);
					}
				}
			}

			// Update profileinfos
			foreach (KeyValuePair<Guid, ProfilerProfileInfoObject> keyvalue in _profileinfoobjects)
			{
				if (keyvalue.Value.StationInfo.StationID.Equals(station.StationID, StringComparison.OrdinalIgnoreCase))
				{
					keyvalue.Value.FileName = Path.Combine(newfolder, Path.GetFileName(keyvalue.Value.FileName));
					keyvalue.Value.StationInfo.Folder = station.Folder;
					if (!string.IsNullOrEmpty(keyvalue.Value.StationInfo.Picture))
					{
						keyvalue.Value.StationInfo.Picture = Path.GetFileName(keyvalue.Value.StationInfo.Picture);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Update the calculations of both profiles
		/// </summary>
		public void UpdateCalculations(object args)
		{
			if (SelectedProfile != null)
			{
				// Calculations run in two passes: first with false, then the discharge calculation
				// item's ZPos is set to the profile list's ZMax, then again with args. The copy
				// goes through the same steps.
				SelectedProfile.UpdateCalculations(false);
				SelectedProfile.Profile.DischargeList.CalculationItem.ZPos =
					SelectedProfile.Profile.ProfileList.ZMax;
				SelectedProfile.UpdateCalculations(args);
			}
			if (CopiedProfile != null)
			{
				CopiedProfile.UpdateCalculations(false);
				CopiedProfile.Profile.DischargeList.CalculationItem.ZPos =
					CopiedProfile.Profile.ProfileList.ZMax;
				CopiedProfile.UpdateCalculations(args);
			}
		}

		/// <summary>
		/// Update the views of both profiles
		/// </summary>
		public void UpdateViews(object args)
		{
			if (SelectedProfile != null)
			{
				SelectedProfile.UpdateViews(args);
			}
			if (CopiedProfile != null)
			{
				CopiedProfile.UpdateViews(args);
			}
		}

		public void UpdateLists()
		{
		}

		/// <summary>
		/// Update the values of the selected profile and the copied profile
		/// </summary>
		public void UpdateValues()
		{
			// Both the selected profile and the copy raise all notifications before their values
			// are updated, each only when present.
			if (SelectedProfile != null)
			{
				SelectedProfile.RaiseAllPropertiesChanged();
				SelectedProfile.UpdateValues();
			}
			if (CopiedProfile != null)
			{
				CopiedProfile.RaiseAllPropertiesChanged();
				CopiedProfile.UpdateValues();
			}
		}

	}
}
