/*
 * Edits three parts of the current schema's parameters in one overlay dialog: the common settings,
 * the storage interval table list and the additional time settings. Initialize builds an editor
 * object for each part and copies the schema's values into it. The table list and time settings
 * editors are created only when the schema has those sections, so otherwise they stay null and
 * every later use checks for that. Confirm writes each modified editor back into the schema and
 * calls UpdateSchema, then navigates with true. Back asks the user whether to accept any pending
 * changes.
 */
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.StorageIntervalTable;
using Commander.Core.Schema.Helper.Parameter.AdditionalTimeSettings;
using MvvmCross;
using MvvmCross.ViewModels;
using Commander.Core.Connection;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.UserInteraction;
using System.Threading.Tasks;
using Commander.Core.Connection.Helper.Constants;
using System;
using System.Text;
using Commander.Core.Schema.Models;
using Commander.Core.Base.ViewModels;
using MvvmCross.Navigation;
using Melvato.Core.Common.Models;
using Commander.Core.Overlay.Models;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayDialogStorageIntervalTableViewModel : OverlayDialogParameterBaseViewModel
    {
        #region "private"

        CommonSettingsObject _commonsettings;

        StorageIntervalTableListObject _storageintervaltablelist;

        AdditionalTimeSettingsObject _additionaltimesettings;

        #endregion "private"

        #region "public"

        public CommonSettingsObject CommonSettings
        {
            get { return _commonsettings; }
        }

        public StorageIntervalTableListObject StorageIntervalTableList
        {
            get { return _storageintervaltablelist; }
        }

        public AdditionalTimeSettingsObject AdditionalTimeSettings
        {
            get { return _additionaltimesettings; }
        }

        /// <summary>
        /// Read from and written to the shared OverlayObject instance rather than a field, so the
        /// advanced-settings flag outlives this dialog and every instance of it sees the same
        /// value.
        /// </summary>
        public bool StorageIntervalsAdvancedSettings
        {
            get { return OverlayObject.Instance.FlagStorageIntervalsAdvancedSettings; }
            set
            {
                OverlayObject.Instance.FlagStorageIntervalsAdvancedSettings = value;
                RaisePropertyChanged(() => StorageIntervalsAdvancedSettings);
            }
        }

        public OverlayDialogStorageIntervalTableViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // The common settings editor is always created, and Back and Confirm use it without a
            // null check. Schema.Parameter.CommonSettings must therefore be present when this
            // dialog initializes.
            _commonsettings = new CommonSettingsObject(Schema);
            _commonsettings.CopyParameterToEditor(Schema.Parameter.CommonSettings);

            // This section is optional. If it is absent, the editor stays null, and Back and
            // Confirm skip it.
            if(Schema.Parameter.StorageIntervalTableList!=null)
            {
                _storageintervaltablelist = new StorageIntervalTableListObject(Schema);
                _storageintervaltablelist.CopyParameterToEditor(Schema.Parameter.StorageIntervalTableList);
            }

            if (Schema.Parameter.AdditionalTimeSettings != null)
            {
                _additionaltimesettings = new AdditionalTimeSettingsObject(Schema);
                _additionaltimesettings.CopyParameterToEditor(Schema.Parameter.AdditionalTimeSettings);
            }
        }

        /// <summary>
        /// Any one modified editor is enough to trigger the prompt. For example, changing only the
        /// time settings still asks before leaving.
        /// </summary>
        public override async Task Back()
        {
            // parameter changed
            if ((_storageintervaltablelist != null && _storageintervaltablelist.Modified) || _commonsettings.Modified || (_additionaltimesettings != null && _additionaltimesettings.Modified))
            {
                // Yes commits through Confirm and No leaves without saving. Any other answer, such
                // as Cancel, matches no case, so the dialog stays open with its edits intact.
                switch (await Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgOverlayAcceptChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        await Confirm();
                        break;
                    case ConfirmThreeButtonsResponse.No:
                        await Navigate(false);
                        break;
                }
            }
            else
            {
                await Navigate(false);
            }
        }

        /// <summary>
        /// Only modified editors are copied back, so an untouched section keeps its schema values
        /// and its UpdateSchema is not called. The dialog still closes with true even when nothing
        /// was modified.
        /// </summary>
        public override async Task Confirm()
        {
            // parameter changed 
            if (_commonsettings.Modified)
            {
                Schema.Parameter.CommonSettings.CopyParameterFromEditor(_commonsettings);
                Schema.Parameter.CommonSettings.UpdateSchema(Schema);
            }

            // The schema section exists here because Initialize creates this editor only when the
            // section was present.
            if (_storageintervaltablelist != null && _storageintervaltablelist.Modified)
            {
                Schema.Parameter.StorageIntervalTableList.CopyParameterFromEditor(_storageintervaltablelist);
                Schema.Parameter.StorageIntervalTableList.UpdateSchema(Schema);
            }

            if (_additionaltimesettings != null && _additionaltimesettings.Modified)
            {
                Schema.Parameter.AdditionalTimeSettings.CopyParameterFromEditor(_additionaltimesettings);
                Schema.Parameter.AdditionalTimeSettings.UpdateSchema(Schema);
            }

            await Navigate(true);
        }

        #endregion "public"
    }
}
