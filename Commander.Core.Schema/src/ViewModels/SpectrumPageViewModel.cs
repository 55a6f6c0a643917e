/*
 * Adds the selected station and a page-change command to the shared schema view model; switching
 * pages moves the global schema selection to that page's schema.
 */
namespace Commander.Core.Schema.ViewModels
{
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using Commander.Core.Stations.Models;

    public class SpectrumPageViewModel : SchemaViewModelBase
    {
        public SpectrumPageViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        public StationObject Station
        {
            get
            {
                return StationsList.SelectedStation;
            }
        }

        public IMvxCommand ItemPageChangedCommand
        {
            get
            {
                return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged);
            }
        }

        private void ShowItemPageChanged(SchemaPageViewModel page)
        {
            // Assumes a non-null page; setting SelectedSchema on the singleton makes every
            // inherited command act on the new page's schema.
            SchemaList.SelectedSchema = page.Schema;
        }
    }
}
