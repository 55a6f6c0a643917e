/*
 * Runs the measurement step of a profiler passage. On entry, the current section's velocity list
 * is reset to its first entry. Shortcut keys start a measurement or move between sections. Next
 * asks the user to finish the passage; only after confirmation does it stamp the end time when
 * Dialog.FlagSetEndTime is set, then clear that flag so the time is written once. Cancelling
 * leaves the step and the passage unchanged.
 */
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Profiler.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Services;
using System;

namespace Commander.Core.Profiler.ViewModels {
    public class ProfilerMeasurementMeasurementViewModel : ProfilerMeasurementBaseViewModel {
        public ProfilerMeasurementMeasurementViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {
        }

        public override async Task Initialize() {
            await base.Initialize();
            // The reset to index 0 happens only when both a section and a velocity are already
            // selected; otherwise the selection is left as is.
            if ( Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem != null &&  Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem.VelocitiesList.SelectedItem != null ) {
                Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem.VelocitiesList.SelectedIndex = 0;
            }
        }

        internal override async Task Next() {
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString ("QstPassageFinish"), LngMng.GetString ("MsgTitleConfirmation"), LngMng.GetString ("ButtonFinish"), LngMng.GetString ("ButtonCancel"))) {
                if (Dialog.FlagSetEndTime) {
                    // The flag is cleared right after the stamp, so a later Next on the same
                    // dialog keeps this end time.
                    Measurement.PassagesList.SelectedItem.DateTimeEnd = DateTime.Now;
                    Dialog.FlagSetEndTime = false;
                }
                await base.Next();
            }
        }

        internal override void OnShortcut(object args){
            // Column 1 performs a measurement, while columns 2 and 3 move to the next and previous
            // section. The base handler runs afterwards for every key.
            switch (args as String) {
                case var param when param  == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1 :
                    PerformMeasurementCommand.Execute();
                    break;
                case var param when param  == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2:
                    Measurement.SectionForwardCommand.Execute();
                    break;
                case var param when param  == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3:
                    Measurement.SectionBackCommand.Execute();
                    break;
            }
            base.OnShortcut(args);
        }
    }
}
