/*
 * Base view model for the overlay screens. It exposes process-wide singletons (overlay state,
 * connection, station list, connection parameters, device list) as properties so views can bind to
 * them, and it holds the language selection. Initialize registers the overridable Back and Home
 * handlers with the mediator and resets the overlay's enabled state and button visibility.
 * Commands do one of two things: they call the virtual Back, Home and Confirm methods that
 * subclasses override, or they broadcast a mediator message for options, info, mode switch and
 * startup page. Connect and Disconnect disable the overlay while the synchronous communication
 * call runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Overlay.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Models;
using Commander.Core.Base.Helpers.ProgramMode;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Commander.Core.Overlay.ViewModels {
    public class OverlayBaseViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Set from Config in Initialize and by the Language setter. Before Initialize it is null,
        /// so SelectedLanguage falls back to the first dictionary entry.
        /// </summary>
        private string _language;
        public OverlayObject OverlayObject
        {
            get
            {
                return OverlayObject.Instance;
            }
        }
        public ConnectionObject Connection
        {
            get
            {
                return Commander.Core.Connection.ConnectionObject.Instance;
            }
        }
        public StationsListObject StationsList
        {
            get
            {
                return Commander.Core.Stations.Models.StationsListObject.Instance;
            }
        }
        public ConnectionParamListObject ConnectionsList
        {
            get
            {
                return Commander.Core.Connections.Models.ConnectionParamListObject.Instance;
            }
        }
        public ConnectionDeviceList ConnectionDeviceList
        {
            get
            {
                return Commander.Core.Stations.Models.ConnectionDeviceList.Instance;
            }
        }

        /// <summary>
        /// The value lives in the shared OverlayObject singleton, so changing it here affects every
        /// overlay view model that reads it, not only this one.
        /// </summary>
        public Boolean IsEnabled
		{
			get 
            {
				return OverlayObject.IsEnabled;
			}
			set
			{
				OverlayObject.IsEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
			}
		}

        /// <summary>
        /// Config is written and the list and main-window refresh messages are broadcast only when
        /// the new value differs from Config, so choosing the current language again causes no
        /// refresh. Both property notifications always fire, and SelectedLanguage is included
        /// because it is derived from _language.
        /// </summary>
        public String Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
                if (Config.Language != _language)
                {
                    Config.Language = _language;
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATE_LISTS, null);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATE_MAINWINDOW, null);
                }
                RaisePropertyChanged(() => Language);
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        public Dictionary<String, String> LanguageList
        {
            get
            {
                return LngMng.Languages;
            }
        }
        /// <summary>
        /// The getter does a linear search by key. For example, if _language is "xx" and no such
        /// key exists, it returns the first dictionary entry. If the dictionary is empty,
        /// ElementAt(0) throws. The setter goes through Language, so picking an entry also updates
        /// Config and triggers the broadcasts.
        /// </summary>
        public KeyValuePair<String, String> SelectedLanguage
        {
            get
            {
                foreach (var p in LanguageList)
                {
                    if (p.Key == _language)
                    {
                        return p;
                    }
                }
                return new KeyValuePair<String, String>(LngMng.Languages.ElementAt(0).Key, LngMng.Languages.ElementAt(0).Value);
            }
            set
            {
                Language = value.Key;
            }
        }

        #endregion

        #region function

        public OverlayBaseViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

		#endregion

		#region methods

		/// <summary>
		/// Subclasses call this first and then adjust the flags, which is why the order matters.
		/// _language is read straight from Config, bypassing the setter, so opening a screen sends
		/// no language broadcasts. Back and Home are registered so that mediator messages reach the
		/// overrides of the derived class.
		/// </summary>
		public async override Task Initialize()
		{
            await base.Initialize();
            Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_BACKCOMMAND, Back);
            Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_HOMECOMMAND, Home);

            _language = Config.Language;
            OverlayObject.IsEnabled = true;
            OverlayObject.BackButtonVisible = true;
            OverlayObject.HomeButtonVisible = false;
        }

        #endregion

        #region commands

        /// <summary>
        /// Each read of the property returns a new MvxCommand instance.
        /// </summary>
        public IMvxCommand BackCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Back(null);
                });
            }
        }
        /// <summary>
        /// The default does nothing. It is reached both from BackCommand with a null argument and
        /// from the MEDIATOR_OVERLAY_BACKCOMMAND message.
        /// </summary>
        internal virtual void Back(Object args)
        {

        }

        public IMvxCommand HomeCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Home(null);
                });
            }
        }

        /// <summary>
        /// Because the method is async void, an exception from navigation is not returned to either
        /// caller, the command or the mediator.
        /// </summary>
        internal async virtual void Home(Object args)
        {
            // Awaits navigation without blocking the calling thread.
            await NavigationService.Navigate<OverlayMainViewModel>();
        }

        public IMvxCommand OptionsCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OPENOPTIONS, null);
                });
            }
        }

        public IMvxCommand InfoCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OPENINFO, null);
                });
            }
        }

        public IMvxCommand ExpertCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Sends ProgramMode.Schema as the message payload.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SWITCHMODE, ProgramMode.Schema);
                });
            }
        }

        public IMvxCommand StartUpPageCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTUPPAGE, null);
                });
            }
        }

        public IMvxCommand ExitCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    // Closes this view model through the navigation service and returns that task
                    // to the async command.
                    return NavigationService.Close(this);
                });
            }
        }

        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Confirm(OverlayConfirmModes.Confirm);
                });
            }
        }
        /// <summary>
        /// Placeholder completion that only waits 1 ms. ConfirmCommand passes
        /// OverlayConfirmModes.Confirm as the argument, and subclasses override this method to do
        /// the real work.
        /// </summary>
        internal async virtual Task Confirm(Object args)
		{
            await Task.Delay(1);
        }


        public IMvxCommand ConnectCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Connect();
                });
            }
        }
        /// <summary>
        /// The finally block re-enables the overlay when CommunicationCommands.Connect returns or
        /// throws, so an exception cannot leave the overlay disabled.
        /// </summary>
        private void Connect()
        {
            IsEnabled = false;
            try
            {
                CommunicationCommands.Connect(NavigationService);
            }
            finally
            {
                IsEnabled = true;
            }
        }

        public IMvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Disconnect();
                });
            }
        }
        /// <summary>
        /// Mirrors Connect: the overlay is disabled around the disconnect call and re-enabled in
        /// finally.
        /// </summary>
        private void Disconnect()
        {
            IsEnabled = false;
            try
            {
                CommunicationCommands.Disconnect(NavigationService);
            }
            finally
            {

                IsEnabled = true;
            }
        }
        #endregion
    }
}
