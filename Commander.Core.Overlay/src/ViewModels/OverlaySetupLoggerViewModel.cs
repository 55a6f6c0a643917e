/*
 * Exposes the flags that enable or show each logger setup section, each read from the schema's
 * parameter settings on every get. It also opens the measurement values view. Initialize sets
 * HasDischargeTable from the schema's device type, config and overlay number once the base has
 * initialized.
 */
using Commander.Core.Base.Helpers.Device;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlaySetupLoggerViewModel : OverlaySetupDeviceBaseViewModel
    {
        #region Common

        public bool IsEnabledCommon => true;

        #endregion

        #region Measurement

        public bool IsEnabledMeasurement => Schema.Parameter.MeasurementTableList.MeasurementsActive;

        #endregion

        #region Messages

        public bool HasMessages => Schema.Parameter.MessagesTableList.MessagesActive;

        #endregion

        #region Modem

        public bool IsEnabledModem => Schema.Parameter.ModemSettings.ModemActive;

        #endregion

        #region DataTransmission

        public bool HasModem => Schema.Parameter.ModemSettings.ModemActive;

        #endregion

        #region DataTransmission

        /// <summary>
        /// Data transmission is tied to the modem, so both of these flags follow ModemActive.
        /// </summary>
        public bool IsEnabledDataTransmission => IsEnabledModem;
        public bool HasDataTransmission => HasModem;

        #endregion

        #region Camera

        public bool HasCamera => Schema.Parameter.CameraSettings.CameraActive;

        #endregion

        public OverlaySetupLoggerViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            if (Schema != null)
            {
                // HasDischargeTable is left unchanged when there is no schema.
                HasDischargeTable = DeviceHelper.DeviceOverlayHasDischargeTable(Schema.DeviceTypeID, Schema.ConfigID, Schema.OverlayNumber);
            }
        }
        public IMvxAsyncCommand MeasurementValuesCommand
        {
            get
            {
                // Each read of this property creates a new command.
                return new MvxAsyncCommand(() => MeasurementValues());
            }
        }

        private async Task MeasurementValues()
        {
            // BackViewModel is assigned before Navigate, so it already points here when the
            // measurement values view model is created.
            OverlayObject.BackViewModel = this;

            await NavigationService.Navigate<OverlayMeasurementValuesViewModel>();
        }
    }
}
