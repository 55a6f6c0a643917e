/*
 * Serializes a spectrum list into an XML document rooted at RadarSpectrum and writes it to a file,
 * returning 0 on success or a negative code. SaveSpectrumXmlFile checks the name, builds the tree
 * through SaveSpectrumXml and then stores it. SaveSpectrumXml writes a version header, an optional
 * device block and one Item per spectrum, with a layout chosen by spectrum type. Sub-spectra of
 * USH items go to SaveUSHSpectrumItemXml and measurement values go to
 * SaveSpectrumMeasurementXmlItem, which is public so callers can append a measurement Item under
 * their own element. The class keeps no fields, so all data travels through the element and object
 * arguments.
 */
namespace Commander.Core.Schema.Helper.Spectrum.Xml
{
    using Commander.Core.Base.Services;
    using Commander.Core.Schema.Helper.Measurement;
    using Commander.Core.Schema.Helper.Spectrum.Constants;
    using Commander.Core.Schema.Models;
    using MvvmCross;
    using Melvato.Core.Common.Helpers.File;
    using Melvato.Core.Common.Helpers.Unit.Constants;
    using Melvato.Core.Common.Helpers.Values;
    using Melvato.Core.Common.Helpers.Xml;
    using Melvato.Core.Common.Services;
    using System;
    using System.Xml.Linq;

    public static class XmlSpectrumSave
    {
        /// <summary>
        /// Returns -16 when the name fails CheckFileName, -10 when storing throws, and 0 when the
        /// file is written; exceptions raised while the tree is built are not caught here and reach
        /// the caller.
        /// </summary>
        public static int SaveSpectrumXmlFile(string filename, SpectrumListObject spectrumlist)
        {
            // Check file name
            if (!filename.CheckFileName())
            {
                // Nothing is built or written for a rejected name, so any existing file at that
                // path is left as it was.
                return -16;
            }

            // The result of SaveSpectrumXml is held only until the store step, which overwrites it
            // with 0 or -10, so the store outcome alone decides the return value.
            int res;
            var actualXmlDoc = new XDocument();
            var xroot = new XElement("RadarSpectrum");
            actualXmlDoc.Add(xroot);

            // Spectrum Save 
            res = SaveSpectrumXml(xroot, spectrumlist);

            // Store XML file
            try
            {
                // The whole tree is built in memory first, so a failure during the build leaves no
                // partial file from this call.
                actualXmlDoc.StoreXmlFile(filename);
                res = 0;
            }
            catch
            {
                // Every exception from storing is collapsed into -10, so the caller cannot tell
                // one failure cause from another.
                res = -10;
            }

            // Return
            return res;
        }

        /// <summary>
        /// Appends Version, an optional Device block and Items under the given root, in that order;
        /// it needs an IUIEnvironment registered in the MvvmCross container for the Info text, and
        /// it returns 0 whenever it finishes.
        /// </summary>
        private static int SaveSpectrumXml(XElement xroot, SpectrumListObject spectrumlist)
        {
            // Get environments
            var env = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            // Version
            var version = xroot.AddXElement("Version");
            // The Replace keeps the format version written as "1.4" under cultures whose decimal
            // separator is a comma, where ToString("0.0") would give "1,4".
            version.AddXElement("Spectrum", 1.4.ToString("0.0").Replace(",", "."));
            // DateTime.Now is local time, so the stamp records when the file was written in the
            // machine's time zone.
            version.AddXElement("Time", System.DateTime.Now.DateTimeToISO8601());
            // Info is the assembly name and its version joined by one space.
            version.AddXElement("Info", env.AssemblyName() + ' ' + env.AssemblyVersion());

            // Device
            if (!string.IsNullOrEmpty(spectrumlist.Device) ||
                !string.IsNullOrEmpty(spectrumlist.SoftwareVersion) ||
                !string.IsNullOrEmpty(spectrumlist.SerialNumber))
            {
                // The Device element is created only when at least one of the three strings has
                // text, so a list with none of them produces no empty Device block.
                var device = xroot.AddXElement("Device");
                // Each child is written only for a non-empty string, so a device with only a
                // serial number gets a single SerialNumber child.
                if (!string.IsNullOrEmpty(spectrumlist.Device))
                {
                    device.AddXElement("Device", spectrumlist.Device);
                }
                if (!string.IsNullOrEmpty(spectrumlist.SoftwareVersion))
                {
                    device.AddXElement("Software", spectrumlist.SoftwareVersion);
                }
                if (!string.IsNullOrEmpty(spectrumlist.SerialNumber))
                {
                    device.AddXElement("SerialNumber", spectrumlist.SerialNumber);
                }
            }

            // Spectrum Items
            var items = xroot.AddXElement("Items");
            // Items is always written, so an empty SpectrumItems list gives an empty Items element
            // rather than none.
            foreach (var item in spectrumlist.SpectrumItems)
            {
                // Spectrum
                var spectrum = items.AddXElement("Item");

                // Info
                var info = spectrum.AddXElement("Info");
                // The Type text is what tells the spectrum layouts apart in the file; the RX30
                // enum value is written as "RG-30".
                switch (item.SpectrumType)
                {
                    case SpectrumType.RX30:
                        info.AddXElement("Type", "RG-30");
                        break;
                    case SpectrumType.USH:
                        info.AddXElement("Type", "USH");
                        break;
                    case SpectrumType.Laser:
                        info.AddXElement("Type", "Laser");
                        break;
                    // Any type other than RX30, USH or Laser, including Old itself, is labelled
                    // "Old".
                    default:
                        info.AddXElement("Type", "Old");
                        break;
                }
                // DateTime is written for every spectrum type, ahead of the type-specific info
                // fields.
                info.AddXElement("DateTime", item.DateTime.DateTimeToISO8601());

                // This second switch adds the summary fields for each type; USH and Laser add
                // nothing after Type and DateTime, and a type with no case here also adds nothing.
                switch (item.SpectrumType)
                {
                    case SpectrumType.Old:
                        // Each field is written through IntToXml, with a three-letter tag for each
                        // value of the older format.
                        info.AddXElement("Vel", item.Vel.IntToXml());
                        info.AddXElement("EmV", item.EmV.IntToXml());
                        info.AddXElement("Add", item.Add_.IntToXml());
                        info.AddXElement("MCo", item.MCo.IntToXml());
                        info.AddXElement("Amp", item.Amp.IntToXml());
                        info.AddXElement("Tbl", item.Tbl.IntToXml());
                        info.AddXElement("SNR", item.SNR.IntToXml());
                        info.AddXElement("SCR", item.SCR.IntToXml());
                        info.AddXElement("NAv", item.NAv.IntToXml());
                        info.AddXElement("Min", item.Min.IntToXml());
                        info.AddXElement("Max", item.Max.IntToXml());
                        info.AddXElement("Dur", item.Dur.IntToXml());
                        info.AddXElement("Lev", item.Lev.IntToXml());
                        break;
                    case SpectrumType.RX30:
                        // Approach
                        var approach = info.AddXElement("Approach");
                        // Approach and Depart hold the same twelve child tags, so a reader can
                        // parse both groups with one routine.
                        approach.AddXElement("VelMin", item.ApproachVelMin.IntToXml());
                        approach.AddXElement("VelMean", item.ApproachVelMean.IntToXml());
                        approach.AddXElement("VelMax", item.ApproachVelMax.IntToXml());
                        approach.AddXElement("Max1", item.ApproachMax1.IntToXml());
                        approach.AddXElement("Sink", item.ApproachSink.IntToXml());
                        approach.AddXElement("Max2", item.ApproachMax2.IntToXml());
                        approach.AddXElement("Max1Max2", item.ApproachMax1Max2.IntToXml());
                        approach.AddXElement("PeakSink", item.ApproachPeakSink.IntToXml());
                        approach.AddXElement("SNR", item.ApproachSNR.IntToXml());
                        approach.AddXElement("Peak", item.ApproachPeak.IntToXml());
                        approach.AddXElement("SmoothCycles", item.ApproachNumSmooth.IntToXml());
                        approach.AddXElement("NetCSR", item.ApproachNetCSR.IntToXml());
                        // Depart
                        var depart = info.AddXElement("Depart");
                        depart.AddXElement("VelMin", item.DepartVelMin.IntToXml());
                        depart.AddXElement("VelMean", item.DepartVelMean.IntToXml());
                        depart.AddXElement("VelMax", item.DepartVelMax.IntToXml());
                        depart.AddXElement("Max1", item.DepartMax1.IntToXml());
                        depart.AddXElement("Sink", item.DepartSink.IntToXml());
                        depart.AddXElement("Max2", item.DepartMax2.IntToXml());
                        depart.AddXElement("Max1Max2", item.DepartMax1Max2.IntToXml());
                        depart.AddXElement("PeakSink", item.DepartPeakSink.IntToXml());
                        depart.AddXElement("SNR", item.DepartSNR.IntToXml());
                        depart.AddXElement("Peak", item.DepartPeak.IntToXml());
                        depart.AddXElement("SmoothCycles", item.DepartNumSmooth.IntToXml());
                        depart.AddXElement("NetCSR", item.DepartNetCSR.IntToXml());
                        // Amp
                        info.AddXElement("AmpRMS1", item.AmpRMS1.IntToXml());
                        // The amplitude values sit directly under Info, not inside Approach or
                        // Depart.
                        info.AddXElement("AmpRMS2", item.AmpRMS2.IntToXml());
                        info.AddXElement("AmpModule1", item.AmpModule1.IntToXml());
                        info.AddXElement("AmpModule2", item.AmpModule2.IntToXml());
                        info.AddXElement("AmpMean", item.AmpMean.IntToXml());
                        //Diagnostic
                        info.AddXElement("ApproachBit", item.ApproachBit);
                        info.AddXElement("DepartBit", item.DepartBit);
                        info.AddXElement("ErrorBit", item.ErrorBit);
                        info.AddXElement("ErrorCount", item.ErrorCount.IntToXml());
                        info.AddXElement("NoiseOfOffset", item.NoiseOfOffset.IntToXml());
                        info.AddXElement("Overmodulation", item.Overmodulation.IntToXml());
                        info.AddXElement("Monitor1", item.Monitor1.IntToXml());
                        info.AddXElement("Monitor2", item.Monitor2.IntToXml());
                        info.AddXElement("MeasValue", item.MeasValue.IntToXml());
                        break;
                    // USH keeps its detail in the sub-spectra and values written further down, so
                    // Info holds only Type and DateTime.
                    case SpectrumType.USH:
                        break;
                    case SpectrumType.Laser:
                        // No Info Items so far
                        break;
                }

                // Rest of the spectrum Items
                switch (item.SpectrumType)
                {
                    // RX30 and Old share one point layout, with integer X and Y1 values and an
                    // optional second channel.
                    case SpectrumType.RX30:
                    case SpectrumType.Old:
                        var points = spectrum.AddXElement("Points");
                        foreach (var point in item.SpectrumPoints)
                        {
                            var p = points.AddXElement("Point");
                            p.AddXElement("X", point.X.IntToXml());
                            p.AddXElement("Y", point.Y1.IntToXml());
                            // Y2 is written only when it is above -1, so -1 or lower marks a
                            // missing second channel; for example Y2 = -1 gives no Y2 element,
                            // while Y2 = 0 gives one.
                            if (point.Y2 > -1)
                            {
                                p.AddXElement("Y2", point.Y2.IntToXml());
                            }
                        }
                        // For these types measurement values are stored only when the list's
                        // Version is above 1 and the spectrum has at least one measurement item; a
                        // list with Version 1 never carries them.
                        if (spectrumlist.Version > 1)
                        {
                            if (item.MeasurementItems.Count > 0)
                            {
                                SaveSpectrumMeasurementXmlItem(spectrum, item);
                            }
                        }
                        break;
                    // Unlike RX30 and Old, USH stores its measurements whenever any exist, without
                    // checking the list version.
                    case SpectrumType.USH:
                        var ushitems = spectrum.AddXElement("Items");
                        // Each entry's Value becomes one Item in the nested Items element, and the
                        // entries are written in the collection's iteration order.
                        foreach (var ushitem in item.USHSpectrumItems)
                        {
                            SaveUSHSpectrumItemXml(ushitems.AddXElement("Item"), ushitem.Value);
                        }
                        // The flat USHValues sequence is written as repeated V elements, so order
                        // is the only key that links a value to its position.
                        var values = spectrum.AddXElement("Values");
                        foreach (var v in item.USHValues)
                        {
                            values.AddXElement("V", v.IntToXml());
                        }
                        if (item.MeasurementItems.Count > 0)
                        {
                            SaveSpectrumMeasurementXmlItem(spectrum, item);
                        }
                        break;
                    // Laser spectra store only float X/Y point pairs and never write measurement
                    // items.
                    case SpectrumType.Laser:
                        var lpoints = spectrum.AddXElement("Points");
                        foreach (var point in item.LaserSpectrum.Points)
                        {
                            var p = lpoints.AddXElement("Point");
                            // Laser coordinates use FloatToXml, whereas the RX30 and Old points
                            // use IntToXml.
                            p.AddXElement("X", point.X.FloatToXml());
                            p.AddXElement("Y", point.Y.FloatToXml());
                        }
                        break;
                }
            }

            // Return 
            return 0;
        }

        /// <summary>
        /// Appends one Item under xroot that holds the spectrum's measurement values; USH spectra
        /// get a flat list of V elements, while other types get named elements whose tag depends on
        /// the measurement ID and on a layout version. It always returns 0.
        /// </summary>
        public static int SaveSpectrumMeasurementXmlItem(XElement xroot, SpectrumObject spectrum)
        {
            // Create Spectrum XML 
            if (spectrum.SpectrumType == SpectrumType.USH)
            {
                // The USH layout has no Version child, because each value carries its ID as an
                // attribute rather than being mapped to a tag.
                var item = xroot.AddXElement("Item");
                item.AddXElement("DateTime", spectrum.DateTime.DateTimeToISO8601());
                foreach (var m in spectrum.MeasurementItems)
                {
                    // NaN values are skipped, so a value that has not been measured leaves no
                    // element and no attributes.
                    if (!double.IsNaN(m.BaseValue))
                    {
                        var measElement = item.AddXElement("V", m.BaseValue.FloatToXml());
                        // The attributes ID, Label and Unit are added to each written value so a
                        // reader can identify it without relying on the V tag.
                        if (measElement != null)
                        {
                            _ = measElement.AddXAttribute("ID", m.ID.ByteToXml());
                            _ = measElement.AddXAttribute("Label", m.Label);
                            _ = measElement.AddXAttribute("Unit", m.Unit);
                        }
                    }
                }
            }
            else
            {
                // The layout version starts at 0, which selects the ID 0 to 9 mapping below when
                // no velocity item changes it.
                var version = 0;
                // Every item is scanned, so if several velocity items match, the last one with ID
                // 2 or 3 decides the version.
                foreach (var item in spectrum.MeasurementItems)
                {
                    // Only an item whose UnitListType is Velocity can set the version; its ID
                    // shows which numbering scheme the whole set uses.
                    if (item.UnitListType == UnitListTypes.Velocity)
                    {
                        // A velocity item at ID 2 selects layout 0 (IDs 0 to 9), and one at ID 3
                        // selects 36000 (IDs 1 to 10); any other velocity ID leaves the version
                        // unchanged.
                        if (item.ID == 2) version = 00000;
                        else if (item.ID == 3) version = 36000;
                    }
                }

                // Create Spectrum XML 
                var item_ = xroot.AddXElement("Item");
                // The chosen version is stored so a reader knows which ID numbering produced the
                // tags that follow.
                item_.AddXElement("Version", version.IntToXml());

                item_.AddXElement("DateTime", spectrum.DateTime.DateTimeToISO8601());
                // At most one element is created per measurement item, and IDs with no mapping in
                // the chosen layout are dropped without a trace.
                foreach (var m in spectrum.MeasurementItems)
                {
                    XElement measElement = null;

                    // Layout 0 maps ID 0 to ExtMeas up to ID 9 to Supply; for example, ID 3
                    // becomes Quality here, while under layout 36000 the same ID 3 becomes
                    // Velocity.
                    if (version < 36000) // old 
                    {
                        // In this layout ID 0 maps to ExtMeas, and a value with ID 10 falls
                        // through every branch and is not written.
                        if (m.ID == 0)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("ExtMeas", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 1)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("WaterLevel", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 2)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Velocity", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 3)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Quality", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 4)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Discharge", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 5)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                // ID 5 is shared by two quantities, so the unit type picks the
                                // tag: Volume gives DischargeSum and Area gives Area.
                                switch (m.UnitListType)
                                {
                                    case UnitListTypes.Volume:
                                        measElement = item_.AddXElement("DischargeSum", m.BaseValue.FloatToXml());
                                        break;
                                    case UnitListTypes.Area:
                                        measElement = item_.AddXElement("Area", m.BaseValue.FloatToXml());
                                        break;
                                    // Any other unit type at this ID leaves measElement null, so
                                    // the value and its attributes are skipped.
                                    default:
                                        break;
                                }
                            }
                        }
                        else if (m.ID == 6)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("VelocityLearned", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 7)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("DischargeLearned", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 8)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("OppDirection", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 9)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Supply", m.BaseValue.FloatToXml());
                            }
                        }
                    }
                    else
                    {
                        // Layout 36000 has the same tags shifted up by one ID, and an item with ID
                        // 0 matches no branch and is skipped.
                        if (m.ID == 1)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("ExtMeas", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 2)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("WaterLevel", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 3)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Velocity", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 4)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Quality", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 5)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Discharge", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 6)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                // Here ID 6 plays the shared DischargeSum/Area role that ID 5 has
                                // in the older layout.
                                switch (m.UnitListType)
                                {
                                    case UnitListTypes.Volume:
                                        measElement = item_.AddXElement("DischargeSum", m.BaseValue.FloatToXml());
                                        break;
                                    case UnitListTypes.Area:
                                        measElement = item_.AddXElement("Area", m.BaseValue.FloatToXml());
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else if (m.ID == 7)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("VelocityLearned", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 8)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("DischargeLearned", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 9)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("OppDirection", m.BaseValue.FloatToXml());
                            }
                        }
                        else if (m.ID == 10)
                        {
                            if (!double.IsNaN(m.BaseValue))
                            {
                                measElement = item_.AddXElement("Supply", m.BaseValue.FloatToXml());
                            }
                        }
                    }
                    // The null check limits the attributes to values that actually produced an
                    // element, which excludes NaN values, unmapped IDs and unmatched unit types.
                    if (measElement != null)
                    {
                        _ = measElement.AddXAttribute("ID", m.ID.ByteToXml());
                        _ = measElement.AddXAttribute("Label", m.Label);
                        _ = measElement.AddXAttribute("Unit", m.Unit);
                    }
                }
            }
            // Return 
            return 0;
        }

        /// <summary>
        /// Writes one USH sub-spectrum as an Info block of scalar parameters followed by its raw Y
        /// values; no X values are stored.
        /// </summary>
        private static void SaveUSHSpectrumItemXml(XElement xroot, USHSpectrumObject spectrum)
        {
            // Info 
            var info = xroot.AddXElement("Info");
            // The spectrum type is written through EnumToXml for the USHSpectrumType enum rather
            // than through the fixed strings used for the outer item Type.
            info.AddXElement("Type", spectrum.Type.EnumToXml<USHSpectrumType>());
            info.AddXElement("Start", spectrum.Start.FloatToXml());
            info.AddXElement("Step", spectrum.Step.FloatToXml());
            info.AddXElement("Number", spectrum.Number.UIntToXml());
            info.AddXElement("Temperature", spectrum.Temperature.FloatToXml());
            // Points
            var points = xroot.AddXElement("Points");
            // Each point is written as a bare integer Y element in sequence order, so the element
            // count in Points comes from Points itself and not from the Number field written
            // above.
            foreach (var point in spectrum.Points)
            {
                points.AddXElement("Y", point.IntToXml());
            }
        }
    }
}
