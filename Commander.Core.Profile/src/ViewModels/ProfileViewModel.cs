/*
 * Main profile screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileViewModel : ProfileViewModelBase
	{
		public ProfileViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
