using Android.Content;
using Android.Util;
using AndroidX.ViewPager.Widget;
using TELMELIN.UI.Droid.Helpers.Adapters;

namespace TELMELIN.UI.Droid.Helpers.Components
{
    /// <summary>
    /// ViewPager over the items of a BaseTabsAdapter, so that the item of a page can be read back
    /// (Adapter.GetRawItem).
    /// </summary>
    public class BindableViewPager : ViewPager
    {
        public BindableViewPager(Context context) : base(context)
        {
        }

        public BindableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new BaseTabsAdapter Adapter
        {
            get { return (BaseTabsAdapter)base.Adapter; }
            set { base.Adapter = value; }
        }
    }
}
