// Stand-in for Android.App.AlertDialog and its Builder of Mono.Android (not served here): a
// message dialog with a title, a message and up to three buttons (positive, negative, neutral).
// Show opens it over the activity it was built for (Dialog.Showing), where the host finds it,
// shows it and presses one of its buttons (GetButton(...).PerformClick()), which calls that
// button's handler and closes the dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace Android.Content
{
    /// <summary>The buttons of a dialog, as DialogClickEventArgs.Which tells them.</summary>
    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>The button pressed (a DialogButtonType).</summary>
        public int Which { get; }
    }
}

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<DialogButtonType, Button> _buttons = new Dictionary<DialogButtonType, Button>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        public string Message { get; private set; }

        public bool Cancelable { get; private set; } = true;

        /// <summary>The button of that type (a DialogButtonType), null when the dialog has none.</summary>
        public Button GetButton(int whichButton)
        {
            return _buttons.TryGetValue((DialogButtonType)whichButton, out Button button) ? button : null;
        }

        private void AddButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Button button = new Button(Context) { Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs((int)which));
                Dismiss();
            };
            _buttons[which] = button;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                _dialog.SetTitle(title);
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                _dialog.Cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.AddButton(DialogButtonType.Positive, text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.AddButton(DialogButtonType.Negative, text, handler);
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.AddButton(DialogButtonType.Neutral, text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                return _dialog;
            }

            /// <summary>Creates the dialog and opens it.</summary>
            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }
}
