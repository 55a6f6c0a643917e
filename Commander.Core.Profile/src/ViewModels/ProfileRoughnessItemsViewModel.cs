/*
 * Profile roughness items screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileRoughnessItemsViewModel : ProfileViewModelBase
	{
		public ProfileRoughnessItemsViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
