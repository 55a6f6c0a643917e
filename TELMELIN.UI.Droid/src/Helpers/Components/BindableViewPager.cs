using System.Collections;
using Android.Content;
using Android.Util;
using AndroidX.ViewPager.Widget;
using TELMELIN.UI.Droid.Helpers.Adapters;

namespace TELMELIN.UI.Droid.Helpers.Components
{
    /// <summary>
    /// ViewPager over the items of a BaseTabsAdapter, so that the item of a page can be read back
    /// (Adapter.GetRawItem). The items and the page template are bound to the pager (ItemsSource,
    /// MvxItemTemplate) and handed to its adapter.
    /// </summary>
    public class BindableViewPager : ViewPager
    {
        private IList _itemssource;
        private int _itemtemplateid;

        public BindableViewPager(Context context) : base(context)
        {
        }

        public BindableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new BaseTabsAdapter Adapter
        {
            get { return (BaseTabsAdapter)base.Adapter; }
            set { base.Adapter = value; HandOver(); }
        }

        public IList ItemsSource
        {
            get { return _itemssource; }
            set { _itemssource = value; HandOver(); }
        }

        public int ItemTemplateId
        {
            get { return _itemtemplateid; }
            set { _itemtemplateid = value; HandOver(); }
        }

        private void HandOver()
        {
            if (Adapter != null)
            {
                Adapter.ItemsSource = _itemssource;
                Adapter.ItemTemplateId = _itemtemplateid;
                Adapter.NotifyDataSetChanged();
            }
        }
    }
}
