/*
 * Supplies the rows of a file list, drawing each FileDialogItem as its name and image in the
 * FilenameDlg_item layout.
 */
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;


using FileDialogItem = Melvato.Platform.Droid.Common.Helpers.Dialogs.FileDialogItem;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
    /// <summary>
    /// Row adapter for file entries; the row id is simply the position.
    /// </summary>
    public class FileDialogAdapter : BaseAdapter<FileDialogItem>
    {
        private readonly List<FileDialogItem> _items;
        private readonly Activity _context;

        public FileDialogAdapter(Activity context, List<FileDialogItem> items)
        {
            this._context = context;
            this._items = items;
        }

        /// <summary>
        /// Because the id equals the position, it changes whenever entries are inserted or removed,
        /// so it does not identify an item.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override FileDialogItem this[int position] => this._items[position];

        public override int Count => this._items.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            FileDialogItem item = this._items[position];
            View view = convertView;
            if (view == null)
                view = this._context.LayoutInflater.Inflate(Resource.Layout.FilenameDlg_item, null);
            // Recycled rows keep their old views, so both the text and the image are set again on
            // every call.
            view.FindViewById<TextView>(Resource.Id.textItem).Text = item.Name;
            view.FindViewById<ImageView>(Resource.Id.imageItem).SetImageResource(item.ImageResourceId);
            return view;
        }
    }
}
