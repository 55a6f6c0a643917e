/*
 * Acts as the command layer behind a database item view. Most commands pass
 * ConfigSession.DataType, the kind of item being edited, to a matching DataList method, and
 * DataList decides what add, copy, save, zoom, sensor, calibration, uncertainty or section actions
 * mean for that kind. Other commands work on the edited objects directly: they open dialogs
 * through NavigationService and write the chosen calibration setup, profile, station, location or
 * shape back into the item. The two mediator handlers are registered in ViewAppeared and
 * unregistered in ViewDisappeared, so calibration-line deletions and section refresh messages
 * reach this view model only while its view is shown.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Location;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Plot;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Helper.Constants;
using Commander.Core.Database.Helper.Database.Parameter;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Dialog;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Commander.Core.Database.ViewModels
{
    /// <summary>
    /// Every command property has an expression body, so each read builds a new command object
    /// around the same private method; no command keeps state of its own, and
    /// ConfigSession.DataType is read when the command runs, not when it is created.
    /// </summary>
    public class DatabaseItemViewModel : DatabaseViewModel
    {
        /// <summary>
        /// Returns the sections of the selected passage in the copied measurement or copied
        /// profile, chosen by DataList.DataType rather than ConfigSession.DataType; any other data
        /// type, a missing copy or no selected passage gives null, which UpdateSection checks
        /// before iterating.
        /// </summary>
        public ProfilerSectionsListObject SectionsList
        {
            get
            {
                switch (DataList.DataType)
                {
                    case DataTypes.ProfilerMeasurement:
                        // The && order means PassagesList is read only when a copied measurement
                        // exists; a copy without a selected passage breaks out to the null return
                        // below.
                        if (DataList.ProfilerMeasurementsList.CopiedMeasurement != null && DataList.ProfilerMeasurementsList.CopiedMeasurement.PassagesList.SelectedItem != null)
                        {
                            return DataList.ProfilerMeasurementsList.CopiedMeasurement.PassagesList.SelectedItem.SectionsList;
                        }
                        break;
                    case DataTypes.ProfilerProfile:
                        // Same check as for measurements, applied to the copied profile.
                        if (DataList.ProfilerProfilesList.CopiedProfile != null && DataList.ProfilerProfilesList.CopiedProfile.PassagesList.SelectedItem != null)
                        {
                            return DataList.ProfilerProfilesList.CopiedProfile.PassagesList.SelectedItem.SectionsList;
                        }
                        break;
                }
                return null;
            }
        }

        public DatabaseItemViewModel(IMvxNavigationService navigationservice) :
            base(navigationservice)
        {

        }

        /// <summary>
        /// Base appearance handling runs first, then both handlers are subscribed; they stay
        /// registered until ViewDisappeared removes the same message and handler pairs.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_DATA_CALIBRATIONTABLE_DELETELINE, CalibrationTableDeleteLine);
            Mediator.Register(MediatorConstants.MEDIATOR_PROFILER_UPDATE_SECTION, UpdateSection);
        }

        public override void ViewDisappeared()
        {
            // Mirrors ViewAppeared in reverse order: handlers are removed before the base
            // disappearance work runs.
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_DATA_CALIBRATIONTABLE_DELETELINE, CalibrationTableDeleteLine);
            Mediator.Unregister(MediatorConstants.MEDIATOR_PROFILER_UPDATE_SECTION, UpdateSection);
            base.ViewDisappeared();
        }

        /// <summary>
        /// Add and copy take no parameter; the kind of item they act on is whatever
        /// ConfigSession.DataType names at the moment the command executes.
        /// </summary>
        public IMvxAsyncCommand DataAddCommand => new MvxAsyncCommand(() => DataAdd());
        public async Task DataAdd()
        {
            await DataList.Add(ConfigSession.DataType);
        }

        public IMvxAsyncCommand DataCopyCommand => new MvxAsyncCommand(() => DataCopy());
        public async Task DataCopy()
        {
            await DataList.Copy(ConfigSession.DataType);
        }

        /// <summary>
        /// The bound parameter is passed to DataList.Save as a second DataTypes value after the
        /// session's own data type; how the two are combined is decided inside Save.
        /// </summary>
        public IMvxAsyncCommand<DataTypes> DataSaveCommand => new MvxAsyncCommand<DataTypes>((param) => DataSave(param));
        private async Task DataSave(DataTypes datatype)
        {
            await DataList.Save(ConfigSession.DataType, datatype);
        }

        public IMvxAsyncCommand DataDeleteCommand => new MvxAsyncCommand(() => DataDelete());
        private async Task DataDelete()
        {
            await DataList.Delete(ConfigSession.DataType);
        }

        public IMvxAsyncCommand DataLocationCommand => new MvxAsyncCommand(() => DataLocation());
        private async Task DataLocation()
        {
            // The location dialog is awaited for a LocationMessage; a null result is ignored, and
            // latitude and longitude are written into the copied station only while the session is
            // editing a station, so for every other data type the dialog result is discarded.
            LocationMessage message = await NavigationService.Navigate<DatabaseDialogLocationViewModel, string, LocationMessage>();
            if (message != null && ConfigSession.DataType == DataTypes.Station)
            {
                StationsList.CopiedStation.Latitude = message.Latitude;
                StationsList.CopiedStation.Longitude = message.Longitude;
            }
        }

        /// <summary>
        /// The three picture commands run synchronously and, like DataSave, forward the bound
        /// parameter as a second data type next to the session's data type.
        /// </summary>
        public IMvxCommand<DataTypes> PictureTakeCommand => new MvxCommand<DataTypes>((param) => PictureTake(param));
        private void PictureTake(DataTypes datatype)
        {
            DataList.PictureTake(ConfigSession.DataType, datatype);
        }

        public IMvxCommand<DataTypes> PictureChooseCommand => new MvxCommand<DataTypes>((param) => PictureChoose(param));
        private void PictureChoose(DataTypes datatype)
        {
            DataList.PictureChoose(ConfigSession.DataType, datatype);
        }

        public IMvxCommand<DataTypes> PictureDeleteCommand => new MvxCommand<DataTypes>((param) => PictureDelete(param));
        private void PictureDelete(DataTypes datatype)
        {
            DataList.PictureDelete(ConfigSession.DataType, datatype);
        }

        public IMvxAsyncCommand<DataTypes> DataOpenCommand => new MvxAsyncCommand<DataTypes>((param) => DataOpen(param));
        /// <summary>
        /// Lets the user pick an existing calibration setup, profile or station in a dialog and
        /// copies it into the item being edited. PopupMode is raised for the whole call and reset
        /// in the outer finally, so it returns to false even if navigation or copying throws; any
        /// data type other than the three cases only toggles the flag.
        /// </summary>
        private async Task DataOpen(DataTypes datatype)
        {
            try
            {
                ConfigSession.PopupMode = true;
                switch (datatype)
                {
                    case DataTypes.TQCalibrationSetup:
                        // Loading is raised before the dialog opens and lowered again in the inner
                        // finally, so it cannot stay true when the dialog or the copy throws.
                        TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.Loading = true;
                        try
                        {
                            // The dialog gets the current calibration setup and returns the one
                            // chosen; a null result skips all copying, but the finally still
                            // clears Loading and refreshes the plots.
                            TQCalibrationSetupObject result = await NavigationService.Navigate<DatabaseDialogOpenCalibrationSetupViewModel, TQCalibrationSetupObject, TQCalibrationSetupObject>(TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup);
                            if (result != null)
                            {
                                //copy data
                                TQMeasurementsList.CopiedMeasurement.UpdateCalibrationSetup(result);
                                // InjectionMode is taken from the result separately from
                                // UpdateCalibrationSetup, and Loading is already cleared here so
                                // the recalculation below runs with loading off.
                                TQMeasurementsList.CopiedMeasurement.MeasurementSetup.InjectionMode = result.InjectionMode;
                                TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.Loading = false;

                                // IsEdit is read before CalculateCalibration and, when true,
                                // pushed onto every sensor calibration afterwards, so an edited
                                // setup marks all recalculated coefficients as edited; when false
                                // the sensors keep their existing CoefficientIsEdit values.
                                bool isedit = TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.IsEdit;
                                TQMeasurementsList.CopiedMeasurement.CalculateCalibration();
                                if (isedit)
                                {
                                    foreach (TQSensorCalibrationObject calibration in TQMeasurementsList.CopiedMeasurement.SensorCalibrations)
                                    {
                                        calibration.CoefficientIsEdit = isedit;
                                    }
                                }

                                // Calibration plots are rebuilt for the new setup, then the
                                // mediator message asks listeners to redraw; the finally below
                                // also calls UpdatePlots(false) on every path.
                                DataList.RecreateCalibrationPlots(ConfigSession.DataType);

                                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_DATA_UPDATE_PLOT, null);
                            }
                        }
                        finally
                        {
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.Loading = false;
                            TQMeasurementsList.CopiedMeasurement.MeasurementSetup.CalibrationSetup.UpdatePlots(false);
                        }
                        break;
                    case DataTypes.ProfilerProfile:

                        // When the measurement has no profile, the dialog starts from Guid.Empty
                        // instead of the current profile ID.
                        Guid profileid = Guid.Empty;
                        if (Measurement.Profile != null)
                        {
                            profileid = Measurement.Profile.ID;
                        }
                        ProfilerProfileObject profile = null;
                        // Value is read straight from the dialog's result, so the dialog has to
                        // return a ValueReference object for this line to complete.
                        profileid = (await NavigationService.Navigate<DatabaseDialogOpenProfileViewModel, ValueReference<Guid>, ValueReference<Guid>>(new ValueReference<Guid>(profileid))).Value;
                        // A profile that is already loaded in ProfileObjects is used as is;
                        // otherwise it is loaded from its ProfileInfoObjects entry and looked up
                        // again, and the second lookup leaves profile null if loading did not add
                        // it.
                        if (profileid != Guid.Empty)
                        {
                            if (DataList.ProfilerProfilesList.ProfileObjects.ContainsKey(profileid))
                            {
                                profile = DataList.ProfilerProfilesList.ProfileObjects[profileid];
                            }
                            else if (DataList.ProfilerProfilesList.ProfileInfoObjects.ContainsKey(profileid))
                            {
                                DataList.ProfilerProfilesList.LoadProfile(DataList.ProfilerProfilesList.ProfileInfoObjects[profileid]);
                                if (DataList.ProfilerProfilesList.ProfileObjects.ContainsKey(profileid))
                                {
                                    profile = DataList.ProfilerProfilesList.ProfileObjects[profileid];
                                }
                            }
                        }
                        // The chosen profile is copied into the measurement's existing Profile
                        // object rather than replacing it, then calculations are updated and the
                        // measurement is marked modified.
                        if (profile != null)
                        {
                            Measurement.Profile.CopyFrom(profile, false);
                            Measurement.UpdateCalculations(true);
                            Measurement.Modified = true;
                        }

                        break;
                    case DataTypes.Station:

                        // The dialog is pre-selected with the station ID of whichever item the
                        // session is editing; with no station attached, or for any other data
                        // type, it starts from an empty string.
                        string stationid = "";
                        switch (ConfigSession.DataType)
                        {
                            case DataTypes.TQMeasurement:
                                if (TQMeasurement.MeasurementSetup.Station != null)
                                {
                                    stationid = TQMeasurement.MeasurementSetup.Station.StationID;
                                }
                                break;
                            case DataTypes.ProfilerMeasurement:
                                if (Measurement.Station != null)
                                {
                                    stationid = Measurement.Station.StationID;
                                }
                                break;
                            case DataTypes.ProfilerProfile:
                                if (Profile.Station != null)
                                {
                                    stationid = Profile.Station.StationID;
                                }
                                break;
                        }

                        // The dialog returns a bool and string pair; only the string is kept as
                        // the station ID and the bool is not read here.
                        stationid = (await NavigationService.Navigate<DatabaseDialogOpenStationViewModel, DatabaseStationNestedParameter, ValueReference<KeyValuePair<bool, string>>>(new DatabaseStationNestedParameter() { StationID = stationid })).Value.Value;
                        // A null or empty ID, or one that is not a key of StationObjects, leaves
                        // the edited item unchanged.
                        if (!string.IsNullOrEmpty(stationid))
                        {
                            DatabaseStationObject station = null;
                            if (DataList.StationsList.StationObjects.ContainsKey(stationid))
                            {
                                station = DataList.StationsList.StationObjects[stationid];
                            }
                            if (station != null)
                            {
                                switch (ConfigSession.DataType)
                                {
                                    // For TQ measurements, FileName is first reset to the value
                                    // stored in MeasurementInfoObjects under the same ID, when
                                    // that entry exists, before the station data is copied.
                                    case DataTypes.TQMeasurement:
                                        //special!!! filename
                                        if (DataList.TQMeasurementsList.MeasurementInfoObjects.ContainsKey(TQMeasurement.ID))
                                        {
                                            TQMeasurement.FileName = DataList.TQMeasurementsList.MeasurementInfoObjects[TQMeasurement.ID].FileName;
                                        }
                                        // In all three cases station data is copied into the
                                        // item's existing station object and the owning item is
                                        // marked modified.
                                        TQMeasurement.MeasurementSetup.Station.CopyFrom(station);
                                        TQMeasurement.Modified = true;
                                        break;
                                    case DataTypes.ProfilerMeasurement:
                                        Measurement.Station.CopyFrom(station);
                                        Measurement.Modified = true;
                                        break;
                                    case DataTypes.ProfilerProfile:
                                        Profile.Station.CopyFrom(station);
                                        Profile.Modified = true;
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }
        
        /// <summary>
        /// The three output commands differ only in which DataList output method they call; each
        /// passes just the session's data type.
        /// </summary>
        public IMvxCommand DataOutputFendezaCommand => new MvxCommand(() => DataOutputFendeza());
        private void DataOutputFendeza()
        {
            DataList.OutputFendeza(ConfigSession.DataType);
        }

        public IMvxCommand DataOutputCsvCommand => new MvxCommand(() => DataOutputCsv());
        private void DataOutputCsv()
        {
            DataList.OutputCsv(ConfigSession.DataType);
        }

        public IMvxCommand DataOutputReportCommand => new MvxCommand(() => DataOutputReport());
        private void DataOutputReport()
        {
            DataList.OutputReport(ConfigSession.DataType);
        }

        /// <summary>
        /// Undo and redo are handled entirely by DataList for the current data type.
        /// </summary>
        public IMvxCommand DataUndoCommand => new MvxCommand(() => DataUndo());
        private void DataUndo()
        {
            DataList.Undo(ConfigSession.DataType);
        }

        public IMvxCommand DataRedoCommand => new MvxCommand(() => DataRedo());
        private void DataRedo()
        {
            DataList.Redo(ConfigSession.DataType);
        }

        /// <summary>
        /// The zoom commands read DataList.PageIndex when executed, so they act on the page shown
        /// at that moment; the public methods can also be called with any page index.
        /// </summary>
        public IMvxCommand DataUnzoomCommand => new MvxCommand(() => DataUnzoom(DataList.PageIndex));
        public void DataUnzoom(int pageindex)
        {
            DataList.Unzoom(ConfigSession.DataType, pageindex);
        }

        public IMvxCommand DataZoomRangeCommand => new MvxCommand(() => DataZoomRange(DataList.PageIndex));
        public void DataZoomRange(int pageindex)
        {
            DataList.ZoomRange(ConfigSession.DataType, pageindex);
        }

        public IMvxCommand DataZoomRangeDefineCommand => new MvxCommand(() => DataZoomRangeDefine(DataList.PageIndex));
        public void DataZoomRangeDefine(int pageindex)
        {
            DataList.ZoomRangeDefine(ConfigSession.DataType, pageindex);
        }

        /// <summary>
        /// These three sensor commands are the only DataList calls here that also receive
        /// NavigationService, together with the bound connection type.
        /// </summary>
        public IMvxCommand<TQConnectionTypes> DataReloadSensorCommand => new MvxCommand<TQConnectionTypes>((param) => DataReloadSensor(param));
        private void DataReloadSensor(TQConnectionTypes connectiontype)
        {
            DataList.DataReloadSensor(NavigationService, ConfigSession.DataType, connectiontype);
        }

        public IMvxCommand<TQConnectionTypes> DataReloadAddSensorCommand => new MvxCommand<TQConnectionTypes>((param) => DataReloadAddSensor(param));
        private void DataReloadAddSensor(TQConnectionTypes connectiontype)
        {
            DataList.DataReloadAddSensor(NavigationService, ConfigSession.DataType, connectiontype);
        }

        public IMvxCommand<TQConnectionTypes> EditSensorCommand => new MvxCommand<TQConnectionTypes>((param) => EditSensor(param));
        private void EditSensor(TQConnectionTypes connectiontype)
        {
            DataList.EditSensor(NavigationService, ConfigSession.DataType, connectiontype);
        }

        /// <summary>
        /// Display type changes are plain property assignments on DataList and, unlike most
        /// commands, do not involve the session's data type.
        /// </summary>
        public IMvxCommand<TQMeasurementDisplayTypes> MeasurementDisplayTypeCommand => new MvxCommand<TQMeasurementDisplayTypes>((param) => MeasurementDisplayType(param));
        private void MeasurementDisplayType(TQMeasurementDisplayTypes type)
        {
            DataList.TQMeasurementDisplayType = type;
        }

        /// <summary>
        /// Each calculation has two commands that differ only in the all flag: the plain command
        /// passes true, the Selected variant passes false.
        /// </summary>
        public IMvxCommand<TQMeasurementCalculationTypes> BaseValueCalculationCommand => new MvxCommand<TQMeasurementCalculationTypes>((param) => BaseValueCalculation(param, true));
        public IMvxCommand<TQMeasurementCalculationTypes> BaseValueSelectedCalculationCommand => new MvxCommand<TQMeasurementCalculationTypes>((param) => BaseValueCalculation(param, false));
        private void BaseValueCalculation(TQMeasurementCalculationTypes type, bool all)
        {
            DataList.BaseValueCalculation(ConfigSession.DataType, type, all);
        }

        public IMvxCommand<TQMeasurementCalculationTypes> BackgroundValueCalculationCommand => new MvxCommand<TQMeasurementCalculationTypes>((param) => BackgroundValueCalculation(param, true));
        public IMvxCommand<TQMeasurementCalculationTypes> BackgroundValueSelectedCalculationCommand => new MvxCommand<TQMeasurementCalculationTypes>((param) => BackgroundValueCalculation(param, false));
        private void BackgroundValueCalculation(TQMeasurementCalculationTypes type, bool all)
        {
            DataList.BackgroundValueCalculation(ConfigSession.DataType, type, all);
        }

        /// <summary>
        /// Unlike the base and background calculations, the calculation type comes from
        /// Config.MeasurementConstantRateOffsetCalculationType instead of a command parameter; both
        /// commands call the same method, with all set to true or false.
        /// </summary>
        public IMvxCommand ConstantRateOffsetCalculationCommand => new MvxCommand(() => ConstantRateOffsetSelectedCalculation(true));
        public IMvxCommand ConstantRateOffsetSelectedCalculationCommand => new MvxCommand(() => ConstantRateOffsetSelectedCalculation(false));
        private void ConstantRateOffsetSelectedCalculation(bool all)
        {
            DataList.ConstantRateOffsetCalculation(ConfigSession.DataType, Config.MeasurementConstantRateOffsetCalculationType, all);
        }

        public IMvxCommand<TQCalibrationDisplayTypes> TQCalibrationDisplayTypeCommand => new MvxCommand<TQCalibrationDisplayTypes>((param) => SetTQCalibrationDisplayType(param));
        private void SetTQCalibrationDisplayType(TQCalibrationDisplayTypes type)
        {
            DataList.TQCalibrationDisplayType = type;
        }

        public IMvxCommand CalibrationCalculateCommand => new MvxCommand(() => CalibrationCalculate());
        private void CalibrationCalculate()
        {
            DataList.CalibrationCalculate(ConfigSession.DataType);
        }
        /// <summary>
        /// Registered in ViewAppeared; the args payload is ignored and only the session's data type
        /// is forwarded.
        /// </summary>
        private void CalibrationTableDeleteLine(object args)
        {
            //from mediator
            DataList.CalibrationTableDeleteLine(ConfigSession.DataType);
        }

        /// <summary>
        /// Uncertainty calculation and resetting its parameters to defaults are both delegated to
        /// DataList for the current data type.
        /// </summary>
        public IMvxCommand CalculateUncertaintyCommand => new MvxCommand(() => CalculateUncertainty());
        private void CalculateUncertainty()
        {
            DataList.CalculateUncertainty(ConfigSession.DataType);
        }

        public IMvxCommand DefaultUncertaintyParamCommand => new MvxCommand(() => DefaultUncertaintyParam());
        private void DefaultUncertaintyParam()
        {
            DataList.DefaultUncertaintyParam(ConfigSession.DataType);
        }

        /// <summary>
        /// Adding and inserting sections are synchronous, while removing one or all sections is
        /// awaited.
        /// </summary>
        public IMvxCommand SectionAddCommand => new MvxCommand(() => SectionAdd());
        private void SectionAdd()
        {
            DataList.SectionAdd(ConfigSession.DataType);
        }
        
        public IMvxCommand SectionInsertCommand => new MvxCommand(() => SectionInsert());
        private void SectionInsert()
        {
            DataList.SectionInsert(ConfigSession.DataType);
        }
        
        public IMvxAsyncCommand SectionRemoveCommand => new MvxAsyncCommand(() => SectionRemove());
        private async Task SectionRemove()
        {
            await DataList.SectionRemove(ConfigSession.DataType);
        }

        public IMvxAsyncCommand SectionAddMultipleCommand => new MvxAsyncCommand(() => SectionAddMultiple());
        private async Task SectionAddMultiple()
        {
            // Only profiler measurements and profiles are handled: the copied object is passed to
            // the multiple-positions dialog, its ValueReference<bool> result is awaited but not
            // used, and any other data type does nothing.
            switch (ConfigSession.DataType)
            {
                case DataTypes.ProfilerMeasurement:
                    await NavigationService.Navigate<DatabaseDialogMultiplePositionsViewModel, DatabaseBaseObject, ValueReference<bool>>(DataList.ProfilerMeasurementsList.CopiedMeasurement);
                    break;
                case DataTypes.ProfilerProfile:
                    await NavigationService.Navigate<DatabaseDialogMultiplePositionsViewModel, DatabaseBaseObject, ValueReference<bool>>(DataList.ProfilerProfilesList.CopiedProfile);
                    break;
            }
        }

        public IMvxAsyncCommand SectionRemoveAllCommand => new MvxAsyncCommand(() => SectionRemoveAll());
        private async Task SectionRemoveAll()
        {
            await DataList.SectionRemoveAll(ConfigSession.DataType);
        }

        public IMvxAsyncCommand ProfileZeroPointCommand => new MvxAsyncCommand(() => ProfileZeroPoint());
        private async Task ProfileZeroPoint()
        {
            // The zero point dialog works on Profile.Profile directly; nothing is returned to this
            // command.
            await NavigationService.Navigate<ProfileZeroPointViewModel, ProfileModel>(Profile.Profile);
        }

        /// <summary>
        /// Profile item commands act on Profile.Profile.ProfileList without reading the session's
        /// data type.
        /// </summary>
        public IMvxCommand<ProfileItemTypes> ProfileItemsAddCommand => new MvxCommand<ProfileItemTypes>((param) => ProfileItemsAdd(param));
        private void ProfileItemsAdd(ProfileItemTypes itemtype)
        {
            Profile.Profile.ProfileList.AddItem(itemtype);
        }

        public IMvxAsyncCommand ProfileItemsAddFormCommand => new MvxAsyncCommand(() => ProfileItemsAddForm());
        private async Task ProfileItemsAddForm()
        {
            // Builds a button list of simple shapes whose integer IDs are mapped back to
            // ProfileItemTypes in the switch below, so list IDs and switch cases must stay in
            // step; for example, picking the arch entry returns 2 and adds FormArch.
            DialogListObject param = new DialogListObject();
            param.Header = LngMng.GetString("ButtonProfileItemsSimpleShapes");
            param.AddItem(new DialogListItem(0)
            {
                Label = LngMng.GetString("ProfileItemTypeCircle"),
                Icon = "IconProfileCircle",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 1")
            });
            param.AddItem(new DialogListItem(1)
            {
                Label = LngMng.GetString("ProfileItemTypeOvoid"),
                Icon = "IconProfileOvoid",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "2 : 3")
            });
            param.AddItem(new DialogListItem(2)
            {
                Label = LngMng.GetString("ProfileItemTypeArch"),
                Icon = "IconProfileArch",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "2 : 1.5")
            });
            param.AddItem(new DialogListItem(3)
            {
                Label = LngMng.GetString("ProfileItemTypeHorseshoe"),
                Icon = "IconProfileHorseshoe",
                Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 1")
            });
            // IDs 4 and 5 are offered only when their session flags are set; the switch still
            // handles them either way.
            if (ConfigSession.ProfileShowFormLinzer)
            {
                param.AddItem(new DialogListItem(4)
                {
                    Label = LngMng.GetString("ProfileItemTypeOvoidLinzer"),
                    Icon = "IconProfileOvoidLinzer",
                    Info = string.Format("{0} = {1}", LngMng.GetString("ProfileItemWidthHeightRelation"), "1 : 2")
                });
            }
            if (ConfigSession.ProfileShowFormEllipse)
            {
                param.AddItem(new DialogListItem(5)
                {
                    Label = LngMng.GetString("ProfileItemTypeEllipse"),
                    Icon = "IconProfileEllipse",
                    Info = ""
                });
            }

            // Value is read without a null check, so the dialog has to return a ValueReference;
            // any value other than 0 to 5 matches no case and adds nothing.
            ValueReference<int> result = (await NavigationService.Navigate<DialogButtonListViewModel, DialogListObject, ValueReference<int>>(param));
            switch (result.Value)
            {
                case 0:
                    Profile.Profile.ProfileList.AddItem(ProfileItemTypes.Circle);
                    break;
                case 1:
                    Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormOvoid);
                    break;
                case 4:
                    Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormOvoidLinzer);
                    break;
                case 2:
                    Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormArch);
                    break;
                case 3:
                    Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormHorseshoe);
                    break;
                case 5:
                    Profile.Profile.ProfileList.AddItem(ProfileItemTypes.FormEllipse);
                    break;
            }
        }

        public IMvxCommand<ProfileItemTypes> ProfileItemsInsertCommand => new MvxCommand<ProfileItemTypes>((param) => ProfileItemsInsert(param));
        private void ProfileItemsInsert(ProfileItemTypes itemtype)
        {
            Profile.Profile.ProfileList.InsertItem(itemtype);
        }

        public IMvxCommand ProfileItemsRemoveCommand => new MvxCommand(() => ProfileItemsRemove());
        private void ProfileItemsRemove()
        {
            Profile.Profile.ProfileList.RemoveItem();
        }

        public IMvxCommand ProfileItemsRemoveAllCommand => new MvxCommand(() => ProfileItemsRemoveAll());
        private void ProfileItemsRemoveAll()
        {
            Profile.Profile.ProfileList.RemoveAllItems();
        }

        public IMvxAsyncCommand ImportProfileCommand => new MvxAsyncCommand(() => ImportProfile());
        private async Task ImportProfile()
        {
            // The import starts only when Close(false) on the current profile returns true.
            if (Profile.Profile.Close(false))
            {
                // The file dialog service is resolved from the MvvmCross IoC container and cleared
                // before title, default extension and the CSV, text and all-files filters are set.
                IFileDialogs dlg = Mvx.IoCProvider.Resolve<IFileDialogs>();
                dlg.Clear();
                dlg.Title(LngMng.GetString("DlgTitleImportProfile"));
                dlg.DefaultExtension(".csv");
                dlg.AddFilter(LngMng.GetString("DlgFileFilterCsv") + " (*.csv)", "*.csv");
                dlg.AddFilter(LngMng.GetString("DlgFileFilterTxt") + " (*.txt)", "*.txt");
                dlg.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

                // The dialog starts in the last import directory, unless a previous import file
                // name is stored, in which case that full path is passed instead.
                string subpath = Config.ProfilerProfileCSVImportDirectory;
                if (!string.IsNullOrEmpty(ProfileImportModel.Instance.FileName))
                {
                    subpath = ProfileImportModel.Instance.FileName;
                }

                // An empty path from the dialog ends the command without changing any settings.
                subpath = dlg.OpenFile(subpath);
                if (!string.IsNullOrEmpty(subpath))
                {
                    // The chosen file's directory is saved back to Config for the next import, and
                    // FileName on the shared ProfileImportModel instance is set before OpenLines
                    // is called and the profile import runs.
                    Config.ProfilerProfileCSVImportDirectory = System.IO.Path.GetDirectoryName(subpath);

                    ProfileImportModel.Instance.FileName = subpath;
                    ProfileImportModel.Instance.OpenLines();
                    await Profile.Profile.ImportProfile(NavigationService);
                }
            }
        }

        /// <summary>
        /// Roughness list edits call the list directly and take no parameter or data type, like the
        /// profile item commands.
        /// </summary>
        public IMvxCommand RoughnessItemAddCommand => new MvxCommand(() => RoughnessItemAdd());
        private void RoughnessItemAdd()
        {
            Profile.Profile.RoughnessList.AddItem();
        }
        
        public IMvxCommand RoughnessItemInsertCommand => new MvxCommand(() => RoughnessItemInsert());
        private void RoughnessItemInsert()
        {
            Profile.Profile.RoughnessList.InsertItem();
        }
        
        public IMvxCommand RoughnessItemRemoveCommand => new MvxCommand(() => RoughnessItemRemove());
        private void RoughnessItemRemove()
        {
            Profile.Profile.RoughnessList.RemoveItem();
        }

        /// <summary>
        /// Registered in ViewAppeared; raising the change for SectionsList lets bindings read it
        /// again, and because the getter is evaluated on each access, a null result such as a
        /// missing selected passage skips the loop that asks every section item to update its
        /// values.
        /// </summary>
        private void UpdateSection(object args)
        {
            RaisePropertyChanged(() => SectionsList);

            if (SectionsList != null)
            {
                foreach (var item in SectionsList.SectionItems)
                {
                    item.UpdateValues();
                }
            }
        }
    }
}
