/*
 * Handles the passage-parameter step of a profiler measurement: choosing the passage direction and
 * attaching, opening or removing a picture. Direction changes, whether through the bound
 * SelectedDirection or the switch command, are written to the passage selected in
 * Measurement.PassagesList. UpdateDirection is called after each change, and a property change is
 * raised so the view reads the new value. Taking or choosing a picture runs with
 * ConfigSession.PopupMode set, reset in a finally block. Next calls UpdateDirection once more
 * before the base step continues.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Profiler.Models;
using MvvmCross.Navigation;
using Commander.Core.Base.Helpers.Profiler;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Commander.Core.Base.Helpers.Shortcuts;

namespace Commander.Core.Profiler.ViewModels {
    public class ProfilerMeasurementMeasurementParameterViewModel : ProfilerMeasurementBaseViewModel {
        /// <summary>
        /// Both the getter and the setter go straight to PassagesList.SelectedItem, so the value
        /// follows whichever passage is currently selected.
        /// </summary>
        public KeyValuePair<ProfilerPassageDirections,string> SelectedDirection { 
            get { return (Measurement.PassagesList.SelectedItem.SelectedDirection); }
            set {
                Measurement.PassagesList.SelectedItem.SelectedDirection = value;
                Measurement.PassagesList.SelectedItem.UpdateDirection();
                RaisePropertyChanged(() => SelectedDirection);
            }
        }

        public ProfilerMeasurementMeasurementParameterViewModel(
            IMvxNavigationService navigationservice
        ):base(
            navigationservice
        ) {
        }

        public override async Task Initialize() {
            await base.Initialize();
        }

        /// <summary>
        /// UpdateDirection runs before the base Next, so the passage's direction data is refreshed
        /// even when the user changed nothing on this step.
        /// </summary>
        internal override async Task Next() {
            Measurement.PassagesList.SelectedItem.UpdateDirection();
            await base.Next();
        }

        public IMvxCommand PictureTakeCommand {
            get {
                return new MvxCommand(() => {
                    PictureTake();
                });
            }
        }
        /// <summary>
        /// The finally block resets PopupMode even if PictureTake throws; PictureChoose uses the
        /// same pattern.
        /// </summary>
        private void PictureTake() {
            try {
                ConfigSession.PopupMode = true;
                Measurement.PictureTake();
            } finally {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand PictureChooseCommand {
            get {
                return new MvxCommand(() => {
                    PictureChoose();
                });
            }
        }
        private void PictureChoose() {
            try {
                ConfigSession.PopupMode = true;
                Measurement.PictureChoose();
            } finally {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxCommand PictureDeleteCommand {
            get {
                return new MvxCommand(() => {
                    PictureDelete();
                });
            }
        }
        private void PictureDelete() {
            // Removing the picture sets an empty string rather than null.
            Measurement.Picture = "";
        }

        public IMvxCommand PictureOpenCommand {
            get {
                return new MvxCommand(() => {
                    PictureOpen();
                });
            }
        }
        private void PictureOpen() {
            Measurement.PictureOpenCommand.Execute();
        }
        
        public IMvxCommand SwitchDirectionCommand {
            get {
                return new MvxCommand(() => {
                    SwitchDirection();
                });
            }
        }
        /// <summary>
        /// This is a two-way toggle: LeftToRight becomes RightToLeft, and any other value becomes
        /// LeftToRight. UpdateDirection and the property change then keep the bound selection in
        /// step.
        /// </summary>
        private void SwitchDirection() {
            if (Measurement.PassagesList.SelectedItem.Direction == ProfilerPassageDirections.LeftToRight) {
                Measurement.PassagesList.SelectedItem.Direction = ProfilerPassageDirections.RightToLeft;
            } else {
                Measurement.PassagesList.SelectedItem.Direction = ProfilerPassageDirections.LeftToRight;
            }
            Measurement.PassagesList.SelectedItem.UpdateDirection();
            RaisePropertyChanged(() => SelectedDirection);
        }

        /// <summary>
        /// Column 1 chooses a picture and column 2 deletes it; taking a picture has no shortcut.
        /// The base handler always runs afterwards.
        /// </summary>
        internal override void OnShortcut(object args){
            switch (args as String) {
                case var param when param  == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1 :
                    PictureChooseCommand.Execute();
                    break;
                case var param when param  == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2:
                    PictureDeleteCommand.Execute();
                    break;
            }
            base.OnShortcut(args);
        }
    }
}
