/*
 * Shows a station in a dialog bound to OverlayDialogStationViewModel and lets the user edit the
 * station label. OnCreateView inflates the bound layout, sets the toolbar title from the localized
 * "BaseStation" string, and wires the label row to OnClick. A click opens a
 * TextValueDialogFragment with this fragment as its listener. The result comes back through
 * OnFinishValueDialog, which writes it to ViewModel.Station.Label.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using TELMELIN.UI.Droid.Helpers.Dialogs;
using Commander.Core.Overlay.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using Widget = Android.Widget;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Cancelable = false keeps the dialog from closing on a back press or an outside touch.
    /// </summary>
    [MvxDialogFragmentPresentation(Cancelable = false)]
    [Register("TELMELIN.UI.droid.fragments.OverlayDialogStationDialogFragment")]
    public class OverlayDialogStationDialogFragment : BaseDialogFragment<OverlayDialogStationViewModel>, IValueDialogListener, View.IOnClickListener
    {                
        public MvvmCross.Platforms.Android.Views.MvxActivity ParentActivity;
        private DialogFragment _dialog;

        protected override int FragmentId
        {
            get { return Resource.Layout.dialog_overlaystation; }
        }

        protected override string TitleId
        {
            get { return "BaseStation"; }
        }

        public OverlayDialogStationDialogFragment()
        {
        }

        /// <summary>
        /// Constructor the Xamarin.Android runtime uses when it wraps an existing Java instance.
        /// </summary>
        protected OverlayDialogStationDialogFragment(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The layout is inflated again with bindings, and this view is returned rather than
            // the result of the base call.
            View view = this.BindingInflate(FragmentId, null);

            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar_dialog);
            // The title is only set when the layout has the dialog toolbar and TitleId is not
            // empty.
            if (toolbar != null)
            {
                if (!string.IsNullOrEmpty(TitleId))
                {
                    toolbar.Title = LngMng.GetString(TitleId);
                }
            }

            view.FindViewById<Widget.LinearLayout>(Resource.Id.station_linearlayout_label).SetOnClickListener(this);

            return view;
        }

        public void OnClick(View view)
        {
            switch (view.Id)
            {
                case Resource.Id.station_linearlayout_label:
                    TextDialog(view.Id);
                    break;
            }
        }

        /// <summary>
        /// Builds the arguments for the text dialog. Only the label row fills in the title and
        /// text. The defaults are 255 characters, no hint, keyboard not shown and message id 0.
        /// </summary>
        private void TextDialog(int id)
        {
            string title = "";
            string text = "";
            int maxLength = 255;
            string hintText = "";
            bool showKeyboard = false;
            int messageId = 0;

            if (id == Resource.Id.station_linearlayout_label)
            {
                title = LngMng.GetString("StationLabel");
                text = ViewModel.Station.Label;
                maxLength = 255;
            }

            // The row id passed in here is handed back in OnFinishValueDialog, which uses it to
            // route the result to the right field.
            _dialog = new TextValueDialogFragment(this, id, title, text, maxLength, hintText, showKeyboard, messageId);
            _dialog.Show(Activity.SupportFragmentManager, Resources.GetString(Resource.String.lbl_Dialog));
        }

        /// <summary>
        /// Only text results for the label row are applied. Any other dialog type or id is ignored.
        /// </summary>
        public void OnFinishValueDialog(DialogTypes dialogtype, int id, string value)
        {
            if (dialogtype == DialogTypes.Text)
            {
                if (id == Resource.Id.station_linearlayout_label)
                {
                    ViewModel.Station.Label = value;
                }
            }
        }

    }
}
