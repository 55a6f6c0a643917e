/*
 * Exposes the shared DatabaseListModel singleton's lists, selection and copied records to a view,
 * and forwards commands to it. Every list property reads through the singleton on each access, so
 * its state is shared with any other user of that instance. The copied measurement and profile
 * come back only for the data type currently set in ConfigSession. Initialize registers for
 * data-update-modified notifications and ViewDisappeared unregisters them; between those calls
 * each notification runs DataList.UpdateModified.
 */
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Database;
using System.Collections;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.ViewModels;

namespace Commander.Core.Database.ViewModels {

    public class DatabaseViewModel : ViewModelBase {

        #region Properties

        /// <summary>
        /// Returns the same singleton on every read, so nothing here is stored per view model.
        /// </summary>
        public DatabaseListModel DataList { get { return DatabaseListModel.Instance; } }

        public DatabaseStationsListObject StationsList { get { return DataList.StationsList; } }
        public TQMeasurementsListObject TQMeasurementsList { get { return DataList.TQMeasurementsList; } }
        public TQCalibrationSetupsListObject TQCalibrationSetupsList { get { return DataList.TQCalibrationSetupsList; } }
        public TQSensorCalibrationsListObject TQSensorCalibrationsList { get { return DataList.TQSensorCalibrationsList; } }
        public TQSensorsListObject TQSensorsList { get { return DataList.TQSensorsList; } }
        public ProfilerMeasurementsListObject ProfilerMeasurementsList { get { return DataList.ProfilerMeasurementsList; } }
        public ProfilerProfilesListObject ProfilerProfilesList { get { return DataList.ProfilerProfilesList; } }

        public IList SelectedDataItems {
            get { return DataList.SelectedItems; }
            // Refills the existing collection rather than replacing it, so anything bound to
            // DataList.SelectedItems keeps the same instance; a null value just leaves it empty.
            set {
                DataList.SelectedItems.Clear();
                if (value != null) {
                    // The foreach casts each element to DatabaseBaseObject, so an element of
                    // another type throws InvalidCastException.
                    foreach (DatabaseBaseObject item in value)
                        DataList.SelectedItems.Add(item);
                }
                // Raised once, after the whole selection is copied, so bound views refresh a
                // single time.
                DataList.RaisePropertyChanged(() => DataList.SelectedItems);
            }
        }

        public TQMeasurementObject TQMeasurement {
            get {
                // Gives null unless the session data type is TQMeasurement.
                if (ConfigSession.DataType == DataTypes.TQMeasurement)
                    return DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement;
                return null;
            }
        }

        public ProfilerMeasurementObject Measurement {
            get {
                // Gives null unless the session data type is ProfilerMeasurement.
                if (ConfigSession.DataType == DataTypes.ProfilerMeasurement)
                    return DatabaseListModel.Instance.ProfilerMeasurementsList.CopiedMeasurement;
                return null;
            }
        }

        public ProfilerProfileObject Profile {
            get {
                // A profiler measurement yields the profile of its copied measurement, a profiler
                // profile yields the copied profile, and any other type yields null.
                switch (ConfigSession.DataType) {
                    case DataTypes.ProfilerMeasurement:
                        return DatabaseListModel.Instance.ProfilerMeasurementsList.CopiedMeasurement.Profile;
                    case DataTypes.ProfilerProfile:
                        return DatabaseListModel.Instance.ProfilerProfilesList.CopiedProfile;
                    default:
                        return null;
                }
            }
        }

        #endregion

        #region Constructors

        public DatabaseViewModel(IMvxNavigationService navigationservice)
            : base(navigationservice) {
        }

        #endregion

        #region initialization

        public override Task Initialize()
        {
            // Paired with the Unregister in ViewDisappeared, so updates are handled only while the
            // view is shown.
            Mediator.Register(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, UpdateModified);

            return base.Initialize();
        }

        #endregion

        #region Events

        public override void ViewDisappeared()
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, UpdateModified);

            base.ViewDisappeared();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Builds a new command on each read of the property.
        /// </summary>
        public MvxCommand<string> DataTypeCommand { get { return new MvxCommand<string>(param => SetDataType(param)); } }
        public virtual void SetDataType(string param)
        {
            try {
                // A param that matches no DataTypes name makes Enum.Parse throw; the empty catch
                // swallows it and the data type stays unchanged.
                var type = (DataTypes)Enum.Parse(typeof(DataTypes), param);
                // In Synchronize mode the type goes to the list model, in Data mode to the
                // session; any other mode ignores it.
                switch (Config.ProgramMode) {
                    case ProgramMode.Synchronize:
                        DataList.DataType = type;
                        break;
                    case ProgramMode.Data:
                        ConfigSession.DataType = type;
                        break;
                }
            }
            catch {
            }
        }

        public IMvxAsyncCommand NewStationCommand { get { return new MvxAsyncCommand(() => NewStation()); } }
        private async Task NewStation()
        {
            // Opens the station dialog on a new, empty station and waits for its bool result.
            var result = await NavigationService.Navigate<DatabaseDialogStationViewModel, DatabaseStationObject, ValueReference<bool>>(new DatabaseStationObject());
            // The lists are refreshed only when the dialog returns true.
            if (result.Value) {
                // The filter is reset before FilteredItems and SelectedItem are raised, so the
                // view reads them after the reset.
                DataList.StationsList.ResetFilter();
                await DataList.RaisePropertyChanged(() => DataList.FilteredItems);
                await DataList.RaisePropertyChanged(() => DataList.SelectedItem);

                // Other listeners are notified before the singleton rebuilds its lists.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_LISTS);
                DatabaseListModel.Instance.UpdateLists();
            }
        }

        public IMvxCommand DataInitListsCommand { get { return new MvxCommand(() => DataInitLists()); } }
        private void DataInitLists()
        {
            DataList.DataInitLists();
        }

        #endregion

        #region private functions

        private void UpdateModified(object args)
        {
            DataList.UpdateModified();
        }

        #endregion

    }

}
