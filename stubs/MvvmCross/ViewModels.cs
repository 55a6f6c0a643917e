// Stand-in for MvvmCross (not served here): only the members the core calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    #region MvxNotifyPropertyChanged

    /// <summary>
    /// INotifyPropertyChanged base; raises on the calling thread (no UI dispatcher here).
    /// </summary>
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected MvxNotifyPropertyChanged()
        {
        }

        /// <summary>Raises PropertyChanged for the property the expression names, e.g. () => Name.</summary>
        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            Expression body = property.Body;
            while (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            if (!(body is MemberExpression member))
            {
                throw new ArgumentException("The expression must name a property, e.g. () => Name", nameof(property));
            }
            return RaisePropertyChanged(member.Member.Name);
        }

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty));
            return Task.CompletedTask;
        }

        /// <summary>An empty property name tells listeners that every property changed.</summary>
        public virtual Task RaiseAllPropertiesChanged()
        {
            return RaisePropertyChanged(string.Empty);
        }
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
    }

    #endregion
    #region View models

    /// <summary>
    /// Presentation bundle of a navigation; callers pass null and no view reads it here.
    /// </summary>
    public interface IMvxBundle
    {
    }

    /// <summary>
    /// Lifecycle the navigation service runs: Prepare(), [Prepare(param)], Initialize(), ViewCreated(),
    /// ViewAppeared(); on close ViewDisappeared(), ViewDestroy().
    /// </summary>
    public interface IMvxViewModel
    {
        void Prepare();
        Task Initialize();
        void ViewCreated();
        void ViewAppeared();
        void ViewDisappeared();
        void ViewDestroy(bool viewFinishing = true);
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    /// <summary>
    /// A view model that returns a result: the navigation service awaits CloseCompletionSource.
    /// </summary>
    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<in TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    /// <summary>
    /// Base view model: the lifecycle virtuals are hooks that derived view models override.
    /// </summary>
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected MvxViewModel()
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }
    }

    #endregion
    #region Application, start

    public interface IMvxApplication
    {
        void Initialize();
        Task Startup();
        void Reset();
    }

    /// <summary>
    /// The app: Initialize registers its services and its IMvxAppStart; Startup and Reset are hooks.
    /// </summary>
    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        public virtual Task Startup()
        {
            return Task.CompletedTask;
        }

        public virtual void Reset()
        {
        }

        /// <summary>The creatable types of the derived application's assembly.</summary>
        protected System.Collections.Generic.IEnumerable<Type> CreatableTypes()
        {
            return GetType().Assembly.CreatableTypes();
        }

        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
        {
            Mvx.IoCProvider.ConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
        }
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    /// <summary>
    /// Start runs the application's Startup and then NavigateToFirstViewModel, once.
    /// </summary>
    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _startHasCommenced;

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        public void Start(object hint = null)
        {
            if (Interlocked.CompareExchange(ref _startHasCommenced, 1, 0) == 1)
            {
                return;
            }
            StartAsync(hint).GetAwaiter().GetResult();
        }

        private async Task StartAsync(object hint)
        {
            await Application.Startup();
            await NavigateToFirstViewModel(hint);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }

    #endregion
}
