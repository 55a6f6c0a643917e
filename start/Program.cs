using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;

using Android.App;

using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace Commander.Start
{
    /// <summary>
    /// Does Android's part of launching the app and of its screen: creates the activity that the
    /// app's manifest entries name as launcher (the splash screen) and starts it. The splash screen
    /// runs Setup (logging, platform services, plugins, App.Initialize, the view presenter, value
    /// converters) and the app's start, whose first view model the presenter shows. Then the top
    /// screen is printed after each step and the user's actions are read from standard input, one
    /// a line (see Screen.Help), until the input ends or the app's last activity finishes. What the
    /// code posts to the UI thread runs between the steps; changes made meanwhile (a job on another
    /// thread) are printed as they show. External storage lies where EXTERNAL_STORAGE points (see
    /// the Android stand-in).
    /// </summary>
    public static class Program
    {
        private static readonly TimeSpan Tick = TimeSpan.FromMilliseconds(100);

        public static int Main(string[] args)
        {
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

            MvxAndroidSetup setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(activity.ApplicationContext).Setup;
            IMvxViewModel first = setup.CurrentTopActivity.Activities.OfType<MvxActivity>().FirstOrDefault()?.ViewModel;
            if (first == null)
            {
                Console.Error.WriteLine("No view model was shown");
                return 2;
            }
            Console.WriteLine("First view model: " + first.GetType().FullName);
            UiThread ui = new UiThread();
            SynchronizationContext.SetSynchronizationContext(ui);
            setup.Presenter.MainThread = ui;
            Screen screen = new Screen(setup.CurrentTopActivity, typeof(TELMELIN.UI.Droid.Resource));

            // The user's lines: the next one is read once the step before it is done.
            BlockingCollection<string> lines = new BlockingCollection<string>();
            SemaphoreSlim stepDone = new SemaphoreSlim(0);
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                    stepDone.Wait();
                }
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Settle(ui, setup);
            screen.Print();
            while (setup.CurrentTopActivity.Activity != null)
            {
                if (!lines.TryTake(out string line, Tick))
                {
                    if (lines.IsCompleted)
                    {
                        break;
                    }
                    Settle(ui, setup);
                    screen.PrintChanges();
                    continue;
                }
                Console.WriteLine("> " + line);
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0 && words[0] == "wait")
                {
                    // what changed while waiting is printed already
                    Wait(ui, setup, screen, words.Length > 1 && double.TryParse(words[1], out double seconds) ? seconds : 1);
                }
                else
                {
                    if (!Guarded(() => screen.Act(line)))
                    {
                        Console.WriteLine("Unknown command; help lists them");
                    }
                    Settle(ui, setup);
                    screen.Print();
                }
                stepDone.Release();
            }
            if (setup.CurrentTopActivity.Activity == null)
            {
                Console.WriteLine("The app's last activity finished");
            }
            return 0;
        }

        /// <summary>Runs what waits for the UI thread and the finishing of activities.</summary>
        private static void Settle(UiThread ui, MvxAndroidSetup setup)
        {
            do
            {
                setup.Presenter.CompleteFinishing();
            }
            while (ui.Run(TimeSpan.Zero));
        }

        private static void Wait(UiThread ui, MvxAndroidSetup setup, Screen screen, double seconds)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end && setup.CurrentTopActivity.Activity != null)
            {
                ui.Run(Tick);
                Settle(ui, setup);
                screen.PrintChanges();
            }
        }

        /// <summary>Runs an action of the app; what it throws is printed, and the app goes on.</summary>
        internal static bool Guarded(Func<bool> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
                return true;
            }
        }

        internal static void Guarded(Action action)
        {
            Guarded(() => { action(); return true; });
        }
    }
}
