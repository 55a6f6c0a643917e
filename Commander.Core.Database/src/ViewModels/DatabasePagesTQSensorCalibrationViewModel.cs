/*
 * Sets up the sensor calibration page: once the base Initialize has finished, it sets the page
 * type to SensorCalibration and creates a single SensorCalibration_Calibration tab. Only the
 * parent type also resolves SensorCalibration and the calibration's Sensor; the tab does not.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabasePagesTQSensorCalibrationViewModel : DatabasePagesViewModel
    {
        public DatabasePagesTQSensorCalibrationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            PageType = DataPageTypes.SensorCalibration;
            DataPages = new ObservableCollection<DatabasePagesViewModel>
            {
                new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.SensorCalibration_Calibration }
            };
        }
    }
}
