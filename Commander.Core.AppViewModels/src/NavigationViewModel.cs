/*
 * Stores the selected program mode in the shared Config and opens the screen that matches it. Mode
 * has no field of its own: its getter reads Config.ProgramMode, and its setter goes through
 * SetMode, which writes Config first and then navigates, before change notification is raised.
 */
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Profile.ViewModels;
using Commander.Core.Schema.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Commander.Core.App.ViewModels
{
    public class NavigationViewModel : ViewModelBase
    {
        public ProgramMode Mode
        {
            get => Config.ProgramMode;
            set
            {
                // SetMode returns true in every case, so listeners are notified on each
                // assignment, even when the value is unchanged.
                if (SetMode(value))
                    RaisePropertyChanged(() => Mode);
            }
        }

        /// <summary>
        /// Binds to the shared ConnectionObject instance rather than holding a connection of its
        /// own.
        /// </summary>
        public ConnectionObject Connection => ConnectionObject.Instance;

        public NavigationViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }

        private bool SetMode(ProgramMode value)
        {
            Config.ProgramMode = value;

            // A mode with no case here is still stored in Config but triggers no navigation.
            switch (Config.ProgramMode)
            {
                case ProgramMode.Schema:
                    NavigationService.Navigate<SchemaViewModel>();
                    break;
                case ProgramMode.Measurement:
                    NavigationService.Navigate<MeasurementViewModel>();
                    break;
                case ProgramMode.Connections:
                    NavigationService.Navigate<Connections.ViewModels.ConnectionsItemsViewModel>();
                    break;
                case ProgramMode.Profile:
                    NavigationService.Navigate<ProfileListViewModel>();
                    break;
                case ProgramMode.Data:
                    NavigationService.Navigate<Data.ViewModels.DataPlotViewModel>();
                    break;
                case ProgramMode.Stations:
                    NavigationService.Navigate<Stations.ViewModels.StationsItemsViewModel>();
                    break;
            }

            return true;
        }
    }
}
