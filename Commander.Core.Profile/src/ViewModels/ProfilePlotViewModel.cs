/*
 * Profile plot screen view model; all behavior comes from ProfileViewModelBase.
 */
using MvvmCross.Navigation;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfilePlotViewModel : ProfileViewModelBase
	{
		public ProfilePlotViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}
	}
}
