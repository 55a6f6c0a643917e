/*
 * Profile items screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileItemsViewModel : ProfileViewModelBase
	{
		public ProfileItemsViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
