using System.Collections;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace TELMELIN.UI.Droid.Helpers.Schema
{
  /// <summary>
  /// List of the items bound to it (ItemsSource, bound like a list's items), shown through a
  /// SchemaItemsAdapter: a schema item gets the row layout of its ItemType, any other item (such as
  /// a measured value) the label row.
  /// </summary>
  public class SchemaItemsListView : ListView
  {
    public SchemaItemsListView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
      Adapter = new SchemaItemsAdapter(context, new MvxAndroidBindingContext(() => ((Activity)context).LayoutInflater));
    }

    public IEnumerable ItemsSource
    {
      get { return ((SchemaItemsAdapter)Adapter).ItemsSource; }
      set
      {
        ((SchemaItemsAdapter)Adapter).ItemsSource = value;
        ((SchemaItemsAdapter)Adapter).NotifyDataSetChanged();
      }
    }
  }
}
