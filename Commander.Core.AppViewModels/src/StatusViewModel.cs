/*
 * Declares a status screen view model that only passes navigation to its base class.
 */
using Commander.Core.Base.ViewModels;
using MvvmCross.Navigation;

namespace Commander.Core.App.ViewModels
{
    public class StatusViewModel : ViewModelBase
    {
        public StatusViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }
    }
}
