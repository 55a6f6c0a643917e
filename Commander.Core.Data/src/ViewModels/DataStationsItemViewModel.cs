/*
 * Gives a station item page the station base behaviour unchanged, passing only the navigation
 * service through.
 */
using MvvmCross.Navigation;
using Commander.Core.Stations.ViewModels;

namespace Commander.Core.Data.ViewModels
{
    public class DataStationsItemViewModel : StationsViewModelBase
    {
        public DataStationsItemViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
