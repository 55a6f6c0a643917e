using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Commander.Core.Schema.Helper.ParameterInfo.Items;
using Commander.Core.Schema.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// Base ViewModel for dialog pages
    /// </summary>
    public class OverlayDialogParameterBaseViewModel : ViewModelBase, IMvxViewModel<SchemaObject, ValueReference<bool>>
    {
        /// <summary>
        /// This is only set through Prepare, so it stays null if the dialog is opened without a
        /// schema. Confirm in derived classes checks for that.
        /// </summary>
        private SchemaObject _schema;
        private ParameterInfoItem _parameterinfo;

        /// <summary>
        /// Schema property
        /// </summary>
        public SchemaObject Schema
        {
            get
            {
                return _schema;
            }
        }
        /// <summary>
        /// Parameter info property
        /// </summary>
        public ParameterInfoItem ParameterInfo
        {
            get { return _parameterinfo; }
            set { _parameterinfo = value; RaisePropertyChanged(() => ParameterInfo); }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public OverlayDialogParameterBaseViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        { }

        /// <summary>
        /// Called when MvxNavigationService is called with this dialog view model
        /// </summary>
        public void Prepare(SchemaObject schema)
        {
            _schema = schema;
        }
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// Use back command to return to previous page
        /// </summary>
        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return Back(); });
            }
        }
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // The pending result task is cancelled only when the view is actually finishing and
            // the task has not already completed, so a close that delivered a result is not
            // overridden.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }
        /// <summary>
        /// Back action
        /// </summary>
        public virtual async Task Back()
        {
            // This is the default no-op. Derived dialogs override it to close with a result.
            await Task.Delay(0);
        }
        /// <summary>
        /// Use confirm command to confirm the operation, return to the calling page and pass result.
        /// </summary>
        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return Confirm(); });
            }
        }

        /// <summary>
        /// Confirm selection action
        /// </summary>
        public virtual async Task Confirm()
        {
            await Task.Delay(0);
        }
        /// <summary>
        /// Close dialog, return to previous page with given result.
        /// </summary>
        public async Task Navigate(bool result)
        {
            // Any dialog can close itself with an explicit true or false result, without having to
            // override Confirm or Back.
            await NavigationService.Close(this, new ValueReference<bool>(result));
        }

        /// <summary>
        /// ParamInfo command to expose parameter info of given parameter id
        /// </summary>
        public IMvxCommand<string> ParamInfoCommand
        {
            get
            {
                return new MvxCommand<string>((param) => { ParamInfo(param); });
            }
        }
        /// <summary>
        /// ParamInfo implementation
        /// </summary>
        /// <param name="id">parameter id</param>
        private void ParamInfo(string id)
        {
            // An empty or null id clears the shown info. A non-empty id requires Prepare to have
            // supplied a schema, otherwise _schema is null here.
            if (!string.IsNullOrEmpty(id))
                ParameterInfo = _schema.Parameter.ParameterInfoList.ParameterInfo(id);
            else
                ParameterInfo = null;
        }
    }
}
