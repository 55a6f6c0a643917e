/*
 * Shows a full-screen dialog with one checkbox per entry of a byte-keyed dictionary, where each
 * key is both the checkbox id and the index into a bool array unpacked from a uint value. The
 * constructor unpacks the value, OnViewCreated builds the checkboxes from that array, and each
 * checkbox click writes its state back and repacks the uint. OK passes the packed value to the
 * listener as a hex string along with the dialog id. Either button closes the dialog.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

using Commander.Core.Lng;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
  public class CheckListValueDialogFragment : DialogFragment, View.IOnClickListener
  {
    private readonly IValueDialogListener _listener;
    private readonly int _id;
    private readonly string _title;
    private readonly Dictionary<byte, string> _items             =  new Dictionary<byte, string>();
    private uint _value;
    private readonly bool[] _boolarray;
    private LinearLayout _layoutitems;
    private Button _buttonok;
    private Button _buttoncancel;

    public CheckListValueDialogFragment()
    {
      // Here _value is still zero and _items is empty, so no checkboxes are built and OK reports
      // nothing because there is no listener.
      _boolarray                                                 = ValueHelper.UIntToBoolArray(_value);
      SetStyle(StyleNormal, Resource.Style.Dialog_FullScreen);
    }

    /// <summary>
    /// The caller's dictionary is stored by reference. Every key must be a valid index into
    /// _boolarray, because OnViewCreated reads _boolarray[item.Key] without a bounds check.
    /// </summary>
    public CheckListValueDialogFragment(IValueDialogListener listener, int id, string title, Dictionary<byte, string> items, uint value)
    {
      _listener                                                  = listener;
      _id                                                        = id;
      _title                                                     = title;
      _items                                                     = items;
      _value                                                     = value;
      _boolarray                                                 = ValueHelper.UIntToBoolArray(_value);
      SetStyle(StyleNormal, Resource.Style.Dialog_FullScreen);
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      return inflater.Inflate(Resource.Layout.dialog_checkbox, container);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
      base.OnViewCreated(view, savedInstanceState);
      _layoutitems                                               = view.FindViewById<LinearLayout>(Resource.Id.dialog_checklist_value_radio_items);
      _buttonok                                                  = view.FindViewById<Button>(Resource.Id.dialog_checklist_value_button_ok);
      _buttoncancel                                              = view.FindViewById<Button>(Resource.Id.dialog_checklist_value_button_cancel);

      Dialog.SetTitle(_title);
      _buttonok.Text                                             = LanguageMng.Instance.GetString("ButtonOk");
      _buttoncancel.Text                                         = LanguageMng.Instance.GetString("ButtonCancel");

      // GetDimension returns pixels, so dividing by density gives the size that is then applied as
      // sp; for example, 24 px at density 2 becomes 12.
      float _density                                             = Resources.DisplayMetrics.Density;
      float _radioTextSize                                       = Resources.GetDimension(Resource.Dimension.text_size_list) / _density;
      int space                                                  = Resources.GetDimensionPixelSize(Resource.Dimension.padding_large);
      // One layout-params instance is shared by every checkbox.
      using (RadioGroup.LayoutParams radioParams                 = new RadioGroup.LayoutParams(Context, null))
      {
        radioParams.SetMargins(0, space, space, space);
        radioParams.Height                                       = ViewGroup.LayoutParams.WrapContent;
        radioParams.Width                                        = ViewGroup.LayoutParams.MatchParent;
        foreach (KeyValuePair<byte, string> item in _items)
        {
          // The dictionary key becomes the view id so that OnClick can map a click back to its
          // array slot.
          CheckBox checkBox                                      = new CheckBox(Context) { Id = item.Key };
          checkBox.SetTextSize(ComplexUnitType.Sp, _radioTextSize);
          checkBox.Text                                          = item.Value;
          checkBox.SetPadding(space, 0, 0, 0);
          checkBox.LayoutParameters                              = radioParams;
          checkBox.SetSingleLine();
          checkBox.SetOnClickListener(this);
          checkBox.Checked                                       = _boolarray[item.Key];
          _layoutitems.AddView(checkBox);
        }
      }
      _buttonok.SetOnClickListener(this);
      _buttoncancel.SetOnClickListener(this);
    }

    public void OnClick(View view)
    {
      if (view is CheckBox)
      {
        try
        {
          byte value                                             = Convert.ToByte(((CheckBox)view).Id);
          // Clicks on ids outside the array are ignored, and any conversion error is swallowed by
          // the empty catch.
          if (value < _boolarray.Length)
          {
            _boolarray[value]                                    = Convert.ToBoolean(((CheckBox)view).Checked);
            // The value is repacked after every change, so _value always matches the current
            // checks when OK is pressed.
            _value                                               = ValueHelper.BoolArrayToUInt(_boolarray);
          }
        }
        catch
        {
        }
      }
      else if (view is Button)
      {
        // Only OK has a case, so Cancel skips the listener and goes straight to Dismiss.
        switch (view.Id)
        {
          case Resource.Id.dialog_checklist_value_button_ok:
            if (_listener != null)
            {
              _listener.OnFinishValueDialog(DialogTypes.CheckList, _id, ValueHelper.UIntToHexStr(_value, true));
            }
            break;
        }
        Dismiss();
      }
    }
  }
}
