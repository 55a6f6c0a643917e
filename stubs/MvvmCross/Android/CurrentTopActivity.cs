// Stand-in for MvvmCross' Android platform (not served here): the activity on top of the app.
using Android.App;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        /// <summary>The activity on top, null while none is shown.</summary>
        Activity Activity { get; }
    }

    /// <summary>
    /// Follows the app's activities: the one created last is on top until it finishes.
    /// </summary>
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        private Activity _activity;

        public Activity Activity
        {
            get { return _activity != null && !_activity.IsFinishing ? _activity : null; }
        }

        public void OnActivityCreated(Activity activity)
        {
            _activity = activity;
        }
    }
}
