/*
 * Turns the live connection into a stored station, or stores a copy of a station built from
 * imported data, and adds the result to the station list. SaveConnectionStation first checks its
 * preconditions: station mode or a base station, at least one device, no stored station matching
 * the logger, and a device scan the user has confirmed. It then fills a fresh station from
 * StationsListObject.NewStation with type, IDs, label, connection parameters and the device list,
 * validates it through CheckSaveStation, saves it and adds it. SaveStation checks the required
 * fields and uniqueness against every other stored station and returns an error code, or the
 * result of Save. Both methods rely on NewStation leaving the fresh object in CopiedStation.
 */
#region Using Directives

using Commander.Core.Base.Helpers.Error;
using System;
using System.Linq;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Models;
using MvvmCross;
using Commander.Core.Base.Services;
using Melvato.Core.Common.Services;
using Commander.Core.Stations.Helper;
using Commander.Core.Lng;
using Commander.Core.Profile.Models;
using Commander.Core.Connection;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;

#endregion


namespace Commander.Core.Communication.Helpers.Station
{
    public class StationHelper
    {
        #region SaveConnectionStation

        /// <summary>
        /// Returns true only when Save returned 0 and the station was added; message is set only by
        /// the duplicate logger check or by CheckSaveStation, and stays null on the other failures.
        /// </summary>
        public static bool SaveConnectionStation(StationObject basestation, out String message)
        {
            message = null;

            // Outside station mode a base station is required, because nothing else would supply
            // the station type and IDs.
            if (ConnectionObject.Instance.ConnectionMode != Connection.Helper.Constants.ConnectionMode.Station && basestation == null)
                return false;

            //No device
            if (ConnectionDeviceList.Instance.DeviceObjects.Count <= 0)
                return false;

            // The logger device, when present, supplies the station number, MelvatoID and
            // ComplexeKey; without it those values must come from the base station.
            StationDevice logger = ConnectionDeviceList.Instance.LoggerDevice;
            if (logger == null)
            {
                if (basestation == null)
                    return false;

                // A logger-type station takes its number and MelvatoID from the logger device, so
                // without a logger device it cannot be built.
                if (basestation.Type == Stations.Helper.Constants.StationType.Logger)
                    return false;
            }

            if (logger != null)
            {
                foreach (StationObject other in StationsListObject.Instance.StationObjects.Values)
                {
                    // A station counts as the same when StationNumber matches ignoring case and
                    // MelvatoID matches.
                    if ((logger.StationNumber.ToUpper() == other.StationNumber.ToUpper()) && (logger.MelvatoID == other.MelvatoID))
                    {
                        message = LanguageMng.Instance.GetString("MsgStationExistsNoSaving");
                        return false;
                    }
                }
            }

            if (!ConnectionDeviceList.Instance.ConnectionIsScanned)
            {
                IUserInteraction _userinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

                // Starts as true and becomes false only when the confirm callback reports yes, so
                // a refused or still open dialog stops the save.
                bool _cancel = true;
                _userinteraction.Confirm(LanguageMng.Instance.GetString("MsgStationPerformScanDevices"),
                                (res) =>
                                {
                                    _cancel = !res;

                                    // Asks for a device scan so the device list of the station is
                                    // complete. The dialog may answer only after the check below,
                                    // so the request is made here.
                                    if (res)
                                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SCANDEVICES, null);
                                },
                              LanguageMng.Instance.GetString("MsgTitleConfirmation"),
                                LanguageMng.Instance.GetString("ButtonOk"),
                                LanguageMng.Instance.GetString("ButtonCancel"));

                // A dialog that is not answered yet also aborts the save; the user saves again
                // after the scan.
                if (_cancel)
                    return false;
            }

            //Create new measuringpoint from measured basestation
            StationsListObject stationlist = StationsListObject.Instance;
            // NewStation leaves the fresh object in CopiedStation; the station is not in the list
            // until AddStation runs after a successful save.
            stationlist.NewStation();
            StationObject station = StationsListObject.Instance.CopiedStation;

            //Insert /update type and specialtype from imported basevice
            if (basestation != null)
            {
                // Without a base station, Type and TypeSpecial stay as NewStation set them, and
                // that value picks the logger or tracer branch below.
                station.Type = basestation.Type;
                station.TypeSpecial = basestation.TypeSpecial;
            }

            // Logger
            if (station.Type == Stations.Helper.Constants.StationType.Logger)
            {
                station.StationNumber = logger.StationNumber;
                station.MelvatoID = logger.MelvatoID;

                // This label is provisional; it is set again after CheckSaveStation.
                station.Label = station.StationID;
            }
            // Tracer
            else
            {
                // The tracer branch takes the MelvatoID from the base station and keeps the
                // StationNumber that NewStation gave.
                station.MelvatoID = basestation.MelvatoID;

                station.Label = station.StationID;
            }

            // The selected connection becomes the station's only default connection, and the live
            // device list is copied in so the stored station keeps the scanned devices.
            station.AddConnection(ConnectionParamListObject.Instance.SelectedConnection);
            station.ConnectionList.DefaultConnectionID = ConnectionParamListObject.Instance.SelectedConnection.ID;
            station.DeviceList.CopyFrom(ConnectionDeviceList.Instance);

            // When both a logger device and a base station are present, the logger's ComplexeKey
            // takes precedence over the base station's.
            if (logger != null)
                station.ComplexeKey = logger.ComplexeKey;
            else if (basestation != null)
                station.ComplexeKey = basestation.ComplexeKey;



            // Only Bluetooth, IPCall and Socket copy address fields onto the station; other
            // connection types copy none.
            switch (ConnectionParamListObject.Instance.SelectedConnection.Type)
            {
                case Connections.Helper.Constants.ConnectionType.Bluetooth:
                    {
                        station.BluetoothType = ConnectionParamListObject.Instance.SelectedConnection.BluetoothType;
                        station.BluetoothAddress = ConnectionParamListObject.Instance.SelectedConnection.BluetoothAddress;
                        break;
                    }
                case Connections.Helper.Constants.ConnectionType.IPCall:
                    {
                        station.IPCallIMSI = ConnectionParamListObject.Instance.SelectedConnection.IPCallIMSI;
                        break;
                    }
                case Connections.Helper.Constants.ConnectionType.Socket:
                    {
                        station.SocketAddress = ConnectionParamListObject.Instance.SelectedConnection.SocketAddress;
                        station.SocketPort = ConnectionParamListObject.Instance.SelectedConnection.SocketPort;
                        break;
                    }
            }

            //Label from selected station
            if (station != null && basestation != null)
            {
                // The base station label is applied before CheckSaveStation, so the check runs
                // against the label that will be stored.
                if (!String.IsNullOrEmpty(basestation.Label))
                {
                    station.Label = basestation.Label;
                }
            }

            if (stationlist.CheckSaveStation(station, true, out message))
            {
                //Label from selected station
                if (station != null && basestation != null && !String.IsNullOrEmpty(basestation.Label))
                {
                    // After a successful check the label is set again: the base station label when
                    // it is not empty, otherwise StationID as it stands at this point.
                    station.Label = basestation.Label;
                }
                else
                {
                    station.Label = station.StationID;
                }

                // Save returns 0 on success; only then is the station added and
                // ConnectionStationExists set, so a failed save leaves the list and the flag
                // unchanged.
                int err = station.Save();
                if (err == 0)
                {
                    stationlist.AddStation(station);

                    ConnectionDeviceList.Instance.ConnectionStationExists = true;
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Returns ERR_STATION_STATION_INVALID when the base station, its number or its label is
        /// missing, ERR_STATION_STATION_EXISTS on a duplicate, otherwise the code from Save, where
        /// 0 means the copy was saved and added.
        /// </summary>
        internal static int SaveStation(StationObject basestation)
        {
            if (basestation == null)
                return ErrorConstants.ERR_STATION_STATION_INVALID;

            if (String.IsNullOrEmpty(basestation.StationNumber))
                return ErrorConstants.ERR_STATION_STATION_INVALID;

            if (String.IsNullOrEmpty(basestation.Label))
                return ErrorConstants.ERR_STATION_STATION_INVALID;

            bool _existsstationid = false;
            bool _existsstationnumberid = false;
            Guid _existsstationnumberidsourcestation = Guid.Empty;
            bool _existslabel = false;

            foreach (StationObject station in StationsListObject.Instance.StationObjects.Values)
            {
                // The base station's own ID is skipped, so storing a station that is already in
                // the list does not collide with itself.
                if(basestation.ID != station.ID)
                {
                    //ID is unique
                    if ((basestation.StationNumber.ToUpper() == station.StationNumber.ToUpper()) && (basestation.MelvatoID == station.MelvatoID))
                    {
                        // StationNumber compares without regard to case and MelvatoID must be
                        // equal: "ab12" with ID X matches "AB12" with ID X, but not "AB12" with ID
                        // Y.
                        _existsstationid = true;
                    }

                    //ID is unique
                    if (basestation.StationNumber.ToUpper() == station.StationNumber.ToUpper())
                    {
                        // A number match alone does not reject the save; it only feeds the
                        // StationIDFull decision below.
                        _existsstationnumberid = true;

                        if(station.StationID.ToUpper() == station.StationNumber.ToUpper())
                        {
                            // Remembers a station whose StationID equals its StationNumber; if
                            // several match, the last one enumerated wins.
                            _existsstationnumberidsourcestation = station.ID;
                        }
                    }

                    //Label is unique
                    if (basestation.Label.ToUpper() == station.Label.ToUpper())
                    {
                        _existslabel = true;
                    }
                }
            }

            // Only a full number-and-MelvatoID match or an equal label, both compared without
            // case, rejects the save. Example: a stored "AB12" with MelvatoID X and a new "ab12"
            // with MelvatoID Y and a different label passes.
            if (_existsstationid || _existslabel)
                return ErrorConstants.ERR_STATION_STATION_EXISTS;

            //Create new measuringpoint from measured basestation
            StationsListObject stationlist = StationsListObject.Instance;
            stationlist.NewStation();
            // The values are copied onto a new station object, so the base station itself is
            // neither saved nor added.
            StationObject station_ = StationsListObject.Instance.CopiedStation;

            //Insert /update type and specialtype from imported basevice
            station_.StationNumber = basestation.StationNumber;
            station_.MelvatoID = basestation.MelvatoID;
            station_.Label = basestation.Label;
            station_.ComplexeKey = basestation.ComplexeKey;

            // Other station has the same station id and it is already a priori set, so set flag StationIDFull for this station so it is used for ID creation later on
            if (_existsstationnumberid && _existsstationnumberidsourcestation != Guid.Empty && _existsstationnumberidsourcestation != basestation.ID)
            {
                // The flag is set on the new copy that gets saved.
                station_.StationIDFull = true;
            }

            // The Save code is returned in both branches; the copy is added only when it is 0.
            int err = station_.Save();

            if (err == 0)
            {
                stationlist.AddStation(station_);

                return err;
            }

            return err;
        }
    }
}
