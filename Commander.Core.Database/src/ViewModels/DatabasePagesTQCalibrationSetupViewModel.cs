/*
 * Sets up the calibration setup page: once the base Initialize has finished, it sets the page type
 * to CalibrationSetup and creates a single CalibrationSetup_Calibration tab. Through
 * DatabasePagesViewModel, both bind to the copied calibration setup, its sensor calibrations, its
 * plot models and its calibration items.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabasePagesTQCalibrationSetupViewModel : DatabasePagesViewModel
    {
        public DatabasePagesTQCalibrationSetupViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            PageType = DataPageTypes.CalibrationSetup;
            DataPages = new ObservableCollection<DatabasePagesViewModel>
            {
                new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.CalibrationSetup_Calibration }
            };
        }
    }
}
