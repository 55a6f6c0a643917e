/*
 * Hosts the overlay's data page. It exposes the shared plot model and data file instances, starts
 * a new plot when the page opens, and runs archive loading, maintenance loading and data-memory
 * reset as jobs. Each job is started by navigating to CommunicationDataViewModel with the matching
 * CommunicationJobs value. Every job command sets IsEnabled to false for the awaited navigation
 * and sets it back in a finally block. Opening a data file first closes the current one, then
 * raises change notifications so the plot, file and channel bindings update.
 */
#region NameSpaces

using System.Threading.Tasks;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Data.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

#endregion

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlayDataViewModel : OverlaySetupBaseViewModel, IMvxViewModel<ValueReference<bool>>
    {
        #region Properties

        /// <summary>
        /// Both properties return the shared Instance on every read, so every view model that reads
        /// them shares the same plot and file state.
        /// </summary>
        public DataPlotModel PlotModel
        {
            get { return DataPlotModel.Instance; }
        }

        public DataFileObject DataFile
        {
            get { return DataFileObject.Instance; }
        }

        /// <summary>
        /// Stays false until Prepare copies in the value passed by the caller.
        /// </summary>
        private bool _mainpage = false;

        public bool MainPage
        {
            get { return _mainpage; }
        }

        #endregion
        #region Creator

        public OverlayDataViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// The navigation service calls this with the caller's value before Initialize. parameter
        /// must not be null, because its Value is read directly.
        /// </summary>
        public void Prepare(ValueReference<bool> parameter)
        {
            _mainpage = parameter.Value;
        }

        #endregion
        #region Initialize

        public override async Task Initialize()
        {
            // Initialisieren 
            await base.Initialize();

            // neuen DataPlotModel anlegen
            PlotModel.CreateNewDataPlot(true);

            // The axes are reset after the new plot exists, so the reset applies to the plot that
            // will be shown.
            PlotModel.ResetAxes();

            OverlayObject.HomeButtonVisible = true;
        }

        #endregion

        #region LoadDataArchive

        public IMvxAsyncCommand LoadDataArchiveCommand
        {
            get
            {
                return new MvxAsyncCommand(() => LoadDataArchive());
            }
        }

        private async Task LoadDataArchive()
        {
            // Aktion ist nicht verfügbar
            IsEnabled = false;

            // The finally block sets IsEnabled back to true even if navigation throws, so a failed
            // job cannot leave the page disabled.
            try
            {
                // Job
                await this.NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter()
                {
                    Job = CommunicationJobs.LoadDataArchive
                });
            }
            finally
            {
                // Aktion ist wieder verfügbar
                IsEnabled = true;
            }
        }

        #endregion
        #region LoadDataMaintenance

        public IMvxAsyncCommand LoadDataMaintenanceCommand
        {
            get
            {
                return new MvxAsyncCommand(() => LoadDataMaintenance());
            }
        }

        private async Task LoadDataMaintenance()
        {
            // Aktion ist nicht verfügbar
            IsEnabled = false;

            // Follows the same pattern as LoadDataArchive; only the job value passed differs.
            try
            {
                // Job
                await this.NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter()
                {
                    Job = CommunicationJobs.LoadDataMaintenance
                });
            }
            finally
            {
                // Aktion ist wieder verfügbar
                IsEnabled = true;
            }
        }

        #endregion
        #region ResetDataMemory

        public IMvxAsyncCommand ResetDataMemoryCommand
        {
            get
            {
                return new MvxAsyncCommand(() => ResetDataMemory());
            }
        }

        /// <summary>
        /// The confirmation comes first, and the page is disabled only after OK. Cancelling leaves
        /// IsEnabled untouched and starts no job.
        /// </summary>
        private async Task ResetDataMemory()
        {
            // Abfrage quittieren
            // wenn Daten-Memory zurücksetzen bestätigt wurde
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgDataResetDataMemory"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
            {
                // Aktion ist nicht verfügbar
                IsEnabled = false;

                try
                {
                    // Job
                    await this.NavigationService.Navigate<CommunicationDataViewModel, CommunicationParameter>(new CommunicationParameter()
                    {
                        Job = CommunicationJobs.ResetDataMemory
                    });

                }
                finally
                {
                    // Aktion ist wieder verfügbar
                    IsEnabled = true;
                }
            }
        }

        #endregion
        #region OpenDataFile

        public MvxCommand OpenDataFileCommand
        {
            get
            {
                return new MvxCommand(() => OpenDataFile());
            }
        }

        private void OpenDataFile()
        {
            // Aktion ist nicht verfügbar
            IsEnabled = false;

            // Open and the notifications run only when Close returns 0. Any other result skips
            // them, and the page is simply enabled again.
            try
            {
                // schließen
                if (DataFile.Close() == 0)
                {
                    DataFile.Open();

                    // PlotModel and DataFile keep returning the same instances, so these
                    // notifications are what make bound views read them again after the file
                    // changed. The channel list is notified on DataFile itself.
                    RaisePropertyChanged(() => PlotModel);
                    RaisePropertyChanged(() => DataFile);
                    DataFile.RaisePropertyChanged(() => DataFile.DataChannels);
                }
            }
            finally
            {
                // Aktion ist wieder verfügbar
                IsEnabled = true;
            }
        }

        #endregion

    }

}
