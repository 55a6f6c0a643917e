/*
 * Exposes application-wide singletons and a large set of bindable commands shared by the schema
 * screens' view models. The view model keeps no state of its own: every data property reads a
 * static Instance, so all subclasses see the same selected schema, station list, connection and
 * profile. Commands either act directly on SchemaList.SelectedSchema, call static helpers in
 * SchemaCommands and SchemaHelper, or broadcast a mediator key for whichever colleagues registered
 * it to carry out. RegisterCommands adds the reverse path, letting mediator messages reach six of
 * the private handlers, so the same action can start from a button binding or from a message.
 */
namespace Commander.Core.Schema.ViewModels
{
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using MvvmCross.ViewModels;
    using Commander.Core.Base.Helpers.Mediators;
    using Commander.Core.Schema.Helper.Schema;
    using Commander.Core.Schema.Models;
    using System;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Commander.Core.Base.ViewModels;
    using Commander.Core.Stations.Models;
    using Commander.Core.Connection;
    using Commander.Core.Connections.Models;
    using Melvato.Core.Common.Helpers.Values;
    using Commander.Core.Profile.Models;
    using Melvato.Core.Common.Helpers.Mediators;

    /// <summary>
    /// Meant to be subclassed; the derived view models shown add at most a property and a command
    /// and take everything else from here.
    /// </summary>
    public class SchemaViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Read on each access rather than cached, as are the five properties below. None of them
        /// raise PropertyChanged, so changes inside these objects must be signalled by the objects
        /// themselves, as CloseParam does for SelectedSchema.
        /// </summary>
        public SchemaListObject SchemaList
        {
            get
            {
                return SchemaListObject.Instance;
            }
        }

        public ConnectionObject Connection
        {
            get
            {
                return ConnectionObject.Instance;
            }
        }

        public StationsListObject StationsList
        {
            get
            {
                return StationsListObject.Instance;
            }
        }

        public ConnectionDeviceList ConnectionDeviceList
        {
            get
            {
                return ConnectionDeviceList.Instance;
            }
        }

        public ConnectionParamListObject ConnectionsList
        {
            get
            {
                return ConnectionParamListObject.Instance;
            }
        }

        public ProfileModel Profile
        {
            get
            {
                return ProfileModel.Instance;
            }
        }

        public SchemaViewModelBase(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }

        /// <summary>
        /// Every read of a command property builds a new command object, so no command keeps state
        /// between reads; this holds for all commands in the class. The task returned by Close is
        /// not awaited, so the command returns before the close has finished.
        /// </summary>
        public IMvxCommand BackCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    NavigationService.Close(this);
                });
            }
        }

        public IMvxCommand CloseParamCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Passes true as the flag; what the flag means is decided by the schema's
                    // Close method.
                    CloseParam(true);
                });
            }
        }

        /// <summary>
        /// Requires a selected schema, since SelectedSchema is dereferenced without a null check.
        /// </summary>
        private void CloseParam(bool doclose)
        {
            // Only a zero result from Close leads to a change notification; any other return value
            // leaves bindings on SelectedSchema as they were.
            if(SchemaList.SelectedSchema.Close(doclose) == 0)
            {
                // Raised on the list object so that anything bound to SchemaList.SelectedSchema
                // re-reads it, even though the selected reference itself was not reassigned.
                SchemaList.RaisePropertyChanged(() => SchemaList.SelectedSchema);
            }
        }

        public IMvxCommand OpenParamFileCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // The command path passes null; the object parameter exists so the same method
                    // can also be registered as a mediator handler in RegisterCommands.
                    OpenParamFile(null);
                });
            }
        }

        private void OpenParamFile(object args)
        {
            SchemaListObject.Instance.OpenParamFile();
        }

        public IMvxAsyncCommand OpenParamDevicesFileCommand
        {
            get
            {
                // Returning the task lets MvxAsyncCommand await the file operation rather than
                // starting it and returning at once; the other async commands follow the same
                // pattern.
                return new MvxAsyncCommand(() =>
                {
                    return OpenParamDevicesFile();
                });
            }
        }

        private async Task OpenParamDevicesFile()
        {
            await SchemaListObject.Instance.OpenParamDevicesFile();
        }

        public IMvxCommand SaveParamFileCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SaveParamFile(null);
                });
            }
        }

        /// <summary>
        /// Shared by the command, which passes null and therefore always saves, and by the mediator
        /// registration, which may pass a boolean.
        /// </summary>
        private void SaveParamFile(object args)
        {
            bool dosave = true;

            // Only a boxed bool overrides the default: args of false gives dosave false, while
            // null or a value of another type, such as a string, keeps dosave true.
            if (args is bool)
            {
                dosave = (bool)args;
            }

            SchemaCommands.SaveParamFile(NavigationService, dosave);
        }

        public IMvxCommand SaveParamDevicesFileCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SaveParamDevicesFile(null);
                });
            }
        }

        private void SaveParamDevicesFile(object args)
        {
            // The argument is ignored; the parameter only gives the method the one-object shape
            // needed for RegisterCommands.
            SchemaCommands.SaveParamDevicesFile();
        }

        public IMvxCommand<bool> LoadParamDeviceCommand
        {
            get
            {
                // The bool from the view is boxed into the object parameter and forwarded
                // unchanged as the mediator payload.
                return new MvxCommand<bool>((param) =>
                {
                    LoadParamDevice(param);
                });
            }
        }

        private void LoadParamDevice(object args)
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_LOADPARAMDEVICE, args);
        }

        public IMvxCommand LoadParamDevicesCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    LoadParamDevices();
                });
            }
        }

        private void LoadParamDevices()
        {
            // Unlike the single-device variant above, this message carries no payload.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_LOADPARAMDEVICES, null);
        }

        public IMvxCommand SendParamDeviceModifiedCommand
        {
            get
            {
                // Commands of this form only broadcast a key with a null payload; the work is done
                // by whichever colleagues registered that key with the mediator.
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SENDPARAMDEVICEMODIFIED, null);
                });
            }
        }

        public IMvxCommand SendParamDeviceCompleteCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SENDPARAMDEVICECOMPLETE, null);
                });
            }
        }

        public IMvxCommand SetupDeviceCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPDEVICE, null);
                });
            }
        }

        public IMvxCommand AssistantRadarCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_RADAR, null);
                });
            }
        }

        public IMvxAsyncCommand AdoptDischargeTableCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    // Adopting the table is done directly and awaited through SchemaCommands,
                    // while sending it, in the command below, goes through the mediator.
                    return SchemaCommands.AdoptDischargeTable();
                });
            }
        }

        public IMvxCommand SendDischargeTableCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SENDDISCHARGETABLE, null);
                });
            }
        }

        public IMvxCommand SetDateTimeCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SENDDATETIME, null);
                });
            }
        }

        public IMvxAsyncCommand APNCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return APN();
                });
            }
        }

        private async Task APN()
        {
            // Passes the selected schema as the navigation parameter; the awaited task completes
            // when the APN view closes, and its ValueReference<bool> result is not used here.
            await NavigationService.Navigate<APNViewModel, SchemaObject, ValueReference<bool>>(SchemaListObject.Instance.SelectedSchema);
        }

        public IMvxCommand SchemaIndexFileCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaIndexFile();
                });
            }
        }

        private void SchemaIndexFile()
        {
            // The selected schema is passed without a null check here.
            SchemaHelper.SchemaIndexFile(SchemaList.SelectedSchema);
        }

        public IMvxCommand ParameterInfoUpdateCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ParameterInfoUpdate();
                });
            }
        }

        private void ParameterInfoUpdate()
        {
        }

        public IMvxCommand SensorDatabaseUpdateCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SensorDatabaseUpdate();
                });
            }
        }

        private void SensorDatabaseUpdate()
        {
        }

        public IMvxAsyncCommand UpgradeParameterFileCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return UpgradeParameterFile();
                });
            }
        }

        private async Task UpgradeParameterFile()
        {
            // Awaited so that the async command stays busy until the upgrade completes.
            await SchemaListObject.Instance.UpgradeParameterFile();
        }

        public IMvxCommand PerformMeasurementCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PERFORMMEASUREMENT, null);
                });
            }
        }

        public IMvxCommand RequestValuesCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_REQUESTVALUES, null);
                });
            }
        }

        public IMvxCommand<bool> StartValuesPollingDialogCommand
        {
            get
            {
                // Forwards the bool parameter as the mediator payload; the next command does the
                // same under a different key, and the storage variant after it sends none.
                return new MvxCommand<bool>((param) =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTVALUESPOLLINGDIALOG, param);
                });
            }
        }

        public IMvxCommand<bool> StartValuesPollingCommand
        {
            get
            {
                return new MvxCommand<bool>((param) =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTVALUESPOLLING, param);
                });
            }
        }

        public IMvxCommand StartValuesPollingStorageCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTVALUESPOLLINGSTORAGE, null);
                });
            }
        }

        public IMvxCommand StopValuesPollingCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STOPVALUESPOLLING, null);
                });
            }
        }

        public IMvxCommand MeasurementDataClearCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    MeasurementDataClear();
                });
            }
        }

        private void MeasurementDataClear()
        {
            // Clears the data held by the selected schema's measurement list, not the list
            // reference; requires a selected schema.
            SchemaList.SelectedSchema.MeasurementList.ClearData();
        }

        public IMvxCommand MeasurementDataSaveCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    MeasurementDataSave();
                });
            }
        }

        private void MeasurementDataSave()
        {
            // Saves through the measurement list's DataFile object, which decides where the data
            // goes.
            SchemaList.SelectedSchema.MeasurementList.DataFile.Save();
        }

        public IMvxCommand StartSpectrumModeCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTSPECTRUMMODE, null);
                });
            }
        }

        public IMvxCommand StopSpectrumModeCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STOPSPECTRUMMODE, null);
                });
            }
        }

        public IMvxCommand OpenSpectrumCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    OpenSpectrum(null);
                });
            }
        }

        private void OpenSpectrum(object args)
        {
            // Loading, saving and exporting spectra all act on the schema selected at the time the
            // command runs.
            SchemaList.SelectedSchema.SpectrumList.LoadFile();
        }

        public IMvxCommand SaveSpectrumCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SaveSpectrum(null);
                });
            }
        }

        private void SaveSpectrum(object args)
        {
            SchemaList.SelectedSchema.SpectrumList.SaveFile();
        }

        public IMvxCommand ClearSpectrumsCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ClearSpectrums(null);
                });
            }
        }

        /// <summary>
        /// The list and the plot model are cleared separately.
        /// </summary>
        private void ClearSpectrums(object args)
        {
            SchemaList.SelectedSchema.SpectrumList.Clear();
            SchemaList.SelectedSchema.SpectrumList.PlotModel.Clear();
        }

        public IMvxCommand PdfSpectrumCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    PdfSpectrum();
                });
            }
        }

        private void PdfSpectrum()
        {
            SchemaList.SelectedSchema.SpectrumList.PdfFile();
        }

        public IMvxCommand SpectrumBackwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Each of these four navigation commands reads SelectedSchema when it
                    // executes, not when the command is built, so it acts on whichever schema is
                    // selected at that moment.
                    SchemaCommands.SpectrumBackward(SchemaList.SelectedSchema);
                });
            }
        }

        public IMvxCommand SpectrumForwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaCommands.SpectrumForward(SchemaList.SelectedSchema);
                });
            }
        }

        public IMvxCommand SpectrumSkipBackwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaCommands.SpectrumSkipBackward(SchemaList.SelectedSchema);
                });
            }
        }

        public IMvxCommand SpectrumSkipForwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaCommands.SpectrumSkipForward(SchemaList.SelectedSchema);
                });
            }
        }

        public IMvxCommand RadarAssessmentCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_RADARASSESSMENT, null);
                });
            }
        }

        public IMvxCommand LoadCameraImagesCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    LoadCameraImages();
                });
            }
        }

        private void LoadCameraImages()
        {
            // Loading camera images is only requested through the mediator; no image data passes
            // through this view model.
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTLOADCAMERAIMAGES, null);
        }

        public IMvxCommand ConnectCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Connecting and disconnecting are likewise only broadcast; the connection
                    // singleton exposed above is not touched here.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CONNECT, null);
                });
            }
        }

        public IMvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT, null);
                });
            }
        }

        /// <summary>
        /// Nothing in this class calls this method, so a caller must invoke it before the mediator
        /// keys below reach these handlers. Each handler takes a single object argument, which is
        /// why the registered private methods accept object even though their command paths pass
        /// null.
        /// </summary>
        internal void RegisterCommands()
        {
            Mediator.Register(MediatorConstants.MEDIATOR_OPENPARAMFILE, OpenParamFile);
            // SaveParamFile is the only handler registered here that reads its argument, treating
            // a boxed bool as the save flag.
            Mediator.Register(MediatorConstants.MEDIATOR_SAVEPARAMFILE, SaveParamFile);
            Mediator.Register(MediatorConstants.MEDIATOR_SAVEPARAMDEVICESFILE, SaveParamDevicesFile);
            Mediator.Register(MediatorConstants.MEDIATOR_OPENSPECTRUMFILE, OpenSpectrum);
            Mediator.Register(MediatorConstants.MEDIATOR_SAVESPECTRUMFILE, SaveSpectrum);
            Mediator.Register(MediatorConstants.MEDIATOR_CLEARSPECTRUMS, ClearSpectrums);
        }
    }
}
