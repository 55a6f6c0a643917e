using Android.App;
using Android.Content;
using Android.Util;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace TELMELIN.UI.Droid.Helpers.Schema
{
  /// <summary>
  /// List of the items bound to it (ItemsSource, bound like a list's items), shown through a
  /// SchemaItemsAdapter: a schema item gets the row layout of its ItemType, any other item (such as
  /// a measured value) the label row.
  /// </summary>
  public class SchemaItemsListView : MvxListView
  {
    public SchemaItemsListView(Context context, IAttributeSet attrs)
      : base(context, attrs, new SchemaItemsAdapter(context, new MvxAndroidBindingContext(() => ((Activity)context).LayoutInflater)))
    {
    }
  }
}
