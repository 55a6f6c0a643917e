// Stand-in for MvvmCross' Android view presenter (not served here): shows the view of a view model
// as MvvmCross does on Android. The view is the type among the setup's view assemblies that is an
// MvxActivity<T>, MvxFragment<T> or MvxDialogFragment<T> of the view model's type T:
// - an activity is created with its view model, goes through OnCreate, OnStart and OnResume and
//   is on top (the one below pauses and stops);
// - a fragment ([MvxFragmentPresentation(host, id)]) replaces what the container with that id of
//   its host's activity holds (the host is shown first when the top activity is not its host),
//   onto the back stack when AddToBackStack says so (named, as tagged, by its Java class name);
// - a dialog fragment ([MvxDialogFragmentPresentation]) opens over the top activity.
// Close finishes the activity (the one below resumes), pops or removes the fragment, dismisses the
// dialog. A view model without a view is reported on the console. The work runs on the main
// thread (MainThread) when the host has one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Presenters
{
    public class MvxAndroidViewPresenter : IMvxViewPresenter
    {
        private readonly IReadOnlyList<Assembly> _viewAssemblies;
        private readonly MvxAndroidCurrentTopActivity _top;
        private Dictionary<Type, Type> _views;

        public MvxAndroidViewPresenter(IReadOnlyList<Assembly> viewAssemblies, MvxAndroidCurrentTopActivity top)
        {
            _viewAssemblies = viewAssemblies;
            _top = top;
        }

        /// <summary>The host's main (UI) thread; views are shown and closed there.</summary>
        public SynchronizationContext MainThread { get; set; }

        public Task<bool> Show(IMvxViewModel viewModel)
        {
            return OnMainThread(() => ShowView(viewModel));
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            return OnMainThread(() => CloseView(viewModel));
        }

        /// <summary>
        /// Tears down the activities that finished: the top one pauses, the one below comes to the
        /// front again, then the finished ones stop and are destroyed.
        /// </summary>
        public void CompleteFinishing()
        {
            List<Activity> finished = _top.Activities.Where(a => a.IsFinishing).ToList();
            if (finished.Count == 0)
            {
                return;
            }
            finished.ForEach(Pause);
            Activity top = _top.Activity;
            if (top != null)
            {
                Resume(top);
            }
            foreach (Activity activity in finished)
            {
                Stop(activity);
                activity.PerformDestroy();
                _top.OnActivityDestroyed(activity);
            }
        }

        private Task<bool> OnMainThread(Func<bool> work)
        {
            SynchronizationContext main = MainThread;
            if (main == null || SynchronizationContext.Current == main)
            {
                return Task.FromResult(work());
            }
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            main.Post(_ =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task;
        }

        private bool ShowView(IMvxViewModel viewModel)
        {
            Type viewType = ViewOf(viewModel.GetType());
            if (viewType == null)
            {
                Console.WriteLine("No view on this platform: " + viewModel.GetType().Name);
                return false;
            }
            if (typeof(MvxActivity).IsAssignableFrom(viewType))
            {
                ShowActivity(viewType, viewModel);
                return true;
            }
            MvxFragmentPresentationAttribute attribute = viewType.GetCustomAttribute<MvxFragmentPresentationAttribute>(true);
            if (attribute is MvxDialogFragmentPresentationAttribute dialog)
            {
                MvxDialogFragment fragment = (MvxDialogFragment)Activator.CreateInstance(viewType);
                fragment.ViewModel = viewModel;
                fragment.Cancelable = dialog.Cancelable;
                fragment.Show(((FragmentActivity)_top.Activity).SupportFragmentManager, JavaName(viewType));
                return true;
            }
            ShowFragment(viewType, viewModel, attribute);
            return true;
        }

        private void ShowActivity(Type viewType, IMvxViewModel viewModel)
        {
            Activity previous = _top.Activity;
            if (previous != null)
            {
                Pause(previous);
            }
            MvxActivity activity = (MvxActivity)Activator.CreateInstance(viewType);
            activity.ViewModel = viewModel;
            _top.OnActivityCreated(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null)
            {
                Stop(previous);
            }
        }

        private void ShowFragment(Type viewType, IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute)
        {
            if (!(_top.Activity is MvxActivity host) || host.ViewModel?.GetType() != attribute.ActivityHostViewModelType)
            {
                IMvxViewModel hostViewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(attribute.ActivityHostViewModelType);
                hostViewModel.Prepare();
                hostViewModel.Initialize();
                ShowActivity(ViewOf(attribute.ActivityHostViewModelType), hostViewModel);
                host = (MvxActivity)_top.Activity;
            }
            Fragment fragment = (Fragment)Activator.CreateInstance(viewType);
            ((IMvxView)fragment).ViewModel = viewModel;
            FragmentTransaction transaction = host.SupportFragmentManager.BeginTransaction().Replace(attribute.FragmentContentId, fragment, JavaName(viewType));
            if (attribute.AddToBackStack)
            {
                transaction.AddToBackStack(JavaName(viewType));
            }
            transaction.Commit();
        }

        private bool CloseView(IMvxViewModel viewModel)
        {
            foreach (Activity activity in _top.Activities.Reverse())
            {
                if (activity is MvxActivity view && view.ViewModel == viewModel)
                {
                    activity.Finish();
                    CompleteFinishing();
                    return true;
                }
                if (!(activity is FragmentActivity host))
                {
                    continue;
                }
                FragmentManager manager = host.SupportFragmentManager;
                Fragment fragment = manager.Fragments.LastOrDefault(f => f is IMvxView v && v.ViewModel == viewModel);
                if (fragment is DialogFragment dialog)
                {
                    dialog.Dismiss();
                    return true;
                }
                if (fragment != null)
                {
                    int count = manager.BackStackEntryCount;
                    if (count > 0 && manager.GetBackStackEntryAt(count - 1).Name == fragment.Tag)
                    {
                        manager.PopBackStack();
                    }
                    else
                    {
                        manager.BeginTransaction().Remove(fragment).Commit();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>A fragment's name (its tag, and its back stack entry's): its Java class name.</summary>
        private static string JavaName(Type viewType)
        {
            return viewType.GetCustomAttribute<RegisterAttribute>()?.Name ?? viewType.FullName;
        }

        /// <summary>The view type of the view model type, null when there is none.</summary>
        private Type ViewOf(Type viewModelType)
        {
            if (_views == null)
            {
                _views = new Dictionary<Type, Type>();
                foreach (Type type in _viewAssemblies.Distinct().SelectMany(a => a.GetTypes()).Where(t => t.IsClass && !t.IsAbstract))
                {
                    Type viewModel = ViewModelOf(type);
                    if (viewModel != null && !_views.ContainsKey(viewModel))
                    {
                        _views[viewModel] = type;
                    }
                }
            }
            return _views.TryGetValue(viewModelType, out Type view) ? view : null;
        }

        private static Type ViewModelOf(Type viewType)
        {
            for (Type type = viewType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition == typeof(MvxActivity<>) || definition == typeof(MvxFragment<>) || definition == typeof(MvxDialogFragment<>))
                    {
                        return type.GetGenericArguments()[0];
                    }
                }
            }
            return null;
        }

        private static void Pause(Activity activity)
        {
            if (StateOf(activity) == Lifecycle.State.Resumed)
            {
                activity.PerformPause();
            }
        }

        private static void Stop(Activity activity)
        {
            if (StateOf(activity) == Lifecycle.State.Started)
            {
                activity.PerformStop();
            }
        }

        private static void Resume(Activity activity)
        {
            if (StateOf(activity) == Lifecycle.State.Created)
            {
                activity.PerformStart();
            }
            if (StateOf(activity) == Lifecycle.State.Started)
            {
                activity.PerformResume();
            }
        }

        /// <summary>Where the activity is; one without a lifecycle (a plain activity) counts as created.</summary>
        private static Lifecycle.State StateOf(Activity activity)
        {
            return activity is ILifecycleOwner owner ? owner.Lifecycle.CurrentState : Lifecycle.State.Created;
        }
    }
}
