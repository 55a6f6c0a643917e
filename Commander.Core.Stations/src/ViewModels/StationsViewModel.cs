/*
 * Stations view model that adds nothing to the shared base's properties and commands.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Stations.ViewModels
{
    public class StationsViewModel : StationsViewModelBase
    {
        public StationsViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        { }
    }
}
