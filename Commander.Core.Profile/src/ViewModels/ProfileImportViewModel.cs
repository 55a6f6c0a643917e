/*
 * Runs the profile import screen. Prepare receives the target ProfileModel, and Initialize then
 * closes the shared profile and passes the received one to the shared ProfileImportModel.
 * ImportCommand loads the points through that import model while the profile's Loading flag is
 * set, then closes the screen with true. BackCommand closes it with false, so the caller can tell
 * from the ValueReference<bool> result whether an import ran.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;

using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Profile.Models;

namespace Commander.Core.Profile.ViewModels
{
	public class ProfileImportViewModel : ProfileViewModelBase, IMvxViewModel<ProfileModel, ValueReference<bool>>
	{
		public ProfileImportModel Import
		{
			get { return ProfileImportModel.Instance; }
		}

		private ProfileModel _profile;

		public ProfileImportViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {}

    	public override async Task Initialize()
    	{
    		await base.Initialize();
    		// Initialize reads _profile, so Prepare must have run first, which is the MvvmCross
    		// order for parameterised view models.
    		this.Profile.Close(true);
    		Import.Init(_profile);
    	}
    	
		public void Prepare(ProfileModel parameter)
		{
			_profile = parameter;
		}

		public TaskCompletionSource<object> CloseCompletionSource { get; set; }
		
		public override void ViewDestroy(bool viewFinishing = true)
		{
			// The pending close task is cancelled only when the view is finishing for good and the
			// task is still open, so an awaiting caller is released rather than left waiting.
			if ((viewFinishing && CloseCompletionSource != null) && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
				CloseCompletionSource.TrySetCanceled();
			
			base.ViewDestroy(viewFinishing);
		}

		public IMvxAsyncCommand ImportCommand
		{
			get { return new MvxAsyncCommand(() => ImportFile()); }
		}

		private async Task ImportFile()
		{
			_profile.Loading = true;
    		Import.LoadPoints();
			_profile.Loading = false;

    		await NavigationService.Close(this, new ValueReference<bool>(true));
		}

		public IMvxAsyncCommand BackCommand
		{
			get { return new MvxAsyncCommand(() => Back()); }
		}

		private async Task Back()
		{
			await NavigationService.Close(this, new ValueReference<bool>(false));
		}
	}
}
