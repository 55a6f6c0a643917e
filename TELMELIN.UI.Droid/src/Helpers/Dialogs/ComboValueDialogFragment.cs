/*
 * Shows a list of strings as radio buttons and reports the chosen position to an
 * IValueDialogListener as a Combo result with the caller's id. The constructor with arguments
 * stores the listener, items and preselected index. OnViewCreated builds one button per item.
 * OnClick handles both a tap on a radio button and the OK button, and each reports and then
 * dismisses. The parameterless constructor leaves the listener null, so a fragment created that
 * way closes itself in OnCreate.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;


using Commander.Core.Lng;

using DialogTypes = Melvato.Platform.Droid.Common.Helpers.Dialogs.DialogTypes;
using IValueDialogListener = Melvato.Platform.Droid.Common.Helpers.Dialogs.IValueDialogListener;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
    public class ComboValueDialogFragment : DialogFragment, View.IOnClickListener
    {
        private readonly IValueDialogListener _listener;
        /// <summary>
        /// Stays int.MinValue only when the parameterless constructor is used; otherwise it is
        /// echoed back to the listener so the caller can tell its dialogs apart.
        /// </summary>
        private readonly int _id = int.MinValue;
        private readonly string _title;
        private readonly List<string> _items = new List<string>();
        /// <summary>
        /// Zero-based position checked when the dialog opens. OK reports this same value, because
        /// tapping any radio button reports and closes at once.
        /// </summary>
        private readonly int _index;
        private RadioGroup _groupitems;
        private Button _buttonok;

        public ComboValueDialogFragment()
        {
            SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
        }

        public ComboValueDialogFragment(IValueDialogListener listener, int id, string title, List<string> items, int index)
        {
            this._listener = listener;
            this._id = id;
            this._title = title;
            this._items = items;
            this._index = index;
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
            return inflater.Inflate(Resource.Layout.ComboValueDlg, container);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _groupitems = view.FindViewById<RadioGroup>(Resource.Id.grpItems);
            _buttonok = view.FindViewById<Button>(Resource.Id.btOk);

            this.Dialog.SetTitle(this._title);
            _buttonok.Text = LanguageMng.Instance.GetString("ButtonOk");

            int i = 0;
            //必ず1dpが返されるので・・・
            float density = this.Resources.DisplayMetrics.Density;
            // GetDimension gives pixels, so dividing by density turns the value back into a dp
            // figure, which is then applied as sp; for example 36 px at density 2.0 gives 18.
            float textsize = this.Resources.GetDimension(Resource.Dimension.text_size_medium) / density;
            int margin = this.Resources.GetDimensionPixelSize(Resource.Dimension.padding_small);
            using RadioGroup.LayoutParams layout = new RadioGroup.LayoutParams(Context, null);
            {
                layout.Height = ViewGroup.LayoutParams.WrapContent;
                layout.Width = ViewGroup.LayoutParams.MatchParent;
                foreach (string value in this._items)
                {
                    RadioButton radiobutton = new RadioButton(Context);
                    radiobutton.SetTextSize(Android.Util.ComplexUnitType.Sp, textsize);
                    radiobutton.Text = value;
                    // Empty items are hidden but still counted in i, so button positions stay
                    // aligned with indexes in _items.
                    if (String.IsNullOrEmpty(value))
                        radiobutton.Visibility = ViewStates.Gone;
                    radiobutton.SetPadding(margin, margin, margin, margin);
                    // One LayoutParams instance is shared by every button, and the using
                    // declaration disposes it when the method returns.
                    radiobutton.LayoutParameters = layout;
                    radiobutton.SetSingleLine(true);
                    radiobutton.SetOnClickListener(this);
                    if (i == this._index)
                        radiobutton.Checked = true;
                    this._groupitems.AddView(radiobutton);
                    i++;
                }
            }
            _buttonok.SetOnClickListener(this);
        }

        public void OnClick(View view)
        {
            switch (view)
            {
                case RadioButton _:
                    // The position is looked up from the button's text, so with duplicate labels
                    // IndexOf returns the first matching item.
                    _listener.OnFinishValueDialog(DialogTypes.Combo, this._id,
                        _items.IndexOf(((RadioButton)view).Text).ToString());
                    Dismiss();
                    break;
                case Button _:
                    if (view.Id == Resource.Id.btOk)
                    {
                        _listener.OnFinishValueDialog(DialogTypes.Combo, this._id, this._index.ToString());
                        Dismiss();
                    }

                    break;
            }
        }
    }
}
