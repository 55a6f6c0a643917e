/*
 * Abstract base for fragments that host a ViewPager of schema pages, keeping the visible page and
 * the selected device or schema in step in both directions. A page change selects the device whose
 * ID matches the page's schema, and SelectPage moves the pager to the selected schema's page on
 * resume or when a mediator message arrives. The connection selector opens a combo dialog of the
 * selected station's active connections, and its result sets the selected connection. A download
 * first runs the close flow, which may ask to save a modified schema; CommandType carries the
 * pending download through OnClosed or OnSaved. Subclasses supply file dialogs, saving and the
 * download itself through the empty virtual hooks.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.Lifecycle;
using AndroidX.ViewPager.Widget;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Converters;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations.Models;
using TELMELIN.UI.Droid.Helpers.Components;
using TELMELIN.UI.Droid.Helpers.Dialogs;
using MvvmCross;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Strings;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using Melvato.Platform.Droid.Common.Helpers.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELMELIN.UI.Droid.Fragments
{
    /// <summary>
    /// As the pager's page-change listener, OnPageSelected turns page changes into device
    /// selection; file dialog results arrive through IFileDialogListener at OnFinishFileDialog.
    /// </summary>
    public abstract class BasePagerFragment<TViewModel> : BaseFragment<TViewModel>, ViewPager.IOnPageChangeListener, IFileDialogListener where TViewModel : class, MvvmCross.ViewModels.IMvxViewModel
    {
        #region Properties

        private BindableViewPager _viewpager;
        /// <summary>
        /// SelectPage and OnPageSelected dereference this without a null check, so it has to be
        /// assigned before the fragment resumes or a page is selected.
        /// </summary>
        public BindableViewPager ViewPager
        {
            get
            {
                return _viewpager;
            }
            set
            {
                _viewpager = value;
            }
        }

        /// <summary>
        /// Records which action started the close flow, so OnClosed and OnSaved know whether to
        /// continue with a download; reset to None on every toolbar or action-button tap.
        /// </summary>
        private CommandTypes _commandtype;
        public CommandTypes CommandType
        {
            get
            {
                return _commandtype;
            }
            set
            {
                _commandtype = value;
            }
        }

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            // Not every layout has the connection selector, so the click listener is only attached
            // when the view exists; its taps reach OnClick.
            LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.connectionselectiontextview);
            if (layout != null)
            {
                layout.SetOnClickListener(this);
            }

            // The callback receives this fragment's back-press condition and action overrides, and
            // registering it with the fragment as owner ties it to the fragment's lifecycle.
            OnBackPressedCallback onBackPressedCallback = new MyOnBackPressedCallback(this.BackPressCondition, base.ViewModel, this.BackPressAction, this.Back);

            BaseActivity.OnBackPressedDispatcher.AddCallback(this, onBackPressedCallback);

            // Mediators

            Mediator.Register(MediatorConstants.MEDIATOR_DROID_STATIONDETAILSFRAGMENT_SELECTPAGE, SelectPage);

            // The mediator argument is ignored; any post of this message makes the pager jump to
            // the currently selected schema's page.
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Realigns the pager with the selected schema, which may have changed while the
            // fragment was in the background.
            SelectPage(null);
        }

        /// <summary>
        /// Returns true unconditionally; subclasses override it to change when the back action
        /// applies.
        /// </summary>
        public override bool BackPressCondition()
        {
            return true;
        }

        /// <summary>
        /// Default back action leaves the pager for the home screen.
        /// </summary>
        public override void BackPressAction(TViewModel viewModel)
        {
            (viewModel as ViewModelBase).NavigationService.Navigate<HomeViewModel>();
        }

        public override void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.connectionselectiontextview:
                    // The selector only opens while disconnected and when the selected station has
                    // at least one active connection, so the connection cannot be switched
                    // mid-connection and an empty list never opens.
                    if (ConnectionObject.Instance.IsConnected == false &&
                        StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections.Count > 0)
                    {
                        ComboDialog(v.Id);
                    }
                    break;
                case Resource.Id.floatingactionmenu:
                {
                    // CommandType
                    this._commandtype = CommandTypes.None;

                        // CommandType was just reset so a stale Download intent is not resumed
                        // later by OnClosed or OnSaved. The button's Tag holds the drawable id of
                        // its current icon, which chooses between starting a download and closing.
                        switch ((int)BaseFloatingActionButton.Tag)
                        {
                            case Resource.Drawable.loadparam:
                                OnDownload();
                                break;
                            case Resource.Drawable.close:
                                // From API 33 the back press is sent through the activity's
                                // OnBackPressedDispatcher, which runs registered callbacks such as
                                // the one added in OnCreateView.
                                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                                {
                                    BaseActivity.OnBackPressedDispatcher.OnBackPressed();
                                }
                                else
                                {
                                    BaseActivity.OnBackPressed();
                                }
                            break;
                        };

                        break;
                    }
                    
                    default:
                        break;
            }
        }

        public override bool OnLongClick(View view)
        {
            switch(view.Id)
            {
                case Resource.Id.floatingactionmenu:
                    // Only the load-parameter icon has a label, so a long press on the close icon
                    // shows nothing and returns false, leaving the event unconsumed.
                    int icon = (int)BaseFloatingActionButton.Tag;
                    IMenuItem item = null;
                    string text = "";

                    if (icon == Resource.Drawable.loadparam) text = LngMng.GetString("ButtonLoadParamDevice");
                    if (item != null) text = item.ToString();

                    if (!string.IsNullOrEmpty(text))
                    {
                        ShowToast(text, ToastLength.Short, BaseFloatingActionButton);
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Any toolbar command clears a pending download intent before the base handles the
            // item.
            CommandType = CommandTypes.None;

            return base.OnOptionsItemSelected(item);
        }

        public override void UpdateToolbarMenu(IMenu menu)
        {
            int size = menu.Size();

            base.UpdateToolbarMenu(menu);
        }

        public void OnPageScrollStateChanged(int state)
        {
            
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
 
        }

        /// <summary>
        /// Only SchemaPageViewModel pages affect selection. In Connection mode the flattened
        /// ConnectionDeviceList is searched, in Station mode the selected station's device list,
        /// and the first device whose ID equals the schema ID wins. It is assigned only when its ID
        /// differs from the current selection. Other modes change nothing, and UpdateFragment runs
        /// after every page change.
        /// </summary>
        public void OnPageSelected(int position)
        {
            var adapter = ViewPager.Adapter;
            object rawitem = adapter.GetRawItem(position);
            // model
            if (rawitem is SchemaPageViewModel)
            {
                SchemaObject schema = (rawitem as SchemaPageViewModel).Schema;

                // StationDevice
                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    case ConnectionMode.Connection:
                        foreach (StationDevice stationdevice in ConnectionDeviceList.Instance.FlattenDevices)
                        {
                            if (stationdevice.ID.Equals(schema.ID))
                            {
                                // device
                                if (ConnectionDeviceList.Instance.SelectedID != stationdevice.ID)
                                {
                                    ConnectionDeviceList.Instance.SelectedDevice = stationdevice;
                                }

                                break;
                            }
                        }
                        break;
                    case ConnectionMode.Station:
                        foreach (StationDevice stationdevice in StationsListObject.Instance.SelectedStation.DeviceList.FlattenDevices)
                        {
                            if (stationdevice.ID.Equals(schema.ID))
                            {
                                // device
                                if (StationsListObject.Instance.SelectedStation.DeviceList.SelectedID != stationdevice.ID)
                                {
                                    StationsListObject.Instance.SelectedStation.DeviceList.SelectedDevice = stationdevice;
                                }

                                break;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            UpdateFragment(null);
        }

        /// <summary>
        /// Scans SchemaPages in order and stops at the first page whose Schema compares equal with
        /// == to SelectedSchema. No match leaves the pager where it is, and an already-current page
        /// is not scrolled again.
        /// </summary>
        private void SelectPage(object args)
        {
            // SelectPage
            for (int index = 0; index < SchemaListObject.Instance.SchemaPages.Count; index++)
            {
                SchemaPageViewModel item = SchemaListObject.Instance.SchemaPages[index];

                if (item.Schema == SchemaListObject.Instance.SelectedSchema)
                {
                    if (ViewPager.CurrentItem != index)
                    {
                        // Is focused
                        ViewPager.SetCurrentItem(index, true);
                    }
                    
                    break;
                }
            }
        }

        /// <summary>
        /// Any exception from reading the toolbar menu is swallowed, so base.UpdateFragment always
        /// runs.
        /// </summary>
        public override void UpdateFragment(object args)
        {
            try
            {
                if (BaseToolbar != null)
                {
                    if (BaseToolbar.Menu.Size() > 0)
                    {
                        IMenu menu = BaseToolbar.Menu;
                    }
                }

            }
            catch
            {

            }
            base.UpdateFragment(args);
        }

        #region Dialog

        /// <summary>
        /// Each entry reads "label (converted type)" in the order of ActiveConnections. The
        /// preselected index is the position whose connection ID equals SelectedConnectionID and
        /// stays -1 when none matches. For any other id the dialog opens with an empty header and
        /// list. The choice returns through OnFinishValueDialog with the same id.
        /// </summary>
        private void ComboDialog(int id)
        {
            List<string> comboitems = new List<string>();
            string comboheader = "";
            int comboselectedindex = -1;

            int counter = 0;
            if (id == Resource.Id.connectionselectiontextview)
            {
                comboheader = LngMng.GetString("BaseType");


                ConnectionTypeValueConverter converter = new ConnectionTypeValueConverter();
                foreach (Commander.Core.Stations.Models.StationConnection item in Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections)
                {
                    comboitems.Add(string.Format("{0} ({1})", item.Label, converter.Convert(item.Connection.Type, null, null, null)));
                    if (item.Connection.ID == Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnectionID)
                    {
                        comboselectedindex = counter;
                    }
                    ++counter;
                }
            }

            _dialog = new ComboValueDialogFragment(this, id, comboheader, comboitems, comboselectedindex);
            _dialog.Show(Activity.SupportFragmentManager, Resources.GetString(Resource.String.ComboValueDialog_tag));
        }

        /// <summary>
        /// For combo dialogs, value is the chosen position as a string. With three active
        /// connections, "2" selects the third, and "3" fails the count check and changes nothing.
        /// Other dialog types go to the base.
        /// </summary>
        public override void OnFinishValueDialog(DialogTypes dialogtype, int id, string value)
        {
            if (dialogtype == DialogTypes.Combo)
            {
                int index = Convert.ToInt32(value);

                switch (id)
                {
                    case Resource.Id.connectionselectiontextview:
                        // device
                        if (index < Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections.Count)
                        {
                            Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection = Commander.Core.Stations.Models.StationsListObject.Instance.SelectedStation.ConnectionList.ActiveConnections.ElementAt(index);
                        }
                        break;
                        
                    default:
                        break;
                }
            }
            else
            {
                base.OnFinishValueDialog(dialogtype, id, value);
            }
        }
        #endregion

        #region File

        /// <summary>
        /// Empty hook; subclasses show their open-file UI here.
        /// </summary>
        public virtual void OpenFileDialog()
        {

        }

        /// <summary>
        /// Empty hook, reached through OnSaveFile_Dialog when the user answers Yes to saving
        /// changes.
        /// </summary>
        public virtual void SaveFileDialog()
        {

        }

        /// <summary>
        /// Empty hook for the chosen file name from open or save dialogs.
        /// </summary>
        public virtual void OnFinishFileDialog(DialogTypes dialogtype, string filename)
        {
  
        }
        #endregion

        #region Action

        /// <summary>
        /// An unmodified schema calls back with true at once. Otherwise a three-button prompt names
        /// FileLabel when FileName is set. Yes opens the save dialog without calling back, and the
        /// flow resumes only through OnSaved. No clears Modified and calls back with true. Cancel
        /// never calls back, so the pending command ends there.
        /// </summary>
        public void OnClose(SchemaObject schema, Action<bool> callback)
        {
            if (schema.Modified)
            {
                // Dialog confirmation
                IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

                string message;
                if (!string.IsNullOrEmpty(schema.FileName))
                {
                    message = string.Format(LngMng.GetString("MsgFileSaveChangesFilename"), schema.FileLabel);
                }
                else
                {
                    message = LngMng.GetString("MsgFileSaveChanges");
                }

                userInteraction.ConfirmThreeButtons(
                message,
                   new Action<ConfirmThreeButtonsResponse>(result =>
                   {
                       switch (result)
                       {
                           // Yes - SaveAs
                           case ConfirmThreeButtonsResponse.Yes:
                               OnSaveFile_Dialog();
                               break;
                           // No
                           case ConfirmThreeButtonsResponse.No:
                               schema.Modified = false;
                               callback(true);
                               break;
                           // Cancel
                           case ConfirmThreeButtonsResponse.Cancel:
                               break;
                       }
                   }),
                   LngMng.GetString("MsgTitleConfirmation"),
                   LngMng.GetString("ButtonYes"),
                   LngMng.GetString("ButtonNo"),
                   LngMng.GetString("ButtonCancel")
                   );
            }
            else
            {
                callback(true);
            }
        }

        /// <summary>
        /// Only a pending Download continues after a close; other command types stop here.
        /// </summary>
        public virtual void OnClosed(bool closed)
        {
            if (closed)
            {
                switch (CommandType)
                {
                    // Download
                    case CommandTypes.Download:
                        OnDownload_Download();
                        break;
                }
            }
        }

        public void OnSaveFile_Dialog()
        {
            SaveFileDialog();
        }

        /// <summary>
        /// Empty hook for writing the schema to the given file.
        /// </summary>
        public virtual void OnSaveFile_Save(string filename)
        {

        }

        // Informal
        public virtual void OnSaved(int result)
        {
             // A result of 0 counts as success: it shows the saved toast and resumes a pending
             // download. Any other value does neither.
             if (result == 0)
             {
                ShowToast(LngMng.GetString("MsgBaseSaved"), ToastLength.Short);

                switch (CommandType)
                {
                    // Download
                    case CommandTypes.Download:
                        OnDownload_Download();
                        break;
                }
             }
        }

        /// <summary>
        /// Download chain: OnDownload_Close marks Download, OnClose may prompt to save, then
        /// OnClosed or OnSaved calls OnDownload_Download.
        /// </summary>
        public void OnDownload()
        {
            OnDownload_Close();
        }

        /// <summary>
        /// CommandType is set before OnClose because an unmodified schema triggers the callback
        /// synchronously, and OnClosed must already see Download.
        /// </summary>
        private void OnDownload_Close()
        {
                // Action
                this._commandtype = CommandTypes.Download;

                // Open from server - Close
                OnClose(SchemaListObject.Instance.SelectedSchema, new Action<bool>(OnClosed));
        }



        /// <summary>
        /// Empty hook where subclasses perform the download once the selected schema is closed or
        /// saved.
        /// </summary>
        public virtual void OnDownload_Download()
        {

        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void OnDateTime()
        {
  
        }

        #endregion
    }
}
