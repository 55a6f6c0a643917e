/*
 * Adapts the entries of a command dictionary for a ListView and picks each row's layout by its
 * command. FillItems copies the dictionary values, in enumeration order, into CommandValue
 * wrappers with ids counting from 1. Count, GetItemId, GetItemViewType and GetView all index into
 * that list by position. Save, SaveAs and ReturnToConnect get a small fixed row, and every other
 * command gets a row with its label and optional icon.
 */
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;

using Java.Lang;


using DialogCommands = Melvato.Platform.Droid.Common.Helpers.Dialogs.DialogCommands;
using CommandDialogDictionary = Melvato.Platform.Droid.Common.Helpers.Dialogs.CommandDialogDictionary;
using CommandDialogValue = Melvato.Platform.Droid.Common.Helpers.Dialogs.CommandDialogValue;
using CommandValue = Melvato.Platform.Droid.Common.Helpers.Dialogs.CommandValue;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
    public class CommandDialogAdapter : BaseAdapter
    {
        private readonly Activity _activity;
        private List<CommandValue> _commandlist;

        public CommandDialogAdapter(Activity activity, CommandDialogDictionary items)
        {
            this._activity = activity;
            this.FillItems(items);
        }

        private void FillItems(CommandDialogDictionary items)
        {
            this._commandlist = new List<CommandValue>();
            // Ids are one-based positions: the third value enumerated gets id 3.
            long i = 1;
            foreach (CommandDialogValue dialogvalue in items.Values)
            {
                CommandValue value = new CommandValue();
                value.Id = i++;
                value.Value = dialogvalue;
                this._commandlist.Add(value);
            }
        }

        public override int Count => this._commandlist.Count;

        public override Object GetItem(int position)
        {
            // No item object is exposed. CommandDialogFragment maps a clicked position back
            // through ElementAt on the same dictionary, which relies on both enumerating in the
            // same order.
            return null;
        }

        public override long GetItemId(int position)
        {
            return this._commandlist[position].Id;
        }

        /// <summary>
        /// Two types, matching the values GetItemViewType returns, so the list recycles small rows
        /// only into small rows and labelled rows only into labelled rows.
        /// </summary>
        public override int ViewTypeCount => 2;

        public override int GetItemViewType(int position)
        {
            switch (this._commandlist[position].Value.Command)
            {
                case DialogCommands.Save:
                case DialogCommands.SaveAs:
                case DialogCommands.ReturnToConnect:
                    return 1;
                default:
                    return 0;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            DialogCommands command = this._commandlist[position].Value.Command;
            switch (command)
            {
                case DialogCommands.Save:
                case DialogCommands.SaveAs:
                case DialogCommands.ReturnToConnect:
                    // A recycled view is reused as it stands; the item view type ensures it was made
                    // from this layout.
                    return convertView ?? this._activity.LayoutInflater.Inflate(Resource.Layout.CommandDlg_item_small, parent, false);
                default:
                    View view = convertView ?? this._activity.LayoutInflater.Inflate(Resource.Layout.CommandDlg_item, parent, false);
                    TextView _tvwLabel = view.FindViewById<TextView>(Resource.Id.tvwLabel);
                    ImageView _imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
                    if (_tvwLabel != null)
                        _tvwLabel.Text = this._commandlist[position].Value.Label;

                    // int.MinValue in IconId marks an entry without an icon, so SetImageResource
                    // is skipped for it.
                    if (_imgIcon != null && _commandlist[position].Value.IconId > int.MinValue)
                        _imgIcon.SetImageResource(this._commandlist[position].Value.IconId);
                    return view;
            }
        }
    }
}
