/*
 * Drives the step where the measurement's profile is edited, enabling Next at start only when the
 * profile is valid. Leaving the step forward or back goes through CheckSave, which may prompt
 * about an unset zero point, prompt to save changes, save, and set LevelStartFromProfileZPos; it
 * returns whether the step may be left. Shortcuts map column 1 to saving and column 2 to adding a
 * point in Points or Shape mode.
 */
using Commander.Core.Profile.Helper;
using Constants = Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models.Items;
using System.Linq;
using System.Threading.Tasks;

namespace Commander.Core.Profiler.ViewModels
{
    /// <summary>
    /// Class ProfilerMeasurementProfileViewModel.
    /// Implements the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    /// </summary>
    /// <seealso cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    public class ProfilerMeasurementProfileViewModel : ProfilerMeasurementBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilerMeasurementProfileViewModel"/> class.
        /// </summary>
        /// <param name="navigationservice">The navigation service.</param>
        public ProfilerMeasurementProfileViewModel(MvvmCross.Navigation.IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        /// <summary>
        /// Initialize as an asynchronous operation.
        /// </summary>
        /// <returns>Task.</returns>
        public override async Task Initialize()
        {
            await base.Initialize();

            // Next is enabled from Profile.Valid once, when the step initializes.
            Dialog.StepNextEnabled = Profile.Valid;
        }
        /// <summary>
        /// Nexts this instance.
        /// </summary>
        /// <returns>Task.</returns>
        internal override async Task Next()
        {
            // Next and Back share CheckSave, so leaving in either direction goes through the same
            // prompts and save.
            bool _next = await CheckSave();
            if (_next)
                await base.Next();
        }
        /// <summary>
        /// Backs this instance.
        /// </summary>
        /// <returns>Task.</returns>
        internal override async Task Back()
        {
            bool _next = await CheckSave();
            if (_next)
                await base.Back();
        }

        /// <summary>
        /// Checks the save.
        /// </summary>
        /// <returns>Task&lt;System.Boolean&gt;.</returns>
        private async Task<bool> CheckSave()
        {
            bool next = true;
            bool save = false;

            if (next)
            {
                // With height input, HCorr at 0 and at least one discharge item, a three-button
                // prompt appears: Yes continues unchanged, No sets HCorr to the ZPos of the last
                // sorted discharge item and stays on the step, and Cancel stays.
                if ((Profile.Profile.HeightInput == Constants.ProfileInputTypes.Height) && (Profile.Profile.HCorr == 0))
                {
                    if (Profile.Profile.DischargeList.SortedDischargeItems.Count > 0)
                    {
                        string s = LngMng.GetString("MsgProfileNoZeroPointSet");
                        s += System.Environment.NewLine + LngMng.GetString("MsgProfileNoZeroPointSetQuestion");
                        var result = await MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmThreeButtonsAsync(s, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonContinue"), LngMng.GetString("BaseLowestPoint"), LngMng.GetString("ButtonCancel"));
                        switch (result)
                        {
                            case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                                next = true;
                                break;
                            case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                                Profile.Profile.HCorr = Profile.Profile.DischargeList.SortedDischargeItems.Last().ZPos;
                                next = false;
                                break;
                            case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Cancel:
                                next = false;
                                break;
                        }
                    }
                }
            }

            // Unsaved changes trigger a save prompt, with a different message when the profile has
            // no file name yet.
            if ((next) && (Profile.Modified))
            {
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
                        // No only clears the Modified flag; the edited data is kept on the
                        // profile.
                        Profile.Modified = false;
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Cancel:
                        next = false;
                        break;
                }
            }
            if ((next) && (save))
            {
                // Any nonzero result from ProfileSave keeps the user on the step.
                int result = await ProfileSave();
                if (result != 0)
                {
                    next = false;
                }
            }
            if (next)
            {
                // Example: LevelStart is NaN and the profile has three discharge items, so the
                // start level comes from ZMax; if LevelStart is set, or there are no discharge
                // items, the calculation item's ZPos is used instead.
                if ((double.IsNaN(LevelStart)) && (Profile.Profile.DischargeList.DischargeItems.Count > 0))
                {
                    LevelStartFromProfileZPos = Profile.Profile.ProfileList.ZMax;
                }
                else
                {
                    LevelStartFromProfileZPos = Profile.Profile.DischargeList.CalculationItem.ZPos;
                }
            }

            return next;
        }
        /// <summary>
        /// Called when [shortcut].
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal override void OnShortcut(object args)
        {
            switch (args as string)
            {
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1:
                    ProfileSaveCommand.Execute();
                    break;
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2:
                    // Column 2 adds a point only in Points or Shape mode and does nothing in other
                    // modes.
                    switch(Profile.Profile.ProfileMode)
                    {
                        case Constants.ProfileModes.Points:
                        case Constants.ProfileModes.Shape:
                        {
                            ProfileItemsAddCommand.Execute(Constants.ProfileItemTypes.Point);
                            break;
                        }
                    }
                    
                    break;
            }
            base.OnShortcut(args);
        }
    }
}
