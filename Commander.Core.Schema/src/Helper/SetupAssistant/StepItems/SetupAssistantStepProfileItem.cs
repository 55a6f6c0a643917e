/*
 * Drives the profile pages of the setup assistant against the shared ProfileModel.Instance, so
 * every change made here edits the one global profile and not a copy held by the step. The
 * discharge-lines mode setter writes the new mode at once and then runs SetDischargeLinesMode in
 * the background. That method may ask the user to confirm, restore the old mode, or mark the step
 * modified and reset the discharge items. GetIsVisible decides per step whether the page is shown,
 * using the profile type, the selection flag, the discharge-lines mode and the program session.
 * BeforeStepChange switches profile handling flags, mouse input and plots for the step about to
 * open.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    public class SetupAssistantStepProfileItem : SetupAssistantStepBaseItem
    {
        // type
        #region Type

        private ProfileModes _profiletype = ProfileModes.None;
        private bool _profileselect = false;

        #endregion

        // profile
        #region Profile

        public ProfileModel Profile => ProfileModel.Instance;

        #endregion

        #region Type

        /// <summary>
        /// Changing the type also raises IsVisible, because the line distribution, range, discharge
        /// table and remaining profile steps are hidden while the type is None.
        /// </summary>
        public ProfileModes ProfileType
        {
            get => _profiletype;
            set
            {
                if (_profiletype == value) return;
                _profiletype = value;
                RaisePropertyChanged(() => ProfileType);
                RaisePropertyChanged(() => IsVisible);
            }
        }

        /// <summary>
        /// Also raises ProfileType and IsVisible, because the ProfileType step is only visible
        /// while this flag is true. BeforeStepChange clears the flag when the ProfileType step is
        /// left.
        /// </summary>
        public bool ProfileSelect
        {
            get => _profileselect;
            set
            {
                if (_profileselect == value) return;
                _profileselect = value;
                RaisePropertyChanged(() => ProfileSelect);
                RaisePropertyChanged(() => ProfileType);
                RaisePropertyChanged(() => IsVisible);
            }
        }

        /// <summary>
        /// Stores the new mode in the profile before any confirmation. It then passes the old and
        /// new mode to SetDischargeLinesMode without awaiting it, so a cancel there puts the old
        /// mode back only after this setter has returned.
        /// </summary>
        public DischargeLinesModes DischargeLinesMode
        {
            get => Profile.DischargeLinesMode;
            set
            {
                if (Profile.DischargeLinesMode == value) return;
                var oldvalue = Profile.DischargeLinesMode;
                Profile.DischargeLinesMode = value;
                RaisePropertyChanged(() => DischargeLinesMode);
                RaisePropertyChanged(() => SelectedDischargeLinesMode);
                _ = SetDischargeLinesMode(oldvalue, value);
            }
        }
        /// <summary>
        /// Confirms a switch between Standard and a line-based mode (Division or MouseMove) with a
        /// localized dialog. For example, Standard to Division asks once; on OK the mode is kept,
        /// Modified is set, the mediator is notified and all discharge items are redistributed.
        /// Division to MouseMove asks nothing: it sets Modified and notifies, but does not
        /// redistribute.
        /// </summary>
        private async Task SetDischargeLinesMode(DischargeLinesModes oldvalue, DischargeLinesModes newvalue)
        {
            // The delay makes the rest of the method run after the setter has returned and raised
            // its own notifications.
            await Task.Delay(10);
            var update = false;
            switch (oldvalue)
            {
                case DischargeLinesModes.Standard:
                    if (newvalue == DischargeLinesModes.Division || newvalue == DischargeLinesModes.MouseMove)
                    {
                        var confirm1 = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                  LngMng.GetString("MsgProfileSwitchToMouseMoveQuestion")
                  + Environment.NewLine + LngMng.GetString("MsgProfileSwitchToMouseMoveWarning")
                , LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel"));
                        // On cancel the old mode is restored and only SelectedDischargeLinesMode
                        // is raised. Modified stays as it was, and no mediator message is sent.
                        if (!confirm1)
                        {
                            Profile.DischargeLinesMode = oldvalue;
                            await RaisePropertyChanged(() => SelectedDischargeLinesMode);
                            return;
                        }
                        update = true;
                    }
                    break;
                case DischargeLinesModes.MouseMove:
                case DischargeLinesModes.Division:
                    if (newvalue == DischargeLinesModes.Standard)
                    {
                        var confirm2 = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(
                  LngMng.GetString("MsgProfileSwitchToStandardQuestion")
                , LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel"));
                        if (!confirm2)
                        {
                            Profile.DischargeLinesMode = oldvalue;
                            await RaisePropertyChanged(() => SelectedDischargeLinesMode);
                            return;
                        }
                        update = true;
                    }
                    break;
            }
            // Reached either without a dialog or after OK. The mode is written again before the
            // step is marked modified.
            Profile.DischargeLinesMode = newvalue;
            Modified = true;
            await RaisePropertyChanged(() => DischargeLinesMode);
            await RaisePropertyChanged(() => SelectedDischargeLinesMode);
            await RaisePropertyChanged(() => IsVisible);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_UPDATE, null);
            // Items are reset only after a confirmed switch: Standard reactivates every discharge
            // item, and the line-based modes redistribute them all.
            if (update)
            {
                switch (Profile.DischargeLinesMode)
                {
                    case DischargeLinesModes.Standard:
                        Profile.DischargeList.ActivateAllItems(true);
                        break;
                    case DischargeLinesModes.MouseMove:
                    case DischargeLinesModes.Division:
                        Profile.DischargeList.DistributeAllItems();
                        break;
                }
            }

        }

        public Dictionary<DischargeLinesModes, string> DischargeLinesModesList => Profile.DischargeLinesModesList;
        /// <summary>
        /// Returns the entry of the profile's mode list whose key matches the current mode, so a
        /// bound selector gets a pair it already holds. If the mode is missing from the list, a
        /// pair is built with text from DischargeLinesModeValueConverter. The setter goes through
        /// DischargeLinesMode, so the confirmation logic also applies to changes made in a
        /// selector.
        /// </summary>
        public KeyValuePair<DischargeLinesModes, string> SelectedDischargeLinesMode
        {
            get
            {
                foreach (var item in DischargeLinesModesList)
                {
                    if (item.Key == DischargeLinesMode) return item;
                }
                var converter = new DischargeLinesModeValueConverter();
                return new KeyValuePair<DischargeLinesModes, string>(DischargeLinesMode, (string)converter.Convert(DischargeLinesMode, null, null, null));
            }
            set { DischargeLinesMode = value.Key; }
        }

        #endregion

        // visible
        #region Visible

        public override bool GetIsVisible()
        {
            // ProfileSelection is always shown, and ProfileType only while ProfileSelect is true.
            // Any step not listed here is shown unless the profile type is None.
            switch (Step)
            {
                case SetupAssistantSteps.ProfileSelection:
                    return true;

                case SetupAssistantSteps.ProfileType:
                    return _profileselect;

                // Line distribution needs a profile type other than None or NoAutomatic and a Lab
                // session; Field or any other session value hides it.
                case SetupAssistantSteps.ProfileLineDistribution:
                    switch (_profiletype)
                    {
                        case ProfileModes.None:
                        case ProfileModes.NoAutomatic:
                            return false;
                    }
                    switch (Config.ProgramSession)
                    {
                        case Melvato.Core.Common.Helpers.Program.ProgramSession.Field:
                            return false;
                        case Melvato.Core.Common.Helpers.Program.ProgramSession.Lab:
                            return true;
                    }
                    return false;

                // For a profile type other than None, range and discharge table exclude each
                // other: range is shown in the line-based modes, and the discharge table only in
                // Standard.
                case SetupAssistantSteps.ProfileRange:
                    switch (_profiletype)
                    {
                        case ProfileModes.None:
                            return false;
                    }
                    switch (Profile.DischargeLinesMode)
                    {
                        case DischargeLinesModes.Standard:
                            return false;
                    }
                    return true;

                case SetupAssistantSteps.ProfileDischargeTable:
                    switch (_profiletype)
                    {
                        case ProfileModes.None:
                            return false;
                    }
                    switch (Profile.DischargeLinesMode)
                    {
                        case DischargeLinesModes.Standard:
                            return true;
                    }
                    return false;
            }

            switch (_profiletype)
            {
                case ProfileModes.None:
                    return false;
            }
            return true;
        }

        #endregion

        // init
        #region Init

        public SetupAssistantStepProfileItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema) { }

        #endregion

        // form
        #region Form

        #region Profile Commands

        public MvxCommand<ProfileItemTypes> ProfileItemsAddCommand => new MvxCommand<ProfileItemTypes>((param) => ProfileItemsAdd(param));
        /// <summary>
        /// Each command property builds a new MvxCommand on every read and forwards straight to the
        /// matching list on the shared profile. Which item Insert or Remove acts on is decided by
        /// that list, since no position is passed.
        /// </summary>
        private void ProfileItemsAdd(ProfileItemTypes itemtype)
        {
            Profile.ProfileList.AddItem(itemtype);
        }
        public MvxCommand<ProfileItemTypes> ProfileItemsInsertCommand => new MvxCommand<ProfileItemTypes>((param) => ProfileItemsInsert(param));
        private void ProfileItemsInsert(ProfileItemTypes itemtype)
        {
            Profile.ProfileList.InsertItem(itemtype);
        }

        public MvxCommand ProfileItemsRemoveCommand => new MvxCommand(() => ProfileItemsRemove());
        private void ProfileItemsRemove()
        {
            Profile.ProfileList.RemoveItem();
        }

        public MvxCommand ProfileItemsRemoveAllCommand => new MvxCommand(() => ProfileItemsRemoveAll());
        private void ProfileItemsRemoveAll()
        {
            Profile.ProfileList.RemoveAllItems();
        }

        #endregion

        #region Discharge Commands

        /// <summary>
        /// The discharge commands act on Profile.DischargeList without arguments, so they work on
        /// whatever that list treats as current.
        /// </summary>
        public MvxCommand DischargeItemAddCommand => new MvxCommand(() => DischargeItemAdd());
        private void DischargeItemAdd()
        {
            Profile.DischargeList.AddItem();
        }

        public MvxCommand DischargeItemInsertCommand => new MvxCommand(() => DischargeItemInsert());
        private void DischargeItemInsert()
        {
            Profile.DischargeList.InsertItem();
        }

        public MvxCommand DischargeItemRemoveCommand => new MvxCommand(() => DischargeItemRemove());
        private void DischargeItemRemove()
        {
            Profile.DischargeList.RemoveItem();
        }

        public IMvxCommand KFactorToAutoAllCommand => new MvxCommand(() => KFactorToAutoAll());
        private void KFactorToAutoAll()
        {
            Profile.DischargeList.KFactorToAutoAllItems(true);
        }

        public IMvxCommand DischargeItemsDistributeAutomaticCommand => new MvxCommand(() => DischargeItemsDistributeAutomatic());
        private void DischargeItemsDistributeAutomatic()
        {
            // DistributeAutomaticItems is a separate operation from DistributeAllItems below;
            // DistributeAllItems is also what a confirmed switch to a line-based mode runs.
            Profile.DischargeList.DistributeAutomaticItems();
        }
        public IMvxCommand DischargeItemsDistributeAllCommand => new MvxCommand(() => DischargeItemsDistributeAll());
        private void DischargeItemsDistributeAll()
        {
            Profile.DischargeList.DistributeAllItems();
        }

        #endregion

        #region Roughness Commands

        /// <summary>
        /// Roughness commands follow the same pattern on Profile.RoughnessList.
        /// </summary>
        public MvxCommand RoughnessItemAddCommand => new MvxCommand(() => RoughnessItemAdd());
        private void RoughnessItemAdd()
        {
            Profile.RoughnessList.AddItem();
        }

        public MvxCommand RoughnessItemInsertCommand => new MvxCommand(() => RoughnessItemInsert());
        private void RoughnessItemInsert()
        {
            Profile.RoughnessList.InsertItem();
        }

        public MvxCommand RoughnessItemRemoveCommand => new MvxCommand(() => RoughnessItemRemove());
        private void RoughnessItemRemove()
        {
            Profile.RoughnessList.RemoveItem();
        }

        #endregion

        #endregion

        // before step change
        #region BeforeStepChange

        public override bool BeforeStepChange(SetupAssistantSteps nextstep)
        {
            // Resets Advanced and rebuilds the profile and combined plots when they exist. It then
            // sets flags for nextstep and tidies up the state of Step, the step being left.
            Advanced = false;
            Profile.PlotModelProfile?.CreateNewPlot();
            Profile.PlotModelCombined?.CreateNewPlot();

            // handling types
            switch (nextstep)
            {
                // Depth handling is switched off only on the overview, where the calculation item
                // is selected instead. Every other step turns depth handling back on and deselects
                // the calculation item.
                case SetupAssistantSteps.ProfileOverview:
                    Profile.HandlingTypes &= (~ProfileHandlingTypes.HandlingDepth);
                    Profile.DischargeList.CalculationItemSelected = true;
                    break;
                default:
                    Profile.HandlingTypes |= ProfileHandlingTypes.HandlingDepth;
                    Profile.DischargeList.CalculationItemSelected = false;
                    break;
            }
            switch (nextstep)
            {
                // The ProfileMode flag is set only while the profile items step is open and is
                // cleared for every other step.
                case SetupAssistantSteps.ProfileItems:
                    Profile.HandlingTypes |= ProfileHandlingTypes.ProfileMode;
                    break;
                default:
                    Profile.HandlingTypes &= (~ProfileHandlingTypes.ProfileMode);
                    break;
            }

            switch (nextstep)
            {
                // Mouse input is enabled on the overview, items and line distribution steps. In
                // the line-based modes a NaN limit is filled from the profile: a NaN maximum with
                // ZMax 4.2 becomes 4.2, and limits that are already set are kept.
                case SetupAssistantSteps.ProfileOverview:
                case SetupAssistantSteps.ProfileItems:
                case SetupAssistantSteps.ProfileLineDistribution:
                    Profile.UpdateMouseIsEnabled(true);
                    switch (Profile.DischargeLinesMode)
                    {
                        case DischargeLinesModes.MouseMove:
                        case DischargeLinesModes.Division:
                            if (double.IsNaN(Profile.DischargeLinesMaximum)) Profile.DischargeLinesMaximum = Profile.ProfileList.ZMax;
                            if (double.IsNaN(Profile.DischargeLinesMinimum)) Profile.DischargeLinesMinimum = Profile.ProfileList.ZMin;
                            break;
                    }
                    break;
                default:
                    Profile.UpdateMouseIsEnabled(false);
                    break;
            }

            // Step is the step being left, so these clean-ups apply to that page and not to
            // nextstep.
            switch (Step)
            {
                case SetupAssistantSteps.ProfileType:
                    ProfileSelect = false;
                    break;
                case SetupAssistantSteps.ProfileItems:
                    // A calculation item at ZPos 0 takes the ZPos of the last active discharge
                    // item; with active items at 0.5 and 1.8 it becomes 1.8. With no active items
                    // it stays at 0.
                    if (Profile.DischargeList.CalculationItem.ZPos == 0 && Profile.DischargeList.ActiveDischargeItems.Count > 0)
                        Profile.DischargeList.CalculationItem.ZPos = Profile.DischargeList.ActiveDischargeItems[Profile.DischargeList.ActiveDischargeItems.Count - 1].ZPos;
                    break;
            }
            // All changes above are already applied whatever the base BeforeStepChange returns.
            return base.BeforeStepChange(nextstep);
        }

        #endregion
    }
}
