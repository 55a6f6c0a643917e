/*
 * Profile list screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileListViewModel : ProfileViewModelBase
	{
		public ProfileListViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
