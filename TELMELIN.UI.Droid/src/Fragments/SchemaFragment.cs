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
    /// Schema tabs shown in the footer area. Each page lists the items of a SchemaPageViewModel's
    /// schema with their values; the bottom bar switches to the communication and measurement
    /// screens.
    /// </summary>
    [MvxFragmentPresentation(typeof(HomeViewModel), Resource.Id.nav_area_footer_host, AddToBackStack = false)]
    [Register("TELMELIN.UI.droid.fragments.SchemaFragment")]
    public class SchemaFragment : BasePagerFragment<SchemaViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_schema;

        protected override int ToolbarMenuId => Resource.Menu.menu_main;

        protected override int BottomNavigationItemId => Resource.Id.navigation_modeschema;

        protected override string TitleId => "ButtonModeSchema";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            ViewPager = view.FindViewById<BindableViewPager>(Resource.Id.schema_viewpager);
            ViewPager.Adapter = new BaseTabsAdapter(Activity, (IMvxAndroidBindingContext)BindingContext, this);

            ViewPager.AddOnPageChangeListener(this);

            return view;
        }
    }
}
