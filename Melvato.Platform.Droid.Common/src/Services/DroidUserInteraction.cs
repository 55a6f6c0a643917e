/*
 * Shows alerts, two- and three-button questions and a wait dialog over whichever activity is on
 * top when the call is made. Every dialog comes from one builder that makes it non-cancelable, so
 * a question ends through a button. The callback forms report the button that was pressed, and the
 * async forms wrap them in a TaskCompletionSource that completes on that press. The wait dialog is
 * the only state kept between calls.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace Melvato.Platform.Droid.Common.Services
{
    /// <summary>
    /// Messages and questions as alert dialogs over the top activity. A question is answered by
    /// the button the user presses: the callback runs then, and the async forms complete then.
    /// </summary>
    public class DroidUserInteraction : IUserInteraction
    {
        /// <summary>
        /// Guards _wait so that show and hide calls running at the same moment do not both create
        /// or both dismiss the dialog.
        /// </summary>
        private readonly object _lock = new object();
        private AlertDialog _wait;

        /// <summary>
        /// Resolved again for every dialog, so each one targets the activity that is on top at that
        /// moment.
        /// </summary>
        protected Activity CurrentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        public void Alert(string message, Action done = null, string title = null, string okText = null)
        {
            Builder(message, title)
                .SetPositiveButton(Button(okText, "OK"), (sender, e) => done?.Invoke())
                .Show();
        }

        public void Confirm(string message, Action<bool> answer, string title = null, string okText = null, string cancelText = null)
        {
            Builder(message, title)
                .SetPositiveButton(Button(okText, "OK"), (sender, e) => answer?.Invoke(true))
                .SetNegativeButton(Button(cancelText, "Cancel"), (sender, e) => answer?.Invoke(false))
                .Show();
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // The task completes when the user presses a button; nothing in this class completes
            // it in any other way.
            Confirm(message, result => tcs.SetResult(result), title, okText, cancelText);
            return tcs.Task;
        }

        public void ConfirmThreeButtons(string message, Action<ConfirmThreeButtonsResponse> answer, string title = null, string positive = null, string negative = null, string neutral = null)
        {
            Builder(message, title)
                .SetPositiveButton(Button(positive, "Yes"), (sender, e) => answer?.Invoke(ConfirmThreeButtonsResponse.Yes))
                .SetNegativeButton(Button(negative, "No"), (sender, e) => answer?.Invoke(ConfirmThreeButtonsResponse.No))
                .SetNeutralButton(Button(neutral, "Cancel"), (sender, e) => answer?.Invoke(ConfirmThreeButtonsResponse.Cancel))
                .Show();
        }

        public Task<ConfirmThreeButtonsResponse> ConfirmThreeButtonsAsync(string message, string title = null, string positive = null, string negative = null, string neutral = null)
        {
            TaskCompletionSource<ConfirmThreeButtonsResponse> tcs = new TaskCompletionSource<ConfirmThreeButtonsResponse>();
            ConfirmThreeButtons(message, result => tcs.SetResult(result), title, positive, negative, neutral);
            return tcs.Task;
        }

        /// <summary>
        /// Shows a dialog without buttons over the top activity until the wait ends.
        /// </summary>
        public void WaitInfo(bool show)
        {
            lock (_lock)
            {
                // Repeated show calls keep the one dialog that is already open, and a hide call
                // with no dialog open does nothing.
                if (show && _wait == null)
                {
                    _wait = Builder("Please wait ...", null).Show();
                }
                else if (!show && _wait != null)
                {
                    _wait.Dismiss();
                    _wait = null;
                }
            }
        }

        private AlertDialog.Builder Builder(string message, string title)
        {
            // SetCancelable(false) stops the back key and taps outside the dialog from closing it,
            // so a question is answered only by a button.
            return new AlertDialog.Builder(CurrentActivity).SetTitle(title).SetMessage(message).SetCancelable(false);
        }

        private static string Button(string text, string fallback)
        {
            // A null or empty caption falls back to the default, e.g. null gives "OK".
            return string.IsNullOrEmpty(text) ? fallback : text;
        }
    }
}
