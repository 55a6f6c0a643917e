/*
 * Edits the analog settings of a measurement table in a modal dialog that returns a
 * ValueReference<bool>. Prepare receives the schema and the table list. Initialize builds a
 * separate AnalogSettingsObject editor from the schema and copies the table's current analog
 * settings into it, so all edits land on the editor. Confirm writes the editor back into the table
 * only if it was modified, then closes with true. Back asks whether to keep changes when the
 * editor is modified; otherwise it closes with false. ParamInfo looks up help for a parameter ID
 * in the schema.
 */
#region NameSpaces

using System;
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.ParameterInfo.Items;
using Commander.Core.Schema.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

#endregion

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayDialogAnalogSettingsViewModel : ViewModelBase, IMvxViewModelResult<ValueReference<bool>>, IMvxViewModel<MeasurementNestedParameters>, IMvxViewModel<MeasurementNestedParameters, ValueReference<bool>>
    {
        #region Properties

        // aktuelle Anlagenkonfiguration
        private AnalogSettingsObject _analogsettings;
        public AnalogSettingsObject AnalogSettings
        {
            get { return _analogsettings; }
        }

        // aktuelle Schema
        private SchemaObject _schema;
        public SchemaObject Schema
        {
            get { return _schema; }
        }

        // aktuelle Messtabelle
        private Commander.Core.Schema.Helper.Parameter.MeasurementTable.MeasurementTableListObject _measurementtablelist;

        // Parameter-Attribute
        private ParameterInfoItem _parameterinfo;
        /// <summary>
        /// Raises a change notification on every assignment, including null, so bindings update
        /// both when help is shown and when it is cleared.
        /// </summary>
        public ParameterInfoItem ParameterInfo
        {
            set
            {
                _parameterinfo = value;
                RaisePropertyChanged(() => ParameterInfo);
            }
            get
            {
                return _parameterinfo;
            }
        }

        #endregion
        #region Creator

        public OverlayDialogAnalogSettingsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// Runs before Initialize, which reads both fields. If it is not called, both stay null.
        /// </summary>
        public void Prepare(MeasurementNestedParameters parameters)
        {
            _schema = parameters.Schema;
            _measurementtablelist = parameters.MeasurementTableList;
        }

        #endregion
        #region Initialize

        public override async Task Initialize()
        {
            // Initialisieren 
            await base.Initialize();

            // aktuelle Anlagenkonfiguration
            _analogsettings = new AnalogSettingsObject(_schema);
            // The editor is filled from the table's AnalogSettings. Writing back happens only in
            // Confirm, through CopyParameterFromEditor.
            _analogsettings.CopyParameterToEditor(_measurementtablelist.AnalogSettings);

        }

        #endregion
        #region MVVMCross

        /// <summary>
        /// When the dialog closes with a result, this source carries that result to the caller that
        /// awaits the dialog.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { set; get; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // If the view is torn down while finishing and no result was set, the task is
            // cancelled, so a caller awaiting this dialog does not wait forever. TrySetCanceled
            // does not throw if the task completed in the meantime.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted &&
                !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }

        #endregion      
        #region Back

        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Back());
            }
        }

        private async Task Back()
        {
            // Confirm
            if (_analogsettings.Modified)
            {
                // Yes saves through Confirm and closes with true. No closes with false and drops
                // the editor. Cancel keeps the dialog open.
                switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgOverlayAcceptChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                {
                    case ConfirmThreeButtonsResponse.Yes:
                        await Confirm();
                        break;
                    case ConfirmThreeButtonsResponse.No:
                        await Navigate(false);
                        break;
                    case ConfirmThreeButtonsResponse.Cancel:
                        break;
                }
            }
            else
            {
                await Navigate(false);
            }
        }

        #endregion
        #region Confirm

        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Confirm());
            }
        }

        private async Task Confirm()
        {
            if (_analogsettings.Modified)
            {
                _measurementtablelist.AnalogSettings.CopyParameterFromEditor(_analogsettings);
                // The table's own Modified flag is set explicitly, so the table list records the
                // change.
                _measurementtablelist.AnalogSettings.Modified = true;
            }
            // Closes with true even when nothing was modified, so true means confirmed, not
            // necessarily changed.
            await Navigate(true);
        }

        #endregion
        #region Navigate 

        private async Task Navigate(bool result)
        {
            // The bool is wrapped in ValueReference because that is the declared result type the
            // caller awaits.
            await this.NavigationService.Close(this, new ValueReference<bool>(result));
        }

        #endregion
        #region ParamInfo

        // Info 
        public IMvxCommand<string> ParamInfoCommand
        {
            get
            {
                return new MvxCommand<string>((param) => ParamInfo(param));
            }
        }

        private void ParamInfo(string id)
        {
            // A null or empty ID clears ParameterInfo. Any other ID gets its entry from the
            // schema's parameter info list.
            if (!string.IsNullOrEmpty(id))
            {
                ParameterInfo = _schema.Parameter.ParameterInfoList.ParameterInfo(id);
            }
            else
            {
                ParameterInfo = null;
            }
        }

        #endregion

    }

}
