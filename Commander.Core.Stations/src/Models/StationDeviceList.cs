/*
 * Holds one level of a tree of station devices keyed by ID, where each StationDevice carries its
 * own StationDeviceList of sub-devices, and offers sorted, flattened and path views over that
 * tree. Selection and routing are set by ID at any list and pushed down through the child lists
 * until the list that owns the ID accepts it, while the logger is tracked only among this list's
 * own devices. Changes are published through MvvmCross property-change events, and the
 * SelectedDevice setter also broadcasts mediator messages. Back and next commands walk the
 * selection through the flattened overlay order, and the copy and compare methods mirror or match
 * whole subtrees recursively.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Stations.Helper.Station;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.DeviceClass;
using System.Linq.Expressions;
using Commander.Core.Base.Helpers.Mediators;

namespace Commander.Core.Stations.Models
{
    /// <summary>
    /// One level of the tree: ParentDevice is the device handed in at construction, and Level is
    /// the depth value given to each device added here.
    /// </summary>
    public class StationDeviceList : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Guid.Empty means nothing is selected, routed or chosen as logger; SelectedID and
        /// RoutedID may name a device in a child list, LoggerID only a device in this list.
        /// </summary>
        private Guid _selectedid = Guid.Empty;
        private Guid _routeddid = Guid.Empty;
        private Guid _loggerid = Guid.Empty;

        //DevicesObjects
        private Dictionary<Guid, StationDevice> _deviceobjects;
        /// <summary>
        /// Every other member reads this store; replacing it through the setter raises no change
        /// events.
        /// </summary>
        public Dictionary<Guid, StationDevice> DeviceObjects
        {
            get { return _deviceobjects; }
            set { _deviceobjects = value; }
        }

        //Devices
        public ObservableCollection<StationDevice> Devices
        {
            // Builds a new collection on each read, ordered by ProtocolAddress, so edits to the
            // returned collection never reach DeviceObjects, and a binding sees new devices after
            // a Devices change is raised, as AddDevice, DeleteDevice, Clear, LoggerID and CopyFrom
            // do.
            get { return new ObservableCollection<StationDevice>(DeviceObjects.OrderBy(x => x.Value.ProtocolAddress).ToDictionary(x => x.Key, x => x.Value).Values); }
        }

        //Flatten Devices
        public ObservableCollection<StationDevice> FlattenDevices
        {
            get
            {
                var flattenlist = new ObservableCollection<StationDevice>();
                // Depth-first pre-order, where each device is followed by its whole subtree before
                // the next sibling. Example: A holding A1 and A2, then B, gives A, A1, A2, B.
                foreach (var device in Devices)
                {
                    flattenlist.Add(device);
                    foreach (var subdevice in device.DeviceList.FlattenDevices)
                    {
                        flattenlist.Add(subdevice);
                    }
                }
                return flattenlist;
            }
        }

        public ObservableCollection<StationDevice> FlattenDevicesOverlay
        {
            get
            {
                var flattenlist = new ObservableCollection<StationDevice>();
                foreach (var device in Devices)
                {
                    flattenlist.Add(device);
                    // Children are kept only when StationDeviceHelper.OverlayHasSubdevices returns
                    // false for the device; otherwise the device stands alone here and its subtree
                    // is skipped.
                    if (!StationDeviceHelper.OverlayHasSubdevices(device))
                    {
                        foreach (var subdevice in device.DeviceList.FlattenDevicesOverlay)
                        {
                            flattenlist.Add(subdevice);
                        }
                    }
                }
                return flattenlist;
            }
        }


        //SelectedID
        public Guid SelectedID
        {
            get { return _selectedid; }
            set
            {
                if (_selectedid != value)
                {
                    // A value owned by this list is taken directly; child lists keep whatever
                    // selection they already hold.
                    if (DeviceObjects.ContainsKey(value))
                    {
                        _selectedid = value;
                    }
                    else 
                    {
                        // Otherwise each child list is asked in turn; a child that cannot find the
                        // ID resets its own selection to Guid.Empty, so a non-empty result after
                        // the assignment means the ID lives in that subtree. The loop stops at the
                        // first such child and raises the events here, because the return skips
                        // the common ones below.
                        foreach (var deviceitem in DeviceObjects)
                        {
                            deviceitem.Value.DeviceList.SelectedID = value;
                            if (deviceitem.Value.DeviceList.SelectedID != Guid.Empty)
                            {
                                _selectedid = value;
                                RaisePropertyChanged(() => SelectedDevice);
                                RaisePropertyChanged(() => SelectedMainDevice);
                                RaisePropertyChanged(() => FlattenDevicesFirstSelected);
                                RaisePropertyChanged(() => FlattenDevicesLastSelected);
                                return;
                            }
                        }
                        // No subtree owns the ID, so the selection is cleared.
                        _selectedid = Guid.Empty;
                    }
                    RaisePropertyChanged(() => SelectedDevice);
                    RaisePropertyChanged(() => SelectedMainDevice);
                    RaisePropertyChanged(() => FlattenDevicesFirstSelected);
                    RaisePropertyChanged(() => FlattenDevicesLastSelected);
                }
            }
        }
        public StationDevice SelectedDevice
        {
            get
            {
                // Looks in the own dictionary first, then returns the first child list, in
                // dictionary order, that reports a selected device.
                if (DeviceObjects.ContainsKey(SelectedID))
                {
                    return DeviceObjects[SelectedID];
                }
                else
                {
                    foreach (var device in DeviceObjects)
                    {
                        if (device.Value.DeviceList.SelectedDevice != null)
                        {
                            return device.Value.DeviceList.SelectedDevice;
                        }
                    }
                    // Only at the top level, and only while nothing is selected, the getter picks
                    // the device given by StationDeviceHelper.StationDeviceWithLowestDeviceNumber;
                    // this goes through the setter, so reading SelectedDevice can change the
                    // selection and send every mediator message below.
                    if (Level == 0)
                    {
                        if (SelectedID.Equals(Guid.Empty) && Devices.Count > 0)
                        {
                            SelectedDevice = StationDeviceHelper.StationDeviceWithLowestDeviceNumber(this);
                            return SelectedDevice;
                        }
                    }
                }
                return null;
            }
            set
            {
                // A null value leaves the selection unchanged, yet the mediator messages below are
                // still sent, as they are for a value that is already selected.
                if (value != null)
                {
                    if (SelectedID != value.ID)
                    {
                        SelectedID = value.ID;
                    }
                }

                // Each message is sent with a null argument to the colleagues registered for it.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATESCHEMALIST, null);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SELECTEDDEVICECHANGED, null);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_SELECTEDDEVICECHANGED, null);

                //Mediator - Droid
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_SCHEMAFRAGMENT_SELECTPAGE, null);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_SCHEMAINFOFRAGMENT_SELECTPAGE, null);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_MEASUREMENTFRAGMENT_SELECTPAGE, null);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DROID_STATIONDETAILSFRAGMENT_SELECTPAGE, null);
            }
        }
        public ObservableCollection<StationDevice> SelectedDevicePath
        {
            get
            {
                // See DevicePath, which also sets SelectedPort on each device above the selected
                // one.
                return DevicePath(SelectedDevice);
            }
        }
        public StationDevice SelectedMainDevice
        {
            get
            {
                var selectedDevice = SelectedDevice;
                if (selectedDevice != null)
                {
                    // For a device below the top level, StationDeviceHelper.OverlayMainDevice is
                    // asked for a main device within this tree; a null answer falls back to the
                    // selected device itself.
                    if (selectedDevice.Level > 0)
                    {
                        var mainDevice = StationDeviceHelper.OverlayMainDevice(selectedDevice, this);
                        if (mainDevice != null)
                        {
                            return mainDevice;
                        }
                    }
                }
                return selectedDevice;
            }
        }

        public bool FlattenDevicesFirstSelected
        {
            get
            {
                // FlattenDevices is non-empty exactly when Devices is, and FlattenDevicesOverlay
                // starts with the same first device, so this tells whether the selection is at the
                // start of the overlay order the back command uses.
                if (FlattenDevices.Count > 0)
                {
                    return FlattenDevicesOverlay.First().ID == SelectedID;
                }
                return false;
            }
        }
        public bool FlattenDevicesLastSelected
        {
            get
            {
                // The last overlay entry is used; it can differ from the last entry of
                // FlattenDevices when a trailing subtree is left out of the overlay list.
                if (FlattenDevices.Count > 0)
                {
                    return FlattenDevicesOverlay.Last().ID == SelectedID;
                }
                return false;
            }
        }

        private readonly StationDevice _parentdevice;
        public StationDevice ParentDevice 
        { 
            get { return _parentdevice; }
        }

        //RoutedDID
        public Guid RoutedID
        {
            get { return _routeddid; }
            set
            {
                if (_routeddid != value)
                {
                    // Same search as SelectedID, but only RoutedDevice is raised.
                    if (DeviceObjects.ContainsKey(value))
                    {
                        _routeddid = value;
                    }
                    else
                    {
                        foreach (var deviceitem in DeviceObjects)
                        {
                            deviceitem.Value.DeviceList.RoutedID = value;
                            if (deviceitem.Value.DeviceList.RoutedID!= Guid.Empty)
                            {
                                _routeddid = value;
                                RaisePropertyChanged(() => RoutedDevice);
                                return;
                            }
                        }
                        _routeddid = Guid.Empty;
                    }
                    RaisePropertyChanged(() => RoutedDevice);
                }
            }
        }
        public StationDevice RoutedDevice
        {
            get
            {
                if (DeviceObjects.ContainsKey(RoutedID))
                {
                    return DeviceObjects[RoutedID];
                }
                else
                {
                    foreach (var device in DeviceObjects)
                    {
                        // The first child list in dictionary order with a routed device wins.
                        if (device.Value.DeviceList.RoutedDevice != null)
                        {
                            return device.Value.DeviceList.RoutedDevice;
                        }
                    }
                }
                return null;
            }
            set
            {
                // Unlike SelectedDevice, a null value here clears the route.
                if (value != null)
                {
                    if (RoutedID != value.ID)
                    {
                        RoutedID = value.ID;
                    }
                }
                else
                {
                    if (RoutedID != Guid.Empty)
                    {
                        RoutedID = Guid.Empty;
                    }
                }
            }
        }
        public ObservableCollection<StationDevice> RoutedDevicePath
        {
            get { return DevicePath(RoutedDevice); }
        }

        public int CountComplete
        {
            get
            {
                // Counts own devices plus every descendant. Example: two devices, the first
                // holding three sub-devices with nothing below them, give 2 + 3 = 5.
                var _countComplete = DeviceObjects.Count;
                foreach (var _item in DeviceObjects)
                {
                    _countComplete += _item.Value.DeviceList.CountComplete;
                }
                return _countComplete;
            }
        }

        public Guid LoggerID
        {
            get { return _loggerid; }
            set
            {
                if (_loggerid != value)
                {
                    // Only devices held directly in this list can become the logger; any other ID
                    // leaves LoggerID empty.
                    if (DeviceObjects.ContainsKey(value))
                    {
                        _loggerid = value;
                    }
                    else
                    {
                        _loggerid = Guid.Empty;
                    }
                    RaisePropertyChanged(() => Devices);
                    RaisePropertyChanged(() => LoggerDevice);
                }
            }
        }
        public StationDevice LoggerDevice
        {
            get
            {
                if (DeviceObjects.ContainsKey(LoggerID))
                {
                    return DeviceObjects[LoggerID];
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (LoggerID != value.ID)
                    {
                        LoggerID = value.ID;
                    }
                }
                else
                {
                    // A null value clears the logger.
                    LoggerID = Guid.Empty;
                }
            }
        }


        private byte _level;
        public byte Level
        {
            get { return _level; }
            set
            {
                // Writes the new depth to each direct device; StationDevice.Level decides whether
                // it goes further down.
                _level = value;
                // The snapshot from Devices holds the same device objects, so this changes the
                // devices in DeviceObjects.
                foreach (StationDevice device in Devices)
                {
                    device.Level = _level;
                }
            }
        }

        private bool _connectionisscanned;
        public bool ConnectionIsScanned
        {            
            get { return _connectionisscanned; }
            set
            {
                // Raises on every assignment, even when the value is unchanged.
                _connectionisscanned = value;
                RaisePropertyChanged(() => ConnectionIsScanned);
            }
            
        }

        private bool _connectionstationexists;
        public bool ConnectionStationExists
        {
            get { return _connectionstationexists; }
            set 
            { 
                _connectionstationexists = value;
                RaisePropertyChanged(() => ConnectionStationExists);
            }
        }

        /// <summary>
        /// Only the store is created; selection, route and logger start at Guid.Empty and Level at
        /// 0.
        /// </summary>
        public StationDeviceList(StationDevice parentdevice)
        {
            _parentdevice = parentdevice;
            _deviceobjects = new Dictionary<Guid, StationDevice>();
        }


        public bool AddDevice(StationDevice device)
        {
            // A device whose ID is already present is rejected with false and nothing changes.
            if (!DeviceObjects.ContainsKey(device.ID))
            {
                DeviceObjects.Add(device.ID,device);
                device.Level = Level;
                // Each added device becomes the selection, so after a batch of adds the last one
                // added is selected.
                SelectedID = device.ID;
                switch (device.DeviceClass)
                {
                    case DeviceClass.Logger:
                        if (Level == 0)
                        {
                            // On the top level the logger device with the highest device
                            // number becomes the logger; with equal numbers the one added first
                            // stays.
                            if (LoggerID == Guid.Empty || LoggerDevice == null)
                            {
                                LoggerID = device.ID;
                            }
                            else if (LoggerDevice.DeviceNumber < device.DeviceNumber)
                            {
                                LoggerID = device.ID;
                            }
                        }
                        break;
                }
                // All properties are raised because one add can change the device views, the
                // selection, the logger and the counts at once.
                RaiseAllPropertiesChanged();
                return true;
            }
            return false;
        }

        public bool DeleteDevice(StationDevice device)
        {
            if (DeviceObjects.ContainsKey(device.ID))
            {
                DeviceObjects.Remove(device.ID);
                // The removed device stops being the logger; LoggerID then stays empty until
                // another logger is added or set.
                if (LoggerID == device.ID)
                {
                    LoggerID = Guid.Empty;
                }
                RaiseAllPropertiesChanged();
                return true;
            }
            return false;
        }

        public void Clear()
        {
            DeviceObjects.Clear();
            // Fields are written directly, so the ID setters and their cascades do not run, and
            // one RaiseAllPropertiesChanged refreshes everything.
            _selectedid = Guid.Empty;
            _loggerid = Guid.Empty;
            _connectionisscanned = false;
            _connectionstationexists = false;
            RaiseAllPropertiesChanged();
        }

        public IMvxCommand FlattenDevicesBackCommand
        {
            // Each read builds a new command object bound to this list.
            get { return new MvxCommand(() => FlattenDevicesBack()); }
        }
        private void FlattenDevicesBack()
        {
            var flattenlist = FlattenDevicesOverlay;
            // Does nothing when the list is empty or the selection is already first. Example:
            // overlay list A, B, C with C selected moves to index 2 - 1, that is B.
            if (flattenlist.Count > 0 && flattenlist.First().ID != SelectedID)
            {
                // If the selected device is not in the overlay list, IndexOf gives -1 and this
                // moves to the first device, as the Next command does.
                SelectedDevice = flattenlist.ElementAt(Math.Max(flattenlist.IndexOf(SelectedDevice) - 1, 0));
            }
        }
        public IMvxCommand FlattenDevicesNextCommand
        {
            get { return new MvxCommand(() => FlattenDevicesNext()); }
        }
        private void FlattenDevicesNext()
        {
            var flattenlist = FlattenDevicesOverlay;
            // Checking that the selection is not last keeps IndexOf + 1 inside the list. Example:
            // A, B, C with A selected moves to B.
            if (flattenlist.Count > 0 && flattenlist.Last().ID != SelectedID)
            {
                SelectedDevice = flattenlist.ElementAt(flattenlist.IndexOf(SelectedDevice) + 1);
            }
        }


        public void CopyFrom(StationDeviceList copyfrom)
        {
            // Shorthand that also takes over the selection.
            CopyFrom(copyfrom, true);
        }
        public void CopyFrom(StationDeviceList copyfrom, bool updatedevice)
        {
            if (copyfrom != null)
            {
                // The device objects are shared with copyfrom, not cloned, so a change to a device
                // shows in both lists.
                DeviceObjects.Clear();
                // Level is set while the dictionary is empty, so the setter reaches no device and
                // the copied devices keep the levels they already had.
                Level = copyfrom.Level;
                foreach (var item in copyfrom.DeviceObjects)
                {
                    _deviceobjects.Add(item.Key, item.Value);
                }
                // The same IDs are now present, so the source logger is taken over; a null source
                // logger clears it.
                LoggerDevice = copyfrom.LoggerDevice;
                if (updatedevice)
                {
                    // Goes through the SelectedDevice setter, so the mediator messages are sent,
                    // and reading copyfrom.SelectedDevice can itself pick a default at level 0.
                    // Without updatedevice the previous SelectedID is kept as it was.
                    SelectedDevice = copyfrom.SelectedDevice;
                }
                RaisePropertyChanged(() => Devices);
                RaisePropertyChanged(() => SelectedDevice);
                RaisePropertyChanged(() => SelectedMainDevice);
            }
        }

        //Wird für den Vergleich mit der Plausibilität der Aufzeichnungsanlagen verwendet
        public void CopyFromToCompare(StationDeviceList copyfrom)
        {
            if (copyfrom != null)
            {
                DeviceObjects.Clear();
                Level = copyfrom.Level;
                foreach (var item in copyfrom.DeviceObjects)
                {
                    // Carries over exactly the fields CompareTo checks with checklogger set
                    // (DeviceTypeID, SetupID, ConfigID, ProtocolAddress, OverlayNumber,
                    // StationNumber, MelvatoID); the copy is keyed by devicecopy.ID rather than
                    // the source key.
                    var devicecopy = new StationDevice()
                    {
                        DeviceTypeID = item.Value.DeviceTypeID,
                        SetupID = item.Value.SetupID,
                        ConfigID = item.Value.ConfigID,
                        ProtocolAddress = item.Value.ProtocolAddress,
                        OverlayNumber = item.Value.OverlayNumber
                    };
                    // Recurses to build the whole subtree; this method raises no property-change
                    // events.
                    devicecopy.DeviceList.CopyFromToCompare(item.Value.DeviceList);
                    devicecopy.StationNumber = item.Value.StationNumber;
                    devicecopy.MelvatoID = item.Value.MelvatoID;
                    DeviceObjects.Add(devicecopy.ID, devicecopy);
                }
            }
        }

        public ObservableCollection<byte> IncludedDeviceNumbers()
        {
            // Collects the device numbers of the whole subtree in the same pre-order as
            // FlattenDevices; repeated numbers are kept.
            var _deviceNumbers = new ObservableCollection<byte>();
            foreach (var item in Devices)
            {
                _deviceNumbers.Add(item.DeviceNumber);
                foreach (var subitem in item.DeviceList.IncludedDeviceNumbers())
                {
                    _deviceNumbers.Add(subitem);
                }
            }
            return _deviceNumbers;
        }

        public ObservableCollection<StationDevice> DevicePath(StationDevice _device)
        {
            ObservableCollection<StationDevice> _path = new ObservableCollection<StationDevice>();
            // Returns the devices from a device of this list down to _device; the result is empty
            // for null or for a device not in this subtree.
            if (_device != null)
            {
                if (DeviceObjects.ContainsKey(_device.ID))
                {
                    _path.Add(_device);
                }
                else
                {
                    foreach (var _item in this.Devices)
                    {
                        // Each child's result replaces _path, so a miss leaves it empty. On a hit
                        // the child device stores the ParentPort of the next device as its
                        // SelectedPort and is put in front. Example: A holds B, B holds C;
                        // DevicePath(C) gives [C], then B.SelectedPort = C.ParentPort and [B, C],
                        // then A.SelectedPort = B.ParentPort and [A, B, C].
                        _path = _item.DeviceList.DevicePath(_device);
                        if (_path.Count > 0)
                        {
                            _item.SelectedPort = _path[0].ParentPort;
                            _path.Insert(0, _item);
                            break;
                        }
                    }
                }
            }
            return _path;
        }

        public StationDevice GetDevice(string protocoladdress, string devicetype)
        {
            // Searches direct devices only, in ProtocolAddress order, and both strings must match
            // exactly.
            foreach (StationDevice device in this.Devices)
            {
                if (device.DeviceType == devicetype && device.ProtocolAddress == protocoladdress)
                {
                    return device;
                }
            }
            return null;
        }

        public bool CompareTo(StationDeviceList comparelist)
        {
            return CompareTo(comparelist, false);
        }
        public bool CompareTo(StationDeviceList comparelist, bool checklogger)
        {
            // comparelist must not be null. Differing device counts at this level fail at once.
            if (this._deviceobjects.Count != comparelist._deviceobjects.Count)
            {
                return false;
            }
            if (this._deviceobjects.Count > 0)
            {
                foreach (StationDevice device in this.Devices)
                {
                    bool found = false;
                    foreach (StationDevice comparedevice in comparelist.Devices)
                    {
                        // A device counts as found when some device in comparelist has equal type,
                        // setup, config, protocol address and overlay number, and the subtree of
                        // the first such candidate must compare equal too, else false is returned
                        // up through every level.
                        if (device.DeviceTypeID == comparedevice.DeviceTypeID && device.SetupID == comparedevice.SetupID 
                            && device.ConfigID == comparedevice.ConfigID && device.ProtocolAddress == comparedevice.ProtocolAddress
                            && device.OverlayNumber == comparedevice.OverlayNumber)
                        {
                            if (checklogger)
                            {
                                // With checklogger, StationNumber and MelvatoID must match as
                                // well, at every level of the tree.
                                if (device.StationNumber == comparedevice.StationNumber && device.MelvatoID == comparedevice.MelvatoID)
                                {
                                    found = true;
                                    if (!device.DeviceList.CompareTo(comparedevice.DeviceList, checklogger))
                                    {
                                        return false;
                                    }
                                    break;
                                }
                            }
                            else
                            {
                                found = true;
                                if (!device.DeviceList.CompareTo(comparedevice.DeviceList,checklogger))
                                {
                                    return false;
                                }
                                break;
                            }
                        }
                    }
                    if (!found)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public void UpdateRecovery(StationDevice device)
        {
            // Does nothing for null or for a device whose Recovery flag is off.
            if (device != null && device.Recovery)
            {
                // The path runs from the top of this list down to the device itself, so each
                // device on it gets the device's RecoveryTime; DevicePath also updates
                // SelectedPort on the devices above it.
                var devicePath = DevicePath(device);
                foreach (var d in devicePath)
                {
                    d.RecoveryTime = device.RecoveryTime;
                }
            }
        }
    }   
}
