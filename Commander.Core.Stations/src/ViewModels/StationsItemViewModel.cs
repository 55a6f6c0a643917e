/*
 * Target of the new and edit station commands; it adds nothing to the stations base.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Stations.ViewModels
{
    public class StationsItemViewModel : StationsViewModelBase
    {
        public StationsItemViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        { }
    }
}
