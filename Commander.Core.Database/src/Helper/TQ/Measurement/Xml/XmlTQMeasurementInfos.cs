/*
 * Reads and writes one collection XML file, whose path comes from the configuration. It lists one
 * Item per TQ measurement: its file name, basic info, station, results and, when the rating-curve
 * module is on, a Lists/Station/Active flag. XmlSaveInfos rebuilds the whole file from a
 * dictionary. XmlLoadInfos parses it back, turns stored bare file names into full paths and keeps
 * only measurements whose file exists. The two station-activity methods read or rewrite just the
 * Active flags of an existing file, matching items by their Info/ID. All public methods return 0
 * on success and a negative code otherwise.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Base.Helpers.Database;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.TQ.Measurement.Xml
{
    /// <summary>
    /// xml helper of basic measurement infos
    /// </summary>
    public class XmlTQMeasurementInfos
    {
        /// <summary>
        /// Save dictionary of measurement infos to xml
        /// </summary>
        /// <param name="measurementinfoobjects">dictionary of measurement infos</param>
        /// <returns>error code, 0=nom ; &lt;0 is an error</returns>
        public static int XmlSaveInfos (Dictionary<Guid, TQMeasurementInfoObject> measurementinfoobjects)
        {
            // The same configured path is used by all four public methods, so they all operate on
            // one file.
            string path = ConfigObject.Instance.MelvatoDataTQMeasurementsFile; // get collection path
            XDocument xdoc = new XDocument(); //new xml document
            XElement xroot = new XElement(XmlTQMeasurementConstants.XML_ROOT_MEASUREMENTINFOS); //new root node
            xdoc.Add(xroot);

            // write info tag informations
            IUIEnvironment env = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            // Header block: a fixed format version "2.1.1", the local write time, and a nested
            // Info child with the running assembly's name and version.
            XElement xinfo = XmlHelper.AddXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENT_INFO);
            XmlHelper.AddXElement(xinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_VERSION, "2.1.1"); // version
            XmlHelper.AddXElement(xinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_TIME, ValueHelper.DateTimeToISO8601(DateTime.Now));// creation time
            XmlHelper.AddXElement(xinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_INFO, env.AssemblyName() + " " + env.AssemblyVersion()); // info

            //infos of measurement
            xinfo = XmlHelper.AddXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_MEASUREMENTINFOS);
            // Only the values are written; the dictionary keys are not stored. The item IDs come
            // from each info object.
            foreach (KeyValuePair<Guid, TQMeasurementInfoObject> item in measurementinfoobjects)
            {
                XmlSaveMeasurementInfo(xinfo, item.Value);
            }

            // save xml file
            try
            {
                // Any exception while storing is swallowed and reported as -10; the document built
                // in memory is discarded.
                XmlHelper.StoreXmlFile(xdoc, path);
            }catch{
                return -10; //io exception               
            }
            return 0;
        }

        private static void XmlSaveMeasurementInfo(XElement xroot, TQMeasurementInfoObject measurementinfo)
        {
            // Only the file name without its directory is stored. XmlLoadInfos rebuilds the
            // directory from the station folder.
            XElement ximinfo = XmlHelper.AddXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_ITEM); // add measurement info to one xml document of all infos
            XmlHelper.AddXAttribute(ximinfo, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_FILENAME, Path.GetFileName(measurementinfo.FileName)); // filename attribute
            XElement xinfo = XmlHelper.AddXElement(ximinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_INFO); // info node
            
            XmlHelper.AddXElement(xinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_CREATION, XmlHelper.DateTimeToXml(measurementinfo.CreationTime));// creationtime
            XmlHelper.AddXElement(xinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_ID, XmlHelper.GuidToXml(measurementinfo.ID)); // id
            XmlHelper.AddXElement(xinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_COPY, XmlHelper.BooleanToXml(measurementinfo.Copy)); // copy
            // These literal element names are not in the constants class. They must match the
            // strings XmlLoadMeasurementInfo looks for.
            XmlHelper.AddXElement(xinfo, "MeasurementMode", XmlHelper.EnumToXml<TQMeasurementModes>(measurementinfo.TQMeasurementMode)); // measurement mode
            XmlHelper.AddXElement(xinfo, "InjectionMode", XmlHelper.EnumToXml<TQInjectionModes>(measurementinfo.InjectionMode)); // injection mode
            // One Item child per amplifier type, in list order. An empty list leaves an empty
            // AmplifierType element.
            XElement node = XmlHelper.AddXElement(xinfo, "AmplifierType");
            foreach (TQAmplifierTypes item in measurementinfo.AmplifierTypes)
            {
                XmlHelper.AddXElement(node, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_ITEM, XmlHelper.EnumToXml<TQAmplifierTypes>(item));
            }

            // write the station info
            XElement xstation = XmlHelper.AddXElement(ximinfo, "Station");// station node
            // These values are read back as raw strings into MeasurementSetupInfo.StationInfo.
            XmlHelper.AddXElement(xstation, XmlTQMeasurementConstants.XML_MEASUREMENT_ID, measurementinfo.StationID);// id
            XmlHelper.AddXElement(xstation, "Location", measurementinfo.Location);// location
            XmlHelper.AddXElement(xstation, "Water", measurementinfo.Water);// water
            XmlHelper.AddXElement(xstation, "Site", measurementinfo.Site);// site

            // write the measurement results 
            XElement xresult = XmlHelper.AddXElement(ximinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_RESULT);// result node
            XmlHelper.AddXElement(xresult, XmlTQMeasurementConstants.XML_MEASUREMENT_DISCHARGE, XmlHelper.FloatToXml(measurementinfo.DischargeMean)); // discharge result
            XmlHelper.AddXElement(xresult, XmlTQMeasurementConstants.XML_MEASUREMENT_WATERLEVEL, XmlHelper.FloatToXml(measurementinfo.WaterLevel)); // waterlevel result

            //lists
            if (ConfigSession.Instance.ModuleRatingCurveActivations)
            {
                XElement xlists = XmlHelper.AddXElement(ximinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_LISTS);
                XElement xlist = XmlHelper.AddXElement(xlists, "Station");
                XmlHelper.AddXElement(xlist, XmlTQMeasurementConstants.XML_MEASUREMENT_ACTIVE, XmlHelper.BooleanToXml(measurementinfo.StationListActive));
            }
        }

        /// <summary>
        /// Load the xml file and parse for the infos
        /// </summary>
        /// <param name="measurementinfoobjects">the dictionary of measurement infos</param>
        /// <returns>error code, 0=nom ; &lt;0 is an error</returns>
        public static int XmlLoadInfos(Dictionary<Guid, TQMeasurementInfoObject> measurementinfoobjects)
        {
            string path = ConfigObject.Instance.MelvatoDataTQMeasurementsFile; // get collection path

            // check if file exist
            if (!FileHelper.FileExists(path))
            {
                // -14 is returned before any parsing; the dictionary is left untouched.
                return -14; // file not exist
            }
            
            XDocument xdoc = XmlHelper.OpenXmlFile(path); // load xml data
            if (xdoc == null)
            {
                // -13 covers three cases: no document, no root, and a root with the wrong name.
                return -13; // no xml file
            }
            XElement xroot = xdoc.Root; // get node root
            if (xroot == null)
            {
                return -13; // xml root not exists
            }
            if (xroot.Name != XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_MEASUREMENTINFOS)
            {
                return -13; // wrong xml collection
            }
            
            // parse measurement infos
            XElement xmeasurementinfos = XmlHelper.SelectXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_MEASUREMENTINFOS);
            // If the inner MeasurementInfos element is missing, the method still returns 0 with
            // nothing added.
            if (xmeasurementinfos != null)
            {
                // Every child element is passed on. Non-Item elements come back null and are
                // skipped.
                foreach (var xitem in xmeasurementinfos.Elements())
                {
                    TQMeasurementInfoObject measurementinfo = XmlLoadMeasurementInfo(xitem);
                    if (measurementinfo != null)
                    {
                        // generate the filename + path, if not exist
                        if (!string.IsNullOrEmpty(measurementinfo.FileName))
                        {
                            DatabaseStationObject station = MelvatoDataHelpers.Station(measurementinfo.MeasurementSetupInfo.StationInfo);
                            if (station != null)
                            {
                                string folder = MelvatoDataHelpers.Folder(station, Melvato.Core.Common.Helpers.Program.ProgramSession.TQ, measurementinfo.DataType);
                                measurementinfo.FileName = Path.Combine(folder, measurementinfo.FileName);
                            }
                            else if(!string.IsNullOrEmpty(measurementinfo.MeasurementSetupInfo.StationInfo.Folder))
                            {
                                string folder = MelvatoDataHelpers.Folder(measurementinfo.MeasurementSetupInfo.StationInfo.Folder, Melvato.Core.Common.Helpers.Program.ProgramSession.TQ, measurementinfo.DataType);
                                measurementinfo.FileName = Path.Combine(folder, measurementinfo.FileName);
                            }
                        }
                        else
                        {
                            // Without a File attribute, the name is rebuilt from the creation time
                            // and ID. The overload used does not fall back to the folder string,
                            // so a missing station gives null. Rebuilding also creates the folder.
                            measurementinfo.FileName = XmlTQMeasurementHelper.XmlFilename(measurementinfo);
                        }
                        // only measurements that measurement exists will add to list
                        if (!string.IsNullOrEmpty(measurementinfo.FileName))
                        {
                            if (FileHelper.FileExists(measurementinfo.FileName))
                            {
                                // Dictionary.Add throws ArgumentException if two items share an
                                // ID, or if the passed dictionary already holds that ID.
                                measurementinfoobjects.Add(measurementinfo.ID, measurementinfo);
                            }
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns null unless the element is an Item. Otherwise it fills a new info object from
        /// whichever children exist; absent children leave the object's defaults.
        /// </summary>
        private static TQMeasurementInfoObject XmlLoadMeasurementInfo(XElement xroot)
        {
            if (xroot.Name == XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_ITEM)
            {
                TQMeasurementInfoObject measurementinfo = new TQMeasurementInfoObject();
                // Filename
                XAttribute xattr = XmlHelper.SelectXAttribute(xroot, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_FILENAME);
                // The attribute holds the bare file name written by XmlSaveMeasurementInfo.
                // XmlLoadInfos makes it a full path.
                if (xattr != null)
                {
                    measurementinfo.FileName = xattr.Value;
                }
                // measurement infos
                XElement xnode = XmlHelper.SelectXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENT_INFO);
                if (xnode != null)
                {
                    // creationtime
                    XElement xchild = XmlHelper.SelectXElement(xnode, XmlTQMeasurementConstants.XML_MEASUREMENT_CREATION);
                    if (xchild != null)
                    {
                        measurementinfo.CreationTime = XmlHelper.XmlToDateTime(xchild.Value);
                    }
                    // id
                    xchild = XmlHelper.SelectXElement(xnode, XmlTQMeasurementConstants.XML_MEASUREMENT_ID);
                    if (xchild != null)
                    {
                        measurementinfo.ID = XmlHelper.XmlToGuid(xchild.Value);
                    }
                    // copy
                    xchild = XmlHelper.SelectXElement(xnode, XmlTQMeasurementConstants.XML_MEASUREMENT_COPY);
                    if (xchild != null)
                    {
                        measurementinfo.Copy = XmlHelper.XmlToBoolean(xchild.Value);
                    }
                    // measurementmode
                    xchild = XmlHelper.SelectXElement(xnode, "MeasurementMode");
                    if (xchild != null)
                    {
                        // Mode, injection mode and amplifier types are set on
                        // MeasurementSetupInfo, while the save side reads them from the info
                        // object's own properties.
                        measurementinfo.MeasurementSetupInfo.TQMeasurementMode = XmlHelper.XmlToEnum<TQMeasurementModes>(xchild.Value);
                    }
                    // injectionmode
                    xchild = XmlHelper.SelectXElement(xnode, "InjectionMode");
                    if (xchild != null)
                    {
                        measurementinfo.MeasurementSetupInfo.InjectionMode = XmlHelper.XmlToEnum<TQInjectionModes>(xchild.Value);
                    }
                    // amplifier type
                    xchild = XmlHelper.SelectXElement(xnode, "AmplifierType");
                    if (xchild != null)
                    {
                        // Only Item children count. Each is appended to AmplifierTypes, so
                        // repeated values are kept in file order.
                        foreach (var item in xchild.Elements())
                        {
                            if (item.Name == XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_ITEM)
                            {
                                measurementinfo.MeasurementSetupInfo.AmplifierTypes.Add(XmlHelper.XmlToEnum<TQAmplifierTypes>(item.Value));
                            }
                        }
                    }
                }
                // station
                xnode = XmlHelper.SelectXElement(xroot, "Station");
                if (xnode != null)
                {
                    // station ID
                    XElement xchild = XmlHelper.SelectXElement(xnode, XmlTQMeasurementConstants.XML_MEASUREMENT_ID);
                    if (xchild != null)
                    {
                        // The station fields are copied verbatim. XmlLoadInfos later uses this
                        // StationInfo to look up the station and its folder.
                        measurementinfo.MeasurementSetupInfo.StationInfo.StationID = xchild.Value;
                    }
                    // location
                    xchild = XmlHelper.SelectXElement(xnode, "Location");
                    if (xchild != null)
                    {
                        measurementinfo.MeasurementSetupInfo.StationInfo.Location = xchild.Value;
                    }
                    // water
                    xchild = XmlHelper.SelectXElement(xnode, "Water");
                    if (xchild != null)
                    {
                        measurementinfo.MeasurementSetupInfo.StationInfo.Water = xchild.Value;
                    }
                    // site
                    xchild = XmlHelper.SelectXElement(xnode, "Site");
                    if (xchild != null)
                    {
                        measurementinfo.MeasurementSetupInfo.StationInfo.Site = xchild.Value;
                    }
                }
                // result
                xnode = XmlHelper.SelectXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENT_RESULT);
                if (xnode != null)
                {
                    // discharge
                    XElement xchild = XmlHelper.SelectXElement(xnode, XmlTQMeasurementConstants.XML_MEASUREMENT_DISCHARGE);
                    if (xchild != null)
                    {
                        // XmlToFloat mirrors the FloatToXml conversion used when saving.
                        measurementinfo.DischargeMean = XmlHelper.XmlToFloat(xchild.Value);
                    }
                    // waterlevel
                    xchild = XmlHelper.SelectXElement(xnode, XmlTQMeasurementConstants.XML_MEASUREMENT_WATERLEVEL);
                    if (xchild != null)
                    {
                        measurementinfo.WaterLevel = XmlHelper.XmlToFloat(xchild.Value);
                    }
                }
                // lists
                if (ConfigSession.Instance.ModuleRatingCurveActivations)
                {
                    // The Active flag is read only while the rating-curve module is on. Otherwise
                    // StationListActive keeps its default, whatever the file holds.
                    xnode = XmlHelper.SelectXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENT_LISTS);
                    if (xnode != null)
                    {
                        // station
                        XElement xchild = XmlHelper.SelectXElement(xnode, "Station");
                        if (xchild != null)
                        {
                            XElement xactive = XmlHelper.SelectXElement(xchild, XmlTQMeasurementConstants.XML_MEASUREMENT_ACTIVE);
                            if (xactive != null)
                            {
                                measurementinfo.StationListActive = XmlHelper.XmlToBoolean(xactive.Value);
                            }
                        }
                    }
                }
                return measurementinfo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Load the xml file and parse for the station active state
        /// </summary>
        /// <param name="measurementinfoobjects">the dictionary of measurement infos</param>
        /// <returns>error code, 0=nom ; &lt;0 is an error</returns>
        public static int XmlLoadInfosStationActivity(Dictionary<Guid, TQMeasurementInfoObject> measurementinfoobjects)
        {
            // empty list
            if(measurementinfoobjects.Count < 1){
                // An empty dictionary gives -1050 before the file is opened.
                return -1050;
            }

            // No separate existence check is done here. A null document is reported as -11, not
            // the -14 of XmlLoadInfos.
            XDocument xdoc = XmlHelper.OpenXmlFile(ConfigObject.Instance.MelvatoDataTQMeasurementsFile); // load xml data
            if (xdoc == null)
            {
                return -11; // no xml file
            }
            XElement xroot = xdoc.Root; // get node root
            if (xroot == null)
            {
                return -13; // xml root not exists
            }
            if (xroot.Name != XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_MEASUREMENTINFOS)
            {
                return -13; // wrong xml collection
            }

            // parse measurement infos
            Dictionary<Guid, bool> dactive = new Dictionary<Guid,bool>();
            // dactive collects ID to Active pairs, only from items that have both
            // Lists/Station/Active and Info/ID.
            XElement xcalculationinfos = XmlHelper.SelectXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_MEASUREMENTINFOS);
            if (xcalculationinfos != null)
            {
                foreach (var xitem in xcalculationinfos.Elements())
                {                    
                    // active list
                    XElement xlists = XmlHelper.SelectXElement(xitem, XmlTQMeasurementConstants.XML_MEASUREMENT_LISTS);
                    if (xlists != null)
                    {
                        XElement xlist = XmlHelper.SelectXElement(xlists, "Station");
                        if (xlist != null)
                        {
                            XElement xelement = XmlHelper.SelectXElement(xlist, XmlTQMeasurementConstants.XML_MEASUREMENT_ACTIVE);
                            if (xelement != null)
                            {
                                // id
                                XElement xmeasurementinfo = XmlHelper.SelectXElement(xitem, XmlTQMeasurementConstants.XML_MEASUREMENT_INFO);
                                if(xmeasurementinfo != null){
                                    XElement xl = XmlHelper.SelectXElement(xmeasurementinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_ID);
                                    if (xl != null){
                                        // A repeated measurement ID in the file makes
                                        // Dictionary.Add throw ArgumentException, which is not
                                        // caught here.
                                        dactive.Add(XmlHelper.XmlToGuid(xl.Value), XmlHelper.XmlToBoolean(xelement.Value)); // measurement id
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // set infos to measurementinfoobjects
            foreach (KeyValuePair<Guid,TQMeasurementInfoObject> item in measurementinfoobjects){
                // Measurements without a stored flag default to active. For example, if the
                // dictionary holds A and B and the file has only A=false, then A becomes false and
                // B becomes true.
                if(dactive.ContainsKey(item.Key)){
                    item.Value.StationListActive = dactive[item.Key];
                }else{
                    item.Value.StationListActive = true;
                }
            }

            return 0;
        }

        /// <summary>
        /// Save the station active state to xml
        /// </summary>
        /// <param name="measurementinfoobjects">the dictionary af measurement infos</param>
        /// <returns>error code, 0=nom ; &lt;0 is an error</returns>
        public static int XmlSaveInfosStationActivity(Dictionary<Guid, TQMeasurementInfoObject> measurementinfoobjects)
        {
            // The flags are copied first, so the file loop can look each one up by ID.
            Dictionary<Guid, bool> d = new Dictionary<Guid,bool>();
            foreach (KeyValuePair<Guid,TQMeasurementInfoObject> item in measurementinfoobjects){
                d.Add(item.Key, item.Value.StationListActive);
            }

            // empty list
            if(d.Count < 1){
                // Same -1050 code as the load side for an empty dictionary. The file is not
                // touched.
                return -1050;
            }

            string path = ConfigObject.Instance.MelvatoDataTQMeasurementsFile; // get collection path
            // The existing file is edited in place, not rebuilt, so all other elements and items
            // are kept as they are.
            XDocument xdoc = XmlHelper.OpenXmlFile(path); // load xml data
            if (xdoc == null) { return -11; } // no xml file
            XElement xroot = xdoc.Root; // get node root
            if (xroot == null) { return -13; } // xml root not exists
            if (xroot.Name != XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_MEASUREMENTINFOS) { return -13; } // wrong xml collection

            // parse measurement infos
            XElement xmeasurementinfos = XmlHelper.SelectXElement(xroot, XmlTQMeasurementConstants.XML_MEASUREMENTINFOS_MEASUREMENTINFOS);
            if (xmeasurementinfos != null)
            {
                foreach (var xitem in xmeasurementinfos.Elements())
                {
                    // id
                    XElement xmeasurementinfo = XmlHelper.SelectXElement(xitem, XmlTQMeasurementConstants.XML_MEASUREMENT_INFO);
                    if (xmeasurementinfo != null)
                    {
                        XElement xchild = XmlHelper.SelectXElement(xmeasurementinfo, XmlTQMeasurementConstants.XML_MEASUREMENT_ID);
                        if (xchild != null)
                        {
                            Guid id = XmlHelper.XmlToGuid(xchild.Value);
                            // Items whose ID is not in the dictionary keep their stored flag.
                            if (d.ContainsKey(id))
                            {
                                // active
                                XElement xlists = XmlHelper.SelectXElement(xitem, XmlTQMeasurementConstants.XML_MEASUREMENT_LISTS);
                                // Only an existing Active element is overwritten. An item saved
                                // without a Lists block does not get one, so its flag is not
                                // persisted.
                                if (xlists != null)
                                {
                                    XElement xlist = XmlHelper.SelectXElement(xlists, "Station");
                                    if (xlist != null)
                                    {
                                        XElement xelement = XmlHelper.SelectXElement(xlist, XmlTQMeasurementConstants.XML_MEASUREMENT_ACTIVE);
                                        if (xelement != null)
                                        {
                                            xelement.Value = XmlHelper.BooleanToXml(d[id]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // save
            XmlHelper.StoreXmlFile(xdoc, path);
            // Unlike XmlSaveInfos, no try/catch surrounds the store above. An exception from it
            // reaches the caller, and 0 is returned only after the store completes.
            return 0;
        }
    }
}
