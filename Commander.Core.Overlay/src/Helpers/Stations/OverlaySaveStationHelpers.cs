/*
 * Works out what saving a device list means for a station, and reports it to a callback as flags
 * plus the station to use. Empty device lists and unlabeled stations end early. Otherwise the
 * matching station is found or built, then switches, device-list changes and connection mismatches
 * are added to the flags.
 */
using System;
using Commander.Core.Overlay.Helpers.Constants;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Models;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Stations.Helper.Station;

namespace Commander.Core.Overlay.Helpers.Stations
{
	public class OverlaySaveStationHelpers
	{
		#region Methods

/// <summary>
/// Checks the save station.
/// </summary>
/// <param name="station">Station.</param>
/// <param name="devicelist">Devicelist.</param>
/// <param name="comparedevicelist">Comparedevicelist.</param>
/// <param name="callback">Callback.</param>
		public static void CheckSaveStation (StationObject station, StationDeviceList devicelist, StationDeviceList comparedevicelist, Action<OverlaySaveStationFlags, StationObject> callback)
		{
			OverlaySaveStationFlags flags = OverlaySaveStationFlags.None;
			// An empty device list ends here with NoDevice and a null station; nothing is reported
			// when callback is null.
			if (devicelist.Devices.Count < 1) {
				if (callback != null) {
					flags |= OverlaySaveStationFlags.NoDevice;
					if (callback != null) {
						callback.Invoke (flags, null);
					}
				}
				return;
			} else if (station != null && string.IsNullOrEmpty (station.Label)) {
				flags |= OverlaySaveStationFlags.NewStation;
				callback (flags, station);
				return;
			}

			StationObject currentstation;
			StationDevice device;
			StationObject newstation = null;
			// A logger device finds its station by station number and MelvatoID; otherwise only
			// the MelvatoID of the lowest-numbered device is used.
			if (devicelist.LoggerDevice != null) {
				device = devicelist.LoggerDevice;
                currentstation = OverlayStationsHelpers.GetStation(device.StationNumber, device.MelvatoID);				
				if (currentstation == null) {
					flags |= OverlaySaveStationFlags.NewStation;
					newstation = new StationObject {
						Type = StationType.Logger,
						StationNumber = device.StationNumber,
						MelvatoID = device.MelvatoID,
						ComplexeKey = device.ComplexeKey
					};
				}
			} else {
				device = StationDeviceHelper.StationDeviceWithLowestDeviceNumber (devicelist);
				currentstation = StationsHelper.StationOfMelvatoID (device.MelvatoID);
				if (currentstation == null) {
					flags |= OverlaySaveStationFlags.NewStation;
					newstation = new StationObject {
						Type = StationType.None,
						MelvatoID = device.MelvatoID,
						ComplexeKey = device.ComplexeKey,
					};
				}
			}

			if (currentstation != null) {
				// This is a reference comparison: any instance other than the looked-up one counts
				// as a switch and is replaced by it.
				if (station != currentstation) {
					flags |= OverlaySaveStationFlags.SwitchStation;
					station = currentstation;
				}
			} else {
				station = newstation;
			}

			// A differing device list is copied into the station. A matching list can still set
			// UpdateDevice when the compare list differs.
			if (!station.DeviceList.CompareTo (devicelist)) {
				flags |= OverlaySaveStationFlags.UpdateDevice;
				station.DeviceList.CopyFrom (devicelist);
			} else if (comparedevicelist != null) {
				if (!station.DeviceList.CompareTo (comparedevicelist, true)) {
					flags |= OverlaySaveStationFlags.UpdateDevice;
				}
			}

			// Both connection checks run, and either one returning false sets UpdateConnection.
			if (Connection.ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection) {
				if (!OverlayStationsHelpers.SelectStationConnection (station, Connections.Models.ConnectionParamListObject.Instance.SelectedConnection)) {
					flags |= OverlaySaveStationFlags.UpdateConnection;
				}
				if (!OverlayStationsHelpers.UpdateStationConnection (station, Connections.Models.ConnectionParamListObject.Instance.SelectedConnection)) {
					flags |= OverlaySaveStationFlags.UpdateConnection;
				}
			}

			// Modified is read after the copy and connection steps, so it reflects the station's
			// state at that point.
			if (station.Modified) {
				flags |= OverlaySaveStationFlags.Modified;
			}

			if (callback != null) {
				callback.Invoke (flags, station);
			}
		}

		#endregion
}
}
