/*
 * View model for a step-by-step calibration assistant dialog. It picks localized title and info
 * text from the current assistant step. It reads addition counts, volumes and concentrations from
 * the first sensor calibration of the calibration setup held by
 * TracerMeasurementDialogObject.Instance. Prepare must create the assistant object before any text
 * property is read, because each property reads Step from it. ViewAppeared registers
 * AdditionsCheck with the mediator so that incoming counts update the assistant's flags, and
 * Finish closes the dialog before sending the next-step message.
 */
using System;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Communication.Helpers;
using Constants = Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Database.Models.Items;
using Commander.Core.Tracer.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Tracer.ViewModels
{
    public class TracerDialogCalibrationViewModel : AssistantBaseViewModel
    {

        /// <summary>
        /// Count of values seen at the previous AdditionsCheck call; it starts at 0, so the first
        /// check with a non-zero count allows confirmation.
        /// </summary>
        private int oldNbNumberValues;
        /// <summary>
        /// Hides the base member with a typed view; the "as" cast yields null if the base object is
        /// of another type, and every step switch below would then throw on Step.
        /// </summary>
        public new TracerDialogCalibrationObject AssistantObject
        {
            get { return base.AssistantObjectBase as TracerDialogCalibrationObject; }
        }

        public string TextInfo
        {
            get
            {
                switch (AssistantObject.Step)
                {
                    case Constants.AssistantSteps.CalibrationPreparation:
                        return LngMng.GetString("AssistantInfoCalibrationPreparation");
                    case Constants.AssistantSteps.CalibrationCalibrationVolume:
                        // The stored initial volume goes through VolumeValueConverter and the
                        // configured volume unit is passed as the second format argument.
                        return string.Format(LngMng.GetString("AssistantInfoCalibrationVolume"),
                            (string)new VolumeValueConverter().Convert(CalibrationSetup.CalibrationParam.InitialVolume, null, null, null),
                            Config.UnitVolume);
                    case Constants.AssistantSteps.CalibrationProbeInsertion:
                        return LngMng.GetString("AssistantInfoCalibrationProbeInsertion");
                    case Constants.AssistantSteps.CalibrationFirstMeasurement:
                        return LngMng.GetString("AssistantInfoCalibrationFirstMeasurement");
                    case Constants.AssistantSteps.CalibrationAddition:
                        return string.Format(LngMng.GetString("AssistantInfoCalibrationAddition"),
                            (string)new VolumeValueConverter().Convert(CalibrationSetup.CalibrationParam.AdditionVolume, null, null, null),
                            Config.UnitVolume);
                    case Constants.AssistantSteps.CalibrationAdditionConfirmed:
                        // The confirmed and summary texts use NbAdditions - 1 while the addition
                        // title uses NbAdditions; with 3 entries in Additions, the addition title
                        // shows 3 and the confirmed text shows 2.
                        return string.Format(LngMng.GetString("AssistantInfoCalibrationAdditionConfirmed"),
                            NbAdditions - 1);
                    case Constants.AssistantSteps.CalibrationAdditionSummary:
                        return string.Format(LngMng.GetString("AssistantInfoCalibrationAdditionSummary"),
                            NbAdditions - 1);
                    case Constants.AssistantSteps.CalibrationAfterWorks:
                        return LngMng.GetString("AssistantInfoCalibrationAfterWorks");
                    // Steps outside the calibration sequence give an empty string rather than an
                    // error.
                    default:
                        return "";
                }
            }
        }

        public string TextTitle
        {
            get
            {
                switch (AssistantObject.Step)
                {
                    case Constants.AssistantSteps.CalibrationPreparation:
                        return LngMng.GetString("AssistantTitleCalibrationPreparation");
                    case Constants.AssistantSteps.CalibrationCalibrationVolume:
                        return LngMng.GetString("AssistantTitleCalibrationVolume");
                    case Constants.AssistantSteps.CalibrationProbeInsertion:
                        return LngMng.GetString("AssistantTitleCalibrationProbeInsertion");
                    case Constants.AssistantSteps.CalibrationFirstMeasurement:
                        return LngMng.GetString("AssistantTitleCalibrationFirstMeasurement");
                    case Constants.AssistantSteps.CalibrationAddition:
                        return string.Format(LngMng.GetString("AssistantTitleCalibrationAddition"), NbAdditions);
                    case Constants.AssistantSteps.CalibrationAdditionConfirmed:
                        return string.Format(LngMng.GetString("AssistantTitleCalibrationAdditionConfirmed"), NbAdditions - 1);
                    case Constants.AssistantSteps.CalibrationAdditionSummary:
                        return LngMng.GetString("AssistantTitleCalibrationAdditionSummary");
                    case Constants.AssistantSteps.CalibrationAfterWorks:
                        return LngMng.GetString("AssistantTitleCalibrationAfterWorks");
                    default:
                        return "";
                }
            }
        }

        public string SummaryInfo
        {
            get
            {
                // Summary text exists only on the summary step, and it reports the configured
                // minimum number of additions.
                if (AssistantObject.Step != Constants.AssistantSteps.CalibrationAdditionSummary)
                    return "";
                return string.Format(LngMng.GetString("AssistantInfoCalibrationAdditionSummarySave"),
                    Config.CalibrationMinimumAdditionsNumber);
            }
        }

        /// <summary>
        /// Not cached: each read goes back to the shared singleton, so changes made elsewhere to
        /// the setup show up on the next binding refresh.
        /// </summary>
        public Database.Models.Items.TQ.TQCalibrationSetupObject CalibrationSetup
        {
            get { return TracerMeasurementDialogObject.Instance.CalibrationSetup; }
        }

        public int NbAdditions
        {
            get
            {
               // Only the first sensor calibration is counted; a null entry counts as zero
               // additions.
               return CalibrationSetup.SensorCalibrations[0]==null?0: CalibrationSetup.SensorCalibrations[0].Additions.Count;
            }
        }

        public double Volume
        {
            get
            {
                if (CalibrationSetup.SensorCalibrations[0] == null)
                    return 0;
                // Reads the latest entry at index NbAdditions - 1, so 3 additions read Volumes[2];
                // this needs at least one addition and Volumes at least that long.
                return CalibrationSetup.SensorCalibrations[0].Volumes[NbAdditions - 1];
            }
        }
        public double SecondToLastVolume
        {
            get
            {
                if (CalibrationSetup.SensorCalibrations[0] == null)
                    return 0;
                // Needs at least two additions; with 3 additions it reads Volumes[1].
                return CalibrationSetup.SensorCalibrations[0].Volumes[NbAdditions - 2];
            }
        }

        public double Concentration
        {
            get
            {
                if (CalibrationSetup.SensorCalibrations[0] == null)
                    return 0;
                // Same indexing as Volume, applied to Concentrations.
                return CalibrationSetup.SensorCalibrations[0].Concentrations[NbAdditions - 1];
            }
        }
        public double SecondToLastConcentration
        {
            get
            {
                if (CalibrationSetup.SensorCalibrations[0] == null)
                    return 0;
                // Same indexing as SecondToLastVolume, applied to Concentrations.
                return CalibrationSetup.SensorCalibrations[0].Concentrations[NbAdditions - 2];
            }
        }

        public TracerDialogCalibrationViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice)
        {

        }

        public override void ViewAppeared()
        {
            // Registration happens every time the view appears, after the base handling has run.
            base.ViewAppeared();
            //Register Mediator
            Mediator.Register(MediatorConstants.MEDIATOR_TRACER_ADDITIONS_CHECK,
                new Action<object>(AdditionsCheck));
        }

        public MvxCommand FinishCommand
        {
            get
            {
                // Each read builds a new command instance around Finish.
                return new MvxCommand(() => { Finish(); });
            }
        }

        private void Finish()
        {
            // The dialog is closed first, then the next-step message goes out with a null payload.
            NavigationService.Close(this);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_NEXT, null);
        }

        public void AdditionsCheck(object arg)
        {
            // The count comes from NbNumberValues, not from Additions.Count as in NbAdditions; arg
            // must be a boxed int, the required minimum.
            var nbAdditions = CalibrationSetup.SensorCalibrations[0].NbNumberValues;

            // With a minimum of 3 and a count of 4, moving to the after-works step is enabled.
            AssistantObject.ToAfterWorksEnabled = nbAdditions >=(int)arg;
            // Confirmation is allowed only when the count changed since the last check; two checks
            // in a row both reporting 2 make the second one disallow it.
            AssistantObject.ConfirmationAllowed = oldNbNumberValues != nbAdditions;
            // Stored so the next check can compare against this count.
            oldNbNumberValues = nbAdditions;
        }

        public override void Prepare()
        {
            base.Prepare();
            // Creating the object here makes AssistantObject non-null for the step-based getters,
            // and its close event is routed to the base HandleClose.
            AssistantObjectBase = new TracerDialogCalibrationObject(NavigationService);
            AssistantObjectBase.OnClose += HandleClose;
        }
    }
}
