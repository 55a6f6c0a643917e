// Stand-in for Android.App of Mono.Android (not served here): the application and its activities.
// The host program plays Android's part: it creates the launcher activity and calls OnCreate.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// The application; Context is the app's context for the whole process.
    /// </summary>
    public class Application : ContextWrapper
    {
        private static readonly Lazy<Context> _context = new Lazy<Context>(() => new Application(new HostContext()));

        protected Application(Context baseContext) : base(baseContext)
        {
        }

        public static Context Context
        {
            get { return _context.Value; }
        }
    }

    /// <summary>
    /// A screen of the app. It lives in the application's context; the host has no display, so the
    /// content view and the window flags are only kept.
    /// </summary>
    public class Activity : ContextWrapper
    {
        public Activity() : base(Application.Context)
        {
        }

        public Window Window { get; } = new Window();

        /// <summary>The layout resource shown, 0 before SetContentView.</summary>
        public int ContentViewLayout { get; private set; }

        public bool IsFinishing { get; private set; }

        public Context ApplicationContext
        {
            get { return Application.Context; }
        }

        /// <summary>
        /// Android calls this when it creates the activity.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// What the system does to start the activity: OnCreate with no saved state.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        public void SetContentView(int layoutResID)
        {
            ContentViewLayout = layoutResID;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
        }

        /// <summary>
        /// Receives the answer to ActivityCompat.RequestPermissions.
        /// </summary>
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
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
    }
}
