/*
 * Builds the error dialog's view by inflating its layout through MvvmCross binding, so the
 * layout's bindings to DialogErrorViewModel apply, then fills two views by hand: the message text
 * from the view model's ErrorObject and the OK caption from LngMng. The presentation attribute
 * keeps the dialog from being cancelled by back or by a touch outside it.
 */
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.ViewModels;
using System;
using System.Linq;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Shows the messages of a failed communication; only the OK button closes it.
    /// </summary>
    [MvxDialogFragmentPresentation(Cancelable = false)]
    [Register("TELMELIN.UI.droid.fragments.DialogErrorDialogFragment")]
    public class DialogErrorDialogFragment : BaseDialogFragment<DialogErrorViewModel>
    {
        protected override int FragmentId
        {
            get
            {
                return Resource.Layout.dialog_error;
            }
        }

        protected override string TitleId
        {
            get
            {
                return "";
            }
        }

        public DialogErrorDialogFragment()
        {
        }

        /// <summary>
        /// Constructor taking a JNI handle and its ownership, for when the Java side already holds
        /// the instance.
        /// </summary>
        protected DialogErrorDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceBundle)
        {
            // The base call runs first; the view it returns is not used, and the binding inflation
            // below makes the one shown.
            base.OnCreateView(inflater, container, savedInstanceBundle);

            View load = this.BindingInflate(FragmentId, null);

            // The object's lists are shown one line an entry, in the order the helper fills them.
            ErrorDialogObject errorobject = base.ViewModel.ErrorObject;
            // The kinds keep this order, errors first and gap messages last: errors ["E1"] and
            // warnings ["W1", "W2"] give E1, W1, W2 on three lines. Each of the six lists must be
            // non-null, since Concat throws on a null source.
            load.FindViewById<TextView>(Resource.Id.error_text_messages).Text = string.Join(System.Environment.NewLine,
                errorobject.Errors.Concat(errorobject.Warnings).Concat(errorobject.DeviceMessages).Concat(errorobject.DeviceCodes)
                    .Concat(errorobject.ParameterTriggers).Concat(errorobject.GapMessages));

            // Set after inflation, so this caption replaces whatever the layout gives the button.
            load.FindViewById<Button>(Resource.Id.buttonok).Text = LngMng.GetString("ButtonOk");

            return load;
        }
    }
}
