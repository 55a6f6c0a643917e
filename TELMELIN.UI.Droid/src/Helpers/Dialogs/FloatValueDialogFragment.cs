/*
 * Edits a decimal number as text and reports the raw text to an IValueDialogListener as a Float
 * result. OK is enabled only while the text parses to a value within the given minimum and
 * maximum. OnViewCreated fills the field, limits its length and allowed characters, and registers
 * this fragment as a text watcher. AfterTextChanged validates every edit and, when parsing fails,
 * puts back the last accepted text, which _value holds for both paths. With a negative minimum,
 * SetInputType switches the keyboard so that a minus can be typed only at the start.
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
    public class FloatValueDialogFragment : DialogFragment, View.IOnClickListener, ITextWatcher
    {
        private readonly IValueDialogListener _listener;
        private readonly int _id = int.MinValue;
        private readonly string _title;
        /// <summary>
        /// Last text the watcher accepted; it starts as the value passed in.
        /// </summary>
        private string _value;
        private readonly string _unit;
        private readonly double _minimum;
        private readonly double _maximum;
        private readonly int _maxlength;
        private readonly bool _canempty;
        private EditText _editvalue;
        private TextView _textunit;
        private Button _buttonok;
        private Button _buttoncancel;

        public FloatValueDialogFragment()
        {
            SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
        }

        public FloatValueDialogFragment(IValueDialogListener listener, int id, string title, string value, string unit, double minimum, double maximum, int maxlength, bool canempty)
        {
            this._listener = listener;
            this._id = id;
            this._title = title;
            this._value = value;
            this._unit = unit;
            this._minimum = minimum;
            this._maximum = maximum;
            this._maxlength = maxlength;
            this._canempty = canempty;
            SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Recreated by the system without a listener to report to, so close it.
            if (this._listener == null)
                Dismiss();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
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

            // Append leaves the cursor at the end. With a negative minimum, a prefilled value
            // therefore gets the decimal keyboard and an empty field gets the signed one.
            _editvalue.Append(this._value);
            _editvalue.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(this._maxlength) });
            // Both separators are allowed because a comma is turned into a dot before parsing.
            string chars = "0123456789.,";
            if (this._minimum < 0)
            {
                chars = chars + "-";
                _editvalue.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance(chars);
                SetInputType();
                _editvalue.Click += OnEditTextClick;
            }
            else
            {
                _editvalue.KeyListener = Android.Text.Method.DigitsKeyListener.GetInstance(chars);
                _editvalue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            }
            

            _editvalue.AddTextChangedListener(this);

            if (!String.IsNullOrEmpty(this._unit))
                _textunit.Text = this._unit;
            else
                _textunit.Visibility = ViewStates.Gone;
            _buttonok.SetOnClickListener(this);
            _buttoncancel.SetOnClickListener(this);
            this.Dialog.Window.SetSoftInputMode(SoftInput.StateVisible);
        }

        public void OnClick(View view)
        {
            if (view.Id == Resource.Id.btOk && this._listener != null)
            {
                // The text is passed on as typed, so a comma separator reaches the listener
                // unchanged. Cancel, or OK without a listener, just closes.
                _listener.OnFinishValueDialog(Melvato.Platform.Droid.Common.Helpers.Dialogs.DialogTypes.Float, this._id, _editvalue.Text);
            }
            Dismiss();
        }

        private void OnEditTextClick(object sender, EventArgs e)
        {
            SetInputType();
        }

        //マイナスは先頭しか入力できないので、カーソルを先頭の位置で、プルキーボードのマイナス入力を有効にし、
        //あとは40キーに変える。minimumが0以上の場合は、この操作は不要
        private void SetInputType()
        {
            if (this._minimum < 0)
            {
                if (_editvalue.SelectionStart == 0)
                    _editvalue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
                else
                    _editvalue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            }
        }

        public void AfterTextChanged(IEditable s)
        {
            //メッセージで呼ばれる場合がある・・・
            if (s.ToString().Equals(this._value)) return;
            try
            {
                SetInputType();
                string text = _editvalue.Text;
                if (String.IsNullOrEmpty(text))
                {
                    if (this._canempty)
                    {
                        _buttonok.Enabled = true;
                    }
                    else
                    {
                        _buttonok.Enabled = false;
                    }
                }
                else if (text == "-")
                {
                    _buttonok.Enabled = false;
                }
                else
                {
                    // Parsing uses the invariant culture after commas are replaced, so 12,5 and
                    // 12.5 both give 12.5, and with a maximum of 10 that value disables OK. Text
                    // such as 1.2.3 throws and goes to the catch block.
                    double value = Convert.ToDouble(_editvalue.Text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                    // Bounds are inclusive, so a value equal to the minimum or the maximum enables
                    // OK.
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
                this._value = text;
            }
            catch
            {
                //コピペと打ち込みなどでプログラムで設定した文字列をTextBoxに格納するとこういうことが起きるらしい・・・
                int pos = 0;
                // Text that only added characters after the old value puts the cursor at the old
                // end. Typing a dot after 1.5 gives 1.5., which fails to parse and is restored to
                // 1.5 with the cursor at 3.
                if (this._editvalue.Text.StartsWith(this._value))
                {
                    pos = this._value.Length;
                }
                else if (this._value.Contains(this._editvalue.Text))
                {
                    pos = this._value.IndexOf(this._editvalue.Text);
                }
                else
                {
                    // Otherwise the text to the right of the cursor is looked up in the old value.
                    // Inserting a dot after the 1 in 1.5 gives 1..5 with the cursor at 2, so .5 is
                    // found at index 1 and the cursor returns there.
                    string textAfterCursor = this._editvalue.Text.Remove(0, _editvalue.SelectionStart);
                    if (this._value.Contains(textAfterCursor))
                    {
                        pos = this._value.IndexOf(textAfterCursor);
                    }
                    else
                    {
                        pos = this._editvalue.SelectionStart;
                    }
                }
                this._editvalue.Text = this._value;
                _editvalue.SetSelection(pos, pos);
            }
        }
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        { }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        { }

    }
}
