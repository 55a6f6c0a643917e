/*
 * Asks for a whole number using the decimal dialog's layout. The constructor stores the listener,
 * id, limits and starting text. OnViewCreated fills the field, caps its length, restricts its
 * characters and registers this instance as the text watcher. After each edit, AfterTextChanged
 * turns OK on only when the text parses as an int within the limits. OnClick passes the raw text
 * to the listener on OK, and every click closes the dialog.
 */
using System;

using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;


using IValueDialogListener = Melvato.Platform.Droid.Common.Helpers.Dialogs.IValueDialogListener;
using LanguageMng = Commander.Core.Lng.LanguageMng;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
    /// <summary>
    /// Whole number dialog; OK is on only while the text parses as an int within [_minimum,
    /// _maximum].
    /// </summary>
    public class IntegerValueDialogFragment : DialogFragment, View.IOnClickListener, ITextWatcher
    {
        private readonly IValueDialogListener _listener;
        private readonly int _id = int.MinValue;
        private readonly string _title;
        private readonly string _value;
        private readonly string _unit;
        /// <summary>
        /// The limits are inclusive: with a minimum of 1 and a maximum of 10, "10" turns OK on and
        /// "11" turns it off.
        /// </summary>
        private readonly int _minimum;
        private readonly int _maximum;
        /// <summary>
        /// This caps the number of characters separately from _maximum; a length of 2 with a
        /// maximum of 500 can never reach 500.
        /// </summary>
        private readonly int _maxlength;
        private EditText _editvalue;
        private TextView _textunit;
        private Button _buttonok;
        private Button _buttoncancel;

        public IntegerValueDialogFragment(IValueDialogListener listener, int id, string title, string value, string unit, int minimum, int maximum, int maxlength)
        {
            this._listener = listener;
            this._id = id;
            this._title = title;
            this._value = value;
            this._unit = unit;
            this._minimum = minimum;
            this._maximum = maximum;
            this._maxlength = maxlength;
            SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Shares the layout of the decimal dialog.
            return inflater.Inflate(Resource.Layout.FloatValueDlg, container);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _editvalue = view.FindViewById<EditText>(Resource.Id.editValue);
            _textunit = view.FindViewById<TextView>(Resource.Id.textUnit);
            _buttonok = view.FindViewById<Button>(Resource.Id.btOk);
            _buttoncancel = view.FindViewById<Button>(Resource.Id.btCancel);

            this.Dialog.SetTitle(this._title);
            _buttonok.Text = LanguageMng.Instance.GetString("ButtonOk");
            _buttoncancel.Text = LanguageMng.Instance.GetString("ButtonCancel");

            // The starting text is appended before the watcher is added, so it is not checked and
            // OK keeps its layout state until the first edit.
            _editvalue.Append(this._value);
            _editvalue.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(this._maxlength) });
            // Only digits, plus a minus sign when allowed, can be typed. The minus is accepted
            // anywhere in the text, so text like "1-2" can be entered and is then refused when
            // parsed.
            string chars = "0123456789";
            if (this._minimum < 0)
            {
                chars = chars + "-";
                // The signed keyboard and the minus key are offered only when the minimum is below
                // zero.
                _editvalue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
                _editvalue.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance(chars);
            }
            else
            {
                // Without a minus sign in the allowed characters, negative numbers cannot be typed
                // at all.
                _editvalue.InputType = InputTypes.ClassNumber;
                _editvalue.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance(chars);
            }

            _editvalue.AddTextChangedListener(this);

            if (!String.IsNullOrEmpty(this._unit))
                _textunit.Text = this._unit;
            else
                _textunit.Visibility = ViewStates.Gone;
            _buttonok.SetOnClickListener(this);
            _buttoncancel.SetOnClickListener(this);
            // Opens the keyboard as soon as the dialog appears.
            this.Dialog.Window.SetSoftInputMode(SoftInput.StateVisible);
        }

        public void OnClick(View view)
        {
            // The listener is called only for OK and only when it is set; Cancel just closes the
            // dialog.
            if (view.Id == Resource.Id.btOk && this._listener != null)
                _listener.OnFinishValueDialog(Melvato.Platform.Droid.Common.Helpers.Dialogs.DialogTypes.Integer, this._id, _editvalue.Text);
            Dismiss();
        }

        /// <summary>
        /// The argument is not used; the field's text is read directly on every change.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            try
            {
                // Unlike the decimal dialog, empty input is never accepted.
                if (String.IsNullOrEmpty(_editvalue.Text))
                {
                    _buttonok.Enabled = false;
                }
                else
                {
                    // Text such as "-", "1-2", or a number beyond the int range throws and turns
                    // OK off; the text itself is left as typed.
                    int value = Convert.ToInt32(_editvalue.Text.ToString());
                    // Example with a minimum of 0 and a maximum of 100: "150" fails this check and
                    // the next one, so OK is turned off.
                    if (value < this._minimum)
                    {
                        _buttonok.Enabled = false;
                    }
                    else if (value > this._maximum)
                    {
                        _buttonok.Enabled = false;
                    }
                    else
                    {
                        _buttonok.Enabled = true;
                    }
                }
            }
            catch
            {
                // FormatException and OverflowException both end here and are handled the same
                // way.
                _buttonok.Enabled = false;
            }
        }
        /// <summary>
        /// Both callbacks are left empty because only the finished text is checked.
        /// </summary>
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        { }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        { }
    }
}
