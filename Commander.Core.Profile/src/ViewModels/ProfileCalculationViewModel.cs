/*
 * Profile calculation screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileCalculationViewModel : ProfileViewModelBase
	{
		public ProfileCalculationViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
