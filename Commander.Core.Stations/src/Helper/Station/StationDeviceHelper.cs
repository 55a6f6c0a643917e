/*
 * Helpers that find station devices in whichever device list the current connection mode selects,
 * and read overlay and radar relationships within a device tree. Connection mode uses the
 * ConnectionDeviceList singleton. Station mode uses the device list of the station selected in
 * StationsListObject, so results change when the mode or the selection changes. Lookups such as
 * selected device and device by ID build on StationDeviceList(). The other helpers walk a list or
 * device passed in by the caller. StopTimers touches both lists regardless of mode.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Linq;

namespace Commander.Core.Stations.Helper.Station
    {
    #region CLASS: StationDeviceHelper

    // -------------------------------------------------------------------------
    // CLASS: StationDeviceHelper
    // -------------------------------------------------------------------------

    public class StationDeviceHelper
        {

        public static StationDeviceList? StationDeviceList()
            {
            // Only connection and station modes have a device list; any other mode returns null.
            switch (ConnectionObject.Instance.ConnectionMode)
                {
                case ConnectionMode.Connection:
                    return ConnectionDeviceList.Instance;

                case ConnectionMode.Station:
                    // In station mode with no station selected, the switch breaks out and the
                    // method returns null just as for an unhandled mode.
                    if (StationsListObject.Instance.SelectedStation != null)
                        { return StationsListObject.Instance.SelectedStation.DeviceList; }
                    break;
                }
            return null;
            }


        /// <summary>
        /// Null comes back either when no list resolves for the current mode or when the resolved
        /// list has no selected device.
        /// </summary>
        public static StationDevice? SelectedStationDevice()
            {
            StationDeviceList? devicelist = StationDeviceList();
            if (devicelist != null)
                { return devicelist.SelectedDevice; }
            return null;
            }


        /// <param name="id"></param>
        public static StationDevice? StationDeviceOfID(Guid id)
            {
            StationDeviceList? devicelist = StationDeviceList();
            if (devicelist != null)
                {
                // FlattenDevices is searched, so nested sub-devices match as well as top-level
                // ones; the first device with an equal ID wins.
                foreach (StationDevice device in devicelist.FlattenDevices)
                    {
                    if (device.ID == id)
                        { return device; }
                    }
                }
            return null;
            }


        /// <param name="devicelist"></param>
        public static StationDevice? StationDeviceWithLowestDeviceNumber(StationDeviceList devicelist)
            {
            // Only the top-level Devices are compared, not nested ones, and an empty list yields
            // null. Because the test is strict "<", ties keep the earlier device: for device
            // numbers 3, 1, 1 the device at index 1 is returned.
            if (devicelist.Devices.Count > 0)
                {
                // Suche das Device mit der niedrigsten Devicenummer
                StationDevice? calg = devicelist.Devices[0];
                foreach (StationDevice device in devicelist.Devices)
                    {
                    if (device.DeviceNumber < calg.DeviceNumber)
                        { calg = device; }
                    }
                return calg;
                }
            return null;
            }


        /// <param name="devicelist"></param>
        public static StationDevice? HasStationDeviceProfiler(StationDeviceList devicelist)
            {
            // Returns the first top-level device that DeviceHelper classifies as a profiler;
            // nested devices are not checked, and no match gives null.
            foreach (StationDevice device in devicelist.Devices)
                {
                if (DeviceHelper.RadarDeviceIsProfiler(device.DeviceTypeID, device.DeviceTypeID))
                    { return device; }
                }
            return null;
            }


        /// <summary>
        /// check if the radar device of the overlay has sub-devices
        /// </summary>
        /// <param name="stationdevice"></param>
        /// <returns></returns>
        public static bool OverlayHasSubdevices(StationDevice stationdevice)
            {
            // The result is whatever DeviceHelper.DeviceOverlayHideSubdevices reports for this
            // type, config and overlay number; OverlayMainDevice uses it to decide which devices
            // may act as a main device.
            return DeviceHelper.DeviceOverlayHideSubdevices(
                stationdevice.DeviceTypeID, stationdevice.ConfigID, stationdevice.OverlayNumber);
            }


        /// <summary>
        /// checks if a device is the overlay main device
        /// </summary>
        /// <param name="stationdevice"></param>
        /// <param name="stationdevicelist"></param>
        /// <returns></returns>
        public static StationDevice? OverlayMainDevice(StationDevice stationdevice, StationDeviceList stationdevicelist)
            {
            // For a nested device, the flattened list is scanned in order for a device one level
            // up or on the same level. That device must pass OverlayHasSubdevices and must either
            // have the same ID or directly contain the given device; the first such device found
            // is returned.
            if (stationdevice.Level > 0)
                {
                // preceding levels
                foreach (StationDevice prevdevice in stationdevicelist.FlattenDevices)
                    {
                    if (prevdevice.Level == (stationdevice.Level - 1))
                        {
                        if (!OverlayHasSubdevices(prevdevice))
                            { continue; }
                        if (prevdevice.ID.Equals(stationdevice.ID))
                            { return prevdevice; }
                        if (prevdevice.Devices.Contains(stationdevice))
                            { return prevdevice; }
                        }
                    else if (prevdevice.Level == stationdevice.Level)
                        {
                        if (OverlayHasSubdevices(prevdevice))
                            {
                            if (prevdevice.ID.Equals(stationdevice.ID))
                                { return prevdevice; }
                            if (prevdevice.Devices.Contains(stationdevice))
                                { return prevdevice; }
                            }
                        }
                    }
                }
            else
                {
                // A top-level device is its own main device unless its overlay number is 0, 2, 3,
                // 30 or 255; for example, overlay 1 returns the device itself.
                switch (stationdevice.OverlayNumber)
                    {
                    case 0:
                    case 2:
                    case 3:
                    case 30:
                    case 255:
                        break;

                    default:
                        return stationdevice;
                    }
                }
            // Also reached when the nested scan finds no qualifying device.
            return null;
            }


        /// <summary>
        /// gets the radar device (returns the sub-device if available, otherwise the device itself
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static StationDevice? RadarDevice(StationDevice device)
            {
            // A radar type is returned directly; a non-radar device looks among its sub-devices
            // only when its overlay number is 1, and any other device gives null.
            if (DeviceHelper.DeviceIsRadar(device.DeviceTypeID))
                {
                return device;
                }
            else
                {
                if (device.OverlayNumber == 1)
                    { return Subdevice(device); }
                }
            return null;
            }


        /// <summary>
        /// gets the sub-device
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public static StationDevice? Subdevice(StationDevice device)
            {
            // Only direct children are checked, not deeper levels, and the first child that
            // DeviceHelper reports as radar is returned.
            if (device.OverlayNumber == 1)
                {
                // radar overlay!
                if (device.DeviceList.Devices.Count > 0)
                    {
                    foreach (StationDevice subdevice in device.Devices)
                        {
                        if (DeviceHelper.DeviceIsRadar(subdevice.DeviceTypeID))
                            { return subdevice; }
                        }
                    }
                }
            return null;
            }


        /// <summary>
        /// stopps the timer for the date display
        /// </summary>
        public static void StopTimers()
            {
            // Both lists are cleared whatever the current mode, including nested devices through
            // FlattenDevices; the station list is only cleared when a station is selected.
            foreach (StationDevice device in ConnectionDeviceList.Instance.FlattenDevices)
                {
                device.ShowDateTime = false;
                }
            if (StationsListObject.Instance.SelectedStation != null)
                {
                foreach (StationDevice device in StationsListObject.Instance.SelectedStation.DeviceList.FlattenDevices)
                    {
                    device.ShowDateTime = false;
                    }
                }
            }
        }

    #endregion
    }
