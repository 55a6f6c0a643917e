/*
 * Writes a measurement to its XML file, in the layout that XmlTQMeasurementLoad reads back.
 * SaveMeasurementXmlFile builds a document with an Info header and has SaveMeasurementXml fill the
 * Measurement element with header fields, result summary, setup, calculation window, time series
 * and uncertainty. It then writes the file and can delete the measurement's previous file. Status
 * codes: 0 success, -16 invalid file name, -13 setup failure, -10 write failure, -15 failure
 * removing the old file, or a time-series saver's own code.
 */
using System;
using System.Xml.Linq;
using Commander.Core.Base.Services;
using Commander.Core.Database.Helper.TQ.MeasurementSetup.Xml;
using Commander.Core.Database.Helper.TQ.TimeSeries.Xml;
using Commander.Core.Database.Helper.TQ.Uncertainty.Xml;
using Commander.Core.Database.Models.Items.TQ;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.TQ.Measurement.Xml
{
    /// <summary>
    /// Class XmlTQMeasurementSave to save measurement.
    /// </summary>
    internal class XmlTQMeasurementSave
    {
        /// <summary>
        /// The measurement format version.
        /// </summary>
        private const string MEASUREMENT_FORMAT_VERSION = "2.1.1";

        /// <summary>
        /// Saves the measurement XML file.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <returns>System.Int32.</returns>
        internal static int SaveMeasurementXmlFile(TQMeasurementObject measurement)
        {
            // Saving without a flag always removes the measurement's previous file when its name
            // differs from the new one.
            return SaveMeasurementXmlFile(measurement, true);
        }

        /// <summary>
        /// Saves the measurement XML file.
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        /// <param name="removeoldfile">if set to <c>true</c> [removeoldfile].</param>
        /// <returns>System.Int32.</returns>
        internal static int SaveMeasurementXmlFile(TQMeasurementObject measurement, bool removeoldfile)
        {
            // The target name comes from the measurement itself, not from FileName. A name that
            // fails CheckFileName stops the save with -16 before any XML is built.
            string filename = XmlTQMeasurementHelper.XmlFilename(measurement);
            if (!FileHelper.CheckFileName(filename))
            {
                return -16;
            }

            XDocument xDoc = new XDocument();
            XElement xRoot = new XElement("Measurement");
            xDoc.Add(xRoot);

            // The Info header records the format version, the current local time, and the running
            // assembly's name and version; the loader reads only Version from it.
            IUIEnvironment uiEnv = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            XElement xinfo = XmlHelper.AddXElement(xRoot, "Info");
            XmlHelper.AddXElement(xinfo, "Version", MEASUREMENT_FORMAT_VERSION);
            XmlHelper.AddXElement(xinfo, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            XmlHelper.AddXElement(xinfo, "Info", uiEnv.AssemblyName() + " " + uiEnv.AssemblyVersion());
            // A failure while building the XML stops the save before the file is written and its
            // status is returned.
            bool modified = measurement.Modified;
            int result = SaveMeasurementXml(xRoot, measurement);
            if (result != 0)
            {
                return result;
            }

            try
            {
                XmlHelper.StoreXmlFile(xDoc, filename);
                result = 0;
            }
            catch
            {
                // The flag captured before building is restored, because SaveMeasurementXml
                // already cleared it and the file was not written.
                measurement.Modified = modified;
                return -10;
            }

            if (removeoldfile)
            {
                try
                {
                    // The old file is removed only when its name differs from the new one other
                    // than in letter case. Otherwise the file just written would be deleted.
                    if (!string.IsNullOrEmpty(measurement.FileName) && !System.IO.Path.GetFileName(filename).Equals(System.IO.Path.GetFileName(measurement.FileName), StringComparison.OrdinalIgnoreCase))
                    {
                        // If the old file is still present after the delete, FileName below keeps
                        // pointing at it instead of at the new file.
                        FileHelper.DeleteFile(measurement.FileName);
                        if (FileHelper.FileExists(measurement.FileName))
                        {
                            filename = measurement.FileName;
                        }
                    }

                    result = 0;
                }
                catch
                {
                    // A throw while removing gives -15, yet the new file is already written, and
                    // FileName, Version and Modified are still updated below.
                    result = -15;
                }
            }

            measurement.FileName = filename;
            // Version is set to the format version just written, the same value the loader would
            // read back from this file.
            measurement.Version = ValueHelper.VersionStringToString(MEASUREMENT_FORMAT_VERSION);
            measurement.Modified = false;
            return result;
        }

        /// <summary>
        /// Saves the measurement XML.
        /// </summary>
        /// <param name="xroot">The XML-root element.</param>
        /// <param name="measurement">The measurement.</param>
        /// <returns>System.Int32.</returns>
        internal static int SaveMeasurementXml(XElement xroot, TQMeasurementObject measurement)
        {
            XElement xel = xroot;
            // When the given root is not Measurement, a child Measurement element is created,
            // which matches the loader's lookup.
            if (xel.Name != "Measurement")
            {
                xel = XmlHelper.AddXElement(xroot, "Measurement");
            }

            XmlHelper.AddXElement(xel, "Version", MEASUREMENT_FORMAT_VERSION);
            XmlHelper.AddXElement(xel, "Creation", XmlHelper.DateTimeToXml(measurement.CreationTime));
            XmlHelper.AddXElement(xel, "ID", XmlHelper.GuidToXml(measurement.ID));
            XmlHelper.AddXElement(xel, "Copy", XmlHelper.BooleanToXml(measurement.Copy));

            // The result summary is written ahead of the setup, before any step that can fail. A
            // later failure leaves a partial element tree, which the file saver then never writes.
            SaveMeasurementResultXml(xel, measurement);

            if (XmlTQMeasurementSetupSave.SaveMeasurementSetupXml(xel, measurement.MeasurementSetup) != 0)
            {
                return -13;
            }

            XmlHelper.AddXElement(xel, "CalcStart", XmlHelper.DateTimeToXml(measurement.CalculationStartTimestamp));
            XmlHelper.AddXElement(xel, "CalcEnd", XmlHelper.DateTimeToXml(measurement.CalculationEndTimestamp));
            // Each series gets its own TimeSeries child inside the TimeSeries container, the
            // nesting the loader scans. The first nonzero status is returned and the remaining
            // series are skipped.
            XElement xtimeseries = XmlHelper.AddXElement(xel, "TimeSeries");
            foreach (var ts in measurement.TimeSeries)
            {
                int result = XmlTQTimeSeriesSave.SaveTimeSeriesXml(XmlHelper.AddXElement(xtimeseries, "TimeSeries"), ts.Value);
                if (result != 0)
                {
                    return result;
                }
            }

            // The uncertainty writer's status is ignored. Modified is cleared here only after
            // every step above has succeeded.
            XmlTQUncertaintySave.SaveUncertaintyXml(xel, measurement);
            measurement.Modified = false;
            return 0;
        }

        /// <summary>
        /// Saves the measurement result XML.
        /// </summary>
        /// <param name="xelement">The XML-element.</param>
        /// <param name="measurement">The measurement.</param>
        /// <returns>System.Int32.</returns>
        private static int SaveMeasurementResultXml(XElement xelement, TQMeasurementObject measurement)
        {
            // Discharge and WaterLevel are the values LoadMeasurementInfoResultXml reads back, and
            // WaterLevel comes from the setup, not from the measurement itself. Only active
            // results are listed, each by sensor ID, label and discharge.
            XElement xresult = XmlHelper.AddXElement(xelement, "Result");
            XmlHelper.AddXElement(xresult, "Discharge", XmlHelper.FloatToXml(measurement.DischargeMean));
            XmlHelper.AddXElement(xresult, "WaterLevel", XmlHelper.FloatToXml(measurement.MeasurementSetup.WaterLevel));
            XmlHelper.AddXElement(xresult, "Uncertainty", XmlHelper.FloatToXml(measurement.UncertaintyResult));

            XElement xresults = XmlHelper.AddXElement(xresult, "Results");
            foreach (var results in measurement.MeasurementResults)
            {
                if (results.IsActive)
                {
                    XElement xel = XmlHelper.AddXElement(xresults, "Result");
                    XmlHelper.AddXElement(xel, "ID", results.Sensor.SensorID);
                    XmlHelper.AddXElement(xel, "Label", results.Sensor.Label);
                    XmlHelper.AddXElement(xel, "Discharge", XmlHelper.FloatToXml(results.Discharge));
                }
            }

            return 0;
        }
    }
}
