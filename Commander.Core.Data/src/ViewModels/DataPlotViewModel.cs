/*
 * Gives the plot page the shared data commands and singletons, adding nothing.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Data.ViewModels
{
    public class DataPlotViewModel : DataViewModelBase
    {
        public DataPlotViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
    }
}
