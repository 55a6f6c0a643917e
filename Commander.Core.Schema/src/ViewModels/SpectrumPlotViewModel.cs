/*
 * Adds nothing to SchemaViewModelBase; plotting views use the inherited spectrum commands and
 * singleton properties.
 */
namespace Commander.Core.Schema.ViewModels
{
    using MvvmCross.Navigation;

    public class SpectrumPlotViewModel : SchemaViewModelBase
    {
        public SpectrumPlotViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
