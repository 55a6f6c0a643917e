/*
 * Shows a titled list of commands from a CommandDialogDictionary and reports the tapped command to
 * an ICommandDialogListener. OnViewCreated binds a CommandDialogAdapter to the list and hooks a
 * one-time layout handler that sizes the content area to the total height of the rows. OnItemClick
 * turns the clicked position back into a dictionary key with ElementAt. That key matches the
 * adapter's row only because both walk the same dictionary in order.
 */
using System;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;


using DialogCommands = Melvato.Platform.Droid.Common.Helpers.Dialogs.DialogCommands;
using CommandDialogDictionary = Melvato.Platform.Droid.Common.Helpers.Dialogs.CommandDialogDictionary;
using CommandDialogValue = Melvato.Platform.Droid.Common.Helpers.Dialogs.CommandDialogValue;
using ICommandDialogListener = Melvato.Platform.Droid.Common.Helpers.Dialogs.ICommandDialogListener;

namespace TELMELIN.UI.Droid.Helpers.Dialogs
{
    public class CommandDialogFragment : DialogFragment, AdapterView.IOnItemClickListener
    {
        private readonly ICommandDialogListener _listener;
        /// <summary>
        /// Remains int.MinValue when the constructor without an id is used, and that value is what
        /// the listener then receives.
        /// </summary>
        private readonly int _id = int.MinValue;
        private readonly string _title;
        private readonly CommandDialogDictionary _items = new CommandDialogDictionary();
        private LinearLayout layContent;
        private ListView lvwItems;

        public CommandDialogFragment(ICommandDialogListener listener, int id, string title, CommandDialogDictionary items)
        {
            this._listener = listener;
            this._id = id;
            this._title = title;
            this._items = items;
            SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
        }

        public CommandDialogFragment(ICommandDialogListener listener, string title, CommandDialogDictionary items)
        {
            this._listener = listener;
            this._title = title;
            this._items = items;
            SetStyle(StyleNormal, Resource.Style.FullscreenThemeLight);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.CommandDlg, container);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            layContent = view.FindViewById<LinearLayout>(Resource.Id.layContent);
            lvwItems = view.FindViewById<ListView>(Resource.Id.lvwItems);

            this.Dialog.SetTitle(this._title);

            lvwItems.Adapter = new CommandDialogAdapter(this.Activity, this._items);
            lvwItems.ChoiceMode = ChoiceMode.Single;
            lvwItems.OnItemClickListener = this;
            lvwItems.LayoutChange += this.List_LayoutChange;
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // ElementAt enumerates the dictionary up to position, so position 0 is the first entry
            // the adapter listed.
            System.Collections.Generic.KeyValuePair<DialogCommands, CommandDialogValue> item =
                this._items.ElementAt(position);
            //gibt einen Eintrag zurück (Id)
            if (_listener != null)
            {
                _listener.OnFinishCommandDialog(item.Key, this._id);
                Dismiss();
            }
        }

        private void List_LayoutChange(object sender, View.LayoutChangeEventArgs e)
        {
            // Waits until the list has a child view for every entry; earlier layout passes return
            // early and the handler stays registered.
            if (this.lvwItems.ChildCount != this._items.Count) return;

            //Höhe der einzelnen Zeilen ermitteln
            int height = 0;
            for (int i = 0; i < lvwItems.ChildCount; i++)
                height += this.lvwItems.GetChildAt(i).Height;

            //die Höheneinstellung des Layouts neu setzen
            FrameLayout.LayoutParams layout = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            // Total row height plus padding above and below; for example, three 48 px rows with 4
            // px padding give 144 + 8 = 152 px.
            layout.Height = height + 2 * this.Activity.Resources.GetDimensionPixelSize(Resource.Dimension.padding_smaller);
            this.layContent.LayoutParameters = layout;

            //deregistrieren, sonst feuert das Ereignis immer wieder
            this.lvwItems.LayoutChange -= this.List_LayoutChange;
        }
    }
}
