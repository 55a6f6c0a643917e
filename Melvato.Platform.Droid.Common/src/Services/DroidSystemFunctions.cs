/*
 * Turns the keep-screen-on flag of the current top activity's window on or off, optionally telling
 * the user with a localized alert. The activity is resolved from the MvvmCross container on each
 * access, so a top activity must exist whenever SleepMode runs.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Java.Lang;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Plugin.PictureChooser;
using Melvato.Core.Common.Services;
using Melvato.Core.Lng;
using Melvato.Core.Logging;
using System.Text;

namespace Melvato.Platform.Droid.Common.Services
{
    public class DroidSystemFunctions : ISystemFunctions
    {
        protected Android.App.Activity CurrentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        /// <summary>
        /// Prevents sleep mode if value false, otherwise restores sleep mode
        /// </summary>
        public void SleepMode(bool value, bool message)
        {
            // The meaning is inverted: value false prevents sleep by keeping the screen on.
            if (value == false)
            {
                // Passing KeepScreenOn as both value and mask sets only that flag and leaves the
                // other window flags unchanged. The flag holds only while this window is visible.
                CurrentActivity.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
                if (message)
                {
                    Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().Alert(MelvatoLngMng.Instance.GetString("InfoSleepModeOff"), null, "", "OK");
                }
            }
            else
            {
                // Clearing the flag lets the system apply its normal screen timeout again.
                CurrentActivity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
                if (message)
                {
                    Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().Alert(MelvatoLngMng.Instance.GetString("InfoSleepModeOn"), null, "", "OK");
                }
            }
        }
    }
}
