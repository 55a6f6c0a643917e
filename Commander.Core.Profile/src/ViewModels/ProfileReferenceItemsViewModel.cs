/*
 * Profile reference items screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileReferenceItemsViewModel : ProfileViewModelBase
	{
		public ProfileReferenceItemsViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
