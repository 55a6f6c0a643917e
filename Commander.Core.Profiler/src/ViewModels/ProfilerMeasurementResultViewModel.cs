using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Profiler;
using System.Threading.Tasks;

namespace Commander.Core.Profiler.ViewModels
{
    /// <summary>
    /// Class ProfilerMeasurementResultViewModel.
    /// Implements the <see cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    /// </summary>
    /// <seealso cref="Commander.Core.Profiler.ViewModels.ProfilerMeasurementBaseViewModel" />
    public class ProfilerMeasurementResultViewModel : ProfilerMeasurementBaseViewModel
    {
        /// <summary>
        /// Gets the passages list.
        /// </summary>
        /// <value>The passages list.</value>
        public Database.Models.Items.Profiler.ProfilerPassagesListObject PassagesList
        {
            get
            {
                return Measurement.PassagesList;
            }
        }
        /// <summary>
        /// Gets the discharge mean.
        /// </summary>
        /// <value>The discharge mean.</value>
        public double DischargeMean
        {
            get
            {
                return Measurement.DischargeMean;
            }
        }
        /// <summary>
        /// Gets the area mean.
        /// </summary>
        /// <value>The area mean.</value>
        public double AreaMean
        {
            get
            {
                return Measurement.AreaMean;
            }
        }
        /// <summary>
        /// Gets the water level mean.
        /// </summary>
        /// <value>The water level mean.</value>
        public double WaterLevelMean
        {
            get
            {
                return Measurement.WaterLevelMean;
            }
        }
        /// <summary>
        /// Gets the profile level mean.
        /// </summary>
        /// <value>The profile level mean.</value>
        public double ProfileLevelMean
        {
            get
            {
                return Measurement.ProfileLevelMean;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilerMeasurementResultViewModel"/> class.
        /// </summary>
        /// <param name="navigationservice">The navigation service.</param>
        public ProfilerMeasurementResultViewModel(MvvmCross.Navigation.IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public MvvmCross.Commands.IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxAsyncCommand(() => { return Save(); });
            }
        }
        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>Task.</returns>
        private async Task Save()
        {
            // Saving closes the wizard, so the user confirms first; a failed save (non-zero) keeps
            // the wizard open.
            if (await MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgMeasurementSaveClose"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonSave"), LngMng.GetString("ButtonCancel")))
            {
                if (await DatabaseListModel.Instance.ProfilerMeasurementsList.Save(Measurement) == 0)
                {
                    // After a successful save the wizard switches the program into the saved
                    // measurements view.
                    Dialog.FlagHasMeasurements = false;
                    ConfigSession.DataType = Base.Helpers.Database.DataTypes.ProfilerMeasurement;
                    Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_SWITCHMODE, Base.Helpers.ProgramMode.ProgramMode.Data);
                }
            }
        }
        /// <summary>
        /// Gets the passage new command.
        /// </summary>
        /// <value>The passage new command.</value>
        public MvvmCross.Commands.IMvxCommand PassageNewCommand
        {
            get
            {
                return new MvvmCross.Commands.MvxCommand(() => { PassageNew(); });
            }
        }
        /// <summary>
        /// Passages the new.
        /// </summary>
        private void PassageNew()
        {
            // The finished passage gets its end time before a new one becomes the selected item.
            Measurement.PassagesList.SelectedItem.DateTimeEnd = System.DateTime.Now;
            var direction = PassagesList.SelectedItem.Direction;
            // Loading suppresses recalculation while the new passage is set up; the previous value
            // is restored, not forced to false, so an outer loading phase is kept.
            bool loading = Measurement.Loading;
            Measurement.Loading = true;
            PassagesList.AddItem(Measurement);
            PassagesList.SelectedItem.Active = true;
            // Each new passage runs opposite to the previous one; any other direction value is
            // left as AddItem set it.
            switch (direction)
            {
                case Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight:
                    PassagesList.SelectedItem.Direction = Base.Helpers.Profiler.ProfilerPassageDirections.RightToLeft;
                    break;
                case Base.Helpers.Profiler.ProfilerPassageDirections.RightToLeft:
                    PassagesList.SelectedItem.Direction = Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight;
                    break;
            }

            foreach(ProfilerSectionObject section in PassagesList.SelectedItem.SectionsList.SectionItems)
            {
                // Every section starts at the passage's start water level.
                section.WaterLevel = PassagesList.SelectedItem.WaterLevelStart;
            }
            Measurement.Loading = loading;
            // Calculations run after Loading is restored, otherwise they would be skipped.
            PassagesList.SelectedItem.UpdateDischargeCalculations();
            PassagesList.SelectedItem.UpdateDirection();

            Dialog.FlagFirstTimeMeasurementParam = true;
            Dialog.FlagSetEndTime = true;
            // Returns to the parameter step for the new passage, with first-time parameters and
            // end time handling flagged.
            Dialog.Step = Base.Helpers.Dialog.DialogSteps.MeasurementParameter;
        }
        /// <summary>
        /// Called when [shortcut].
        /// </summary>
        /// <param name="args">The arguments.</param>
        internal override void OnShortcut(object args)
        {
            switch (args as string)
            {
                // Next saves and returns at once, so the base handler never runs its own Next for
                // this step.
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_NEXT:
                    SaveCommand.Execute();
                    return;
                case Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1:
                    PassageNewCommand.Execute();
                    break;
            }
            base.OnShortcut(args);
        }
    }
}
