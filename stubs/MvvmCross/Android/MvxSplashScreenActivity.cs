// Stand-in for MvvmCross' Android platform (not served here): the launch screen that runs the setup
// and then the app's start.
using Android.OS;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>
    /// Shows its layout, runs the setup once and then starts the app (IMvxAppStart), which shows
    /// the first view model.
    /// </summary>
    public class MvxSplashScreenActivity : global::Android.App.Activity
    {
        private readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId = 0)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            MvxAndroidSetupSingleton setup = MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext);
            setup.Setup.CurrentTopActivity.OnActivityCreated(this);
            base.OnCreate(bundle);
            if (_resourceId != 0)
            {
                SetContentView(_resourceId);
            }
            setup.EnsureInitialized();
            InitializationComplete();
        }

        protected virtual void InitializationComplete()
        {
            RunAppStart();
        }

        protected virtual void RunAppStart()
        {
            Mvx.IoCProvider.Resolve<IMvxAppStart>().Start();
        }
    }
}
