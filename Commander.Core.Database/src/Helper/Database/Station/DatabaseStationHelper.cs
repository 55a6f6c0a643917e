/*
 * Saves and deletes station records in the shared station list held by DatabaseListModel.Instance,
 * and asks the user through the MvvmCross-resolved IUserInteraction whenever a choice or an error
 * message is needed. A save runs SaveStation, then CheckParameters for the required fields, then
 * CheckOverwrite. CheckOverwrite compares the edited station with the previously selected one, or
 * with nothing for a new station, and ends in Save, which writes the station and adds it to the
 * list. Deletes go through Delete or DeleteItems, and DeleteConfirmation builds the warning text
 * for both. Data folders live under the configured data directory, and the dependent lists are
 * repointed after a folder move.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models;
using Melvato.Core.Common.Helpers.File;
using MvvmCross;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;

namespace Commander.Core.Database.Helper.Database.Station
{
	public class DatabaseStationHelper
	{
		/// <summary>
		/// Returns -1060 when a required field is empty, after an alert has already been shown;
		/// otherwise it returns the result of CheckOverwrite. In that result, 0 is the value Save
		/// treats as success and 98 comes from a user cancel. selectedstation is null for a new
		/// station and holds the stored version when editing.
		/// </summary>
		public static async Task<int> SaveStation(DatabaseStationObject station, DatabaseStationObject selectedstation)
		{
			if (CheckParameters(station))
			{
				return await CheckOverwrite(station, selectedstation);
			}
			return -1060;
		}

		/// <summary>
		/// Checks StationID, then Location, then Folder, and stops at the first one that is null or
		/// empty, so a call shows only one alert even when several fields are missing. The name of
		/// the failing field is inserted into the shared invalid-parameter message.
		/// </summary>
		private static bool CheckParameters(DatabaseStationObject station)
		{
			if (string.IsNullOrEmpty(station.StationID))
			{
				Mvx.IoCProvider.Resolve<IUserInteraction>()
					.Alert(string.Format(LanguageMng.Instance.GetString("MsgBaseParameterInvalid"), LanguageMng.Instance.GetString("StationID")), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
				return false;
			}
			if (string.IsNullOrEmpty(station.Location))
			{
				Mvx.IoCProvider.Resolve<IUserInteraction>()
					.Alert(string.Format(LanguageMng.Instance.GetString("MsgBaseParameterInvalid"), LanguageMng.Instance.GetString("StationLocation")), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
				return false;
			}
			if (string.IsNullOrEmpty(station.Folder))
			{
				Mvx.IoCProvider.Resolve<IUserInteraction>()
					.Alert(string.Format(LanguageMng.Instance.GetString("MsgBaseParameterInvalid"), LanguageMng.Instance.GetString("BaseFolder")), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prove whether station already exists
		/// </summary>
		private static async Task<int> CheckOverwrite(DatabaseStationObject station, DatabaseStationObject selectedstation)
		{
			// These flags record what changed compared with selectedstation and whether the new
			// value clashes with another stored station; the decisions below read only these
			// flags.
			bool stationedit = false;
			bool stationexists = false;
			bool folderedit = false;
			bool folderexists = false;
			// When editing, a clash is looked for only on a value that actually changed, so
			// keeping the same ID or folder never conflicts with the station's own entry. Example:
			// changing ID "A" to "B" while "B" is already a key in StationObjects sets both
			// stationedit and stationexists.
			if (selectedstation != null)
			{
				if (station.StationID != selectedstation.StationID)
				{
					stationedit = true;
					if (DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(station.StationID))
					{
						stationexists = true;
					}
				}
				if (station.Folder != selectedstation.Folder)
				{
					folderedit = true;
					if (CheckFolderExists(station))
					{
						folderexists = true;
					}
				}
			}
			else
			{
				// For a new station both the ID and the folder are checked against the stored
				// stations. An ID clash here leads to the overwrite question further down, while a
				// folder clash is rejected outright.
				if (DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(station.StationID))
				{
					stationexists = true;
				}
				if (CheckFolderExists(station))
				{
					folderexists = true;
				}
			}

			// A folder already used by a stored station is rejected before anything else, for new
			// and edited stations alike. The comparison ignores case, so "Data" and "data" clash.
			if (folderexists)
			{
				Mvx.IoCProvider.Resolve<IUserInteraction>()
					.Alert(string.Format(LanguageMng.Instance.GetString("MsgStationFolderExists"), station.Folder), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
				return -1060;
			}

			// An ID clash is checked before a folder change, and when both change the old ID
			// entry is removed in the folder branch.
			if (stationedit && stationexists)
			{
				Mvx.IoCProvider.Resolve<IUserInteraction>()
					.Alert(LanguageMng.Instance.GetString("MsgStationExistsNoSaving"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
				return -1060;
			}
			// A folder change asks whether the data on disk should move. Yes moves it. No keeps
			// the old folder name but still saves the other changes. Cancel, or any other
			// response, returns 98 without saving. selectedstation is not null here because
			// folderedit is set only in the edit branch.
			if (folderedit)
			{
				ConfirmThreeButtonsResponse confirmationresult = await Mvx.IoCProvider.Resolve<IUserInteraction>()
				                                                          .ConfirmThreeButtonsAsync(string.Format(LanguageMng.Instance.GetString("MsgStationFolderRenameQuestion"), selectedstation.Folder, station.Folder), LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonYes"), LanguageMng.Instance.GetString("ButtonNo"),
				                                                                                  LanguageMng.Instance.GetString("ButtonCancel"));
				switch (confirmationresult)
				{
					case ConfirmThreeButtonsResponse.Yes:
						// pathold is the old data folder under the configured data directory. It
						// is built from selectedstation because station.Folder already holds the
						// new name.
						String pathold = Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, selectedstation.Folder);
						int result;
						bool copied = true;
						// Removing the old ID entry first lets Save add the station under its new
						// ID without leaving the old key in the list. This call passes false,
						// unlike the true passed by Delete below.
						if (stationedit)
						{
							DatabaseListModel.Instance.StationsList.Delete(selectedstation.StationID, false);
						}
						// When the old folder does not exist there is nothing to copy, so copied
						// stays true and the station is only saved.
						if (FileHelper.FolderExists(pathold))
						{
							String pathnew = Path.Combine(ConfigObject.Instance.MelvatoDataDataDirectory, station.Folder);
							// The old data is copied to the new folder before saving, and the old
							// folder is removed only after a successful copy and save and after
							// dependent lists are repointed.
							copied = FileHelper.TryCopyFolder(pathold, pathnew, true);
							result = Save(station);
						}
						else
						{
							result = Save(station);
						}
						// The dependent lists are repointed to the new folder whatever the save
						// result was.
						UpdateStationFolder(station);
						try
						{
							// Old data is removed only when Save returned 0, the copy succeeded
							// and the old folder is still present. The two configured subfolders
							// are deleted before the folder itself. Any exception thrown while
							// deleting is caught and ignored, so the returned save result stays
							// unchanged.
							if (result == 0 && copied && FileHelper.FolderExists(pathold))
							{
								String pathtq = Path.Combine(pathold, ConfigObject.Instance.MelvatoDataTQSubfolder);
								if (FileHelper.FolderExists(pathtq))
								{
									FileHelper.DeleteFolder(pathtq, true);
								}
								pathtq = Path.Combine(pathold, ConfigObject.Instance.MelvatoDataRPSubfolder);
								if (FileHelper.FolderExists(pathtq))
								{
									FileHelper.DeleteFolder(pathtq, true);
								}
								FileHelper.DeleteFolder(pathold, true);
							}
						}
						catch
						{
						}
						return result;
					case ConfirmThreeButtonsResponse.No:
						// Restoring the old folder name leaves the data where it is, and only the
						// remaining changes, including a new ID, are saved.
						station.Folder = selectedstation.Folder;
						if (stationedit)
						{
							DatabaseListModel.Instance.StationsList.Delete(selectedstation.StationID, false);
						}
						return Save(station);
					default:
						return 98;
				}
			}

			// Reached only when the folder did not change: an ID change deletes the old entry and
			// then saves under the new ID.
			if (stationedit)
			{
				if (stationexists)
				{
					Mvx.IoCProvider.Resolve<IUserInteraction>()
						.Alert(LanguageMng.Instance.GetString("MsgStationExistsNoSaving"), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
					return -1060;
				}
				DatabaseListModel.Instance.StationsList.Delete(selectedstation.StationID, false);
				return Save(station);
			}

			// An ID clash on a new station is settled by asking the user. OK calls Save for the
			// new station, and Cancel returns 98.
			if (stationexists)
			{
				if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LanguageMng.Instance.GetString("MsgStationSaveOverwrite"), LanguageMng.Instance.GetString("MsgTitleConfirmation"), LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
				{
					return Save(station);
				}
				return 98;
			}

			// Reached with no clash and no change of ID or folder, that is, a new station with a
			// free ID and folder or an edit of other fields only.
			return Save(station);
		}

		/// <summary>
		/// Writes the station through its own Save and adds it to StationsList only when that
		/// returns 0, so a failed write leaves the list untouched. Callers that change the ID
		/// remove the old entry before calling this.
		/// </summary>
		internal static int Save(DatabaseStationObject station)
		{
			int result = station.Save();
			if (result == 0)
			{
				DatabaseListModel.Instance.StationsList.AddStation(station);
			}
			return result;
		}

		/// <summary>
		/// Deletes one station that is present in StationObjects. With confirmation, the user is
		/// asked first and a cancel returns 98. A wait indicator is then shown, and the lists are
		/// reloaded with DataInitLists even if the delete throws. Without confirmation, as
		/// DeleteItems calls it, only the list delete runs and reloading is left to the caller. A
		/// null station clears CopiedStation and returns -1052, and a station not in the list
		/// returns -1051.
		/// </summary>
		public static async Task<int> Delete(DatabaseStationObject station, bool confirmation)
		{
			if (station != null && DatabaseListModel.Instance.StationsList.StationObjects.ContainsKey(station.StationID))
			{
				int confirmationresult = 0;
				if (confirmation)
				{
					confirmationresult = await DeleteConfirmation(station);
				}
				if (confirmationresult == 0)
				{
					try
					{
						if (confirmation)
						{
							Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
						}
						DatabaseListModel.Instance.StationsList.Delete(station.StationID, true);
					}
					finally
					{
						if (confirmation)
						{
							DatabaseListModel.Instance.DataInitLists();
							Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
						}
					}
				}
				return confirmationresult;
			}
			if (station == null)
			{
				DatabaseListModel.Instance.StationsList.CopiedStation = null;
				return -1052;
			}
			return -1051;
		}

		/// <summary>
		/// Deletes a selection whose first item is a station; an empty collection or a non-station
		/// first item returns -1050. A single station goes through Delete with its own dialog.
		/// Otherwise one combined confirmation is shown, each station is deleted without a dialog,
		/// and the lists are reloaded once at the end. The returned value is the confirmation
		/// result, not the results of the individual deletes.
		/// </summary>
		public static async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
		{
			if (items.Count > 0 && items.First()
				                        .DataType == DataTypes.Station)
			{
				if (items.Count == 1)
				{
					DatabaseStationObject station = items.First() as DatabaseStationObject;
					if (station != null)
					{
						return await Delete(station, true);
					}
				}
				int confirmationresult = await DeleteConfirmation(items);
				if (confirmationresult == 0)
				{
					// Non-station items are dropped here, so a mixed selection deletes only its
					// stations.
					ObservableCollection<DatabaseStationObject> stations = new ObservableCollection<DatabaseStationObject>();
					try
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);
						foreach (DatabaseBaseObject databaseobject in items)
						{
							DatabaseStationObject station = databaseobject as DatabaseStationObject;
							if (station != null)
							{
								stations.Add(station);
							}
						}
						foreach (DatabaseStationObject station in stations)
						{
							await Delete(station, false);
						}
						DatabaseListModel.Instance.DataInitLists();
					}
					finally
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
					}
				}
				return confirmationresult;
			}
			return -1050;
		}

		/// <summary>
		/// If the station still holds TQ or profiler measurements, or profiles, the matching notice
		/// is put before the delete question and the title becomes the warning title. Returns 0 on
		/// OK and 98 on Cancel, the values Delete checks.
		/// </summary>
		private static async Task<int> DeleteConfirmation(DatabaseStationObject station)
		{
			bool containsmeasurements = false;
			bool containsprofiles = false;
			if (station.TQMeasurementInfoObjects != null && station.TQMeasurementInfoObjects.Count > 0)
			{
				containsmeasurements = true;
			}
			if (station.ProfilerMeasurementInfoObjects != null && station.ProfilerMeasurementInfoObjects.Count > 0)
			{
				containsmeasurements = true;
			}
			if (station.ProfilerProfileInfoObjects != null && station.ProfilerProfileInfoObjects.Count > 0)
			{
				containsprofiles = true;
			}
			string title = LanguageMng.Instance.GetString("MsgTitleConfirmation");
			string message = LanguageMng.Instance.GetString("MsgStationDelete");
			// The combined message is chosen only when both flags are set; for these bools the
			// single & gives the same result as &&.
			if (containsmeasurements & containsprofiles)
			{
				title = LanguageMng.Instance.GetString("MsgTitleWarning");
				message = LanguageMng.Instance.GetString("MsgStationContainsMeasurementsProfiles") + Environment.NewLine + message;
			}
			else if (containsmeasurements)
			{
				title = LanguageMng.Instance.GetString("MsgTitleWarning");
				message = LanguageMng.Instance.GetString("MsgStationContainsMeasurements") + Environment.NewLine + message;
			}
			else if (containsprofiles)
			{
				title = LanguageMng.Instance.GetString("MsgTitleWarning");
				message = LanguageMng.Instance.GetString("MsgStationContainsProfiles") + Environment.NewLine + message;
			}
			if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(message, title, LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
			{
				return 0;
			}
			return 98;
		}

		/// <summary>
		/// Works like the single-station version but scans every station in the selection and uses
		/// the plural messages. The scan stops early once both kinds of content are found, since
		/// further stations cannot change the message.
		/// </summary>
		private static async Task<int> DeleteConfirmation(ObservableCollection<DatabaseBaseObject> items)
		{
			bool containsmeasurements = false;
			bool containsprofiles = false;
			foreach (DatabaseBaseObject databaseobject in items)
			{
				if (containsmeasurements & containsprofiles)
				{
					break;
				}
				DatabaseStationObject station = databaseobject as DatabaseStationObject;
				if (station != null)
				{
					if (station.TQMeasurementInfoObjects != null && station.TQMeasurementInfoObjects.Count > 0)
					{
						containsmeasurements = true;
					}
					if (station.ProfilerMeasurementInfoObjects != null && station.ProfilerMeasurementInfoObjects.Count > 0)
					{
						containsmeasurements = true;
					}
					if (station.ProfilerProfileInfoObjects != null && station.ProfilerProfileInfoObjects.Count > 0)
					{
						containsprofiles = true;
					}
				}
			}

			string title = LanguageMng.Instance.GetString("MsgTitleConfirmation");
			string message = LanguageMng.Instance.GetString("MsgStationsDelete");
			if (containsmeasurements & containsprofiles)
			{
				title = LanguageMng.Instance.GetString("MsgTitleWarning");
				message = LanguageMng.Instance.GetString("MsgStationsContainMeasurementsProfiles") + Environment.NewLine + message;
			}
			else if (containsmeasurements)
			{
				title = LanguageMng.Instance.GetString("MsgTitleWarning");
				message = LanguageMng.Instance.GetString("MsgStationsContainMeasurements") + Environment.NewLine + message;
			}
			else if (containsprofiles)
			{
				title = LanguageMng.Instance.GetString("MsgTitleWarning");
				message = LanguageMng.Instance.GetString("MsgStationsContainProfiles") + Environment.NewLine + message;
			}
			if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(message, title, LanguageMng.Instance.GetString("ButtonOk"), LanguageMng.Instance.GetString("ButtonCancel")))
			{
				return 0;
			}
			return 98;
		}

		/// <summary>
		/// While the configured default is StationFolderDefault.StationID, the folder follows the
		/// ID. If the folder is empty or still equals the sanitised old ID, the sanitised new ID is
		/// returned; a folder set to anything else is kept. Example: folder "S1", old ID "S1", new
		/// ID "S2" returns "S2", while folder "Custom" stays "Custom".
		/// </summary>
		public static string UpdateFolderStationID(string folder, string oldvalue, string newvalue)
		{
			if (ConfigObject.Instance.MelvatoDataDefault == StationFolderDefault.StationID)
			{
				oldvalue = FileHelper.ReplaceInvalidFileCharacters(oldvalue);
				if (string.IsNullOrEmpty(folder) || folder.Equals(oldvalue))
				{
					return FileHelper.ReplaceInvalidFileCharacters(newvalue);
				}
			}
			return folder;
		}

		/// <summary>
		/// Same rule as UpdateFolderStationID, applied when the configured default is the location.
		/// </summary>
		public static string UpdateFolderLocation(string folder, string oldvalue, string newvalue)
		{
			if (ConfigObject.Instance.MelvatoDataDefault == StationFolderDefault.Location)
			{
				oldvalue = FileHelper.ReplaceInvalidFileCharacters(oldvalue);
				if (string.IsNullOrEmpty(folder) || folder.Equals(oldvalue))
				{
					return FileHelper.ReplaceInvalidFileCharacters(newvalue);
				}
			}
			return folder;
		}

		/// <summary>
		/// Compares the folder, ignoring case, with the folder of every stored station. The station
		/// itself is also compared, so callers check only a folder that differs from the selected
		/// station's.
		/// </summary>
		private static bool CheckFolderExists(DatabaseStationObject station)
		{
			foreach (DatabaseStationObject stationdb in DatabaseListModel.Instance.StationsList.Stations)
			{
				if (stationdb.Folder.Equals(station.Folder, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only lists that have been created are updated; the null-conditional calls skip any list
		/// that is still null.
		/// </summary>
		private static void UpdateStationFolder(DatabaseStationObject station)
		{
			DatabaseListModel.Instance.TQMeasurementsList?.UpdateStationFolder(station);
			DatabaseListModel.Instance.TQCalibrationSetupsList?.UpdateStationFolder(station);
			DatabaseListModel.Instance.TQSensorCalibrationsList?.UpdateStationFolder(station);
			DatabaseListModel.Instance.ProfilerMeasurementsList?.UpdateStationFolder(station);
			DatabaseListModel.Instance.ProfilerProfilesList?.UpdateStationFolder(station);
		}

		/// <summary>
		/// Builds the path in the stations directory from only the file-name part of FileName;
		/// returns null for any object that is not a station.
		/// </summary>
		internal string Filename(DatabaseBaseObject databaseobject)
		{
			DatabaseStationObject station = databaseobject as DatabaseStationObject;
			if (station != null)
			{
				return System.IO.Path.Combine(ConfigObject.Instance.MelvatoDataStationsDirectory, Path.GetFileName(station.FileName));
			}
			return null;
		}

		/// <summary>
		/// Copies the display fields into a new info object; a null station gives null.
		/// </summary>
		internal static DatabaseStationInfoObject CopyStationInfo(DatabaseStationObject station)
		{
			if (station == null)
			{
				return null;
			}

			return new DatabaseStationInfoObject()
			{
				StationID = station.StationID
				, Location = station.Location
				, Water = station.Water
				, Site = station.Site
				, Folder = station.Folder
				, Picture = station.Picture
			};
		}
	}
}
