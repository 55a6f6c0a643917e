// Stand-in for MvvmCross (not served here): only the members the core calls.
using System;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross.IoC;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    /// <summary>
    /// Shows and closes the view of a view model on the platform; the view's lifecycle runs the
    /// view model's ViewCreated, ViewAppeared, ViewDisappeared and ViewDestroy.
    /// </summary>
    public interface IMvxViewPresenter
    {
        /// <summary>False when the platform has no view for the view model.</summary>
        Task<bool> Show(IMvxViewModel viewModel);

        Task<bool> Close(IMvxViewModel viewModel);
    }
}

namespace MvvmCross.Navigation.EventArguments
{
    public interface IMvxNavigateEventArgs
    {
        IMvxViewModel ViewModel { get; }
    }

    public class MvxNavigateEventArgs : EventArgs, IMvxNavigateEventArgs
    {
        public MvxNavigateEventArgs(IMvxViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IMvxViewModel ViewModel { get; }
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        /// <summary>Raised after a view model has gone through its lifecycle and is shown.</summary>
        event EventHandler<IMvxNavigateEventArgs> DidNavigate;

        Task<bool> Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel;

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>;

        /// <summary>Completes with the result the view model closes with, or default when it closes without one.</summary>
        Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>;

        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param = default, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);

        /// <summary>Closes the view model and hands result to the navigation awaiting it.</summary>
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Builds the view model through IoC and runs Prepare(), Prepare(param) and Initialize(); the
    /// registered view presenter (IMvxViewPresenter) shows and closes its view. Without a presenter
    /// (no platform) the service runs the view's part of the lifecycle itself (ViewCreated(),
    /// ViewAppeared(); on close ViewDisappeared(), ViewDestroy()).
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxIoCProvider _iocProvider;

        public MvxNavigationService(IMvxIoCProvider iocProvider)
        {
            _iocProvider = iocProvider;
        }

        public event EventHandler<IMvxNavigateEventArgs> DidNavigate;

        public async Task<bool> Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            // An existing instance runs its lifecycle again, as MvvmCross reloads it.
            viewModel.Prepare();
            return await Show(viewModel);
        }

        public async Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            IMvxViewModel viewModel = Load<TViewModel>();
            viewModel.Prepare();
            return await Show(viewModel);
        }

        public async Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            IMvxViewModel<TParameter> viewModel = Load<TViewModel>();
            viewModel.Prepare();
            viewModel.Prepare(param);
            return await Show(viewModel);
        }

        public async Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>
        {
            IMvxViewModelResult<TResult> viewModel = Load<TViewModel>();
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = tcs;
            viewModel.Prepare();
            if (!await Show(viewModel))
            {
                tcs.TrySetCanceled();
            }
            return await Result<TResult>(tcs, cancellationToken);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param = default, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            IMvxViewModel<TParameter, TResult> viewModel = Load<TViewModel>();
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = tcs;
            viewModel.Prepare();
            viewModel.Prepare(param);
            if (!await Show(viewModel))
            {
                tcs.TrySetCanceled();
            }
            return await Result<TResult>(tcs, cancellationToken);
        }

        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            if (_iocProvider.TryResolve(out IMvxViewPresenter presenter))
            {
                return presenter.Close(viewModel);
            }
            viewModel.ViewDisappeared();
            viewModel.ViewDestroy(true);
            return Task.FromResult(true);
        }

        public async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            // Taken away first, so that ViewDestroy does not cancel the navigation awaiting the result.
            TaskCompletionSource<object> tcs = viewModel.CloseCompletionSource;
            viewModel.CloseCompletionSource = null;
            bool closed = await Close((IMvxViewModel)viewModel, cancellationToken);
            tcs?.TrySetResult(result);
            return closed;
        }

        private TViewModel Load<TViewModel>()
        {
            return (TViewModel)_iocProvider.IoCConstruct(typeof(TViewModel));
        }

        /// <summary>
        /// Initialize starts before the view is created and shown; the navigation completes (and
        /// DidNavigate is raised) once Initialize has finished. False when no view shows it.
        /// </summary>
        private async Task<bool> Show(IMvxViewModel viewModel)
        {
            Task initialize = viewModel.Initialize();
            bool shown = true;
            if (_iocProvider.TryResolve(out IMvxViewPresenter presenter))
            {
                shown = await presenter.Show(viewModel);
            }
            else
            {
                viewModel.ViewCreated();
                viewModel.ViewAppeared();
            }
            await initialize;
            if (shown)
            {
                DidNavigate?.Invoke(this, new MvxNavigateEventArgs(viewModel));
            }
            return shown;
        }

        /// <summary>A view model closed without a result, or a cancelled navigation, gives default.</summary>
        private static async Task<TResult> Result<TResult>(TaskCompletionSource<object> tcs, CancellationToken cancellationToken)
        {
            using (cancellationToken.Register(() => tcs.TrySetCanceled()))
            {
                try
                {
                    return (TResult)await tcs.Task;
                }
                catch (OperationCanceledException)
                {
                    return default;
                }
            }
        }
    }
}
