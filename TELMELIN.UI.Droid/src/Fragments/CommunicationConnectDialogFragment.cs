/*
 * Non-cancelable MvvmCross dialog that shows the connect layout bound to
 * CommunicationConnectViewModel and keeps its OK button hidden. A permission answer is relayed by
 * completing the communication object's PermissionTaskCompletionSource, which finishes the task
 * waiting on it.
 */
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using System;

namespace TELMELIN.UI.Droid.Fragments
{
    [MvxDialogFragmentPresentation(Cancelable = false)]
    [Register("TELMELIN.UI.droid.fragments.CommunicationConnectDialogFragment")]
    public class CommunicationConnectDialogFragment : BaseDialogFragment<CommunicationConnectViewModel>
    {
        protected override int FragmentId
        {
            get
            {
                return Resource.Layout.fragment_communicationconnect;
            }
        }

        protected override string TitleId
        {
            get
            {
                return "";
            }
        }

        private Button _buttonok;

        public CommunicationConnectDialogFragment()
        {
        }

        /// <summary>
        /// Used by the Xamarin runtime when it wraps an existing Java instance of this fragment.
        /// </summary>
        protected CommunicationConnectDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceBundle)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceBundle);

            // The base view is not returned; the dialog shows a fresh binding inflation of
            // FragmentId, so its bindings attach to this view.
            View load = this.BindingInflate(FragmentId, null);
            _buttonok = load.FindViewById<Button>(Resource.Id.buttonok);

            return load;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Hidden in OnResume, so the button is hidden again each time the dialog returns to
            // the foreground.
            _buttonok.Visibility = ViewStates.Gone;
        }

        public override void ConfirmPermission(bool result)
        {
            // TaskCompletionSource.SetResult throws if the task is already complete, so this can
            // only succeed once per source.
            base.ViewModel.CommunicationObject.PermissionTaskCompletionSource.SetResult(result);
        }
    }
}
