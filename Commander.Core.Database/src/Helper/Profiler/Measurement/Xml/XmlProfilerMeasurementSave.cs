/*
 * Writes a profiler measurement to an XML file. SaveMeasurementXmlFile builds a document rooted at
 * RPMeasurement with an Info block (format version, local time, application assembly name and
 * version), then hands that root to SaveMeasurementXml. SaveMeasurementXml writes creation time,
 * ID, mean values, station, optional device and radar velocity, parameters, the passage tree and
 * the profile. Passages nest sections, and sections nest velocities, each written by its own
 * helper. Failures are reported as negative integer codes, with 0 for success, and a successful
 * store updates the measurement's FileName, Version and Modified flag.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Helper.Profiler.Measurement.Constants;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Helper.Xml;
using Commander.Core.Stations.Helper.Xml;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.Profiler.Measurement.Xml
{
    internal class XmlProfilerMeasurementSave
    {
        #region static methods

        /// <summary>
        /// Same as the two-argument overload with removeoldfile set to true.
        /// </summary>
        internal static int SaveMeasurementXmlFile(ProfilerMeasurementObject measurement)
        {
            return SaveMeasurementXmlFile(measurement, true);
        }

        /// <summary>
        /// Return codes: -16 for a file name rejected by FileHelper.CheckFileName, -13 from a
        /// failed station save, -10 when storing the file throws, and 0 on success.
        /// </summary>
        internal static int SaveMeasurementXmlFile(ProfilerMeasurementObject measurement, bool removeoldfile)
        {
            string filename = XmlProfilerMeasurementHelper.XmlFilename(measurement);
            // Rejected before any XML is built, so the measurement is left untouched.
            if (!FileHelper.CheckFileName(filename))
            {
                return -16;
            }
            XDocument xdocument = new XDocument();
            XElement xroot = new XElement("RPMeasurement");
            xdocument.Add(xroot);
            // The resolved IUIEnvironment is cast to ICommonUIEnvironment below, so an
            // implementation that isn't one throws InvalidCastException here, before any file is
            // written.
            IUIEnvironment environment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            // Info
            XElement xversion = XmlHelper.AddXElement(xroot, "Info");
            XmlHelper.AddXElement(xversion, "Version", ProfilerMeasurementConstants.MEASUREMENT_VERSION);
            XmlHelper.AddXElement(xversion, "Time", ValueHelper.DateTimeToISO8601(System.DateTime.Now));
            XmlHelper.AddXElement(xversion, "Info", ((ICommonUIEnvironment)environment).AssemblyName() + " " + ((ICommonUIEnvironment)environment).AssemblyVersion());
            // properties
            bool modified = measurement.Modified;
            // SaveMeasurementXml clears Modified when it finishes, so the value captured just
            // above is what lets a failed store put the flag back.
            int error = SaveMeasurementXml(xroot, measurement);
            if (error != 0)
            {
                return error;
            }
            // save xml
            try
            {
                XmlHelper.StoreXmlFile(xdocument, filename);
                error = 0;
            }
            catch
            {
                // Restores the pre-save Modified flag, so a measurement whose file could not be
                // written still counts as changed; FileName and Version stay as they were.
                measurement.Modified = modified;
                return -10;
            }
            if(removeoldfile)
            {
                try
                {
                    error = 0;
                }
                catch
                {
                    error = -15;
                }
            }
            // Reached only after the document was stored, so FileName and Version describe the
            // file actually written.
            measurement.FileName = filename;
            measurement.Version = ProfilerMeasurementConstants.MEASUREMENT_VERSION;
            measurement.Modified = false;
            return error;
        }

        /// <summary>
        /// Can also embed a measurement inside a larger document. If xroot is already an
        /// RPMeasurement element, as SaveMeasurementXmlFile passes, children go straight into it;
        /// any other element gets a new RPMeasurement child. Returns -13 when the station save
        /// reports an error, otherwise 0.
        /// </summary>
        internal static int SaveMeasurementXml(XElement xroot, ProfilerMeasurementObject measurement)
        {
            // start new element
            XElement xroot_measurement = xroot;
            if (xroot_measurement.Name != "RPMeasurement")
            {
                xroot_measurement = XmlHelper.AddXElement(xroot, "RPMeasurement");
            }
            // creation
            XmlHelper.AddXElement(xroot_measurement, "Creation", XmlHelper.DateTimeToXml(measurement.CreationTime));
            XmlHelper.AddXElement(xroot_measurement, "ID", XmlHelper.GuidToXml(measurement.ID));
            // values
            SaveMeasurementValuesXml(xroot_measurement, measurement);
            // station
            if (XmlDatabaseStationSave.SaveStationXml(xroot_measurement, measurement.Station) != 0)
            {
                // Values are already written at this point, but Modified is only cleared at the
                // end of the method, so this early exit leaves it unchanged.
                return -13;
            }
            // device (optional)
            if(measurement.Device != null)
            {
                // Written only when a device is set; the device goes into its own Device element
                // through XmlStationSave.
                XmlStationSave.SaveStationXml(XmlHelper.AddXElement(xroot_measurement, "Device"), measurement.Device);
            }
            // radar velocity (optional)
            if(measurement.RadarVelocity != null)
            {
                // The radar velocity object writes its own XML under the measurement element.
                measurement.RadarVelocity.SaveXml(xroot_measurement);
            }
            // parameter
            SaveMeasurementParameterXml(xroot_measurement, measurement);
            // passages
            XElement xpassages = XmlHelper.AddXElement(xroot_measurement, "Passages");
            // Passage elements go in list order into one Passages container, and each one carries
            // its full section and velocity tree.
            foreach (ProfilerPassageObject passage in measurement.PassagesList.PassageItems)
            {
                SaveMeasurementPassageXml(xpassages, passage);
            }
            // profile
            XElement xprofile = XmlHelper.AddXElement(xroot_measurement, "Profile");
            // The profile is written last, inside its own Profile element.
            XmlProfileSave.SaveProfileXml(xprofile, measurement.Profile.Profile);
            measurement.Modified = false;
            return 0;
        }

        /// <summary>
        /// Writes the measurement-level means under Values, using the same name check as the other
        /// helpers; always returns 0, and the caller does not check it.
        /// </summary>
        static int SaveMeasurementValuesXml(XElement xroot, ProfilerMeasurementObject measurement)
        {
            // start new element
            XElement xroot_value = xroot;
            if (xroot_value.Name != "Values")
            {
                xroot_value = XmlHelper.AddXElement(xroot, "Values");
            }
            XmlHelper.AddXElement(xroot_value, "Discharge", XmlHelper.FloatToXml(measurement.DischargeMean));
            XmlHelper.AddXElement(xroot_value, "Area", XmlHelper.FloatToXml(measurement.AreaMean));
            XmlHelper.AddXElement(xroot_value, "WaterLevel", XmlHelper.FloatToXml(measurement.WaterLevelMean));
            XmlHelper.AddXElement(xroot_value, "ProfileLevel", XmlHelper.FloatToXml(measurement.ProfileLevelMean));
            return 0;
        }

        /// <summary>
        /// Writes calculation settings under Param, with enums stored through EnumToXml for their
        /// types.
        /// </summary>
        static int SaveMeasurementParameterXml(XElement xroot, ProfilerMeasurementObject measurement)
        {
            XElement xroot_parameter = xroot;
            if (xroot_parameter.Name != "Param")
            {
                xroot_parameter = XmlHelper.AddXElement(xroot, "Param");
            }
            XmlHelper.AddXElement(xroot_parameter, "VelocityCount", XmlHelper.IntToXml(measurement.VelocityCount));
            XmlHelper.AddXElement(xroot_parameter, "WaterLevelType", XmlHelper.EnumToXml<ProfilerWaterLevelTypes>(measurement.WaterLevelType));
            XmlHelper.AddXElement(xroot_parameter, "CalculationType", XmlHelper.EnumToXml<ProfilerCalculationTypes>(measurement.CalculationType));
            XmlHelper.AddXElement(xroot_parameter, "CalculationPercent", XmlHelper.FloatToXml(measurement.CalculationPercent));
            // Only the picture's file name is stored, with its directory dropped, e.g. a path
            // ending in shot.jpg is saved as "shot.jpg".
            XmlHelper.AddXElement(xroot_parameter, "Picture", Path.GetFileName(measurement.Picture));
            return 0;
        }

        /// <summary>
        /// Writes one passage: its Values, the Active flag, Start and End snapshots, Direction,
        /// then a Sections container filled by SaveMeasurementSectionXml.
        /// </summary>
        static int SaveMeasurementPassageXml(XElement xroot, ProfilerPassageObject passage)
        {
            XElement xroot_passage = xroot;
            if (xroot_passage.Name != "Passage")
            {
                xroot_passage = XmlHelper.AddXElement(xroot, "Passage");
            }
            XElement xroot_value = XmlHelper.AddXElement(xroot_passage, "Values");
            XmlHelper.AddXElement(xroot_value, "Discharge", XmlHelper.FloatToXml(passage.Discharge));
            XmlHelper.AddXElement(xroot_value, "Area", XmlHelper.FloatToXml(passage.Area));
            // Element names do not follow property names here: WaterLevel takes ZPos and
            // ProfileLevel takes WaterLevel, the same as in Start and End below.
            XmlHelper.AddXElement(xroot_value, "WaterLevel", XmlHelper.FloatToXml(passage.ZPos));
            XmlHelper.AddXElement(xroot_value, "ProfileLevel", XmlHelper.FloatToXml(passage.WaterLevel));
            XmlHelper.AddXElement(xroot_passage, "Active", XmlHelper.BooleanToXml(passage.Active));
            XElement xroot_start = XmlHelper.AddXElement(xroot_passage, "Start");
            XmlHelper.AddXElement(xroot_start, "WaterLevel", XmlHelper.FloatToXml(passage.ZPosStart));
            XmlHelper.AddXElement(xroot_start, "ProfileLevel", XmlHelper.FloatToXml(passage.WaterLevelStart));
            XmlHelper.AddXElement(xroot_start, "DateTime", XmlHelper.DateTimeToXml(passage.DateTimeStart));
            XElement xroot_end = XmlHelper.AddXElement(xroot_passage, "End");
            XmlHelper.AddXElement(xroot_end, "WaterLevel", XmlHelper.FloatToXml(passage.ZPosEnd));
            XmlHelper.AddXElement(xroot_end, "ProfileLevel", XmlHelper.FloatToXml(passage.WaterLevelEnd));
            XmlHelper.AddXElement(xroot_end, "DateTime", XmlHelper.DateTimeToXml(passage.DateTimeEnd));
            XmlHelper.AddXElement(xroot_passage, "Direction", XmlHelper.EnumToXml<ProfilerPassageDirections>(passage.Direction));
            XElement xroot_sections = XmlHelper.AddXElement(xroot_passage, "Sections");
            // Each section is appended in list order to the Sections container, which this passage
            // created.
            foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
            {
                SaveMeasurementSectionXml(xroot_sections, section);
            }

            return 0;
        }

        /// <summary>
        /// Writes a section's Active flag, YPos and a Velocities container holding one child per
        /// velocity item, in list order.
        /// </summary>
        static int SaveMeasurementSectionXml(XElement xroot, ProfilerSectionObject section)
        {
            XElement xroot_section = xroot;
            if (xroot_section.Name != "Section")
            {
                xroot_section = XmlHelper.AddXElement(xroot, "Section");
            }
            XmlHelper.AddXElement(xroot_section, "Active", XmlHelper.BooleanToXml(section.Active));
            XmlHelper.AddXElement(xroot_section, "YPos", XmlHelper.FloatToXml(section.YPos));
            XElement xroot_velocities = XmlHelper.AddXElement(xroot_section, "Velocities");
            foreach (ProfilerVelocityObject velocity in section.VelocitiesList.VelocityItems)
            {
                SaveMeasurementVelocityXml(xroot_velocities, velocity);
            }
            return 0;
        }

        /// <summary>
        /// Writes the leaf velocity data: the Active flag, Velocity, Quality, OppositeDirection
        /// under the shorter element name OppDirection, and the timestamp; always returns 0.
        /// </summary>
        static int SaveMeasurementVelocityXml(XElement xroot, ProfilerVelocityObject velocity)
        {
            XElement xroot_velocity = xroot;
            if (xroot_velocity.Name != "Velocity")
            {
                xroot_velocity = XmlHelper.AddXElement(xroot, "Velocity");
            }
            XmlHelper.AddXElement(xroot_velocity, "Active", XmlHelper.BooleanToXml(velocity.Active));
            XmlHelper.AddXElement(xroot_velocity, "Velocity", XmlHelper.FloatToXml(velocity.Velocity));
            XmlHelper.AddXElement(xroot_velocity, "Quality", XmlHelper.FloatToXml(velocity.Quality));
            XmlHelper.AddXElement(xroot_velocity, "OppDirection", XmlHelper.FloatToXml(velocity.OppositeDirection));
            XmlHelper.AddXElement(xroot_velocity, "DateTime", XmlHelper.DateTimeToXml(velocity.DateTime));
            return 0;
        }
        #endregion
    }
}
