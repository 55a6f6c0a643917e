// Stand-in for Android.App of Mono.Android (not served here): the application, its activities and
// dialogs. The host program plays Android's part: it creates an activity and moves it through its
// lifecycle (PerformCreate, PerformStart, PerformResume, PerformPause, PerformStop,
// PerformDestroy), which calls the On... methods that the activity overrides and tells the
// application's lifecycle callbacks. The host has no display: the content view of an activity is
// inflated from its layout file and kept.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// The application; Context is the app's context for the whole process.
    /// </summary>
    public class Application : ContextWrapper
    {
        private static readonly Lazy<Application> _application = new Lazy<Application>(() => new Application(new HostContext()));
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        protected Application(Context baseContext) : base(baseContext)
        {
        }

        public static Context Context
        {
            get { return _application.Value; }
        }

        internal static Application Instance
        {
            get { return _application.Value; }
        }

        /// <summary>Told of the lifecycle steps of every activity of the app.</summary>
        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
            {
                _callbacks.Add(callback);
            }
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
            {
                _callbacks.Remove(callback);
            }
        }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> step)
        {
            IActivityLifecycleCallbacks[] callbacks;
            lock (_callbacks)
            {
                callbacks = _callbacks.ToArray();
            }
            foreach (IActivityLifecycleCallbacks callback in callbacks)
            {
                step(callback);
            }
        }
    }

    /// <summary>
    /// A screen of the app. It lives in the application's context.
    /// </summary>
    public class Activity : ContextWrapper
    {
        internal const int StateDestroyed = -1;
        internal const int StateInitialized = 0;
        internal const int StateCreated = 1;
        internal const int StateStarted = 2;
        internal const int StateResumed = 3;

        private LayoutInflater _inflater;
        private FrameLayout _content;

        public Activity() : base(Application.Context)
        {
        }

        public Window Window { get; } = new Window();

        /// <summary>The layout resource shown, 0 before SetContentView.</summary>
        public int ContentViewLayout { get; private set; }

        public bool IsFinishing { get; private set; }

        /// <summary>Where the activity is in its lifecycle (one of the State constants).</summary>
        internal int State { get; private set; } = StateInitialized;

        public Context ApplicationContext
        {
            get { return Application.Context; }
        }

        public Application Application
        {
            get { return Application.Instance; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return _inflater = _inflater ?? new LayoutInflater(this); }
        }

        public virtual MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        /// <summary>The view of the content that has the focus, null when none has.</summary>
        public View CurrentFocus
        {
            get { return _content == null ? null : Focused(_content); }
        }

        private static View Focused(View view)
        {
            if (view.IsFocused)
            {
                return view;
            }
            ViewGroup group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                View focused = Focused(group.GetChildAt(i));
                if (focused != null)
                {
                    return focused;
                }
            }
            return null;
        }

        /// <summary>
        /// Android calls this when it creates the activity.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected virtual void OnStart()
        {
            Application.Dispatch(c => c.OnActivityStarted(this));
        }

        protected virtual void OnResume()
        {
            Application.Dispatch(c => c.OnActivityResumed(this));
        }

        protected virtual void OnPause()
        {
            Application.Dispatch(c => c.OnActivityPaused(this));
        }

        protected virtual void OnStop()
        {
            Application.Dispatch(c => c.OnActivityStopped(this));
        }

        protected virtual void OnDestroy()
        {
            Application.Dispatch(c => c.OnActivityDestroyed(this));
        }

        /// <summary>
        /// What the system does to start the activity: OnCreate with no saved state.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            MoveToState(StateCreated);
        }

        /// <summary>The activity becomes visible: OnStart.</summary>
        public void PerformStart()
        {
            OnStart();
            MoveToState(StateStarted);
        }

        /// <summary>The activity comes to the front: OnResume.</summary>
        public void PerformResume()
        {
            OnResume();
            MoveToState(StateResumed);
        }

        /// <summary>Another activity comes to the front: OnPause.</summary>
        public void PerformPause()
        {
            MoveToState(StateStarted);
            OnPause();
        }

        /// <summary>The activity is no longer visible: OnStop.</summary>
        public void PerformStop()
        {
            MoveToState(StateCreated);
            OnStop();
        }

        /// <summary>The activity goes away: OnDestroy.</summary>
        public void PerformDestroy()
        {
            MoveToState(StateDestroyed);
            OnDestroy();
        }

        /// <summary>Takes the lifecycle state; the activity's parts (fragments, ...) follow it.</summary>
        internal virtual void MoveToState(int state)
        {
            State = state;
        }

        /// <summary>Shows the layout: its views are inflated into the activity's content view.</summary>
        public void SetContentView(int layoutResID)
        {
            if (_content == null)
            {
                _content = new FrameLayout(this) { Id = Android.Resource.Id.Content, AttachedWindow = Window };
                Window.DecorView = _content;
            }
            _content.RemoveAllViews();
            ContentViewLayout = layoutResID;
            LayoutInflater.Inflate(layoutResID, _content, true);
        }

        /// <summary>The view of that id in the content, null when there is none.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            return _content?.FindViewById<T>(id);
        }

        /// <summary>Builds the options menu; true to show it.</summary>
        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        /// <summary>An item of the options menu was chosen; true when handled here.</summary>
        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>The choice of a menu item: the activity's OnOptionsItemSelected has it.</summary>
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            return OnOptionsItemSelected(item);
        }

        /// <summary>The back key: the activity finishes.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            IsFinishing = true;
        }

        /// <summary>Finishes this activity and the ones below it in its task (the host keeps no task).</summary>
        public void FinishAffinity()
        {
            Finish();
        }

        /// <summary>
        /// Receives the answer to ActivityCompat.RequestPermissions.
        /// </summary>
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    /// <summary>A window over an activity; the host shows nothing, the dialog keeps its content and title.</summary>
    public class Dialog : Java.Lang.Object
    {
        private static readonly List<Dialog> _showing = new List<Dialog>();
        private View _content;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Window Window { get; } = new Window();

        public string Title { get; private set; }

        public bool IsShowing { get; private set; }

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetContentView(View view)
        {
            if (_content != null)
            {
                _content.AttachedWindow = null;
            }
            _content = view;
            view.AttachedWindow = Window;
            Window.DecorView = view;
        }

        /// <summary>The dialogs on the screen, the one shown last on top (what the host shows).</summary>
        public static IReadOnlyList<Dialog> Showing
        {
            get { lock (_showing) { return _showing.ToList(); } }
        }

        public virtual void Show()
        {
            IsShowing = true;
            lock (_showing)
            {
                _showing.Remove(this);
                _showing.Add(this);
            }
        }

        public virtual void Dismiss()
        {
            IsShowing = false;
            lock (_showing)
            {
                _showing.Remove(this);
            }
        }
    }

    /// <summary>
    /// Manifest entry of an activity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Icon { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }
}
