/*
 * Backs a multi-step profiler measurement dialog. It reads all its state through singletons, so
 * every instance edits the same measurement, its selected passage and its profile rather than
 * holding data of its own. Commands add, insert and remove sections, profile geometry items and
 * roughness items, save the profile, and run a measurement that then moves the selection to the
 * next velocity slot or section. Mediator messages registered in Initialize route dialog back/next
 * and profiler update requests into the same methods the commands use. Derived view models can
 * override Back, Next, OnShortcut and UpdateViews, which are internal virtual.
 */
using System;
using System.Threading.Tasks;

using MvvmCross.Navigation;
using MvvmCross.Commands;
using MvvmCross;

using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Mediators;

using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Helper.Profiler.Profile;

using Commander.Core.Base.ViewModels;
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.Profiler;

using Commander.Core.Profiler.Models;

using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.ViewModels;
using Commander.Core.Profile.Helper.Converter;

using Commander.Core.Database.ViewModels;
using Commander.Core.Communication.Helpers.Constants;

using Commander.Core.Schema.Helper.ParameterInfo.Items;
using Commander.Core.Schema.Models;

namespace Commander.Core.Profiler.ViewModels
{
    /// <summary>
    /// Base view model for profiler measurement dialog steps.
    /// </summary>
    public class ProfilerMeasurementBaseViewModel : ViewModelBase
    {
        #region Properties

        #region Models

        /// <summary>
        /// Shared database lists, read from the global singleton on every access.
        /// </summary>
        public DatabaseListModel DataList { get { return DatabaseListModel.Instance; } }

        public ProfilerMeasurementDialogObject Dialog { get { return ProfilerMeasurementDialogObject.Instance; } }

        /// <summary>
        /// Resolved through the dialog singleton on each read, so it follows whatever measurement
        /// the dialog currently holds.
        /// </summary>
        public ProfilerMeasurementObject Measurement { get { return ProfilerMeasurementDialogObject.Instance.Measurement; } }
        public ProfilerProfileObject Profile { get { return this.Measurement.Profile; } }

        /// <summary>
        /// Reads the selected passage without a null check, so it needs a passage to be selected
        /// before it is bound.
        /// </summary>
        public ProfilerSectionsListObject SectionsList { get { return Measurement.PassagesList.SelectedItem.SectionsList; } }
        /// <summary>
        /// Start level of the selected passage; setting it updates the profile's calculation item,
        /// the passage and the plots.
        /// </summary>
        public double LevelStart
        {
            get { return Measurement.PassagesList.SelectedItem.ZPosStart; }
            // The calculation item's ZPos first receives the new value converted back to profile
            // height and is in place while ZPosStart is assigned. Afterwards it is overwritten
            // with the passage's WaterLevelStart, so it ends up holding that level, not the
            // converted input. Keep this order when changing the setter.
            set
            {
                Measurement.Profile.Profile.DischargeList.CalculationItem.ZPos = ProfileConverterHelper.ProfileHeightConvertBack(Measurement.Profile.Profile, value);
                Measurement.PassagesList.SelectedItem.ZPosStart = value;
                Measurement.Profile.Profile.DischargeList.CalculationItem.ZPos = Measurement.PassagesList.SelectedItem.WaterLevelStart;
                // Only the start level refreshes the passage direction; LevelEnd's setter does
                // not.
                Measurement.PassagesList.SelectedItem.UpdateDirection();
                // The false argument is passed straight to Measurement.UpdatePlots.
                Measurement.UpdatePlots(false);
                RaisePropertyChanged(() => LevelStart);
            }
        }

        /// <summary>
        /// Write-only entry that takes a height in profile coordinates, converts it with
        /// ProfileHeightConvert and routes it through the LevelStart setter, so all of that
        /// setter's side effects apply.
        /// </summary>
        public double LevelStartFromProfileZPos
        {
            set
            {
                LevelStart = ProfileConverterHelper.ProfileHeightConvert(Measurement.Profile.Profile, value);
            }
        }

        /// <summary>
        /// End level of the selected passage; it follows the same sequence as LevelStart but uses
        /// ZPosEnd and WaterLevelEnd and does not update the direction.
        /// </summary>
        public double LevelEnd
        {
            get { return Measurement.PassagesList.SelectedItem.ZPosEnd; }
            set
            {
                Measurement.Profile.Profile.DischargeList.CalculationItem.ZPos = ProfileConverterHelper.ProfileHeightConvertBack(Measurement.Profile.Profile, value);
                Measurement.PassagesList.SelectedItem.ZPosEnd = value;
                Measurement.Profile.Profile.DischargeList.CalculationItem.ZPos = Measurement.PassagesList.SelectedItem.WaterLevelEnd;
                Measurement.UpdatePlots(false);
                RaisePropertyChanged(() => LevelEnd);
            }
        }

        /// <summary>
        /// Write-only counterpart of LevelStartFromProfileZPos for the end level.
        /// </summary>
        public double LevelEndFromProfileZPos
        {
            set
            {
                LevelEnd = ProfileConverterHelper.ProfileHeightConvert(Measurement.Profile.Profile, value);
            }
        }
        #endregion

        #region ParameterInfo
        /// <summary>
        /// Holds the parameter description shown in the info area; ParamInfo sets it and null
        /// clears it.
        /// </summary>
        private ParameterInfoItem _parameterinfo;
        public ParameterInfoItem ParameterInfo
        {
            get { return this._parameterinfo; }
            set
            {
                this._parameterinfo = value;
                RaisePropertyChanged(() => ParameterInfo);
            }
        }

        #endregion

        #endregion

        #region Constructors

        public ProfilerMeasurementBaseViewModel(IMvxNavigationService navigationservice) : base(navigationservice) { }
        #endregion

        #region Lifecycle

		/// <summary>
		/// Registers the dialog navigation and profiler update handlers once, after base
		/// initialization. They are not tied to view visibility, unlike the shortcut handler.
		/// </summary>
		public override async Task Initialize()
        {
            await base.Initialize();

            Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_BACK, Back);
            Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_NEXT, Next);

            Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_UPDATE_CALCULATIONS, UpdateCalculations);
            Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_UPDATE_VIEWS, UpdateViews);
        }

        /// <summary>
        /// Shortcuts are registered only while the view is shown, so this view reacts to them only
        /// between appearing and disappearing.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_SHORTCUT, OnShortcut);
        }

        public override void ViewDisappeared()
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_DIALOG_SHORTCUT, OnShortcut);
            base.ViewDisappeared();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new command instance.
        /// </summary>
        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Back();
                });
            }
        }
        /// <summary>
        /// Mediator handler for the dialog-back message; the argument is not read.
        /// </summary>
        private void Back(object args)
        {
            Dialog.StepBack();
		}
        /// <summary>
        /// Command path for stepping back; it runs StepBack through Task.Run and completes when the
        /// step has been taken.
        /// </summary>
        internal virtual async Task Back()
        {
            await Task.Run(() =>
            {
                Dialog.StepBack();
            });
        }

        public IMvxAsyncCommand NextCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Next();
                });
            }
        }
        /// <summary>
        /// Mediator handler for the dialog-next message; the argument is not read.
        /// </summary>
        internal void Next(object args)
        {
            Dialog.StepNext();
		}
        /// <summary>
        /// Command path for stepping forward, mirroring Back.
        /// </summary>
        internal virtual async Task Next()
        {
			await Task.Run(() =>
            {
                Dialog.StepNext();
            });
		}


        #region Sections

        public IMvxCommand SectionAddCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SectionAdd();
                });
            }
        }
        /// <summary>
        /// Adds a section to both the measurement's passage list and the profile's passage list so
        /// the two stay in step. It does nothing when no passage is selected.
        /// </summary>
        private void SectionAdd()
        {
            if (Measurement.PassagesList.SelectedItem != null)
            {
                // The current Loading flag is saved and restored instead of being reset to false,
                // so a loading state set by a caller stays in effect. Calculations run only once,
                // after both edits.
                var _loading = Measurement.Loading;
                Measurement.Loading = true;
                Measurement.PassagesList.AddSectionItem(Measurement);
                Measurement.Profile.PassagesList.AddSectionItem(Measurement);
                Measurement.Loading = _loading;
                Measurement.UpdateCalculations(null);
            }
        }

        public IMvxCommand SectionInsertCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SectionInsert();
                });
            }
        }
        /// <summary>
        /// Requires at least one existing section and a selected passage; it inserts into both
        /// passage lists in the same way as SectionAdd.
        /// </summary>
        private void SectionInsert()
        {
            if (Measurement.SectionsList.SectionItems.Count > 0 && Measurement.PassagesList.SelectedItem != null)
            {
                var _loading = Measurement.Loading;
                Measurement.Loading = true;
                Measurement.PassagesList.InsertSectionItem(Measurement);
                Measurement.Profile.PassagesList.InsertSectionItem(Measurement);
                Measurement.Loading = _loading;
                Measurement.UpdateCalculations(null);
            }
        }

        public IMvxAsyncCommand SectionRemoveCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SectionRemove();
                });
            }
        }
        /// <summary>
        /// Asks for confirmation, naming the selected section's YPos, before removing it from both
        /// passage lists. Cancelling leaves everything unchanged.
        /// </summary>
        private async Task SectionRemove()
        {
            if (Measurement.SectionsList.SectionItems.Count > 0 && Measurement.PassagesList.SelectedItem != null)
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(this["MsgProfilerRemoveSection", Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem.YPos], this["MsgTitleConfirmation"], this["ButtonOk"], this["ButtonCancel"]))
                {
                    var _loading = Measurement.Loading;
                    Measurement.Loading = true;
                    Measurement.PassagesList.RemoveSectionItem();
                    Measurement.Profile.PassagesList.RemoveSectionItem();
                    Measurement.Loading = _loading;
                    Measurement.UpdateCalculations(null);
                }
            }
        }

        public IMvxAsyncCommand SectionAddMultipleCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SectionAddMultiple();
                });
            }
        }
        /// <summary>
        /// Opens the dialog for adding several positions with the measurement as parameter.
        /// PopupMode stays true while it is open and is cleared in finally, even if navigation
        /// throws.
        /// </summary>
        private async Task SectionAddMultiple()
        {
            try
            {
                ConfigSession.PopupMode = true;
                await NavigationService.Navigate<DatabaseDialogMultiplePositionsViewModel, DatabaseBaseObject, ValueReference<bool>>(this.Measurement);
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxAsyncCommand SectionRemoveAllCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return SectionRemoveAll();
                });
            }
        }
        /// <summary>
        /// Clears the sections of both passage lists after confirmation. Unlike SectionRemove, it
        /// checks only the section count, not whether a passage is selected.
        /// </summary>
        private async Task SectionRemoveAll()
        {
            if (Measurement.SectionsList.SectionItems.Count > 0)
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(this["MsgProfilerRemoveAllSections"], this["MsgTitleConfirmation"], this["ButtonOk"], this["ButtonCancel"]))
                {
                    var _loading = Measurement.Loading;
                    Measurement.Loading = true;
                    Measurement.PassagesList.RemoveAllSectionItems();
                    Measurement.Profile.PassagesList.RemoveAllSectionItems();
                    Measurement.Loading = _loading;
                    Measurement.UpdateCalculations(null);
                }
            }
        }
        #endregion

        #region Profile

        public IMvxAsyncCommand ProfileSaveCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return ProfileSave();
                });
            }
        }
        /// <summary>
        /// Saves the profile and returns the result of the profiles list's Save. It returns 98
        /// without saving when the user declines the station prompt. For example, if CheckValidity
        /// gives -100 and the user presses Cancel, an alert is shown and 98 is returned.
        /// </summary>
        internal async Task<int> ProfileSave()
        {
            #region stations
            // When validity checking yields -100, the user is offered the measurement's station;
            // confirming copies it onto the profile before saving.
            if (ProfilerProfileHelper.CheckValidity(this.Profile, false) == -100)
            {
                if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LngMng.GetString("MsgProfilerProfileAdoptStation"), this.Measurement.Station.StationID, this.Measurement.Station.Location), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgBaseNotSaved"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                    return 98;
                }

                this.Profile.Station = this.Measurement.Station;
            }
            else if (string.IsNullOrEmpty(this.Profile.FileName))
            {
                if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(string.Format(LngMng.GetString("MsgProfilerProfileAdoptStation"), this.Profile.Station.StationID, this.Profile.Station.Location), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                {
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgBaseNotSaved"), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                    return 98;
                }
            }
            #endregion

            // Both confirmed paths end here; the save is called with false as its second argument.
            return await DatabaseListModel.Instance.ProfilerProfilesList.Save(this.Profile, false);
        }

        public IMvxCommand ProfileEditCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ProfileEdit();
                });
            }
        }
        /// <summary>
        /// Jumps the dialog straight to the Profile step instead of moving one step at a time.
        /// </summary>
        private void ProfileEdit()
        {
            this.Dialog.Step = DialogSteps.Profile;
        }

        public IMvxAsyncCommand ProfileZeroPointCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return ProfileZeroPoint();
                });
            }
        }
        /// <summary>
        /// Opens the zero-point dialog on the inner ProfileModel, not on the profiler wrapper.
        /// </summary>
        private async Task ProfileZeroPoint()
        {
            await NavigationService.Navigate<ProfileZeroPointViewModel, ProfileModel>(this.Profile.Profile);
        }
        #region Profile Items
        public IMvxCommand<ProfileItemTypes> ProfileItemsAddCommand
        {
            get
            {
                return new MvxCommand<ProfileItemTypes>((param) =>
                {
                    ProfileItemsAdd(param);
                });
            }
        }
        /// <summary>
        /// After each change to the geometry, StepNextEnabled is recomputed from Profile.Valid. The
        /// user can move past the step only while the profile is valid. The views are refreshed
        /// with calculation set to false.
        /// </summary>
        private void ProfileItemsAdd(ProfileItemTypes itemtype)
        {
            this.Profile.Profile.ProfileList.AddItem(itemtype);
            this.Dialog.StepNextEnabled = this.Profile.Valid;
            this.UpdateViews(false);
        }

        public IMvxAsyncCommand ProfileItemsAddFormCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return ProfileItemsAddForm();
                });
            }
        }
        /// <summary>
        /// Offers a list of standard shapes and adds the chosen one as a profile item. Each entry's
        /// Info gives its width-to-height ratio, and the ellipse entry has none.
        /// </summary>
        private async Task ProfileItemsAddForm()
        {
            var _dialoglistobject = new DialogListObject()
            {
                Header = LngMng.GetString("ButtonProfileItemsSimpleShapes"),
            };

            // The integer given to each DialogListItem is the value the list dialog hands back,
            // and the switch below maps it to a ProfileItemTypes value.
            _dialoglistobject.AddItem(new DialogListItem(0)
            {
                Label = LngMng.GetString("ProfileItemTypeCircle"),
                Icon = "IconProfileCircle",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 1"),
            });

            _dialoglistobject.AddItem(new DialogListItem(1)
            {
                Label = LngMng.GetString("ProfileItemTypeOvoid"),
                Icon = "IconProfileOvoid",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "2 : 3"),
            });

            _dialoglistobject.AddItem(new DialogListItem(2)
            {
                Label = LngMng.GetString("ProfileItemTypeArch"),
                Icon = "IconProfileArch",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "2 : 1.5"),
            });

            _dialoglistobject.AddItem(new DialogListItem(3)
            {
                Label = LngMng.GetString("ProfileItemTypeHorseshoe"),
                Icon = "IconProfileHorseshoe",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 1"),
            });

            // The shapes with ids 4 and 5 appear only when their configuration flags are set; ids
            // 0 to 3 are always listed.
            if (ConfigSession.ProfileShowFormLinzer)
            {
                _dialoglistobject.AddItem(new DialogListItem(4)
                {
                    Label = LngMng.GetString("ProfileItemTypeOvoidLinzer"),
                    Icon = "IconProfileOvoidLinzer",
                    Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 2"),
                });
            }
            if (ConfigSession.ProfileShowFormEllipse)
            {
                _dialoglistobject.AddItem(new DialogListItem(5)
                {
                    Label = LngMng.GetString("ProfileItemTypeEllipse"),
                    Icon = "IconProfileEllipse",
                    Info = "",
                });
            }

            var _wrapresult = await NavigationService.Navigate<DialogButtonListViewModel, DialogListObject, ValueReference<int>>(_dialoglistobject);

            // Any result outside 0 to 5 adds nothing; validity and views are still refreshed
            // afterwards.
            switch (_wrapresult.Value)
            {
                case 0:
                    this.Profile.Profile.ProfileList.AddItem(ProfileItemTypes.Circle);
                    break;
                case 1:
                    this.Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormOvoid);
                    break;
                case 4:
                    this.Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormOvoidLinzer);
                    break;
                case 2:
                    this.Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormArch);
                    break;
                case 3:
                    this.Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormHorseshoe);
                    break;
                case 5:
                    this.Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormEllipse);
                    break;

            }
            this.Dialog.StepNextEnabled = this.Profile.Valid;
            this.UpdateViews(false);
        }

        public IMvxCommand<ProfileItemTypes> ProfileItemsInsertCommand
        {
            get
            {
                return new MvxCommand<ProfileItemTypes>((param) =>
                {
                    ProfileItemsInsert(param);
                });
            }
        }
        /// <summary>
        /// Inserts an item of the given type into the profile list and refreshes the views without
        /// recomputing StepNextEnabled.
        /// </summary>
        private void ProfileItemsInsert(ProfileItemTypes itemtype)
        {
            this.Profile.Profile.ProfileList.InsertItem(itemtype);
            this.UpdateViews(false);
        }

        public IMvxCommand ProfileItemsRemoveCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ProfileItemsRemove();
                });
            }
        }
        /// <summary>
        /// Removes an item from the profile list, then updates StepNextEnabled and the views, as
        /// ProfileItemsAdd does.
        /// </summary>
        private void ProfileItemsRemove()
        {
            this.Profile.Profile.ProfileList.RemoveItem();
            this.Dialog.StepNextEnabled = this.Profile.Valid;
            this.UpdateViews(false);
        }

        public IMvxCommand ProfileItemsRemoveAllCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ProfileItemsRemoveAll();
                });
            }
        }
        /// <summary>
        /// Clears the profile list and updates StepNextEnabled, without refreshing the views.
        /// </summary>
        private void ProfileItemsRemoveAll()
        {
            this.Profile.Profile.ProfileList.RemoveAllItems();
            this.Dialog.StepNextEnabled = this.Profile.Valid;
        }
        #endregion
        #region Roughness list

        public IMvxCommand RoughnessItemAddCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    RoughnessItemAdd();
                });
            }
        }
        /// <summary>
        /// The roughness commands call the roughness list directly, with no validity or view
        /// update.
        /// </summary>
        private void RoughnessItemAdd()
        {
            this.Profile.Profile.RoughnessList.AddItem();
        }

        public IMvxCommand RoughnessItemInsertCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    RoughnessItemInsert();
                });
            }
        }
        private void RoughnessItemInsert()
        {
            this.Profile.Profile.RoughnessList.InsertItem();
        }

        public IMvxCommand RoughnessItemRemoveCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    RoughnessItemRemove();
                });
            }
        }
        private void RoughnessItemRemove()
        {
            this.Profile.Profile.RoughnessList.RemoveItem();
        }
        #endregion

        #endregion

        #region Measurement
        public IMvxAsyncCommand PerformMeasurementCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return PerformMeasurement();
                });
            }
        }
        /// <summary>
        /// Runs a measurement through the measurement dialog. On success it records it, saves, and
        /// moves the selection to the next velocity slot or section.
        /// </summary>
        private async Task PerformMeasurement()
        {
            try
            {
                ConfigSession.PopupMode = true;
                // PopupMode and Loading are both set while the measurement dialog is open; Loading
                // is cleared right after it returns.
                Measurement.Loading = true;

                var _wrapresult = await NavigationService.Navigate<ProfilerDialogMeasurementViewModel, CommunicationParameter, ValueReference<bool>>(new CommunicationParameter()
                {
                    Job = CommunicationJobs.PerformCommand,
                    SpecialParam = CommunicationSpecialParam.None,
                    Command = "$mt",
                });

                Measurement.Loading = false;

                // A false result, such as an aborted measurement, skips all bookkeeping and
                // selection changes.
                if (_wrapresult.Value)
                {
                    // Flags are set before the calculations run and the measurement is saved.
                    Dialog.FlagHasMeasurements = true;
                    Dialog.FlagSetEndTime = true;
                    Measurement.UpdateCalculations(true);
                    Measurement.Save();

                    if (Measurement.PassagesList.SelectedItem != null)
                    {
                        var _nexttimeslot = true;
                        // Several velocities per section are filled one after another. With
                        // VelocityCount 3 and index 1, the index becomes 2 and the section stays
                        // the same. With index 2 the next section is selected instead.
                        if (Measurement.VelocityCount > 1 && Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem.VelocitiesList.SelectedIndex < Measurement.VelocityCount - 1)
                        {
                            _nexttimeslot = false;
                            Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem.VelocitiesList.SelectedIndex++;
                        }

                        if (_nexttimeslot)
                        {
                            // The section moves the way the passage runs: forward for
                            // left-to-right, back for right-to-left. Any other direction leaves
                            // the section unchanged.
                            switch (Measurement.PassagesList.SelectedItem.Direction)
                            {
                                case ProfilerPassageDirections.LeftToRight:
                                    Measurement.SectionForwardCommand.Execute();
                                    break;
                                case ProfilerPassageDirections.RightToLeft:
                                    Measurement.SectionBackCommand.Execute();
                                    break;
                            }
                            // After moving, the velocity selection restarts at the first slot, but
                            // only if the section has a selected velocity.
                            if (Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem.VelocitiesList.SelectedItem != null)
                            {
                                Measurement.PassagesList.SelectedItem.SectionsList.SelectedItem.VelocitiesList.SelectedIndex = 0;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including cancel and exceptions: the popup mode is cleared
                // and the focus update is broadcast.
                ConfigSession.PopupMode = false;
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILER_UPDATE_FOCUS, null);
            }
        }

        #endregion

        #endregion

        #region Helpers

        #region Parameterinfo

        public IMvxCommand<string> ParamInfoCommand
        {
            get
            {
                return new MvxCommand<string>((param) =>
                {
                    ParamInfo(param);
                });
            }
        }
        /// <summary>
        /// Looks up the description for the given id in the currently selected schema's parameter
        /// info list; a null or empty id clears ParameterInfo instead.
        /// </summary>
        private void ParamInfo(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {

                ParameterInfo = Commander.Core.Schema.Models.SchemaListObject.Instance.SelectedSchema.Parameter.ParameterInfoList.ParameterInfo(id);
                return;
            }
            ParameterInfo = null;
        }

        public IMvxCommand InformationCheckedCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    InformationChecked();
                });
            }
        }
        /// <summary>
        /// Toggles the info panel, while HideInfo always turns it off.
        /// </summary>
        private void InformationChecked()
        {
            Dialog.FlagShowInfo = !Dialog.FlagShowInfo;
        }

        public IMvxCommand HideInfoCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    HideInfo();
                });
            }
        }
        private void HideInfo()
        {
            Dialog.FlagShowInfo = false;
        }
        #endregion


        #region Shortcut

        /// <summary>
        /// Arguments that are not strings, or strings that do not match either shortcut, are
        /// ignored. Shortcuts run the commands, so overrides of Next and Back also apply to them.
        /// </summary>
        internal virtual void OnShortcut(object args)
        {
            var _arg = args as string;

            if (_arg != null)
            {
                if (_arg == ShortcutConstants.SHORTCUT_NEXT)
                {
                    NextCommand.Execute();
                }
                else if (_arg == ShortcutConstants.SHORTCUT_BACK)
                {
                    BackCommand.Execute();
                }
            }
        }

        #endregion

        #region Calculations
        /// <summary>
        /// Mediator handler for calculation updates; it acts only in Profiler program mode and
        /// passes its argument on to UpdateViews.
        /// </summary>
        private void UpdateCalculations(object args)
        {
            if (this.Config.ProgramMode == Commander.Core.Base.Helpers.ProgramMode.ProgramMode.Profiler)
            {
                UpdateViews(args);
            }
        }

        #endregion

        #region Views

        /// <summary>
        /// Runs the profile calculations only in Profiler program mode. A bool argument is passed
        /// through as the calculate flag; any other argument, including null from mediator
        /// messages, means true. For example, UpdateViews(false) passes false, and a null message
        /// passes true.
        /// </summary>
        internal virtual void UpdateViews(object args)
        {
            if (this.Config.ProgramMode == Commander.Core.Base.Helpers.ProgramMode.ProgramMode.Profiler)
            {
                var _calculate = true;
                if (args is bool)
                {
                    _calculate = (bool)args;
                }
                this.Profile.UpdateCalculations(_calculate);
            }
        }
        #endregion
        #endregion
    }




}
