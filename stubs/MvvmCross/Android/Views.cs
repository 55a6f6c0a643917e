// Stand-in for MvvmCross' Android views (not served here): activities, fragments and dialog
// fragments that show a view model. Each holds its view model as the data context of its binding
// context, which inflates its layouts, and tells its view model of its lifecycle: created
// (ViewCreated), resumed (ViewAppeared), stopped (ViewDisappeared), destroyed (ViewDestroy).
using System;
using Android.OS;
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>
    /// An activity of a view model. A view model handed over before the activity is created is set
    /// (OnViewModelSet) in OnCreate, as MvvmCross loads it there; later ones at once.
    /// </summary>
    public class MvxActivity : AndroidX.AppCompat.App.AppCompatActivity, IMvxView, IMvxBindingContextOwner
    {
        private bool _created;

        public MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(() => LayoutInflater);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set
            {
                DataContext = value;
                if (_created)
                {
                    OnViewModelSet();
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _created = true;
            if (ViewModel != null)
            {
                OnViewModelSet();
            }
            ViewModel?.ViewCreated();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        protected override void OnStop()
        {
            base.OnStop();
            ViewModel?.ViewDisappeared();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(IsFinishing);
        }

        protected virtual void OnViewModelSet()
        {
        }

        /// <summary>Shows the layout bound to the view model (as BindingInflate binds it).</summary>
        public new void SetContentView(int layoutResID)
        {
            base.SetContentView(layoutResID);
            MvvmCross.Platforms.Android.Binding.MvxLayoutBinder.Bind(((global::Android.Views.ViewGroup)Window.DecorView).GetChildAt(0), layoutResID, DataContext);
        }
    }

    public class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    /// <summary>A fragment of a view model; it inflates with its activity's inflater.</summary>
    public class MvxFragment : AndroidX.Fragment.App.Fragment, IMvxView, IMvxBindingContextOwner
    {
        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(() => Activity.LayoutInflater);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel?.ViewCreated();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel?.ViewDisappeared();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy();
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }

    /// <summary>A dialog fragment of a view model; it inflates with its activity's inflater.</summary>
    public class MvxDialogFragment : AndroidX.Fragment.App.DialogFragment, IMvxView, IMvxBindingContextOwner
    {
        public MvxDialogFragment()
        {
            BindingContext = new MvxAndroidBindingContext(() => Activity.LayoutInflater);
        }

        protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            BindingContext = new MvxAndroidBindingContext(() => Activity.LayoutInflater);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel?.ViewCreated();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel?.ViewDisappeared();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy();
        }
    }

    public class MvxDialogFragment<TViewModel> : MvxDialogFragment where TViewModel : class, IMvxViewModel
    {
        public MvxDialogFragment()
        {
        }

        protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    /// <summary>
    /// Where a fragment is shown: in the view (FragmentContentId) of the activity that shows
    /// ActivityHostViewModelType, on the back stack or not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : Attribute
    {
        public MvxFragmentPresentationAttribute()
        {
        }

        public MvxFragmentPresentationAttribute(Type activityHostViewModelType, int fragmentContentId)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
        }

        public Type ActivityHostViewModelType { get; set; }

        public int FragmentContentId { get; set; }

        public bool AddToBackStack { get; set; }
    }

    /// <summary>A fragment shown as a dialog; Cancelable tells whether back or a tap outside closes it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxDialogFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public bool Cancelable { get; set; } = true;
    }
}
