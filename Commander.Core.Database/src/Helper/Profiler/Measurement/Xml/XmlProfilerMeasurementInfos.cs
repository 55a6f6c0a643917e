/*
 * Keeps an index of profiler measurement entries in one XML file, whose path comes from the
 * configuration object, with root "RPMeasurementInfos", an "Info" header and a "MeasurementInfos"
 * list of "Item" elements. The full save rebuilds the file from a dictionary keyed by measurement
 * ID. The full load reads the items back, rebuilds each stored bare file name into a path under a
 * station or attached folder, and keeps only entries whose file exists. The two station-activity
 * methods touch only the Lists/Station/Active flag of items already in that file: one copies the
 * flags into a filled dictionary, the other rewrites them in place. Public methods return an Int32
 * status, 0 for success and negative values for failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.Profiler;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.Profiler.Measurement.Xml
{
    public class XmlProfilerMeasurementInfos
    {
        /// <summary>
        /// Builds a new document from scratch, so whatever the file held before is replaced,
        /// including items and activity flags not present in the dictionary. Items are written in
        /// the dictionary's enumeration order. Exceptions while building the document are not
        /// caught; only a failed write becomes -10.
        /// </summary>
        public static Int32 XmlSaveInfos(Dictionary<Guid, ProfilerMeasurementInfoObject> measurementinfoobjects)
        {
            String filename = ConfigObject.Instance.MelvatoDataProfilerMeasurementsFile;
            XDocument xdoc = new XDocument();
            XElement xroot = new XElement("RPMeasurementInfos");
            xdoc.Add(xroot);

            // Resolved from the MvvmCross IoC container, so IUIEnvironment must be registered
            // before saving; it supplies only the header's assembly name and version text.
            IUIEnvironment epost = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            
            XElement xelement = xroot.AddXElement("Info");
            // The load methods read this header neither for the format version nor for anything
            // else.
            xelement.AddXElement("Version", "2.0.0");
            // Local time is written here, not UTC.
            xelement.AddXElement("Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            xelement.AddXElement("Info", epost.AssemblyName() + " " + epost.AssemblyVersion());

            // From here on xelement is the list container, and each XmlSaveMeasurementInfo call
            // appends one Item under it.
            xelement = xroot.AddXElement("MeasurementInfos");
            foreach (KeyValuePair<Guid, ProfilerMeasurementInfoObject> measurementinfoobject in measurementinfoobjects)
            {
                XmlSaveMeasurementInfo(xelement, measurementinfoobject.Value);
            }

            try 
            {
                xdoc.StoreXmlFile(filename);
            }
            catch
            {
                // The exception is swallowed and only this code reaches the caller.
                return -10;
            }

            return 0;
        }

        /// <summary>
        /// Writes one Item element. The File attribute keeps only the file name part:
        /// "C:\data\st1\m.xml" is stored as "m.xml", and XmlLoadInfos later rebuilds the directory
        /// from station data.
        /// </summary>
        private static void XmlSaveMeasurementInfo(XElement xroot, ProfilerMeasurementInfoObject measurementinfo)
        {
            XElement xelement = xroot.AddXElement("Item");
            xelement.AddXAttribute("File", Path.GetFileName(measurementinfo.FileName));

            XElement xelement0 = xelement.AddXElement("Info");
            xelement0.AddXElement("Creation", measurementinfo.CreationTime.DateTimeToXml());
            xelement0.AddXElement("ID", measurementinfo.ID.GuidToXml());
            // "Old" is written only when the flag is true, so on load an absent element leaves the
            // value a new ProfilerMeasurementInfoObject starts with.
            if (measurementinfo.OldFormat)
            {
                xelement0.AddXElement("Old", measurementinfo.OldFormat.BooleanToXml());
            }
            // The picture is also stored as a bare name, but on load it is assigned as read, with
            // no directory put in front.
            xelement0.AddXElement("Picture", Path.GetFileName(measurementinfo.Picture));

            xelement0 = xelement.AddXElement("Station");
            // StationInfo must be non-null here. These four strings are what XmlLoadInfos uses to
            // find the station folder again.
            xelement0.AddXElement("ID", measurementinfo.StationInfo.StationID);
            xelement0.AddXElement("Location", measurementinfo.StationInfo.Location);
            xelement0.AddXElement("Water", measurementinfo.StationInfo.Water);
            xelement0.AddXElement("Site", measurementinfo.StationInfo.Site);

            xelement0 = xelement.AddXElement("Result");
            // Means go through FloatToXml, and XmlLoadMeasurementInfo reads them back with
            // XmlToFloat.
            xelement0.AddXElement("Discharge", measurementinfo.DischargeMean.FloatToXml());
            xelement0.AddXElement("WaterLevel", measurementinfo.WaterLevelMean.FloatToXml());
            xelement0.AddXElement("ProfileLevel", measurementinfo.ProfileLevelMean.FloatToXml());
            
            // The Lists element exists only when the rating-curve module is enabled at save time.
            // The activity methods skip items without it, so those items load as active and their
            // flag cannot be updated in place.
            if (ConfigSession.Instance.ModuleRatingCurveActivations)
            {
                xelement0 = xelement.AddXElement("Lists");    
                xelement0.AddXElement("Station").AddXElement("Active", measurementinfo.StationListActive.BooleanToXml());
            }
        }

        /// <summary>
        /// Appends to the given dictionary without clearing it. Returns -14 when the file is
        /// missing and -13 when it cannot be opened or has the wrong root. Otherwise it returns 0,
        /// even when no items were added.
        /// </summary>
        public static Int32 XmlLoadInfos(Dictionary<Guid, ProfilerMeasurementInfoObject> measurementinfoobjects)
        {
            String filename = ConfigObject.Instance.MelvatoDataProfilerMeasurementsFile;

            if (!FileHelper.FileExists(filename))
            {
                return -14;
            }

            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return -13;
            }

            XElement xroot = xdoc.Root;
            if (xroot == null)
            {
                return -13;
            }

            // The root name check keeps other XML files from being read as measurement indexes.
            if (xroot.Name != "RPMeasurementInfos")
            {
                return -13;
            }

            // A file without the list element is not an error; the method returns 0 and adds
            // nothing.
            XElement xroot0 = xroot.SelectXElement("MeasurementInfos");
            if (xroot0 != null)
            {
                foreach (XElement xelement in xroot0.Elements())
                {
                    // Children not named "Item" come back as null and are ignored.
                    ProfilerMeasurementInfoObject measurementinfo = XmlLoadMeasurementInfo(xelement);

                    if (measurementinfo != null)
                    {
                        // A stored bare name is rebuilt with the folder of the station found in
                        // the database. If no station is found, the attached folder is used
                        // instead. If neither exists, the name stays bare and is checked as
                        // stored.
                        if (!String.IsNullOrEmpty(measurementinfo.FileName))
                        {
                            // Get Filename from station directory
                            DatabaseStationObject stationinfo = MelvatoDataHelpers.Station(measurementinfo.StationInfo);
                            if (stationinfo != null)
                            {
                                // The folder depends on the station, the profiler program and the
                                // measurement's data type, so DataType must already be set on the
                                // loaded object.
                                String mdataft = MelvatoDataHelpers.Folder(stationinfo, ProgramSession.Profiler, measurementinfo.DataType);
                                measurementinfo.FileName = Path.Combine(mdataft, measurementinfo.FileName);
                            }
                            // Get Filename from attached directory
                            else if (!String.IsNullOrEmpty(measurementinfo.StationInfo.Folder))
                            {
                                String folder = MelvatoDataHelpers.Folder(measurementinfo.StationInfo.Folder, ProgramSession.Profiler, measurementinfo.DataType);
                                measurementinfo.FileName = Path.Combine(folder, measurementinfo.FileName);
                            }
                        }
                        else
                        {
                            // old entries without filename
                            measurementinfo.FileName = XmlProfilerMeasurementHelper.XmlFilename(measurementinfo, false);
                        }

                        // Entries whose rebuilt file does not exist are dropped silently. If this
                        // dictionary is later passed to XmlSaveInfos, those items are no longer
                        // written to the index.
                        if (!String.IsNullOrEmpty(measurementinfo.FileName) && FileHelper.FileExists(measurementinfo.FileName))
                        {
                            // Dictionary.Add throws on a duplicate key, so two items with the same
                            // ID, or an ID already present in the passed dictionary, end the load
                            // with an exception.
                            measurementinfoobjects.Add(measurementinfo.ID, measurementinfo);
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Every child element is optional; a missing one leaves the field at the default of a new
        /// ProfilerMeasurementInfoObject, whose StationInfo must therefore not be null.
        /// </summary>
        private static ProfilerMeasurementInfoObject XmlLoadMeasurementInfo(XElement xroot)
        {
            if (xroot.Name == "Item")
            {
                ProfilerMeasurementInfoObject measurementinfo = new ProfilerMeasurementInfoObject();

                XAttribute xattribute = xroot.SelectXAttribute("File");
                if (xattribute != null)
                {
                    measurementinfo.FileName = xattribute.Value;
                }

                XElement xroot0 = xroot.SelectXElement("Info");
                if (xroot0 != null)
                {
                    XElement xelement = xroot0.SelectXElement("Creation");
                    if (xelement != null)
                    {
                        measurementinfo.CreationTime = xelement.Value.XmlToDateTime();
                    }

                    xelement = xroot0.SelectXElement("ID");
                    if (xelement != null)
                    {
                        measurementinfo.ID = xelement.Value.XmlToGuid();
                    }

                    xelement = xroot0.SelectXElement("Old");
                    if (xelement != null)
                    {
                        measurementinfo.OldFormat = xelement.Value.XmlToBoolean();
                    }

                    xelement = xroot0.SelectXElement("Picture");
                    if (xelement != null)
                    {
                        // An empty Picture element is ignored and the default picture value is
                        // kept.
                        if (!String.IsNullOrEmpty(xelement.Value))
                        {
                            measurementinfo.Picture = xelement.Value;
                        }
                    }
                }

                xroot0 = xroot.SelectXElement("Station");
                if (xroot0 != null)
                {
                    XElement xelement = xroot0.SelectXElement("ID");
                    if (xelement != null)
                    {
                        measurementinfo.StationInfo.StationID = xelement.Value;
                    }

                    xelement = xroot0.SelectXElement("Location");
                    if (xelement != null)
                    {
                        measurementinfo.StationInfo.Location = xelement.Value;
                    }

                    xelement = xroot0.SelectXElement("Water");
                    if (xelement != null)
                    {
                        measurementinfo.StationInfo.Water = xelement.Value;
                    }

                    xelement = xroot0.SelectXElement("Site");
                    if (xelement != null)
                    {
                        measurementinfo.StationInfo.Site = xelement.Value;
                    }
                }

                xroot0 = xroot.SelectXElement("Result");
                if (xroot0 != null)
                {
                    XElement xelement = xroot0.SelectXElement("Discharge");
                    if (xelement != null)
                    {
                        measurementinfo.DischargeMean = xelement.Value.XmlToFloat();
                    }

                    xelement = xroot0.SelectXElement("WaterLevel");
                    if (xelement != null)
                    {
                        measurementinfo.WaterLevelMean = xelement.Value.XmlToFloat();
                    }

                    xelement = xroot0.SelectXElement("ProfileLevel");
                    if (xelement != null)
                    {
                        measurementinfo.ProfileLevelMean = xelement.Value.XmlToFloat();
                    }
                }


                // The Active flag is read only while the rating-curve module is enabled; otherwise
                // StationListActive keeps its default.
                if (ConfigSession.Instance.ModuleRatingCurveActivations)
                {
                    xroot0 = xroot.SelectXElement("Lists");
                    if (xroot0 != null)
                    {
                        XElement xroot1 = xroot0.SelectXElement("Station");
                        if (xroot1 != null)
                        {
                            XElement xelement = xroot1.SelectXElement("Active");
                            if (xelement != null)
                            {
                                measurementinfo.StationListActive = xelement.Value.XmlToBoolean();
                            }
                        }
                    }
                }
                
                return measurementinfo;
            }
            return null;
        }

        /// <summary>
        /// Copies activity flags from the file onto entries already in the dictionary, whatever the
        /// module setting. Returns -1050 for an empty dictionary, -11 when the file cannot be
        /// opened, -13 for a missing or foreign root, and 0 otherwise. No file-existence check is
        /// made beforehand.
        /// </summary>
        public static Int32 XmlLoadInfosStationActivity(Dictionary<Guid, ProfilerMeasurementInfoObject> measurementinfoobjects)
        {
            if (measurementinfoobjects.Count < 1)
            {
                return -1050;
            }

            XDocument xdoc = XmlHelper.OpenXmlFile(ConfigObject.Instance.MelvatoDataProfilerMeasurementsFile);
            if (xdoc == null)
            {
                return -11;
            }

            XElement xroot = xdoc.Root;
            if (xroot == null)
            {
                return -13;
            }

            if (xroot.Name != "RPMeasurementInfos")
            {
                return -13;
            }

            // Flags are collected by ID first, so that each dictionary entry then needs just one
            // lookup.
            Dictionary<Guid, Boolean> activestations = new Dictionary<Guid, Boolean>();

            XElement xroot0 = xroot.SelectXElement("MeasurementInfos");
            if (xroot0 != null)
            {
                foreach (XElement xelement in xroot0.Elements())
                {
                    // An item counts only when it has both the full Lists/Station/Active path and
                    // Info/ID. A duplicate ID in the file makes Add throw.
                    XElement xroot1 = xelement.SelectXElement("Lists");
                    if (xroot1 != null)
                    {
                        xroot1 = xroot1.SelectXElement("Station");
                        if (xroot1 != null)
                        {
                            xroot1 = xroot1.SelectXElement("Active");
                            if (xroot1 != null)
                            {
                                XElement xroot2 = xelement.SelectXElement("Info");
                                if (xroot2 != null)
                                {
                                    xroot2 = xroot2.SelectXElement("ID");
                                    if (xroot2 != null)
                                    {
                                        activestations.Add(xroot2.Value.XmlToGuid(), xroot1.Value.XmlToBoolean());
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Entries with no flag in the file, such as items saved while the module was off, are
            // set to active.
            foreach (KeyValuePair<Guid, ProfilerMeasurementInfoObject> measurementinfoobject in measurementinfoobjects)
            {
                if (activestations.ContainsKey(measurementinfoobject.Key))
                {
                    measurementinfoobject.Value.StationListActive = activestations[measurementinfoobject.Key];
                }
                else
                {
                    measurementinfoobject.Value.StationListActive = true;
                }
            }

            return 0;
        }

        /// <summary>
        /// Updates activity flags in the existing file instead of regenerating it, so the other
        /// item data stays as stored. Returns -1050 for an empty dictionary, -11 when the file
        /// cannot be opened and -13 for a missing or foreign root.
        /// </summary>
        public static Int32 XmlSaveInfosStationActivity(Dictionary<Guid, ProfilerMeasurementInfoObject> measurementinfoobjects)
        {
            Dictionary<Guid, Boolean> activestations = new Dictionary<Guid, Boolean>();
            foreach (KeyValuePair<Guid, ProfilerMeasurementInfoObject> measurementinfoobject in measurementinfoobjects)
            {
                // Copying into a Guid-to-Boolean map lets each XML item be matched by its ID
                // alone.
                activestations.Add(measurementinfoobject.Key, measurementinfoobject.Value.StationListActive);
            }

            if (activestations.Count < 1)
            {
                return -1050;
            }

            String filename = ConfigObject.Instance.MelvatoDataProfilerMeasurementsFile;

            XDocument xdoc = XmlHelper.OpenXmlFile(filename);
            if (xdoc == null)
            {
                return -11;
            }

            XElement xroot = xdoc.Root;
            if (xroot == null)
            {
                return -13;
            }

            if (xroot.Name != "RPMeasurementInfos")
            {
                return -13;
            }

            XElement xroot0 = xroot.SelectXElement("MeasurementInfos");
            if (xroot0 != null)
            {
                foreach (XElement xelement in xroot0.Elements())
                {
                    XElement xroot1 = xelement.SelectXElement("Info");
                    if (xroot1 != null)
                    {
                        xroot1 = xroot1.SelectXElement("ID");
                        if (xroot1 != null)
                        {
                            Guid id = xroot1.Value.XmlToGuid();

                            // Items whose ID is not in the dictionary are left unchanged. Matching
                            // items without an Active element do not get one, so their flag is not
                            // saved.
                            if (activestations.ContainsKey(id))
                            {
                                XElement xroot2 = xelement.SelectXElement("Lists");
                                if (xroot2 != null)
                                {
                                    xroot2 = xroot2.SelectXElement("Station");
                                    if (xroot2 != null)
                                    {
                                        xroot2 = xroot2.SelectXElement("Active");
                                        if (xroot2 != null)
                                        {
                                            // Only the element text is replaced; the rest of the
                                            // item stays as loaded.
                                            xroot2.Value = activestations[id].BooleanToXml();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // This write is not wrapped in try, so storage errors reach the caller as exceptions
            // rather than as a status code.
            xdoc.StoreXmlFile(filename);

            return 0;
        }
    }
}
