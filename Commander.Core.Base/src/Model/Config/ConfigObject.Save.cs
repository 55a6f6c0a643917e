/*
 * Writes the settings held by ConfigObject into an XML file named by the caller, reusing the
 * document already in that file when one can be opened. Save makes sure a Commander root exists
 * and then fills one section after another under it. The sections and elements it writes depend on
 * ProgramSession, ProgramPlatform and the feature flags on the ConfigSession singleton. An
 * IUIEnvironment resolved from the MvvmCross container supplies the default folder names. Most
 * values go through the XmlHelper converters, and a few entries are written only when they are
 * missing or differ from a default, so values already in the file can survive a save. The finished
 * document is written back to the same filename.
 */
namespace Commander.Core.Base.Model.Config
{
    #region Using

    using System;
    using MvvmCross;
    using MvvmCross.ViewModels;

    using Melvato.Core.Common.Helpers.Xml;
    using Melvato.Core.Common.Helpers.Program;

    using Commander.Core.Base.Helpers.ProgramMode;
    using Commander.Core.Base.Helpers.Unit;
    using Commander.Core.Base.Helpers.Database;

    using Commander.Core.Base.Services;

    using Commander.Core.Base.Helpers.Roughness;
    using Commander.Core.Base.Helpers.Spectrum.Constants;

    using Commander.Core.Base.Helpers.Profiler;
    using Commander.Core.Base.Helpers.TQ;

    using Melvato.Core.Connection.Helper.Bluetooth;
    using Melvato.Core.Common.Helpers.Unit.Constants;
    using Melvato.Core.Common.Helpers.Print.Constants;
    using Melvato.Core.Common.Helpers.Web.Constants;

    #endregion
    
    /// <summary>
    /// Config Object
    /// </summary>
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged
    {
        #region Functions (Public)

        /// <summary>
        /// Save
        /// </summary>
        public void Save(string filename)
        {
            // Get UI Environment
            var ui = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            // Cretae document
            var doc = XmlHelper.OpenXmlFile(filename);
            // When OpenXmlFile returns null, Save starts from an empty XDocument, so every later
            // step can rely on doc being set.
            if (doc == null)
                doc = new System.Xml.Linq.XDocument();

            // Select root
            var node = doc.Root;
            // An existing root is reused only when it is named Commander. Every section below is
            // attached to node, so a root with that name has to exist before any section is
            // written.
            if (node == null || node.Name != "Commander")
            {
                // Create
                node = new System.Xml.Linq.XElement("Commander");
                // In a freshly created empty document, adding this element makes it the document
                // root.
                doc.Add(node);
            }

            // Program
            var pn = XmlHelper.SelectAddXElement(node, "Program");
            // Language is written as a raw string. Numbers, enums, booleans and GUIDs go through
            // the matching XmlHelper converter, as in most entries that follow.
            XmlHelper.SelectAddXElement(pn, "Language", Language);
            // FontSize is an int and is stored through IntToXml.
            XmlHelper.SelectAddXElement(pn, "FontSize", XmlHelper.IntToXml(FontSize));

            // Admin or Overlay
            if (Admin || Overlay)
            {
                // When Admin or Overlay is set, the value stored under Authorization comes from
                // the _adminauthorizationtype field instead of the AuthorizationType property. The
                // element name stays the same in both branches.
                XmlHelper.SelectAddXElement(pn, "Authorization", XmlHelper.EnumToXml<AuthorizationType>(_adminauthorizationtype));
            }
            else
            {
                // In every other case the AuthorizationType property supplies the stored value.
                XmlHelper.SelectAddXElement(pn, "Authorization", XmlHelper.EnumToXml<AuthorizationType>(AuthorizationType));
            }

            // StartMode is read from the _startuptype backing field, not from a property, so any
            // logic a property might add is bypassed here.
            XmlHelper.SelectAddXElement(pn, "StartMode", XmlHelper.EnumToXml<StartUpTypes>(_startuptype));
            // UpdateInfo holds the UpdateInfoShow flag and Update holds IsUpdate. These are two
            // separate booleans stored side by side under Program.
            XmlHelper.SelectAddXElement(pn, "UpdateInfo", XmlHelper.BooleanToXml(UpdateInfoShow));
            XmlHelper.SelectAddXElement(pn, "Update", XmlHelper.BooleanToXml(IsUpdate));
            
            // The variable pn is reused for each section from here on. From this point it refers
            // to ProgramDirectories until it is reassigned.
            pn = XmlHelper.SelectAddXElement(node, "ProgramDirectories");

            // The folder entries use a select-then-add pattern. AddXElement runs only when
            // SelectXElement finds nothing, so a value already in the file is kept. For example,
            // if the file already has a Path element, the current _documentdirectory is not
            // written over it.
            var el = XmlHelper.SelectXElement(pn, "Path");
            if (el == null)
            {
                // On first save, Path is seeded from the _documentdirectory field.
                XmlHelper.AddXElement(pn, "Path", _documentdirectory);
            }

            el = XmlHelper.SelectXElement(pn, "FolderSchema");
            if (el == null)
            {
                // The default schema folder name comes from the resolved UI environment. Each of
                // the following folder entries is seeded the same way from its own IUIEnvironment
                // method.
                XmlHelper.AddXElement(pn, "FolderSchema", ui.SchemaFolderName());
            }

            el = XmlHelper.SelectXElement(pn, "FolderSetup");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "FolderSetup", ui.SetupFolderName());
            }

            el = XmlHelper.SelectXElement(pn, "FolderParameter");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "FolderParameter", ui.ParameterFolderName());
            }

            // FolderFirmware is added only when the session enables firmware management. With the
            // flag off, the code neither adds the element nor touches an existing one.
            if (ConfigSession.Instance.FirmwareManagement)
            {
                // Same check-then-add as the other folder entries, so an existing FolderFirmware
                // value stays as it is.
                el = XmlHelper.SelectXElement(pn, "FolderFirmware");
                if (el == null)
                {
                    XmlHelper.AddXElement(pn, "FolderFirmware", ui.FirmwareFolderName());
                }
            }

            el = XmlHelper.SelectXElement(pn, "FolderConnections");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "FolderConnections", ui.ConnectionsFolderName());
            }

            el = XmlHelper.SelectXElement(pn, "FolderStations");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "FolderStations", ui.StationsFolderName());
            }

            el = XmlHelper.SelectXElement(pn, "FolderData");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "FolderData", ui.DataFolderName());
            }

            // The two Subfolder entries use the same seed-only-when-absent rule as the Folder
            // entries.
            el = XmlHelper.SelectXElement(pn, "SubfolderDataSetup");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "SubfolderDataSetup", ui.DataSetupFolderName());
            }

            el = XmlHelper.SelectXElement(pn, "SubfolderDataImages");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "SubfolderDataImages", ui.DataImagesFolderName());
            }

            el = XmlHelper.SelectXElement(pn, "FolderSpectrum");
            if (el == null)
            {
                XmlHelper.AddXElement(pn, "FolderSpectrum", ui.SpectrumFolderName());
            }

            // FolderProfile is seeded only for the four sessions listed. The switch has no default
            // branch, so for any other session the element is neither added nor changed.
            switch (ProgramSession)
            {
                case ProgramSession.Commander:
                case ProgramSession.QCommander:
                case ProgramSession.RQCommanderOverlay:
                case ProgramSession.SQCommander:
                    el = XmlHelper.SelectXElement(pn, "FolderProfile");
                    if (el == null)
                    {
                        XmlHelper.AddXElement(pn, "FolderProfile", ui.ProfileFolderName());
                    }
                    // The shared break ends all four cases after the single FolderProfile check.
                    break; 
            }

            // The Android section holds only the external storage flag and the disconnect wait
            // time. It is written only when the platform is Android.
            if (ProgramPlatform == ProgramPlatform.Android)
            {
                // Android
                pn = XmlHelper.SelectAddXElement(node, "Android");
                // ExternalStorage is stored as a boolean and DisconnectWaitTime as an int.
                XmlHelper.SelectAddXElement(pn, "ExternalStorage", XmlHelper.BooleanToXml(ExternalStorage));
                XmlHelper.SelectAddXElement(pn, "DisconnectWaitTime", XmlHelper.IntToXml(DisconnectWaitTime));
            }

            // This condition is the exact opposite of the one above, so on each save exactly one
            // of Android and Directories is written. The MelvatoData section nested inside this
            // block is therefore skipped on Android.
            if (ProgramPlatform != ProgramPlatform.Android)
            {
                // Directories
                pn = XmlHelper.SelectAddXElement(node, "Directories");
                // Each directory value goes through SetDirectory before it is written. Parameter
                // is taken from the _parameterdirectory field, not from a property.
                XmlHelper.SelectAddXElement(pn, "Parameter", SetDirectory(_parameterdirectory));
                XmlHelper.SelectAddXElement(pn, "Spectrum", SetDirectory(SpectrumDirectory));
                XmlHelper.SelectAddXElement(pn, "SpectrumPdf", SetDirectory(SpectrumPdfDirectory));
                XmlHelper.SelectAddXElement(pn, "Profile", SetDirectory(ProfileDirectory));
                XmlHelper.SelectAddXElement(pn, "ProfilePdf", SetDirectory(ProfilePdfDirectory));
                // ProfileImport stores ProfileCSVImportDirectory. It is a different setting from
                // the RP-Commander ImportProfile entry further down.
                XmlHelper.SelectAddXElement(pn, "ProfileImport", SetDirectory(ProfileCSVImportDirectory));
                XmlHelper.SelectAddXElement(pn, "StationImport", SetDirectory(StationImportDirectory));

                // DataImportDirectory is stored as Import directly under Directories. It is
                // separate from the session-specific Import entries in the switch below.
                XmlHelper.SelectAddXElement(pn, "Import", SetDirectory(DataImportDirectory));

                XmlHelper.SelectAddXElement(pn, "QualityCheck", SetDirectory(QualityCheckDirectory));

                // Administrator is a nested element. Its Parameter child comes from
                // _parameterdirectoryadmin, so it is kept apart from the Parameter entry above,
                // which comes from _parameterdirectory.
                var ap = XmlHelper.SelectAddXElement(pn, "Administrator");
                XmlHelper.SelectAddXElement(ap, "Parameter", SetDirectory(_parameterdirectoryadmin));

                XmlHelper.SelectAddXElement(pn, "RadioSetup", SetDirectory(RadioSetupDirectory));

                // ImportDirectory, PicturesImportDirectory, ExportDirectory and
                // OutputReportDirectory are written under either TQ-Commander or RP-Commander,
                // depending on the running session. Only the running session's element is updated,
                // and the other keeps whatever the file held. Other sessions write neither.
                switch (ProgramSession)
                {
                    case ProgramSession.TQ:
                        ap = XmlHelper.SelectAddXElement(pn, "TQ-Commander");
                        XmlHelper.SelectAddXElement(ap, "Import", SetDirectory(ImportDirectory));
                        XmlHelper.SelectAddXElement(ap, "ImportPicture", SetDirectory(PicturesImportDirectory));

                        XmlHelper.SelectAddXElement(ap, "Export", SetDirectory(ExportDirectory));
                        // The TQ branch also stores three output folders, OutputFendeza, OutputCsv
                        // and OutputReport. Only OutputReport appears in the Profiler branch too.
                        XmlHelper.SelectAddXElement(ap, "OutputFendeza", SetDirectory(OutputFendezaDirectory));
                        XmlHelper.SelectAddXElement(ap, "OutputCsv", SetDirectory(OutputCsvDirectory));
                        XmlHelper.SelectAddXElement(ap, "OutputReport", SetDirectory(OutputReportDirectory));
                        break;
                    case ProgramSession.Profiler:
                        ap = XmlHelper.SelectAddXElement(pn, "RP-Commander");
                        XmlHelper.SelectAddXElement(ap, "Import", SetDirectory(ImportDirectory));
                        XmlHelper.SelectAddXElement(ap, "ImportPicture", SetDirectory(PicturesImportDirectory));
                        // ImportProfile stores ProfilerProfileCSVImportDirectory. This is a
                        // separate property from the ProfileCSVImportDirectory written as
                        // ProfileImport above.
                        XmlHelper.SelectAddXElement(ap, "ImportProfile", SetDirectory(ProfilerProfileCSVImportDirectory));

                        XmlHelper.SelectAddXElement(ap, "Export", SetDirectory(ExportDirectory));
                        XmlHelper.SelectAddXElement(ap, "OutputReport", SetDirectory(OutputReportDirectory));
                        // ProfileCommander exists only under RP-Commander and stores
                        // ProfileCommanderDirectory.
                        XmlHelper.SelectAddXElement(ap, "ProfileCommander", SetDirectory(ProfileCommanderDirectory));
                        break;
                }

                // MelvatoData
                if (ConfigSession.Instance.TQCommanderActive
                    || ConfigSession.Instance.RPCommanderActive
                    )
                {
                    // MelvatoData is written when either the TQ or the RP module is active,
                    // whatever the running ProgramSession is. The Infos switch below still depends
                    // on the session.
                    pn = XmlHelper.SelectAddXElement(node, "MelvatoData");
                    // The null check on pn guards the whole MelvatoData block. When it fails, none
                    // of Path, Folder, Default or Infos is written.
                    if (pn != null)
                    {
                        // Path and Folder are stored as raw strings from the _sommerdatapath and
                        // _sommerdatafolder fields, with no SetDirectory conversion, unlike the
                        // Directories entries.
                        XmlHelper.SelectAddXElement(pn, "Path", _sommerdatapath);
                        XmlHelper.SelectAddXElement(pn, "Folder", _sommerdatafolder);
                        // Default stores MelvatoDataDefault as a StationFolderDefault enum value.
                        XmlHelper.SelectAddXElement(pn, "Default", XmlHelper.EnumToXml<StationFolderDefault>(MelvatoDataDefault));

                        // For sessions other than TQ and Profiler, no Infos entry is written even
                        // though the MelvatoData section exists.
                        switch (ProgramSession)
                        {
                            case ProgramSession.TQ:
                                ap = XmlHelper.SelectAddXElement(pn, "Infos");
                                // One MelvatoDataInfos flag is stored under a session-specific
                                // name, so each module keeps its own value in the file.
                                XmlHelper.SelectAddXElement(ap, "TQ-Commander", XmlHelper.BooleanToXml(MelvatoDataInfos));
                                break;

                            case ProgramSession.Profiler:
                                ap = XmlHelper.SelectAddXElement(pn, "Infos");
                                // The Profiler branch mirrors the TQ branch above. The same
                                // MelvatoDataInfos value goes under an RP-Commander element
                                // instead.
                                XmlHelper.SelectAddXElement(ap, "RP-Commander", XmlHelper.BooleanToXml(MelvatoDataInfos));
                                break;
                        }
                    }
                }
            }

            // Communication
            pn = XmlHelper.SelectAddXElement(node, "Communication");

            // ProtocolMaxLength and ProtocolMaxCommands are stored as ints under the element names
            // MaxLength and MaxCommands.
            XmlHelper.SelectAddXElement(pn, "MaxLength", XmlHelper.IntToXml(ProtocolMaxLength));
            XmlHelper.SelectAddXElement(pn, "MaxCommands", XmlHelper.IntToXml(ProtocolMaxCommands));

            XmlHelper.SelectAddXElement(pn, "LoadSchemaFromWeb", XmlHelper.BooleanToXml(LoadSchemaFromWeb));
            // DataPollingInterval is stored as an int. Its unit is not given in this method.
            XmlHelper.SelectAddXElement(pn, "DataPollingInterval", XmlHelper.IntToXml(DataPollingInterval));

            // The root-level BluetoothScanType comes from the _bluetoothscantype field. The
            // TQ-Commander section later stores its own value from _bluetoothscantype_tq under the
            // same element name.
            XmlHelper.SelectAddXElement(pn, "BluetoothScanType", XmlHelper.EnumToXml<BluetoothScanTypes>(_bluetoothscantype));

            // IPCallTimeOut stores the IPCallConnectTimeOut property, so the element name and the
            // property name differ.
            XmlHelper.SelectAddXElement(pn, "IPCallTimeOut", XmlHelper.IntToXml(IPCallConnectTimeOut));

            // Views
            pn = XmlHelper.SelectAddXElement(node, "Views");

            // Commander and Q-Commander
            switch (ProgramSession)
            {
                // TQ and Profiler each write only their own Views child, built from the _tq or _rp
                // suffixed fields.
                case ProgramSession.TQ:
                    el = XmlHelper.SelectAddXElement(pn, "TQ-Commander");

                    XmlHelper.SelectAddXElement(el, "Schema", XmlHelper.BooleanToXml(_showschema_tq));
                    XmlHelper.SelectAddXElement(el, "Station", XmlHelper.BooleanToXml(_showstation_tq));
                    XmlHelper.SelectAddXElement(el, "Connection", XmlHelper.BooleanToXml(_showconnection_tq));
                    break;

                // For the Profiler session only RP-Commander is written, with Schema, Station and
                // Connection flags from the _rp fields.
                case ProgramSession.Profiler:
                    el = XmlHelper.SelectAddXElement(pn, "RP-Commander");

                    XmlHelper.SelectAddXElement(el, "Schema", XmlHelper.BooleanToXml(_showschema_rp));
                    XmlHelper.SelectAddXElement(el, "Station", XmlHelper.BooleanToXml(_showstation_rp));
                    XmlHelper.SelectAddXElement(el, "Connection", XmlHelper.BooleanToXml(_showconnection_rp));
                    break;

                // The default branch covers every session other than TQ and Profiler. It writes
                // both a Commander and a Q-Commander child, so one save refreshes both sets of
                // view flags.
                default:
                    el = XmlHelper.SelectAddXElement(pn, "Commander");

                    XmlHelper.SelectAddXElement(el, "Data", XmlHelper.BooleanToXml(_showdata));
                    XmlHelper.SelectAddXElement(el, "Station", XmlHelper.BooleanToXml(_showstation));
                    XmlHelper.SelectAddXElement(el, "Connection", XmlHelper.BooleanToXml(_showconnection));
                    // Terminal is written only for the Commander child. Q-Commander gets Data,
                    // Station and Connection only.
                    XmlHelper.SelectAddXElement(el, "Terminal", XmlHelper.BooleanToXml(_showterminal));

                    el = XmlHelper.SelectAddXElement(pn, "Q-Commander");

                    XmlHelper.SelectAddXElement(el, "Data", XmlHelper.BooleanToXml(_showdata_rq));
                    XmlHelper.SelectAddXElement(el, "Station", XmlHelper.BooleanToXml(_showstation_rq));
                    XmlHelper.SelectAddXElement(el, "Connection", XmlHelper.BooleanToXml(_showconnection_rq));

                    // Spectrum is added to pn, which is the Views element itself, not the
                    // Q-Commander child held in el.
                    XmlHelper.SelectAddXElement(pn, "Spectrum", XmlHelper.BooleanToXml(_showradarspectrum));
                    break;
            }

            // Connection
            pn = XmlHelper.SelectAddXElement(node, "Connection");

            // The default connection id is stored through GuidToXml from the _defaultconnectionid
            // field.
            XmlHelper.SelectAddXElement(pn, "Default", XmlHelper.GuidToXml(_defaultconnectionid));
            // RadarGunAddress is stored as a raw string with no conversion.
            XmlHelper.SelectAddXElement(pn, "RadarGunAddress", RadarGunAddress);

            // The RP-Commander default connection is gated only on RPCommanderActive, not on
            // ProgramSession. For example, a TQ session with the RP module active still writes it.
            if (ConfigSession.Instance.RPCommanderActive)
            {
                el = XmlHelper.SelectAddXElement(pn, "RP-Commander");
                XmlHelper.SelectAddXElement(el, "Default", XmlHelper.GuidToXml(_defaultconnectionid_rp));
            }

            // Station
            pn = XmlHelper.SelectAddXElement(node, "Station");

            // The station default mirrors the connection default. It is a GUID from
            // _defaultstationid, with an RP-Commander child gated the same way below.
            XmlHelper.SelectAddXElement(pn, "Default", XmlHelper.GuidToXml(_defaultstationid));

            if (ConfigSession.Instance.RPCommanderActive)
            {
                el = XmlHelper.SelectAddXElement(pn, "RP-Commander");
                XmlHelper.SelectAddXElement(el, "Default", XmlHelper.GuidToXml(_defaultstationid_rp));
            }

            // SortType is stored through ByteToXml, so StationSortType is handled as a byte here.
            XmlHelper.SelectAddXElement(pn, "SortType", XmlHelper.ByteToXml(StationSortType));

            // Graph
            pn = XmlHelper.SelectAddXElement(node, "Graph");
            // The Graph section holds a single flag, GraphInvalidValues, under InvalidValues.
            XmlHelper.SelectAddXElement(pn, "InvalidValues", XmlHelper.BooleanToXml(GraphInvalidValues));

            // Logging
            pn = XmlHelper.SelectAddXElement(node, "Logging");

            // The logging path goes through SetDirectory like the other directory values.
            XmlHelper.SelectAddXElement(pn, "Path", SetDirectory(LoggingPath));
            // File is written only when _loggingfilename has text. With a null or empty name, an
            // existing File element is left as it was and no empty one is created.
            if (!string.IsNullOrEmpty(_loggingfilename))
            {
                XmlHelper.SelectAddXElement(pn, "File", _loggingfilename);
            }
            // LoggingOutgoing is stored as a boolean under the element name Out.
            XmlHelper.SelectAddXElement(pn, "Out", XmlHelper.BooleanToXml(LoggingOutgoing));

            // Units
            pn = XmlHelper.SelectAddXElement(node, "Units");

            // Each unit setting is stored as the numeric factor that its list singleton returns
            // for the selected unit type, not as the unit type enum. A change to a factor in a
            // unit list therefore changes what is saved.
            XmlHelper.SelectAddXElement(pn, "Distance", XmlHelper.FloatToXml(UnitDistanceList.Instance.FactorOfType(UnitTypeDistance)));
            XmlHelper.SelectAddXElement(pn, "Velocity", XmlHelper.FloatToXml(UnitVelocityList.Instance.FactorOfType(UnitTypeVelocity)));
            XmlHelper.SelectAddXElement(pn, "Discharge", XmlHelper.FloatToXml(UnitDischargeList.Instance.FactorOfType(UnitTypeDischarge)));
            XmlHelper.SelectAddXElement(pn, "Area", XmlHelper.FloatToXml(UnitAreaList.Instance.FactorOfType(UnitTypeArea)));

            // Report
            pn = XmlHelper.SelectAddXElement(node, "Report");
            // ReportPageSize is stored as a PrintPageSizes enum value.
            XmlHelper.SelectAddXElement(pn, "PageSize", XmlHelper.EnumToXml<PrintPageSizes>(ReportPageSize));

            // Profile
            pn = XmlHelper.SelectAddXElement(node, "Profile");
            // Profile holds the distortion flag, the roughness enum, the maximum line spacing as a
            // float and the DeviceUnit flag taken from DeviceUnitActive.
            XmlHelper.SelectAddXElement(pn, "Distortion", XmlHelper.BooleanToXml(ProfileDistortion));
            XmlHelper.SelectAddXElement(pn, "Roughness", XmlHelper.EnumToXml<RoughnessTypes>(ProfileRoughnessType));
            XmlHelper.SelectAddXElement(pn, "LineSpacingMaximum", XmlHelper.FloatToXml(ProfileLineSpacingMaximum));
            XmlHelper.SelectAddXElement(pn, "DeviceUnit", XmlHelper.BooleanToXml(DeviceUnitActive));

            // Spectrum
            pn = XmlHelper.SelectAddXElement(node, "Spectrum");
            // UshXAxis stores SpectrumUSHXAxisType as a SpectrumXAxisType enum value.
            XmlHelper.SelectAddXElement(pn, "UshXAxis", XmlHelper.EnumToXml<SpectrumXAxisType>(SpectrumUSHXAxisType));

            // Radio
            if (ConfigSession.Instance.RadioActive)
            {
                // Radio is written only when the session enables radio. Otherwise an existing
                // Radio section is left as it was.
                pn = XmlHelper.SelectAddXElement(node, "Radio");

                // Port and Region are stored as bytes, and BaudRate and ConfigAccess as ints.
                XmlHelper.SelectAddXElement(pn, "Port", XmlHelper.ByteToXml(RadioPort));
                XmlHelper.SelectAddXElement(pn, "BaudRate", XmlHelper.IntToXml(RadioBaudRate));
                XmlHelper.SelectAddXElement(pn, "ConfigAccess", XmlHelper.IntToXml(RadioConfigAccessType));
                XmlHelper.SelectAddXElement(pn, "Region", XmlHelper.ByteToXml(RadioRegion));
            }

            // Tools
            pn = XmlHelper.SelectAddXElement(node, "Tools");
           // JavaPath is stored as a raw string without SetDirectory, unlike the entries in the
           // Directories section.
           XmlHelper.SelectAddXElement(pn, "JavaPath", JavaPath);

            // Module-depending Sections
            switch (ProgramSession)
            {
                // Module sections need both conditions, the running session and the module's
                // active flag. The switch has no default branch, so any other session writes no
                // module section at all.
                case ProgramSession.Profiler:
                    // RP-Commander
                    if (ConfigSession.Instance.RPCommanderActive)
                    {
                        // A Database element is selected or added under the root. pn is reassigned
                        // on the next line, so nothing is written into Database in this method.
                        pn = XmlHelper.SelectAddXElement(node, "Database");
                        // This RP-Commander element hangs directly under the root. It is a
                        // different element from the RP-Commander children under Directories,
                        // Views, Connection and Station.
                        pn = XmlHelper.SelectAddXElement(node, "RP-Commander");

                        // CalculationType and PlotType are stored as enum values,
                        // CalculationPercent as a float, and VelocityCount as an int.
                        XmlHelper.SelectAddXElement(pn, "CalculationType", XmlHelper.EnumToXml<ProfilerCalculationTypes>(ProfilerCalculationType));
                        XmlHelper.SelectAddXElement(pn, "CalculationPercent", XmlHelper.FloatToXml(ProfilerCalculationPercent));
                        XmlHelper.SelectAddXElement(pn, "PlotType", XmlHelper.EnumToXml<ProfilerPlotTypes>(ProfilerPlotType));
                        XmlHelper.SelectAddXElement(pn, "VelocityCount", XmlHelper.IntToXml(ProfilerVelocityCount));
                        XmlHelper.SelectAddXElement(pn, "VelocityMeasureAll", XmlHelper.BooleanToXml(ProfilerVelocityMeasureAll));
                        XmlHelper.SelectAddXElement(pn, "WaterLevelType", XmlHelper.EnumToXml<ProfilerWaterLevelTypes>(ProfilerWaterLevelType));

                        // Columns holds one child per list, Measurement, Profile, Station,
                        // StationMeasurement, Transect and Section, and each child stores one
                        // boolean per column.
                        var coln = XmlHelper.SelectAddXElement(pn, "Columns");

                        // Measurement has five column flags, from DateTime through Discharge.
                        var cn = XmlHelper.SelectAddXElement(coln, "Measurement");
                        XmlHelper.SelectAddXElement(cn, "DateTime", XmlHelper.BooleanToXml(ProfilerMeasurementColumnDateTime));
                        XmlHelper.SelectAddXElement(cn, "Location", XmlHelper.BooleanToXml(ProfilerMeasurementColumnLocation));
                        XmlHelper.SelectAddXElement(cn, "Water", XmlHelper.BooleanToXml(ProfilerMeasurementColumnWater));
                        XmlHelper.SelectAddXElement(cn, "Site", XmlHelper.BooleanToXml(ProfilerMeasurementColumnSite));
                        XmlHelper.SelectAddXElement(cn, "Discharge", XmlHelper.BooleanToXml(ProfilerMeasurementColumnDischarge));

                        cn = XmlHelper.SelectAddXElement(coln, "Profile");
                        XmlHelper.SelectAddXElement(cn, "DateTime", XmlHelper.BooleanToXml(ProfilerProfileColumnDateTime));
                        XmlHelper.SelectAddXElement(cn, "Location", XmlHelper.BooleanToXml(ProfilerProfileColumnLocation));
                        XmlHelper.SelectAddXElement(cn, "Water", XmlHelper.BooleanToXml(ProfilerProfileColumnWater));
                        XmlHelper.SelectAddXElement(cn, "Site", XmlHelper.BooleanToXml(ProfilerProfileColumnSite));

                        // The Station list has no DateTime flag. It stores only Location, Water
                        // and Site.
                        cn = XmlHelper.SelectAddXElement(coln, "Station");
                        XmlHelper.SelectAddXElement(cn, "Location", XmlHelper.BooleanToXml(ProfilerStationColumnLocation));
                        XmlHelper.SelectAddXElement(cn, "Water", XmlHelper.BooleanToXml(ProfilerStationColumnWater));
                        XmlHelper.SelectAddXElement(cn, "Site", XmlHelper.BooleanToXml(ProfilerStationColumnSite));

                        cn = XmlHelper.SelectAddXElement(coln, "StationMeasurement");

                        // The StationMeasurement Active flag is written only with the rating curve
                        // module. It is read from the _profilerstationmeasurementcolumnactive
                        // field, not from a property.
                        if (ConfigSession.Instance.ModuleRatingCurveActivations)
                            XmlHelper.SelectAddXElement(cn, "Active", XmlHelper.BooleanToXml(_profilerstationmeasurementcolumnactive));

                        XmlHelper.SelectAddXElement(cn, "DateTime", XmlHelper.BooleanToXml(ProfilerStationMeasurementColumnDateTime));
                        XmlHelper.SelectAddXElement(cn, "WaterLevel", XmlHelper.BooleanToXml(ProfilerStationMeasurementColumnWaterLevel));
                        XmlHelper.SelectAddXElement(cn, "Discharge", XmlHelper.BooleanToXml(ProfilerStationMeasurementColumnDischarge));

                        // Transect stores six column flags, from Active through LevelStart.
                        cn = XmlHelper.SelectAddXElement(coln, "Transect");
                        XmlHelper.SelectAddXElement(cn, "Active", XmlHelper.BooleanToXml(ProfilerTransectColumnActive));
                        XmlHelper.SelectAddXElement(cn, "Direction", XmlHelper.BooleanToXml(ProfilerTransectColumnDirection));
                        XmlHelper.SelectAddXElement(cn, "Discharge", XmlHelper.BooleanToXml(ProfilerTransectColumnDischarge));
                        XmlHelper.SelectAddXElement(cn, "Area", XmlHelper.BooleanToXml(ProfilerTransectColumnArea));
                        XmlHelper.SelectAddXElement(cn, "TimeStart", XmlHelper.BooleanToXml(ProfilerTransectColumnTimeStart));
                        XmlHelper.SelectAddXElement(cn, "LevelStart", XmlHelper.BooleanToXml(ProfilerTransectColumnLevelStart));

                        // Section has the longest flag list, twelve entries from Active through
                        // Time.
                        cn = XmlHelper.SelectAddXElement(coln, "Section");
                        XmlHelper.SelectAddXElement(cn, "Active", XmlHelper.BooleanToXml(ProfilerSectionColumnActive));
                        XmlHelper.SelectAddXElement(cn, "Position", XmlHelper.BooleanToXml(ProfilerSectionColumnPosition));
                        XmlHelper.SelectAddXElement(cn, "MultiVelocity", XmlHelper.BooleanToXml(ProfilerSectionColumnMultiVelocity));
                        XmlHelper.SelectAddXElement(cn, "Level", XmlHelper.BooleanToXml(ProfilerSectionColumnLevel));
                        XmlHelper.SelectAddXElement(cn, "Depth", XmlHelper.BooleanToXml(ProfilerSectionColumnDepth));
                        XmlHelper.SelectAddXElement(cn, "Width", XmlHelper.BooleanToXml(ProfilerSectionColumnWidth));
                        XmlHelper.SelectAddXElement(cn, "Area", XmlHelper.BooleanToXml(ProfilerSectionColumnArea));
                        XmlHelper.SelectAddXElement(cn, "KFactor", XmlHelper.BooleanToXml(ProfilerSectionColumnKFactor));
                        XmlHelper.SelectAddXElement(cn, "Discharge", XmlHelper.BooleanToXml(ProfilerSectionColumnDischarge));
                        XmlHelper.SelectAddXElement(cn, "Quality", XmlHelper.BooleanToXml(ProfilerSectionColumnQuality));
                        XmlHelper.SelectAddXElement(cn, "OppositeDirection", XmlHelper.BooleanToXml(ProfilerSectionColumnOppositeDirection));
                        XmlHelper.SelectAddXElement(cn, "Time", XmlHelper.BooleanToXml(ProfilerSectionColumnTime));
                    }
                    // This break is reached whether or not RPCommanderActive was set. Without the
                    // flag, the Profiler session writes no RP-Commander module section.
                    break;

                // The TQ case follows the same session-and-flag rule as Profiler. It builds a
                // large TQ-Commander tree directly under the root.
                case ProgramSession.TQ:
                    // TQ-Commander
                    if (ConfigSession.Instance.TQCommanderActive)
                    {
                        // As in the Profiler case, Database is ensured under the root and pn then
                        // moves on to TQ-Commander at once.
                        pn = XmlHelper.SelectAddXElement(node, "Database");
                        pn = XmlHelper.SelectAddXElement(node, "TQ-Commander");

                        // Connections
                        var en = XmlHelper.SelectAddXElement(pn, "Connection");

                        // StartupScanTime and IntervalTime are stored as ints. IntervalTime holds
                        // the ValueRequestInterval property.
                        XmlHelper.SelectAddXElement(en, "AutoConnect", XmlHelper.BooleanToXml(AutoConnect));
                        XmlHelper.SelectAddXElement(en, "StartupScanTime", XmlHelper.IntToXml(StartupScanTime));
                        XmlHelper.SelectAddXElement(en, "IntervalTime", XmlHelper.IntToXml(ValueRequestInterval));
                        // The Bluetooth PIN is stored as a raw string.
                        XmlHelper.SelectAddXElement(en, "Pin", BluetoothPin);

                        // Units
                        en = XmlHelper.SelectAddXElement(pn, "Units");

                        // Every float in the TQ Units subtree is passed with an extra "."
                        // argument, unlike the root Units section. New siblings added here should
                        // pass the same argument. Level and Dissolution store the list's own
                        // Factor and take no unit type argument.
                        XmlHelper.SelectAddXElement(en, "Level", XmlHelper.FloatToXml(UnitTQDistanceLevelList.Instance.Factor, "."));
                        XmlHelper.SelectAddXElement(en, "Dissolution", XmlHelper.FloatToXml(UnitTQDistanceDissolutionList.Instance.Factor, "."));
                        // Discharge, Volume, Conductivity and Voltage store FactorOfType for the
                        // TQ-specific unit type properties.
                        XmlHelper.SelectAddXElement(en, "Discharge", XmlHelper.FloatToXml(UnitDischargeList.Instance.FactorOfType(UnitTypeTQDischarge), "."));
                        XmlHelper.SelectAddXElement(en, "Volume", XmlHelper.FloatToXml(UnitVolumeList.Instance.FactorOfType(UnitTypeTQVolume), "."));
                        XmlHelper.SelectAddXElement(en, "Conductivity", XmlHelper.FloatToXml(UnitConductivityList.Instance.FactorOfType(UnitTypeTQConductivity), "."));
                        XmlHelper.SelectAddXElement(en, "Voltage", XmlHelper.FloatToXml(UnitVoltageList.Instance.FactorOfType(UnitTypeTQVoltage), "."));
                        // Temperature stores OffsetOfType instead of a factor, so this one entry
                        // holds an offset value.
                        XmlHelper.SelectAddXElement(en, "Temperature", XmlHelper.FloatToXml(UnitTemperatureList.Instance.OffsetOfType(UnitTypeTQTemperature), "."));

                        // Mass, Concentration and Addition each hold a Conductivity and a
                        // Fluorescence factor, each from its own list singleton.
                        var con = XmlHelper.SelectAddXElement(en, "Mass");

                        XmlHelper.SelectAddXElement(con, "Conductivity", XmlHelper.FloatToXml(UnitTQMassConductivityList.Instance.Factor, "."));
                        XmlHelper.SelectAddXElement(con, "Fluorescence", XmlHelper.FloatToXml(UnitTQMassFluorescenceList.Instance.Factor, "."));

                        con = XmlHelper.SelectAddXElement(en, "Concentration");

                        XmlHelper.SelectAddXElement(con, "Conductivity", XmlHelper.FloatToXml(UnitTQConcentrationConductivityList.Instance.Factor, "."));
                        XmlHelper.SelectAddXElement(con, "Fluorescence", XmlHelper.FloatToXml(UnitTQConcentrationFluorescenceList.Instance.Factor, "."));

                        con = XmlHelper.SelectAddXElement(en, "Addition");

                        XmlHelper.SelectAddXElement(con, "Conductivity", XmlHelper.FloatToXml(UnitTQConcentrationAdditionConductivityList.Instance.Factor, "."));
                        XmlHelper.SelectAddXElement(con, "Fluorescence", XmlHelper.FloatToXml(UnitTQConcentrationAdditionFluorescenceList.Instance.Factor, "."));

                        // The InjectionRate unit factor is written only when the constant-rate
                        // tracer module is on. The InjectionMode and InjectionRate entries under
                        // Measurement below are gated by the same flag.
                        if (ConfigSession.Instance.ModuleTracerConstantRate)
                            XmlHelper.SelectAddXElement(en, "InjectionRate", XmlHelper.FloatToXml(UnitTQInjectionRateList.Instance.FactorOfType(UnitTypeTQInjectionRate), "."));

                        // Measurement
                        en = XmlHelper.SelectAddXElement(pn, "Measurement");

                        if (ConfigSession.Instance.ModuleTracerConstantRate)
                            XmlHelper.SelectAddXElement(en, "InjectionMode", XmlHelper.EnumToXml<TQInjectionModes>(MeasurementInjectionMode));

                        // InputAmount holds the tracer amounts for conductivity and fluorescence.
                        con = XmlHelper.SelectAddXElement(en, "InputAmount");

                        // Each amount is converted with ValueFromBaseAsFloat to a fixed target
                        // unit, UnitTypes.Mass_g or UnitTypeTQMassFluorescence_g, rather than to
                        // the unit currently selected.
                        XmlHelper.SelectAddXElement(con, "Conductivity", XmlHelper.FloatToXml(UnitTQMassConductivityList.Instance.ValueFromBaseAsFloat(MeasurementConductivityTracerAmount, UnitTypes.Mass_g), "."));
                        XmlHelper.SelectAddXElement(con, "Fluorescence", XmlHelper.FloatToXml(UnitTQMassFluorescenceList.Instance.ValueFromBaseAsFloat(MeasurementFluorescenceTracerAmount, UnitTypes.UnitTypeTQMassFluorescence_g), "."));

                        if (ConfigSession.Instance.ModuleTracerConstantRate)
                        {
                            con = XmlHelper.SelectAddXElement(en, "InjectionRate");

                            // Both injection rates are converted to the fixed unit
                            // UnitTypes.MilliliterPerSecond through the same injection rate list.
                            XmlHelper.SelectAddXElement(con, "Conductivity", XmlHelper.FloatToXml(UnitTQInjectionRateList.Instance.ValueFromBaseAsFloat(MeasurementConductivityInjectionRate, UnitTypes.MilliliterPerSecond), "."));
                            XmlHelper.SelectAddXElement(con, "Fluorescence", XmlHelper.FloatToXml(UnitTQInjectionRateList.Instance.ValueFromBaseAsFloat(MeasurementFluorescenceInjectionRate, UnitTypes.MilliliterPerSecond), "."));
                        }

                        // MeasurementOperator is stored as a raw string.
                        XmlHelper.SelectAddXElement(en, "Operator", MeasurementOperator);

                        // TimeRangeFixed is written only if it is already in the file or its value
                        // differs from CONFIG_DEF_MEASUREMENT_PLOT_TIMERANGE_FIXED. For example, a
                        // file without the element that saves the default value stays without it.
                        // Once a non-default value has been saved, the element exists, so a later
                        // return to the default is written too.
                        var ne = XmlHelper.SelectXElement(en, "TimeRangeFixed");

                        if (ne != null || MeasurementPlotTimeRangeFixed != ConfigConstants.CONFIG_DEF_MEASUREMENT_PLOT_TIMERANGE_FIXED)
                        {
                            XmlHelper.SelectAddXElement(en, "TimeRangeFixed", XmlHelper.BooleanToXml(MeasurementPlotTimeRangeFixed));
                        }

                        // TimeRange is an int. Range stores the MeasurementCalibrationRange flag
                        // and Infos stores MeasurementShowInformation.
                        XmlHelper.SelectAddXElement(en, "TimeRange", XmlHelper.IntToXml(MeasurementPlotTimeRange));
                        XmlHelper.SelectAddXElement(en, "Range", XmlHelper.BooleanToXml(MeasurementCalibrationRange));
                        XmlHelper.SelectAddXElement(en, "Infos", XmlHelper.BooleanToXml(MeasurementShowInformation));

                        con = XmlHelper.SelectAddXElement(en, "Gaps");

                        // Gaps pairs the gap mode enum with an int limit.
                        XmlHelper.SelectAddXElement(con, "Mode", XmlHelper.EnumToXml<TQMeasurementGapModes>(MeasurementGapMode));
                        XmlHelper.SelectAddXElement(con, "Limit", XmlHelper.IntToXml(MeasurementGapLimit));

                        // Corrections
                        con = XmlHelper.SelectAddXElement(en, "Correction");
                        // The nested calls build Correction, then Temperature, then Fluorescence
                        // in one expression, and store the fluorescence temperature correction
                        // flag at the innermost level.
                        XmlHelper.SelectAddXElement(XmlHelper.SelectAddXElement(con, "Temperature"), "Fluorescence", XmlHelper.BooleanToXml(MeasurementFluorescenceTemperatureCorrection));

                        // Calibration
                        en = XmlHelper.SelectAddXElement(pn, "Calibration");

                        // The minimum addition count and the two assistant durations are stored as
                        // ints.
                        XmlHelper.SelectAddXElement(en, "MinimumAdditionsNumber", XmlHelper.IntToXml(CalibrationMinimumAdditionsNumber));
                        XmlHelper.SelectAddXElement(en, "AssistantWaitingDuration", XmlHelper.IntToXml(CalibrationAssistantWaitingDuration));
                        XmlHelper.SelectAddXElement(en, "AssistantMixingDuration", XmlHelper.IntToXml(CalibrationAssistantMixingDuration));

                        // CalculationType is stored as a TQCalibrationCalculationTypes enum value.
                        // The booleans that follow are calibration display and calculation flags.
                        XmlHelper.SelectAddXElement(en, "CalculationType", XmlHelper.EnumToXml<TQCalibrationCalculationTypes>(CalibrationCalculationType));
                        XmlHelper.SelectAddXElement(en, "CalculationUsedPoints", XmlHelper.BooleanToXml(CalibrationCalculationUsedPoints));
                        XmlHelper.SelectAddXElement(en, "Regression", XmlHelper.BooleanToXml(CalibrationLinesRegression));
                        XmlHelper.SelectAddXElement(en, "Range", XmlHelper.BooleanToXml(CalibrationMeasurementRange));
                        XmlHelper.SelectAddXElement(en, "Addition", XmlHelper.BooleanToXml(CalibrationColumnsAddition));
                        XmlHelper.SelectAddXElement(en, "Volume", XmlHelper.BooleanToXml(CalibrationColumnsVolume));
                        XmlHelper.SelectAddXElement(en, "Concentration", XmlHelper.BooleanToXml(CalibrationColumnsConcentration));
                        // Active is read from the _calibrationcolumnsactivity field, not from a
                        // property like its neighbours.
                        XmlHelper.SelectAddXElement(en, "Active", XmlHelper.BooleanToXml(_calibrationcolumnsactivity));
                        XmlHelper.SelectAddXElement(en, "Delta", XmlHelper.BooleanToXml(CalibrationColumnsDelta));
                        XmlHelper.SelectAddXElement(en, "Deviation", XmlHelper.BooleanToXml(CalibrationColumnsDeviation));
                        XmlHelper.SelectAddXElement(en, "Coefficient", XmlHelper.BooleanToXml(CalibrationColumnsCoefficient));
                        XmlHelper.SelectAddXElement(en, "Correlation", XmlHelper.BooleanToXml(CalibrationColumnsCorrelation));
                        XmlHelper.SelectAddXElement(en, "Temperature", XmlHelper.BooleanToXml(CalibrationColumnsTemperature));

                        // The InitialVolume, AdditionVolume and secondary solution volumes are all
                        // converted through UnitVolumeList to the fixed UnitTypes.VolumeML unit.
                        var net = XmlHelper.SelectAddXElement(en, "InitialVolume");

                        XmlHelper.SelectAddXElement(net, "Conductivity", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationConductivityInitialVolume, UnitTypes.VolumeML), "."));
                        XmlHelper.SelectAddXElement(net, "Fluorescence", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationFluorescenceInitialVolume, UnitTypes.VolumeML), "."));

                        net = XmlHelper.SelectAddXElement(en, "AdditionVolume");

                        XmlHelper.SelectAddXElement(net, "Conductivity", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationConductivityAdditionVolume, UnitTypes.VolumeML), "."));
                        XmlHelper.SelectAddXElement(net, "Fluorescence", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationFluorescenceAdditionVolume, UnitTypes.VolumeML), "."));

                        net = XmlHelper.SelectAddXElement(en, "AdditionConcentration");

                        // Addition concentrations are converted through their own lists to
                        // UnitTypes.TQConcentrationGrammPerLiter.
                        XmlHelper.SelectAddXElement(net, "Conductivity", XmlHelper.FloatToXml(UnitTQConcentrationAdditionConductivityList.Instance.ValueFromBaseAsFloat(CalibrationConductivityAdditionConcentration, UnitTypes.TQConcentrationGrammPerLiter), "."));
                        XmlHelper.SelectAddXElement(net, "Fluorescence", XmlHelper.FloatToXml(UnitTQConcentrationAdditionFluorescenceList.Instance.ValueFromBaseAsFloat(CalibrationFluorescenceAdditionConcentration, UnitTypes.TQConcentrationGrammPerLiter), "."));

                        // The two SecondarySolution groups exist only when the constant-rate
                        // tracer module is on.
                        if (ConfigSession.Instance.ModuleTracerConstantRate)
                        {
                            net = XmlHelper.SelectAddXElement(en, "SecondarySolutionInitialVolume");

                            XmlHelper.SelectAddXElement(net, "Conductivity", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationConductivitySecondaryInitialVolume, UnitTypes.VolumeML), "."));
                            XmlHelper.SelectAddXElement(net, "Fluorescence", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationFluorescenceSecondaryInitialVolume, UnitTypes.VolumeML), "."));

                            net = XmlHelper.SelectAddXElement(en, "SecondarySolutionInjectionSolutionVolume");

                            XmlHelper.SelectAddXElement(net, "Conductivity", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationConductivityInjectionSolutionVolume, UnitTypes.VolumeML), "."));
                            XmlHelper.SelectAddXElement(net, "Fluorescence", XmlHelper.FloatToXml(UnitVolumeList.Instance.ValueFromBaseAsFloat(CalibrationFluorescenceInjectionSolutionVolume, UnitTypes.VolumeML), "."));
                        }

                        net = XmlHelper.SelectAddXElement(en, "MinimumIncrease");

                        // MinimumIncrease converts the conductivity value to
                        // UnitTypes.CONDUCTIVITY_US_PER_CM through the conductivity list, and the
                        // fluorescence value to UnitTypes.UnitTypeVoltage_mV through the voltage
                        // list.
                        XmlHelper.SelectAddXElement(net, "Conductivity", XmlHelper.FloatToXml(UnitConductivityList.Instance.ValueFromBaseAsFloat(CalibrationConductivityMinimumIncrease, UnitTypes.CONDUCTIVITY_US_PER_CM), "."));
                        XmlHelper.SelectAddXElement(net, "Fluorescence", XmlHelper.FloatToXml(UnitVoltageList.Instance.ValueFromBaseAsFloat(CalibrationFluorescenceMinimumIncrease, UnitTypes.UnitTypeVoltage_mV), "."));

                        if (ConfigSession.Instance.ModuleTracerConstantRate)
                        {
                            // ConstantRate is nested inside MinimumIncrease, held in net, and not
                            // directly under Calibration. It uses the same two target units as its
                            // parent's values.
                            var nerRate = XmlHelper.SelectAddXElement(net, "ConstantRate");

                            XmlHelper.SelectAddXElement(nerRate, "Conductivity", XmlHelper.FloatToXml(UnitConductivityList.Instance.ValueFromBaseAsFloat(CalibrationConductivityMinimumIncreaseConstantRate, UnitTypes.CONDUCTIVITY_US_PER_CM), "."));
                            XmlHelper.SelectAddXElement(nerRate, "Fluorescence", XmlHelper.FloatToXml(UnitVoltageList.Instance.ValueFromBaseAsFloat(CalibrationFluorescenceMinimumIncreaseConstantRate, UnitTypes.UnitTypeVoltage_mV), "."));
                        }

                        // Evaluation
                        en = XmlHelper.SelectAddXElement(pn, "Evaluation");

                        // Evaluation starts with the EvaluationShow flag. The rest of the subtree
                        // is a set of Red and Yellow threshold pairs.
                        XmlHelper.SelectAddXElement(en, "Active", XmlHelper.BooleanToXml(EvaluationShow));

                        // The Measurement thresholds cover Discharge deviation and the Delta,
                        // Start and End groups, each stored as floats.
                        net = XmlHelper.SelectAddXElement(en, "Measurement");

                        var ner = XmlHelper.SelectAddXElement(net, "Discharge");
                        XmlHelper.SelectAddXElement(ner, "Red", XmlHelper.FloatToXml(EvaluationLimitDeviationRed));
                        XmlHelper.SelectAddXElement(ner, "Yellow", XmlHelper.FloatToXml(EvaluationLimitDeviationYellow));

                        // Delta holds Conductivity, Fluorescence and Percent children, and each
                        // child holds its own Red and Yellow pair.
                        var ner2 = XmlHelper.SelectAddXElement(net, "Delta");

                        var ner3 = XmlHelper.SelectAddXElement(ner2, "Conductivity");

                        XmlHelper.SelectAddXElement(ner3, "Red", XmlHelper.FloatToXml(EvaluationLimitMaximumDeltaConductivityRed));
                        XmlHelper.SelectAddXElement(ner3, "Yellow", XmlHelper.FloatToXml(EvaluationLimitMaximumDeltaConductivityYellow));

                        ner3 = XmlHelper.SelectAddXElement(ner2, "Fluorescence");

                        XmlHelper.SelectAddXElement(ner3, "Red", XmlHelper.FloatToXml(EvaluationLimitMaximumDeltaFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner3, "Yellow", XmlHelper.FloatToXml(EvaluationLimitMaximumDeltaFluorescenceYellow));

                        ner3 = XmlHelper.SelectAddXElement(ner2, "Percent");

                        XmlHelper.SelectAddXElement(ner3, "Red", XmlHelper.FloatToXml(EvaluationLimitMaximumPercentRed));
                        XmlHelper.SelectAddXElement(ner3, "Yellow", XmlHelper.FloatToXml(EvaluationLimitMaximumPercentYellow));

                        // Start and End each hold Conductivity and Fluorescence pairs, taken from
                        // the StartDelta and EndDelta properties respectively.
                        var ner31 = XmlHelper.SelectAddXElement(net, "Start");

                        var ner32 = XmlHelper.SelectAddXElement(ner31, "Conductivity");

                        XmlHelper.SelectAddXElement(ner32, "Red", XmlHelper.FloatToXml(EvaluationLimitStartDeltaConductivityRed));
                        XmlHelper.SelectAddXElement(ner32, "Yellow", XmlHelper.FloatToXml(EvaluationLimitStartDeltaConductivityYellow));

                        var ner32F = XmlHelper.SelectAddXElement(ner31, "Fluorescence");

                        XmlHelper.SelectAddXElement(ner32F, "Red", XmlHelper.FloatToXml(EvaluationLimitStartDeltaFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner32F, "Yellow", XmlHelper.FloatToXml(EvaluationLimitStartDeltaFluorescenceYellow));

                        var ner318 = XmlHelper.SelectAddXElement(net, "End");

                        var ner320 = XmlHelper.SelectAddXElement(ner318, "Conductivity");

                        XmlHelper.SelectAddXElement(ner320, "Red", XmlHelper.FloatToXml(EvaluationLimitEndDeltaConductivityRed));
                        XmlHelper.SelectAddXElement(ner320, "Yellow", XmlHelper.FloatToXml(EvaluationLimitEndDeltaConductivityYellow));

                        var ner320F = XmlHelper.SelectAddXElement(ner318, "Fluorescence");

                        XmlHelper.SelectAddXElement(ner320F, "Red", XmlHelper.FloatToXml(EvaluationLimitEndDeltaFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner320F, "Yellow", XmlHelper.FloatToXml(EvaluationLimitEndDeltaFluorescenceYellow));

                        // The Calibration thresholds cover Coefficient, Correlation, Points,
                        // Range, Minimum and Maximum.
                        net = XmlHelper.SelectAddXElement(en, "Calibration");
                        var ner13 = XmlHelper.SelectAddXElement(net, "Coefficient");

                        // Coefficient limits are split by sensor type and then into Minimum and
                        // Maximum, giving four Red and Yellow pairs.
                        var ner311 = XmlHelper.SelectAddXElement(ner13, "Conductivity");
                        var ner317 = XmlHelper.SelectAddXElement(ner311, "Minimum");

                        XmlHelper.SelectAddXElement(ner317, "Red", XmlHelper.FloatToXml(EvaluationCoefficientMinimumConductivityRed));
                        XmlHelper.SelectAddXElement(ner317, "Yellow", XmlHelper.FloatToXml(EvaluationCoefficientMinimumConductivityYellow));

                        var ner318c = XmlHelper.SelectAddXElement(ner311, "Maximum");

                        XmlHelper.SelectAddXElement(ner318c, "Red", XmlHelper.FloatToXml(EvaluationCoefficientMaximumConductivityRed));
                        XmlHelper.SelectAddXElement(ner318c, "Yellow", XmlHelper.FloatToXml(EvaluationCoefficientMaximumConductivityYellow));

                        var ner311F = XmlHelper.SelectAddXElement(ner13, "Fluorescence");
                        var ner312F = XmlHelper.SelectAddXElement(ner311F, "Minimum");

                        XmlHelper.SelectAddXElement(ner312F, "Red", XmlHelper.FloatToXml(EvaluationCoefficientMinimumFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner312F, "Yellow", XmlHelper.FloatToXml(EvaluationCoefficientMinimumFluorescenceYellow));

                        // ner318c is reused here for the fluorescence Maximum element after it
                        // served the conductivity one. Each assignment selects under a different
                        // parent.
                        ner318c = XmlHelper.SelectAddXElement(ner311F, "Maximum");

                        XmlHelper.SelectAddXElement(ner318c, "Red", XmlHelper.FloatToXml(EvaluationCoefficientMaximumFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner318c, "Yellow", XmlHelper.FloatToXml(EvaluationCoefficientMaximumFluorescenceYellow));

                        var ner7 = XmlHelper.SelectAddXElement(net, "Correlation");

                        XmlHelper.SelectAddXElement(ner7, "Red", XmlHelper.FloatToXml(EvaluationCorrelationRed));
                        XmlHelper.SelectAddXElement(ner7, "Yellow", XmlHelper.FloatToXml(EvaluationCorrelationYellow));

                        // Points is the only threshold pair stored through IntToXml. Every other
                        // Red and Yellow value in Evaluation is a float.
                        var ner311K = XmlHelper.SelectAddXElement(net, "Points");

                        XmlHelper.SelectAddXElement(ner311K, "Red", XmlHelper.IntToXml(EvaluationCalibrationPointsRed));
                        XmlHelper.SelectAddXElement(ner311K, "Yellow", XmlHelper.IntToXml(EvaluationCalibrationPointsYellow));

                        // Range has Conductivity, Fluorescence and Percent pairs. ner318R is
                        // reassigned for Percent.
                        var netRange = XmlHelper.SelectAddXElement(net, "Range");

                        var ner318R = XmlHelper.SelectAddXElement(netRange, "Conductivity");

                        XmlHelper.SelectAddXElement(ner318R, "Red", XmlHelper.FloatToXml(EvaluationCalibrationRangeConductivityRed));
                        XmlHelper.SelectAddXElement(ner318R, "Yellow", XmlHelper.FloatToXml(EvaluationCalibrationRangeConductivityYellow));

                        var ner318RF = XmlHelper.SelectAddXElement(netRange, "Fluorescence");

                        XmlHelper.SelectAddXElement(ner318RF, "Red", XmlHelper.FloatToXml(EvaluationCalibrationRangeFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner318RF, "Yellow", XmlHelper.FloatToXml(EvaluationCalibrationRangeFluorescenceYellow));

                        ner318R = XmlHelper.SelectAddXElement(netRange, "Percent");

                        XmlHelper.SelectAddXElement(ner318R, "Red", XmlHelper.FloatToXml(EvaluationCalibrationRangePercentRed));
                        XmlHelper.SelectAddXElement(ner318R, "Yellow", XmlHelper.FloatToXml(EvaluationCalibrationRangePercentYellow));

                        // The Minimum element stores the EvaluationCalibrationBaseValue
                        // properties, so the element name and the property names differ.
                        var ner3180V = XmlHelper.SelectAddXElement(net, "Minimum");
                        var ner318H = XmlHelper.SelectAddXElement(ner3180V, "Conductivity");

                        XmlHelper.SelectAddXElement(ner318H, "Red", XmlHelper.FloatToXml(EvaluationCalibrationBaseValueConductivityRed));
                        XmlHelper.SelectAddXElement(ner318H, "Yellow", XmlHelper.FloatToXml(EvaluationCalibrationBaseValueConductivityYellow));

                        var ner318HF = XmlHelper.SelectAddXElement(ner3180V, "Fluorescence");

                        XmlHelper.SelectAddXElement(ner318HF, "Red", XmlHelper.FloatToXml(EvaluationCalibrationBaseValueFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner318HF, "Yellow", XmlHelper.FloatToXml(EvaluationCalibrationBaseValueFluorescenceYellow));

                        // Maximum stores the EvaluationCalibrationMaximumValue properties for
                        // conductivity and fluorescence.
                        var ner318M = XmlHelper.SelectAddXElement(net, "Maximum");
                        var ner318G = XmlHelper.SelectAddXElement(ner318M, "Conductivity");

                        XmlHelper.SelectAddXElement(ner318G, "Red", XmlHelper.FloatToXml(EvaluationCalibrationMaximumValueConductivityRed));
                        XmlHelper.SelectAddXElement(ner318G, "Yellow", XmlHelper.FloatToXml(EvaluationCalibrationMaximumValueConductivityYellow));

                        var ner318GF = XmlHelper.SelectAddXElement(ner318M, "Fluorescence");

                        XmlHelper.SelectAddXElement(ner318GF, "Red", XmlHelper.FloatToXml(EvaluationCalibrationMaximumValueFluorescenceRed));
                        XmlHelper.SelectAddXElement(ner318GF, "Yellow", XmlHelper.FloatToXml(EvaluationCalibrationMaximumValueFluorescenceYellow));

                        // Tracer Requirement Calculation
                        if (ConfigSession.Instance.ModuleTracerRequirementCalculation)
                        {
                            // TracerRequirementCalculation is written only with its module flag.
                            en = XmlHelper.SelectAddXElement(pn, "TracerRequirementCalculation");

                            net = XmlHelper.SelectAddXElement(en, "Target");

                            XmlHelper.SelectAddXElement(net, "Conductivity", XmlHelper.FloatToXml(TracerRequirementCalculationIncreaseConductivity));
                            XmlHelper.SelectAddXElement(net, "Fluorescence", XmlHelper.FloatToXml(TracerRequirementCalculationIncreaseFluorescence));

                            // Percent sits inside Target next to the two target increases, not
                            // directly under TracerRequirementCalculation.
                            XmlHelper.SelectAddXElement(net, "Percent", XmlHelper.FloatToXml(TracerRequirementCalculationPercent));
                        }

                        // Uncertainty
                        if (ConfigSession.Instance.ModuleUncertainty)
                        {
                            // The Uncertainty section is written only with the uncertainty module.
                            // Without it, an existing Uncertainty section in the file is not
                            // modified.
                            en = XmlHelper.SelectAddXElement(pn, "Uncertainty");

                            // Active stores UncertaintyShow and List stores
                            // UncertaintyShowParamList.
                            XmlHelper.SelectAddXElement(en, "Active", XmlHelper.BooleanToXml(UncertaintyShow));
                            XmlHelper.SelectAddXElement(en, "List", XmlHelper.BooleanToXml(UncertaintyShowParamList));

                            net = XmlHelper.SelectAddXElement(en, "Measurement");
                            // The InputAmount child holds the tracer amount uncertainties. The
                            // other measurement factors, from Limit through Temperature, sit
                            // directly under Measurement as floats.
                            var en12 = XmlHelper.SelectAddXElement(net, "InputAmount");

                            // Measurement
                            XmlHelper.SelectAddXElement(en12, "Conductivity", XmlHelper.FloatToXml(UncertaintyConductivityUncertaintyTracerAmount));
                            XmlHelper.SelectAddXElement(en12, "Fluorescence", XmlHelper.FloatToXml(UncertaintyFluorescenceUncertaintyTracerAmount));
                            XmlHelper.SelectAddXElement(net, "Limit", XmlHelper.FloatToXml(UncertaintyLimit));
                            XmlHelper.SelectAddXElement(net, "MixingOneProbeOnly", XmlHelper.FloatToXml(UncertaintyMixingOneProbeOnly));
                            XmlHelper.SelectAddXElement(net, "IntervalTime", XmlHelper.FloatToXml(UncertaintyIntervalTime));
                            XmlHelper.SelectAddXElement(net, "TracerLoss", XmlHelper.FloatToXml(UncertaintyTracerLoss));
                            XmlHelper.SelectAddXElement(net, "FlowSteadiness", XmlHelper.FloatToXml(UncertaintyFlowSteadiness));
                            XmlHelper.SelectAddXElement(net, "ResidualErrors", XmlHelper.FloatToXml(UncertaintyResidualErrors));
                            XmlHelper.SelectAddXElement(net, "Temperature", XmlHelper.FloatToXml(UncertaintyTemperature));

                            // Calibration
                            net = XmlHelper.SelectAddXElement(en, "Calibration");
                            // Calibration holds Flask, Pipette, Operator and AdditionConcentration
                            // groups, each with a conductivity and a fluorescence value. en13 is
                            // reassigned for each group.
                            var en13 = XmlHelper.SelectAddXElement(net, "Flask");

                            // Tolerances
                            XmlHelper.SelectAddXElement(en13, "Conductivity", XmlHelper.FloatToXml(UncertaintyConductivityToleranceFlask));
                            XmlHelper.SelectAddXElement(en13, "Fluorescence", XmlHelper.FloatToXml(UncertaintyFluorescenceToleranceFlask));

                            en13 = XmlHelper.SelectAddXElement(net, "Pipette");

                            XmlHelper.SelectAddXElement(en13, "Conductivity", XmlHelper.FloatToXml(UncertaintyConductivityTolerancePipette));
                            XmlHelper.SelectAddXElement(en13, "Fluorescence", XmlHelper.FloatToXml(UncertaintyFluorescenceTolerancePipette));

                            en13 = XmlHelper.SelectAddXElement(net, "Operator");

                            XmlHelper.SelectAddXElement(en13, "Conductivity", XmlHelper.FloatToXml(UncertaintyConductivityUncertaintyOperator));
                            XmlHelper.SelectAddXElement(en13, "Fluorescence", XmlHelper.FloatToXml(UncertaintyFluorescenceUncertaintyOperator));

                            en13 = XmlHelper.SelectAddXElement(net, "AdditionConcentration");

                            // AdditionConcentration holds the calibration solution uncertainty
                            // properties.
                            XmlHelper.SelectAddXElement(en13, "Conductivity", XmlHelper.FloatToXml(UncertaintyConductivityUncertaintyCalibrationSolution));
                            XmlHelper.SelectAddXElement(en13, "Fluorescence", XmlHelper.FloatToXml(UncertaintyFluorescenceUncertaintyCalibrationSolution));

                            // Assessment
                            net = XmlHelper.SelectAddXElement(en, "Assessment");

                            // Mode stores the assessment mode enum. The three custom limits come
                            // straight from their backing fields.
                            XmlHelper.SelectAddXElement(net, "Mode", XmlHelper.EnumToXml<TQUncertaintyAssessmentModes>(UncertaintyAssessmentMode));
                            XmlHelper.SelectAddXElement(net, "LimitExcellent", XmlHelper.FloatToXml(_uncertaintyassessmentcustomlimitexcellent));
                            XmlHelper.SelectAddXElement(net, "LimitGood", XmlHelper.FloatToXml(_uncertaintyassessmentcustomlimitgood));
                            XmlHelper.SelectAddXElement(net, "LimitFair", XmlHelper.FloatToXml(_uncertaintyassessmentcustomlimitfair));
                        }
                        // Plot
                        en = XmlHelper.SelectAddXElement(pn, "Plot");

                        // LineThickness is an int and Area is a boolean.
                        XmlHelper.SelectAddXElement(en, "LineThickness", XmlHelper.IntToXml(PlotLineThickness));
                        XmlHelper.SelectAddXElement(en, "Area", XmlHelper.BooleanToXml(PlotArea));

                        // This Report element sits under TQ-Commander and holds page flags. It is
                        // separate from the root Report section with its page size.
                        en = XmlHelper.SelectAddXElement(pn, "Report");

                        XmlHelper.SelectAddXElement(en, "Pictures", XmlHelper.BooleanToXml(ReportPicturesPage));
                        XmlHelper.SelectAddXElement(en, "Calibration", XmlHelper.BooleanToXml(ReportCalibrationPage));
                        XmlHelper.SelectAddXElement(en, "ProminentPoints", XmlHelper.BooleanToXml(ReportProminentPointsPage));
                        XmlHelper.SelectAddXElement(en, "Uncertainty", XmlHelper.BooleanToXml(ReportPageUncertainty));

                        en = XmlHelper.SelectAddXElement(pn, "Fendeza");
                        // The Fendeza device number and path are stored as raw strings, not
                        // converted.
                        XmlHelper.SelectAddXElement(en, "DeviceNumber", FendezaDeviceNumber);
                        // Active stores FendezaAutomatic and Path stores FendezaAutomaticPath.
                        XmlHelper.SelectAddXElement(en, "Active", XmlHelper.BooleanToXml(FendezaAutomatic));
                        XmlHelper.SelectAddXElement(en, "Path", FendezaAutomaticPath);

                        en = XmlHelper.SelectAddXElement(pn, "Csv");
                        // The CSV column and decimal separators are stored as raw strings.
                        XmlHelper.SelectAddXElement(en, "ColumnSeparator", CsvColumnSeparator);
                        XmlHelper.SelectAddXElement(en, "DecimalSeparator", CsvDecimalSeparator);

                        // This Columns element sits under TQ-Commander and groups one child per TQ
                        // list, with one boolean per column.
                        var evn = XmlHelper.SelectAddXElement(pn, "Columns");

                        // Measurements
                        net = XmlHelper.SelectAddXElement(evn, "Measurement");

                        XmlHelper.SelectAddXElement(net, "DateTime", XmlHelper.BooleanToXml(TQMeasurementColumnDateTime));
                        XmlHelper.SelectAddXElement(net, "Origin", XmlHelper.BooleanToXml(TQMeasurementColumnOrigin));
                        XmlHelper.SelectAddXElement(net, "Location", XmlHelper.BooleanToXml(TQMeasurementColumnLocation));
                        XmlHelper.SelectAddXElement(net, "Water", XmlHelper.BooleanToXml(TQMeasurementColumnWater));
                        XmlHelper.SelectAddXElement(net, "Site", XmlHelper.BooleanToXml(TQMeasurementColumnSite));
                        XmlHelper.SelectAddXElement(net, "Discharge", XmlHelper.BooleanToXml(TQMeasurementColumnDischarge));
                        // Mode stores TQMeasurementColumnTQMeasurementMode, and AmpType stores the
                        // amplifier type column flag.
                        XmlHelper.SelectAddXElement(net, "Mode", XmlHelper.BooleanToXml(TQMeasurementColumnTQMeasurementMode));
                        XmlHelper.SelectAddXElement(net, "InjectionMode", XmlHelper.BooleanToXml(TQMeasurementColumnInjectionMode));
                        XmlHelper.SelectAddXElement(net, "AmpType", XmlHelper.BooleanToXml(TQMeasurementColumnAmplifierType));

                        // Calibration Setups
                        net = XmlHelper.SelectAddXElement(evn, "CalibrationSetup");

                        XmlHelper.SelectAddXElement(net, "DateTime", XmlHelper.BooleanToXml(TQCalibrationSetupColumnDateTime));
                        XmlHelper.SelectAddXElement(net, "Location", XmlHelper.BooleanToXml(TQCalibrationSetupColumnLocation));
                        XmlHelper.SelectAddXElement(net, "Water", XmlHelper.BooleanToXml(TQCalibrationSetupColumnWater));
                        XmlHelper.SelectAddXElement(net, "Site", XmlHelper.BooleanToXml(TQCalibrationSetupColumnSite));
                        XmlHelper.SelectAddXElement(net, "Mode", XmlHelper.BooleanToXml(TQCalibrationSetupColumnTQMeasurementMode));
                        XmlHelper.SelectAddXElement(net, "InjectionMode", XmlHelper.BooleanToXml(TQCalibrationSetupColumnInjectionMode));
                        XmlHelper.SelectAddXElement(net, "Sensors", XmlHelper.BooleanToXml(TQCalibrationSetupColumnSensors));
                        XmlHelper.SelectAddXElement(net, "BaseValue", XmlHelper.BooleanToXml(TQCalibrationSetupColumnBaseValue));
                        XmlHelper.SelectAddXElement(net, "Temperature", XmlHelper.BooleanToXml(TQCalibrationSetupColumnTemperature));

                        // Sensor Calibrations
                        net = XmlHelper.SelectAddXElement(evn, "SensorCalibration");

                        XmlHelper.SelectAddXElement(net, "DateTime", XmlHelper.BooleanToXml(TQSensorCalibrationColumnDateTime));
                        XmlHelper.SelectAddXElement(net, "Location", XmlHelper.BooleanToXml(TQSensorCalibrationColumnLocation));
                        XmlHelper.SelectAddXElement(net, "Water", XmlHelper.BooleanToXml(TQSensorCalibrationColumnWater));
                        XmlHelper.SelectAddXElement(net, "Site", XmlHelper.BooleanToXml(TQSensorCalibrationColumnSite));
                        XmlHelper.SelectAddXElement(net, "Mode", XmlHelper.BooleanToXml(TQSensorCalibrationColumnTQMeasurementMode));
                        XmlHelper.SelectAddXElement(net, "InjectionMode", XmlHelper.BooleanToXml(TQSensorCalibrationColumnInjectionMode));
                        XmlHelper.SelectAddXElement(net, "Sensor", XmlHelper.BooleanToXml(TQSensorCalibrationColumnSensor));
                        XmlHelper.SelectAddXElement(net, "Coefficient", XmlHelper.BooleanToXml(TQSensorCalibrationColumnCoefficient));
                        XmlHelper.SelectAddXElement(net, "BaseValue", XmlHelper.BooleanToXml(TQSensorCalibrationColumnBaseValue));
                        XmlHelper.SelectAddXElement(net, "Temperature", XmlHelper.BooleanToXml(TQSensorCalibrationColumnTemperature));

                        // Stations
                        net = XmlHelper.SelectAddXElement(evn, "Station");

                        XmlHelper.SelectAddXElement(net, "Location", XmlHelper.BooleanToXml(TQStationColumnLocation));
                        XmlHelper.SelectAddXElement(net, "Water", XmlHelper.BooleanToXml(TQStationColumnWater));
                        XmlHelper.SelectAddXElement(net, "Site", XmlHelper.BooleanToXml(TQStationColumnSite));

                        // Station-Measurements
                        net = XmlHelper.SelectAddXElement(evn, "StationMeasurement");

                        // StationMeasurement Active depends on the rating curve module, as in the
                        // Profiler section, and comes from the _tqstationmeasurementcolumnactive
                        // field.
                        if (ConfigSession.Instance.ModuleRatingCurveActivations)
                            XmlHelper.SelectAddXElement(net, "Active", XmlHelper.BooleanToXml(_tqstationmeasurementcolumnactive));

                        XmlHelper.SelectAddXElement(net, "DateTime", XmlHelper.BooleanToXml(TQStationMeasurementColumnDateTime));
                        XmlHelper.SelectAddXElement(net, "Origin", XmlHelper.BooleanToXml(TQStationMeasurementColumnOrigin));
                        XmlHelper.SelectAddXElement(net, "WaterLevel", XmlHelper.BooleanToXml(TQStationMeasurementColumnWaterLevel));
                        XmlHelper.SelectAddXElement(net, "Discharge", XmlHelper.BooleanToXml(TQStationMeasurementColumnDischarge));
                        XmlHelper.SelectAddXElement(net, "Mode", XmlHelper.BooleanToXml(TQStationMeasurementColumnTQMeasurementMode));
                        XmlHelper.SelectAddXElement(net, "InjectionMode", XmlHelper.BooleanToXml(TQStationMeasurementColumnInjectionMode));

                        // Sensors
                        net = XmlHelper.SelectAddXElement(evn, "Sensor");

                        // The Sensor list stores Label, Mode, AmpType and Address flags.
                        XmlHelper.SelectAddXElement(net, "Label", XmlHelper.BooleanToXml(TQSensorColumnLabel));
                        XmlHelper.SelectAddXElement(net, "Mode", XmlHelper.BooleanToXml(TQSensorColumnTQMeasurementMode));
                        XmlHelper.SelectAddXElement(net, "AmpType", XmlHelper.BooleanToXml(TQSensorColumnAmplifierType));
                        XmlHelper.SelectAddXElement(net, "Address", XmlHelper.BooleanToXml(TQSensorColumnAddress));

                        // Communications
                        en = XmlHelper.SelectAddXElement(pn, "Communication");

                        // This BluetoothScanType comes from _bluetoothscantype_tq and sits under
                        // TQ-Commander's own Communication element, apart from the root-level one.
                        XmlHelper.SelectAddXElement(en, "BluetoothScanType", XmlHelper.EnumToXml<BluetoothScanTypes>(_bluetoothscantype_tq));

                        // Program
                        en = XmlHelper.SelectAddXElement(pn, "Program");

                        // Active stores the _possibleimporttqdatabase field.
                        XmlHelper.SelectAddXElement(en, "Active", XmlHelper.BooleanToXml(_possibleimporttqdatabase));
                        // Import is always written when the flag is true. When it is false, it is
                        // written only if the element already exists. For example, a file without
                        // Import keeps no Import element while the flag is false, but after one
                        // save with true a later false is written as well.
                        if (_showimporttqdatabase)
                        {
                            XmlHelper.SelectAddXElement(en, "Import", XmlHelper.BooleanToXml(_showimporttqdatabase));
                        }
                        else
                        {
                            // In this branch SelectXElement only checks for an existing element.
                            // The write happens through SelectAddXElement when the element is
                            // found.
                            var exe = XmlHelper.SelectXElement(en, "Import");
                            if (exe != null)
                            {
                                XmlHelper.SelectAddXElement(en, "Import", XmlHelper.BooleanToXml(_showimporttqdatabase));
                            }
                        }
                    }
                    // As in the Profiler case, the break is reached even when TQCommanderActive is
                    // false, and then no TQ-Commander module section is written.
                    break;
            }

            // Web
            pn = XmlHelper.SelectAddXElement(node, "Web");

            // Web is the last section and stores ProxyType as a ProxyTypes enum value. The whole
            // document, including the elements read from the file and not touched here, is then
            // stored back to filename.
            XmlHelper.SelectAddXElement(pn, "ProxyType", XmlHelper.EnumToXml<ProxyTypes>(ProxyType));

            // Store
            XmlHelper.StoreXmlFile(doc, filename);
        }
        #endregion
    }
}
