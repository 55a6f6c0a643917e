using System.Collections;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace TELMELIN.UI.Droid.Helpers.Adapters
{
    /// <summary>
    /// Pager adapter with one page per item (ItemsSource, bound like a list's items): each page is
    /// the item template inflated through a binding context of its own, whose data context is the
    /// item, and its buttons report their clicks to the listener (the fragment that shows the
    /// pager).
    /// </summary>
    public class BaseTabsAdapter : PagerAdapter
    {
        private readonly Context _context;
        private readonly View.IOnClickListener _listener;

        public BaseTabsAdapter(Context context, IMvxAndroidBindingContext bindingContext, View.IOnClickListener listener)
        {
            _context = context;
            _listener = listener;
        }

        public IList ItemsSource { get; set; }

        public int ItemTemplateId { get; set; }

        public override int Count
        {
            get { return ItemsSource?.Count ?? 0; }
        }

        public object GetRawItem(int position)
        {
            return ItemsSource[position];
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            MvxAndroidBindingContext bindingcontext = new MvxAndroidBindingContext(() => ((Android.App.Activity)_context).LayoutInflater, ItemsSource[position]);
            View page = bindingcontext.BindingInflate(ItemTemplateId, container, false);
            SetClickListener(page);
            container.AddView(page);
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object item)
        {
            container.RemoveView((View)item);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object item)
        {
            return view == item;
        }

        private void SetClickListener(View view)
        {
            if (view is Button)
            {
                view.SetOnClickListener(_listener);
            }
            else if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    SetClickListener(group.GetChildAt(i));
                }
            }
        }
    }
}
