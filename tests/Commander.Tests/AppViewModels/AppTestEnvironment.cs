using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Melvato.Core.Common.Services;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using Xunit;

namespace Commander.Tests.AppViewModels
{
	/// <summary>
	/// Platform environment of the app tests: every directory lies in a temp folder, the platform
	/// is the one the test asks for, the program is "Commander".
	/// </summary>
	public class AppTestEnvironment : Base.TestEnvironment
	{

		private static ProgramSession _session;
		private static bool _qcommanderactive;
		private static ProgramPlatform _platform;

		/// <summary>
		/// Registers the environment (and the platform's file functions and user interaction) for a
		/// new temp folder and returns that folder.
		/// </summary>
		public static string Register(ProgramPlatform platform)
		{
			_session = CommonObject.Instance.ProgramSession;
			_qcommanderactive = ConfigSession.Instance.QCommanderActive;
			_platform = CommonObject.Instance.ProgramPlatform;
			string root = Path.Combine(Path.GetTempPath(), "AppViewModels_" + Guid.NewGuid().ToString("N"));
			var env = Create<IUIEnvironment, AppTestEnvironment>();
			((AppTestEnvironment)(object)env).Root = root;
			((AppTestEnvironment)(object)env).Platform = platform;
			Mvx.IoCProvider.RegisterSingleton<IUIEnvironment>(env);
			Mvx.IoCProvider.RegisterSingleton<ICommonUIEnvironment>(env);
			Mvx.IoCProvider.RegisterSingleton<IFileFunctions>(Create<IFileFunctions, AppTestEnvironment>());
			// answers every question with OK
			Mvx.IoCProvider.RegisterSingleton<IUserInteraction>(new Stations.StationsTestEnvironment.TestUserInteraction());
			return root;
		}

		/// <summary>A fresh configuration on the registered environment, as the app builds it.</summary>
		public static ConfigObject FreshConfig()
		{
			ConfigObject.Instance = null;
			ConfigObject.Instance.Init();
			return ConfigObject.Instance;
		}

		/// <summary>
		/// Puts back the session, the Q-Commander flag and the platform (shared by every
		/// configuration) and deletes the temp folder.
		/// </summary>
		public static void Release(string root)
		{
			CommonObject.Instance.ProgramSession = _session;
			ConfigSession.Instance.QCommanderActive = _qcommanderactive;
			CommonObject.Instance.ProgramPlatform = _platform;
			if (root != null && Directory.Exists(root))
				Directory.Delete(root, true);
		}
	}

	/// <summary>
	/// Navigation that only writes down where it was sent (view model type and parameter) and
	/// builds nothing, so the choice of the first screen can be read off.
	/// </summary>
	public class RecordingNavigation : IMvxNavigationService
	{
		public readonly List<(Type ViewModel, object Parameter)> Requests = new List<(Type, object)>();

		public event EventHandler<IMvxNavigateEventArgs> DidNavigate;

		private Task<bool> Record(Type viewmodel, object parameter)
		{
			Requests.Add((viewmodel, parameter));
			return Task.FromResult(true);
		}

		public Task<bool> Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
			=> Record(viewModel.GetType(), null);

		public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel
			=> Record(typeof(TViewModel), null);

		public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter>
			=> Record(typeof(TViewModel), param);

		public async Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModelResult<TResult>
		{
			await Record(typeof(TViewModel), null);
			return default;
		}

		public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param = default, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter, TResult>
		{
			await Record(typeof(TViewModel), param);
			return default;
		}

		public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default) => Task.FromResult(true);

		public Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default) => Task.FromResult(true);
	}
}
