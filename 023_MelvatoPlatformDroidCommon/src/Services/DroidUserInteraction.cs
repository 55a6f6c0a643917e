using System;
using System.IO;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;

namespace Melvato.Platform.Droid.Common.Services
{
    /// <summary>
    /// Messages and questions as a text form on the console of the host: the title, the message
    /// and the buttons are written, and the question is answered with the configured default
    /// answer, which is written as the chosen button.
    /// </summary>
    public class DroidUserInteraction : IUserInteraction
    {
        private readonly TextWriter _output;
        private readonly object _lock = new object();
        private bool _waiting;

        public DroidUserInteraction() : this(Console.Out)
        {
        }

        public DroidUserInteraction(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// Answer to the OK/Cancel questions; false (Cancel) unless the host sets it.
        /// </summary>
        public bool DefaultConfirm { get; set; }

        /// <summary>
        /// Answer to the three-button questions; Cancel unless the host sets it.
        /// </summary>
        public ConfirmThreeButtonsResponse DefaultThreeButtons { get; set; } = ConfirmThreeButtonsResponse.Cancel;

        public void Alert(string message, Action done = null, string title = null, string okText = null)
        {
            Form(message, title, Button(okText, "OK"), Button(okText, "OK"));
            done?.Invoke();
        }

        public void Confirm(string message, Action<bool> answer, string title = null, string okText = null, string cancelText = null)
        {
            bool result = DefaultConfirm;
            Form(message, title, result ? Button(okText, "OK") : Button(cancelText, "Cancel"), Button(okText, "OK"), Button(cancelText, "Cancel"));
            answer?.Invoke(result);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            Confirm(message, result => tcs.SetResult(result), title, okText, cancelText);
            return tcs.Task;
        }

        public void ConfirmThreeButtons(string message, Action<ConfirmThreeButtonsResponse> answer, string title = null, string positive = null, string negative = null, string neutral = null)
        {
            ConfirmThreeButtonsResponse result = DefaultThreeButtons;
            string chosen;
            switch (result)
            {
                case ConfirmThreeButtonsResponse.Yes:
                    chosen = Button(positive, "Yes");
                    break;
                case ConfirmThreeButtonsResponse.No:
                    chosen = Button(negative, "No");
                    break;
                default:
                    chosen = Button(neutral, "Cancel");
                    break;
            }
            Form(message, title, chosen, Button(positive, "Yes"), Button(negative, "No"), Button(neutral, "Cancel"));
            answer?.Invoke(result);
        }

        public Task<ConfirmThreeButtonsResponse> ConfirmThreeButtonsAsync(string message, string title = null, string positive = null, string negative = null, string neutral = null)
        {
            TaskCompletionSource<ConfirmThreeButtonsResponse> tcs = new TaskCompletionSource<ConfirmThreeButtonsResponse>();
            ConfirmThreeButtons(message, result => tcs.SetResult(result), title, positive, negative, neutral);
            return tcs.Task;
        }

        /// <summary>
        /// Writes when the wait indication comes up and when it goes.
        /// </summary>
        public void WaitInfo(bool show)
        {
            lock (_lock)
            {
                if (show == _waiting)
                {
                    return;
                }
                _waiting = show;
                _output.WriteLine(show ? "[... please wait ...]" : "[... done ...]");
                _output.Flush();
            }
        }

        private static string Button(string text, string fallback)
        {
            return string.IsNullOrEmpty(text) ? fallback : text;
        }

        /// <summary>
        /// +-- title
        /// | message
        /// | [OK] [Cancel]
        /// +-> Cancel
        /// </summary>
        private void Form(string message, string title, string chosen, params string[] buttons)
        {
            lock (_lock)
            {
                _output.WriteLine("+-- " + (title ?? ""));
                foreach (string line in (message ?? "").Replace("\r\n", "\n").Split('\n'))
                {
                    _output.WriteLine("| " + line);
                }
                _output.WriteLine("| [" + string.Join("] [", buttons) + "]");
                _output.WriteLine("+-> " + chosen);
                _output.Flush();
            }
        }
    }
}
