// Stand-in for MvvmCross' Android platform (not served here): the activity on top of the app.
using System.Collections.Generic;
using System.Linq;
using Android.App;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        /// <summary>The activity on top, null while none is shown.</summary>
        Activity Activity { get; }
    }

    /// <summary>
    /// Follows the app's activities (its task, bottom first): the one created last that is not
    /// finishing is on top.
    /// </summary>
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        private readonly List<Activity> _activities = new List<Activity>();

        public Activity Activity
        {
            get { lock (_activities) { return _activities.LastOrDefault(a => !a.IsFinishing); } }
        }

        /// <summary>The activities not yet destroyed, bottom first.</summary>
        public IReadOnlyList<Activity> Activities
        {
            get { lock (_activities) { return _activities.ToList(); } }
        }

        public void OnActivityCreated(Activity activity)
        {
            lock (_activities)
            {
                _activities.Remove(activity);
                _activities.Add(activity);
            }
        }

        public void OnActivityDestroyed(Activity activity)
        {
            lock (_activities)
            {
                _activities.Remove(activity);
            }
        }
    }
}
