/*
 * Gathers program, build, operating-system and folder details for an information screen, mostly by
 * asking the IUIEnvironment service, which is resolved once per instance, and the static Config,
 * and exposes them as read-only properties for binding. The assembly list is fetched from the
 * service on every read and passed through GetSortedAssemblies, which applies whichever one of the
 * three sort properties is active. Each sort setter clears the other two orders when it picks a
 * direction, then SortPropertyChanged notifies the view of all three orders and the list, so the
 * bound list is read again in the new order.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.ObjectModel;

using Melvato.Core.Common.Helpers.Assembly;
using Melvato.Core.Common.Helpers.Update;

using Melvato.Core.Common.Services;
using Commander.Core.Base.Services;

using Melvato.Core.Common.Helpers.Sort;
using Melvato.Core.Common.Helpers.Program;

using Commander.Core.Base.ViewModels;
using Commander.Core.Base.Converters;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Commands;

namespace Commander.Core.App.ViewModels
{
    /// <summary>
    /// Most getters compute their value on each read rather than caching it, so the view always
    /// sees the current state of the environment and Config.
    /// </summary>
    public class InfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved in a field initializer, which runs before any constructor code, so
        /// IUIEnvironment must already be registered in the MvvmCross container when the view model
        /// is created.
        /// </summary>
        private readonly IUIEnvironment _uienvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();

        public string AssemblyName
        {
            get { return Config.ProgramName; }
        }

        public string AssemblyVersion
        {
            get { return _uienvironment.AssemblyVersion(); }
        }

        public string AssemblyCopyright
        {
            get
            {
                int year = _uienvironment.AssemblyDateTime().Year;

                if (Config.ProgramPlatform == ProgramPlatform.Android)
                {
                    if (Config.ProgramSession == ProgramSession.TELMELINKanal)
                    {
                        // When the build year is not after the fixed start year, only that single
                        // year is printed, so the range never shows the same year twice; later
                        // builds get a start-end range.
                        if(year <= 2024)
                        {
                            return string.Format("© {0} {1}. {2}", year, _uienvironment.AssemblyCompany(), LngMng.GetString("InfoAllRightsReserved"));
                        }
                        else
                        {
                            return string.Format("© 2024-{0} {1}. {2}", year, _uienvironment.AssemblyCompany(), LngMng.GetString("InfoAllRightsReserved"));
                        }
                    }

                    // Android builds in other sessions use a different fixed start year but the
                    // same company and localized rights text.
                    return string.Format("© 2019-{0} {1}. {2}", year, _uienvironment.AssemblyCompany(), LngMng.GetString("InfoAllRightsReserved"));
                }
                else
                {
                    // Non-Android platforms get no rights-reserved suffix.
                    return string.Format("© 2015-{0} {1}", year, _uienvironment.AssemblyCompany());
                }
            }
        }

        public string InstallationVersion
        {
            get 
            { 
                // Null and empty are treated alike, so the view never shows a blank value.
                if(!string.IsNullOrEmpty(UpdateObject.Instance.InstallationVersion))
                {
                    return UpdateObject.Instance.InstallationVersion;
                }

                // A dash stands in for a missing installation version.
                return "-"; 
            }
        }

        public ObservableCollection<AssemblyInfo> Assemblies
        {
            // The list is rebuilt on every read, so the view must read this property again after a
            // sort change to see the new order.
            get { return GetSortedAssemblies(_uienvironment.Assemblies()); }
        }

        public string OperatingSystem
        {
            get { return _uienvironment.OperatingSystem(); }
        }

        public string OperatingSystemVersion
        {
            get { return _uienvironment.OperatingSystemVersion(); }
        }

        public string OperatingSystemPlatform
        {
            get { return _uienvironment.OperatingSystemPlatform(); }
        }

        public string OperatingSystemServicePack
        {
            get { return _uienvironment.OperatingSystemServicePack(); }
        }

        public bool OperatingSystemServicePackVisibility
        {
            // Asks the environment again instead of reusing OperatingSystemServicePack, so the
            // flag and the text follow the same source on each read.
            get { return !string.IsNullOrEmpty(_uienvironment.OperatingSystemServicePack()); }
        }

        public string OperatingSystemType
        {
            get 
            {
                if (_uienvironment.OperatingSystem64Bit())
                {
                    return LngMng.GetString("InfoOperatingSystemType64Bit");
                }
                else
                {
                    return LngMng.GetString("InfoOperatingSystemType32Bit");
                }
            }
        }

        public string Framework
        {
            get { return _uienvironment.Framework(); }
        }

        public string UserName
        {
            get { return _uienvironment.UserName(); }
        }

        public string ProgramDirectory
        {
            get { return _uienvironment.ProgramDirectory(); }
        }

        public string DocumentDirectory
        {
            get
            {
                switch (Config.ProgramSession)
                {
                    // Dateien für die Cirrus App sind immer im Melvato-Ordner (Dateien sind frei zugänglich)
                    case ProgramSession.RemoteView:
                        return Config.MelvatoDataDirectory;
                    default:
                        {
                            if (Config.ProgramPlatform == ProgramPlatform.Android)
                            {
                                string directory = Config.DocumentDirectory;

                                // Makes the Android path start at the root; for example
                                // "storage/docs" becomes "/storage/docs", while "/storage/docs" is
                                // returned unchanged.
                                if (!directory.StartsWith("/"))
                                {
                                    directory = "/" + directory;
                                }

                                return directory;
                            }
                            else
                            {
                                return Config.DocumentDirectory;
                            }
                        }
                }
            }
        }

        public string LogDirectory
        {
            get { return Config.LogDirectory; }
        }

        public string AuthorizationType
        {
            // A new converter is created on each read and called with only the value, with no
            // target type, parameter or culture, and its result is cast to string.
            get { return (string)new AuthorizationTypeValueConverter().Convert(Config.AuthorizationType, null, null, null);  }
        }

        public bool HasExternalStorage
        {
            get 
            { 
                return _uienvironment.IsExternalStorageAvailable(); 
            }
        }

        public string ExternalStorageDirectory
        {
            get
            {
                // Availability is checked first, so the directory is asked for only when external
                // storage exists; otherwise an empty string is returned.
                if (_uienvironment.IsExternalStorageAvailable())
                {
                    return _uienvironment.ExternalStorageDirectory();
                }

                return "";
            }
        }

        public InfoViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
            
        }

        #region Sortierung

        private SortOrder _sortname;
        public SortOrder SortName
        {
            get
            {
                return _sortname;
            }
            set
            {
                _sortname = value;

                // Picking a direction here clears the version and date orders by writing their
                // fields directly, so at most one order is active; setting None leaves the other
                // orders as they are.
                switch (_sortname)
                {
                    case SortOrder.Ascending:
                    case SortOrder.Descending:
                        {
                            _sortversion = SortOrder.None;
                            _sortdatetime = SortOrder.None;
                            break;
                        }
                }

                // Runs for every assignment, including None, so the list is always refreshed.
                SortPropertyChanged();
            }
        }

        private SortOrder _sortversion = SortOrder.None;
        public SortOrder SortVersion
        {
            get
            {
                return _sortversion;
            }
            set
            {
                // Same exclusivity rule as SortName: a direction clears the name and date orders.
                _sortversion = value;

                switch (_sortversion)
                {
                    case SortOrder.Ascending:
                    case SortOrder.Descending:
                        {
                            _sortname = SortOrder.None;
                            _sortdatetime = SortOrder.None;
                            break;
                        }
                }

                SortPropertyChanged();
            }
        }

        private SortOrder _sortdatetime = SortOrder.None;
        public SortOrder SortDateTime
        {
            get
            {
                return _sortdatetime;
            }
            set
            {
                // Same exclusivity rule: a direction clears the name and version orders.
                _sortdatetime = value;

                switch (_sortdatetime)
                {
                    case SortOrder.Ascending:
                    case SortOrder.Descending:
                        {
                            _sortname = SortOrder.None;
                            _sortversion = SortOrder.None;
                            break;
                        }
                }

                SortPropertyChanged();
            }
        }

        /// <summary>
        /// All three orders are raised because a setter changes the other two through their fields,
        /// which raises no notification of its own; raising Assemblies last makes the view re-read
        /// the list in the new order.
        /// </summary>
        private void SortPropertyChanged()
        {
            RaisePropertyChanged(() => SortName);
            RaisePropertyChanged(() => SortVersion);
            RaisePropertyChanged(() => SortDateTime);

            RaisePropertyChanged(() => Assemblies);
        }

        /// <summary>
        /// Checks name first, then version, then date, and applies the first order that has a
        /// direction; when none has, the collection from the service is returned as it came,
        /// unsorted.
        /// </summary>
        private ObservableCollection<AssemblyInfo> GetSortedAssemblies(ObservableCollection<AssemblyInfo> assemblies)
        {
            switch (this.SortName)
            {
                case SortOrder.Ascending:
                    return new ObservableCollection<AssemblyInfo>(assemblies.OrderBy(x => x.AssemblyName));
                case SortOrder.Descending:
                    return new ObservableCollection<AssemblyInfo>(assemblies.OrderByDescending(x => x.AssemblyName));
                default:
                    {
                        switch (this.SortVersion)
                        {
                            case SortOrder.Ascending:
                                // Versions are compared through padded keys rather than as plain
                                // strings, so "1.10" sorts after "1.2" instead of before it.
                                return new ObservableCollection<AssemblyInfo>(assemblies.OrderBy(x => AssemblyVersionString(x.AssemblyVersion)));
                            case SortOrder.Descending:
                                return new ObservableCollection<AssemblyInfo>(assemblies.OrderByDescending(x => AssemblyVersionString(x.AssemblyVersion)));
                            default:
                                {
                                    switch (this.SortDateTime)
                                    {
                                        case SortOrder.Ascending:
                                            // Sorts on the timestamp value itself, not on its
                                            // text.
                                            return new ObservableCollection<AssemblyInfo>(assemblies.OrderBy(x => x.AssemblyDateTime));
                                        case SortOrder.Descending:
                                            return new ObservableCollection<AssemblyInfo>(assemblies.OrderByDescending(x => x.AssemblyDateTime));
                                    }

                                    return assemblies;
                                }
                        }
                    }
            }
        }

        /// <summary>
        /// Builds a fixed-width key for ordinal comparison by left-padding each dot-separated part
        /// with zeros to five characters and joining the parts.
        /// </summary>
        private string AssemblyVersionString(string version)
        {
            var key = "";

            foreach(string item in version.Split(new string[] { "." }, StringSplitOptions.None))
            {
                // Parts longer than five characters, and empty parts such as the one between two
                // adjacent dots, match no padding case and are dropped from the key.
                switch(item.Length)
                {
                    case 1:
                        key += "0000" + item;
                        break;
                    case 2:
                        key += "000" + item;
                        break;
                    case 3:
                        key += "00" + item;
                        break;
                    case 4:
                        key += "0" + item;
                        break;
                    case 5:
                        key += item;
                        break;
                    default:
                        break;
                }
            }

            // Right-pads the key to 25 characters, the width of five parts, so versions with fewer
            // parts still line up; for example "1.10.2" gives "00001" + "00010" + "00002" and then
            // ten zeros. A key with more than five parts is left longer than 25.
            while(key.Length < 25)
            {
                key += "0";
            }

            return key;
        }

        #endregion

        #region Kommandos

        public MvxCommand BackCommand
        {
            get
            {
                // A new command is created on each read of the property; running it asks the
                // navigation service to close this view model.
                return new MvxCommand(() =>
                {
                    this.NavigationService.Close(this);
                });
            }
        }

        #endregion
    }
}
