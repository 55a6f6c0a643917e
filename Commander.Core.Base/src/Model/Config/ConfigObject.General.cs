/*
 * Holds application settings as bindable properties on an MvvmCross notifying object, grouped into
 * general, UI, UTF-8, logging, spectrum, unit, report, profile, database and profiler settings.
 * Many UI flags branch on ProgramSession on every read and write: some sessions get their own
 * backing field, some share one, and some get a fixed answer with writes dropped. Setters differ
 * in how they notify: some raise only on a real change, some on every write, and a few raise
 * nothing. Several numeric settings are clamped to ConfigConstants ranges. Some changes are
 * broadcast through Mediator.NotifyColleagues so other components can react. LoggingPath,
 * LoggingFilename and LoggingActive keep one another consistent and can show localized dialogs
 * through IUserInteraction, which is resolved from the Mvx IoC container.
 */
using System;
using System.IO;
using System.Text;
using MvvmCross.ViewModels;
using MvvmCross;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using Melvato.Core.Common.Helpers.Program;


using Melvato.Core.Common.Helpers.File;

using Commander.Core.Lng;

using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Helpers.Roughness;
using Commander.Core.Base.Helpers.Spectrum;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Base.Helpers.Mediators;

using Melvato.Core.Common.Helpers;

namespace Commander.Core.Base.Model.Config
{
    /// <summary>
    /// Config for current app
    /// </summary>
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged
    {
        #region General

        /// <summary>
        /// RP- and TQ-Commander keep their own scan type, and every other mode shares one common
        /// value.
        /// </summary>
        public BluetoothScanTypes BluetoothScanType
        {
            // ProgramSession is read on each call, so switching the session changes which stored
            // value comes back even though no write happens here; this getter raises nothing
            // itself.
            get
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Profiler:
                        return _bluetoothscantype_rp;
                    case ProgramSession.TQ:
                        return _bluetoothscantype_tq;
                    default:
                        return _bluetoothscantype;
                }
            }
            // Each branch compares only against the field of the session active at write time and
            // returns early when the value is equal, so a repeated write is silent. A write made
            // while in ProgramSession.TQ leaves the Profiler value and the shared value untouched.
            set
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Profiler:
                        if (_bluetoothscantype_rp == value)
                        {
                            return;
                        }
                        _bluetoothscantype_rp = value;
                        RaisePropertyChanged(() => BluetoothScanType);
                        return;
                    case ProgramSession.TQ:
                        if (_bluetoothscantype_tq == value)
                        {
                            return;
                        }
                        _bluetoothscantype_tq = value;
                        RaisePropertyChanged(() => BluetoothScanType);
                        return;
                    default:
                        if (_bluetoothscantype == value)
                        {
                            return;
                        }
                        _bluetoothscantype = value;
                        RaisePropertyChanged(() => BluetoothScanType);
                        return;
                }
            }
        }
        /// <summary>
        /// A plain stored flag: the setter raises no property-change notification, so a bound view
        /// only sees a new value when it reads the property again.
        /// </summary>
        public bool SetupBackup
        {
            get
            {
                return _setupbackup;
            }
            set
            {
                _setupbackup = value;
            }
        }

        public int IPCallConnectTimeOut
        {
            get
            {
                return _ipcallconnecttimeout;
            }
            // The raw value is stored first and then clamped between
            // CONFIG_MIN_IPCALLCONNECTTIMEOUT and CONFIG_MAX_IPCALLCONNECTTIMEOUT. A write below
            // the minimum reads back as the minimum, and one above the maximum reads back as the
            // maximum, so callers can't assume the getter returns what they wrote. No notification
            // is raised.
            set
            {
                _ipcallconnecttimeout = value;
                if (_ipcallconnecttimeout < ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT)
                {
                    _ipcallconnecttimeout = ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT;
                }
                else if (_ipcallconnecttimeout > ConfigConstants.CONFIG_MAX_IPCALLCONNECTTIMEOUT)
                {
                    _ipcallconnecttimeout = ConfigConstants.CONFIG_MAX_IPCALLCONNECTTIMEOUT;
                }
            }
        }

        #endregion General

        #region UI

        /// <summary>
        /// Only RP- and TQ-Commander store this flag; every other mode always shows the schema and ignores
        /// writes, though the notification is still raised.
        /// </summary>
        public bool ShowSchema
        {
            get
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Profiler:
                        return _showschema_rp;
                    case ProgramSession.TQ:
                        return _showschema_tq;
                    default:
                        return true;
                }
            }
            // Old and new values are never compared. The notification is raised in every session,
            // including those where the write is dropped, so a bound toggle there is pushed back
            // to true on its next read.
            set
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Profiler:
                        _showschema_rp = value;
                        break;
                    case ProgramSession.TQ:
                        _showschema_tq = value;
                        break;
                }
                RaisePropertyChanged(() => ShowSchema);
            }
        }

        /// <summary>
        /// RQ- and SQ-Commander always hide the station panel and drop writes, Q-, TQ- and RP-Commander each
        /// keep their own flag, and the rest share one value.
        /// </summary>
        public bool ShowStation
        {
            // ProgramSession.QCommander reads _showstation_rq. The switch is evaluated on each
            // read, so the answer follows whichever session is current.
            get
            {
                switch (ProgramSession)
                {
                    case ProgramSession.QCommander:
                        return _showstation_rq;
                    case ProgramSession.TQ:
                        return _showstation_tq;
                    case ProgramSession.Profiler:
                        return _showstation_rp;
                    case ProgramSession.RQCommanderOverlay:
                    case ProgramSession.SQCommander:
                        return false;
                    default:
                        return _showstation;
                }
            }
            // Each write goes to the same field the getter reads for that session, so a write
            // followed by a read round-trips. The exceptions are RQCommanderOverlay and
            // SQCommander, where the break discards the value.
            set
            {
                switch (ProgramSession)
                {
                    case ProgramSession.QCommander:
                        _showstation_rq = value;
                        break;
                    case ProgramSession.TQ:
                        _showstation_tq = value;
                        break;
                    case ProgramSession.Profiler:
                        _showstation_rp = value;
                        break;
                    case ProgramSession.RQCommanderOverlay:
                    case ProgramSession.SQCommander:
                        break;
                    default:
                        _showstation = value;
                        break;
                }
                // Raised unconditionally, even for discarded or unchanged writes, so bindings
                // re-read the forced false value in the hiding sessions.
                RaisePropertyChanged(() => ShowStation);
            }
        }

        /// <summary>
        /// This follows the same per-mode rules as ShowStation: RQ- and SQ-Commander always hide it and
        /// ignore writes.
        /// </summary>
        public bool ShowConnection
        {
            // ShowStation and ShowConnection share no storage: each session has a separate
            // _showconnection field. For example, hiding the station panel in ProgramSession.TQ
            // leaves _showconnection_tq as it was.
            get
            {
                switch (ProgramSession)
                {
                    case ProgramSession.QCommander:
                        return _showconnection_rq;
                    case ProgramSession.TQ:
                        return _showconnection_tq;
                    case ProgramSession.Profiler:
                        return _showconnection_rp;
                    case ProgramSession.RQCommanderOverlay:
                    case ProgramSession.SQCommander:
                        return false;
                    default:
                        return _showconnection;
                }
            }
            // As in ShowStation, the notification below fires after every write, whether the value
            // was stored, discarded or unchanged.
            set
            {
                switch (ProgramSession)
                {
                    case ProgramSession.QCommander:
                        _showconnection_rq = value;
                        break;
                    case ProgramSession.TQ:
                        _showconnection_tq = value;
                        break;
                    case ProgramSession.Profiler:
                        _showconnection_rp = value;
                        break;
                    case ProgramSession.RQCommanderOverlay:
                    case ProgramSession.SQCommander:
                        break;
                    default:
                        _showconnection = value;
                        break;
                }
                RaisePropertyChanged(() => ShowConnection);
            }
        }

        /// <summary>
        /// Only Commander and Q-Commander keep a flag, each its own; all other modes report false and ignore
        /// writes.
        /// </summary>
        public bool ShowData
        {
            // Commander reads the unsuffixed _showdata and QCommander reads _showdata_rq, so the
            // two sessions can hold different values.
            get
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Commander:
                        return _showdata;
                    case ProgramSession.QCommander:
                        return _showdata_rq;
                    default:
                        return false;
                }
            }
            // Sessions other than Commander and QCommander fall through the switch without storing
            // anything, but the notification is still raised.
            set
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Commander:
                        _showdata = value;
                        break;
                    case ProgramSession.QCommander:
                        _showdata_rq = value;
                        break;
                }
                RaisePropertyChanged(() => ShowData);
            }
        }

        /// <summary>
        /// Commander and Q-Commander share one flag; all other modes report false and ignore writes.
        /// </summary>
        public bool ShowTerminal
        {
            // Both cases read the same _showterminal, so turning the terminal off while in
            // Commander also turns it off for QCommander.
            get
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Commander:
                    case ProgramSession.QCommander:
                        return _showterminal;
                    default:
                        return false;
                }
            }
            set
            {
                switch (ProgramSession)
                {
                    case ProgramSession.Commander:
                    case ProgramSession.QCommander:
                        _showterminal = value;
                        break;
                }
                RaisePropertyChanged(() => ShowTerminal);
            }
        }

        /// <summary>
        /// Q-, SQ-, RP- and RQ-Commander always show the radar spectrum and TQ never does; in other
        /// modes it is forced on when the session's profile extension is active, and the stored
        /// flag is used only otherwise.
        /// </summary>
        public bool ShowRadarSpectrum
        {
            // The fixed results are checked first. Only the default branch consults
            // ConfigSession.Instance.ExtensionProfile, which is read on every get, so the result
            // can change without any write to this property. Example: in ProgramSession.Commander
            // with ExtensionProfile true, a stored false still reads as true.
            get
            {
                switch (ProgramSession)
                {
                    case ProgramSession.QCommander:
                    case ProgramSession.SQCommander:
                    case ProgramSession.Profiler:
                    case ProgramSession.RQCommanderOverlay:
                        return true;
                    case ProgramSession.TQ:
                        return false;
                    default:
                        if (ConfigSession.Instance.ExtensionProfile)
                        {
                            return true;
                        }
                        return _showradarspectrum;
                }
            }
            // Writes are dropped for the same five sessions that have fixed results in the getter.
            // In other sessions the stored flag is updated even while ExtensionProfile forces the
            // getter to true, so the stored choice takes effect once that extension is off.
            set
            {
                switch (ProgramSession)
                {
                    case ProgramSession.QCommander:
                    case ProgramSession.SQCommander:
                    case ProgramSession.Profiler:
                    case ProgramSession.RQCommanderOverlay:
                    case ProgramSession.TQ:
                        break;
                    default:
                        _showradarspectrum = value;
                        break;
                }
                RaisePropertyChanged(() => ShowRadarSpectrum);
            }
        }

        /// <summary>
        /// RP-Commander keeps its own default connection, and all other modes share one.
        /// </summary>
        public Guid DefaultConnectionID
        {
            // Unlike the UI flags, this property splits only on ProgramSession.Profiler; TQ,
            // QCommander and every other session read _defaultconnectionid.
            get
            {
                if (ProgramSession == ProgramSession.Profiler)
                {
                    return _defaultconnectionid_rp;
                }
                return _defaultconnectionid;
            }
            // Guid.Empty is rejected before the session check, so neither field can be cleared
            // through this setter. No property-change notification is raised for any write.
            set
            {
                if (value == Guid.Empty)
                {
                    return;
                }
                if (ProgramSession == ProgramSession.Profiler)
                {
                    _defaultconnectionid_rp = value;
                    return;
                }
                _defaultconnectionid = value;
            }
        }

        /// <summary>
        /// Uses the same per-session split as DefaultConnectionID: ProgramSession.Profiler reads
        /// and writes _defaultstationid_rp, and every other session uses the shared
        /// _defaultstationid.
        /// </summary>
        public Guid DefaultStationID
        {
            get
            {
                if (ProgramSession == ProgramSession.Profiler)
                {
                    return _defaultstationid_rp;
                }
                return _defaultstationid;
            }
            set
            {
                // A Guid.Empty write returns before any field changes, so clearing a selection
                // leaves the previous default station in place.
                if (value == Guid.Empty)
                {
                    return;
                }
                if (ProgramSession == ProgramSession.Profiler)
                {
                    _defaultstationid_rp = value;
                    return;
                }
                _defaultstationid = value;
            }
        }

        public bool DataStationIsExpanded
        {
            get
            {
                return _datastationisexpanded;
            }
            // The notification is raised only on a real change, so writing back the value just
            // read is silent.
            set
            {
                if (_datastationisexpanded != value)
                {
                    _datastationisexpanded = value;
                    RaisePropertyChanged(() => DataStationIsExpanded);
                }
            }
        }

        public byte StationSortType
        {
            get
            {
                return _stationsorttype;
            }
            // The sort type is a raw byte with no range check. Any value from 0 to 255 is accepted
            // and raises StationSortType when it differs from the stored one.
            set
            {
                if (_stationsorttype != value)
                {
                    _stationsorttype = value;
                    RaisePropertyChanged(() => StationSortType);
                }
            }
        }
        #endregion UI
        #region UTF8
        /// <summary> BOM options </summary>
        public bool UTF8BOM
        {
            get
            {
                return _utf8bom;
            }
            // Passing true to the UTF8Encoding constructor makes GetPreamble return the three-byte
            // byte order mark; false gives an empty preamble. Rebuilding the encoding on each
            // write keeps UTF8Encoding in step with this flag.
            set
            {
                _utf8bom = value;
                _utf8encoding = new UTF8Encoding(_utf8bom);
            }
        }

        /// <summary> BOM: Byte Order Marker. </summary>
        public Encoding UTF8Encoding
        {
            // Read-only: in this class section only the UTF8BOM setter replaces the returned
            // encoding. Neither property raises a change notification.
            get
            {
                return _utf8encoding;
            }
        }
        #endregion UTF8
        #region Logging
        public bool GraphInvalidValues
        {
            get
            {
                return _graphinvalidvalues;
            }
            // A plain stored flag with no notification.
            set
            {
                _graphinvalidvalues = value;
            }
        }

        /// <summary> Turns on or off the Logging Option </summary>
        public bool LoggingActive
        {
            get
            {
                return _loggingactive;
            }
            // Turning logging off always stores false. Turning it on stores true only when a
            // logging file name is set. If the file at _loggingpath already exists, the user first
            // chooses between appending, starting a new file and cancelling.
            set
            {
                if (!value)
                {
                    _loggingactive = value;
                }
                else if (!string.IsNullOrEmpty(_loggingfilename))
                {
                    // The existence check uses the full _loggingpath, which ends in the file name
                    // once LoggingFilename has been set.
                    if (FileHelper.FileExists(_loggingpath))
                    {
                        IUserInteraction userinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                        LanguageMng LngMng = LanguageMng.Instance;

                        var cancel = false;

                        // The response maps as follows: Yes appends and keeps the file, No starts
                        // a new file by deleting the old one, and anything else cancels. The
                        // outcome is passed back through the cancel flag captured by the lambda.
                        userinteraction.ConfirmThreeButtons(String.Format(LngMng.GetString("MsgFileOverwriteLoggingFile"), _loggingfilename), (result) =>
                        {
                            switch (result)
                            {
                                case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                                    break;
                                case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                                    // If the delete throws, the user sees a localized warning.
                                    // LoggingActive is raised so the bound toggle re-reads the old
                                    // value, and the activation is abandoned.
                                    try
                                    {
                                        FileHelper.DeleteFile(_loggingpath);
                                    }
                                    catch
                                    {
                                        userinteraction.Alert(LngMng.GetString("MsgFileLoggingFileIOException"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
                                        RaisePropertyChanged(() => LoggingActive);
                                        cancel = true;
                                    }
                                    break;
                                default:
                                    // Cancel and any unlisted response leave _loggingactive
                                    // unchanged. The early return below then skips both the
                                    // notification and the mediator message.
                                    cancel = true;
                                    break;
                            }
                        }, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonAppend"), LngMng.GetString("ButtonNew"), LngMng.GetString("ButtonCancel"));

                        // cancel is read right after ConfirmThreeButtons returns, so this check
                        // sees the user's choice only if the callback has already run by then.
                        if (cancel)
                        {
                            return;
                        }
                    }
                    // Reached for an existing file after Append or New, and directly when no file
                    // exists at the path yet.
                    _loggingactive = value;
                }

                // Raised on every path that didn't return early. This includes turning logging on
                // with no file name, where the flag stays unchanged and bound controls re-read it.
                // MEDIATOR_SWITCHLOGGINGSTATUS then goes to all registered colleagues with a null
                // payload.
                RaisePropertyChanged(() => LoggingActive);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SWITCHLOGGINGSTATUS, null);
            }
        }

        public string LoggingPath
        {
            get
            {
                return _loggingpath;
            }
            // A value with an extension is treated as a full file path, and its file-name part
            // becomes _loggingfilename; for example, logs/run.txt gives run.txt. A value without
            // an extension, such as logs, is stored as the path and _loggingfilename is left as it
            // was.
            set
            {
                _loggingpath = value;
                if (!string.IsNullOrEmpty(Path.GetExtension(value)))
                {
                    _loggingfilename = Path.GetFileName(value);
                }
                // Both properties are raised because either one may have changed.
                RaisePropertyChanged(() => LoggingPath);
                RaisePropertyChanged(() => LoggingFilename);
            }
        }

        public string LoggingFilename
        {
            get
            {
                return _loggingfilename;
            }
            set
            {
                // If FileHelper.CheckFileName rejects the name, a localized error naming the file
                // is shown and the setter returns with path, name and logging state untouched.
                if (!FileHelper.CheckFileName(value))
                {
                    IUserInteraction userinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                    LanguageMng LngMng = LanguageMng.Instance;

                    userinteraction.Alert(String.Format(LngMng.GetString("MsgFileErrorInvalidFileNameWithName"), Path.GetFileName(value)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    return;
                }

                // Surrounding whitespace is removed before the empty test and before the name is
                // combined into the path.
                value = value.Trim();
                if (string.IsNullOrEmpty(value))
                {
                    // Clearing the name strips it off the path, so logs/run.txt becomes logs.
                    // Logging is then switched off through the LoggingActive setter, which also
                    // raises LoggingActive and sends MEDIATOR_SWITCHLOGGINGSTATUS.
                    if (!string.IsNullOrEmpty(_loggingfilename))
                    {
                        _loggingpath = Path.GetDirectoryName(_loggingpath);
                    }
                    _loggingfilename = value;
                    LoggingActive = false;
                }
                else
                {
                    // A name without an extension gets .txt, so run becomes run.txt; a name that
                    // already has one, such as run.log, is kept as typed.
                    if (string.IsNullOrEmpty(Path.GetExtension(value)))
                    {
                        value = Path.ChangeExtension(value, ".txt");
                    }
                    // With no previous name, _loggingpath holds only a folder, so the new name is
                    // appended: logs plus run.txt gives logs/run.txt.
                    if (string.IsNullOrEmpty(_loggingfilename))
                    {
                        _loggingfilename = Path.GetFileName(value);
                        _loggingpath = Path.Combine(_loggingpath, _loggingfilename);
                    }
                    else
                    {
                        // Otherwise the old name is replaced within the same folder, so
                        // logs/old.txt becomes logs/run.txt. Path.GetFileName also drops any
                        // folder part typed into the name.
                        _loggingfilename = Path.GetFileName(value);
                        _loggingpath = Path.Combine(Path.GetDirectoryName(_loggingpath), _loggingfilename);
                    }
                }

                RaisePropertyChanged(() => LoggingPath);
                RaisePropertyChanged(() => LoggingFilename);
            }
        }

        public bool LoggingOutgoing
        {
            get
            {
                return _loggingoutgoing;
            }
            // Raised on every write, without an equality check.
            set
            {
                _loggingoutgoing = value;
                RaisePropertyChanged(() => LoggingOutgoing);
            }
        }
        #endregion Logging

        #region Spectrum
        public SpectrumXAxisType SpectrumXAxisType
        {
            get
            {
                return _spectrumxaxistype;
            }
            // Raised on every write, even when the axis type is unchanged.
            set
            {
                _spectrumxaxistype = value;
                RaisePropertyChanged(() => SpectrumXAxisType);
            }
        }

        public SpectrumXAxisType SpectrumUSHXAxisType
        {
            get
            {
                return _spectrumushxaxistype;
            }
            // Unlike SpectrumXAxisType, this setter also sends MEDIATOR_VELOCITYCHANGED_SPECTRUM
            // with a null payload. That is the same message UnitTypeVelocity sends, so both kinds
            // of change reach the same mediator colleagues.
            set
            {
                _spectrumushxaxistype = value;
                RaisePropertyChanged(() => SpectrumUSHXAxisType);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_VELOCITYCHANGED_SPECTRUM, null);
            }
        }

        public SpectrumDisplayMode SpectrumDisplayMode
        {
            get
            {
                return _spectrumdisplaymode;
            }
            // Also raises SelectedSpectrumDisplayMode, so bindings to that property re-read it
            // whenever the mode really changes; equal writes are silent.
            set
            {
                if (_spectrumdisplaymode != value)
                {
                    _spectrumdisplaymode = value;
                    RaisePropertyChanged(() => SpectrumDisplayMode);
                    RaisePropertyChanged(() => SelectedSpectrumDisplayMode);
                }
            }
        }
        #endregion Spectrum
        #region Unit
        public UnitTypes UnitTypeDistance
        {
            get
            {
                return _unittypedistance;
            }
            // The notification goes to UnitDistanceList.Instance under the name UnitTypeDistance,
            // not to this object, and there is no equality check. UnitDistance returns that list's
            // Unit rather than anything computed here.
            set
            {
                _unittypedistance = value;
                UnitDistanceList.Instance.RaisePropertyChanged("UnitTypeDistance");
            }
        }
        public string UnitDistance
        {
            get
            {
                return (UnitDistanceList.Instance.Unit);
            }
        }

        public UnitTypes UnitTypeVelocity
        {
            get
            {
                return _unittypevelocity;
            }
            // Besides notifying UnitVelocityList.Instance, this setter broadcasts
            // MEDIATOR_VELOCITYCHANGED_SPECTRUM with no payload.
            set
            {
                _unittypevelocity = value;
                UnitVelocityList.Instance.RaisePropertyChanged("UnitTypeVelocity");
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_VELOCITYCHANGED_SPECTRUM, null);
            }
        }

        public string UnitVelocity
        {
            get
            {
                return (UnitVelocityList.Instance.Unit);
            }
        }

        public UnitTypes UnitTypeDischarge
        {
            get
            {
                return _unittypedischarge;
            }
            // Follows the UnitTypeDistance pattern: store the value, then notify
            // UnitDischargeList.Instance; nothing is raised on this object.
            set
            {
                _unittypedischarge = value;
                UnitDischargeList.Instance.RaisePropertyChanged("UnitTypeDischarge");
            }
        }
        public string UnitDischarge
        {
            get
            {
                return (UnitDischargeList.Instance.Unit);
            }
        }

        public UnitTypes UnitTypeArea
        {
            get
            {
                return _unittypearea;
            }
            // Notifies only UnitAreaList.Instance, on every write.
            set
            {
                _unittypearea = value;
                UnitAreaList.Instance.RaisePropertyChanged("UnitTypeArea");
            }
        }

        public string UnitArea
        {
            get
            {
                return (UnitAreaList.Instance.Unit);
            }
        }

        public UnitTypes UnitTypeVoltage
        {
            get
            {
                return _unittypevoltage;
            }
            // Notifies only UnitVoltageList.Instance, on every write.
            set
            {
                _unittypevoltage = value;
                UnitVoltageList.Instance.RaisePropertyChanged("UnitTypeVoltage");
            }
        }

        public string UnitVoltage
        {
            get
            {
                return (UnitVoltageList.Instance.Unit);
            }
        }

        public string UnitConductivity
        {
            get
            {
                return (UnitConductivityList.Instance.Unit);
            }
        }
        public string UnitTemperature
        {
            get
            {
                return (UnitTemperatureList.Instance.Unit);
            }
        }

        public string UnitVolume
        {
            get
            {
                return (UnitVolumeList.Instance.Unit);
            }
        }

        /// <summary>
        /// No setter is declared, so the value is whatever the _unittypepecent field holds.
        /// </summary>
        public UnitTypes UnitTypePercent
        {
            get
            {
                return (_unittypepecent);
            }
        }
        public UnitTypes UnitTypeTime
        {
            get
            {
                return _unittypetime;
            }
            // Of the unit setters shown here, this is the only one that also raises the matching
            // string property, UnitTime, on this object, so bindings to UnitTime refresh directly.
            set
            {
                _unittypetime = value;
                UnitTimeList.Instance.RaisePropertyChanged("UnitTypeTime");
                RaisePropertyChanged(() => UnitTime);
            }
        }
        public string UnitTime
        {
            get
            {
                return (UnitTimeList.Instance.Unit);
            }
        }
        #endregion Unit
        #region Report
        public Melvato.Core.Common.Helpers.Print.Constants.PrintPageSizes ReportPageSize
        {
            get
            {
                return _reportpagesize;
            }
            // A plain stored value with no notification.
            set
            {
                _reportpagesize = value;
            }
        }
        #endregion Report
        #region Profile
        public bool ProfileDistortion
        {
            get
            {
                return _profiledistortion;
            }
            set
            {
                // Raised only when the flag really changes.
                if (_profiledistortion != value)
                {
                    _profiledistortion = value;
                    RaisePropertyChanged(() => ProfileDistortion);
                }
            }
        }

        public RoughnessTypes ProfileRoughnessType
        {
            get
            {
                return _profileroughnesstype;
            }
            set
            {
                if (_profileroughnesstype != value)
                {
                    _profileroughnesstype = value;
                    RaisePropertyChanged(() => ProfileRoughnessType);
                }
            }
        }

        public double ProfileLineSpacingMaximum
        {
            get
            {
                return _profilelinespacingmaximum;
            }
            // The equality test runs on the raw value before clamping. Writing the same
            // out-of-range value twice therefore clamps and notifies both times, while writing the
            // current in-range value is silent. Example: with the maximum stored, a write above it
            // differs from that maximum, is clamped back to it, and still raises.
            set
            {
                if (_profilelinespacingmaximum != value)
                {
                    _profilelinespacingmaximum = value;
                    if (_profilelinespacingmaximum < ConfigConstants.CONFIG_MIN_LINESPACINGMAXIMUM)
                    {
                        _profilelinespacingmaximum = ConfigConstants.CONFIG_MIN_LINESPACINGMAXIMUM;
                    }
                    else if (_profilelinespacingmaximum > ConfigConstants.CONFIG_MAX_LINESPACINGMAXIMUM)
                    {
                        _profilelinespacingmaximum = ConfigConstants.CONFIG_MAX_LINESPACINGMAXIMUM;
                    }
                    RaisePropertyChanged(() => ProfileLineSpacingMaximum);
                }
            }
        }
        #endregion Profile

        #region Database
        public bool DeviceUnitActive
        {
            get
            {
                return _deciveunitactive;
            }
            set
            {
                if (_deciveunitactive != value)
                {
                    _deciveunitactive = value;
                    RaisePropertyChanged(() => DeviceUnitActive);
                }
            }
        }
        public bool DatabaseRatingCurve
        {
            get
            {
                return _databaseratingcurve;
            }
            // A real change also raises ProfilerStationMeasurementColumnActive and
            // TQStationMeasurementColumnActive, so bindings on those two properties re-read them
            // whenever this flag changes.
            set
            {
                if (_databaseratingcurve != value)
                {
                    _databaseratingcurve = value;
                    RaisePropertyChanged(() => DatabaseRatingCurve);
                    RaisePropertyChanged(() => ProfilerStationMeasurementColumnActive);
                    RaisePropertyChanged(() => TQStationMeasurementColumnActive);
                }
            }
        }

        #endregion Database

        #region Profiler
        public ProfilerCalculationTypes ProfilerCalculationType
        {
            get
            {
                return _profilercalculationtype;
            }
            set
            {
                if (_profilercalculationtype != value)
                {
                    _profilercalculationtype = value;
                    RaisePropertyChanged(() => ProfilerCalculationType);
                }
            }
        }

        public double ProfilerCalculationPercent
        {
            get
            {
                return _profilercalculationpercent;
            }
            // Clamped between CONFIG_MIN_PROFILER_CALCULATIONPERCENT and
            // CONFIG_MAX_PROFILER_CALCULATIONPERCENT after the change check, as in
            // ProfileLineSpacingMaximum. A write below the minimum reads back as the minimum.
            set
            {
                if (_profilercalculationpercent != value)
                {
                    _profilercalculationpercent = value;
                    if (_profilercalculationpercent < ConfigConstants.CONFIG_MIN_PROFILER_CALCULATIONPERCENT)
                    {
                        _profilercalculationpercent = ConfigConstants.CONFIG_MIN_PROFILER_CALCULATIONPERCENT;
                    }
                    else if (_profilercalculationpercent > ConfigConstants.CONFIG_MAX_PROFILER_CALCULATIONPERCENT)
                    {
                        _profilercalculationpercent = ConfigConstants.CONFIG_MAX_PROFILER_CALCULATIONPERCENT;
                    }
                    RaisePropertyChanged(() => ProfilerCalculationPercent);
                }
            }
        }

        public ProfilerPlotTypes ProfilerPlotType
        {
            get
            {
                return _profilerplottype;
            }
            set
            {
                if (_profilerplottype != value)
                {
                    _profilerplottype = value;
                    RaisePropertyChanged(() => ProfilerPlotType);
                }
            }
        }

        public int ProfilerVelocityCount
        {
            get
            {
                return _profilervelocitycount;
            }
            // The count is clamped between CONFIG_MIN_PROFILER_VELOCITYCOUNT and
            // CONFIG_MAX_PROFILER_VELOCITYCOUNT. A write below the minimum is stored as that
            // minimum and still raises, because the raw value differed from the stored count.
            set
            {
                if (_profilervelocitycount != value)
                {
                    _profilervelocitycount = value;
                    if (_profilervelocitycount < ConfigConstants.CONFIG_MIN_PROFILER_VELOCITYCOUNT)
                    {
                        _profilervelocitycount = ConfigConstants.CONFIG_MIN_PROFILER_VELOCITYCOUNT;
                    }
                    else if (_profilervelocitycount > ConfigConstants.CONFIG_MAX_PROFILER_VELOCITYCOUNT)
                    {
                        _profilervelocitycount = ConfigConstants.CONFIG_MAX_PROFILER_VELOCITYCOUNT;
                    }
                    RaisePropertyChanged(() => ProfilerVelocityCount);
                }
            }
        }

        public bool ProfilerVelocityMeasureAll
        {
            get
            {
                return _profilervelocitymeasureall;
            }
            set
            {
                if (_profilervelocitymeasureall != value)
                {
                    _profilervelocitymeasureall = value;
                    RaisePropertyChanged(() => ProfilerVelocityMeasureAll);
                }
            }
        }

        public ProfilerWaterLevelTypes ProfilerWaterLevelType
        {
            get
            {
                return _profilerwaterleveltype;
            }
            set
            {
                if (_profilerwaterleveltype != value)
                {
                    _profilerwaterleveltype = value;
                    RaisePropertyChanged(() => ProfilerWaterLevelType);
                }
            }
        }

        public double ProfilerWarningQuality
        {
            get
            {
                return _profilerwarningquality;
            }
            // This and the other two warning thresholds are stored without any range check and
            // raise only when the value changes.
            set
            {
                if (_profilerwarningquality != value)
                {
                    _profilerwarningquality = value;
                    RaisePropertyChanged(() => ProfilerWarningQuality);
                }
            }
        }

        public double ProfilerWarningOppositeDirection
        {
            get
            {
                return _profilerwarningoppositedirection;
            }
            set
            {
                if (_profilerwarningoppositedirection != value)
                {
                    _profilerwarningoppositedirection = value;
                    RaisePropertyChanged(() => ProfilerWarningOppositeDirection);
                }
            }
        }

        public double ProfilerWarningSupplyVoltage
        {
            get
            {
                return _profilerwarningsupplyvoltage;
            }
            set
            {
                if (_profilerwarningsupplyvoltage != value)
                {
                    _profilerwarningsupplyvoltage = value;
                    RaisePropertyChanged(() => ProfilerWarningSupplyVoltage);
                }
            }
        }

        public bool ProfilerMeasurementColumnDateTime
        {
            get
            {
                return _profilermeasurementcolumndatetime;
            }
            // After the notification, MEDIATOR_DATA_UPDATE_FILTER is sent with
            // DataTypes.ProfilerMeasurement as payload, so colleagues registered for that message
            // learn that the profiler measurement columns changed. Nothing is sent when the value
            // is unchanged.
            set
            {
                if (_profilermeasurementcolumndatetime != value)
                {
                    _profilermeasurementcolumndatetime = value;
                    RaisePropertyChanged(() => ProfilerMeasurementColumnDateTime);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerMeasurement);
                }
            }
        }
        public bool ProfilerMeasurementColumnLocation
        {
            get
            {
                return _profilermeasurementcolumnlocation;
            }
            // Follows the same sequence as the date-time column: store, raise, then send the
            // filter update for DataTypes.ProfilerMeasurement, all only on a real change.
            set
            {
                if (_profilermeasurementcolumnlocation != value)
                {
                    _profilermeasurementcolumnlocation = value;
                    RaisePropertyChanged(() => ProfilerMeasurementColumnLocation);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerMeasurement);
                }
            }
        }
        #endregion Profiler
    }
}
