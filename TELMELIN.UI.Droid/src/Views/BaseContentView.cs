/*
 * Base activity for the MvvmCross screens. It loads the layout, finds the drawer and navigation
 * fragment, and routes back presses through the drawer, an optional listener or the fragment back
 * stack. It also registers for application-wide activity lifecycle callbacks and counts resumed
 * activities. When that count falls to zero it starts a background wait of DisconnectWaitTime
 * minutes, which returning to the foreground cancels. If the wait runs out, StopTimers is called,
 * and an open connection is dropped through DisconnectBackground unless a job is running, in which
 * case the wait starts over. Permission results with request codes 1–7 go to ConfirmPermission.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Melvato.Platform.Droid.Common.Helpers.Navigation;
using TELMELIN.UI.Droid.Fragments;
using TELMELIN.UI.Droid.Helpers.Colors;
using Application = Android.App.Application;
using Melvato.Core.Common.Helpers.Permission;
using AndroidX.Core.Content;
using Commander.Core.Base.Model.Config;
using Android.Content.PM;
using Commander.Core.Connection;
using Melvato.Core.Common.Services;
using Commander.Core.Lng;
using AndroidX.Core.App;
using Commander.Core.Stations.Helper.Station;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;

namespace TELMELIN.UI.Droid.Views
{
    /// <summary>
    /// The lifecycle callbacks fire for every activity of the app, not just this one, so the
    /// counters track the whole app.
    /// </summary>
    public abstract class BaseContentView<TViewModel> : MvxActivity<TViewModel>, INavigationActivity, Application.IActivityLifecycleCallbacks
            where TViewModel : class, IMvxViewModel
    {
        #region Interface INavigationActivity
        /// <summary>
        /// Gets the first chance at a back press after the drawer. A false return means it was not
        /// handled and normal back navigation follows.
        /// </summary>
        protected IOnBackPressedListener _onbackpressedlistener = null;
        #endregion Interface INavigationActivity

        #region Ressource
        /// <summary>
        /// Layout resource passed to SetContentView in OnCreate.
        /// </summary>
        protected abstract int FragmentId { get; }
        protected abstract int NavigationId { get; }
        #endregion Ressource

        #region Controls
        public DrawerLayout DrawerLayout { get; set; } = null;
        #endregion Controls

        #region Variables
        /// <summary>
        /// Cached in OnCreate; SelectNavigationItem looks it up again if it was null then.
        /// </summary>
        private NavigationFragment _navigationfragment = null;

        /// <summary>
        /// Counts only transitions seen after registration in OnCreate; a count above zero means
        /// some activity is resumed.
        /// </summary>
        private int _resumedcount = 0;
        private int _startedcount = 0;
        private bool _visible;
        /// <summary>
        /// Kept so the wait task is started or cancelled only when the state really changes, not on
        /// every callback.
        /// </summary>
        private bool _inforeground;
        #endregion Variables

        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
            // Registered here so every later activity transition is counted, including this
            // activity's own resume. The callbacks are unregistered again in OnDestroy.
            Application.RegisterActivityLifecycleCallbacks(this);

            this.SetContentView(this.FragmentId);

            // Null when the layout has no drawer; every later use checks for that.
            this.DrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerlayout);
            _navigationfragment = (NavigationFragment)SupportFragmentManager.FindFragmentById(Resource.Id.NavigationFragment);

            ColorsObject.Instance.Update(this);

            IntentFilter filter = new IntentFilter();
            filter.AddAction("android.bluetooth.device.action.ACL_CONNECTED");
            filter.AddAction("android.bluetooth.device.action.ACL_DISCONNECT_REQUESTED");
            filter.AddAction("android.bluetooth.device.action.ACL_DISCONNECTED");
        }

	    protected override void OnDestroy()
	    {
            #region Base :: OnDestroy()
            // Unregistering stops a destroyed activity from still receiving counts and starting or
            // cancelling wait tasks.
            base.OnDestroy();
            Application.UnregisterActivityLifecycleCallbacks(this);
            #endregion Base :: OnDestroy()

            #region Controls
            if (this.DrawerLayout != null)
            {
                // Closing the drawer before Dispose releases the native view; setting the property
                // to null makes OnBackPress skip the drawer branch afterwards.
                if ((this.DrawerLayout != null) && (this.DrawerLayout.IsDrawerOpen(GravityCompat.Start)))
                {
                    this.DrawerLayout.CloseDrawers();
                }

                this.DrawerLayout.Dispose();
                this.DrawerLayout = null;
            }
            #endregion Controls
        }

        #region Actions
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's home/up button gets the same handling as the back key.
                case Android.Resource.Id.Home:
                    this.OnBackPress();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Order matters: an open drawer is closed first, then the listener is asked, then the back
        /// stack is popped. With no listener and at most one back-stack entry nothing happens, so
        /// the activity is not closed this way.
        /// </summary>
        public void OnBackPress()
        {
            if ((this.DrawerLayout != null) && (this.DrawerLayout.IsDrawerOpen(GravityCompat.Start)))
            {
                this.DrawerLayout.CloseDrawers();
            }
            else if (this._onbackpressedlistener != null)
            {
                // on Back => if not handled => Go Back
                if (!this._onbackpressedlistener.OnBackPressed())
                {
                    // From API 33, OnBackPressed is deprecated, so the dispatcher is used there;
                    // older versions call it directly.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                    {
                        this.OnBackPressedDispatcher.OnBackPressed();
                    }
                    else
                    {
                        this.OnBackPressed();
                    }
                }
            }
            else if (this.SupportFragmentManager.BackStackEntryCount > 1)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                {
                    this.OnBackPressedDispatcher.OnBackPressed();
                }
                else
                {
                    this.OnBackPressed();
                }
            }
        }

        public void SelectNavigationItem(int id)
        {
            if (this._navigationfragment == null)
            {
                // Retries the lookup in case the fragment was not yet attached during OnCreate.
                this._navigationfragment = (NavigationFragment)this.SupportFragmentManager.FindFragmentById(Resource.Id.NavigationFragment);
            }

            if (this._navigationfragment != null)
            {
                this._navigationfragment.SelectNavigationItem(id);
            }
        }

        public void HideSoftKeyboard()
        {
            // Without a focused view there is no window token to hide the keyboard from.
            if (this.CurrentFocus == null)
            {
                return;
            }

            //hide keyboard
            InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Activity.InputMethodService);
            // Hides with no extra flags. Focus is cleared afterwards so the field
            // does not reopen the keyboard.
            inputMethodManager.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            this.CurrentFocus.ClearFocus();
        }
        #endregion Actions

        #region Activity Lifecycle
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) { }

        public void OnActivityDestroyed(Activity activity) { }


        /// <summary>
        /// When switching between two activities, the old one pauses (1→0) before the new one
        /// resumes (0→1). This briefly starts the wait task, which the resume then cancels.
        /// </summary>
        public void OnActivityResumed(Activity activity)
        {
            _resumedcount++;
            SetIsInForeground(_resumedcount > 0);
        }

        public void OnActivityPaused(Activity activity)
        {
            _resumedcount--;
            SetIsInForeground(_resumedcount > 0);
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }

        public void OnActivityStarted(Activity activity)
        {
            _startedcount++;
            SetIsVisible(_startedcount > 0);
        }

        public void OnActivityStopped(Activity activity)
        {
            _startedcount--;
            SetIsVisible(_startedcount > 0);
        }

        private void SetIsVisible(bool value)
        {
            // Only records the state; unlike SetIsInForeground it triggers nothing.
            if (_visible == value)
            {
                return;
            }

            _visible = value;
        }

        /// <summary>
        /// Acts only on a real change: entering the foreground cancels the pending wait, leaving it
        /// starts one.
        /// </summary>
        private void SetIsInForeground(bool value)
        {
            if (_inforeground == value)
            {
                return;
            }

            _inforeground = value;

            if (_inforeground == true)
            {
                this.CancelWaitTask();
            }
            else
            {
                this.StartWaitTask();
            }
        }
        #endregion Activity Lifecycle

        #region Wait Task
        /// <summary>
        /// Replaced for each new wait, because a cancelled source cannot be reset; CancelWaitTask
        /// always cancels the current one.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();
        private Task waittask = null;

        private void StartWaitTask()
        {
            // A wait that is still pending is kept rather than restarted, so the timeout counts
            // from when that wait began.
            if ((this.waittask == null) || ((this.waittask.IsCompleted == true) &&
                                            (this.waittask.Status != TaskStatus.Running) &&
                                            (this.waittask.Status != TaskStatus.WaitingForActivation) &&
                                            (this.waittask.Status != TaskStatus.WaitingToRun)))
            {
                this.cts = new CancellationTokenSource();
                this.waittask = Task.Run(() => this.WaitTask());
            }
        }

        private void CancelWaitTask()
        {
            this.cts.Cancel();
        }

        private async Task WaitTask()
        {
            // The source is created by StartWaitTask before the task runs, so a CancelWaitTask
            // arriving at any time reaches it.
            CancellationTokenSource source = this.cts;

            // WhenAny completes normally even when the delay is cancelled, so cancellation does
            // not raise an exception here. A wait time of 5, for example, waits five minutes.
            await Task.WhenAny(
                Task.Delay(TimeSpan.FromMinutes(ConfigObject.Instance.DisconnectWaitTime), source.Token)
                );

            // Reached without cancellation only when the full wait time passed while the app
            // stayed in the background.
            if (source.IsCancellationRequested == false)
            {
                // Task.Run means this hook and DisconnectBackground run on a thread-pool thread,
                // not the UI thread.
                this.StopTimers();

                if (ConnectionObject.Instance.IsConnected == true)
                {
                    // With a job running, the wait repeats period after period until the job ends
                    // or the app returns to the foreground.
                    if (ConnectionObject.Instance.IsJobRunning == true)
                    {
                        // The task is still running at this point, so the next wait is started
                        // directly instead of through StartWaitTask.
                        this.cts = new CancellationTokenSource();
                        this.waittask = Task.Run(() => this.WaitTask());
                        return;
                    }
                    else
                    {
                        this.DisconnectBackground();
                    }
                }
            }
            // Cancelling the finished source leaves a later CancelWaitTask with nothing left to
            // stop.
            source.Cancel();
        }

        /// <summary>
        /// Empty in the base class; subclasses override it to stop their timers when the wait
        /// expires.
        /// </summary>
        public virtual void StopTimers()
        {

        }

        /// <summary>
        /// Empty in the base class; called only when connected with no job running after the wait
        /// expired.
        /// </summary>
        public virtual void DisconnectBackground()
        {

        }
        #endregion Wait Task

        #region Permissions
        /// <summary>
        /// Codes in this range are consumed here and not passed to the base class, even those
        /// ConfirmPermission does not act on.
        /// </summary>
        private const int FirstPermissionRequestCode = 1;
        private const int LastPermissionRequestCode = 7;
        private const int ExternalStorageRequestCode = 1;

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if ((requestCode >= FirstPermissionRequestCode) && (requestCode <= LastPermissionRequestCode))
            {
                // Only the first result is checked. An empty array, as when the request is
                // cancelled, counts as denied.
                if ((grantResults.Length > 0) && (grantResults[0] == Permission.Granted))
                {
                    this.ConfirmPermission(requestCode, true);

                }
                else
                {
                    this.ConfirmPermission(requestCode, false);
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        public void ConfirmPermission(int requestCode, bool result)
        {
            if (requestCode == ExternalStorageRequestCode)
            {
                if (result == true)
                {
                    // After storage access is granted, the flag is set and the configuration is
                    // initialised again.
                    PermissionsObject.Instance.ExternalStorage = true;
                    ConfigObject.Instance.Init();
                }
                else
                {
                    // Without the permission, the user can only confirm, and the callback then
                    // finishes every activity in the task whatever the answer.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(string.Format(LanguageMng.Instance.GetString("MsgPermissionMissingClose"), LanguageMng.Instance.GetString("PermissionExternalStorage")),
                        (bool res) =>
                                {
                                    this.FinishAffinity();
                                }, "", LanguageMng.Instance.GetString("ButtonFinish"), null);
                }
                return;
            }
        }
        #endregion Permissions
    }
}
