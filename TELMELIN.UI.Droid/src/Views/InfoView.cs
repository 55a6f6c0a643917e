/*
 * Info screen whose toolbar offers a log-file action. Choosing it opens a file picker on the view
 * model's log directory, limited to ".txt" files, with this activity as the listener. The chosen
 * file comes back through OnFinishFileDialog. The picker is then dismissed, and the file is handed
 * to ShareHelper to show as plain text.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Core.App;
using AndroidX.Fragment.App;

using MvvmCross.Platforms.Android.Presenters.Attributes;

using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using TELMELIN.UI.Droid.Helpers.Share;
using TELMELIN.UI.Droid.Helpers.Dialogs;

using Commander.Core.App.ViewModels;

using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace TELMELIN.UI.Droid.Views
{
    [Activity]
    public class InfoView : BaseView<InfoViewModel>, IFileDialogListener
    {
        #region Ressource
        protected override int FragmentId { get { return Resource.Layout.infoview; } }
        protected override int ToolbarMenuId { get { return Resource.Menu.view_toolbar_info; } }
        protected override string TitleId { get { return "InfoInfo"; } }
        #endregion Ressource

        #region Variables
        private DialogFragment _dialog = null;
        #endregion Variables

        protected override void OnViewModelSet()
        {
            #region Base :: OnViewModelSet()
            base.OnViewModelSet();
            #endregion Base :: OnViewModelSet()
        }

        #region MvxActivity
        public override void UpdateToolbarMenu(IMenu menu)
        {
            // The item is retitled only when the menu has already been inflated with entries.
            if (menu.Size() > 0)
            {
                IMenuItem item = menu.FindItem(Resource.Id.action_file);

                item.SetTitle(this.LngMng.GetString("ButtonLogFile"));
            }


            #region Base :: UpdateToolbarMenu()
            base.UpdateToolbarMenu(menu);
            #endregion Base :: UpdateToolbarMenu()
        }
        #endregion MvxActivity

        #region Options: Menu
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_file:
                    this.OnOpenFile_Dialog();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion Options: Menu

        #region FileDialog
        private void OpenFileDialog()
        {
            // Kept in a field, but dismissal later looks the dialog up by tag instead.
            this._dialog = new OpenFileDialogFragment(this, null, this.ViewModel.Config.LogDirectory, ".txt");
            // The tag from the opendialog string is the same one OnOpenFile_Open uses to find this
            // dialog again.
            this._dialog.Show(this.SupportFragmentManager, this.Resources.GetString(Resource.String.opendialog));
        }

        /// <summary>
        /// Only OpenFile results are acted on; other dialog types are ignored.
        /// </summary>
        public void OnFinishFileDialog(DialogTypes dialogtype, string filename)
        {
            switch (dialogtype)
            {
                case DialogTypes.OpenFile:
                    this.OnOpenFile_Open(filename);
                    break;
            }
        }
        #endregion FileDialog

        #region Events
        #region Menu
        private void OnOpenFile_Dialog()
        {
            this.OpenFileDialog();
        }

        private void OnOpenFile_Open(string filename)
        {
            // Looking up by tag finds the dialog through the fragment manager, which still holds
            // it after the activity is recreated.
            DialogFragment dialog = this.SupportFragmentManager.FindFragmentByTag(this.Resources.GetString(Resource.String.opendialog)) as DialogFragment;
            if (dialog != null)
            {
                dialog.Dismiss();
            }

            // The file is passed on as plain text for display, after the picker is gone.
            ShareHelper.ViewTextFile(this, filename, "text/plain");
        }
        #endregion Menu
        #endregion Events
    }
}
