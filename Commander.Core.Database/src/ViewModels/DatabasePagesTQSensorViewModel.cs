/*
 * Sets up the sensor page: once the base Initialize has finished, it sets the page type to Sensor
 * and creates a single Sensor_Sensor tab. Both types resolve Sensor to the copied sensor from
 * TQSensorsList, and Station returns null for them.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabasePagesTQSensorViewModel : DatabasePagesViewModel
    {
        public DatabasePagesTQSensorViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            PageType = DataPageTypes.Sensor;
            DataPages = new ObservableCollection<DatabasePagesViewModel>
            {
                new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Sensor_Sensor }
            };
        }
    }
}
