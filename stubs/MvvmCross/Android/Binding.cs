// Stand-in for MvvmCross' Android bindings (not served here): the binding context of a view, which
// holds its data context and inflates its layouts (binding their views, see BindingEngine.cs), and
// the list adapter over bound items.
using System;
using System.Collections;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    /// <summary>
    /// Inflates layouts with the inflater of its view (asked for at each inflation, as a fragment
    /// gets its activity late).
    /// </summary>
    public class MvxAndroidBindingContext : IMvxAndroidBindingContext
    {
        private readonly Func<LayoutInflater> _inflater;

        public MvxAndroidBindingContext(Func<LayoutInflater> inflater, object dataContext = null)
        {
            _inflater = inflater;
            DataContext = dataContext;
        }

        public object DataContext { get; set; }

        /// <summary>With a parent, the layout is added to it (as Android's inflater does).</summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup)
        {
            return BindingInflate(resourceId, viewGroup, viewGroup != null);
        }

        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            View view = _inflater().Inflate(resourceId, viewGroup, false);
            MvvmCross.Platforms.Android.Binding.MvxLayoutBinder.Bind(view, resourceId, DataContext);
            if (viewGroup != null && attachToRoot)
            {
                viewGroup.AddView(view);
                return viewGroup;
            }
            return view;
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>Inflates a layout through the owner's binding context.</summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    using MvvmCross.Platforms.Android.Binding.BindingContext;

    /// <summary>
    /// List adapter over the items its list binds (ItemsSource): each row is the item template
    /// (or the layout GetBindableView picks) inflated through the binding context, bound to its item.
    /// </summary>
    public class MvxAdapter : BaseAdapter
    {
        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            Context = context;
            BindingContext = bindingContext;
        }

        protected Context Context { get; }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public IEnumerable ItemsSource { get; set; }

        public int ItemTemplateId { get; set; }

        public override int Count
        {
            get { return ItemsSource?.Cast<object>().Count() ?? 0; }
        }

        public object GetRawItem(int position)
        {
            return ItemsSource.Cast<object>().ElementAt(position);
        }

        /// <summary>No Java object backs an item: GetRawItem gives it.</summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetBindableView(convertView, GetRawItem(position), parent, ItemTemplateId);
        }

        /// <summary>
        /// A recycled row is reused; else the template is inflated for the item, which is the data
        /// context that the row's views are bound to.
        /// </summary>
        protected virtual View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {
            if (convertView != null)
            {
                return convertView;
            }
            object list = BindingContext.DataContext;
            BindingContext.DataContext = dataContext;
            try
            {
                return BindingContext.BindingInflate(templateId, parent, false);
            }
            finally
            {
                BindingContext.DataContext = list;
            }
        }
    }
}
