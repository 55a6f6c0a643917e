/*
 * View models behind the modal dialogs: a button list that returns the chosen item's Id, a check
 * list that returns confirm or back as a bool, an error display and a text file viewer. Each gets
 * its input through MvvmCross's Prepare, which runs before Initialize. The two list dialogs pass a
 * result back to the awaiting navigation caller when they close.
 */
using System;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Common.Helpers.File;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Base.ViewModels
{
    public class DialogButtonListViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<DialogListObject, ValueReference<int>>
    {
        #region Members, Properties

        private DialogListObject _dialoglist = null;
        public DialogListObject DialogList => _dialoglist;

        #endregion
        #region Construction, MvvmCross

        public DialogButtonListViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }

        /// <summary>
        /// Must receive a non-null list, since Initialize iterates it.
        /// </summary>
        public void Prepare(DialogListObject parameter)
        {
            _dialoglist = parameter;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Every item's click is wired to DoButtonClick, so clicking any item closes the
            // dialog.
            foreach (DialogListItem item in _dialoglist.List)
            {
                item.OnClick += DoButtonClick;
            }
        }

        #endregion
        #region Overrides

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // If the view finishes before a result was set, the awaiting caller's task is
            // cancelled rather than left pending.
            if (viewFinishing && CloseCompletionSource != null
                && !CloseCompletionSource.Task.IsCompleted
                && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource.TrySetCanceled();
            }
            base.ViewDestroy(viewFinishing);
        }

        #endregion
        #region Commands

        public IMvxAsyncCommand BackCommand => new MvxAsyncCommand(() => Back());

        private async Task Back()
        {
            // Closing through Back returns -1 where an item Id would otherwise be.
            await NavigationService.Close<ValueReference<int>>(this, new ValueReference<int>(-1));
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// The close is started without being awaited, and a sender that is not a DialogListItem
        /// leaves the dialog open.
        /// </summary>
        public virtual void DoButtonClick(object sender, EventArgs e)
        {
            // Close dialog
            if (sender is DialogListItem value)
            {
                NavigationService.Close<ValueReference<int>>(this, new ValueReference<int>(value.Id));
            }
        }

        #endregion
    }

    /// <summary>
    /// Items are not wired to close this dialog; only Back and Confirm close it, returning false
    /// and true respectively.
    /// </summary>
    public class DialogCheckListViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<DialogListObject, ValueReference<bool>>
    {
        #region Members, Properties

        private DialogListObject _dialoglist = null;
        public DialogListObject DialogList => _dialoglist;

        #endregion
        #region Construction, MvvmCross

        public DialogCheckListViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }

        public void Prepare(DialogListObject parameter)
        {
            _dialoglist = parameter;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        #endregion
        #region Overrides

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Same cancellation rule as the button list.
            if (viewFinishing && CloseCompletionSource != null
                && !CloseCompletionSource.Task.IsCompleted
                && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource.TrySetCanceled();
            }
            base.ViewDestroy(viewFinishing);
        }

        #endregion
        #region Commands

        public IMvxAsyncCommand BackCommand => new MvxAsyncCommand(() => Back());
        public IMvxAsyncCommand ConfirmCommand => new MvxAsyncCommand(() => Confirm());

        private async Task Back()
        {
            await NavigationService.Close<ValueReference<bool>>(this, new ValueReference<bool>(false));
        }

        private async Task Confirm()
        {
            await NavigationService.Close<ValueReference<bool>>(this, new ValueReference<bool>(true));
        }

        #endregion
    }

    /// <summary>
    /// Shows the ErrorDialogObject given to Prepare and closes without a result.
    /// </summary>
    public class DialogErrorViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<ErrorDialogObject>
    {
        #region Members, Properties

        private ErrorDialogObject _errorobject = null;
        public ErrorDialogObject ErrorObject => _errorobject;

        #endregion
        #region Construction, MvvmCross

        public DialogErrorViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }

        public void Prepare(ErrorDialogObject parameter)
        {
            _errorobject = parameter;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        #endregion
        #region Commands

        public IMvxAsyncCommand BackCommand => new MvxAsyncCommand(() => Back());

        private async Task Back()
        {
            await NavigationService.Close(this);
        }

        #endregion
    }

    public class DialogTextFileViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<string>
    {
        #region Members, Properties

        private string _filename = string.Empty;
        private string _text = string.Empty;
        public string Text => _text;

        #endregion
        #region Construction, MvvmCross

        public DialogTextFileViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
        }

        public void Prepare(string parameter)
        {
            _filename = parameter;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Text is filled once here from the file name stored by Prepare, and it raises no
            // property change of its own.
            _text = FileHelper.ReadFile(_filename);
        }

        #endregion
        #region Commands

        public MvxCommand BackCommand => new MvxCommand(() => Back());

        private void Back()
        {
            // The close is started without being awaited, unlike the async Back commands of the
            // other dialogs.
            NavigationService.Close(this);
        }

        #endregion
    }
}
