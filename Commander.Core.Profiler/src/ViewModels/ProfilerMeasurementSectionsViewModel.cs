/*
 * Last wizard step before the measurement runs, covering sections. Next first makes sure the
 * passages have sections, or that the user chose to go on without them. Only when sections exist
 * does it then check for unsaved profile edits and save them if asked. Back returns to the profile
 * editor when the profile was created or imported in this run. Shortcuts map dialog columns to the
 * section commands.
 */
using System.Threading.Tasks;

namespace Commander.Core.Profiler.ViewModels
{
    /// <summary>
    /// Class ProfilerMeasurementSectionsViewModel.
    /// Implements the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    /// </summary>
    /// <seealso cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    public class ProfilerMeasurementSectionsViewModel : ProfilerMeasurementBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementSectionsViewModel" /> class.
        /// </summary>
        public ProfilerMeasurementSectionsViewModel(MvvmCross.Navigation.IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        /// <summary>
        /// Initialize as an asynchronous operation.
        /// </summary>
        /// <returns>Task.</returns>
        public override async Task Initialize()
        {
            await base.Initialize();
        }
        /// <summary>
        /// Nexts this instance.
        /// </summary>
        /// <returns>Task.</returns>
        internal override async Task Next()
        {
            // next starts true, so a measurement that already has sections and an unmodified
            // profile advances with no prompt at all.
            bool next = true;
            bool save = false;
            // Without sections, Create Sections opens the multiple-section dialog and stays,
            // Continue proceeds without sections, Cancel stays.
            if (Measurement.PassagesList.SectionsCount == 0)
            {
                // next is reset so that only Continue lets the wizard go on; Create Sections runs
                // the dialog command but leaves the wizard on this step.
                next = false;
                var result = await MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmThreeButtonsAsync(LngMng.GetString("MsgProfilerNoSections"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonCreateSections"), LngMng.GetString("ButtonContinue"), LngMng.GetString("ButtonCancel"));
                // Yes, No and Cancel stand for Create Sections, Continue and Cancel, following the
                // order of the buttons passed to ConfirmThreeButtonsAsync.
                switch (result)
                {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Cancel:
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        SectionAddMultipleCommand.Execute();
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        next = true;
                        break;
                }
            }
            else if (Profile.Modified)
            {
                // This check is reached only when sections exist, so choosing Continue without
                // sections skips the save prompt even for a modified profile. The message switches
                // to the not-saved wording when the profile has no FileName.
                string s = LngMng.GetString("MsgProfilerProfileChangedSave");
                if (string.IsNullOrEmpty(((Database.Models.Items.Database.DatabaseBaseObject)Profile).FileName))
                {
                    s = LngMng.GetString("MsgProfilerProfileNotSavedSave");
                }
                Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse result = await MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmThreeButtonsAsync(s, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
                switch (result)
                {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        save = true;
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        // No clears Modified, so neither a later Next nor another step that checks
                        // the flag asks again about the same edits.
                        Profile.Modified = false;
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Cancel:
                        next = false;
                        break;
                }
            }
            // A failed save (non-zero result) blocks the step change.
            if ((next) && (save))
            {
                int result = await ProfileSave();
                if (result != 0)
                {
                    next = false;
                }
            }
            // The base step is reached only if no branch cleared next: sections exist or Continue
            // was chosen, the save prompt was not cancelled, and any save returned 0.
            if (next)
                await base.Next();
        }
        /// <summary>
        /// Backs this instance.
        /// </summary>
        /// <returns>Task.</returns>
        internal override async Task Back()
        {
            // If the profile was created or imported in this run, Back reopens its editor instead
            // of the profile selection.
            if (Dialog.FlagEditProfile)
            {
                // Here base.Back is not called, so the normal previous step is skipped and the
                // profile editor opens instead.
                ProfileEditCommand.Execute();
            }
            else
                await base.Back();
        }
        /// <summary>
        /// Called when [shortcut].
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal override void OnShortcut(object args)
        {
            // Columns 1 to 5 run add, insert, remove, add multiple and remove all sections. The
            // base handler still runs afterwards for shortcuts not matched here.
            switch (args as string)
            {
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1:
                    SectionAddCommand.Execute();
                    break;
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2:
                    SectionInsertCommand.Execute();
                    break;
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3:
                    SectionRemoveCommand.Execute();
                    break;
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_4:
                    SectionAddMultipleCommand.Execute();
                    break;
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_5:
                    SectionRemoveAllCommand.Execute();
                    break;
            }
            base.OnShortcut(args);
        }
    }
}
