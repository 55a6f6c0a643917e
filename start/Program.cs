using System;
using System.Linq;
using System.Reflection;

using Android.App;

using MvvmCross;
using MvvmCross.Navigation;

namespace Commander.Start
{
    /// <summary>
    /// Does Android's part of launching the app: creates the activity that the app's manifest
    /// entries name as launcher (the splash screen) and starts it. The splash screen runs Setup
    /// (logging, platform services, plugins, App.Initialize, value converters) and the app's start,
    /// which shows the first view model. Prints every view model shown and ends with the first.
    /// External storage lies where EXTERNAL_STORAGE points (see the Android stand-in).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string first = null;
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().DidNavigate += (sender, e) =>
            {
                string name = e.ViewModel.GetType().FullName;
                first = first ?? name;
                Console.WriteLine("Shown: " + name);
            };

            Type launcher = typeof(TELMELIN.UI.Droid.Setup).Assembly.GetTypes()
                .FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (launcher == null)
            {
                Console.Error.WriteLine("The app has no launcher activity");
                return 1;
            }

            Activity activity = (Activity)Activator.CreateInstance(launcher);
            activity.PerformCreate(null);
            if (launcher.GetCustomAttribute<ActivityAttribute>().NoHistory)
            {
                activity.Finish();
            }

            if (first == null)
            {
                Console.Error.WriteLine("No view model was shown");
                return 2;
            }
            Console.WriteLine("First view model: " + first);
            return 0;
        }
    }
}
