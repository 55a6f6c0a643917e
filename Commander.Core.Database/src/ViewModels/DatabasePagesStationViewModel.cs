/*
 * Sets up the station page: once the base Initialize has finished, it sets the page type to
 * Station and creates a single Station_Station tab. In DatabasePagesViewModel both types resolve
 * Station to the copied station from StationsList, and they get null from the measurement and
 * calibration properties that depend on PageType.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabasePagesStationViewModel : DatabasePagesViewModel
    {
        public DatabasePagesStationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            PageType = DataPageTypes.Station;
            DataPages = new ObservableCollection<DatabasePagesViewModel>
            {
                new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Station_Station }
            };
        }
    }
}
