/*
 * Shows SchemaInfoViewModel as a swipeable pager in HomeViewModel's footer host, with no
 * back-stack entry, so the next footer screen replaces it. The base class inflates FragmentId;
 * OnCreateView then finds the BindableViewPager, gives it a BaseTabsAdapter that inflates each
 * page and sends the clicks of page buttons to this fragment, and registers the fragment for page
 * changes.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Commander.Core.App.ViewModels;
using Commander.Core.Schema.ViewModels;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TELMELIN.UI.Droid.Helpers.Adapters;
using TELMELIN.UI.Droid.Helpers.Components;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// Schema info in the footer area: one page per loaded schema (SchemaPageViewModel), each
    /// showing what its schema object tells about the device.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.SchemaInfoFragment")]
    public class SchemaInfoFragment : BasePagerFragment<SchemaInfoViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_schemainfo;

        protected override int ToolbarMenuId => Resource.Menu.menu_main;

        /// <summary>
        /// Like the data and profile screens, it passes -1 in place of a bottom navigation item id.
        /// </summary>
        protected override int BottomNavigationItemId => -1;

        protected override string TitleId => "ButtonSchemaInfo";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            ViewPager = view.FindViewById<BindableViewPager>(Resource.Id.schemainfo_viewpager);
            // The Adapter setter hands the adapter any items and template already bound to the
            // pager, so binding may happen before or after this line.
            ViewPager.Adapter = new BaseTabsAdapter(Activity, (IMvxAndroidBindingContext)BindingContext, this);

            // The fragment, through BasePagerFragment, is the page-change listener.
            ViewPager.AddOnPageChangeListener(this);

            return view;
        }
    }
}
