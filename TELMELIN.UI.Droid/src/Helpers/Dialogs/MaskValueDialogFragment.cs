/*
 * Edits one value through a fixed-width digit mask (year, month, date, time, time interval or
 * date-time) and hands the field text to a listener when OK is pressed. OnViewCreated chooses the
 * mask length and the allowed-character resource from the mask type, then registers the fragment
 * as the field's input filter, text watcher and button click listener. Typed characters first pass
 * FilterFormatted, which drops anything not in the allowed set. For the year, month, time and
 * date-time masks, AfterTextChanged then strips separators, overtypes or zero-pads the digits to
 * the mask length, checks the ranges, reformats the text and writes it back. _value holds the last
 * accepted text: the write-back re-enters the watcher and stops because the text matches it, and
 * rejected edits restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Commander.Core.Lng;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
	public class MaskValueDialogFragment : DialogFragment, View.IOnClickListener, ITextWatcher, IInputFilter
	{
		readonly IValueDialogListener _listener;
		readonly int _id;
		readonly string _title;
		/// <summary>
		/// Last accepted field text. AfterTextChanged compares against it to tell a user edit from
		/// its own write-back, and restores it when an edit is rejected.
		/// </summary>
		string _value;
		readonly DialogMaskTypes _masktype;
		/// <summary>
		/// A run of '0' characters whose length is the number of raw digits the value holds, for
		/// example 6 for HHMMSS. Its characters are also used to pad shortened input.
		/// </summary>
		string _mask;
		string _digits;
		/// <summary>
		/// Bounds are compared with the raw digits read as one integer, and only for the year,
		/// month and time masks.
		/// </summary>
		readonly int _minimum;
		readonly int _maximum;

		EditText _editvalue;
		Button _buttonok;
		Button _buttoncancel;

		public MaskValueDialogFragment(IValueDialogListener listener, int id, string title, string value, DialogMaskTypes masktype, int minimum, int maximum) : base()
		{
			_listener = listener;
			_id = id;
			_title = title;
			_value = value;
			_masktype = masktype;
			_minimum = minimum;
			_maximum = maximum;

			SetStyle(DialogFragment.StyleNormal, Resource.Style.DialogTheme);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.dialog_valuemask, container);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			_editvalue = view.FindViewById<EditText>(Resource.Id.editValue);
			_buttonok = view.FindViewById<Button>(Resource.Id.buttonOk);
			_buttoncancel = view.FindViewById<Button>(Resource.Id.buttonCancel);

			_editvalue.ShowSoftInputOnFocus = true;

			Dialog.SetTitle(_title);
			_buttonok.Text = LanguageMng.Instance.GetString("ButtonOk");
			_buttoncancel.Text = LanguageMng.Instance.GetString("ButtonCancel");

			switch (_masktype)
			{
				case DialogMaskTypes.Year:
					_mask = "00000000";
					_digits = Resources.GetString(Resource.String.dialog_numeric_digits);
					_editvalue.InputType = Android.Text.InputTypes.ClassNumber;
					// Only year and month left-pad the starting value with zeros, so a month of
					// "5" is shown as "05".
					if (_value.Length < _mask.Length)
					{
						_value = _mask.Substring(0, _mask.Length - _value.Length) + _value;
					}
					break;
				case DialogMaskTypes.Month:
					_mask = "00";
					_digits = Resources.GetString(Resource.String.dialog_numeric_digits);
					_editvalue.InputType = Android.Text.InputTypes.ClassNumber;
					if (_value.Length < _mask.Length)
					{
						_value = _mask.Substring(0, _mask.Length - _value.Length) + _value;
					}
					break;
				case DialogMaskTypes.Date:
					_mask = "0000-00-00";
					_digits = Resources.GetString(Resource.String.dialog_operation_date_digits);
					_editvalue.InputType = Android.Text.InputTypes.ClassNumber;
					// The click handler is attached only to masks that contain separators, so a
					// tap that lands on a separator moves the caret past it.
					_editvalue.Click += OnEditTextClick;
					break;
				case DialogMaskTypes.Time:
				case DialogMaskTypes.TimeInterval:
					_mask = "000000";
					_digits = Resources.GetString(Resource.String.dialog_operation_time_digits);
					_editvalue.InputType = Android.Text.InputTypes.ClassNumber;
					_editvalue.Click += OnEditTextClick;
					break;
				case DialogMaskTypes.DateTime:
					_mask = "00000000000000";
					_digits = Resources.GetString(Resource.String.dialog_operation_datetime_digits);
					_editvalue.InputType = Android.Text.InputTypes.ClassNumber;
					_editvalue.Click += OnEditTextClick;
					break;
			}

			// The text is set before the watcher is added, so the initial value does not go
			// through AfterTextChanged.
			_editvalue.Text = _value;

			// The filter is installed only when the allowed-character resource is non-empty.
			// Otherwise every character reaches the watcher.
			if (!String.IsNullOrEmpty(_digits))
			{
				_editvalue.SetFilters(new IInputFilter[] { this });
			}

			_editvalue.AddTextChangedListener(this);

			_buttonok.SetOnClickListener(this);
			_buttoncancel.SetOnClickListener(this);

			Dialog.Window.SetSoftInputMode(Android.Views.SoftInput.StateVisible);
		}

		public void OnClick(View view)
		{
			if (view.Id == Resource.Id.buttonOk)
			{
				if (_listener != null)
				{
					// The listener gets the field text as shown, separators included.
					_listener.OnFinishValueDialog(DialogTypes.Mask, _id, _editvalue.Text);
				}
			}
			this.Dismiss();
		}

		void OnEditTextClick(object sender, EventArgs e)
		{
			// The positions checked are separator indexes in the formatted text: '-' at 4 and 7 in
			// a date, ':' at 2 and 5 in a time, and 4, 7, 10 (space), 13 and 16 in a date-time.
			int pos = _editvalue.SelectionStart;
			bool movetonext = false;

			switch (_masktype)
			{
				case DialogMaskTypes.Date:
					if (pos == 4 || pos == 7)
					{
						movetonext = true;
					}
					break;

				case DialogMaskTypes.Time:
				case DialogMaskTypes.TimeInterval:
					if (pos == 2 || pos == 5)
					{
						movetonext = true;
					}
					break;

				case DialogMaskTypes.DateTime:
					if (pos == 4 || pos == 7 || pos == 10 || pos == 13 || pos == 16)
					{
						movetonext = true;
					}
					break;
			}

			if (movetonext)
			{
				pos++;
				// A collapsed caret, where start equals end, moves as a whole to the next
				// position. A selection keeps its end.
				if (pos > _editvalue.SelectionEnd)
				{
					_editvalue.SetSelection(pos, pos);
				}
				else
				{
					_editvalue.SetSelection(pos, _editvalue.SelectionEnd);
				}
			}
		}

		public void AfterTextChanged(IEditable s)
		{
			// Equal text means the change came from this method writing _value back, so nothing
			// more is done.
			if (!s.ToString().Equals(_value))
			{
				string newtxt = s.ToString();
				int start = _editvalue.SelectionStart;
				int end = _editvalue.SelectionEnd;
				bool stepback = false;

				switch (_masktype)
				{
					case DialogMaskTypes.Date:
						newtxt = newtxt.Replace("-", "");
						break;

					case DialogMaskTypes.Time:
					case DialogMaskTypes.TimeInterval:
						newtxt = newtxt.Replace(":", "");
						if (_masktype == DialogMaskTypes.TimeInterval)
						{
							// An empty interval is left as it is. Five digits with the caret at 7
							// comes from deleting the last digit of "00:00:00", which clears the
							// field. That empty text re-enters here and stops at the length check.
							if (newtxt.Length < 1)
							{
								return;
							}
							if (newtxt.Length == 5 && start == 7 && end == 7)
							{
								_editvalue.Text = "";
								_editvalue.SetSelection(0, 0);
								return;
							}
						}
						// A caret at 3 or 6 sits just after a separator, typically after a
						// backspace. Stepping back later leaves it before the separator. For
						// example, deleting the '3' in "12:34:56" gives "12:04:56" with the caret
						// at 2.
						if (start == 3 && end == 3)
						{
							stepback = true;
						}
						if (start == 6 && end == 6)
						{
							stepback = true;
						}
						// Maps the formatted caret to a raw digit index by subtracting one for
						// each separator before it, so 7 becomes 5.
						if (start > 2)
						{
							if (start > 5)
							{
								start--;
							}
							start--;
						}
						if (end > 2)
						{
							if (end > 5)
							{
								end--;
							}
							end--;
						}
						break;

					case DialogMaskTypes.DateTime:
						newtxt = newtxt.Replace("-", "");
						newtxt = newtxt.Replace(":", "");
						newtxt = newtxt.Replace(" ", "");
						// Same mapping for date-time, which has five separators. Formatted 12, the
						// second hour digit, becomes raw 9.
						if (start > 4)
						{
							if (start > 7)
							{
								if (start > 10)
								{
									if (start > 13)
									{
										if (start > 16)
										{
											start--;
										}
										start--;
									}
									start--;
								}
								start--;
							}
							start--;
						}
						if (end > 4)
						{
							if (end > 7)
							{
								if (end > 10)
								{
									if (end > 13)
									{
										if (end > 16)
										{
											end--;
										}
										end--;
									}
									end--;
								}
								end--;
							}
							end--;
						}
						break;
				}

				// Typing at the end of a full field leaves the caret past the mask. Moving it back
				// makes the removal below drop the typed character, so month "05" followed by "3"
				// stays "05".
				if (start > _mask.Length)
				{
					start--; // Carácter extra
				}

				// Overtype: when the digits exceed the mask, the character after the caret, or the
				// selected range, is removed. For month "05" with the caret at 0, typing "1" gives
				// "105" with the caret at 1, which becomes "15".
				int lon = end - start;
				if (lon < 1)
				{
					lon = 1;
				}
				if (newtxt.Length > _mask.Length)
				{
					newtxt = newtxt.Remove(start, lon);
				}

				int value;
				switch (_masktype)
				{
					case DialogMaskTypes.Year:
					case DialogMaskTypes.Month:

						// After a deletion, zeros are inserted at the caret to restore the width.
						// Month "12" with a backspace at the end becomes "1", then "10".
						if (newtxt.Length < _mask.Length)
						{
							newtxt = newtxt.Insert(start, _mask.Substring(0, _mask.Length - newtxt.Length));
						}

						// The digits are read as one integer, which the eight-digit year mask
						// keeps within int range. OK is enabled only when the value lies in
						// [_minimum, _maximum].
						value = Convert.ToInt32(newtxt);
						if (value < _minimum)
						{
							_buttonok.Enabled = false;
						}
						else if (value > _maximum)
						{
							_buttonok.Enabled = false;
						}
						else
						{
							_buttonok.Enabled = true;
						}

						// _value is assigned before Text so that the re-entrant call sees equal
						// text and returns.
						_value = newtxt;
						_editvalue.Text = _value;
						_editvalue.SetSelection(start, start);
						break;

					case DialogMaskTypes.TimeInterval:
					case DialogMaskTypes.Time:

						if (newtxt.Length < _mask.Length)
						{
							newtxt = newtxt.Insert(start, _mask.Substring(0, _mask.Length - newtxt.Length));
						}

						// Decenas de minuto de 0 a 5
						if (Convert.ToInt32(newtxt.Substring(2, 1)) > 5)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(3, 3);
							return;
						}

						// Decenas de segundo de 0 a 5
						if (Convert.ToInt32(newtxt.Substring(4, 1)) > 5)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(5, 5);
							return;
						}

						// Time bounds use the HHMMSS integer, so "01:30:00" is compared as 13000.
						value = Convert.ToInt32(newtxt);
						if (value < _minimum)
						{
							_buttonok.Enabled = false;
						}
						else if (value > _maximum)
						{
							_buttonok.Enabled = false;
						}
						else
						{
							_buttonok.Enabled = true;
						}

						// The second index counts the first colon already inserted: "013000"
						// becomes "01:30:00".
						newtxt = newtxt.Insert(2, ":");
						newtxt = newtxt.Insert(5, ":");

						_value = newtxt;
						_editvalue.Text = _value;
						// Maps the raw caret back by adding one past index 1 and one more past
						// index 3, so raw 4 becomes formatted 6.
						if (start > 1)
						{
							if (start > 3)
							{
								start++;
							}
							start++;
						}
						if (stepback)
						{
							start--;
						}
						_editvalue.SetSelection(start, start);
						break;

					case DialogMaskTypes.DateTime:

						// OK is enabled up front. Only the calendar check below disables it.
						_buttonok.Enabled = true;

						if (newtxt.Length < _mask.Length)
						{
							// Repairs after a deletion: pads with zeros, forces the first year
							// digit to 2, and resets a month outside 1-12 or a day outside 1-31 to
							// "01".
							newtxt = newtxt.Insert(start, _mask.Substring(0, _mask.Length - newtxt.Length));

							int carac = Java.Lang.Integer.ParseInt(newtxt.Substring(0, 1));
							if (carac != 2)
							{
								newtxt = newtxt.Remove(0, 1);
								newtxt = newtxt.Insert(0, "2");
							}
							carac = Java.Lang.Integer.ParseInt(newtxt.Substring(4, 2));
							if (carac < 1 || carac > 12)
							{
								newtxt = newtxt.Remove(4, 2);
								newtxt = newtxt.Insert(4, "01");
							}
							carac = Java.Lang.Integer.ParseInt(newtxt.Substring(6, 2));
							if (carac < 1 || carac > 31)
							{
								newtxt = newtxt.Remove(6, 2);
								newtxt = newtxt.Insert(6, "01");
							}
						}

						int year = Java.Lang.Integer.ParseInt(newtxt.Substring(0, 4));
						int month = Java.Lang.Integer.ParseInt(newtxt.Substring(4, 2));
						int day = Java.Lang.Integer.ParseInt(newtxt.Substring(6, 2));

						// De 2000 a año 2200
						if (year < 2000 || year > 2200)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(0, 0);
							return;
						}

						// Máximo 2 dígitos para el mes y para el día
						if (month > 19)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(5, 5);
							return;
						}
						if (day > 39)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(8, 8);
							return;
						}

						// Fecha inexistente: no se permite aceptar
						try
						{
							// The DateTime constructor throws for dates that don't exist, such as
							// month 0 or 2023-02-30. The text is still accepted, but OK is
							// disabled.
							new DateTime(year, month, day);
						}
						catch
						{
							_buttonok.Enabled = false;
						}

						int hour = Java.Lang.Integer.ParseInt(newtxt.Substring(8, 2));
						int minute = Java.Lang.Integer.ParseInt(newtxt.Substring(10, 2));
						int seconds = Java.Lang.Integer.ParseInt(newtxt.Substring(12, 2));

						// Dos dígitos para la hora
						if (hour > 23)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(11, 11);
							return;
						}

						// Dos dígitos para el minuto
						if (minute > 59)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(13, 13);
							return;
						}

						// Dos dígitos para los segundos
						if (seconds > 59)
						{
							_editvalue.Text = _value; // Se restaura el valor anterior
							_editvalue.SetSelection(16, 16);
							return;
						}

						// Each index counts the separators already inserted: "20240506123000"
						// becomes "2024-05-06 12:30:00".
						newtxt = newtxt.Insert(4, "-");
						newtxt = newtxt.Insert(7, "-");
						newtxt = newtxt.Insert(10, " ");
						newtxt = newtxt.Insert(13, ":");
						newtxt = newtxt.Insert(16, ":");

						_value = newtxt;
						_editvalue.Text = _value;
						// Adds one for each group boundary the raw caret has passed (indexes 3, 5,
						// 7, 9 and 11), so raw 9 becomes 12.
						if (start > 3)
						{
							if (start > 5)
							{
								if (start > 7)
								{
									if (start > 9)
									{
										if (start > 11)
										{
											start++;
										}
										start++;
									}
									start++;
								}
								start++;
							}
							start++;
						}
						_editvalue.SetSelection(start, start);
						break;
				}
			}
		}

		public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
		{
			// No hacemos nada
		}

		public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
		{
			// No hacemos nada
		}

		/// <summary>
		/// Android calls this for each replacement. Returning null accepts the source as typed.
		/// Otherwise only allowed characters are returned, so pasting "12a3" inserts "123".
		/// </summary>
		public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			bool keepOriginal = true;

			using (var sb = new Java.Lang.StringBuilder(end - start))
			{
				for (int i = start; i < end; i++)
				{
					char c = source.CharAt(i);
					if (IsCharAllowed(c))
						sb.Append(c);
					else
						keepOriginal = false;
				}
				if (keepOriginal)
					return null;

				// Spans from styled input are copied onto the filtered text so it keeps its
				// formatting.
				if (source is ISpanned spanned)
				{
					var sp = new SpannableString(sb);
					TextUtils.CopySpansFrom(spanned, start, sb.Length(), null, sp, 0);
					return sp;
				}
				else
					return new Java.Lang.String(sb.ToString());
			}
		}

		/// <summary>
		/// A character is allowed when it appears anywhere in the _digits resource string.
		/// </summary>
		bool IsCharAllowed(char c)
		{
			if (_digits.Contains(c.ToString()))
			{ 
				return true;
			}
			return false;
		}
	}
}
