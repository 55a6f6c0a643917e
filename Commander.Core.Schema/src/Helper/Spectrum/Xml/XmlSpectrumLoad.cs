/*
 * Reads a radar spectrum file in XML form into a SpectrumListObject and, when the list has a
 * schema, into that schema's measurement list. LoadSpectrumXmlFile checks that the file exists and
 * that its root is RadarSpectrum, then passes the root to LoadSpectrumXml. LoadSpectrumXml clears
 * the target, reads the version and device header and builds one SpectrumObject per Item element,
 * using the Info/Type text to choose how points are read. USH items hand each sub-item to
 * LoadUSHSpectrumItemXml. USH items, and RX30 and Old items from files above version 1.0, go
 * through LoadSpectrumMeasurementXmlItem, which shares MeasurementItem objects between the
 * spectrum and the schema list and appends dated values to that list.
 */
using System;
using System.Xml.Linq;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Spectrum.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Base.Helpers.Measurement;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Helpers.File;
using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Schema.Helper.Spectrum.Xml
{
    #region XmlSpectrumLoad

    /// <summary>
    /// The class holds no fields. Everything it reads or writes lives in the SpectrumListObject
    /// argument, in objects reachable from it, or in the LanguageMng instance used for default
    /// labels.
    /// </summary>
    internal static class XmlSpectrumLoad
    {
        #region Spectrum - Public

        /// <summary>
        /// Returns an ErrorConstants code. ERR_FILE_NOT_FOUND means the file is absent,
        /// ERR_FILE_UNKNOWN_FORMAT means the file is unreadable, has no root, has the wrong root, or
        /// throws while parsing. Otherwise the code from LoadSpectrumXml is returned.
        /// </summary>
        internal static int LoadSpectrumXmlFile(string filename, SpectrumListObject spectrumlist)
        {
            // The existence check comes first, so a missing file is reported as ERR_FILE_NOT_FOUND
            // rather than being caught below as invalid data.
            if (!FileHelper.FileExists(filename))
            {
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            }

            // res is assigned only on the path that reaches LoadSpectrumXml. Every other path
            // inside the try returns early, so the final return always reads an assigned value.
            int res;

            try
            {
                // A null result from OpenXmlFile gets the same error code as an exception thrown
                // while parsing, so the caller cannot tell an unreadable file from a malformed
                // one.
                var xfile = XmlHelper.OpenXmlFile(filename);
                if (xfile == null)
                {
                    return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                }

                // A document object without a root element is rejected before any of the target
                // list is touched.
                var xroot = xfile.Root;
                if (xroot == null)
                {
                    return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                }

                // Comparing the XName with a plain string converts the string to a name without a
                // namespace. A RadarSpectrum root declared inside an XML namespace therefore fails
                // this test and is reported as ERR_FILE_UNKNOWN_FORMAT.
                if (xroot.Name != "RadarSpectrum")
                {
                    return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                }

                // The root passed here is known to be non-null, so LoadSpectrumXml returns ERR_OK
                // unless it throws. A parse that completes on this path therefore always yields
                // ERR_OK.
                res = LoadSpectrumXml(xroot, spectrumlist);
                // The flag is reset after all spectra have been added, so a freshly loaded list
                // starts out unmodified. The reset is skipped when LoadSpectrumXml throws, because
                // control jumps straight to the catch.
                spectrumlist.Modified = false;
            }
            catch
            {
                // LoadSpectrumXml clears the list, plot model and schema measurement data before
                // it reads any item. An exception partway through therefore leaves spectrumlist
                // cleared and only partly refilled, and the caller receives only
                // ERR_FILE_UNKNOWN_FORMAT.
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }

            return res;
        }
        #endregion
        #region Spectrum - Private

        /// <summary>
        /// Replaces the content of spectrumlist with what the root describes, reading Version, then
        /// Device, then Items. The version must be set before the items loop because it decides
        /// whether Old and RX30 items load measurement values. Malformed or missing children are
        /// skipped or given defaults rather than reported, so the method returns ERR_OK for any
        /// non-null root, even one with no items.
        /// </summary>
        private static int LoadSpectrumXml(XElement xroot, SpectrumListObject spectrumlist)
        {
            // LoadSpectrumXmlFile already rejects a null root, so this guard only matters for
            // other callers.
            if (xroot == null)
            {
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }

            // Clearing first means a file with no Items element yields an empty list rather than
            // keeping the spectra that were loaded before.
            spectrumlist.Clear();
            spectrumlist.PlotModel.Clear();
            // Without a schema, no measurement list is cleared here, and measurement values read
            // later are attached only to their spectra.
            if (spectrumlist.Schema != null)
            {
                // A SystemID below 35000 always takes ClearData, whatever the device type. From
                // 35000 up, only ARC60, STH60 and DH30 take ClearData, and every other device type
                // takes the full Clear. For example, SystemID 36000 with DH30 calls ClearData,
                // while SystemID 36000 with any other device type calls Clear.
                if (spectrumlist.Schema.SystemID < 35000)
                {
                    spectrumlist.Schema.MeasurementList.ClearData();
                }
                else
                {
                    switch (spectrumlist.Schema.DeviceTypeID)
                    {
                        case DeviceTypes.ARC60:
                        case DeviceTypes.STH60:
                        case DeviceTypes.DH30:
                        {
                            spectrumlist.Schema.MeasurementList.ClearData();
                        }
                        break;

                        default:
                        {
                            spectrumlist.Schema.MeasurementList.Clear();
                        }
                        break;
                    }
                }
            }

            // Version falls back to 1.0 when the Version element or its Spectrum child is missing,
            // and 1.0 is also passed to XmlToFloat as its second argument. For example,
            // <Version><Spectrum>2.0</Spectrum></Version> gives 2.0, and Old and RX30 items then
            // load measurement values. A file without the element gives 1.0, and those values are
            // not loaded.
            var xver = XmlHelper.SelectXElement(xroot, "Version");
            if (xver != null)
            {
                var xsver = XmlHelper.SelectXElement(xver, "Spectrum");
                if (xsver != null)
                {
                    spectrumlist.Version = XmlHelper.XmlToFloat(xsver.Value, 1.0);
                }
                else
                {
                    spectrumlist.Version = 1.0;
                }
            }
            else
            {
                spectrumlist.Version = 1.0;
            }

            // Each header value is copied as raw text. A missing Device, Software or SerialNumber
            // child leaves the matching property untouched by this method.
            var xdev = XmlHelper.SelectXElement(xroot, "Device");
            if (xdev != null)
            {
                var xitem = XmlHelper.SelectXElement(xdev, "Device");
                if (xitem != null)
                {
                    spectrumlist.Device = xitem.Value;
                }

                xitem = XmlHelper.SelectXElement(xdev, "Software");
                if (xitem != null)
                {
                    spectrumlist.SoftwareVersion = xitem.Value;
                }

                xitem = XmlHelper.SelectXElement(xdev, "SerialNumber");
                if (xitem != null)
                {
                    spectrumlist.SerialNumber = xitem.Value;
                }
            }

            // Only direct children of Items named Item are read; every other child is skipped.
            // Each accepted Item adds exactly one SpectrumObject to the list, in document order,
            // even when it has no Info and no Points.
            var xitems = XmlHelper.SelectXElement(xroot, "Items");
            if (xitems != null)
            {
                foreach (var xitem in xitems.Elements())
                {
                    if (xitem == null || xitem.Name != "Item")
                    {
                        continue;
                    }

                    // When the Item has no Info element, SpectrumType keeps whatever value the
                    // SpectrumObject constructor gives it. The second switch below then picks its
                    // branch from that value.
                    var spectrum = new SpectrumObject();
                    var xinfo = XmlHelper.SelectXElement(xitem, "Info");
                    if (xinfo != null)
                    {
                        // The type text is compared exactly and case-sensitively. RG-30 maps to
                        // RX30, USH and Laser map to the types of the same name, and any other
                        // text or a missing Type element falls back to Old. For example, "laser"
                        // in lower case becomes Old and is read as an Old spectrum with integer
                        // points.
                        var xinfotype = XmlHelper.SelectXElement(xinfo, "Type");
                        if (xinfotype != null)
                        {
                            if (xinfotype.Value == "RG-30")
                            {
                                spectrum.SpectrumType = SpectrumType.RX30;
                            }
                            else if (xinfotype.Value == "USH")
                            {
                                spectrum.SpectrumType = SpectrumType.USH;
                            }
                            else if (xinfotype.Value == "Laser")
                            {
                                spectrum.SpectrumType = SpectrumType.Laser;
                            }
                            else
                            {
                                spectrum.SpectrumType = SpectrumType.Old;
                            }
                        }
                        else
                        {
                            spectrum.SpectrumType = SpectrumType.Old;
                        }

                        // DateTime is set only when the element exists. Otherwise the spectrum
                        // keeps its constructor value.
                        var xinfofield = XmlHelper.SelectXElement(xinfo, "DateTime");
                        if (xinfofield != null)
                        {
                            spectrum.DateTime = XmlHelper.XmlToDateTime(xinfofield.Value);
                        }

                        // Only Old and RX30 have type-specific header fields. USH and Laser items
                        // take nothing from Info beyond Type and DateTime.
                        switch (spectrum.SpectrumType)
                        {
                            case SpectrumType.Old:
                            {
                                // Every Old header field is optional and read as an integer
                                // through XmlToInt. An absent element leaves the matching property
                                // at its SpectrumObject default, and fields are read by name, so
                                // their order in the file does not matter.
                                xinfofield = XmlHelper.SelectXElement(xinfo, "Vel");
                                if (xinfofield != null)
                                {
                                    spectrum.Vel = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "EmV");
                                if (xinfofield != null)
                                {
                                    spectrum.EmV = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Add");
                                if (xinfofield != null)
                                {
                                    // The XML element is named Add but is stored in the Add_
                                    // property, so renaming either side breaks the mapping.
                                    spectrum.Add_ = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "MCo");
                                if (xinfofield != null)
                                {
                                    spectrum.MCo = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Amp");
                                if (xinfofield != null)
                                {
                                    spectrum.Amp = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Tbl");
                                if (xinfofield != null)
                                {
                                    spectrum.Tbl = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "SNR");
                                if (xinfofield != null)
                                {
                                    spectrum.SNR = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "SCR");
                                if (xinfofield != null)
                                {
                                    spectrum.SCR = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "NAv");
                                if (xinfofield != null)
                                {
                                    spectrum.NAv = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Min");
                                if (xinfofield != null)
                                {
                                    spectrum.Min = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Max");
                                if (xinfofield != null)
                                {
                                    spectrum.Max = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Dur");
                                if (xinfofield != null)
                                {
                                    spectrum.Dur = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Lev");
                                if (xinfofield != null)
                                {
                                    spectrum.Lev = XmlHelper.XmlToInt(xinfofield.Value);
                                }
                            }
                            break;

                            case SpectrumType.RX30:
                            {
                                // The Approach and Depart blocks read the same twelve child names
                                // into parallel Approach and Depart properties. A missing block
                                // leaves all twelve of its properties at their defaults, and a
                                // missing child leaves only that one.
                                xinfofield = XmlHelper.SelectXElement(xinfo, "Approach");
                                if (xinfofield != null)
                                {
                                    var xitfield = XmlHelper.SelectXElement(xinfofield, "VelMin");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachVelMin = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "VelMean");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachVelMean = XmlHelper.XmlToInt(xitfield.Value);
                                    }
                                    
                                    xitfield = XmlHelper.SelectXElement(xinfofield, "VelMax");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachVelMax = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Max1");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachMax1 = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Sink");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachSink = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Max2");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachMax2 = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Max1Max2");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachMax1Max2 = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "PeakSink");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachPeakSink = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "SNR");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachSNR = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Peak");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachPeak = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "SmoothCycles");
                                    if (xitfield != null)
                                    {
                                        // The file uses the name SmoothCycles but the value is
                                        // stored in ApproachNumSmooth. The XML name must stay as
                                        // written for existing files to load.
                                        spectrum.ApproachNumSmooth = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "NetCSR");
                                    if (xitfield != null)
                                    {
                                        spectrum.ApproachNetCSR = XmlHelper.XmlToInt(xitfield.Value);
                                    }
                                }

                                // The names repeat those of Approach, but because they sit under
                                // Info/Depart they fill the Depart properties. A file can carry
                                // either block without the other.
                                xinfofield = XmlHelper.SelectXElement(xinfo, "Depart");
                                if (xinfofield != null)
                                {
                                    var xitfield = XmlHelper.SelectXElement(xinfofield, "VelMin");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartVelMin = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "VelMean");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartVelMean = XmlHelper.XmlToInt(xitfield.Value);
                                    }
                                    
                                    xitfield = XmlHelper.SelectXElement(xinfofield, "VelMax");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartVelMax = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Max1");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartMax1 = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Sink");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartSink = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Max2");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartMax2 = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Max1Max2");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartMax1Max2 = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "PeakSink");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartPeakSink = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "SNR");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartSNR = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "Peak");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartPeak = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "SmoothCycles");
                                    if (xitfield != null)
                                    {
                                        // SmoothCycles maps to DepartNumSmooth, mirroring the
                                        // Approach block.
                                        spectrum.DepartNumSmooth = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xinfofield, "NetCSR");
                                    if (xitfield != null)
                                    {
                                        spectrum.DepartNetCSR = XmlHelper.XmlToInt(xitfield.Value);
                                    }
                                }

                                // Unlike Approach and Depart, these amplitude fields are direct
                                // children of Info, not of a nested block.
                                xinfofield = XmlHelper.SelectXElement(xinfo, "AmpRMS1");
                                if (xinfofield != null)
                                {
                                    spectrum.AmpRMS1 = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "AmpRMS2");
                                if (xinfofield != null)
                                {
                                    spectrum.AmpRMS2 = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "AmpModule1");
                                if (xinfofield != null)
                                {
                                    spectrum.AmpModule1 = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "AmpModule2");
                                if (xinfofield != null)
                                {
                                    spectrum.AmpModule2 = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "AmpMean");
                                if (xinfofield != null)
                                {
                                    spectrum.AmpMean = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                // The three bit fields are stored as raw strings, without the
                                // integer conversion applied to the fields around them.
                                xinfofield = XmlHelper.SelectXElement(xinfo, "ApproachBit");
                                if (xinfofield != null)
                                {
                                    spectrum.ApproachBit = xinfofield.Value;
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "DepartBit");
                                if (xinfofield != null)
                                {
                                    spectrum.DepartBit = xinfofield.Value;
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "ErrorBit");
                                if (xinfofield != null)
                                {
                                    spectrum.ErrorBit = xinfofield.Value;
                                }

                                // The remaining RX30 fields are again flat children of Info, each
                                // optional and converted with XmlToInt.
                                xinfofield = XmlHelper.SelectXElement(xinfo, "ErrorCount");
                                if (xinfofield != null)
                                {
                                    spectrum.ErrorCount = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "NoiseOfOffset");
                                if (xinfofield != null)
                                {
                                    spectrum.NoiseOfOffset = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Overmodulation");
                                if (xinfofield != null)
                                {
                                    spectrum.Overmodulation = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Monitor1");
                                if (xinfofield != null)
                                {
                                    spectrum.Monitor1 = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "Monitor2");
                                if (xinfofield != null)
                                {
                                    spectrum.Monitor2 = XmlHelper.XmlToInt(xinfofield.Value);
                                }

                                xinfofield = XmlHelper.SelectXElement(xinfo, "MeasValue");
                                if (xinfofield != null)
                                {
                                    spectrum.MeasValue = XmlHelper.XmlToInt(xinfofield.Value);
                                }
                            }
                            break;
                        }
                    }

                    // This second switch uses the type chosen above. Items without Info fall to
                    // whatever branch matches the constructor's default type, and no branch is
                    // taken when no case matches.
                    switch (spectrum.SpectrumType)
                    {
                        case SpectrumType.RX30:
                        case SpectrumType.Old:
                        {
                            // Old and RX30 share one point format with integer X, Y and an
                            // optional Y2 per Point element.
                            xinfo = XmlHelper.SelectXElement(xitem, "Points");
                            if (xinfo != null)
                            {
                                foreach (var xpoint in xinfo.Elements())
                                {
                                    if (xpoint == null || xpoint.Name != "Point")
                                    {
                                        continue;
                                    }

                                    // A missing X or Y gives 0 and a missing Y2 gives -1. For
                                    // example, <Point><X>5</X><Y>12</Y></Point> is added as (5,
                                    // 12, -1). Every Point element adds one entry, so an empty
                                    // Point adds (0, 0, -1).
                                    var vX = 0;
                                    var vY = 0;
                                    var vY2 = -1;
                                    var xitfield = XmlHelper.SelectXElement(xpoint, "X");
                                    if (xitfield != null)
                                    {
                                        vX = XmlHelper.XmlToInt(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xpoint, "Y");
                                    if (xitfield != null)
                                    {
                                        vY = XmlHelper.XmlToInt(xitfield.Value);
                                    }
 
                                    xitfield = XmlHelper.SelectXElement(xpoint, "Y2");
                                    if (xitfield != null)
                                    {
                                        vY2 = XmlHelper.XmlToInt(xitfield.Value);
                                    }
 
                                    // Points are appended in document order, so the file order is
                                    // the order the spectrum receives them.
                                    spectrum.Add(vX, vY, vY2);
                                }
                            }

                            // The test is strictly greater than 1.0. A file at version 1.0, or
                            // with no version, loads points but no measurement values for these
                            // types, and the schema measurement list stays as cleared above.
                            if (spectrumlist.Version > 1.0)
                            {
                                LoadSpectrumMeasurementXmlItem(xitem, spectrum, spectrumlist);
                            }
                        }
                        break;

                        case SpectrumType.USH:
                        {
                            // USH items keep their sub-spectra under a nested Items element. Each
                            // Item child there is turned into one USHSpectrumObject by
                            // LoadUSHSpectrumItemXml, in document order.
                            xinfo = XmlHelper.SelectXElement(xitem, "Items");
                            if (xinfo != null)
                            {
                                foreach (var xpoint in xinfo.Elements())
                                {
                                    if (xpoint == null || xpoint.Name != "Item")
                                    {
                                        continue;
                                    }

                                    LoadUSHSpectrumItemXml(xpoint, spectrum);
                                }
                            }

                            // Every V child of Values adds one integer value to the spectrum, and
                            // other child names are ignored.
                            xinfo = XmlHelper.SelectXElement(xitem, "Values");
                            if (xinfo != null)
                            {
                                foreach (var xpoint in xinfo.Elements())
                                {
                                    if (xpoint.Name == "V")
                                    {
                                        spectrum.AddUSHValue(XmlHelper.XmlToInt(xpoint.Value));
                                    }
                                }
                            }

                            // USH items load measurement values whatever the file version, unlike
                            // Old and RX30.
                            LoadSpectrumMeasurementXmlItem(xitem, spectrum, spectrumlist);
                        }
                        break;

                        case SpectrumType.Laser:
                        {
                            // All Point elements are gathered into a single LaserSpectrumObject,
                            // which is attached only when a Points element exists. An empty Points
                            // element still attaches an empty object. Laser items read no
                            // measurement values.
                            xinfo = XmlHelper.SelectXElement(xitem, "Points");
                            if (xinfo != null)
                            {
                                var vL = new LaserSpectrumObject();
                                foreach (var xpoint in xinfo.Elements())
                                {
                                    if (xpoint == null || xpoint.Name != "Point")
                                    {
                                        continue;
                                    }

                                    // Laser coordinates are floating point and default to 0.0 when
                                    // X or Y is missing. For example, a Point with only <X>1.5</X>
                                    // adds (1.5, 0.0).
                                    var vX = 0.0;
                                    var vY = 0.0;
                                    var xitfield = XmlHelper.SelectXElement(xpoint, "X");
                                    if (xitfield != null)
                                    {
                                        vX = XmlHelper.XmlToFloat(xitfield.Value);
                                    }

                                    xitfield = XmlHelper.SelectXElement(xpoint, "Y");
                                    if (xitfield != null)
                                    {
                                        vY = XmlHelper.XmlToFloat(xitfield.Value);
                                    }

                                    vL.AddPoint(vX, vY);
                                }

                                spectrum.AddLaserSpectrum(vL);
                            }
                        }
                        break;
                    }

                    if (spectrum != null)
                    {
                        // Spectra are added after all their points and measurement items are in
                        // place.
                        spectrumlist.AddSpectrum(spectrum, false);
                    }
                }
            }

            // ERR_OK is returned even when no Item was found, so an empty list is a valid result.
            return ErrorConstants.ERR_OK;
        }

        /// <summary>
        /// xroot is a spectrum's Item element, and the measurement values sit in its nested Item
        /// child. The method resets the spectrum's measurement items, then resolves each value to a
        /// MeasurementItem. It reuses the schema list's item for that ID when one exists, otherwise
        /// creates one, and with a schema it appends the value under the item's ID at the element's
        /// DateTime. It always returns ERR_OK, and the caller discards the result.
        /// </summary>
        private static int LoadSpectrumMeasurementXmlItem(XElement xroot, SpectrumObject spectrum, SpectrumListObject spectrumlist)
        {
            SchemaMeasurementListObject mainlist = null;

            // Clearing first makes the spectrum hold only the items found in this element, even if
            // it already had some.
            spectrum.MeasurementItems.Clear();
            // With no schema, mainlist stays null. Items are then created fresh for each value and
            // recorded only on the spectrum, with no data or line values stored anywhere.
            if (spectrumlist.Schema != null)
            {
                mainlist = spectrumlist.Schema.MeasurementList;
            }

            // USH items list values as generic V elements that carry their own ID, Label and Unit
            // attributes. Old and RX30 items use named elements such as Velocity or Discharge that
            // map to fixed IDs.
            if (spectrum.SpectrumType == SpectrumType.USH)
            {
                var xitem = XmlHelper.SelectXElement(xroot, "Item");
                if (xitem != null)
                {
                    // When the Item has no DateTime element, every value is stamped with the load
                    // time, so loading the same file twice records different timestamps.
                    var dt = DateTime.Now;
                    var xinfo = XmlHelper.SelectXElement(xitem, "DateTime");
                    if (xinfo != null)
                    {
                        dt = XmlHelper.XmlToDateTime(xinfo.Value);
                    }

                    // Only V children are taken. The DateTime child and any other names are passed
                    // over.
                    foreach (var xfield in xitem.Elements())
                    {
                        if (xfield.Name == "V")
                        {
                            MeasurementItem mitem = null;
                            // A V element without an ID attribute keeps MeasValueID.NONE as its ID
                            // and is looked up and registered under it.
                            var id = (byte)MeasValueID.NONE;
                            string label = null;
                            string unit = null;
                            var val = XmlHelper.XmlToFloat(xfield.Value);
                            // Values that fail MeasurementHelper.CheckValue become NaN, and a NaN
                            // value makes the element be skipped entirely below.
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            var xattr = XmlHelper.SelectXAttribute(xfield, "ID");
                            if (xattr != null)
                            {
                                id = XmlHelper.XmlToByte(xattr.Value);
                            }

                            xattr = XmlHelper.SelectXAttribute(xfield, "Label");
                            if (xattr != null)
                            {
                                label = xattr.Value;
                            }

                            xattr = XmlHelper.SelectXAttribute(xfield, "Unit");
                            if (xattr != null)
                            {
                                unit = xattr.Value;
                            }

                            if (!double.IsNaN(val))
                            {
                                // The lookup uses the ID from the file. If two V elements share an
                                // ID, the same item is reused for both, its BaseValue ends at the
                                // later value, two data and line values are appended, and AddItem
                                // receives the same object twice.
                                if (mainlist != null) 
                                {
                                    mitem = mainlist.ItemByID(id);
                                }

                                // A new item takes the file's Label and Unit unchanged, which may
                                // be null, and it is registered in the schema list only when a
                                // schema exists.
                                if (mitem == null)
                                {
                                    mitem = new MeasurementItem
                                    {
                                        ID = id,
                                        Label = label,
                                        Unit = unit,
                                        BaseValue = val
                                    };

                                    if (mainlist != null) 
                                    {
                                        mainlist.AddItem(mitem);
                                        mainlist.AddDataValue(id, dt, val);
                                        mainlist.AddLineValue(id, dt, val);
                                    }
                                }
                                else
                                {
                                    // mitem can only be non-null here if it came from
                                    // mainlist.ItemByID, so mainlist is non-null on this path.
                                    mitem.BaseValue = val;
                                    mainlist.AddDataValue(id, dt, val);
                                    mainlist.AddLineValue(id, dt, val);
                                }

                                // The spectrum receives the same object the schema list holds, so
                                // later changes to the item through either one are visible through
                                // the other.
                                spectrum.AddItem(mitem);
                            }
                        }
                    }
                }
            }
            else
            {
                // Old and RX30 items take this path. The language manager supplies default labels,
                // and some default units, for values whose item is not yet in the schema list.
                var mlng = LanguageMng.Instance;
                var xitem = XmlHelper.SelectXElement(xroot, "Item");
                if (xitem != null)
                {
                    // extau is added to each fixed base ID and stays 0 unless the schema's device
                    // is ARC60, STH60 or DH30. For those devices, SystemID below 35000 gives -1,
                    // 35000 to 36399 gives 0, and 36400 or above gives -1 only when the
                    // AnalogInputMode combo's Value equals its item count as text. A missing
                    // MainMenu, or an attribute item that is not a combo, leaves 0.
                    var extau = 0;
                    if (spectrumlist.Schema != null)
                    {
                        switch (spectrumlist.Schema.DeviceTypeID)
                        {
                            case DeviceTypes.ARC60:
                            case DeviceTypes.STH60:
                            case DeviceTypes.DH30:
                            {
                                if (spectrumlist.Schema.SystemID < 35000)
                                {
                                    extau = -1;
                                }
                                else if (spectrumlist.Schema.SystemID < 36400)
                                {
                                    extau = 0;
                                }
                                else
                                {
                                    if (spectrumlist.Schema.MainMenu != null)
                                    {
                                        var item = spectrumlist.Schema.MainMenu.ItemOfAttribute(SchemaAttr.AnalogInputMode);
                                        if (item != null && item is SchemaItemCombo)
                                        {
                                            // The combo's Value string is compared with its item
                                            // count as text. For example, a combo with 4 entries
                                            // whose Value is "4" sets extau to -1, so a Velocity
                                            // element resolves to VEL minus one, while a Value of
                                            // "2" keeps 0.
                                            if (item.Value == ((SchemaItemCombo)item).ComboItems.Count.ToString())
                                            {
                                                extau = -1;
                                            }
                                            else
                                            {
                                                extau = 0;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    }

                    var dt = DateTime.Now;
                    var xinfo = XmlHelper.SelectXElement(xitem, "DateTime");
                    if (xinfo != null)
                    {
                        dt = XmlHelper.XmlToDateTime(xinfo.Value);
                    }

                    // Every child element is visited and its ID, Label and Unit attributes are
                    // read. Only the recognised names below, with a value that passes CheckValue,
                    // set saccept, so DateTime and unknown names are ignored.
                    foreach (var xfield in xitem.Elements())
                    {
                        var saccept = false;
                        MeasurementItem mitem = null;
                        var id = (byte)MeasValueID.NONE;
                        string label = null;
                        string unit = null;
                        double val = double.NaN;

                        // The ID read from the file matters only when there is no schema. Whenever
                        // mainlist exists, each recognised branch replaces id with its fixed base
                        // ID plus extau.
                        var xattr = XmlHelper.SelectXAttribute(xfield, "ID");
                        if (xattr != null)
                        {
                            id = XmlHelper.XmlToByte(xattr.Value);
                        }

                        xattr = XmlHelper.SelectXAttribute(xfield, "Label");
                        if (xattr != null)
                        {
                            label = xattr.Value;
                        }

                        xattr = XmlHelper.SelectXAttribute(xfield, "Unit");
                        if (xattr != null)
                        {
                            unit = xattr.Value;
                        }

                        // Every branch follows the same steps. It parses the text as a float,
                        // turns a value failing CheckValue into NaN and drops it, computes the ID
                        // and looks it up, and for a new item fills a missing label from the
                        // language manager and a missing unit with a default.
                        if (xfield.Name == "ExtMeas")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.AUX1 + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    // The default label and unit are applied only when no existing
                                    // item was found. An item already in the schema list keeps its
                                    // own label and unit, and the file's attributes are then
                                    // unused.
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("BaseAux");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        // An empty string is used instead of null when the file
                                        // has no unit, so a created AUX item never has a null
                                        // Unit.
                                        unit = "";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "WaterLevel")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.WLEVEL + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueWaterLevel");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        // Water level defaults to the literal unit m when the file
                                        // gives none.
                                        unit = "m";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "Velocity")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.VEL + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueVelocity");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        // Velocity and learned velocity both default to m/s.
                                        unit = "m/s";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "Quality")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.QUALITY + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueQuality");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        unit = "";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "Discharge")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.FLOW + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueDischarge");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        // Discharge, discharge sum and learned discharge default
                                        // to the literal unit m³/s.
                                        unit = "m³/s";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "DischargeSum")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.SUM1 + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueDischargeSum");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        unit = "m³/s";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "Area")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.SUM1 + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueArea");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        // Area defaults to the literal unit m² when the file gives
                                        // none.
                                        unit = "m²";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "VelocityLearned")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.VELLEARN + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueVelocityLearned");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        unit = "m/s";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "DischargeLearned")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.FLOWLEARN + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueDischargeLearned");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        unit = "m³/s";
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "OppDirection")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.REVERSEDIRECTION + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueOppositeDirection");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        // Percent and voltage units come from the language manager
                                        // rather than literal strings, so their text depends on
                                        // the active language.
                                        unit = mlng.GetString("UnitPercent_Percent");
                                    }
                                }
                            }
                        }
                        else if (xfield.Name == "Supply")
                        {
                            val = XmlHelper.XmlToFloat(xfield.Value);
                            if (!MeasurementHelper.CheckValue(val))
                            {
                                val = double.NaN;
                            }

                            if (!double.IsNaN(val))
                            {
                                saccept = true;
                                if (mainlist != null) 
                                {
                                    id = (byte)((int)MeasValueID.SUPPLY + extau);
                                    mitem = mainlist.ItemByID(id);
                                }

                                if (mitem == null)
                                {
                                    if (string.IsNullOrEmpty(label))
                                    {
                                        label = mlng.GetString("MeasurementValueSupplyVoltage");
                                    }

                                    if (string.IsNullOrEmpty(unit))
                                    {
                                        unit = mlng.GetString("UnitVoltage_V");
                                    }
                                }
                            }
                        }

                        // saccept is true only for a recognised element whose value passed the
                        // checks. For all other children, nothing is created or recorded.
                        if (saccept)
                        {
                            if (mitem == null)
                            {
                                // This branch sets ValueToBase, while the USH branch sets
                                // BaseValue. The two formats therefore fill different properties
                                // of a new MeasurementItem.
                                mitem = new MeasurementItem
                                {
                                    ID = id,
                                    Label = label,
                                    Unit = unit,
                                    ValueToBase = val,
                                };

                                // Without a schema, the new item exists only on the spectrum and
                                // its value is not stored as a data or line value.
                                if (mainlist != null) 
                                {
                                    mainlist.AddItem(mitem);
                                    mainlist.AddDataValue(id, dt, val);
                                    mainlist.AddLineValue(id, dt, val);
                                }
                            }
                            else
                            {
                                // As in the USH branch, mitem came from mainlist.ItemByID, so
                                // mainlist is non-null here and the value is appended under the
                                // computed ID at dt.
                                mitem.ValueToBase = val;
                                mainlist.AddDataValue(id, dt, val);
                                mainlist.AddLineValue(id, dt, val);
                            }

                            // The spectrum gets the item in both cases, including when there is no
                            // schema, so its MeasurementItems follow the order of accepted
                            // elements in the file.
                            spectrum.AddItem(mitem);
                        }
                    }
                }
            }
            return ErrorConstants.ERR_OK;
        }

        /// <summary>
        /// Builds one USHSpectrumObject from an Item element's Info header and Points values, then
        /// attaches it to the spectrum. It is attached even when both Info and Points are missing,
        /// leaving every field at its default.
        /// </summary>
        private static void LoadUSHSpectrumItemXml(XElement xroot, SpectrumObject spectrum)
        {
            var item = new USHSpectrumObject();

            var xinfo = XmlHelper.SelectXElement(xroot, "Info");
            if (xinfo != null)
            {
                var xinfofield = XmlHelper.SelectXElement(xinfo, "Type");
                if (xinfofield != null)
                {
                    // The Type text is converted to a USHSpectrumType value by
                    // XmlHelper.XmlToEnum. Start, Step and Temperature are read as floats and
                    // Number as an unsigned integer.
                    item.Type = XmlHelper.XmlToEnum<USHSpectrumType>(xinfofield.Value);
                }

                xinfofield = XmlHelper.SelectXElement(xinfo, "Start");
                if (xinfofield != null)
                {
                    item.Start = XmlHelper.XmlToFloat(xinfofield.Value);
                }

                xinfofield = XmlHelper.SelectXElement(xinfo, "Step");
                if (xinfofield != null)
                {
                    item.Step = XmlHelper.XmlToFloat(xinfofield.Value);
                }

                xinfofield = XmlHelper.SelectXElement(xinfo, "Number");
                if (xinfofield != null)
                {
                    item.Number = XmlHelper.XmlToUInt(xinfofield.Value);
                }

                xinfofield = XmlHelper.SelectXElement(xinfo, "Temperature");
                if (xinfofield != null)
                {
                    item.Temperature = XmlHelper.XmlToFloat(xinfofield.Value);
                }
            }

            // Points hold Y values only. Each Y child appends one integer in document order, and
            // children with any other name are ignored.
            xinfo = XmlHelper.SelectXElement(xroot, "Points");
            if (xinfo != null)
            {
                foreach (var xpoint in xinfo.Elements())
                {
                    if (xpoint.Name == "Y")
                    {
                        item.AddPoint(XmlHelper.XmlToInt(xpoint.Value));
                    }
                }
            }

            // Sub-spectra are attached in the order LoadSpectrumXml visits them, which is their
            // document order.
            spectrum.AddUSHSpectrum(item);
        }
        #endregion
    }

    #endregion
}
