/*
 * Profile parameter screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileParameterViewModel : ProfileViewModelBase
	{
		public ProfileParameterViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
