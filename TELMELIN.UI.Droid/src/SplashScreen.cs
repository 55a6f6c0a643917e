/*
 * Launcher activity that MvvmCross shows with the activity_splashscreen layout while setup runs.
 * NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Platforms.Android.Views;

namespace TELMELIN.UI.Droid
{
    [Activity(
        Label = "TELMELIN-Commander",
        MainLauncher = true,
        NoHistory = true,
        Icon = "@drawable/icon")]
    public class SplashScreen : MvxSplashScreenActivity
        {
        public SplashScreen()
            : base(Resource.Layout.activity_splashscreen)
        {
        }
    }
}
