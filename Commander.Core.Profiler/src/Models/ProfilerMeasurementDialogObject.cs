/*
 * Holds the state of the multi-step profiler measurement dialog as one shared instance that the UI
 * binds to through change notifications. Init starts each session: it creates a fresh measurement,
 * clears profile and station list selections and filters, rebuilds the step list, resets the flags
 * and performs step 0. PerformStep broadcasts the current step over the mediator before the base
 * class handles it. CloseMeasurement decides whether the dialog may close. It asks for
 * confirmation according to pending measurements, a modified profile or a modified measurement,
 * and it disconnects the device once closing is allowed. Init has to run before the setter of
 * FlagHasMeasurements or CloseMeasurement is used, because both read the measurement.
 */
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Model.Dialog;
using Commander.Core.Connection;
using Commander.Core.Connections;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using Commander.Core.Connections.Helper;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Database.Models;
using Melvato.Core.Common.Services;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.UserInteraction;
using Commander.Core.Base;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using MvvmCross;

namespace Commander.Core.Profiler.Models
{
    public class ProfilerMeasurementDialogObject : BaseDialogObject
    {
        private ProfilerMeasurementObject _measurement;
        /// <summary>
        /// Measurement object.
        /// </summary>
        public ProfilerMeasurementObject Measurement
        {
            get
            {
                return _measurement;
            }
            set
            {
                _measurement = value;
            }
        }

        /// <summary>
        /// Starts as None and keeps whatever value is later assigned, because Init does not reset
        /// it.
        /// </summary>
        private Commander.Core.Connections.Helper.Constants.ConnectionType _connectiontype = Commander.Core.Connections.Helper.Constants.ConnectionType.None;
        /// <summary>
        /// Type of connection.
        /// </summary>
        public Commander.Core.Connections.Helper.Constants.ConnectionType ConnectionType
        {
            get
            {
                return _connectiontype;
            }
            set
            {
                _connectiontype = value;
            }
        }

        private bool _flaghasmeasurements;
        /// <summary>
        /// Flag - true if there is measurements.
        /// </summary>
        public bool FlagHasMeasurements
        {
            get
            {
                return _flaghasmeasurements;
            }
            // Notifies only on a real change. Setting the flag to true also marks the measurement
            // modified, which dereferences _measurement, so Init must have run first. Setting it
            // back to false leaves Modified as it is.
            set
            {
                if (_flaghasmeasurements != value)
                {
                    _flaghasmeasurements = value;
                    if (_flaghasmeasurements)
                    {
                        _measurement.Modified = true;
                    }
                    RaisePropertyChanged(() => FlagHasMeasurements);
                }
            }
        }

        private bool _flagfirsttimemeasurementparam;
        /// <summary>
        /// Flag - true if user first change measurement param.
        /// </summary>
        public bool FlagFirstTimeMeasurementParam
        {
            get
            {
                return _flagfirsttimemeasurementparam;
            }
            set
            {
                if (_flagfirsttimemeasurementparam != value)
                {
                    _flagfirsttimemeasurementparam = value;
                    RaisePropertyChanged(() => FlagFirstTimeMeasurementParam);
                }
            }
        }

        private bool _flagstationnew;
        /// <summary>
        /// Flag - true if station is new one.
        /// </summary>
        public bool FlagStationNew
        {
            get
            {
                return _flagstationnew;
            }
            // Unlike FlagHasMeasurements, this setter raises a notification on every assignment,
            // even when the value is unchanged.
            set
            {
                _flagstationnew = value;
                RaisePropertyChanged(() => FlagStationNew);
            }
        }

        private bool _flageditprofile;
        /// <summary>
        /// Flag - true if Edit Profile is avalaible.
        /// </summary>
        public bool FlagEditProfile
        {
            get
            {
                return _flageditprofile;
            }
            set
            {
                _flageditprofile = value;
                RaisePropertyChanged(() => FlagEditProfile);
            }
        }

        /// <summary>
        /// Defaults to true, but Init does not reset it, so the value from a previous session
        /// carries over.
        /// </summary>
        private bool _flagshowinfo = true;
        /// <summary>
        /// Flag - true if info is shown.
        /// </summary>
        public bool FlagShowInfo
        {
            get
            {
                return _flagshowinfo;
            }
            set
            {
                _flagshowinfo = value;
                RaisePropertyChanged(() => FlagShowInfo);
            }
        }

        private bool _flageditdevices;
        /// <summary>
        /// Flag - true if Edit Devices is avalaible.
        /// </summary>
        public bool FlagEditDevices
        {
            get
            {
                return _flageditdevices;
            }
            set
            {
                _flageditdevices = value;
                RaisePropertyChanged(() => FlagEditDevices);
            }
        }


        /// <summary>
        /// Init restores this flag to the same initial value of true.
        /// </summary>
        private bool _flagsetenditem = true;
        /// <summary>
        /// Flag - true if Set button is avalaible.
        /// </summary>
        public bool FlagSetEndTime
        {
            get
            {
                return _flagsetenditem;
            }
            set
            {
                if (_flagsetenditem != value)
                {
                    _flagsetenditem = value;
                    RaisePropertyChanged(() => FlagSetEndTime);
                }
            }
        }
        /// <summary>
        /// One instance serves every dialog session, so state lasts between sessions until Init
        /// resets it.
        /// </summary>
        private static ProfilerMeasurementDialogObject instance;


        public static ProfilerMeasurementDialogObject Instance
        {
            get
            {
                if (instance is null)
                {
                    instance = new ProfilerMeasurementDialogObject();
                }
                return instance;
            }
        }

        private ProfilerMeasurementDialogObject()
        {
        }

        /// <summary>
        /// Initialize after instance is created.
        /// </summary>
        public void Init()
        {
            // Every session gets a new ID, so one measurement is never confused with the one
            // before. Clear resets the rest of its content.
            _measurement = new ProfilerMeasurementObject
            {
                ID = System.Guid.NewGuid()
            };
            _measurement.Clear();

            // Clears the profile selection, the copied profile and the filters in both shared
            // lists so that no choice from an earlier session remains.
            DatabaseListModel.Instance.ProfilerProfilesList.SelectedProfileInfo = null;
            DatabaseListModel.Instance.ProfilerProfilesList.CopiedProfile = null;
            DatabaseListModel.Instance.ProfilerProfilesList.ResetFilter();
            DatabaseListModel.Instance.ProfilerProfilesList.FilterStationIDFull = true;
            DatabaseListModel.Instance.StationsList.ResetFilter();
           
            // The steps are rebuilt before StepID is set, so index 0 refers to the Start step.
            InitializeSteps();
            StepID = 0;

            // Writing the backing fields directly raises no PropertyChanged events and skips the
            // Modified side effect of FlagHasMeasurements.
            _flaghasmeasurements = false;
            _flagfirsttimemeasurementparam = true;
            _flagstationnew = false;
            _flageditprofile = false;
            _flageditdevices = false;
            _flagsetenditem = true;

            // Runs last so that the first step sees the fully reset state.
            PerformStep();
        }

        /// <summary>
        /// The order of the AddStep calls sets the wizard sequence from Start to Result. Profile is
        /// added and then ignored, so it holds its place in the sequence but is hidden by default.
        /// </summary>
        public override void InitializeSteps()
        {
            base.InitializeSteps();

            AddStep(DialogSteps.Start);
            AddStep(DialogSteps.StationSelect);
            AddStep(DialogSteps.ProfileSelect);
            AddStep(DialogSteps.Profile);
            AddStep(DialogSteps.Sections);
            AddStep(DialogSteps.Connections);
            AddStep(DialogSteps.SchemaParameter);
            AddStep(DialogSteps.MeasurementParameter);
            AddStep(DialogSteps.Measurement);
            AddStep(DialogSteps.Result);

            // this step are not by default visible so we have to add them to IgnoreSteps
            AddIgnoreStep(DialogSteps.Profile);

            // Notifies bound views once, after the whole list and its ignore set are built.
            RaisePropertyChanged(() => Steps);
        }

        public override bool FinalizeStep(bool isnext)
        {
            return base.FinalizeStep(isnext);
        }

        /// <summary>
        /// Perform current step.
        /// </summary>
        public override void PerformStep()
        {
            // Colleagues receive the new step before the base class processes it.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, Step);
            base.PerformStep();
        }



        /// <summary>
        /// Close measurement page.
        /// </summary>
        public async Task<bool> CloseMeasurement(IMvxNavigationService navigationservice)
        {
            // Returning false keeps the dialog open. If measurements exist, only an
            // unsaved-measurement confirmation is asked, and any profile changes are not checked.
            if (_flaghasmeasurements)
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LanguageMng.Instance.GetString("MsgCancelMeasurementWithoutSaving"),
                                                     LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                                     LanguageMng.Instance.GetString("ButtonOk"),
                                                     LanguageMng.Instance.GetString("ButtonCancel"))==false)
                {
                    return false;
                }
            }
            else
            {
                // When there are no measurements, a modified profile takes priority over a
                // modified measurement.
                switch (Measurement.Profile.Modified)
                {
                    case true:
                        switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(LanguageMng.Instance.GetString("MsgProfilerProfileChangedSave"),
                                                                 LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                                                 LanguageMng.Instance.GetString("ButtonYes"),
                                                                 LanguageMng.Instance.GetString("ButtonNo"),
                                                                 LanguageMng.Instance.GetString("ButtonCancel")))
                        {
                            // Yes saves the profile, and closing goes on only if Save returns 0.
                            // No discards the changes. Cancel or any other response keeps the
                            // dialog open.
                            case ConfirmThreeButtonsResponse.Yes:
                                if(await DatabaseListModel.Instance.ProfilerProfilesList.Save(Measurement.Profile, true) != 0)
                                {
                                    return false;
                                }
                                break;
                            case ConfirmThreeButtonsResponse.No:
                                break;
                            default:
                                return false;
                        }
                        break;

                    default:
                        // The cancel question is asked only when a station is chosen and the
                        // measurement is modified. Otherwise the dialog closes without a prompt.
                        if (!string.IsNullOrEmpty(Measurement.Station.StationID) && Measurement.Modified == true)
                        {
                            if(await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LanguageMng.Instance.GetString("MsgCancelMeasurement"),
                                                                 LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                                                 LanguageMng.Instance.GetString("ButtonOk"),
                                                                 LanguageMng.Instance.GetString("ButtonCancel")) == false)
                            {
                                return false;
                            }
                        }
                        break;
                }
            }

            // This is reached only after every confirmation has passed, so a cancelled close keeps
            // the connection. The device is disconnected only if it is connected.
            if (ConnectionObject.Instance.IsConnected)
            {
                CommunicationCommands.Disconnect(navigationservice);
            }
            return true;

        }
    }
}
