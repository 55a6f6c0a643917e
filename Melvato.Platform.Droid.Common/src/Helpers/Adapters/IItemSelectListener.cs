/*
 * Receives a tap or long press on a list item, with its view, item and position.
 */
using Android.Views;

namespace Melvato.Platform.Droid.Common.Helpers.Adapters
{
    public interface IItemSelectListener
    {
        void OnItemSelect(View view, object item, int position);
        void OnItemLongClick(View view, object item, int position);
    }
}
