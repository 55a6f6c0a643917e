/*
 * Shows one EditText filled with a value. On OK it passes the edited text and the caller's id to
 * an IValueDialogListener; Cancel closes without reporting. The constructor arguments choose the
 * input filters. Multi-line mode with a line limit uses this class as the filter. Single-line mode
 * always caps the length and adds this class as a character whitelist only when digits is
 * non-empty. FilterFormatted and IsCharAllowed do that filtering while the user types.
 */
using System.Linq;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Commander.Core.Lng;
using Java.Lang;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
	/// <summary>
	/// Dialog that edits one text value and returns it with the caller's id as
	/// DialogTypes.Text. It also serves as its own input filter for character and line
	/// limits.
	/// </summary>
	public class TextValueDialogFragment : DialogFragment, View.IOnClickListener, IInputFilter
	{
		/// <summary>
		/// Leaves every field at its default, so the listener, _value and _digits are null.
		/// </summary>
		public TextValueDialogFragment() : base()
		{
			SetStyle((int)DialogStyle.NO_TITLE, Resource.Style.DialogFullScreenTheme);
		}

		public TextValueDialogFragment(IValueDialogListener listener, int id, string title, string value, int maxlength, string digits, bool multiline = false, int maxlines=0) : base()
		{
			_listener = listener;
			_id = id;
			_title = title;
			// A null or empty value is stored as "", so the edit field always receives a string.
			if (!string.IsNullOrEmpty(value))
			{
				_value = value;
			}
			else
			{
				_value = "";
			}
			_maxlength = maxlength;
			_digits = digits;
			_multiline = multiline;
			_maxlines = maxlines;

			SetStyle((int)DialogStyle.NO_TITLE, Resource.Style.DialogFullScreenTheme);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Recreated by the system without a listener to report to, so close it.
			if (_listener == null)
				Dismiss();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.dialog_textvalue, container);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_editvalue = view.FindViewById<EditText>(Resource.Id.text_editvalue);
			_buttonok = view.FindViewById<Button>(Resource.Id.text_buttonok);
			_buttoncancel = view.FindViewById<Button>(Resource.Id.text_buttoncancel);

			Dialog.SetTitle(_title);
			_editvalue.Append(_value);
			_buttonok.Text = LanguageMng.Instance.GetString("ButtonOk");
			_buttoncancel.Text = LanguageMng.Instance.GetString("ButtonCancel");
			_editvalue.Text = _value;
			_editvalue.InputType = InputTypes.TextFlagNoSuggestions;
			if (_multiline)
			{
				_editvalue.InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine | InputTypes.TextFlagNoSuggestions;
				// With _maxlines 0 no filter is set at all, so multi-line input then has no line
				// limit and no length limit.
				if (_maxlines > 0)
				{
					_editvalue.SetMaxLines(_maxlines);
                    _editvalue.SetFilters(new IInputFilter[] { this });
                }
			}
			else if (string.IsNullOrEmpty(_digits))
			{
				_editvalue.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(_maxlength) });
			}
			else
			{
				// The length filter runs first, then this class's character whitelist.
				_editvalue.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(_maxlength), this });
			}

			_buttonok.SetOnClickListener(this);
			_buttoncancel.SetOnClickListener(this);

			Dialog.Window.SetSoftInputMode(SoftInput.StateVisible);
		}

		/// <summary>
		/// Every click dismisses the dialog. Only OK reports, and only when a listener is set.
		/// </summary>
		public void OnClick(View view)
		{
			switch (view.Id)
			{
				case Resource.Id.text_buttonok:
					if (_listener != null)
					{
						_listener.OnFinishValueDialog(DialogTypes.Text, _id, _editvalue.Text);
					}
					break;
			}
			Dismiss();
		}

		/// <summary>
		/// Returning null accepts the inserted text unchanged. Otherwise only the allowed
		/// characters are kept: typing "a1b" with digits "0123456789" inserts just "1". A styled
		/// source comes back as a SpannableString carrying copied spans.
		/// </summary>
		public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			bool keepOriginal = true;
			using (StringBuilder sb = new StringBuilder(end - start))
			{
				for (int i = start; i < end; i++)
				{
					char c = source.CharAt(i);
					if (IsCharAllowed(c))
					{
						sb.Append(c.ToString());
					}
					else
					{
						keepOriginal = false;
					}
				}
				if (keepOriginal)
				{
					return null;
				}
				var sp = source as ISpanned;
				if (sp != null)
				{
					var styledChars = new SpannableString(sb);
					TextUtils.CopySpansFrom(sp, start, sb.Length(), null, styledChars, 0);
					return styledChars;
				}
				else
				{
					return new Java.Lang.String(sb.ToString());
				}
			}
		}

		/// <summary>
		/// Check that the characters are allowed in this edit text.
		/// </summary>
		private bool IsCharAllowed(char c)
		{
			// The first newline is always accepted. After that, a newline is refused once the line
			// count reaches _maxlines. For example, "a\nb\nc" has 2 newlines, giving 3 lines, and
			// with _maxlines 3 the test 3 < 3 fails.
			if (_multiline)
			{   // multiple lines
				if (c.ToString() == "\n" && (_editvalue.Text.Contains("\n")))
				{   // prevent more than _maxlines number of lines in layout
					return _editvalue.Text.Count(x => x == '\n') + 1 < _maxlines;
				}
				else
				{
					return true;
				}
			}
			else
			{
				// In single-line mode only characters that appear in _digits pass.
				if (_digits.Contains(c.ToString()))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		private readonly IValueDialogListener _listener;
		private readonly int _id;
		private readonly string _title;
		private readonly string _value;

		private readonly int _maxlength;
		private readonly string _digits;
		private readonly bool _multiline;
		private readonly int _maxlines;

		private EditText _editvalue;
		private Button _buttonok;
		private Button _buttoncancel;
	}
}
