/*
 * Spectrum page that shows the schema's spectrum plot and drives spectrum mode on the connection.
 * Prepare stores a flag exposed as MainPage, and Initialize creates a fresh plot for the schema.
 * Commands start or stop spectrum mode, load, save or clear spectra, and step through them. On
 * leaving, ViewDisappeared stops spectrum mode if it is active. It then unroutes subdevices and
 * selects the main device again.
 */
using System.Threading.Tasks;
using Commander.Core.Communication.Helpers.Commands;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connection.ViewModels;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Stations.Helper.Station;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySpectrumViewModel : OverlaySetupBaseViewModel, IMvxViewModel<ValueReference<bool>>
    {
        /// <summary>
        /// Set in Prepare, which MvvmCross calls before Initialize.
        /// </summary>
        private bool _mainpage;

        /// <summary>
        /// Exposes the shared terminal instance rather than one owned by this page.
        /// </summary>
        public TerminalViewModelBase Terminal => TerminalViewModelBase.Instance;
        public bool MainPage => _mainpage;

        public OverlaySpectrumViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /* ValueReference<bool> */
        public void Prepare(ValueReference<bool> parameter)
        {
            // A null parameter throws here.
            _mainpage = parameter.Value;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            /* Spektrumobjekt */
            Schema.SpectrumList.PlotModel.CreateNewPlot(Schema);
        }

        /* Virtuelle Methoden */
        public override async void ViewDisappeared()
        {
            // Spectrum mode is stopped first, before any unrouting, while the connection is still
            // in that mode; the stop is awaited so unrouting starts only after it has ended.
            if (Connection.ConnectionFlags.HasFlag(ConnectionFlags.SpectrumMode))
            {
                /* Spektrummodus beenden */
                await CommunicationCommands.StopSpectrumMode(NavigationService);
            }
            // Without a main device, neither unrouting nor the selection reset happens.
            if (MainDevice != null)
            {
                /* Unroute Subdevices */
                if (Connection.IsPossible && (DeviceList.SelectedDevice != MainDevice) && StationDeviceHelper.OverlayHasSubdevices(MainDevice))
                {
                    // The task is waited on synchronously, so the selection below changes only
                    // after unrouting has finished.
                    CommunicationCommands.Unroute(NavigationService).Wait();
                }
                // The main device is selected again whether or not unrouting ran.
                DeviceList.SelectedDevice = MainDevice;
            }
            // The base handler runs last, after all connection cleanup.
            base.ViewDisappeared();
        }

        #region Commands

        /* StartSpectrumMode */
        public IMvxAsyncCommand StartSpectrumModeCommand => new MvxAsyncCommand(() => { return CommunicationCommands.StartSpectrumMode(NavigationService); });
        /* StopSpectrumMode */
        public IMvxAsyncCommand StopSpectrumModeCommand => new MvxAsyncCommand(() => { return CommunicationCommands.StopSpectrumMode(NavigationService); });

        /// <summary>
        /// Load and save go through the schema's spectrum list; the page only forwards the call.
        /// </summary>
        public MvxCommand OpenSpectrumCommand => new MvxCommand(() => { OpenSpectrum(); });
        private void OpenSpectrum()
        {
            Schema.SpectrumList.LoadFile();
        }

        public MvxCommand SaveSpectrumCommand => new MvxCommand(() => { SaveSpectrum(); });
        private void SaveSpectrum()
        {
            Schema.SpectrumList.SaveFile();
        }

        public MvxCommand ClearSpectrumsCommand => new MvxCommand(() => { ClearSpectrums(); });
        private void ClearSpectrums()
        {
            // The stored spectra and the plot are cleared separately.
            Schema.SpectrumList.Clear();
            // Clearing the list does not clear the plot, so both calls are needed to empty the
            // view.
            Schema.SpectrumList.PlotModel.Clear();
        }

        /// <summary>
        /// Stepping is delegated to SchemaCommands, which work on the schema's spectrum list.
        /// </summary>
        public MvxCommand SpectrumBackwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumBackward(Schema); });
        public MvxCommand SpectrumForwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumForward(Schema); });
        public MvxCommand SpectrumSkipBackwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumSkipBackward(Schema); });
        public MvxCommand SpectrumSkipForwardCommand => new MvxCommand(() => { SchemaCommands.SpectrumSkipForward(Schema); });

        #endregion
    }
}
