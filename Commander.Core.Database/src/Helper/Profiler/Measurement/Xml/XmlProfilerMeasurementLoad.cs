/*
 * Reads profiler measurement XML files into measurement objects, reads only the header data of
 * such files into info objects, and rewrites the station block of a file in place. Each entry
 * point checks that the file exists and opens it. It then accepts a root named RPMeasurement
 * (newer layout) or Profiler/CableWay (older layout) and hands the root to the parser for that
 * layout. The full parsers go top-down from measurement to passages, sections and velocities. When
 * the file holds more items than the target object, they grow its lists; otherwise they overwrite
 * the items already there. Every method reports its outcome as an int cast from
 * ProfilerMeasurementError, where PROFILER_MEASUREMENT_SUCCESS_NONE means success, and most
 * missing elements leave the target value as it was.
 */
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Helper.Xml;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Xml;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.IO;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.Profiler.Measurement.Xml
{
    /// <summary>
    /// Static helper with no fields, so every method works only on the XML element and target
    /// object it is given. Callers own the target objects and should pass freshly created ones: the
    /// parsers reuse list items that already exist rather than clearing them first.
    /// </summary>
    internal class XmlProfilerMeasurementLoad
    {
        #region Methods (load)

        /// <summary>
        /// Loads a whole measurement file into the given object and returns an error code. It
        /// checks the file, picks the newer or older parser from the root name, and runs follow-up
        /// steps only on success. Those steps store the file name, fill a missing location for old
        /// files, force the discharge list's calculation selection, update passage direction and
        /// recompute discharges. The measurement object is filled in place, so on a failed parse it
        /// may already hold part of the file's data.
        /// </summary>
        internal static int LoadMeasurementXmlFile(string filename, ProfilerMeasurementObject measurement)
        {
            // Prüfen ob die Datei existiert
            if (!FileHelper.FileExists(filename))
            {
                // A missing file is reported with its own code, so callers can tell it apart from
                // a file that exists but cannot be read.
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_NOT_EXIST;
            }

            // Xml Datei Laden
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            // The code treats a null document from OpenXmlFile as an unreadable file and reports
            // it with the same load error as a wrong root element.
            if (xdoc == null)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
            }

            // Lesen des XML Inhalts
            XElement xroot = xdoc.Root;
            // A document object without a root element cannot be parsed, so it gets the generic
            // load error.
            if (xroot == null)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
            }

            // oldFormat decides both which parser runs and whether the file-name fallback for the
            // station location applies after a successful load.
            bool oldFormat = false;
            // Root name dispatch: RPMeasurement leaves oldFormat false, Profiler or CableWay set
            // it true, and any other root, for example "Station", ends the load with
            // ERROR_PROFILER_MEASUREMENT_FILE_LOAD before anything is written to the measurement.
            if (xroot.Name != "RPMeasurement")
            {
                if ((xroot.Name != "Profiler") && (xroot.Name != "CableWay"))
                {
                    return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
                }

                oldFormat = true;
            }

            // Both parsers return PROFILER_MEASUREMENT_SUCCESS_NONE or an error code; the station
            // loader's code can also be passed straight through from the newer parser.
            int result;
            if (oldFormat)
            {
                result = LoadMeasurementOldXml(xroot, measurement);
            }
            else
            {
                result = LoadMeasurementXml(xroot, measurement);
            }

            // The follow-up steps all assume a parsed measurement. The file name is stored only on
            // success, so a failed load leaves FileName as it was. After that come the old-format
            // location fallback, forcing CalculationItemSelected on the profile's discharge list,
            // passage direction correction and discharge recalculation, in that order.
            if (result == (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE)
            {
                measurement.FileName = filename;

                // Only old files get the fallback. The station identity there comes from the Site
                // element or Info/Title, and both may be missing.
                if (oldFormat)
                {
                    // All three fields must be empty. With StationID, Location and Water all empty
                    // and a file "C:\data\run7.xml", Location becomes "run7.xml". If any one of
                    // them is set, the location stays as parsed.
                    if (string.IsNullOrEmpty(measurement.Station.StationID) && string.IsNullOrEmpty(measurement.Station.Location) && string.IsNullOrEmpty(measurement.Station.Water))
                    {
                        measurement.Station.Location = Path.GetFileName(measurement.FileName);
                    }
                }

                // Prüfung und allfällige Korrektur der Berechnungsmetode der Abfluss Liste
                measurement.Profile.Profile.DischargeList.CalculationItemSelected = true;

                // Prüfung und allfällige Korrektur des Passagenrichtung
                ProfilerMeasurementDischargeHelper.UpdateDirection(measurement);

                // Wsp der Abflüsse neu berechnen, falls Änderung der Metode
                ProfilerMeasurementDischargeHelper.UpdateDischargeCalculations(measurement);
            }

            // The flag is reset last, after parsing and the follow-up updates, so the caller gets
            // an object marked unmodified. This line also runs when result is an error.
            measurement.Modified = false;

            return result;
        }

        /// <summary>
        /// Parses the newer RPMeasurement layout: header values, station, optional device and radar
        /// velocity, parameters, passages and the profile. It returns success once the
        /// RPMeasurement element is found, or the station loader's error code if that step fails.
        /// The return values of the parameter and passage sub-parsers are not checked here.
        /// </summary>
        private static int LoadMeasurementXml(XElement xroot, ProfilerMeasurementObject measurement)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                // Accepts either the RPMeasurement element itself or a parent holding one. Within
                // this class it is only called with a root already named RPMeasurement, so the
                // lookup branch is not taken from LoadMeasurementXmlFile.
                if (xelement.Name != "RPMeasurement")
                {
                    xelement = XmlHelper.SelectXElement(xroot, "RPMeasurement");
                }

                if (xelement != null)
                {
                    // Version
                    XElement xinfo = XmlHelper.SelectXElement(xelement, "Info");
                    // Version may appear in two places. Info/Version is read first and a direct
                    // Version child is read afterwards, so if both exist the direct child wins;
                    // for example Info/Version "1.0" plus Version "1.2" ends as "1.2".
                    if (xinfo != null)
                    {
                        XElement xitem = XmlHelper.SelectXElement(xinfo, "Version");
                        if (xitem != null)
                        {
                            measurement.Version = xitem.Value;
                        }
                    }
                    xinfo = XmlHelper.SelectXElement(xelement, "Version");
                    if (xinfo != null)
                    {
                        measurement.Version = xinfo.Value;
                    }

                    // Creation
                    xinfo = XmlHelper.SelectXElement(xelement, "Creation");
                    // Creation and ID are read only when present. Without them CreationTime and ID
                    // keep whatever the measurement object already held.
                    if (xinfo != null)
                    {
                        measurement.CreationTime = XmlHelper.XmlToDateTime(xinfo.Value);
                    }

                    // ID
                    xinfo = XmlHelper.SelectXElement(xelement, "ID");
                    if (xinfo != null)
                    {
                        measurement.ID = XmlHelper.XmlToGuid(xinfo.Value);
                    }

                    // StationInfo
                    int result = XmlDatabaseStationLoad.LoadStationXml(xelement, measurement.Station);
                    // A station failure aborts the parse before device, parameters, passages or
                    // profile are read. Its code is passed back as is rather than mapped to a load
                    // error, and the header values set above stay in the object.
                    if (result != (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE)
                    {
                        return result;
                    }

                    // Gerätekonfiguration
                    measurement.Device = null;
                    xinfo = XmlHelper.SelectXElement(xelement, "Device");
                    // Device is cleared first, so a file without a Device element leaves it null
                    // rather than keeping an earlier value. When present, a new StationObject is
                    // created and filled by the station XML loader.
                    if (xinfo != null)
                    {
                        measurement.Device = new StationObject();
                        XmlStationLoad.LoadStationXml(xinfo, measurement.Device);
                    }

                    // Radargeschwindigkeit
                    measurement.RadarVelocity = null;
                    xinfo = XmlHelper.SelectXElement(xelement, "RadarVelocity");
                    // Same clearing rule as Device. The cast on null selects the
                    // RadarVelocityObject constructor overload that takes a SchemaObject, so the
                    // object is created with no schema and then filled from its own element.
                    if (xinfo != null)
                    {
                        measurement.RadarVelocity = new RadarVelocityObject((SchemaObject)null);
                        measurement.RadarVelocity.LoadXml(xinfo);
                    }

                    // Parameter
                    LoadMeasurementParameterXml(xelement, measurement);

                    // Passagen
                    xinfo = XmlHelper.SelectXElement(xelement, "Passages");
                    // Passage elements are matched to list positions by their order. index counts
                    // only elements named Passage, so other child elements are skipped without
                    // using up a slot.
                    if (xinfo != null)
                    {
                        int index = 0;
                        foreach (XElement xpassage in xinfo.Elements())
                        {
                            if ((xpassage != null) && (xpassage.Name == "Passage"))
                            {
                                // The list grows only when the file holds more passages than it
                                // has. For example, with 2 existing passages the third Passage
                                // element has index 2, 2 > 1 holds, and AddItem appends one. New
                                // passages get DEFAULT_DATETIME for start and end before parsing,
                                // so times not found in the file read as unset.
                                if (index > measurement.PassagesList.Count - 1)
                                {
                                    measurement.PassagesList.AddItem(measurement);
                                    measurement.PassagesList.PassageItems[index].DateTimeStart = ValueConstants.DEFAULT_DATETIME;
                                    measurement.PassagesList.PassageItems[index].DateTimeEnd = ValueConstants.DEFAULT_DATETIME;
                                }

                                // Existing passages at lower indexes are overwritten field by
                                // field; any fields their element omits keep their prior values.
                                LoadMeasurementPassageXml(xpassage, measurement.PassagesList.PassageItems[index], measurement);
                                index++;
                            }
                        }
                    }

                    // Profile
                    xinfo = XmlHelper.SelectXElement(xelement, "Profile");
                    if (xinfo != null)
                    {
                        // The profile's Loading flag is held true only while OpenProfileXml fills
                        // the profile and is cleared right after. The profile loader's return code
                        // is not checked in this layout.
                        measurement.Profile.Profile.Loading = true;
                        XmlProfileOpen.OpenProfileXml(xinfo, measurement.Profile.Profile);
                        measurement.Profile.Profile.Loading = false;
                    }

                    // Success is reported whenever the RPMeasurement element was found and the
                    // station loaded, even if Passages or Profile were missing.
                    return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
                }
            }

            // Reached for a null root or when no RPMeasurement element could be found under it.
            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        /// <summary>
        /// Reads the Param block of the newer layout into the measurement's settings. It accepts
        /// the Param element itself or its parent, and each value is set only when its element
        /// exists.
        /// </summary>
        private static int LoadMeasurementParameterXml(XElement xroot, ProfilerMeasurementObject measurement)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                // When called from LoadMeasurementXml, xroot is the RPMeasurement element, so the
                // Param child is looked up here.
                if (xelement.Name != "Param")
                {
                    xelement = XmlHelper.SelectXElement(xroot, "Param");
                }

                // VelocityCount
                XElement xitem = XmlHelper.SelectXElement(xelement, "VelocityCount");
                if (xitem != null)
                {
                    // VelocityCount is the number of velocity slots per section in this
                    // measurement, so it changes how many velocities the rest of the code expects.
                    measurement.VelocityCount = XmlHelper.XmlToInt(xitem.Value);
                }

                // WaterLevelType
                xitem = XmlHelper.SelectXElement(xelement, "WaterLevelType");
                if (xitem != null)
                {
                    measurement.WaterLevelType = XmlHelper.XmlToEnum<ProfilerWaterLevelTypes>(xitem.Value);
                }

                // CalculationType
                xitem = XmlHelper.SelectXElement(xelement, "CalculationType");
                if (xitem != null)
                {
                    measurement.CalculationType = XmlHelper.XmlToEnum<ProfilerCalculationTypes>(xitem.Value);
                }

                // CalculationPercent
                xitem = XmlHelper.SelectXElement(xelement, "CalculationPercent");
                if (xitem != null)
                {
                    measurement.CalculationPercent = XmlHelper.XmlToFloat(xitem.Value);
                }

                // Picture
                xitem = XmlHelper.SelectXElement(xelement, "Picture");
                // The picture is taken only when its text is non-empty. An empty Picture element
                // leaves the existing value in place instead of clearing it.
                if ((xitem != null) && !string.IsNullOrEmpty(xitem.Value))
                {
                    measurement.Picture = xitem.Value;
                }

                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        /// <summary>
        /// Fills one passage from a Passage element: active flag, start and end level and time,
        /// direction, and its sections. The measurement is passed on so that new sections can be
        /// created for it. The sub-parser's return code per section is not checked.
        /// </summary>
        private static int LoadMeasurementPassageXml(XElement xroot, ProfilerPassageObject passage, ProfilerMeasurementObject measurement)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement.Name != "Passage")
                {
                    xelement = XmlHelper.SelectXElement(xroot, "Passage");
                }

                // Each passage field is set only when its element exists, because an existing
                // passage may be reused and should keep values the file omits.
                XElement xitem = XmlHelper.SelectXElement(xelement, "Active");
                if (xitem != null)
                {
                    passage.Active = XmlHelper.XmlToBoolean(xitem.Value);
                }

                xitem = XmlHelper.SelectXElement(xelement, "Start");
                if (xitem != null)
                {
                    // Start/WaterLevel takes priority and Start/ZPos is only a fallback. Both are
                    // written to ZPosStart, so either element name yields the same value.
                    XElement xsubitem = XmlHelper.SelectXElement(xitem, "WaterLevel");
                    if (xsubitem != null)
                    {
                        passage.ZPosStart = XmlHelper.XmlToFloat(xsubitem.Value);
                    }
                    else
                    {
                        xsubitem = XmlHelper.SelectXElement(xitem, "ZPos");
                        if (xsubitem != null)
                        {
                            passage.ZPosStart = XmlHelper.XmlToFloat(xsubitem.Value);
                        }
                    }

                    // The start time is independent of the level lookup. Without Start/DateTime, a
                    // newly added passage keeps the DEFAULT_DATETIME set by the caller.
                    xsubitem = XmlHelper.SelectXElement(xitem, "DateTime");
                    if (xsubitem != null)
                    {
                        passage.DateTimeStart = XmlHelper.XmlToDateTime(xsubitem.Value);
                    }
                }

                xitem = XmlHelper.SelectXElement(xelement, "End");
                if (xitem != null)
                {
                    // The End block mirrors Start: WaterLevel is preferred over ZPos, both go to
                    // ZPosEnd, and DateTime goes to DateTimeEnd.
                    XElement xsubitem = XmlHelper.SelectXElement(xitem, "WaterLevel");
                    if (xsubitem != null)
                    {
                        passage.ZPosEnd = XmlHelper.XmlToFloat(xsubitem.Value);
                    }
                    else
                    {
                        xsubitem = XmlHelper.SelectXElement(xitem, "ZPos");
                        if (xsubitem != null)
                        {
                            passage.ZPosEnd = XmlHelper.XmlToFloat(xsubitem.Value);
                        }
                    }

                    xsubitem = XmlHelper.SelectXElement(xitem, "DateTime");
                    if (xsubitem != null)
                    {
                        passage.DateTimeEnd = XmlHelper.XmlToDateTime(xsubitem.Value);
                    }
                }

                xitem = XmlHelper.SelectXElement(xelement, "Direction");
                if (xitem != null)
                {
                    // Direction is parsed as a ProfilerPassageDirections name and set only when
                    // present. LoadMeasurementXmlFile later runs its direction update over the
                    // whole measurement.
                    passage.Direction = XmlHelper.XmlToEnum<ProfilerPassageDirections>(xitem.Value);
                }

                xitem = XmlHelper.SelectXElement(xelement, "Sections");
                if (xitem != null)
                {
                    int index = 0;
                    foreach (XElement xsection in xitem.Elements())
                    {
                        // As with passages, only elements named Section use up a position in the
                        // section list.
                        if ((xsection != null) && (xsection.Name == "Section"))
                        {
                            // A new section is created only past the end of the list. Its handler
                            // is hooked to the list's OnIndexChanging event before it is added,
                            // which wires each new section to selection changes. Sections that
                            // already existed are not subscribed again here.
                            if (index > passage.SectionsList.SectionItems.Count - 1)
                            {
                                ProfilerSectionObject section = new ProfilerSectionObject(measurement);
                                passage.SectionsList.OnIndexChanging += section.DoSelectionChanging;
                                passage.SectionsList.AddItem(section);
                            }

                            // The section at this index is filled in place, whether it was just
                            // created or already existed.
                            LoadMeasurementSectionXml(xsection, passage.SectionsList.SectionItems[index]);
                            index++;
                        }
                    }
                }

                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        /// <summary>
        /// Fills one section from a Section element: active flag, YPos across the profile, and its
        /// velocities. It grows the velocity list when the file holds more entries than
        /// VelocityCount.
        /// </summary>
        private static int LoadMeasurementSectionXml(XElement xroot, ProfilerSectionObject section)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement.Name != "Section")
                {
                    xelement = XmlHelper.SelectXElement(xroot, "Section");
                }

                // Aktiv
                XElement xitem = XmlHelper.SelectXElement(xelement, "Active");
                if (xitem != null)
                {
                    section.Active = XmlHelper.XmlToBoolean(xitem.Value);
                }

                // YPos
                xitem = XmlHelper.SelectXElement(xelement, "YPos");
                if (xitem != null)
                {
                    section.YPos = XmlHelper.XmlToFloat(xitem.Value);
                }

                xitem = XmlHelper.SelectXElement(xelement, "Velocities");
                if (xitem != null)
                {
                    int index = 0;
                    foreach (XElement xVelocity in xitem.Elements())
                    {
                        if ((xVelocity != null) && (xVelocity.Name == "Velocity"))
                        {
                            // The check uses the list's VelocityCount. For example, with 3
                            // velocities a fourth Velocity element has index 3, 3 > 2 holds, and
                            // AddItem appends a slot before it is filled.
                            if (index > section.VelocitiesList.VelocityCount - 1)
                            {
                                section.VelocitiesList.AddItem();
                            }

                            LoadMeasurementVelocityXml(xVelocity, section.VelocitiesList.VelocityItems[index]);
                            index++;
                        }
                    }
                }

                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        /// <summary>
        /// Fills one velocity from a Velocity element. The outer element and the value child share
        /// the name Velocity: the first lookup accepts the outer element or finds it, and the
        /// second reads the value inside it.
        /// </summary>
        private static int LoadMeasurementVelocityXml(XElement xroot, ProfilerVelocityObject velocity)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement.Name != "Velocity")
                {
                    xelement = XmlHelper.SelectXElement(xroot, "Velocity");
                }

                // Aktiv
                XElement xitem = XmlHelper.SelectXElement(xelement, "Active");
                if (xitem != null)
                {
                    velocity.Active = XmlHelper.XmlToBoolean(xitem.Value);
                }

                // Geschwindigkeit
                xitem = XmlHelper.SelectXElement(xelement, "Velocity");
                // The value, Quality and OppDirection are parsed as floating-point numbers and
                // DateTime as a time. Each is set only when its element exists.
                if (xitem != null)
                {
                    velocity.Velocity = XmlHelper.XmlToFloat(xitem.Value);
                }

                // Qualität
                xitem = XmlHelper.SelectXElement(xelement, "Quality");
                if (xitem != null)
                {
                    velocity.Quality = XmlHelper.XmlToFloat(xitem.Value);
                }

                // Gegenrichtung
                xitem = XmlHelper.SelectXElement(xelement, "OppDirection");
                if (xitem != null)
                {
                    velocity.OppositeDirection = XmlHelper.XmlToFloat(xitem.Value);
                }

                // Zeit
                xitem = XmlHelper.SelectXElement(xelement, "DateTime");
                if (xitem != null)
                {
                    velocity.DateTime = XmlHelper.XmlToDateTime(xitem.Value);
                }

                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        /// <summary>
        /// Parses the older Profiler/CableWay layout. Section data here sits in
        /// Measurements/Measurement/Items/Item, and velocities in Item/Velocity children. Version,
        /// title and site data are mapped onto the same measurement, passage, section and velocity
        /// objects the newer parser fills. After parsing it selects the first passage and each
        /// passage's first section when there are any passages.
        /// </summary>
        private static int LoadMeasurementOldXml(XElement xroot, ProfilerMeasurementObject measurement)
        {
            if (xroot != null)
            {
                // Version
                measurement.Version = "0";
                // Version defaults to "0" and is then read from Version/Profiler, or from
                // Version/CableWay only when Version/Profiler is missing.
                XElement xversion = XmlHelper.SelectXElement(xroot, "Version");
                if (xversion != null)
                {
                    XElement xitem = XmlHelper.SelectXElement(xversion, "Profiler");
                    if (xitem != null)
                    {
                        measurement.Version = xitem.Value;
                    }
                    else
                    {
                        xitem = XmlHelper.SelectXElement(xversion, "CableWay");
                        if (xitem != null)
                        {
                            measurement.Version = xitem.Value;
                        }
                    }
                }

                // The numeric version decides how water levels are read below. For example, "1.5"
                // gives 1.5 and values go to WaterLevelStart/End, while "2.0" gives 2.0 and values
                // go to ZPosStart/End. A file without a Version element keeps "0" and uses the
                // WaterLevel fields.
                double version = ValueHelper.DecimalStringToFloat(measurement.Version);

                string title = string.Empty;
                // No ID is read from the old layout, so each load gives the measurement a newly
                // generated Guid, and loading the same file twice yields different IDs.
                measurement.ID = Guid.NewGuid();

                // The title is only held in a local here. It is used further down as a location
                // fallback once the site data is known.
                XElement xmeasurement = XmlHelper.SelectXElement(xroot, "Info");
                if (xmeasurement != null)
                {
                    XElement xitem = XmlHelper.SelectXElement(xmeasurement, "Time");
                    if (xitem != null)
                    {
                        measurement.CreationTime = XmlHelper.XmlToDateTime(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Title");
                    if (xitem != null)
                    {
                        title = xitem.Value;
                    }
                }

                xmeasurement = XmlHelper.SelectXElement(xroot, "Profile");
                if (xmeasurement != null)
                {
                    // Same Loading bracket as in the newer layout. Here the profile loader's code
                    // is checked, and on success the profile wrapper's Modified flag is cleared.
                    measurement.Profile.Profile.Loading = true;
                    int result = XmlProfileOpen.OpenProfileXml(xmeasurement, measurement.Profile.Profile);
                    measurement.Profile.Profile.Loading = false;
                    if (result == (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE)
                    {
                        measurement.Profile.Modified = false;
                    }
                }

                // Site/ID, Site/Name, Site/Water and Site/Site map to StationID, Location, Water
                // and Site. Each one is set only when present.
                xmeasurement = XmlHelper.SelectXElement(xroot, "Site");
                if (xmeasurement != null)
                {
                    XElement xitem = XmlHelper.SelectXElement(xmeasurement, "ID");
                    if (xitem != null)
                    {
                        measurement.Station.StationID = xitem.Value;
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Name");
                    if (xitem != null)
                    {
                        measurement.Station.Location = xitem.Value;
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Water");
                    if (xitem != null)
                    {
                        measurement.Station.Water = xitem.Value;
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Site");
                    if (xitem != null)
                    {
                        measurement.Station.Site = xitem.Value;
                    }
                }

                // Prüfung auf Ergänzung der Stationsinformationen
                if (!string.IsNullOrEmpty(title))
                {
                    // The title becomes the location only when StationID, Water and Location are
                    // all still empty. For example, Title "Bridge A" with no Site element gives
                    // Location "Bridge A". Without a title, LoadMeasurementXmlFile later falls
                    // back to the file name.
                    if (string.IsNullOrEmpty(measurement.Station.StationID) && string.IsNullOrEmpty(measurement.Station.Water) && string.IsNullOrEmpty(measurement.Station.Location))
                    {
                        measurement.Station.Location = title;
                    }
                }

                // Param is read before Measurements on purpose: the VelocityCount set here limits
                // how many velocity elements are read per item below.
                xmeasurement = XmlHelper.SelectXElement(xroot, "Param");
                if (xmeasurement != null)
                {
                    XElement xitem = XmlHelper.SelectXElement(xmeasurement, "VelocityCount");
                    if (xitem != null)
                    {
                        measurement.VelocityCount = XmlHelper.XmlToInt(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "WaterLevelType");
                    if (xitem != null)
                    {
                        measurement.WaterLevelType = XmlHelper.XmlToEnum<ProfilerWaterLevelTypes>(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "CalculationType");
                    if (xitem != null)
                    {
                        measurement.CalculationType = XmlHelper.XmlToEnum<ProfilerCalculationTypes>(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "CalculationPercent");
                    if (xitem != null)
                    {
                        measurement.CalculationPercent = XmlHelper.XmlToFloat(xitem.Value);
                    }
                }

                // Each Measurement element becomes one passage, matched by order. index counts
                // only elements named Measurement.
                xmeasurement = XmlHelper.SelectXElement(xroot, "Measurements");
                if (xmeasurement != null)
                {
                    int index = 0;
                    foreach (XElement xmeasureMeasurement in xmeasurement.Elements())
                    {
                        if ((xmeasureMeasurement != null) && (xmeasureMeasurement.Name == "Measurement"))
                        {
                            // New passages start with DEFAULT_DATETIME start and end and
                            // LeftToRight direction, because the old layout's Measurement element
                            // holds no direction.
                            if (index > measurement.PassagesList.Count - 1)
                            {
                                measurement.PassagesList.AddItem(measurement);
                                measurement.PassagesList.PassageItems[index].DateTimeStart = ValueConstants.DEFAULT_DATETIME;
                                measurement.PassagesList.PassageItems[index].DateTimeEnd = ValueConstants.DEFAULT_DATETIME;
                                measurement.PassagesList.PassageItems[index].Direction = ProfilerPassageDirections.LeftToRight;
                            }

                            // Water levels are looked up in several places. First comes
                            // Measurement/WaterLevel/Start and End. If those are missing,
                            // WaterLevel/WaterLevel/Start and End nested one level deeper are
                            // tried. If the Measurement has no WaterLevel at all, a WaterLevel
                            // element directly under the root is used.
                            XElement xelement = XmlHelper.SelectXElement(xmeasureMeasurement, "WaterLevel");
                            if (xelement != null)
                            {
                                XElement xitem = XmlHelper.SelectXElement(xelement, "Start");
                                if (xitem != null)
                                {
                                    // Below version 2 the value goes to WaterLevelStart, from 2 on
                                    // to ZPosStart; the same split applies to End and to the
                                    // nested WaterLevel fallback.
                                    if (version < 2)
                                    {
                                        measurement.PassagesList.PassageItems[index].WaterLevelStart = XmlHelper.XmlToFloat(xitem.Value);
                                    }
                                    else
                                    {
                                        measurement.PassagesList.PassageItems[index].ZPosStart = XmlHelper.XmlToFloat(xitem.Value);
                                    }
                                }
                                else
                                {
                                    // The nested lookup runs only when WaterLevel/Start is
                                    // missing, so a direct Start element wins if both forms are
                                    // present.
                                    xitem = XmlHelper.SelectXElement(xelement, "WaterLevel");
                                    if (xitem != null)
                                    {
                                        XElement xsubitem = XmlHelper.SelectXElement(xitem, "Start");
                                        if (xsubitem != null)
                                        {
                                            if (version < 2.0)
                                            {
                                                measurement.PassagesList.PassageItems[index].WaterLevelStart = XmlHelper.XmlToFloat(xsubitem.Value);
                                            }
                                            else
                                            {
                                                measurement.PassagesList.PassageItems[index].ZPosStart = XmlHelper.XmlToFloat(xsubitem.Value);
                                            }
                                        }
                                    }
                                }

                                xitem = XmlHelper.SelectXElement(xelement, "End");
                                if (xitem != null)
                                {
                                    if (version < 2)
                                    {
                                        measurement.PassagesList.PassageItems[index].WaterLevelEnd = XmlHelper.XmlToFloat(xitem.Value);
                                    }
                                    else
                                    {
                                        measurement.PassagesList.PassageItems[index].ZPosEnd = XmlHelper.XmlToFloat(xitem.Value);
                                    }
                                }
                                else
                                {
                                    xitem = XmlHelper.SelectXElement(xelement, "WaterLevel");
                                    if (xitem != null)
                                    {
                                        XElement xsubitem = XmlHelper.SelectXElement(xitem, "End");
                                        if (xsubitem != null)
                                        {
                                            if (version < 2.0)
                                            {
                                                measurement.PassagesList.PassageItems[index].WaterLevelEnd = XmlHelper.XmlToFloat(xsubitem.Value);
                                            }
                                            else
                                            {
                                                measurement.PassagesList.PassageItems[index].ZPosEnd = XmlHelper.XmlToFloat(xsubitem.Value);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Root-level fallback: when a Measurement has no WaterLevel
                                // element, the WaterLevel under the root supplies start and end.
                                // With several Measurements each passage then gets the same root
                                // values. This branch always writes to WaterLevelStart/End,
                                // whatever the version.
                                xelement = XmlHelper.SelectXElement(xroot, "WaterLevel");
                                if (xelement != null)
                                {
                                    XElement xitem = XmlHelper.SelectXElement(xelement, "Start");
                                    if (xitem != null)
                                    {
                                        measurement.PassagesList.PassageItems[index].WaterLevelStart = XmlHelper.XmlToFloat(xitem.Value);
                                    }

                                    xitem = XmlHelper.SelectXElement(xelement, "End");
                                    if (xitem != null)
                                    {
                                        measurement.PassagesList.PassageItems[index].WaterLevelEnd = XmlHelper.XmlToFloat(xitem.Value);
                                    }
                                }
                            }

                            // The flag records whether the passage still has no time range after
                            // DateTime/Start and DateTime/End were read. In that case the range is
                            // built from velocity times below.
                            bool getMeasurementStartAndEnd = false;
                            xelement = XmlHelper.SelectXElement(xmeasureMeasurement, "DateTime");
                            if (xelement != null)
                            {
                                XElement xitem = XmlHelper.SelectXElement(xelement, "Start");
                                if (xitem != null)
                                {
                                    measurement.PassagesList.PassageItems[index].DateTimeStart = XmlHelper.XmlToDateTime(xitem.Value);
                                }

                                xitem = XmlHelper.SelectXElement(xelement, "End");
                                if (xitem != null)
                                {
                                    measurement.PassagesList.PassageItems[index].DateTimeEnd = XmlHelper.XmlToDateTime(xitem.Value);
                                }
                            }

                            // Both start and end must still equal DEFAULT_DATETIME. A passage with
                            // only one of them from the file keeps that value, and the other is
                            // not filled from the velocities.
                            if (measurement.PassagesList.PassageItems[index].DateTimeStart.Equals(ValueConstants.DEFAULT_DATETIME))
                            {
                                if (measurement.PassagesList.PassageItems[index].DateTimeEnd.Equals(ValueConstants.DEFAULT_DATETIME))
                                {
                                    getMeasurementStartAndEnd = true;
                                }
                            }

                            // Each Item element becomes one section of the current passage,
                            // matched by order through sectionIndex, which counts only elements
                            // named Item.
                            xelement = XmlHelper.SelectXElement(xmeasureMeasurement, "Items");
                            if (xelement != null)
                            {
                                int sectionIndex = 0;
                                foreach (XElement xItem in xelement.Elements())
                                {
                                    if ((xItem != null) && (xItem.Name == "Item"))
                                    {
                                        // Growth is decided by the passage list's SectionsCount
                                        // and done by AddSectionItem on the list, while the values
                                        // below are written to this passage's own SectionsList at
                                        // sectionIndex.
                                        if (sectionIndex > measurement.PassagesList.SectionsCount - 1)
                                        {
                                            measurement.PassagesList.AddSectionItem(measurement);
                                        }

                                        XElement xsubitem = XmlHelper.SelectXElement(xItem, "Active");
                                        if (xsubitem != null)
                                        {
                                            measurement.PassagesList.PassageItems[index].SectionsList.SectionItems[sectionIndex].Active = XmlHelper.XmlToBoolean(xsubitem.Value);
                                        }

                                        xsubitem = XmlHelper.SelectXElement(xItem, "YPos");
                                        if (xsubitem != null)
                                        {
                                            measurement.PassagesList.PassageItems[index].SectionsList.SectionItems[sectionIndex].YPos = XmlHelper.XmlToFloat(xsubitem.Value);
                                        }

                                        xsubitem = XmlHelper.SelectXElement(xItem, "Velocity");
                                        if (xsubitem != null)
                                        {
                                            int velocityIndex = 0;
                                            // Velocity children are taken by position, not by
                                            // name. Only the first VelocityCount of them are read.
                                            // For example, with VelocityCount 3 and five children,
                                            // indexes 0 to 2 are filled and the last two are
                                            // passed over without advancing velocityIndex.
                                            foreach (XElement xVelocity in xsubitem.Elements())
                                            {
                                                if ((xVelocity != null) && (velocityIndex < measurement.VelocityCount) && (xItem.Name == "Item"))
                                                {
                                                    XElement xitem = XmlHelper.SelectXElement(xVelocity, "Active");
                                                    if (xitem != null)
                                                    {
                                                        measurement.PassagesList.PassageItems[index].SectionsList.SectionItems[sectionIndex].VelocitiesList.VelocityItems[velocityIndex].Active = XmlHelper.XmlToBoolean(xitem.Value);
                                                    }

                                                    xitem = XmlHelper.SelectXElement(xVelocity, "Velocity");
                                                    if (xitem != null)
                                                    {
                                                        // Velocity, Quality and OppDirection are read with
                                                        // the overload of XmlToFloat that is given
                                                        // double.NaN as a second argument.
                                                        measurement.PassagesList.PassageItems[index].SectionsList.SectionItems[sectionIndex].VelocitiesList.VelocityItems[velocityIndex].Velocity = XmlHelper.XmlToFloat(xitem.Value, double.NaN);
                                                    }

                                                    xitem = XmlHelper.SelectXElement(xVelocity, "Quality");
                                                    if (xitem != null)
                                                    {
                                                        measurement.PassagesList.PassageItems[index].SectionsList.SectionItems[sectionIndex].VelocitiesList.VelocityItems[velocityIndex].Quality = XmlHelper.XmlToFloat(xitem.Value, double.NaN);
                                                    }

                                                    xitem = XmlHelper.SelectXElement(xVelocity, "OppDirection");
                                                    if (xitem != null)
                                                    {
                                                        measurement.PassagesList.PassageItems[index].SectionsList.SectionItems[sectionIndex].VelocitiesList.VelocityItems[velocityIndex].OppositeDirection = XmlHelper.XmlToFloat(xitem.Value, double.NaN);
                                                    }

                                                    // The old layout names the velocity timestamp Time
                                                    // rather than DateTime. Every parsed time is stored
                                                    // on the velocity even when it is not used to widen
                                                    // the passage range.
                                                    xitem = XmlHelper.SelectXElement(xVelocity, "Time");
                                                    if (xitem != null)
                                                    {
                                                        DateTime time = XmlHelper.XmlToDateTime(xitem.Value);
                                                        measurement.PassagesList.PassageItems[index].SectionsList.SectionItems[sectionIndex].VelocitiesList.VelocityItems[velocityIndex].DateTime = time;
                                                        if (getMeasurementStartAndEnd)
                                                        {
                                                            if (!time.Equals(ValueConstants.DEFAULT_DATETIME))
                                                            {
                                                                // Builds the passage range from velocity times,
                                                                // skipping DEFAULT_DATETIME. For example, times
                                                                // 10:02, 10:00 and 10:05 give a start of 10:00
                                                                // (first set from the default, then lowered) and an
                                                                // end of 10:05 (raised twice).
                                                                if (measurement.PassagesList.PassageItems[index].DateTimeStart.Equals(ValueConstants.DEFAULT_DATETIME) || (measurement.PassagesList.PassageItems[index].DateTimeStart > time))
                                                                {
                                                                    measurement.PassagesList.PassageItems[index].DateTimeStart = time;
                                                                }

                                                                if (measurement.PassagesList.PassageItems[index].DateTimeEnd.Equals(ValueConstants.DEFAULT_DATETIME) || (measurement.PassagesList.PassageItems[index].DateTimeEnd < time))
                                                                {
                                                                    measurement.PassagesList.PassageItems[index].DateTimeEnd = time;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    velocityIndex++;
                                                }
                                            }
                                        }

                                        sectionIndex++;
                                    }
                                }
                            }

                            index++;
                        }
                    }
                }

                // After loading, the first passage is selected and each passage's section list is
                // set to its first section. This is skipped when there are no passages, so
                // SelectedIndex 0 is never set on an empty passage list.
                if (measurement.PassagesList.PassageItems.Count > 0)
                {
                    measurement.PassagesList.SelectedIndex = 0;
                    foreach (ProfilerPassageObject passage in measurement.PassagesList.PassageItems)
                    {
                        passage.SectionsList.SelectedIndex = 0;
                    }
                }

                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        #endregion Methods (load)

        #region Methods (Info Load)

        /// <summary>
        /// Loads only the header of a measurement file into an info object: ID, creation time,
        /// station info, picture and, for the newer layout, mean result values. The root checks and
        /// the layout dispatch match LoadMeasurementXmlFile. Passages, profile and velocities are
        /// not read.
        /// </summary>
        internal static int LoadMeasurementInfoXmlFile(string filename, ProfilerMeasurementInfoObject measurementinfo)
        {
            // Prüfen ob die Datei existiert
            if (!FileHelper.FileExists(filename))
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_NOT_EXIST;
            }

            // Xml Datei Laden
            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
            }

            // Lesen des XML Inhalts
            XElement xroot = xdoc.Root;
            if (xroot == null)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
            }

            bool oldFormat = false;
            if (xroot.Name != "RPMeasurement")
            {
                if ((xroot.Name != "Profiler") && (xroot.Name != "CableWay"))
                {
                    return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
                }

                oldFormat = true;
            }

            int result;
            if (oldFormat)
            {
                // Old-layout files give only ID, time and site data here, since their Values block
                // is not read.
                result = LoadMeasurementOldInfoXml(xroot, measurementinfo);
            }
            else
            {
                result = LoadMeasurementInfoXml(xroot, measurementinfo);
            }

            if (result == (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE)
            {
                // As in the full load, FileName and the file-name location fallback apply only
                // after a successful parse. With an all-empty station, "run7.xml" becomes the
                // location.
                measurementinfo.FileName = filename;

                if (oldFormat)
                {
                    if (string.IsNullOrEmpty(measurementinfo.StationInfo.StationID) && string.IsNullOrEmpty(measurementinfo.StationInfo.Location) && string.IsNullOrEmpty(measurementinfo.StationInfo.Water))
                    {
                        measurementinfo.StationInfo.Location = Path.GetFileName(measurementinfo.FileName);
                    }
                }

                // OldFormat is set only on success, so after a failed load it keeps its prior
                // value.
                measurementinfo.OldFormat = oldFormat;
            }

            return result;
        }

        /// <summary>
        /// Reads header data straight from the RPMeasurement root: ID, Creation, station info,
        /// parameters and result means. It stops with the station loader's code when that fails,
        /// and the codes of the parameter and result readers are not checked.
        /// </summary>
        private static int LoadMeasurementInfoXml(XElement xroot, ProfilerMeasurementInfoObject measurementinfo)
        {
            if (xroot != null)
            {
                XElement xmeasurement = xroot;
                if (xmeasurement != null)
                {
                    // ID
                    XElement xitem = XmlHelper.SelectXElement(xmeasurement, "ID");
                    if (xitem != null)
                    {
                        measurementinfo.ID = XmlHelper.XmlToGuid(xitem.Value);
                    }

                    // Creation
                    xitem = XmlHelper.SelectXElement(xmeasurement, "Creation");
                    if (xitem != null)
                    {
                        measurementinfo.CreationTime = XmlHelper.XmlToDateTime(xitem.Value);
                    }

                    // StationInfo
                    int result = XmlDatabaseStationLoad.LoadStationInfoXml(xmeasurement, measurementinfo.StationInfo);
                    // A station failure returns before Picture and Values are read, though ID and
                    // CreationTime may already be set.
                    if (result != (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE)
                    {
                        return result;
                    }

                    // Parameter
                    LoadMeasurementInfoParameterXml(xmeasurement, measurementinfo);

                    // Resultate
                    LoadMeasurementInfoResultXml(xmeasurement, measurementinfo);

                    return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
                }
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        /// <summary>
        /// Old-layout header reader. It takes the time and title from Info and the station fields
        /// from Site, and uses the title as location only when StationID, Location and Water are
        /// all empty. It has no failure path once the root is non-null.
        /// </summary>
        private static int LoadMeasurementOldInfoXml(XElement xroot, ProfilerMeasurementInfoObject measurementinfo)
        {
            if (xroot != null)
            {
                string title = string.Empty;
                // As in the full old-format load, a new Guid is generated on each read, so the
                // info object's ID does not match across loads of the same file.
                measurementinfo.ID = Guid.NewGuid();

                XElement xmeasurement = XmlHelper.SelectXElement(xroot, "Info");
                if (xmeasurement != null)
                {
                    XElement xitem = XmlHelper.SelectXElement(xmeasurement, "Time");
                    if (xitem != null)
                    {
                        measurementinfo.CreationTime = XmlHelper.XmlToDateTime(xitem.Value);
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Title");
                    if (xitem != null)
                    {
                        title = xitem.Value;
                    }
                }

                xmeasurement = XmlHelper.SelectXElement(xroot, "Site");
                if (xmeasurement != null)
                {
                    XElement xitem = XmlHelper.SelectXElement(xmeasurement, "ID");
                    if (xitem != null)
                    {
                        measurementinfo.StationInfo.StationID = xitem.Value;
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Name");
                    if (xitem != null)
                    {
                        measurementinfo.StationInfo.Location = xitem.Value;
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Water");
                    if (xitem != null)
                    {
                        measurementinfo.StationInfo.Water = xitem.Value;
                    }

                    xitem = XmlHelper.SelectXElement(xmeasurement, "Site");
                    if (xitem != null)
                    {
                        measurementinfo.StationInfo.Site = xitem.Value;
                    }
                }

                // Prüfung auf Ergänzung der Stationsinformationen
                if (!string.IsNullOrEmpty(title))
                {
                    if (string.IsNullOrEmpty(measurementinfo.StationInfo.StationID) && string.IsNullOrEmpty(measurementinfo.StationInfo.Location) && string.IsNullOrEmpty(measurementinfo.StationInfo.Water))
                    {
                        measurementinfo.StationInfo.Location = title;
                    }
                }

                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        /// <summary>
        /// Reads the picture and a second set of station info from the Param block of the newer
        /// layout. Given the RPMeasurement root, it first looks up the Param child.
        /// </summary>
        private static int LoadMeasurementInfoParameterXml(XElement xroot, ProfilerMeasurementInfoObject measurementinfo)
        {
            if (xroot != null)
            {
                XElement xelement = xroot;
                if (xelement.Name != "Param")
                {
                    xelement = XmlHelper.SelectXElement(xroot, "Param");
                }

                // Picture
                XElement xitem = XmlHelper.SelectXElement(xelement, "Picture");
                // Only a non-empty picture replaces the current value; an empty element leaves it
                // unchanged.
                if ((xitem != null) && !string.IsNullOrEmpty(xitem.Value))
                {
                    measurementinfo.Picture = xitem.Value;
                }

                // Station info is loaded again here with Param as the base element, on top of what
                // LoadMeasurementInfoXml already loaded from the root. Any station values found
                // under Param are therefore written after those from the root.
                int result = XmlDatabaseStationLoad.LoadStationInfoXml(xelement, measurementinfo.StationInfo);
                if (result != (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE)
                {
                    return result;
                }

                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }

            return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
        }

        // Headerinformationen des Abflussmessung aus der Xml Datei laden
        // ===============================================================
        private static int LoadMeasurementInfoResultXml(XElement xelement, ProfilerMeasurementInfoObject measurementinfo)
        {
            // Headerinformationen für den Abflussmessung Results aus der Xml Datei laden
            // ------------------------------------------------------------------------
            XElement xitem = XmlHelper.SelectXElement(xelement, "Values");
            // Result means come from a Values element under the root. Without it, DischargeMean,
            // WaterLevelMean and ProfileLevelMean all keep their prior values and the method still
            // reports success.
            if (xitem != null)
            {
                // Abflussmittelwert laden
                XElement xmean = XmlHelper.SelectXElement(xitem, "Discharge");
                if (xmean != null)
                {
                    measurementinfo.DischargeMean = XmlHelper.XmlToFloat(xmean.Value);
                }

                // Wasserstandsmittelwert laden
                xmean = XmlHelper.SelectXElement(xitem, "ZPos");
                if (xmean != null)
                {
                    measurementinfo.WaterLevelMean = XmlHelper.XmlToFloat(xmean.Value);
                }

                // WaterLevel is read after ZPos and overwrites it. With ZPos 412.3 and WaterLevel
                // 412.5, for example, WaterLevelMean ends as 412.5, while ZPos is used only when
                // WaterLevel is missing.
                xmean = XmlHelper.SelectXElement(xitem, "WaterLevel");
                if (xmean != null)
                {
                    measurementinfo.WaterLevelMean = XmlHelper.XmlToFloat(xmean.Value);
                }

                // Referenzpegelmittelwert laden
                xmean = XmlHelper.SelectXElement(xitem, "ProfileLevel");
                if (xmean != null)
                {
                    // ProfileLevel is read into ProfileLevelMean on its own and does not interact
                    // with the water level values.
                    measurementinfo.ProfileLevelMean = XmlHelper.XmlToFloat(xmean.Value);
                }
            }

            return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
        }

        #endregion Methods (Info Load)

        #region Methods (Replace)

        /// <summary>
        /// Ersetzt die Stationsinformationen in einer Messungsdatei
        /// und speichert die Datei
        /// </summary>
        /// <param name="filename">Dateiname der Abflussmessung</param>
        /// <param name="station">Neue Stationsinformationen</param>
        /// <returns>Rückgabe des Resultat</returns>
        internal static int ReplaceMeasurementStation(string filename, DatabaseStationObject station)
        {
            // Prüfen ob die Datei existiert
            if (!FileHelper.FileExists(filename))
            {
                // The same existence check and return code as the load methods, so callers can
                // handle all three the same way.
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_NOT_EXIST;
            }

            // Xml Datei Laden
            XDocument doc = XmlHelper.OpenXmlFile(filename);
            if (doc == null)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
            }

            // Lesen des XML Inhalts
            XElement xroot = doc.Root;
            if (xroot == null)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
            }

            // The same root check as the loaders. An unknown root returns before anything is
            // changed, so the file on disk stays as it was.
            if (xroot.Name != "RPMeasurement")
            {
                if ((xroot.Name != "Profiler") && (xroot.Name != "CableWay"))
                {
                    return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
                }
            }

            // The station block is replaced in the in-memory document by the station save helper,
            // for either layout. Its failure is reported as a load error, and the file is not
            // written.
            if (XmlDatabaseStationSave.ReplaceStationXml(xroot, station) != (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_LOAD;
            }

            // Speichern der Xml Datei
            try
            {
                // Only the store step is wrapped in try/catch. Any exception while writing becomes
                // ERROR_PROFILER_MEASUREMENT_FILE_SAVE, and success is returned only after
                // StoreXmlFile completes.
                XmlHelper.StoreXmlFile(doc, filename);
                return (int)ProfilerMeasurementError.PROFILER_MEASUREMENT_SUCCESS_NONE;
            }
            catch (Exception)
            {
                return (int)ProfilerMeasurementError.ERROR_PROFILER_MEASUREMENT_FILE_SAVE;
            }
        }

        #endregion Methods (Replace)
    }
}
