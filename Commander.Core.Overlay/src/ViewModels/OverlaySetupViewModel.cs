/*
 * The view model is the setup hub for the selected station device. It reports whether spectrum is
 * available, from the selected schema's radar, and whether stored data is available, from the main
 * device or else the selected device. Its commands open parameter setup, measurement values, data
 * and spectrum pages. The navigating commands store this view model as OverlayObject.BackViewModel
 * and turn IsEnabled off until navigation ends. While the view is shown, a mediator subscription
 * reruns the setup command whenever the selected device changes. Back always returns to the main
 * overlay page.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Overlay.Helpers.Commands;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Overlay.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// Top setup page for the selected station device, linking to parameters, measurement values,
    /// stored data and spectrum.
    /// </summary>
    public class OverlaySetupViewModel : OverlayBaseViewModel
    {
        /// <summary>
        /// DeviceList is fetched from StationDeviceHelper on every read, so it always reflects the
        /// helper's current list and selection.
        /// </summary>
        public StationDeviceList DeviceList => StationDeviceHelper.StationDeviceList();

        public bool HasSpectrum
        {
            get
            {
                var radar = OverlayNumberHelpers.RadarSchema(SchemaListObject.Instance.SelectedSchema);
                // The null check short-circuits, so DeviceHasSpectrum is never called when the
                // selected schema yields no radar schema.
                return (radar != null) && DeviceHelper.DeviceHasSpectrum(radar.DeviceTypeID);
            }
        }

        public bool HasData
        {
            get
            {
                var maindevice = StationDeviceHelper.OverlayMainDevice(DeviceList.SelectedDevice, DeviceList);
                // Falls back to the selected device when no main device is found; false when both
                // are null.
                return (maindevice ?? DeviceList.SelectedDevice) != null && DeviceHelper.DeviceHasData((maindevice ?? DeviceList.SelectedDevice).DeviceTypeID, (maindevice ?? DeviceList.SelectedDevice).ConfigID);
            }
        }

        public OverlaySetupViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Shows the home button once the base initialization has finished.
            OverlayObject.HomeButtonVisible = true;
        }

        /// <summary>
        /// The handler is registered here and removed in ViewDisappeared, so device changes trigger
        /// setup only while this page is visible.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            /* Mediator */
            Mediator.Register(MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, SelectedDeviceChanged);
        }

        /// <summary>
        /// Unregistering with the same key and handler keeps a hidden page from reacting to later
        /// device changes.
        /// </summary>
        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            /* Mediator */
            Mediator.Unregister(MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, SelectedDeviceChanged);
        }

        internal override void Back(object args)
        {
            // Ignores args and BackViewModel and always navigates to OverlayMainViewModel.
            NavigationService.Navigate<OverlayMainViewModel>();
        }

        #region Commands

        /// <summary>
        /// Each read of the property creates a new command object wrapping ParameterManager.
        /// </summary>
        public IMvxAsyncCommand ParameterManagerCommand => new MvxAsyncCommand(() => { return ParameterManager(); });

        private async Task ParameterManager()
        {
            // Opens only after the device parameters are loaded and no load is running, so
            // repeated taps during loading do nothing.
            if ((DeviceList.SelectedDevice != null) && DeviceList.SelectedDevice.OverlayFlags.ParameterLoaded && !OverlayObject.Instance.FlagLoading)
            {
                OverlayObject.FlagLevel = 1;
                await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService, null);
            }
        }

        public IMvxAsyncCommand MeasurementValuesCommand => new MvxAsyncCommand(() => { return MeasurementValues(); });

        private async Task MeasurementValues()
        {
            // Disabled during navigation so a second tap cannot open the page twice.
            IsEnabled = false;
            try
            {
                OverlayObject.BackViewModel = this;
                // The device starts as None. For example, a main device in overlay mode 2 plus a
                // radar gives Radar, while a main device in mode 1 gives Main even when a radar
                // exists.
                OverlayDevice od = OverlayDevice.None;
                var maindevice = StationDeviceHelper.OverlayMainDevice(DeviceList.SelectedDevice, DeviceList);
                // Overlay mode 1 on the main device takes precedence over a radar device.
                if ((maindevice != null) && (DeviceHelper.DeviceOverlayMode(maindevice.DeviceTypeID, maindevice.ConfigID, maindevice.OverlayNumber) == 1))
                {
                    od = OverlayDevice.Main;
                }
                if ((od != OverlayDevice.Main) && (StationDeviceHelper.RadarDevice(DeviceList.SelectedDevice) != null))
                {
                    od = OverlayDevice.Radar;
                }
                switch (od)
                {
                    case OverlayDevice.Main:
                    case OverlayDevice.Radar:
                        // The chosen device kind is passed to the measurement page wrapped in a
                        // ValueReference.
                        await NavigationService.Navigate<OverlayMeasurementValuesViewModel, ValueReference<OverlayDevice>>(new ValueReference<OverlayDevice>(od));
                        break;
                    default:
                        // With neither main nor radar device, the page opens without a device
                        // parameter.
                        await NavigationService.Navigate<OverlayMeasurementValuesViewModel>();
                        break;
                }
            }
            finally
            {
                // The finally block turns the page back on even when navigation throws.
                IsEnabled = true;
            }
        }

        public IMvxAsyncCommand DataCommand => new MvxAsyncCommand(() => { return Data(); });

        private async Task Data()
        {
            IsEnabled = false;
            try
            {
                // Stored as the back target before navigating, the same as in the measurement
                // values and spectrum commands.
                OverlayObject.BackViewModel = this;
                // Navigates without a parameter and does not check HasData first.
                await NavigationService.Navigate<OverlayDataViewModel>();
            }
            finally
            {
                IsEnabled = true;
            }
        }

        public IMvxAsyncCommand SpectrumCommand => new MvxAsyncCommand(() => { return Spectrum(); });

        private async Task Spectrum()
        {
            IsEnabled = false;
            try
            {
                OverlayObject.BackViewModel = this;
                OverlayDevice od = OverlayDevice.None;
                // Only the radar decides here; unlike MeasurementValues, the main device's overlay
                // mode plays no part.
                if (StationDeviceHelper.RadarDevice(DeviceList.SelectedDevice) != null)
                {
                    od = OverlayDevice.Radar;
                }
                // Without a radar device no navigation happens; the button is just re-enabled.
                switch (od)
                {
                    case OverlayDevice.Radar:
                        // Passes OverlayDevice.Radar directly, which is the only value od can hold
                        // in this branch.
                        await NavigationService.Navigate<OverlaySpectrumViewModel, ValueReference<OverlayDevice>>(new ValueReference<OverlayDevice>(OverlayDevice.Radar));
                        break;
                }
            }
            finally
            {
                IsEnabled = true;
            }
        }

        #endregion

        /// <summary>
        /// async void because the mediator callback returns nothing; exceptions from SetupCommand
        /// are not observed by the caller.
        /// </summary>
        private async void SelectedDeviceChanged(object args)
        {
            // Unlike ParameterManager, this passes false as a fourth argument and skips the
            // ParameterLoaded, loading-flag and null checks on the selected device.
            await CommandHelpers.SetupCommand(DeviceList.SelectedDevice, NavigationService, null, false);
        }
    }

}
