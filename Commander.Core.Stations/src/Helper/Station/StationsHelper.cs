using System;
using System.Text;
using System.IO;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

using Commander.Core.Lng;
using Commander.Core.Stations.Models;
using MvvmCross;

namespace Commander.Core.Stations.Helper.Station
{
    /// <summary>
    /// Station helper class.
    /// </summary>
    public class StationsHelper
    {
        /// <summary>
        /// Returns the file name for the StationObject.
        /// </summary>
        /// <param name="station">Station object.</param>
        /// <returns></returns>
        public static string FileName(StationObject station)
        {
            // Loggers are named "<station number>-<8-digit ID>", sensors and smart sensors
            // "S-<8-digit ID>", and any other type "<type name>-<8-digit ID>". For example, ID
            // 1234 gives "S-00001234".
            switch (station.Type)
            {
                case Helper.Constants.StationType.Logger:
                    return FileName(station.StationNumber, station.MelvatoID);
                case Helper.Constants.StationType.Sensor:
                case Helper.Constants.StationType.SmartSensor:
                    return "S-" + station.MelvatoID.ToString("D8");
                default:
                    return station.Type.ToString() + "-" + station.MelvatoID.ToString("D8");
            }
        }

        /// <summary>
        /// Returns the file name for a logger station number and melvato ID.
        /// </summary>
        /// <param name="stationnumber">Logger station number.</param>
        /// <param name="sommerid">Melvato ID.</param>
        /// <returns></returns>
        public static string FileName(string stationnumber, uint sommerid)
        {
            // "D8" pads the ID to at least eight digits with leading zeros, so station "AB12" with
            // ID 42 becomes "AB12-00000042". IDs above 99999999 produce more than eight digits.
            return stationnumber + "-" + sommerid.ToString("D8");
        }

        /// <summary>
        /// Returns the station object with the matching station number and melvato ID.
        /// </summary>
        /// <param name="stationnumber">Station number.</param>
        /// <param name="sommerid">Melvato ID.</param>
        /// <returns></returns>
        public static StationObject StationOfStationID(string stationnumber, uint sommerid)
        {
            StationObject _station = null;

            // A null or empty station number never matches anything, and returning early keeps
            // ToUpper from being called on null.
            if (string.IsNullOrEmpty(stationnumber))
            {
                return null;
            }

            // Find logger in list
            foreach (System.Collections.Generic.KeyValuePair<Guid, StationObject> _stationobject in StationsListObject.Instance.StationObjects)
            {
                // The station number comparison ignores case, while the ID must match exactly. The
                // first match in dictionary enumeration order wins.
                if (stationnumber.ToUpper().Equals(_stationobject.Value.StationNumber.ToUpper()) && sommerid.Equals(_stationobject.Value.MelvatoID))
                {
                    _station = _stationobject.Value;
                    break;
                }
            }

            return _station;
        }

        /// <summary>
        /// Returns the station object with the matching melvato ID.
        /// </summary>
        /// <param name="sommerid">Melvato ID.</param>
        /// <returns></returns>
        public static StationObject StationOfMelvatoID(uint sommerid)
        {
            StationObject _station = null;

            // Find sensor in list
            foreach (System.Collections.Generic.KeyValuePair<Guid, StationObject> _stationobject in StationsListObject.Instance.StationObjects)
            {
                // Only plain Sensor stations are matched here. SmartSensor, Logger and None
                // stations with the same ID are skipped.
                if (_stationobject.Value.Type == Helper.Constants.StationType.Sensor && sommerid.Equals(_stationobject.Value.MelvatoID))
                {
                    _station = _stationobject.Value;
                    break;
                }
            }

            return _station;
        }

        /// <summary>
        /// Returns the station object matching the filename.
        /// </summary>
        /// <param name="filename">Filename.</param>
        /// <returns></returns>
        public static StationObject StationOfFileName(string filename)
        {
            StationObject _station = null;

            // The extension and directory are dropped first, so "AB12-00000042.logger" is parsed
            // as "AB12-00000042".
            filename = Path.GetFileNameWithoutExtension(filename);

            // Files named "S-..." or with a hyphen inside the station number also split into two
            // or more chunks. Three or more chunks match nothing.
            string[] _filenamechunks = filename.Split(new string[] { "-" }, StringSplitOptions.None);
            if (_filenamechunks.Length == 2)
            {
                string _stationnumber = _filenamechunks[0];
                // uint.MaxValue is the parse-failure fallback, so a file whose ID part really is
                // 4294967295 is treated as unparsable and returns null.
                uint _sommerid = ValueHelper.StringToUInt(_filenamechunks[1], uint.MaxValue);
                if (_sommerid != uint.MaxValue)
                {
                    _station = StationOfStationID(_stationnumber, _sommerid);
                }
            }
            else if (_filenamechunks.Length == 1)
            {
                // A name without any hyphen is matched on station number alone, case-insensitive,
                // whatever the station's ID.
                string _stationnumber = _filenamechunks[0];
                // Find logger in list
                foreach (System.Collections.Generic.KeyValuePair<Guid, StationObject> _stationobject in StationsListObject.Instance.StationObjects)
                {
                    if (_stationnumber.ToUpper().Equals(_stationobject.Value.StationNumber.ToUpper()))
                    {
                        _station = _stationobject.Value;
                        break;
                    }
                }
            }

            return _station;
        }

        /// <summary>
        /// Returns the station object with the matching device list.
        /// </summary>
        /// <param name="devicelist">Device list.</param>
        /// <returns></returns>
        public static StationObject StationOfDeviceList(ConnectionDeviceList devicelist)
        {
            // The explicit cast relies on a conversion from ConnectionDeviceList to
            // StationDeviceList; without the cast, this call would pick this overload again.
            return StationOfDeviceList((StationDeviceList)devicelist);
        }

        /// <summary>
        /// Returns the station object with the matching device list.
        /// </summary>
        /// <param name="devicelist">Device list.</param>
        /// <returns></returns>
        public static StationObject StationOfDeviceList(StationDeviceList devicelist)
        {
            StationObject _station = null;
            StationDevice _device;

            // An empty device list returns null without searching.
            if (devicelist.Devices.Count > 0)
            {
                // Search
                // 1. Logger - Logger
                if (devicelist.LoggerDevice != null)
                {
                    _device = devicelist.LoggerDevice;
                    // A logger device takes priority. If no station matches its number and ID, the
                    // search falls through to the profiler or sensor lookup.
                    _station = StationOfStationID(_device.StationNumber, _device.MelvatoID);
                }
                if (_station != null)
                {
                    return _station;
                }
                // 2. Bluetooth device - Profiler
                //    Bluetooth device - Station number to sommerid
                _device = StationDeviceHelper.HasStationDeviceProfiler(devicelist);
                if (_device != null)
                {
                    _station = StationOfMelvatoID(_device.MelvatoID);
                }
                else
                {
                    // 3. Wireless sensor - wireless sensor
                    _device = StationDeviceHelper.StationDeviceWithLowestDeviceNumber(devicelist);
                    _station = StationOfMelvatoID(_device.MelvatoID);
                }
                if (_station != null)
                {
                    return _station;
                }
            }

            return _station;
        }

        /// <summary>
        /// Checks station object before saving and shows a message if something is wrong.<para/>
        /// The method does not save the station object, it just checks, if it may be saved.<para/>
        /// If confirmation is true, the user will get confirmation dialogs.<para/>
        /// If confirmation is false, the confirmation dialogs will not be shown. This means, that only
        /// saving without changes is allowed.
        /// </summary>
        /// <param name="station">Station object to check.</param>
        /// <param name="confirmation">True if user should be asked for confirmation.<para/>
        /// True to ask for confirmation. False to skip confirmation.</param>
        /// <param name="message">Message which may be shown to the user.</param>
        /// <returns></returns>
        public static bool CheckSaveStation(StationObject station, bool confirmation, out string message)
        {
            if (station.Type == Constants.StationType.Logger)
            {
                // Loggers are identified by station number plus ID. All other types are identified
                // by ID alone, so they need separate checks.
                return CheckSaveStationLogger(station, confirmation, out message);
            }

            return CheckSaveStationNotLogger(station, confirmation, out message);
        }

        /// <summary>
        /// Checks station object which is a logger before saving and shows a message if something is wrong.<para/>
        /// The method does not save the station object, it just checks, if it may be saved.<para/>
        /// If confirmation is true, the user will get confirmation dialogs.<para/>
        /// If confirmation is false, the confirmation dialogs will not be shown. This means, that only
        /// saving without changes is allowed.
        /// </summary>
        /// <param name="station">Station object to check.</param>
        /// <param name="confirmation">True if user should be asked for confirmation.<para/>
        /// True to ask for confirmation. False to skip confirmation.</param>
        /// <param name="message">Message which may be shown to the user.</param>
        /// <returns></returns>
        private static bool CheckSaveStationLogger(StationObject station, bool confirmation, out string message)
        {
            message = null;
            LanguageMng _langmng = LanguageMng.Instance;

            // Confirm is expected to call back before returning, because _cancel is read right
            // after each call. An asynchronous callback would leave the earlier value in place.
            IUserInteraction _userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
            bool _cancel = false;

            if (string.IsNullOrEmpty(station.StationNumber))
            {
                message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationNumber"));
                return false;
            }

            if (string.IsNullOrEmpty(station.Label))
            {
                message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                return false;
            }

            if (station.ConnectionList.ConnectionObjects.Count < 1)
            {
                // _cancel is preset to true so the save is refused unless the callback explicitly
                // reports OK.
                _cancel = true;
                _userInteraction.Confirm(_langmng.GetString("MsgStationNoConnectionSelected") + Environment.NewLine + _langmng.GetString("MsgBaseContinue"),
                    (result) =>
                    {
                        _cancel = !result;
                    }, _langmng.GetString("MsgTitleWarning"), _langmng.GetString("ButtonOk"), _langmng.GetString("ButtonCancel"));
                if (_cancel)
                {
                    return false;
                }
            }

            bool _sensorIDExists = false;
            bool _stationNumberExists = false;
            Guid _stationNumberExistsStationID = Guid.Empty;
            bool _labelExists = false;
            // One pass over all other stations sets every duplicate flag. Matches are
            // case-insensitive for the station number and the label.
            foreach (StationObject _station in StationsListObject.Instance.Stations)
            {
                // If station list item is not the same as states station...
                if (station.ID != _station.ID)
                {
                    // Search for matching station number with MelvatoID.
                    if ((station.StationNumber.ToUpper() == _station.StationNumber.ToUpper()) &&
                        (station.MelvatoID == _station.MelvatoID))
                    {
                        _sensorIDExists = true;
                    }

                    // Search for matching station number.
                    if ((station.StationNumber.ToUpper() == _station.StationNumber.ToUpper()))
                    {
                        _stationNumberExists = true;

                        // This compares the other station's own StationID with its own
                        // StationNumber. Its ID is remembered so this station can be switched to
                        // the full station ID at the end.
                        if (_station.StationID.ToUpper() == _station.StationNumber.ToUpper())
                        {
                            // StationID with StationNumber only in description. This is old, the device in office will be updated when we
                            // save the station, so upcoming stations need the full station ID in description.
                            _stationNumberExistsStationID = _station.ID;
                        }
                    }

                    // Seach for matching label name
                    if (station.Label.ToUpper() == _station.Label.ToUpper())
                    {
                        _labelExists = true;
                    }
                }
            }

            _cancel = false;

            // Check valid settings.
            if (station.ID == StationsListObject.Instance.SelectedID)
            {
                // Selected station!
                // Confirmations are to show, if to station data selected to save...
                // Existing station...(overwrite)
                if (_sensorIDExists)
                {
                    message = _langmng.GetString("MsgStationExistsNoSaving");
                    return false;
                }

                if ((station.StationNumber.ToUpper() == StationsListObject.Instance.SelectedStation.StationNumber.ToUpper()) &&
                    (station.MelvatoID == StationsListObject.Instance.SelectedStation.MelvatoID)
                    )
                {
                    // Selected station with equal station number and melvato id!
                    if (_labelExists)
                    {
                        message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                        return false;
                    }

                    // Overwrite confirmation
                    if (confirmation)
                    {
                        _userInteraction.Confirm(_langmng.GetString("MsgStationExistsOverwrite"),
                            (result) =>
                            {
                                _cancel = !result;
                            }, _langmng.GetString("MsgTitleConfirmation"), _langmng.GetString("ButtonOk"), _langmng.GetString("ButtonCancel"));
                    }
                    else
                    {
                        _cancel = false;
                    }
                }
                else
                {
                    // Selected station with changed station number or melvato id!
                    bool _overwrite = false;

                    // Overwrite or new confirmation
                    if (confirmation)
                    {
                        _userInteraction.ConfirmThreeButtons(_langmng.GetString("MsgStationExistsOverwriteOrNew"),
                            (result) =>
                            {
                                switch (result)
                                {
                                    // Yes (first button) is "New" and No (second button) is "Overwrite", matching the
                                    // button texts passed below.
                                    case ConfirmThreeButtonsResponse.Yes:  // New
                                        _overwrite = false;
                                        break;
                                    case ConfirmThreeButtonsResponse.No:  // Overwrite
                                        _overwrite = true;
                                        break;
                                    default:    // ConfirmThreeButtonsResponse.Cancel
                                        _cancel = true;
                                        break;
                                }
                            }, _langmng.GetString("MsgTitleConfirmation"), _langmng.GetString("ButtonNew"), _langmng.GetString("ButtonOverwrite"), _langmng.GetString("ButtonCancel"));
                    }
                    else
                    {
                        // Without confirmation, a changed number or ID is treated as an overwrite
                        // of the selected station.
                        _overwrite = true;
                    }
                    if (!_cancel)
                    {
                        // Overwrite
                        if (!_overwrite)
                        {
                            // A new copy would also clash with the selected station's own label,
                            // because the selected station stays in the list.
                            if (_labelExists || station.Label.ToUpper() == StationsListObject.Instance.SelectedStation.Label.ToUpper())
                            {
                                // new station with label already existing!
                                message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                                return false;
                            }
                            else
                            {
                                // Copy selected station to new station, to overwrite changed station object.
                                StationObject _stationNew = new StationObject();
                                _stationNew.CopyFrom(StationsListObject.Instance.CopiedStation, false);
                                _stationNew.ID = Guid.NewGuid();
                                _stationNew.FileName = "";
                                station = _stationNew;
                                StationsListObject.Instance.CopiedStation = station;
                            }
                        }
                        else
                        {
                            // Overwrite selected station with changed station number or melvato id!
                            if (_labelExists)
                            {
                                // Overwriting station name with existing station name (from another station)
                                message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                // New station...(no matching active station)
                if (_sensorIDExists)
                {
                    message = _langmng.GetString("MsgStationExistsNoSaving");
                    return false;
                }
                if (_labelExists)
                {
                    message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                    return false;
                }
            }
            if (_cancel)
            {
                return false;
            }

            if (!station.StationIDFull)
            {
                // The flag is switched on only when another station shares the number and uses the
                // short form. Once set, it is never cleared here.
                if (_stationNumberExists && _stationNumberExistsStationID != Guid.Empty && _stationNumberExistsStationID != station.ID)
                {
                    station.StationIDFull = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks station object which is not a logger before saving and shows a message if something is wrong.<para/>
        /// The method does not save the station object, it just checks, if it may be saved.<para/>
        /// If confirmation is true, the user will get confirmation dialogs.<para/>
        /// If confirmation is false, the confirmation dialogs will not be shown. This means, that only
        /// saving without changes is allowed.
        /// </summary>
        /// <param name="station">Station object to check.</param>
        /// <param name="confirmation">True if user should be asked for confirmation.<para/>
        /// True to ask for confirmation. False to skip confirmation.</param>
        /// <param name="message">Message which may be shown to the user.</param>
        /// <returns></returns>
        private static bool CheckSaveStationNotLogger(StationObject station, bool confirmation, out string message)
        {
            message = null;
            LanguageMng _langmng = LanguageMng.Instance;

            IUserInteraction _userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
            bool _cancel = false;

            if (string.IsNullOrEmpty(station.Label))
            {
                message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                return false;
            }

            if (station.ConnectionList.ConnectionObjects.Count < 1)
            {
                _cancel = true;
                _userInteraction.Confirm(_langmng.GetString("MsgStationNoConnectionSelected") + Environment.NewLine + _langmng.GetString("MsgBaseContinue"),
                    (result) =>
                    {
                        _cancel = !result;
                    }, _langmng.GetString("MsgTitleWarning"), _langmng.GetString("ButtonOk"), _langmng.GetString("ButtonCancel"));
                if (_cancel)
                {
                    return false;
                }
            }

            if (station.DeviceList.Devices.Count > 0)
            {
                // _cancel is preset to true and cleared only if some device carries the station's
                // ID.
                _cancel = true;
                foreach (StationDevice _device in station.DeviceList.Devices)
                {
                    if (station.MelvatoID.Equals(_device.MelvatoID))
                    {
                        _cancel = false;
                        break;
                    }
                }

                if (_cancel)
                {
                    _cancel = false;

                    // DeviceList does not match chosen MelvatoID
                    _userInteraction.ConfirmThreeButtons(string.Format(_langmng.GetString("MsgStationMelvatoIDNotInDevices"), station.MelvatoID.ToString("D8")),
                            (result) =>
                            {
                                switch (result)
                                {
                                    case ConfirmThreeButtonsResponse.Yes:  // Clear DevieList
                                        station.DeviceList.Clear();
                                        break;
                                    case ConfirmThreeButtonsResponse.No:  // Overwrite MelvatoID
                                        // The first device's ID is taken. The list is non-empty
                                        // here because of the Count check above.
                                        station.MelvatoID = station.DeviceList.Devices[0].MelvatoID;
                                        break;
                                    default:    // ConfirmThreeButtonsResponse.Cancel
                                        _cancel = true;
                                        break;
                                }
                            }, _langmng.GetString("MsgTitleConfirmation"), _langmng.GetString("ButtonClear"), _langmng.GetString("ButtonOverwrite"), _langmng.GetString("ButtonCancel"));
                    if (_cancel)
                    {
                        return false;
                    }
                }
            }

            bool _sensorIDExists = false;
            bool _labelExists = false;
            foreach (StationObject _station in StationsListObject.Instance.Stations)
            {
                // If station list item is not the same as states station...
                if (station.ID != _station.ID && _station.Type != Constants.StationType.Logger)
                {
                    // Search for matching sensor ID.
                    if (station.MelvatoID.Equals(_station.MelvatoID))
                    {
                        _sensorIDExists = true;
                    }

                    // Search for matching label name
                    if (station.Label.ToUpper() == _station.Label.ToUpper())
                    {
                        _labelExists = true;
                    }
                }
            }

            _cancel = false;

            // Check valid settings.
            if (station.ID == StationsListObject.Instance.SelectedID)
            {
                // Selected station!
                // Confirmations are to show, if to station data selected to save...
                // Existing station...(overwrite)
                if (_sensorIDExists)
                {
                    message = _langmng.GetString("MsgStationExistsNoSaving");
                    return false;
                }

                // This compares against the selected station's stored ID, so a changed ID still
                // gets an overwrite prompt and no choice to create a new station.
                if (station.MelvatoID.Equals(StationsListObject.Instance.SelectedStation.MelvatoID))
                {
                    // Selected station with equal melvato id!
                    if (_labelExists)
                    {
                        message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                        return false;
                    }

                    // Overwrite confirmation
                    if (confirmation)
                    {
                        _userInteraction.Confirm(_langmng.GetString("MsgStationExistsOverwrite"),
                            (result) =>
                            {
                                _cancel = !result;
                            }, _langmng.GetString("MsgTitleConfirmation"), _langmng.GetString("ButtonOk"), _langmng.GetString("ButtonCancel"));
                    }
                    else
                    {
                        _cancel = false;
                    }
                }
                else
                {
                    // Selected station with changed melvato id!
                    if (_labelExists)
                    {
                        // Overwriting station name with existing station name (from another station)
                        message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                        return false;
                    }

                    // Overwrite confirmation
                    if (confirmation)
                    {
                        _userInteraction.Confirm(_langmng.GetString("MsgStationExistsOverwrite"),
                            (result) =>
                            {
                                _cancel = !result;
                            }, _langmng.GetString("MsgTitleConfirmation"), _langmng.GetString("ButtonOk"), _langmng.GetString("ButtonCancel"));
                    }
                    else
                    {
                        _cancel = false;
                    }
                }
            }
            else
            {
                // New station...(no matching active station)
                if (_sensorIDExists)
                {
                    message = _langmng.GetString("MsgStationExistsNoSaving");
                    return false;
                }
                if (_labelExists)
                {
                    message = string.Format(_langmng.GetString("MsgBaseParameterInvalid"), _langmng.GetString("StationLabel"));
                    return false;
                }
            }
            if (_cancel)
            {
                return false;
            }

            return true;
        }
    }
}
