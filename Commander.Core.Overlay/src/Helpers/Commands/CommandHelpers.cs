/*
 * Decides which setup screen to open for a station device and navigates there through the
 * MvvmCross navigation service. The returned bool tells whether a screen was opened. It reads
 * shared singleton state: the device's parameter-loaded flag, the overlay object's loading flag
 * and level, and the selected schema. At nonzero levels it writes the back view model and the
 * advanced-setup flag before navigating. The shorter overload forwards with resetadvanced set to
 * true.
 */
using System;
using System.Threading.Tasks;

using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Commander.Core.Overlay.ViewModels;
using Commander.Core.Overlay.Models;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Base.Helpers.Device;

namespace Commander.Core.Overlay.Helpers.Commands
{
    internal class CommandHelpers
    {
        /// <summary>
        /// Resets the advanced setup flag by default.
        /// </summary>
        internal static async Task<bool> SetupCommand(StationDevice device, IMvxNavigationService navigationservice, MvxViewModel viewmodel = null)
        {
            // Passing true means callers that omit the flag always start a nonzero-level setup
            // with FlagSetupAdvanced cleared; at level 0 the flag is cleared after navigation
            // whatever is passed.
            return await SetupCommand(device, navigationservice, viewmodel, true);
        }

        /// <summary>
        /// Opens the setup screen matching the device. Returns false when parameters are not
        /// loaded, loading is still running, or the device type is unknown.
        /// </summary>
        internal static async Task<bool> SetupCommand(StationDevice device, IMvxNavigationService navigationservice, MvxViewModel viewmodel, bool resetadvanced)
        {
            // If any of these three guards fails, control drops to the final return false, so a
            // null device, unloaded parameters or a running load give false without navigating or
            // touching shared state.
            if (device != null) {
                if (device.OverlayFlags.ParameterLoaded) {
                    if (!OverlayObject.Instance.FlagLoading) {
                        // At level 0 the schema source decides: only Logger or File schemas open
                        // the general setup; others return false.
                        if (OverlayObject.Instance.FlagLevel == 0) {
                            // With no selected schema, or a source other than the two handled
                            // cases, the switch is skipped and the method returns false.
                            if (SchemaListObject.Instance.SelectedSchema != null) {
                                switch (SchemaListObject.Instance.SelectedSchema.Source) {
                                    case SchemaSource.Device:
                                    case SchemaSource.Local: {
                                            await navigationservice.Navigate<OverlaySetupViewModel>();
                                            // Cleared after navigation returns, unlike the deeper
                                            // levels which clear it before.
                                            OverlayObject.Instance.FlagSetupAdvanced = false;
                                            return true;
                                        }
                                }
                            }
                            return false;
                        } else {
                            if (viewmodel != null) {
                                // Stored before navigating so the opened setup screen can find the
                                // view model to return to; a null argument leaves the previous
                                // BackViewModel in place.
                                OverlayObject.Instance.BackViewModel = viewmodel;
                            }
                            // Unlike level 0, clearing here depends on resetadvanced and happens
                            // before navigation, so a caller passing false keeps the advanced flag
                            // set for the screen being opened.
                            if (resetadvanced) {
                                OverlayObject.Instance.FlagSetupAdvanced = false;
                            }
                            switch (device.DeviceTypeID) {
                                // Types 64 to 67 open the main screen when subdevices exist,
                                // otherwise the logger screen.
                                case DeviceConstants.DEV_BYTE_MRL6:
                                case DeviceConstants.DEV_BYTE_MRL7:
                                case DeviceConstants.DEV_BYTE_MAE:
                                case DeviceConstants.DEV_BYTE_MRL8: {
                                        // Both branches return true once navigation completes; the
                                        // value passed to the radar screen selects the Main
                                        // overlay device here, whereas the next case passes Radar.
                                        if (StationDeviceHelper.OverlayHasSubdevices(device)) {
                                            await navigationservice.Navigate<OverlaySetupRadarViewModel, ValueReference<Constants.OverlayDevice>>(new ValueReference<Constants.OverlayDevice>(Constants.OverlayDevice.Main));
                                        } else {
                                            await navigationservice.Navigate<OverlaySetupLoggerViewModel>();
                                        }
                                        return true;
                                    }
                                // Types 32, 42 and 54 open the radar screen directly.
                                case DeviceConstants.DEV_BYTE_RX30:
                                case DeviceConstants.DEV_BYTE_RXEX:
                                case DeviceConstants.DEV_BYTE_RXFW4: {
                                        await navigationservice.Navigate<OverlaySetupRadarViewModel, ValueReference<Constants.OverlayDevice>>(new ValueReference<Constants.OverlayDevice>(Constants.OverlayDevice.Radar));
                                        return true;
                                    }
                            }
                        }
                    }
                }
            }
            // Also reached at nonzero levels for device type IDs the switch does not list; by then
            // BackViewModel and the advanced flag may already have been changed.
            return false;
        }
    }
}
