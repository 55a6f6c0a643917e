/*
 * Runs an overlay dialog that edits one of the schema's lookup table lists, A or B, on a separate
 * editor object instead of the schema's own list. Prepare builds the editor from the schema and
 * the requested type. Initialize then loads the matching schema list into it. Confirm writes the
 * editor back into that list and refreshes the schema, but only when the editor reports changes.
 * Back asks the user whether to keep changes before closing. The caller receives true or false,
 * wrapped in ValueReference, through the close result.
 */
using Commander.Core.Base.ViewModels;
using Commander.Core.Schema.Helper.Parameter.LookupTable;
using Commander.Core.Schema.Helper.Parameter.LookupTable.Constants;
using Commander.Core.Schema.Models;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Services;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// The Boolean result is true when the dialog ends through Confirm, including Back answered
    /// with Yes, and false when Back discards the edits.
    /// </summary>
    public class OverlayDialogLookupTableViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<LookupTableNestedParameters, ValueReference<Boolean>>
    {
        #region Class members

        /// <summary>
        /// The view binds to this editor copy, so edits reach _schema only when Confirm copies them
        /// back.
        /// </summary>
        private LookupTableListObject _lookuptablelist;
        private SchemaObject _schema;

        #endregion

        #region Properties

        public LookupTableListObject LookupTableList
        {
            get { return _lookuptablelist; }
        }

        public SchemaObject Schema
        {
            get { return _schema; }
        }

        #endregion

        #region Constructors

        public OverlayDialogLookupTableViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {

        }

        #endregion

        #region Lifecycle

        public void Prepare(LookupTableNestedParameters parameter)
        {
            _schema = parameter.Schema;
            // Prepare must run before Initialize, because Initialize reads the editor's Type and
            // dereferences _schema.
            _lookuptablelist = new LookupTableListObject(_schema, parameter.Type);
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            // A type other than A or B leaves the editor as it was constructed, with no list
            // copied in.
            switch (_lookuptablelist.Type)
            {
                case LookupTableType.A:

                    _lookuptablelist.CopyParameterToEditor(_schema.Parameter.LookupTableListA);

                    break;

                case LookupTableType.B:

                    _lookuptablelist.CopyParameterToEditor(_schema.Parameter.LookupTableListB);

                    break;
            }
        }
        #endregion

        #region Navigation

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Only a task that is still pending is cancelled, so a caller awaiting a dialog that
            // was torn down without a Close result is released.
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
                // A new command is built on every read; allowConcurrentExecutions false stops a
                // second tap from starting Back while one is still running.
                return new MvxAsyncCommand(() =>
                {
                    return Back();
                }, null, false);
            }
        }
        private async Task Back()
        {
            if (_lookuptablelist.Modified)
            {
                // Cancel, or any other response, matches no case, so the dialog stays open and the
                // edits are kept.
                switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgOverlayAcceptChanges"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                {
                    case ConfirmThreeButtonsResponse.Yes:

                        // Yes reuses Confirm, so saving and the true result come from one path.
                        await Confirm();

                        break;

                    case ConfirmThreeButtonsResponse.No:

                        await Navigate(false);

                        break;
                }
            }
            else
                await Navigate(false);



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
            // When nothing changed, the write-back is skipped but the dialog still closes with
            // true.
            if (_lookuptablelist.Modified)
            {
                switch (_lookuptablelist.Type)
                {
                    case LookupTableType.A:

                        // The list is filled from the editor before UpdateSchema, so the schema is
                        // refreshed from the edited values.
                        _schema.Parameter.LookupTableListA.CopyParameterFromEditor(_lookuptablelist);
                        _schema.Parameter.LookupTableListA.UpdateSchema(_schema);

                        break;

                    case LookupTableType.B:

                        _schema.Parameter.LookupTableListB.CopyParameterFromEditor(_lookuptablelist);
                        _schema.Parameter.LookupTableListB.UpdateSchema(_schema);

                        break;
                }
            }

            await Navigate(true);
        }
        #endregion

        #region Navigate

        private async Task Navigate(Boolean result)
        {
            await NavigationService.Close(this, new ValueReference<Boolean>(result));
        }

        #endregion

        #endregion
    }
}
