using System;
using Android.Runtime;
using Commander.Core.Lng;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Base of the communication and overlay dialogs: the dialog of a view model, whose layout
    /// (FragmentId) and title key (TitleId) the derived dialog names.
    /// </summary>
    public abstract class BaseDialogFragment<TViewModel> : MvxDialogFragment<TViewModel> where TViewModel : class, IMvxViewModel
    {
        public readonly LanguageMng LngMng = LanguageMng.Instance;

        protected abstract int FragmentId { get; }
        protected abstract string TitleId { get; }

        protected BaseDialogFragment()
        {
        }

        protected BaseDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Takes the answer to a permission request made while the dialog is shown.
        /// </summary>
        public virtual void ConfirmPermission(bool result)
        {
        }
    }
}
