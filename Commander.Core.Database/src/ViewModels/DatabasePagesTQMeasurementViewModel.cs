/*
 * Builds the measurement page and its tabs in a fixed order after the base Initialize. The
 * Measurement and Calibration tabs are always present. Uncertainty follows only when the
 * uncertainty module is on. Sensors and Data come next, and Parameter is last, only when the
 * tracer background module is on. Each tab is a plain DatabasePagesViewModel that differs only in
 * PageType.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabasePagesTQMeasurementViewModel : DatabasePagesViewModel
    {
        public DatabasePagesTQMeasurementViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            PageType = DataPageTypes.Measurement;
            DataPages = new ObservableCollection<DatabasePagesViewModel>
            {
                new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Measurement_Measurement },
                new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Measurement_Calibration }
            };
            // With both modules off there are four tabs. With both on there are six, and
            // Uncertainty sits in third place.
            if (ConfigSession.ModuleUncertainty)
            {
                DataPages.Add(new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Measurement_Uncertainty });
            }
            DataPages.Add(new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Measurement_Sensors });
            DataPages.Add(new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Measurement_Data });
            if (ConfigSession.ModuleTracerBackground)
            {
                DataPages.Add(new DatabasePagesViewModel(NavigationService) { PageType = DataPageTypes.Measurement_Parameter });
            }
        }
    }
}
