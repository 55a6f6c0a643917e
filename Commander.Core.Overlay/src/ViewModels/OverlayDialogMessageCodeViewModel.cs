/*
 * Runs an overlay dialog that lets the user pick a message code from the codes built from the
 * schema's messages table. Initialize fills the code dictionary and preselects its first entry.
 * SelectedCode maps the combo selection onto Code, and Code notifies the view about both
 * properties. Confirm closes with the current code, and Back closes with null.
 */
using Commander.Core.Base.ViewModels;
using Commander.Core.Schema.Helper.Parameter.MessagesTable.Lists;
using Commander.Core.Schema.Models;
using MvvmCross.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayDialogMessageCodeViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<SchemaObject, string>
    {
        #region Class members

        private SchemaObject _schema;
        private string _code;
        /// <summary>
        /// The keys are codes, and the dictionary is built in Initialize, so SelectedCode and Code
        /// bindings depend on Initialize having run.
        /// </summary>
        private Dictionary<string, string> _codescomboitems;

        #endregion

        #region Properties


        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged(() => Code);
                // SelectedCode is derived from _code, so the combo binding has to be refreshed
                // whenever Code changes.
                RaisePropertyChanged(() => SelectedCode);
            }
        }

        public Dictionary<string, string> CodesComboItems
        {
            get { return _codescomboitems; }
        }

        public KeyValuePair<string, string> SelectedCode
        {
            get
            {
                // This is a linear search by key. For example, if Code is "X" and no key equals
                // "X", the getter returns the first pair while _code stays "X".
                foreach (KeyValuePair<string, string> p in _codescomboitems)
                {
                    if (p.Key == _code)
                        return p;
                }

                // First throws InvalidOperationException when the dictionary is empty.
                return _codescomboitems.First();
            }
            set
            {
                Code = value.Key;
            }
        }

        #endregion

        #region Constructors

        public OverlayDialogMessageCodeViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {

        }
        #endregion

        #region Lifecycle

        public virtual void Prepare(SchemaObject schema)
        {
            _schema = schema;
        }
        public async override Task Initialize()
        {
            await base.Initialize();
            // This uses the schema stored by Prepare, so Prepare has to run first.
            _codescomboitems = new MessagesTableContentCodesList(_schema);

            // Assigning through the setter sets Code to the first key and raises change
            // notifications for both Code and SelectedCode.
            SelectedCode = _codescomboitems.First();
        }
        #endregion

        #region Navigation

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }
        #endregion

        #region Commands

        #region Back

        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Back();
                }, null, false);
            }
        }

        private async Task Back()
        {
            // A null result tells the caller that no code was chosen.
            await NavigationService.Close(this, null);
        }
        #endregion

        #region Confirm

        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Confirm();
                }, null, false);
            }
        }

        private async Task Confirm()
        {
            // The result is the last value assigned to Code, even when that value is not a key in
            // CodesComboItems.
            await NavigationService.Close(this, _code);
        }
        #endregion

        #endregion
    }
}
