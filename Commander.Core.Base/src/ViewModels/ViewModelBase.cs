/*
 * Base for the app's view models. It exposes the injected navigation service, the shared
 * configuration singletons, and indexers that turn a language key into localized text.
 */
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.Location;
using MvvmCross.ViewModels;

using Commander.Core.Lng;
using System;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Base.ViewModels
{
    public class ViewModelBase : MvxViewModel
    {
        #region Members, Properties

        private readonly IMvxNavigationService _navigationservice = null;
        public LanguageMng LngMng
        {
            get { return LanguageMng.Instance; }
        }

        public string this[string index]
        {
            get { return LngMng.GetString(index); }
        }

        /// <summary>
        /// Fills the localized format string through String.Format; passing an object[] selects the
        /// next overload, whose elements fill separate placeholders.
        /// </summary>
        public string this[string index, object args]
        {
            get { return String.Format(LngMng.GetString(index), args); }
        }

        public string this[string index, object[] args]
        {
            get { return String.Format(LngMng.GetString(index), args); }
        }

        /// <summary>
        /// Defaults to the ConfigObject singleton at creation; the setter replaces it for this view
        /// model only and raises a change.
        /// </summary>
        private ConfigObject _config = ConfigObject.Instance;
        public ConfigObject Config
        {
            get
            {
                return _config;
            }
            set
            {
                _config = value;
                RaisePropertyChanged(() => Config);
            }
        }

        /// <summary>
        /// Reads the singleton on every access instead of keeping a copy.
        /// </summary>
        public ConfigSession ConfigSession
        {
            get
            {
                return ConfigSession.Instance;
            }
        }

        public IMvxNavigationService NavigationService => _navigationservice;

        #endregion
        #region Construction

        public ViewModelBase(IMvxNavigationService navigationservice)
        {
            _navigationservice = navigationservice;
        }

        #endregion
    }
}
