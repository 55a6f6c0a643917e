/*
 * Drives a step-by-step tracer calibration assistant. It builds a fixed list of steps, enables
 * Back and Next for each step, and forwards confirm, delete and skip actions for measurements
 * through the mediator. InitializeSteps builds the list, and PerformStep applies the settings for
 * the current step. When PerformStep reaches CalibrationAddition it starts a one-second timer.
 * StepNext stops that timer on reaching CalibrationAdditionConfirmed, and Dispose also stops it.
 * All the countdown properties are derived from the single raw seconds counter, which counts
 * through a wait phase and then a mix phase.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Models;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Commands;
using System;
using System.Timers;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;

namespace Commander.Core.Tracer.Models
{
    public class TracerDialogCalibrationObject : AssistantBaseObject
    {
        /// <summary>
        /// Read by PerformStep only when it handles CalibrationAdditionSummary; changing it
        /// afterwards raises no notification and does not update StepNextEnabled.
        /// </summary>
        private bool toAfterWorksEnabled;
        public LanguageMng LngMng { get { return LanguageMng.Instance; } }
        public bool ToAfterWorksEnabled
        {
            get
            {
                return toAfterWorksEnabled;
            }

            set
            {
                toAfterWorksEnabled = value;
            }
        }
        public bool ConfirmationAllowed
        {
            get
            {
                return confirmationAllowed;
            }

            set
            {
                confirmationAllowed = value;
            }
        }
        private Timer timer;
        /// <summary>
        /// Raw tick count since StartTimer, covering the wait phase and then the mix phase; every
        /// derived property below reads this field directly or through Seconds.
        /// </summary>
        private int seconds;
        /// <summary>
        /// The getter returns seconds measured from the end of the wait phase, so it is negative
        /// while waiting. The setter stores a raw value. With WaitDuration 10 and seconds 5,
        /// Seconds is -5. It raises notifications for every dependent property because none of them
        /// notify on their own.
        /// </summary>
        public int Seconds
        {
            get
            {
                return seconds - WaitDuration;
            }
            set
            {
                seconds = value;
                RaisePropertyChanged(() => Seconds);
                RaisePropertyChanged(() => TimerOver);
                RaisePropertyChanged(() => TimerStarted);
                RaisePropertyChanged(() => SecondsLeft);
                RaisePropertyChanged(() => MixOverHalf);
                RaisePropertyChanged(() => SecondsOverHalf);
                RaisePropertyChanged(() => SecondsBeforeStart);
            }
        }

        private bool confirmationAllowed = true;

        /// <summary>
        /// Reads and writes the value held on ConfigObject.Instance, so a change here alters what
        /// every other reader of that config sees.
        /// </summary>
        public int WaitDuration
        {
            get
            {
                return ConfigObject.Instance.CalibrationAssistantWaitingDuration;
            }
            set
            {
                ConfigObject.Instance.CalibrationAssistantWaitingDuration = value;
                RaisePropertyChanged("WaitDuration");
            }
        }

        public int MixDuration
        {
            get
            {
                return ConfigObject.Instance.CalibrationAssistantMixingDuration;
            }
            set
            {
                ConfigObject.Instance.CalibrationAssistantMixingDuration = value;
                RaisePropertyChanged("MixDuration");
            }
        }

        /// <summary>
        /// Integer division rounds down, so a MixDuration of 31 gives 15.
        /// </summary>
        public int MixHalfDuration
        {
            get
            {
                return MixDuration / 2;
            }
        }

        public bool MixOverHalf
        {
            get
            {
                return Seconds >= MixHalfDuration;
            }
        }

        /// <summary>
        /// Zero until Seconds passes the halfway point. With MixDuration 30 and Seconds 20, the
        /// result is 5.
        /// </summary>
        public int SecondsOverHalf
        {
            get
            {
                return Math.Max(Seconds - MixHalfDuration, 0);
            }
        }

        /// <summary>
        /// Compares the raw counter with WaitDuration, which is the same as testing Seconds &gt;=
        /// 0.
        /// </summary>
        public bool TimerStarted
        {
            get
            {
                return seconds >= WaitDuration;
            }
        }

        public bool TimerOver
        {
            get
            {
                return Seconds >= MixDuration;
            }
        }

        /// <summary>
        /// Counts down across both phases together. With WaitDuration 10, MixDuration 30 and
        /// seconds 25, the result is 15. It stops at 0 once seconds reaches 40.
        /// </summary>
        public int SecondsLeft
        {
            get
            {
                return Math.Max(0, WaitDuration + MixDuration - seconds);
            }
        }

        public int SecondsBeforeStart
        {
            get
            {
                return Math.Max(0, WaitDuration - seconds);
            }
        }

        public TracerDialogCalibrationObject(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override void InitializeSteps()
        {
            base.InitializeSteps();
            // Clears whatever the base call put in Steps. For any job other than TracerCalibration
            // the list is therefore left empty.
            Steps.Clear();
            if (Job == Communication.Helpers.Constants.AssistantJobs.TracerCalibration)
            {
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationPreparation);
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationCalibrationVolume);
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationProbeInsertion);
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationFirstMeasurement);
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationAddition);
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationAdditionConfirmed);
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationAdditionSummary);
                AddStep(Communication.Helpers.Constants.AssistantSteps.CalibrationAfterWorks);
            }
            RaisePropertyChanged(() => Steps);
        }
        public override void PerformStep()
        {
            // Next is disabled on CalibrationFirstMeasurement and CalibrationAddition. From
            // CalibrationAddition the assistant advances through ConfirmMeasurement or
            // SkipMeasurement, which call StepNext directly.
            switch (Step)
            {
                case Communication.Helpers.Constants.AssistantSteps.CalibrationPreparation:
                    StepBackEnabled = false;
                    StepNextEnabled = true;
                    break;
                case Communication.Helpers.Constants.AssistantSteps.CalibrationCalibrationVolume:
                    StepBackEnabled = true;
                    StepNextEnabled = true;
                    break;
                case Communication.Helpers.Constants.AssistantSteps.CalibrationProbeInsertion:
                    StepBackEnabled = true;
                    StepNextEnabled = true;
                    break;
                case Communication.Helpers.Constants.AssistantSteps.CalibrationFirstMeasurement:
                    StepBackEnabled = true;
                    StepNextEnabled = false;
                    break;
                case Communication.Helpers.Constants.AssistantSteps.CalibrationAddition:
                    StepBackEnabled = false;
                    StepNextEnabled = false;
                    break;
                case Communication.Helpers.Constants.AssistantSteps.CalibrationAdditionConfirmed:
                    StepBackEnabled = false;
                    StepNextEnabled = true;
                    break;
                case Communication.Helpers.Constants.AssistantSteps.CalibrationAdditionSummary:
                    StepBackEnabled = false;
                    StepNextEnabled = toAfterWorksEnabled;
                    break;
                case Communication.Helpers.Constants.AssistantSteps.CalibrationAfterWorks:
                    StepBackEnabled = true;
                    StepNextEnabled = false;
                    break;
            }
            // Each time PerformStep handles CalibrationAddition, it creates a new timer and resets
            // the counter to 0.
            if (Step == Communication.Helpers.Constants.AssistantSteps.CalibrationAddition)
            {
                StartTimer();
            }
        }
        public override void StepNext()
        {
            // Step is checked only after StepID has been incremented. The timer is therefore
            // stopped on entering CalibrationAdditionConfirmed, and not on leaving
            // CalibrationAddition.
            StepID++;            
            if(Step == Communication.Helpers.Constants.AssistantSteps.CalibrationAdditionConfirmed)
            {
                StopTimer();
            }
        }

        /// <summary>
        /// This getter and the other command getters build a new MvxCommand on every access.
        /// </summary>
        public MvxCommand BackToAdditionCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    BackToAddition();
                });
            }
        }
        /// <summary>
        /// In the order InitializeSteps adds steps, two positions back from
        /// CalibrationAdditionSummary is CalibrationAddition. That is the step returned to here.
        /// </summary>
        private void BackToAddition()
        {
            StepID--;
            StepID--;
        }

        public MvxCommand OpenPipetteGuidePopUpCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    OpenPipetteGuidePopUp();
                });
            }
        }

        private void OpenPipetteGuidePopUp()
        {
            // Shows a localized message with a localized title and an OK button, using the
            // IUserInteraction resolved from the IoC container.
            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("AssistantInfoCalibrationPipetteGuide"), null, LngMng.GetString("AssistantTitleCalibrationPipetteGuide"), LngMng.GetString("ButtonOk"));
        }

        public MvxCommand ConfirmMeasurementCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ConfirmMeasurement();
                });
            }
        }
        private void ConfirmMeasurement()
        {
            // The confirm notification is sent first. The additions check follows, carrying the
            // configured minimum number of additions.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_CONFIRM, null);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_ADDITIONS_CHECK, ConfigObject.Instance.CalibrationMinimumAdditionsNumber);
            // ConfirmationAllowed is read after both notifications have been sent. Anything that
            // changes it while handling them decides whether the assistant advances. It defaults
            // to true.
            if (ConfirmationAllowed)
            {
                StepNext();
            }
        }

        public MvxCommand DeleteMeasurementCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    DeleteMeasurement();
                });
            }
        }
        private void DeleteMeasurement()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_DELETE, null);
        }

        public MvxCommand SkipMeasurementCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SkipMeasurement();
                });
            }
        }
        private void SkipMeasurement()
        {
            // Unlike confirming, skipping always advances, with no ConfirmationAllowed check.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TRACER_SKIP, null);
            StepNext();
        }

        private void StartTimer()
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread. HandleTimer and the
            // property-change notifications it triggers therefore run off the calling thread.
            timer = new Timer(1000);
            timer.Elapsed += (sender, e) => HandleTimer();
            timer.AutoReset = true;
            timer.Enabled = true;
            // Resets the raw counter so that the wait phase starts from the beginning. Seconds
            // then reads as -WaitDuration.
            Seconds = 0;
        }
        
        private void HandleTimer()
        {
            // Goes through the setter, not the field, so every dependent property is re-notified
            // on each tick.
            Seconds = seconds + 1;
        }
        
        public MvxCommand ResetTimerCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ResetTimer();
                });
            }
        }

        private void ResetTimer()
        {
            // Because the setter stores a raw value, this jumps past the wait phase. Seconds then
            // reads 0 and TimerStarted becomes true.
            Seconds = WaitDuration;
        }

        private void StopTimer()
        {
            // The null check covers cases where CalibrationAddition was never reached. The field
            // is not cleared afterwards, so a later call acts on the same instance again.
            if (timer != null)
            {
                timer.Close();
                timer.Stop();
                timer.Dispose();
            }
        }
        public override void Dispose()
        {
            // Stops the timer before base cleanup so that no further ticks raise property changes
            // on a disposed object.
            StopTimer();
            base.Dispose();
        }
    }
}
