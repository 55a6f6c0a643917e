/*
 * Radar setup page that decides whether a discharge table is offered and opens the radar's
 * sub-pages. Initialize sets HasDischargeTable from the radar schema's device type and
 * configuration. Each command navigates with OverlayDevice.Radar as the parameter. Measurement
 * values and spectrum first set this view model as OverlayObject.BackViewModel.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Overlay.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Overlay.Models;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlaySetupRadarViewModel : OverlaySetupDeviceBaseViewModel
    {
        public OverlaySetupRadarViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            var radar = OverlayNumberHelpers.RadarSchema(Schema);
            // With no radar schema, HasDischargeTable keeps whatever value the base left.
            if (radar != null)
            {
                HasDischargeTable = DeviceHelper.RadarDeviceHasDischargeTable(radar.DeviceTypeID, radar.ConfigID);
            }
        }

        #region Commands

        /// <summary>
        /// Each read of a command property creates a new command instance.
        /// </summary>
        public IMvxAsyncCommand SetupRadarDischargeTableCommand => new MvxAsyncCommand(() => { return SetupRadarDischargeTable(); });

        private async Task SetupRadarDischargeTable()
        {
            await NavigationService.Navigate<OverlaySetupRadarDischargeTableViewModel, ValueReference<OverlayDevice>>(new ValueReference<OverlayDevice>(OverlayDevice.Radar));
        }

        public IMvxAsyncCommand MeasurementValuesCommand => new MvxAsyncCommand(() => { return MeasurementValues(); });

        private async Task MeasurementValues()
        {
            // BackViewModel is set before the navigation is awaited, so the target page can find
            // this view model.
            OverlayObject.BackViewModel = this;
            await NavigationService.Navigate<OverlayMeasurementValuesViewModel, ValueReference<OverlayDevice>>(new ValueReference<OverlayDevice>(OverlayDevice.Radar));
        }

        public IMvxAsyncCommand SpectrumCommand => new MvxAsyncCommand(() => { return Spectrum(); });

        private async Task Spectrum()
        {
            OverlayObject.BackViewModel = this;
            await NavigationService.Navigate<OverlaySpectrumViewModel, ValueReference<OverlayDevice>>(new ValueReference<OverlayDevice>(OverlayDevice.Radar));
        }

        #endregion
    }
}
