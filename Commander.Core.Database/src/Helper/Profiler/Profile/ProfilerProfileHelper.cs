/*
 * Saves and deletes profiler profiles after asking the user, keeping the shared profile lists in
 * DatabaseListModel and each station's own profile list in step with the files. Saving runs an
 * optional station check, then CheckOverwrite, which asks how to handle an ID that is already
 * known and may give the profile a new GUID. Save then writes the file, reads its info back and
 * registers both. Deleting handles full profiles, info-only entries or a mixed selection, showing
 * a wait indicator during removal. Methods return integer codes: 0 on success, 98 when the user
 * cancels, and negative values for invalid or missing input.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.Profiler.Profile.Xml;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;
using MvvmCross;
using Commander.Core.Database.Helper.MelvatoData;

namespace Commander.Core.Database.Helper.Profiler.Profile
{
    public class ProfilerProfileHelper
    {
        /// <summary>
        /// Skips the station validity check; use the overload with checkstation true to block
        /// profiles that lack a station ID or location.
        /// </summary>
        public static async Task<int> SaveProfile(ProfilerProfileObject profile)
        {
            return await CheckOverwrite(profile);
        }

        public static async Task<int> SaveProfile(ProfilerProfileObject profile, bool checkstation)
        {
            var result = 0;

            if (checkstation)
            {
                // With checkstation set, a failing check shows its alert and returns -100 without
                // saving.
                result = CheckValidity(profile, true);
            }

            if (result == 0)
            {
                result = await CheckOverwrite(profile);
            }

            return result;
        }

        /// <summary>
        /// An ID found in either profile dictionary counts as existing, which triggers a prompt; a
        /// new ID is saved straight away without asking.
        /// </summary>
        private static async Task<int> CheckOverwrite(ProfilerProfileObject profile)
        {
            if (CheckIDExists(profile))
            {
                // For a profile with QProfile set, the user may only save under a new GUID or
                // cancel, never overwrite.
                if (profile.QProfile)
                {
                    var answer = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                        string.Format(LanguageMng.Instance.GetString("MsgProfilerProfileCreateNew"),
                            LanguageMng.Instance.GetString("DataTypeProfilerProfile")),
                        LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                        LanguageMng.Instance.GetString("ButtonOk"),
                        LanguageMng.Instance.GetString("ButtonCancel"));

                    if (answer)
                    {
                        profile.ID = Guid.NewGuid();
                        return Save(profile);
                    }
                    else
                    {
                        return 98;
                    }
                }
                else
                {
                    var answer = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(
                        LanguageMng.Instance.GetString("MsgProfileSaveOverwriteOrNew"),
                        LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                        LanguageMng.Instance.GetString("ButtonNew"),
                        LanguageMng.Instance.GetString("ButtonOverwrite"),
                        LanguageMng.Instance.GetString("ButtonCancel"));
                    // The Yes button is labelled New and assigns a fresh GUID, while No is
                    // labelled Overwrite and saves under the current ID. Any other response,
                    // including Cancel, returns 98.
                    switch (answer)
                    {
                        case ConfirmThreeButtonsResponse.Yes:
                            profile.ID = Guid.NewGuid();
                            return Save(profile);
                        case ConfirmThreeButtonsResponse.No:
                            return Save(profile);
                        default:
                            return 98;
                    }
                }
            }
            else
            {
                return Save(profile);
            }
        }

        /// <summary>
        /// Both dictionaries are checked because a profile may be registered only by its info entry
        /// or only as a full object.
        /// </summary>
        private static bool CheckIDExists(ProfilerProfileObject profile)
        {
            var result = false;
            if (DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects.ContainsKey(profile.ID))
            {
                result = true;
            }
            else if (DatabaseListModel.Instance.ProfilerProfilesList.ProfileObjects.ContainsKey(profile.ID))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Requires profile.Station to be non-null. An empty station ID or an empty location both
        /// fail with -100, and the alert is shown only when showmessage is true.
        /// </summary>
        public static int CheckValidity(ProfilerProfileObject profile, bool showmessage)
        {
            if (string.IsNullOrEmpty(profile.Station.StationID) || string.IsNullOrEmpty(profile.Station.Location))
            {
                if (showmessage)
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgProfilerProfileNoStation"),
                        null,
                        LanguageMng.Instance.GetString("MsgTitleError"),
                        LanguageMng.Instance.GetString("ButtonOk"));
                }
                return -100;
            }

            return 0;
        }

        private static int Save(ProfilerProfileObject profile)
        {
            // The result of profile.Save is passed through unchanged, so any nonzero code from it
            // or from the info load ends the method before the lists change.
            var result = profile.Save();

            if (result == 0)
            {
                var info = new ProfilerProfileInfoObject();
                // The info is read back from the file just written, so the list entry reflects the
                // saved file rather than the in-memory object.
                result = XmlProfilerProfileLoad.LoadProfileInfoXmlFile(profile.FileName, info);

                if (result == 0)
                {
                    result = DatabaseListModel.Instance.ProfilerProfilesList.AddProfile(info, profile);
                    // The registered station instance is preferred so that its profile list is the
                    // shared one; an unregistered station falls back to profile.Station itself.
                    var station = MelvatoDataHelpers.Station(profile.Station);
                    station.UpdateProfilerProfileList(info);
                }
            }

            return result;
        }

        /// <summary>
        /// Only profiles present in ProfileObjects can be deleted here. It returns -1051 when the
        /// profile is not found, -1052 for null, and 98 if the user declines.
        /// </summary>
        public static async Task<int> Delete(ProfilerProfileObject profile)
        {
            if (profile != null && DatabaseListModel.Instance.ProfilerProfilesList.ProfileObjects.ContainsKey(profile.ID))
            {
                var answer = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LanguageMng.Instance.GetString("MsgProfileDelete"),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel"));

                if (answer)
                {
                    try
                    {
                        // The finally block turns the wait indicator off even if a deletion step
                        // throws.
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                        DatabaseListModel.Instance.ProfilerProfilesList.Delete(profile.ID);
                        var station = MelvatoDataHelpers.Station(profile.Station);
                        station.DeleteProfilerProfileList(profile);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }
                    return 0;
                }

                return 98;
            }
            else if (profile == null)
            {
                // A null argument also clears CopiedProfile before returning -1052.
                DatabaseListModel.Instance.ProfilerProfilesList.CopiedProfile = null;
                return -1052;
            }

           return  -1051;
        }

        public static async Task<int> Delete(ProfilerProfileInfoObject profileinfo)
        {
            // Looks the entry up in ProfileInfoObjects, so profileinfo must not be null; an
            // unknown ID returns -1051 without a prompt.
            if (DatabaseListModel.Instance.ProfilerProfilesList.ProfileInfoObjects.ContainsKey(profileinfo.ID))
            {
                var answer = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LanguageMng.Instance.GetString("MsgProfileDelete"),
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel"));

                if (answer)
                {
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                        DatabaseListModel.Instance.ProfilerProfilesList.Delete(profileinfo.ID);
                        // The info overload of Station returns null when the station is
                        // unregistered, in which case the station update is skipped.
                        var station = MelvatoDataHelpers.Station(profileinfo.StationInfo);
                        station?.DeleteProfilerProfileList(profileinfo);
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }
                    return 0;
                }
                
                return 98;
            }

            return -1051;
        }
        
        /// <summary>
        /// Only the first item's DataType is checked. Later items are sorted by runtime type, and
        /// anything that is neither a full profile nor an info entry is skipped silently. Returns
        /// -1050 for an empty collection or when the first item is of another type.
        /// </summary>
        public static async Task<int> DeleteItems(ObservableCollection<DatabaseBaseObject> items)
        {
            if (items.Count > 0 && items[0].DataType == DataTypes.ProfilerProfile)
            {
                var msg = LanguageMng.Instance.GetString("MsgProfilesDelete");
                // A single item uses the singular delete message, and more than one item uses the
                // plural.
                if (items.Count == 1)
                {
                    msg = LanguageMng.Instance.GetString("MsgProfileDelete");
                }
                
                var answer = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(msg,
                    LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                    LanguageMng.Instance.GetString("ButtonOk"),
                    LanguageMng.Instance.GetString("ButtonCancel"));

                if (answer)
                {
                    try
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(true);

                        // The items are split first, so every full profile is removed before any
                        // info entry.
                        var profiles = new List<ProfilerProfileObject>();
                        var profileinfos = new List<ProfilerProfileInfoObject>();
                        
                        foreach (var item in items)
                        {
                            if (item is ProfilerProfileObject)
                            {
                                profiles.Add(item as ProfilerProfileObject);
                            }
                            else if (item is ProfilerProfileInfoObject )
                            {
                                profileinfos.Add(item as ProfilerProfileInfoObject);
                            }
                        }

                        foreach (var profile in profiles)
                        {
                            DatabaseListModel.Instance.ProfilerProfilesList.Delete(profile.ID);
                            var station = MelvatoDataHelpers.Station(profile.Station);
                            // Full profiles always resolve to a station instance, but info entries
                            // may not, hence the null-conditional call in the next loop.
                            station.DeleteProfilerProfileList(profile);
                        }

                        foreach (var profileinfo in profileinfos)
                        {
                            DatabaseListModel.Instance.ProfilerProfilesList.Delete(profileinfo.ID);
                            var station = MelvatoDataHelpers.Station(profileinfo.StationInfo);
                            station?.DeleteProfilerProfileList(profileinfo);
                        }
                    }
                    finally
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().WaitInfo(false);
                    }
                    return 0;
                }
                
                return 98;
            }

            return -1050;
        }

    }
}
