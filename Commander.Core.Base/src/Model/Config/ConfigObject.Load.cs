/*
 * Reads a saved program configuration from an XML file whose root element must be named Commander,
 * and copies the values it finds onto this ConfigObject. Load walks the root's child sections in a
 * fixed order, and within each section a setting is assigned only when its element exists, so
 * anything absent keeps the value the object already held. Which sections are read depends on
 * state that must be in place before the call: ProgramPlatform picks the Android block or the
 * desktop Directories block, ProgramSession picks the TQ, Profiler or default subtrees, and
 * ConfigSession.Instance flags gate the radio, RP-Commander, TQ-Commander and optional module
 * blocks. Folder entries go through GetDirectory and are kept only if the folder exists. Units are
 * stored as numeric factors and mapped back to unit types through the unit list singletons.
 */
using System.Xml.Linq;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Roughness;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Print.Constants;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Connection.Helper.Bluetooth;
using UnitTypes = Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes;

namespace Commander.Core.Base.Model.Config
{
    #region ConfigObject
    /// <summary>
    ///     Represents the program general configuration
    /// </summary>
    public sealed partial class ConfigObject : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        #region Public Functions
        /// <summary>
        ///     Loads the configuration from local file
        /// </summary>
        /// <returns>true if file loading is successful, otherwise false</returns>
        public bool Load(string filename)
        {
            // A missing file returns false before any setting is touched, and the next two checks
            // also exit before the first assignment, so a false result means the object is
            // unchanged. Nothing is reset before reading. Calling Load on a second file therefore
            // merges it over the first: every element missing from the second file keeps the value
            // from the earlier load or from construction.
            if (!FileHelper.FileExists(filename)) return false;

            // A null document from XmlHelper.OpenXmlFile is handled like a missing file, so the
            // caller cannot tell an unreadable file from an absent one by the return value.
            var doc = XmlHelper.OpenXmlFile(filename);
            if (doc == null) return false;

            var root = doc.Root;

            // The root name must equal Commander exactly, so an XML file with any other root is
            // rejected here. XDocument.Root is null for a document without an element, and the
            // short-circuit keeps root.Name from being read in that case.
            if (root == null || root.Name != "Commander") return false;

            // b is a scratch variable shared by many unrelated sections further down. Every use
            // assigns it before reading it, so a value from one section never carries into the
            // next.
            XElement b;

            // r holds the current top-level section and is overwritten as each section is visited.
            // Each SelectXElement call takes one element name, so nested settings are reached by
            // chaining lookups one level at a time from r.
            var r = XmlHelper.SelectXElement(root, "Program");
            if (r != null)
            {
                b = XmlHelper.SelectXElement(r, "Language");
                // The language is stored as the raw element text, with no check against any list
                // of supported languages.
                if (b != null) Language = b.Value;

                b = XmlHelper.SelectXElement(r, "FontSize");
                // The parsed number goes to the FontSize property as returned by
                // XmlHelper.XmlToInt; this method does no range check of its own.
                if (b != null) FontSize = XmlHelper.XmlToInt(b.Value);

                b = XmlHelper.SelectXElement(r, "Authorization");
                if (b != null)
                {
                    // The authorization is written both to the AuthorizationType property and to
                    // the _adminauthorizationtype field, so the two are equal after a load whose
                    // file contains this element.
                    AuthorizationType = XmlHelper.XmlToEnum<AuthorizationType>(b.Value);
                    _adminauthorizationtype = AuthorizationType;
                }

                b = XmlHelper.SelectXElement(r, "StartMode");
                // The StartMode element feeds the StartUpType property; the element name and the
                // property name differ, which matters when searching for where the start mode is
                // read.
                if (b != null) StartUpType = XmlHelper.XmlToEnum<StartUpTypes>(b.Value);

                b = XmlHelper.SelectXElement(r, "UpdateInfo");
                if (b != null) UpdateInfoShow = XmlHelper.XmlToBoolean(b.Value);

                b = XmlHelper.SelectXElement(r, "Update");
                // This is the only setting in the Program section that is assigned even when its
                // element is missing. A Program section without Update sets IsUpdate to true and
                // overwrites whatever was there before. If the whole Program section is absent,
                // this line is not reached and IsUpdate keeps its earlier value.
                IsUpdate = b != null ? XmlHelper.XmlToBoolean(b.Value) : true;
            }

            // dir is a second shared scratch element. Despite its name it holds elements from most
            // later sections, not only directory entries, and each block assigns it before reading
            // it.
            XElement dir;

            if (ProgramPlatform == ProgramPlatform.Android)
            {
                // On Android the admin copy is made again whether or not an Authorization element
                // was found. _adminauthorizationtype therefore ends up equal to the current
                // AuthorizationType, even when that value came from before this load.
                _adminauthorizationtype = AuthorizationType; //Android

                // The Android section holds only two settings. Each is assigned only if present,
                // so a file written on another platform, which has no Android section, leaves both
                // at their current values.
                r = XmlHelper.SelectXElement(root, "Android");
                if (r != null)
                {
                    dir = XmlHelper.SelectXElement(r, "ExternalStorage");
                    if (dir != null) ExternalStorage = XmlHelper.XmlToBoolean(dir.Value);

                    dir = XmlHelper.SelectXElement(r, "DisconnectWaitTime");
                    // DisconnectWaitTime is parsed as an integer and passed on unchecked by this
                    // method; any unit or range is up to the property.
                    if (dir != null) DisconnectWaitTime = XmlHelper.XmlToInt(dir.Value);
                }
            }

            // This test is the exact opposite of the Android one above, so a single load reads
            // either the Android section or the Directories section, never both.
            if (ProgramPlatform != ProgramPlatform.Android)
            {
                // Every folder entry in Directories follows one pattern. The text is resolved
                // through GetDirectory, and the result is kept only if FileHelper.FolderExists
                // confirms it. A configured folder that has since been removed or cannot be
                // reached leaves the previous folder in place without any error. The results go
                // straight into private fields, so no property setter runs for them during the
                // load.
                r = XmlHelper.SelectXElement(root, "Directories");
                if (r != null)
                {
                    dir = XmlHelper.SelectXElement(r, "Parameter");
                    if (dir != null)
                    {
                        // For example, if Parameter names a folder that does not exist on this
                        // machine, FolderExists fails and _parameterdirectory keeps whatever it
                        // held before Load was called.
                        var dirparameter = GetDirectory(dir.Value);
                        if (FileHelper.FolderExists(dirparameter)) _parameterdirectory = dirparameter;
                    }

                    dir = XmlHelper.SelectXElement(r, "Spectrum");
                    if (dir != null)
                    {
                        var dirspectrum = GetDirectory(dir.Value);
                        if (FileHelper.FolderExists(dirspectrum)) _spectrumdirectory = dirspectrum;
                    }

                    // SpectrumPdf reuses the local name dirspectrum from the block above, but it
                    // writes a separate field, so the spectrum data folder and the spectrum PDF
                    // folder can differ.
                    dir = XmlHelper.SelectXElement(r, "SpectrumPdf");
                    if (dir != null)
                    {
                        var dirspectrum = GetDirectory(dir.Value);
                        if (FileHelper.FolderExists(dirspectrum)) _spectrumpdfdirectory = dirspectrum;
                    }

                    dir = XmlHelper.SelectXElement(r, "Profile");
                    if (dir != null)
                    {
                        var dirprofile = GetDirectory(dir.Value);
                        if (FileHelper.FolderExists(dirprofile)) _profiledirectory = dirprofile;
                    }

                    dir = XmlHelper.SelectXElement(r, "ProfileImport");
                    if (dir != null)
                    {
                        var dirprofileimport = GetDirectory(dir.Value);
                        // ProfileImport fills _profilecsvimportdirectory. This is read for every
                        // session and is separate from the ImportProfile folder that only the
                        // Profiler subtree further down fills.
                        if (FileHelper.FolderExists(dirprofileimport)) _profilecsvimportdirectory = dirprofileimport;
                    }

                    dir = XmlHelper.SelectXElement(r, "ProfilePdf");
                    if (dir != null)
                    {
                        var dirprofilepdf = GetDirectory(dir.Value);
                        if (FileHelper.FolderExists(dirprofilepdf)) _profilepdfdirectory = dirprofilepdf;
                    }

                    dir = XmlHelper.SelectXElement(r, "StationImport");
                    if (dir != null)
                    {
                        var dirstationimport = GetDirectory(dir.Value);
                        if (FileHelper.FolderExists(dirstationimport)) _stationimportdirectory = dirstationimport;
                    }

                    dir = XmlHelper.SelectXElement(r, "Import");
                    if (dir != null)
                    {
                        var dirdataimport = GetDirectory(dir.Value);
                        // The Import entry directly under Directories fills _dataimportdirectory.
                        // It is distinct from the _importdirectory that the session-specific
                        // Import entries set below.
                        if (FileHelper.FolderExists(dirdataimport)) _dataimportdirectory = dirdataimport;
                    }

                    dir = XmlHelper.SelectXElement(r, "QualityCheck");
                    if (dir != null)
                    {
                        var dirqualitycheck = GetDirectory(dir.Value);
                        if (FileHelper.FolderExists(dirqualitycheck)) _qualitycheckdirectory = dirqualitycheck;
                    }

                    // Administrator is a nested element with its own Parameter child, which fills
                    // a separate admin parameter folder. The plain Parameter entry above neither
                    // falls back to it nor affects it.
                    dir = XmlHelper.SelectXElement(r, "Administrator");
                    if (dir != null)
                    {
                        var dirx = XmlHelper.SelectXElement(dir, "Parameter");
                        if (dirx != null)
                        {
                            var dirparameter = GetDirectory(dirx.Value);
                            if (FileHelper.FolderExists(dirparameter)) _parameterdirectoryadmin = dirparameter;
                        }
                    }

                    dir = XmlHelper.SelectXElement(r, "RadioSetup");
                    if (dir != null)
                    {
                        var dirradiosetup = GetDirectory(dir.Value);
                        // RadioSetup is read without checking ConfigSession.Instance.RadioActive,
                        // unlike the root-level Radio section later, so this folder is loaded even
                        // when radio support is off.
                        if (FileHelper.FolderExists(dirradiosetup)) _radiosetupdirectory = dirradiosetup;
                    }

                    // The session decides which product subtree under Directories is consulted,
                    // and sessions other than TQ and Profiler have no case here, so they read no
                    // extra folders. Both cases write the same _importdirectory,
                    // _picturesimportdirectory, _exportdirectory and _outputreportdirectory
                    // fields, so only the subtree that matches the current session ever supplies
                    // them.
                    switch (ProgramSession)
                    {
                        // This branch is the only place that reads the Fendeza and CSV output
                        // folders.
                        case ProgramSession.TQ:
                            // This TQ-Commander element is a child of Directories and holds
                            // folders only. It is unrelated to the root-level TQ-Commander section
                            // that holds measurement settings and is read much later.
                            dir = XmlHelper.SelectXElement(r, "TQ-Commander");
                            if (dir != null)
                            {
                                var tqdir = XmlHelper.SelectXElement(dir, "Import");
                                if (tqdir != null)
                                {
                                    var dirtqimport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqimport)) _importdirectory = dirtqimport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "ImportPicture");
                                if (tqdir != null)
                                {
                                    var dirtqimport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqimport)) _picturesimportdirectory = dirtqimport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "Export");
                                if (tqdir != null)
                                {
                                    var dirtqexport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqexport)) _exportdirectory = dirtqexport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "OutputFendeza");
                                if (tqdir != null)
                                {
                                    var dirtqexport = GetDirectory(tqdir.Value);
                                    // The OutputFendeza element is stored in
                                    // _outputbiberdirectory. The field name does not match the
                                    // element name, so searching for the element name is the way
                                    // to trace where this folder comes from.
                                    if (FileHelper.FolderExists(dirtqexport)) _outputbiberdirectory = dirtqexport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "OutputCsv");
                                if (tqdir != null)
                                {
                                    var dirtqexport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqexport)) _outputcsvdirectory = dirtqexport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "OutputReport");
                                if (tqdir != null)
                                {
                                    var dirtqexport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqexport)) _outputreportdirectory = dirtqexport;
                                }
                            }

                            break;
                        case ProgramSession.Profiler:
                            // The RP-Commander folder block mirrors the TQ block for Import,
                            // ImportPicture, Export and OutputReport. It adds ImportProfile and
                            // ProfileCommander and has no OutputFendeza or OutputCsv entries.
                            dir = XmlHelper.SelectXElement(r, "RP-Commander");
                            if (dir != null)
                            {
                                var tqdir = XmlHelper.SelectXElement(dir, "Import");
                                if (tqdir != null)
                                {
                                    var dirtqimport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqimport)) _importdirectory = dirtqimport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "ImportProfile");
                                if (tqdir != null)
                                {
                                    var dirtqimport = GetDirectory(tqdir.Value); 
                                    // ImportProfile fills _profilerprofilecsvimportdirectory. This
                                    // folder is kept apart from the general ProfileImport folder
                                    // above, so the Profiler session can import profiles from a
                                    // folder of its own.
                                    if (FileHelper.FolderExists(dirtqimport)) _profilerprofilecsvimportdirectory = dirtqimport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "ImportPicture");
                                if (tqdir != null)
                                {
                                    var dirtqimport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqimport)) _picturesimportdirectory = dirtqimport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "Export");
                                if (tqdir != null)
                                {
                                    var dirtqexport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqexport)) _exportdirectory = dirtqexport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "OutputReport");
                                if (tqdir != null)
                                {
                                    var dirtqexport = GetDirectory(tqdir.Value);
                                    if (FileHelper.FolderExists(dirtqexport)) _outputreportdirectory = dirtqexport;
                                }

                                tqdir = XmlHelper.SelectXElement(dir, "ProfileCommander");
                                if (tqdir != null)
                                {
                                    var dirtqexport = GetDirectory(tqdir.Value);
                                    // ProfileCommander is only read in a Profiler session. Under
                                    // any other session, _profilecommanderdirectory keeps its
                                    // previous value even if the file contains this element.
                                    if (FileHelper.FolderExists(dirtqexport)) _profilecommanderdirectory = dirtqexport;
                                }
                            }

                            break;
                    }
                }
            }

            // The Communication section is read on every platform and in every session.
            r = XmlHelper.SelectXElement(root, "Communication");
            if (r != null)
            {
                var commcontroller = XmlHelper.SelectXElement(r, "MaxLength");
                // The protocol limits are parsed as integers and passed on as they are. This
                // method does not check them against each other or against zero; any such rule
                // lives in the properties.
                if (commcontroller != null) ProtocolMaxLength = XmlHelper.XmlToInt(commcontroller.Value);

                commcontroller = XmlHelper.SelectXElement(r, "MaxCommands");
                if (commcontroller != null) ProtocolMaxCommands = XmlHelper.XmlToInt(commcontroller.Value);

                commcontroller = XmlHelper.SelectXElement(r, "LoadSchemaFromWeb");
                if (commcontroller != null) LoadSchemaFromWeb = XmlHelper.XmlToBoolean(commcontroller.Value);

                commcontroller = XmlHelper.SelectXElement(r, "DataPollingInterval");
                if (commcontroller != null) DataPollingInterval = XmlHelper.XmlToInt(commcontroller.Value);

                commcontroller = XmlHelper.SelectXElement(r, "BluetoothScanType");
                // The scan type goes into the private _bluetoothscantype field, so no property
                // setter runs. The TQ and RP subtrees later fill their own _bluetoothscantype_tq
                // and _bluetoothscantype_rp fields from separate elements, and none of the three
                // falls back to another.
                if (commcontroller != null) _bluetoothscantype = XmlHelper.XmlToEnum<BluetoothScanTypes>(commcontroller.Value);

                commcontroller = XmlHelper.SelectXElement(r, "IPCallTimeOut");
                // The IPCallTimeOut element feeds IPCallConnectTimeOut; the element and property
                // names differ.
                if (commcontroller != null) IPCallConnectTimeOut = XmlHelper.XmlToInt(commcontroller.Value);
            }

            r = XmlHelper.SelectXElement(root, "Views");
            if (r != null)
            {
                // The default label covers every session other than TQ and Profiler. It is written
                // first, but a C# switch matches the specific cases whatever their position, so TQ
                // and Profiler never reach it.
                switch (ProgramSession)
                {
                    default:
                        // In the default branch, the Commander and Q-Commander view groups are
                        // both read into separate sets of private flags, the second set ending in
                        // _rq. Neither group depends on the other being present.
                        var commander = XmlHelper.SelectXElement(r, "Commander");
                        if (commander != null)
                        {
                            b = XmlHelper.SelectXElement(commander, "Data");
                            if (b != null) _showdata = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(commander, "Station");
                            if (b != null) _showstation = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(commander, "Connection");
                            if (b != null) _showconnection = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(commander, "Terminal");
                            if (b != null) _showterminal = XmlHelper.XmlToBoolean(b.Value);
                        }

                        var quickmobile = XmlHelper.SelectXElement(r, "Q-Commander");
                        if (quickmobile != null)
                        {
                            b = XmlHelper.SelectXElement(quickmobile, "Data");
                            if (b != null) _showdata_rq = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(quickmobile, "Station");
                            if (b != null) _showstation_rq = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(quickmobile, "Connection");
                            if (b != null) _showconnection_rq = XmlHelper.XmlToBoolean(b.Value);
                        }

                        var spectrum = XmlHelper.SelectXElement(r, "Spectrum");
                        // Here Spectrum is a leaf boolean inside Views, not the root-level
                        // Spectrum section read later. Unlike the other view flags in this branch,
                        // it is assigned through the ShowRadarSpectrum property rather than a
                        // field.
                        if (spectrum != null) ShowRadarSpectrum = XmlHelper.XmlToBoolean(spectrum.Value);

                        break;

                    case ProgramSession.TQ:
                        // A TQ session reads only its own view group, with a Schema flag instead
                        // of Data and no Terminal flag. The default branch's Commander flags are
                        // left untouched in this case.
                        var tqcommander = XmlHelper.SelectXElement(r, "TQ-Commander");
                        if (tqcommander != null)
                        {
                            b = XmlHelper.SelectXElement(tqcommander, "Schema");
                            if (b != null) _showschema_tq = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(tqcommander, "Station");
                            if (b != null) _showstation_tq = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(tqcommander, "Connection");
                            if (b != null) _showconnection_tq = XmlHelper.XmlToBoolean(b.Value);
                        }

                        break;
                    case ProgramSession.Profiler:
                        // The Profiler view group has the same three children as the TQ one but
                        // writes the _rp fields, so the two sessions keep independent view choices
                        // in one file.
                        var rpcommander = XmlHelper.SelectXElement(r, "RP-Commander");
                        if (rpcommander != null)
                        {
                            b = XmlHelper.SelectXElement(rpcommander, "Schema");
                            if (b != null) _showschema_rp = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(rpcommander, "Station");
                            if (b != null) _showstation_rp = XmlHelper.XmlToBoolean(b.Value);

                            b = XmlHelper.SelectXElement(rpcommander, "Connection");
                            if (b != null) _showconnection_rp = XmlHelper.XmlToBoolean(b.Value);
                        }

                        break;
                }
            }

            r = XmlHelper.SelectXElement(root, "Connection");
            if (r != null)
            {
                var defcom = XmlHelper.SelectXElement(r, "Default");
                // The default connection is stored as a Guid parsed from the element text and
                // written to a private field. What an unparseable value becomes depends on
                // XmlHelper.XmlToGuid.
                if (defcom != null) _defaultconnectionid = XmlHelper.XmlToGuid(defcom.Value);
                var radargun = XmlHelper.SelectXElement(r, "RadarGunAddress");
                // The radar gun address is taken as raw text, with no parsing or validation here.
                if (radargun != null) RadarGunAddress = radargun.Value;

                // This RP-Commander block depends on ConfigSession.Instance.RPCommanderActive, not
                // on ProgramSession. An RP default connection is therefore loaded even in a TQ or
                // default session whenever that flag is on.
                if (ConfigSession.Instance.RPCommanderActive)
                {
                    var rpcommander = XmlHelper.SelectXElement(r, "RP-Commander");
                    if (rpcommander != null)
                    {
                        var comx = XmlHelper.SelectXElement(rpcommander, "Default");
                        if (comx != null) _defaultconnectionid_rp = XmlHelper.XmlToGuid(comx.Value);
                    }
                }
            }

            r = XmlHelper.SelectXElement(root, "Station");
            if (r != null)
            {
                var defloc = XmlHelper.SelectXElement(r, "Default");
                // The default station follows the same pattern as the default connection: a Guid
                // into a private field, plus a separate RP default that is only read when
                // RPCommanderActive is set.
                if (defloc != null) _defaultstationid = XmlHelper.XmlToGuid(defloc.Value);

                if (ConfigSession.Instance.RPCommanderActive)
                {
                    var rpcommander = XmlHelper.SelectXElement(r, "RP-Commander");
                    if (rpcommander != null)
                    {
                        var locx = XmlHelper.SelectXElement(rpcommander, "Default");
                        if (locx != null) _defaultstationid_rp = XmlHelper.XmlToGuid(locx.Value);
                    }
                }

                defloc = XmlHelper.SelectXElement(r, "SortType");
                // SortType is parsed as a byte, so only values a byte can hold (0 to 255) are
                // meaningful here. The meaning of each number is left to StationSortType.
                if (defloc != null) StationSortType = XmlHelper.XmlToByte(defloc.Value);
            }

            r = XmlHelper.SelectXElement(root, "Graph");
            if (r != null)
            {
                var initzero = XmlHelper.SelectXElement(r, "InvalidValues");
                // The Graph section has a single flag. The local name initzero does not match the
                // InvalidValues element it holds.
                if (initzero != null) GraphInvalidValues = XmlHelper.XmlToBoolean(initzero.Value);
            }

            r = XmlHelper.SelectXElement(root, "Logging");
            if (r != null)
            {
                // On Android only a log file name is read and stored as raw text in
                // _loggingfilename. On other platforms a folder is read instead. Each platform
                // ignores the other platform's element.
                if (ProgramPlatform == ProgramPlatform.Android)
                {
                    dir = XmlHelper.SelectXElement(r, "File");
                    if (dir != null) _loggingfilename = dir.Value;
                }
                else
                {
                    dir = XmlHelper.SelectXElement(r, "Path");
                    // LoggingPath goes through GetDirectory but, unlike the Directories entries,
                    // is not checked with FolderExists. A logging folder that does not exist is
                    // still assigned.
                    if (dir != null) LoggingPath = GetDirectory(dir.Value);
                }

                dir = XmlHelper.SelectXElement(r, "Out");
                // The Out flag is read on every platform, after the platform-specific part.
                if (dir != null) LoggingOutgoing = XmlHelper.XmlToBoolean(dir.Value);
            }

            r = XmlHelper.SelectXElement(root, "Units");
            if (r != null)
            {
                // Each unit is stored as its numeric conversion factor, not as a name, and
                // TypeFromFactor on the matching list singleton finds the unit type with that
                // factor. Changing a factor in one of these lists would therefore change which
                // unit an existing file selects, and what an unmatched factor yields depends on
                // the list.
                dir = XmlHelper.SelectXElement(r, "Distance");
                if (dir != null) UnitTypeDistance = UnitDistanceList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dir.Value));
                dir = XmlHelper.SelectXElement(r, "Velocity");
                if (dir != null) UnitTypeVelocity = UnitVelocityList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dir.Value));
                dir = XmlHelper.SelectXElement(r, "Discharge");
                if (dir != null) UnitTypeDischarge = UnitDischargeList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dir.Value));
                dir = XmlHelper.SelectXElement(r, "Area");
                if (dir != null) UnitTypeArea = UnitAreaList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dir.Value));
            }

            r = XmlHelper.SelectXElement(root, "Report");
            if (r != null)
            {
                dir = XmlHelper.SelectXElement(r, "PageSize");
                // PageSize is parsed by enum name or value through XmlToEnum into PrintPageSizes.
                // This root-level Report section is separate from the Report block inside
                // TQ-Commander, which holds page toggles.
                if (dir != null) ReportPageSize = XmlHelper.XmlToEnum<PrintPageSizes>(dir.Value);
            }

            // The Profile section is read in every session, independent of the RP-Commander flags,
            // so these profile display settings are shared by all sessions.
            r = XmlHelper.SelectXElement(root, "Profile");
            if (r != null)
            {
                dir = XmlHelper.SelectXElement(r, "Distortion");
                if (dir != null) ProfileDistortion = XmlHelper.XmlToBoolean(dir.Value);

                dir = XmlHelper.SelectXElement(r, "Roughness");
                if (dir != null) ProfileRoughnessType = XmlHelper.XmlToEnum<RoughnessTypes>(dir.Value);

                dir = XmlHelper.SelectXElement(r, "LineSpacingMaximum");
                // LineSpacingMaximum is parsed as a float and passed on without a range check in
                // this method.
                if (dir != null) ProfileLineSpacingMaximum = XmlHelper.XmlToFloat(dir.Value);

                dir = XmlHelper.SelectXElement(r, "DeviceUnit");
                if (dir != null) DeviceUnitActive = XmlHelper.XmlToBoolean(dir.Value);
            }

            r = XmlHelper.SelectXElement(root, "Spectrum");
            if (r != null)
            {
                dir = XmlHelper.SelectXElement(r, "UshXAxis");
                // The UshXAxis element sets SpectrumUSHXAxisType. This is the root-level Spectrum
                // section, not the Spectrum view flag read earlier.
                if (dir != null) SpectrumUSHXAxisType = XmlHelper.XmlToEnum<SpectrumXAxisType>(dir.Value);
            }

            // The Radio section is skipped completely unless ConfigSession.Instance.RadioActive is
            // set, even when it is present in the file. The RadioSetup folder above has no such
            // check.
            if (ConfigSession.Instance.RadioActive)
            {
                r = XmlHelper.SelectXElement(root, "Radio");
                if (r != null)
                {
                    dir = XmlHelper.SelectXElement(r, "Port");
                    // Port and Region are parsed as bytes, so they are limited to 0 to 255.
                    // BaudRate and ConfigAccess are parsed as integers. None of them is checked
                    // against a list of supported values here.
                    if (dir != null) RadioPort = XmlHelper.XmlToByte(dir.Value);

                    dir = XmlHelper.SelectXElement(r, "BaudRate");
                    if (dir != null) RadioBaudRate = XmlHelper.XmlToInt(dir.Value);

                    dir = XmlHelper.SelectXElement(r, "ConfigAccess");
                    if (dir != null) RadioConfigAccessType = XmlHelper.XmlToInt(dir.Value);

                    dir = XmlHelper.SelectXElement(r, "Region");
                    if (dir != null) RadioRegion = XmlHelper.XmlToByte(dir.Value);
                }
            }

            r = XmlHelper.SelectXElement(root, "Tools");
            if (r != null)
            {
                dir = XmlHelper.SelectXElement(r, "JavaPath");
                // JavaPath is stored as raw text. Unlike the folder entries, it is not passed
                // through GetDirectory or checked for existence.
                if (dir != null) JavaPath = dir.Value;
            }

            // Product-specific root sections are read only when the session matches and the
            // matching ConfigSession flag is on. A TQ-Commander section in a file loaded under a
            // Profiler session is ignored, and the reverse also holds. Any other session reads
            // neither block.
            switch (ProgramSession)
            {
                case ProgramSession.Profiler:
                    if (ConfigSession.Instance.RPCommanderActive)
                    {
                        // Database/RatingCurve is read in both the Profiler and the TQ branch into
                        // the same DatabaseRatingCurve property. Since only one branch runs per
                        // load, a single file value serves whichever product is active.
                        r = XmlHelper.SelectXElement(root, "Database");
                        if (r != null)
                        {
                            dir = XmlHelper.SelectXElement(r, "RatingCurve");
                            if (dir != null) DatabaseRatingCurve = XmlHelper.XmlToBoolean(dir.Value);
                        }

                        // This is the root-level RP-Commander section holding calculation and
                        // table settings. It is a different element from the RP-Commander children
                        // of Directories, Views, Connection and Station.
                        r = XmlHelper.SelectXElement(root, "RP-Commander");
                        if (r != null)
                        {
                            dir = XmlHelper.SelectXElement(r, "CalculationType");
                            // CalculationType and PlotType are parsed as enums, CalculationPercent
                            // as a float and VelocityCount as an integer. None is range-checked in
                            // this method, so a percent outside 0 to 100 is passed on as it is.
                            if (dir != null) ProfilerCalculationType = XmlHelper.XmlToEnum<ProfilerCalculationTypes>(dir.Value);

                            dir = XmlHelper.SelectXElement(r, "CalculationPercent");
                            if (dir != null) ProfilerCalculationPercent = XmlHelper.XmlToFloat(dir.Value);

                            dir = XmlHelper.SelectXElement(r, "PlotType");
                            if (dir != null) ProfilerPlotType = XmlHelper.XmlToEnum<ProfilerPlotTypes>(dir.Value);

                            dir = XmlHelper.SelectXElement(r, "VelocityCount");
                            if (dir != null) ProfilerVelocityCount = XmlHelper.XmlToInt(dir.Value);

                            dir = XmlHelper.SelectXElement(r, "VelocityMeasureAll");
                            if (dir != null) ProfilerVelocityMeasureAll = XmlHelper.XmlToBoolean(dir.Value);

                            dir = XmlHelper.SelectXElement(r, "WaterLevelType");
                            // WaterLevelType is parsed into ProfilerWaterLevelTypes through
                            // XmlToEnum, like the other enum settings in this block.
                            if (dir != null) ProfilerWaterLevelType = XmlHelper.XmlToEnum<ProfilerWaterLevelTypes>(dir.Value);

                            // Columns holds one boolean per table column, grouped by table:
                            // Measurement, Profile, Station, StationMeasurement, Transect and
                            // Section. Each flag is assigned only if its element exists, so a file
                            // that lists only some columns leaves the rest as they were.
                            dir = XmlHelper.SelectXElement(r, "Columns");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "Measurement");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "DateTime");
                                    if (b != null) ProfilerMeasurementColumnDateTime = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Location");
                                    if (b != null) ProfilerMeasurementColumnLocation = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Water");
                                    if (b != null) ProfilerMeasurementColumnWater = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Site");
                                    if (b != null) ProfilerMeasurementColumnSite = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Discharge");
                                    if (b != null) ProfilerMeasurementColumnDischarge = XmlHelper.XmlToBoolean(b.Value);
                                }

                                // The Profile table group has no Discharge element, unlike the
                                // Measurement group above, so ProfilerProfile column flags exist
                                // only for date, location, water and site.
                                dirx = XmlHelper.SelectXElement(dir, "Profile");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "DateTime");
                                    if (b != null) ProfilerProfileColumnDateTime = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Location");
                                    if (b != null) ProfilerProfileColumnLocation = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Water");
                                    if (b != null) ProfilerProfileColumnWater = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Site");
                                    if (b != null) ProfilerProfileColumnSite = XmlHelper.XmlToBoolean(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "Station");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Location");
                                    if (b != null) ProfilerStationColumnLocation = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Water");
                                    if (b != null) ProfilerStationColumnWater = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Site");
                                    if (b != null) ProfilerStationColumnSite = XmlHelper.XmlToBoolean(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "StationMeasurement");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "DateTime");
                                    if (b != null) ProfilerStationMeasurementColumnDateTime = XmlHelper.XmlToBoolean(b.Value);

                                    // The StationMeasurement Active column is only loaded when the
                                    // rating-curve activation module is enabled. Without it, a
                                    // stored value is skipped and the property keeps its prior
                                    // state.
                                    if (ConfigSession.Instance.ModuleRatingCurveActivations)
                                    {
                                        b = XmlHelper.SelectXElement(dirx, "Active");
                                        if (b != null) ProfilerStationMeasurementColumnActive = XmlHelper.XmlToBoolean(b.Value);
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "WaterLevel");
                                    if (b != null) ProfilerStationMeasurementColumnWaterLevel = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Discharge");
                                    if (b != null) ProfilerStationMeasurementColumnDischarge = XmlHelper.XmlToBoolean(b.Value);
                                }

                                // The Transect group mixes identification flags (Active,
                                // Direction) with value columns (Discharge, Area, TimeStart,
                                // LevelStart), all read the same way.
                                dirx = XmlHelper.SelectXElement(dir, "Transect");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Active");
                                    if (b != null) ProfilerTransectColumnActive = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Direction");
                                    if (b != null) ProfilerTransectColumnDirection = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Discharge");
                                    if (b != null) ProfilerTransectColumnDischarge = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Area");
                                    if (b != null) ProfilerTransectColumnArea = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "TimeStart");
                                    if (b != null) ProfilerTransectColumnTimeStart = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "LevelStart");
                                    if (b != null) ProfilerTransectColumnLevelStart = XmlHelper.XmlToBoolean(b.Value);
                                }

                                // The Section group is the largest table, with twelve column
                                // flags, each optional on its own.
                                dirx = XmlHelper.SelectXElement(dir, "Section");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Active");
                                    if (b != null) ProfilerSectionColumnActive = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Position");
                                    if (b != null) ProfilerSectionColumnPosition = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "MultiVelocity");
                                    if (b != null) ProfilerSectionColumnMultiVelocity = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Level");
                                    if (b != null) ProfilerSectionColumnLevel = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Depth");
                                    if (b != null) ProfilerSectionColumnDepth = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Width");
                                    if (b != null) ProfilerSectionColumnWidth = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Area");
                                    if (b != null) ProfilerSectionColumnArea = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "KFactor");
                                    if (b != null) ProfilerSectionColumnKFactor = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Discharge");
                                    if (b != null) ProfilerSectionColumnDischarge = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Quality");
                                    if (b != null) ProfilerSectionColumnQuality = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "OppositeDirection");
                                    if (b != null) ProfilerSectionColumnOppositeDirection = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Time");
                                    if (b != null) ProfilerSectionColumnTime = XmlHelper.XmlToBoolean(b.Value);
                                }
                            }

                            // The Communication element nested under RP-Commander fills
                            // _bluetoothscantype_rp. It is independent of the root Communication
                            // section's _bluetoothscantype, which has already been read by this
                            // point.
                            dir = XmlHelper.SelectXElement(r, "Communication");
                            if (dir != null)
                            {
                                var scantype = XmlHelper.SelectXElement(dir, "BluetoothScanType");
                                if (scantype != null) _bluetoothscantype_rp = XmlHelper.XmlToEnum<BluetoothScanTypes>(scantype.Value);
                            }
                        }
                    }
                    break;
                case ProgramSession.TQ:
                    // The TQ branch needs ConfigSession.Instance.TQCommanderActive in addition to
                    // the TQ session; with the flag off, none of the TQ-Commander settings below
                    // are loaded.
                    if (ConfigSession.Instance.TQCommanderActive)
                    {
                        r = XmlHelper.SelectXElement(root, "Database");
                        if (r != null)
                        {
                            dir = XmlHelper.SelectXElement(r, "RatingCurve");
                            if (dir != null) DatabaseRatingCurve = XmlHelper.XmlToBoolean(dir.Value);
                        }

                        r = XmlHelper.SelectXElement(root, "TQ-Commander");
                        if (r != null)
                        {
                            // TQ connection settings: AutoConnect is a boolean, StartupScanTime
                            // and IntervalTime are integers, and IntervalTime is stored in
                            // ValueRequestInterval.
                            dir = XmlHelper.SelectXElement(r, "Connection");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "AutoConnect");
                                if (dirx != null) AutoConnect = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "StartupScanTime");
                                if (dirx != null) StartupScanTime = XmlHelper.XmlToInt(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "IntervalTime");
                                if (dirx != null) ValueRequestInterval = XmlHelper.XmlToInt(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Pin");
                                // The Bluetooth pin is kept as text rather than parsed as a
                                // number, so leading zeros in the stored value are preserved.
                                if (dirx != null) BluetoothPin = dirx.Value;
                            }

                            // TQ units use the same factor lookup as the root Units section.
                            // Discharge here goes through the same UnitDischargeList but into
                            // UnitTypeTQDischarge, so TQ and the rest of the program can show
                            // discharge in different units.
                            dir = XmlHelper.SelectXElement(r, "Units");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "Level");
                                if (dirx != null) UnitTypeTQDistanceLevel = UnitTQDistanceLevelList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dirx.Value));

                                dirx = XmlHelper.SelectXElement(dir, "Dissolution");
                                if (dirx != null) UnitTypeTQDistanceDissolution = UnitTQDistanceDissolutionList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dirx.Value));

                                dirx = XmlHelper.SelectXElement(dir, "Discharge");
                                if (dirx != null) UnitTypeTQDischarge = UnitDischargeList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dirx.Value));

                                dirx = XmlHelper.SelectXElement(dir, "Volume");
                                if (dirx != null) UnitTypeTQVolume = UnitVolumeList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dirx.Value));

                                dirx = XmlHelper.SelectXElement(dir, "Conductivity");
                                if (dirx != null) UnitTypeTQConductivity = UnitConductivityList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dirx.Value));

                                dirx = XmlHelper.SelectXElement(dir, "Voltage");
                                if (dirx != null) UnitTypeTQVoltage = UnitVoltageList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dirx.Value));

                                dirx = XmlHelper.SelectXElement(dir, "Temperature");
                                // Temperature is the one unit looked up by offset instead of
                                // factor, through TypeFromOffset, so the stored number is compared
                                // against the temperature list's offsets.
                                if (dirx != null) UnitTypeTQTemperature = UnitTemperatureList.Instance.TypeFromOffset(XmlHelper.XmlToFloat(dirx.Value));

                                // Mass, Concentration and Addition each split into a Conductivity
                                // and a Fluorescence unit, and each pair uses its own unit list.
                                // Either child may be missing on its own.
                                dirx = XmlHelper.SelectXElement(dir, "Mass");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    if (b != null) UnitTypeTQMassConductivity = UnitTQMassConductivityList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(b.Value));

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) UnitTypeTQMassFluorescence = UnitTQMassFluorescenceList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(b.Value));
                                }

                                dirx = XmlHelper.SelectXElement(dir, "Concentration");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    if (b != null) UnitTypeTQConcentrationConductivity = UnitTQConcentrationConductivityList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(b.Value));

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) UnitTypeTQConcentrationFluorescence = UnitTQConcentrationFluorescenceList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(b.Value));
                                }

                                dirx = XmlHelper.SelectXElement(dir, "Addition");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    if (b != null) UnitTypeTQConcentrationAdditionConductivity = UnitTQConcentrationAdditionConductivityList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(b.Value));

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) UnitTypeTQConcentrationAdditionFluorescence = UnitTQConcentrationAdditionFluorescenceList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(b.Value));
                                }

                                dirx = XmlHelper.SelectXElement(dir, "InjectionRate");
                                if (dirx != null) UnitTypeTQInjectionRate = UnitTQInjectionRateList.Instance.TypeFromFactor(XmlHelper.XmlToFloat(dirx.Value));
                            }

                            dir = XmlHelper.SelectXElement(r, "Measurement");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "InjectionMode");
                                // InjectionMode is parsed into TQInjectionModes; the other
                                // measurement settings below are independent of it and are read
                                // whatever mode is stored.
                                if (dirx != null) MeasurementInjectionMode = XmlHelper.XmlToEnum<TQInjectionModes>(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "InputAmount");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    // Tracer amounts are held in the file in a fixed unit given by
                                    // the second argument, Mass_g for conductivity and
                                    // UnitTypeTQMassFluorescence_g for fluorescence, and
                                    // ValueToBaseAsFloat converts them to the list's base unit
                                    // before assignment. A stored 500 is always taken as 500 of
                                    // that unit, whatever display unit UnitTypeTQMassConductivity
                                    // currently selects.
                                    if (b != null) MeasurementConductivityTracerAmount = UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.Mass_g);

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) MeasurementFluorescenceTracerAmount = UnitTQMassFluorescenceList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.UnitTypeTQMassFluorescence_g);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "InjectionRate");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    // Both injection rates are read in MilliliterPerSecond and
                                    // converted through the same UnitTQInjectionRateList, so the
                                    // conductivity and fluorescence rates share one base unit.
                                    if (b != null) MeasurementConductivityInjectionRate = UnitTQInjectionRateList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.MilliliterPerSecond);

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) MeasurementFluorescenceInjectionRate = UnitTQInjectionRateList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.MilliliterPerSecond);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "Operator");
                                // The operator name is stored as raw text.
                                if (dirx != null) MeasurementOperator = dirx.Value;

                                dirx = XmlHelper.SelectXElement(dir, "TimeRangeFixed");
                                if (dirx != null) MeasurementPlotTimeRangeFixed = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "TimeRange");
                                // TimeRange is an integer plot range. It is read separately from
                                // TimeRangeFixed, so a stored range is loaded even when the
                                // fixed-range flag is false.
                                if (dirx != null) MeasurementPlotTimeRange = XmlHelper.XmlToInt(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Range");
                                // The Range and Infos elements set MeasurementCalibrationRange and
                                // MeasurementShowInformation; the property names are longer than
                                // the element names.
                                if (dirx != null) MeasurementCalibrationRange = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Infos");
                                if (dirx != null) MeasurementShowInformation = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Gaps");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Mode");
                                    // Gap handling is read as a mode enum plus an integer limit.
                                    // Either may be present without the other.
                                    if (b != null) MeasurementGapMode = XmlHelper.XmlToEnum<TQMeasurementGapModes>(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Limit");
                                    if (b != null) MeasurementGapLimit = XmlHelper.XmlToInt(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "Correction");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Temperature");
                                    if (b != null)
                                    {
                                        var c = XmlHelper.SelectXElement(b, "Fluorescence");
                                        // The fluorescence temperature correction sits three
                                        // levels down, under Correction, Temperature and
                                        // Fluorescence. A missing level at any depth skips the
                                        // setting.
                                        if (c != null) MeasurementFluorescenceTemperatureCorrection = XmlHelper.XmlToBoolean(c.Value);
                                    }
                                }
                            }

                            dir = XmlHelper.SelectXElement(r, "Calibration");
                            if (dir != null)
                            {
                                // The TQ Calibration section, a child of TQ-Commander, holds
                                // calculation options and calibration column flags. It is
                                // different from the Calibration child of Evaluation read later.
                                var dirx = XmlHelper.SelectXElement(dir, "CalculationType");
                                if (dirx != null) CalibrationCalculationType = XmlHelper.XmlToEnum<TQCalibrationCalculationTypes>(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "MinimumAdditionsNumber");
                                // MinimumAdditionsNumber and the two assistant durations are
                                // parsed as integers and not range-checked here.
                                if (dirx != null) CalibrationMinimumAdditionsNumber = XmlHelper.XmlToInt(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "AssistantWaitingDuration");
                                if (dirx != null) CalibrationAssistantWaitingDuration = XmlHelper.XmlToInt(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "AssistantMixingDuration");
                                if (dirx != null) CalibrationAssistantMixingDuration = XmlHelper.XmlToInt(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "CalculationUsedPoints");
                                if (dirx != null) CalibrationCalculationUsedPoints = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Regression");
                                if (dirx != null) CalibrationLinesRegression = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Range");
                                if (dirx != null) CalibrationMeasurementRange = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Addition");
                                if (dirx != null) CalibrationColumnsAddition = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Volume");
                                if (dirx != null) CalibrationColumnsVolume = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Concentration");
                                if (dirx != null) CalibrationColumnsConcentration = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Active");
                                // The Active element sets CalibrationColumnsActivity; the element
                                // and property names differ.
                                if (dirx != null) CalibrationColumnsActivity = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Delta");
                                if (dirx != null) CalibrationColumnsDelta = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Deviation");
                                if (dirx != null) CalibrationColumnsDeviation = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Coefficient");
                                if (dirx != null) CalibrationColumnsCoefficient = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Correlation");
                                if (dirx != null) CalibrationColumnsCorrelation = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Temperature");
                                if (dirx != null) CalibrationColumnsTemperature = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "InitialVolume");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    // All four initial and addition volumes are stored in the file
                                    // in VolumeML and converted to the volume list's base unit.
                                    // For example, a stored 250 is read as 250 in the VolumeML
                                    // unit before conversion.
                                    if (b != null) CalibrationConductivityInitialVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) CalibrationFluorescenceInitialVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "AdditionVolume");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    if (b != null) CalibrationConductivityAdditionVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) CalibrationFluorescenceAdditionVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "AdditionConcentration");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    // Both addition concentrations are read in
                                    // TQConcentrationGrammPerLiter, but each converts through its
                                    // own list: the conductivity one through
                                    // UnitTQConcentrationAdditionConductivityList and the
                                    // fluorescence one through
                                    // UnitTQConcentrationAdditionFluorescenceList.
                                    if (b != null) CalibrationConductivityAdditionConcentration = UnitTQConcentrationAdditionConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.TQConcentrationGrammPerLiter);

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) CalibrationFluorescenceAdditionConcentration = UnitTQConcentrationAdditionFluorescenceList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.TQConcentrationGrammPerLiter);
                                }

                                // The secondary-solution volumes are only loaded when the
                                // constant-rate tracer module is enabled. Otherwise stored values
                                // are ignored and the properties keep their prior state.
                                if (ConfigSession.Instance.ModuleTracerConstantRate)
                                {
                                    dirx = XmlHelper.SelectXElement(dir, "SecondarySolutionInitialVolume");
                                    if (dirx != null)
                                    {
                                        b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                        if (b != null) CalibrationConductivitySecondaryInitialVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);

                                        b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                        if (b != null) CalibrationFluorescenceSecondaryInitialVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);
                                    }

                                    dirx = XmlHelper.SelectXElement(dir, "SecondarySolutionInjectionSolutionVolume");
                                    if (dirx != null)
                                    {
                                        b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                        if (b != null) CalibrationConductivityInjectionSolutionVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);

                                        b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                        if (b != null) CalibrationFluorescenceInjectionSolutionVolume = UnitVolumeList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.VolumeML);
                                    }
                                }

                                dirx = XmlHelper.SelectXElement(dir, "MinimumIncrease");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                    // Conductivity minimum increase is read in
                                    // CONDUCTIVITY_US_PER_CM through the conductivity list.
                                    // Fluorescence minimum increase is read in UnitTypeVoltage_mV
                                    // through the voltage list, so the two children are converted
                                    // through different unit lists.
                                    if (b != null) CalibrationConductivityMinimumIncrease = UnitConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.CONDUCTIVITY_US_PER_CM);

                                    b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                    if (b != null) CalibrationFluorescenceMinimumIncrease = UnitVoltageList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(b.Value), UnitTypes.UnitTypeVoltage_mV);

                                    // The ConstantRate minimum increases are nested inside
                                    // MinimumIncrease and are read without checking
                                    // ModuleTracerConstantRate, unlike the secondary-solution
                                    // volumes above.
                                    b = XmlHelper.SelectXElement(dirx, "ConstantRate");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null) CalibrationConductivityMinimumIncreaseConstantRate = UnitConductivityList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(dirxx.Value), UnitTypes.CONDUCTIVITY_US_PER_CM);

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null) CalibrationFluorescenceMinimumIncreaseConstantRate = UnitVoltageList.Instance.ValueToBaseAsFloat(XmlHelper.XmlToFloat(dirxx.Value), UnitTypes.UnitTypeVoltage_mV);
                                    }
                                }
                            }

                            // Evaluation holds traffic-light thresholds as Red and Yellow pairs.
                            // The two values of each pair are read independently, and nothing here
                            // checks that one is stricter than the other or that both are present.
                            dir = XmlHelper.SelectXElement(r, "Evaluation");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "Active");
                                // The Active element sets EvaluationShow.
                                if (dirx != null) EvaluationShow = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Measurement");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Discharge");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Red");
                                        // Discharge under Evaluation/Measurement holds only the
                                        // deviation pair and has no Conductivity or Fluorescence
                                        // split, unlike Delta, Start and End.
                                        if (dirxx != null) EvaluationLimitDeviationRed = XmlHelper.XmlToFloat(dirxx.Value);

                                        dirxx = XmlHelper.SelectXElement(b, "Yellow");
                                        if (dirxx != null) EvaluationLimitDeviationYellow = XmlHelper.XmlToFloat(dirxx.Value);
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "Delta");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationLimitMaximumDeltaConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationLimitMaximumDeltaConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationLimitMaximumDeltaFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationLimitMaximumDeltaFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        // Percent under Delta fills EvaluationLimitMaximumPercent,
                                        // so the Delta element carries three threshold pairs:
                                        // conductivity, fluorescence and percent.
                                        dirxx = XmlHelper.SelectXElement(b, "Percent");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationLimitMaximumPercentRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationLimitMaximumPercentYellow = XmlHelper.XmlToFloat(d.Value);
                                        }
                                    }

                                    // Start and End follow the same Conductivity/Fluorescence,
                                    // Red/Yellow layout as Delta but without a Percent child.
                                    b = XmlHelper.SelectXElement(dirx, "Start");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationLimitStartDeltaConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationLimitStartDeltaConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationLimitStartDeltaFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationLimitStartDeltaFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                        }
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "End");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationLimitEndDeltaConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationLimitEndDeltaConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationLimitEndDeltaFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationLimitEndDeltaFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                        }
                                    }
                                }

                                // This Calibration is a child of Evaluation and holds thresholds
                                // only. It is not the TQ Calibration section read above.
                                dirx = XmlHelper.SelectXElement(dir, "Calibration");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Coefficient");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null)
                                        {
                                            // Coefficient thresholds nest five levels deep
                                            // (Coefficient, sensor type, Minimum or Maximum,
                                            // colour), giving eight separate values. Each colour
                                            // leaf is optional.
                                            var dirxxx = XmlHelper.SelectXElement(dirxx, "Minimum");
                                            if (dirxxx != null)
                                            {
                                                var d = XmlHelper.SelectXElement(dirxxx, "Red");
                                                if (d != null) EvaluationCoefficientMinimumConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                                d = XmlHelper.SelectXElement(dirxxx, "Yellow");
                                                if (d != null) EvaluationCoefficientMinimumConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                            }

                                            dirxxx = XmlHelper.SelectXElement(dirxx, "Maximum");
                                            if (dirxxx != null)
                                            {
                                                var d = XmlHelper.SelectXElement(dirxxx, "Red");
                                                if (d != null) EvaluationCoefficientMaximumConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                                d = XmlHelper.SelectXElement(dirxxx, "Yellow");
                                                if (d != null) EvaluationCoefficientMaximumConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                            }
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null)
                                        {
                                            var dirxxx = XmlHelper.SelectXElement(dirxx, "Minimum");
                                            if (dirxxx != null)
                                            {
                                                var d = XmlHelper.SelectXElement(dirxxx, "Red");
                                                if (d != null) EvaluationCoefficientMinimumFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                                d = XmlHelper.SelectXElement(dirxxx, "Yellow");
                                                if (d != null) EvaluationCoefficientMinimumFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                            }

                                            dirxxx = XmlHelper.SelectXElement(dirxx, "Maximum");
                                            if (dirxxx != null)
                                            {
                                                var d = XmlHelper.SelectXElement(dirxxx, "Red");
                                                if (d != null) EvaluationCoefficientMaximumFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                                d = XmlHelper.SelectXElement(dirxxx, "Yellow");
                                                if (d != null) EvaluationCoefficientMaximumFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                            }
                                        }
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "Correlation");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Red");
                                        if (dirxx != null) EvaluationCorrelationRed = XmlHelper.XmlToFloat(dirxx.Value);

                                        dirxx = XmlHelper.SelectXElement(b, "Yellow");
                                        if (dirxx != null) EvaluationCorrelationYellow = XmlHelper.XmlToFloat(dirxx.Value);
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "Points");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Red");
                                        // Calibration point thresholds are parsed as integers,
                                        // unlike the float thresholds around them.
                                        if (dirxx != null) EvaluationCalibrationPointsRed = XmlHelper.XmlToInt(dirxx.Value);

                                        dirxx = XmlHelper.SelectXElement(b, "Yellow");
                                        if (dirxx != null) EvaluationCalibrationPointsYellow = XmlHelper.XmlToInt(dirxx.Value);
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "Range");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationCalibrationRangeConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationCalibrationRangeConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationCalibrationRangeFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationCalibrationRangeFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Percent");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationCalibrationRangePercentRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationCalibrationRangePercentYellow = XmlHelper.XmlToFloat(d.Value);
                                        }
                                    }

                                    // The Minimum element fills the EvaluationCalibrationBaseValue
                                    // properties, while Maximum fills
                                    // EvaluationCalibrationMaximumValue; the element and property
                                    // names do not match for the minimum.
                                    b = XmlHelper.SelectXElement(dirx, "Minimum");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationCalibrationBaseValueConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationCalibrationBaseValueConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationCalibrationBaseValueFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationCalibrationBaseValueFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                        }
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "Maximum");
                                    if (b != null)
                                    {
                                        var dirxx = XmlHelper.SelectXElement(b, "Conductivity");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationCalibrationMaximumValueConductivityRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationCalibrationMaximumValueConductivityYellow = XmlHelper.XmlToFloat(d.Value);
                                        }

                                        dirxx = XmlHelper.SelectXElement(b, "Fluorescence");
                                        if (dirxx != null)
                                        {
                                            var d = XmlHelper.SelectXElement(dirxx, "Red");
                                            if (d != null) EvaluationCalibrationMaximumValueFluorescenceRed = XmlHelper.XmlToFloat(d.Value);

                                            d = XmlHelper.SelectXElement(dirxx, "Yellow");
                                            if (d != null) EvaluationCalibrationMaximumValueFluorescenceYellow = XmlHelper.XmlToFloat(d.Value);
                                        }
                                    }
                                }
                            }

                            // Tracer requirement targets are only loaded when
                            // ModuleTracerRequirementCalculation is enabled. The Target element's
                            // Conductivity and Fluorescence children feed the Increase properties.
                            if (ConfigSession.Instance.ModuleTracerRequirementCalculation)
                            {
                                dir = XmlHelper.SelectXElement(r, "TracerRequirementCalculation");
                                if (dir != null)
                                {
                                    var dirx = XmlHelper.SelectXElement(dir, "Target");
                                    if (dirx != null)
                                    {
                                        b = XmlHelper.SelectXElement(dirx, "Conductivity");
                                        if (b != null) TracerRequirementCalculationIncreaseConductivity = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "Fluorescence");
                                        if (b != null) TracerRequirementCalculationIncreaseFluorescence = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "Percent");
                                        // Percent is the third target, read as a plain float with
                                        // no unit conversion, unlike the calibration values above.
                                        if (b != null) TracerRequirementCalculationPercent = XmlHelper.XmlToFloat(b.Value);
                                    }
                                }
                            }

                            // The whole Uncertainty block is skipped unless ModuleUncertainty is
                            // on, including its Active and List flags.
                            if (ConfigSession.Instance.ModuleUncertainty)
                            {
                                dir = XmlHelper.SelectXElement(r, "Uncertainty");
                                if (dir != null)
                                {
                                    var dirx = XmlHelper.SelectXElement(dir, "Active");
                                    if (dirx != null) UncertaintyShow = XmlHelper.XmlToBoolean(dirx.Value);

                                    dirx = XmlHelper.SelectXElement(dir, "List");
                                    if (dirx != null) UncertaintyShowParamList = XmlHelper.XmlToBoolean(dirx.Value);

                                    // Uncertainty inputs are read as plain floats with no unit
                                    // conversion. Their meaning and scale are left to the
                                    // properties that receive them.
                                    dirx = XmlHelper.SelectXElement(dir, "Measurement");
                                    if (dirx != null)
                                    {
                                        b = XmlHelper.SelectXElement(dirx, "InputAmount");
                                        if (b != null)
                                        {
                                            var c = XmlHelper.SelectXElement(b, "Conductivity");
                                            if (c != null) UncertaintyConductivityUncertaintyTracerAmount = XmlHelper.XmlToFloat(c.Value);

                                            c = XmlHelper.SelectXElement(b, "Fluorescence");
                                            if (c != null) UncertaintyFluorescenceUncertaintyTracerAmount = XmlHelper.XmlToFloat(c.Value);
                                        }

                                        b = XmlHelper.SelectXElement(dirx, "Limit");
                                        if (b != null) UncertaintyLimit = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "MixingOneProbeOnly");
                                        if (b != null) UncertaintyMixingOneProbeOnly = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "IntervalTime");
                                        if (b != null) UncertaintyIntervalTime = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "TracerLoss");
                                        if (b != null) UncertaintyTracerLoss = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "FlowSteadiness");
                                        if (b != null) UncertaintyFlowSteadiness = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "ResidualErrors");
                                        if (b != null) UncertaintyResidualErrors = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "Temperature");
                                        if (b != null) UncertaintyTemperature = XmlHelper.XmlToFloat(b.Value);
                                    }

                                    dirx = XmlHelper.SelectXElement(dir, "Calibration");
                                    if (dirx != null)
                                    {
                                        // Calibration uncertainties come in Conductivity and
                                        // Fluorescence pairs for Flask, Pipette, Operator and
                                        // AdditionConcentration, and each pair is read
                                        // independently.
                                        b = XmlHelper.SelectXElement(dirx, "Flask");
                                        if (b != null)
                                        {
                                            var c = XmlHelper.SelectXElement(b, "Conductivity");
                                            if (c != null) UncertaintyConductivityToleranceFlask = XmlHelper.XmlToFloat(c.Value);

                                            c = XmlHelper.SelectXElement(b, "Fluorescence");
                                            if (c != null) UncertaintyFluorescenceToleranceFlask = XmlHelper.XmlToFloat(c.Value);
                                        }

                                        b = XmlHelper.SelectXElement(dirx, "Pipette");
                                        if (b != null)
                                        {
                                            var c = XmlHelper.SelectXElement(b, "Conductivity");
                                            if (c != null) UncertaintyConductivityTolerancePipette = XmlHelper.XmlToFloat(c.Value);

                                            c = XmlHelper.SelectXElement(b, "Fluorescence");
                                            if (c != null) UncertaintyFluorescenceTolerancePipette = XmlHelper.XmlToFloat(c.Value);
                                        }

                                        b = XmlHelper.SelectXElement(dirx, "Operator");
                                        if (b != null)
                                        {
                                            var c = XmlHelper.SelectXElement(b, "Conductivity");
                                            if (c != null) UncertaintyConductivityUncertaintyOperator = XmlHelper.XmlToFloat(c.Value);

                                            c = XmlHelper.SelectXElement(b, "Fluorescence");
                                            if (c != null) UncertaintyFluorescenceUncertaintyOperator = XmlHelper.XmlToFloat(c.Value);
                                        }

                                        b = XmlHelper.SelectXElement(dirx, "AdditionConcentration");
                                        if (b != null)
                                        {
                                            var c = XmlHelper.SelectXElement(b, "Conductivity");
                                            // The AdditionConcentration element feeds the
                                            // UncertaintyCalibrationSolution properties; the
                                            // element and property names differ.
                                            if (c != null) UncertaintyConductivityUncertaintyCalibrationSolution = XmlHelper.XmlToFloat(c.Value);

                                            c = XmlHelper.SelectXElement(b, "Fluorescence");
                                            if (c != null) UncertaintyFluorescenceUncertaintyCalibrationSolution = XmlHelper.XmlToFloat(c.Value);
                                        }
                                    }

                                    dirx = XmlHelper.SelectXElement(dir, "Assessment");
                                    if (dirx != null)
                                    {
                                        b = XmlHelper.SelectXElement(dirx, "Mode");
                                        // The assessment mode and the three custom limits are read
                                        // independently, so stored custom limits are loaded even
                                        // when the mode does not use them.
                                        if (b != null) UncertaintyAssessmentMode = XmlHelper.XmlToEnum<TQUncertaintyAssessmentModes>(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "LimitExcellent");
                                        if (b != null) UncertaintyAssessmentCustomLimitExcellent = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "LimitGood");
                                        if (b != null) UncertaintyAssessmentCustomLimitGood = XmlHelper.XmlToFloat(b.Value);

                                        b = XmlHelper.SelectXElement(dirx, "LimitFair");
                                        if (b != null) UncertaintyAssessmentCustomLimitFair = XmlHelper.XmlToFloat(b.Value);
                                    }
                                }
                            }

                            dir = XmlHelper.SelectXElement(r, "Plot");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "LineThickness");
                                // Plot settings: an integer line thickness and an area flag, with
                                // no range check here.
                                if (dirx != null) PlotLineThickness = XmlHelper.XmlToInt(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Area");
                                if (dirx != null) PlotArea = XmlHelper.XmlToBoolean(dirx.Value);
                            }

                            dir = XmlHelper.SelectXElement(r, "Report");
                            if (dir != null)
                            {
                                // These page toggles in the TQ Report element are separate from
                                // the root-level Report PageSize setting. The Uncertainty page
                                // flag is read even when ModuleUncertainty is off.
                                var dirx = XmlHelper.SelectXElement(dir, "Pictures");
                                if (dirx != null) ReportPicturesPage = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Calibration");
                                if (dirx != null) ReportCalibrationPage = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "ProminentPoints");
                                if (dirx != null) ReportProminentPointsPage = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Uncertainty");
                                if (dirx != null) ReportPageUncertainty = XmlHelper.XmlToBoolean(dirx.Value);
                            }

                            dir = XmlHelper.SelectXElement(r, "Fendeza");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "DeviceNumber");
                                // DeviceNumber is kept as text and the Active element sets
                                // FendezaAutomatic.
                                if (dirx != null) FendezaDeviceNumber = dirx.Value;

                                dirx = XmlHelper.SelectXElement(dir, "Active");
                                if (dirx != null) FendezaAutomatic = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Path");
                                // FendezaAutomaticPath is stored as raw text. It is not passed
                                // through GetDirectory or checked for existence, unlike the folder
                                // entries under Directories.
                                if (dirx != null) FendezaAutomaticPath = dirx.Value;
                            }

                            dir = XmlHelper.SelectXElement(r, "Csv");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "ColumnSeparator");
                                // CSV separators are stored as the raw element text, with no check
                                // that they are single characters or that they differ from each
                                // other.
                                if (dirx != null) CsvColumnSeparator = dirx.Value;

                                dirx = XmlHelper.SelectXElement(dir, "DecimalSeparator");
                                if (dirx != null) CsvDecimalSeparator = dirx.Value;
                            }

                            // The TQ Columns element groups column flags by table: Measurement,
                            // CalibrationSetup, SensorCalibration, Station, StationMeasurement and
                            // Sensor. Every flag is optional on its own.
                            dir = XmlHelper.SelectXElement(r, "Columns");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "Measurement");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "DateTime");
                                    if (b != null) TQMeasurementColumnDateTime = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Origin");
                                    if (b != null) TQMeasurementColumnOrigin = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Location");
                                    if (b != null) TQMeasurementColumnLocation = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Water");
                                    if (b != null) TQMeasurementColumnWater = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Site");
                                    if (b != null) TQMeasurementColumnSite = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Discharge");
                                    if (b != null) TQMeasurementColumnDischarge = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Mode");
                                    if (b != null) TQMeasurementColumnTQMeasurementMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "InjectionMode");
                                    if (b != null) TQMeasurementColumnInjectionMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "AmpType");
                                    // The AmpType element sets TQMeasurementColumnAmplifierType;
                                    // the same short element name is used in the Sensor group
                                    // below.
                                    if (b != null) TQMeasurementColumnAmplifierType = XmlHelper.XmlToBoolean(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "CalibrationSetup");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "DateTime");
                                    if (b != null) TQCalibrationSetupColumnDateTime = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Location");
                                    if (b != null) TQCalibrationSetupColumnLocation = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Water");
                                    if (b != null) TQCalibrationSetupColumnWater = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Site");
                                    if (b != null) TQCalibrationSetupColumnSite = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Mode");
                                    if (b != null) TQCalibrationSetupColumnTQMeasurementMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "InjectionMode");
                                    if (b != null) TQCalibrationSetupColumnInjectionMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Sensors");
                                    if (b != null) TQCalibrationSetupColumnSensors = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "BaseValue");
                                    if (b != null) TQCalibrationSetupColumnBaseValue = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Temperature");
                                    if (b != null) TQCalibrationSetupColumnTemperature = XmlHelper.XmlToBoolean(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "SensorCalibration");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "DateTime");
                                    if (b != null) TQSensorCalibrationColumnDateTime = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Location");
                                    if (b != null) TQSensorCalibrationColumnLocation = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Water");
                                    if (b != null) TQSensorCalibrationColumnWater = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Site");
                                    if (b != null) TQSensorCalibrationColumnSite = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Mode");
                                    if (b != null) TQSensorCalibrationColumnTQMeasurementMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "InjectionMode");
                                    if (b != null) TQSensorCalibrationColumnInjectionMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Sensor");
                                    if (b != null) TQSensorCalibrationColumnSensor = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Coefficient");
                                    if (b != null) TQSensorCalibrationColumnCoefficient = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "BaseValue");
                                    if (b != null) TQSensorCalibrationColumnBaseValue = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Temperature");
                                    if (b != null) TQSensorCalibrationColumnTemperature = XmlHelper.XmlToBoolean(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "Station");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Location");
                                    if (b != null) TQStationColumnLocation = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Water");
                                    if (b != null) TQStationColumnWater = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Site");
                                    if (b != null) TQStationColumnSite = XmlHelper.XmlToBoolean(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "StationMeasurement");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "DateTime");
                                    if (b != null) TQStationMeasurementColumnDateTime = XmlHelper.XmlToBoolean(b.Value);

                                    // As in the Profiler block, the StationMeasurement Active
                                    // column is only loaded when the rating-curve activation
                                    // module is enabled.
                                    if (ConfigSession.Instance.ModuleRatingCurveActivations)
                                    {
                                        b = XmlHelper.SelectXElement(dirx, "Active");
                                        if (b != null) TQStationMeasurementColumnActive = XmlHelper.XmlToBoolean(b.Value);
                                    }

                                    b = XmlHelper.SelectXElement(dirx, "Origin");
                                    if (b != null) TQStationMeasurementColumnOrigin = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "WaterLevel");
                                    if (b != null) TQStationMeasurementColumnWaterLevel = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Discharge");
                                    if (b != null) TQStationMeasurementColumnDischarge = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Mode");
                                    if (b != null) TQStationMeasurementColumnTQMeasurementMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "InjectionMode");
                                    if (b != null) TQStationMeasurementColumnInjectionMode = XmlHelper.XmlToBoolean(b.Value);
                                }

                                dirx = XmlHelper.SelectXElement(dir, "Sensor");
                                if (dirx != null)
                                {
                                    b = XmlHelper.SelectXElement(dirx, "Label");
                                    if (b != null) TQSensorColumnLabel = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Mode");
                                    if (b != null) TQSensorColumnTQMeasurementMode = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "AmpType");
                                    if (b != null) TQSensorColumnAmplifierType = XmlHelper.XmlToBoolean(b.Value);

                                    b = XmlHelper.SelectXElement(dirx, "Address");
                                    if (b != null) TQSensorColumnAddress = XmlHelper.XmlToBoolean(b.Value);
                                }
                            }

                            // The Communication element under TQ-Commander fills
                            // _bluetoothscantype_tq, separate from both the root and the RP scan
                            // types.
                            dir = XmlHelper.SelectXElement(r, "Communication");
                            if (dir != null)
                            {
                                var scantype = XmlHelper.SelectXElement(dir, "BluetoothScanType");
                                if (scantype != null) _bluetoothscantype_tq = XmlHelper.XmlToEnum<BluetoothScanTypes>(scantype.Value);
                            }

                            // This Program element is the TQ-Commander child, not the root Program
                            // section. Its Active and Import elements set PossibleImportTQDatabase
                            // and ShowImportTQDatabase.
                            dir = XmlHelper.SelectXElement(r, "Program");
                            if (dir != null)
                            {
                                var dirx = XmlHelper.SelectXElement(dir, "Active");
                                if (dirx != null) PossibleImportTQDatabase = XmlHelper.XmlToBoolean(dirx.Value);

                                dirx = XmlHelper.SelectXElement(dir, "Import");
                                if (dirx != null) ShowImportTQDatabase = XmlHelper.XmlToBoolean(dirx.Value);
                            }
                        }
                    }
                    break;
            }

            // The Web section is read last, for every platform and session.
            r = XmlHelper.SelectXElement(root, "Web");
            if (r != null)
            {
                dir = XmlHelper.SelectXElement(r, "ProxyType");
                if (dir != null)
                {
                    // A proxy type from the file is applied only while ProxyIsSet is false, so a
                    // proxy that has already been marked as set before this line is not
                    // overwritten by the file.
                    if (!ProxyIsSet) ProxyType = XmlHelper.XmlToEnum<ProxyTypes>(dir.Value);
                }
            }

            // Reached whenever the root check passed. True means the file was opened and had a
            // Commander root, not that any particular section or setting was found.
            return true;
        }
        #endregion
    }
    #endregion
}
