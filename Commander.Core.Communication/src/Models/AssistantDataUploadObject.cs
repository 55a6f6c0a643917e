/*
 * Drives a step-by-step wizard that picks a file, picks or creates a web target (webserver or FTP)
 * and uploads the file, with all lasting state kept in the shared DataUploadModel singleton. The
 * constructor builds four enum-to-label dictionaries that back pick lists, and the Selected*
 * properties translate between those lists and either the model's selected type or fields of the
 * current item. The step overrides from AssistantBaseObject add, insert and remove pages and
 * toggle Back/Next, while the commands insert item pages and then advance. The _item field is
 * shared across these paths: it is taken from the model's selection, or created fresh once a type
 * is chosen. Upload runs asynchronously and turns its numeric result into finish texts before
 * moving on.
 */
using Commander.Core.Base.Converters;
using Commander.Core.Data.Models;
using Commander.Core.Communication.Helpers.Constants;
using MvvmCross.Converters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Web.Items;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Commander.Core.Communication.Models
{
    public class AssistantDataUploadObject : AssistantBaseObject
    {
        /// <summary>
        /// Item the detail pages and upload step work on; reassigned from Model.SelectedItem on the
        /// Items and Upload steps and in EditItem, or replaced by a new blank item in FinalizeStep.
        /// </summary>
        private WebItem _item;
        /// <summary>
        /// Filled once in the constructor; readonly keeps the dictionary instances fixed so
        /// bindings keep seeing the same objects.
        /// </summary>
        private readonly Dictionary<WebTypes, string> _typeslist;
        private readonly Dictionary<WebSecureTypes, string> _securetypeslist;
        private readonly Dictionary<WebFtpModes, string> _ftpmodeslist;
        private readonly Dictionary<WebFtpTypes, string> _ftptypeslist;
        #region Public Properties
        /// <summary>
        /// A singleton, so file name, selected type, items and cancellation token are shared with
        /// any other user of DataUploadModel.Instance.
        /// </summary>
        public DataUploadModel Model => DataUploadModel.Instance;
        public WebItem Item => _item;
        public Dictionary<WebTypes, string> TypesList => _typeslist;
        public KeyValuePair<WebTypes, string> SelectedType
        {
            get
            {
                // Returning the pair stored in the list, rather than a new one, lets a bound
                // selector match it against its items.
                foreach (KeyValuePair<WebTypes, string> item in TypesList)
                {
                    if (item.Key == Model.SelectedType)
                    {
                        return item;
                    }
                }
                // Fallback for a type missing from the list, such as WebTypes.None, which the
                // constructor leaves out; the label comes from the same converter.
                WebTypesValueConverter converter = new WebTypesValueConverter();
                return new KeyValuePair<WebTypes, string>(Model.SelectedType, (string)converter.Convert(Model.SelectedType, null, null, null));
            }
            set
            {
                Model.SelectedType = value.Key;
                RaisePropertyChanged(() => SelectedType);
                // On the Items page Next depends on the model's selection, so it is re-evaluated
                // after the type changes.
                if (Step == AssistantSteps.DataUploadItems)
                {
                    StepNextEnabled = (Model.SelectedItem != null);
                }
            }
        }
        public Dictionary<WebSecureTypes, string> SecureTypesList => _securetypeslist;
        /// <summary>
        /// Reads and writes Secure on Item cast to WebItemWebserver, so it is only meaningful while
        /// the current item is a webserver item; the setter raises no change notification.
        /// </summary>
        public KeyValuePair<WebSecureTypes, string> SelectedSecureType
        {
            get
            {
                foreach (KeyValuePair<WebSecureTypes, string> item in SecureTypesList)
                {
                    if (item.Key == (Item as WebItemWebserver).Secure)
                    {
                        return item;
                    }
                }
                WebSecureTypesValueConverter converter = new WebSecureTypesValueConverter();
                return new KeyValuePair<WebSecureTypes, string>((Item as WebItemWebserver).Secure, (string)converter.Convert((Item as WebItemWebserver).Secure, null, null, null));
            }
            set
            {
                (Item as WebItemWebserver).Secure = value.Key;
            }
        }
        public Dictionary<WebFtpModes, string> FtpModesList => _ftpmodeslist;
        /// <summary>
        /// Same lookup-then-fallback pattern as SelectedType, applied to the FTP mode of Item cast
        /// to WebItemFtp.
        /// </summary>
        public KeyValuePair<WebFtpModes, string> SelectedFtpMode
        {
            get
            {
                foreach (KeyValuePair<WebFtpModes, string> item in FtpModesList)
                {
                    if (item.Key == (Item as WebItemFtp).FtpMode)
                    {
                        return item;
                    }
                }
                WebFtpModesValueConverter converter = new WebFtpModesValueConverter();
                return new KeyValuePair<WebFtpModes, string>((Item as WebItemFtp).FtpMode, (string)converter.Convert((Item as WebItemFtp).FtpMode, null, null, null));
            }
            set
            {
                (Item as WebItemFtp).FtpMode = value.Key;
            }
        }
        public Dictionary<WebFtpTypes, string> FtpTypesList => _ftptypeslist;
        /// <summary>
        /// FtpTypesList omits WebFtpTypes.None, so an item whose type is None is served by the
        /// converter fallback below.
        /// </summary>
        public KeyValuePair<WebFtpTypes, string> SelectedFtpType
        {
            get
            {
                foreach (KeyValuePair<WebFtpTypes, string> item in FtpTypesList)
                {
                    if (item.Key == (Item as WebItemFtp).FtpType)
                    {
                        return item;
                    }
                }
                WebFtpTypesValueConverter converter = new WebFtpTypesValueConverter();
                return new KeyValuePair<WebFtpTypes, string>((Item as WebItemFtp).FtpType, (string)converter.Convert((Item as WebItemFtp).FtpType, null, null, null));
            }
            set
            {
                (Item as WebItemFtp).FtpType = value.Key;
            }
        }
        #endregion
        #region Constructors, Destructors
        /// <summary>
        /// Each list is built by enumerating the enum with Enum.GetValues and asking the matching
        /// value converter for its display text.
        /// </summary>
        public AssistantDataUploadObject(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
            _typeslist = new Dictionary<WebTypes, string>();
            WebTypesValueConverter typesconverter = new WebTypesValueConverter();
            foreach (WebTypes type in System.Enum.GetValues(typeof(WebTypes)))
            {
                // Excluding None keeps it out of the pick list and out of _typeslist.Count, which
                // NewItem uses to decide whether the type-chooser page is needed.
                if (type != WebTypes.None)
                {
                    _typeslist.Add(type, (string)typesconverter.Convert(type, null, null, null));
                }
            }
            _securetypeslist = new Dictionary<WebSecureTypes, string>();
            WebSecureTypesValueConverter securetypesconverter = new WebSecureTypesValueConverter();
            foreach (WebSecureTypes type in System.Enum.GetValues(typeof(WebSecureTypes)))
            {
                // Unlike the type lists, every secure type and FTP mode is offered, with no None
                // filter.
                _securetypeslist.Add(type, (string)securetypesconverter.Convert(type, null, null, null));
            }
            _ftpmodeslist = new Dictionary<WebFtpModes, string>();
            WebFtpModesValueConverter ftpmodesconverter = new WebFtpModesValueConverter();
            foreach (WebFtpModes mode in System.Enum.GetValues(typeof(WebFtpModes)))
            {
                _ftpmodeslist.Add(mode, (string)ftpmodesconverter.Convert(mode, null, null, null));
            }
            _ftptypeslist = new Dictionary<WebFtpTypes, string>();
            WebFtpTypesValueConverter ftptypesconverter = new WebFtpTypesValueConverter();
            foreach (WebFtpTypes type in System.Enum.GetValues(typeof(WebFtpTypes)))
            {
                if (type != WebFtpTypes.None)
                {
                    _ftptypeslist.Add(type, (string)ftptypesconverter.Convert(type, null, null, null));
                }
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Only during the upload step is the model's token signalled, and only once; the base
        /// cancellation runs in every case.
        /// </summary>
        public override bool ManualCancel()
        {
            if ((Step == AssistantSteps.DataUploadUpload) && !Model.CancellationTokenSource.IsCancellationRequested)
            {
                Model.CancellationTokenSource.Cancel();
            }
            return base.ManualCancel();
        }
        public override void InitializeSteps()
        {
            base.InitializeSteps();
            // The list is rebuilt from scratch with just the four fixed pages; item detail pages
            // are inserted later on demand.
            Steps.Clear();
            if (Job == AssistantJobs.DataUpload)
            {
                AddStep(AssistantSteps.DataUploadFile);
                AddStep(AssistantSteps.DataUploadItems);
                AddStep(AssistantSteps.DataUploadUpload);
                AddStep(AssistantSteps.FinishCompleted);
                // Next starts enabled only when a file name is already known, e.g. when returning
                // to the wizard with a file still selected.
                StepNextEnabled = (!string.IsNullOrEmpty(Model.FileName));
            }
            RaisePropertyChanged(() => Steps);
        }
        /// <summary>
        /// Runs when leaving a step; returning false keeps the wizard on the current page and skips
        /// the base handling.
        /// </summary>
        public override bool FinalizeStep(bool isnext)
        {
            switch (Step)
            {
                case AssistantSteps.DataUploadFile:
                    // Any nonzero result from Model.Open blocks leaving the file page.
                    if (Model.Open() != 0)
                    {
                        return false;
                    }
                    break;
                case AssistantSteps.DataUploadItemNew:
                    if (isnext)
                    {
                        // Both detail pages are removed first so going back and forth on the
                        // chooser never leaves two of them queued.
                        RemoveSteps(AssistantSteps.DataUploadItemWebserver, AssistantSteps.DataUploadItemFtp);
                        // For a type other than Webserver or Ftp no page is inserted and _item
                        // keeps its previous value.
                        switch (Model.SelectedType)
                        {
                            case WebTypes.Webserver:
                                InsertStep(AssistantSteps.DataUploadItemWebserver);
                                _item = new WebItemWebserver();
                                break;
                            case WebTypes.Ftp:
                                _item = new WebItemFtp();
                                InsertStep(AssistantSteps.DataUploadItemFtp);
                                break;
                        }
                    }
                    break;
            }
            return base.FinalizeStep(isnext);
        }
        /// <summary>
        /// On a detail page, confirming saves the item; on success the wizard jumps back to the
        /// Items list, and either way returns false so the base confirmation does not run.
        /// </summary>
        public override bool ConfirmStep(bool confirm)
        {
            switch (Step)
            {
                case AssistantSteps.DataUploadItemWebserver:
                case AssistantSteps.DataUploadItemFtp:
                    if (confirm)
                    {
                        if (Model.SaveItem(_item))
                        {
                            Step = AssistantSteps.DataUploadItems;
                        }
                        return false;
                    }
                    break;
            }
            return base.ConfirmStep(confirm);
        }
        /// <summary>
        /// Runs on entering a step, before the base logic.
        /// </summary>
        public override void PerformStep()
        {
            switch (Step)
            {
                case AssistantSteps.DataUploadItems:
                    _item = Model.SelectedItem;
                    // Clearing the inserted pages means a later New or Edit starts from the fixed
                    // step list again.
                    RemoveSteps(AssistantSteps.DataUploadItemNew, AssistantSteps.DataUploadItemWebserver, AssistantSteps.DataUploadItemFtp);
                    StepNextEnabled = (Model.SelectedItem != null);
                    break;
                case AssistantSteps.DataUploadUpload:
                    _item = Model.SelectedItem;
                    StepNextEnabled = false;
                    // Back and Next stay locked while the upload runs; Upload re-enables Next when
                    // it finishes.
                    StepBackEnabled = false;
                    // Not awaited, so base.PerformStep runs while the upload is still in progress.
                    Upload();
                    break;
            }
            base.PerformStep();
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each read of a command property builds a new command instance.
        /// </summary>
        public MvxCommand OpenFileCommand => new MvxCommand(() =>
        {
            OpenFile();
        });
        private void OpenFile()
        {
            Model.SelectFile();
            StepNextEnabled = (!string.IsNullOrEmpty(Model.FileName));
        }
        public MvxCommand NewItemCommand => new MvxCommand(() =>
        {
            NewItem();
        });
        private void NewItem()
        {
            // With more than one type, the chooser page comes first and the webserver page is
            // queued; FinalizeStep on the chooser then swaps in the page for the chosen type.
            if (_typeslist.Count > 1)
            {
                InsertSteps(AssistantSteps.DataUploadItemNew, AssistantSteps.DataUploadItemWebserver);
            }
            else
            {
                InsertStep(AssistantSteps.DataUploadItemWebserver);
            }
            StepNext();
        }
        public MvxCommand EditItemCommand => new MvxCommand(() =>
        {
            EditItem();
        });
        /// <summary>
        /// The detail page inserted depends on the selected item's type; StepNext is called even
        /// when neither case matches.
        /// </summary>
        private void EditItem()
        {
            _item = Model.SelectedItem;
            switch (Item.Type)
            {
                case WebTypes.Webserver:
                    InsertStep(AssistantSteps.DataUploadItemWebserver);
                    break;
                case WebTypes.Ftp:
                    InsertStep(AssistantSteps.DataUploadItemFtp);
                    break;
            }
            StepNext();
        }
        public IMvxAsyncCommand DeleteItemCommand => new MvxAsyncCommand(() =>
        {
            return DeleteItem();
        });
        private async Task DeleteItem()
        {
            await Model.DeleteItem(Model.SelectedItem);
            // Next is re-checked because deletion may leave no selection, which disables it.
            StepNextEnabled = (Model.SelectedItem != null);
        }

        /// <summary>
        /// async void: the caller cannot await it, so the finish page texts are set only once
        /// Model.Upload completes.
        /// </summary>
        private async void Upload()
        {
            int result = await Model.Upload();
            switch (result)
            {
                // 0 is success; the listed negative codes each map to fixed resource texts.
                case 0:
                    TextCaption = LngMng.GetString("AssistantTitleFinishDataUploaded");
                    TextInfo = LngMng.GetString("AssistantInfoFinishDataUploaded");
                    break;
                case -131:
                    TextCaption = LngMng.GetString("AssistantTitleFinishMDSStationUnknown");
                    TextInfo = LngMng.GetString("AssistantInfoFinishMDSStationUnknown");
                    break;
                case -132:
                    TextCaption = LngMng.GetString("AssistantTitleFinishWebReceiveError");
                    TextInfo = LngMng.GetString("AssistantInfoFinishWebReceiveError");
                    break;
                case -133:
                    TextCaption = LngMng.GetString("AssistantTitleFinishWebException");
                    TextInfo = LngMng.GetString("AssistantInfoFinishConnectionNotPossible");
                    break;
                case -134:
                    TextCaption = LngMng.GetString("AssistantTitleFinishWebException");
                    TextInfo = LngMng.GetString("AssistantInfoFinishFtpFileOrFolderInvalid");
                    break;
                case -135:
                    TextCaption = LngMng.GetString("AssistantTitleFinishWebException");
                    TextInfo = LngMng.GetString("AssistantInfoFinishFtpLogin");
                    break;
                // Here and in the default case the numeric code is appended, e.g. a result of -150
                // shows the exception text followed by " (-150)".
                case -130:
                    TextCaption = LngMng.GetString("AssistantTitleFinishWebException");
                    TextInfo = string.Format("{0} ({1})", LngMng.GetString("AssistantInfoFinishException"), result);
                    break;
                case -121:
                    TextCaption = LngMng.GetString("AssistantTitleFinishWebResponse");
                    TextInfo = string.Format("{0} ({1})", LngMng.GetString("AssistantInfoFinishException"), result);
                    break;
                default:
                    TextCaption = LngMng.GetString("AssistantTitleFinishException");
                    TextInfo = string.Format("{0} ({1})", LngMng.GetString("AssistantInfoFinishException"), result);
                    break;
            }
            // Next was disabled in PerformStep, so it is re-enabled before StepNext moves on to
            // the completion page.
            StepNextEnabled = true;
            StepNext();
        }
        #endregion
    }
}
