/*
 * Lazily created shared registry of sensor database entries, keyed by ushort ID. On first access
 * the constructor scans the sensor database directory, resolved through MvvmCross IoC, and
 * registers a lightweight info object for each .xml file. Full sensor objects are loaded from an
 * info's file only when requested through GetSensor, LoadSensor or a change of SelectedID, and are
 * then cached in a second dictionary. The selection is a single ID that SelectedSensor and
 * SelectedSensorInfo look up in both dictionaries.
 */
using Commander.Core.Base.Services;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Commander.Core.Schema.Models
{
    public sealed class SensorDatabaseListObject : MvxNotifyPropertyChanged
    {
        #region private variables
        private static SensorDatabaseListObject instance;
        private readonly Dictionary<ushort, SensorDatabaseObject> _sensorobjects = new Dictionary<ushort, SensorDatabaseObject>();
        private readonly Dictionary<ushort, SensorDatabaseInfoObject> _sensorinfoobjects = new Dictionary<ushort, SensorDatabaseInfoObject>();
        /// <summary>
        /// Starts at SENSOR_NONE, so nothing is selected until an ID is set.
        /// </summary>
        private ushort _selectedid = SensorDatabaseConstants.SENSOR_NONE;
        #endregion

        #region public variables
        public Dictionary<ushort, SensorDatabaseObject> SensorObjects
        {
            get { return _sensorobjects; }
        }
        public Dictionary<ushort, SensorDatabaseInfoObject> SensorInfoObjects
        {
            get { return _sensorinfoobjects; }
        }
        public ObservableCollection<SensorDatabaseInfoObject> SensorInfos
        {
            // Builds a new collection on every read, so callers get a snapshot sorted by ID that
            // later dictionary changes do not update.
            get { return GetSortedSensorInfos(new ObservableCollection<SensorDatabaseInfoObject>(_sensorinfoobjects.Values)); }
        }
        public int Count
        {
            get { return SensorInfoObjects.Count; }
        }
        public ushort SelectedID
        {
            get { return _selectedid; }
            set
            {
                if (_selectedid != value)
                {
                    // A sensor that is already cached only needs the ID stored. Raising all
                    // properties also refreshes SelectedSensor, SelectedSensorInfo and SensorInfos
                    // for bindings.
                    if (SensorObjects.ContainsKey(value)) { _selectedid = value; RaiseAllPropertiesChanged(); }
                    else if (SensorInfoObjects.ContainsKey(value))
                    {
                        // A load that returns 0 and caches the sensor runs this setter again, so the cached
                        // branch above stores the ID and raises the notifications.
                        if (LoadSensor(SensorInfoObjects[value]) == 0 && SensorObjects.ContainsKey(value)) SelectedID = value; else { _selectedid = value; RaiseAllPropertiesChanged(); }
                    }
                    else { _selectedid = value; RaiseAllPropertiesChanged(); }
                }
            }
        }
        public SensorDatabaseObject SelectedSensor
        {
            get { return SensorObjects.ContainsKey(SelectedID)? SensorObjects[SelectedID]:null; }
        }
        public SensorDatabaseInfoObject SelectedSensorInfo
        {
            get { return SensorInfoObjects.ContainsKey(SelectedID) ? SensorInfoObjects[SelectedID]:null; }
            // A null value clears the selection to SENSOR_NONE. An info whose ID is not registered
            // is ignored, and the current selection stays as it was.
            set { if (value != null) { if (SelectedID != value.ID && SensorInfoObjects.ContainsKey(value.ID)) SelectedID = value.ID; } else SelectedID = SensorDatabaseConstants.SENSOR_NONE; }
        }
        #endregion
        #region public properties
        /// <summary>
        /// Built on the first read, which also triggers the directory scan in the constructor.
        /// </summary>
        public static SensorDatabaseListObject Instance { get { if (instance == null) instance = new SensorDatabaseListObject(); return instance; } }
        #endregion


        #region constructor
        private SensorDatabaseListObject()
        {
            InitSensorInfos();
        }
        #endregion

        #region methods

        private void InitSensorInfos()
        {
            string dir = Mvx.IoCProvider.Resolve<IUIEnvironment>().SensorDatabaseDirectory();
            // If the folder does not exist, both dictionaries stay empty.
            if (Melvato.Core.Common.Helpers.File.FileHelper.FolderExists(dir))
            {
                foreach (string filename in Melvato.Core.Common.Helpers.File.FileHelper.GetFilesIn(dir))
                {
                    // Upper-casing both sides makes the extension check case-insensitive, so
                    // "a.XML" and "b.xml" both load.
                    if (System.IO.Path.GetExtension(filename).ToUpper() == ".xml".ToUpper()) LoadSensorInfo(filename);
                } 
            }
        }



        /// <summary>
        /// Returns the cached sensor or loads it from its registered info. Returns null for
        /// SENSOR_NONE, for unknown IDs, and when loading does not leave an object in the cache.
        /// </summary>
        public SensorDatabaseObject GetSensor(ushort id)
        {
            if (id != SensorDatabaseConstants.SENSOR_NONE)
            {
                if (_sensorobjects.ContainsKey(id)) return _sensorobjects[id];
                else if (_sensorinfoobjects.ContainsKey(id) && LoadSensor(_sensorinfoobjects[id]) == 0 && _sensorobjects.ContainsKey(id)) return _sensorobjects[id]; 
            }
            return null;
        }
        public SensorDatabaseObject GetSensor(SensorDatabaseSensors sensor)
        {
            return GetSensor((ushort)sensor);
        }
        public int LoadSensorInfo(string filename)
        {
            SensorDatabaseInfoObject sensorinfo = SensorDatabaseHelper.LoadSensorInfo(filename);
            // A file the helper cannot read as sensor info is skipped, and the method still
            // returns 0.
            if (sensorinfo != null)
            {
                AddSensor(sensorinfo, null);
            }
            return 0;
        }
        public int LoadSensor(ushort id)
        {
            if (_sensorinfoobjects.ContainsKey(id))
            {
                return LoadSensor(_sensorinfoobjects[id]);
            }
            // 99 means no info is registered for this ID, so nothing was loaded.
            return 99;
        }
        public int LoadSensor(SensorDatabaseInfoObject sensorinfo)
        {
            SensorDatabaseObject sensor = SensorDatabaseHelper.LoadSensor(sensorinfo.Filename);
            if (sensorinfo != null)
            {
                // If the loaded sensor is null, only the info is re-registered. If its ID differs
                // from the info's ID, AddSensor stores nothing, and its false result is discarded.
                AddSensor(sensorinfo, sensor);
            }
            return 0;
        }
        /// <summary>
        /// Remove-then-Add replaces any existing entry for the same ID. For example, if two XML
        /// files both declare ID 5, the one read last wins. A non-null sensor is stored together
        /// with its info only when both IDs match; otherwise the method returns false and changes
        /// nothing.
        /// </summary>
        public bool AddSensor(SensorDatabaseInfoObject sensorinfo, SensorDatabaseObject sensor)
        {
            if (sensor == null)
            {
                if (SensorInfoObjects.ContainsKey(sensorinfo.ID)) SensorInfoObjects.Remove(sensorinfo.ID);
                SensorInfoObjects.Add(sensorinfo.ID, sensorinfo);
                return true;
            }
            else if (sensor.ID == sensorinfo.ID)
            {
                if (SensorObjects.ContainsKey(sensor.ID)) SensorObjects.Remove(sensor.ID);
                SensorObjects.Add(sensor.ID, sensor);
                if (SensorInfoObjects.ContainsKey(sensorinfo.ID)) SensorInfoObjects.Remove(sensorinfo.ID);
                SensorInfoObjects.Add(sensorinfo.ID, sensorinfo);
                return true;
            }
            return false;
        }

        private ObservableCollection<SensorDatabaseInfoObject> GetSortedSensorInfos(ObservableCollection<SensorDatabaseInfoObject> sensorinfos)
        {
            // Sorts by ascending ID, so the order does not depend on the dictionary's insertion
            // order.
            return new ObservableCollection<SensorDatabaseInfoObject>(from x in sensorinfos orderby x.ID select x);
        }
        #endregion
    }
}
