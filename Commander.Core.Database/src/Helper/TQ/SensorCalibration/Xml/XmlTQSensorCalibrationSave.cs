/*
 * Builds the XML tree for a sensor calibration and writes it to disk in the layout
 * XmlTQSensorCalibrationLoad reads back. The file method creates the document with an Info header,
 * hands the body to SaveSensorCalibrationXml, then stores the file. The body method adds version,
 * creation time and ID, passes station, sensor, calibration and uncertainty parameters to their
 * own save helpers, then writes the scalar results and one Item per entry of each measurement
 * list. Both methods return FileHelper.RESULT_* codes. The object's Modified flag is cleared on
 * success and restored if the file cannot be written.
 */
using System;

using System.Xml.Linq;
using System.Xml;
using System.Xml.Schema;

using MvvmCross;

using Commander.Core.Base.Services;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit;

using Commander.Core.Database.Models.Items.TQ;

using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Helper.TQ.Sensor.Xml;
using Commander.Core.Database.Helper.TQ.CalibrationParam.Xml;
using Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml;
using Commander.Core.Database.Helper.TQ.SensorCalibration.Constants;
using Commander.Core.Database.Helper.TQ.Convert;

namespace Commander.Core.Database.Helper.TQ.SensorCalibration.Xml
{
    /// <summary>
    /// Writes a calibration object to the XML layout that XmlTQSensorCalibrationLoad reads.
    /// </summary>
    class XmlTQSensorCalibrationSave
    {
        // ------------------------------------------------------------------------
        //  Save
        // ------------------------------------------------------------------------
        internal static int SaveSensorCalibrationXmlFile(TQSensorCalibrationObject sensorcalibration)
        {
            string filename = XmlTQSensorCalibrationHelper.XmlFilename(sensorcalibration);
            // The file name comes from the object. An invalid name is rejected before any XML is
            // built.
            if (!FileHelper.CheckFileName(filename))
                return FileHelper.RESULT_ERROR_FILENAME;   // Ungültige Datei

            // The calibration element is made the document root, which is what the loader checks
            // before it parses anything.
            var xdoc = new XDocument();
            var xcalibration = new XElement(XmlTQSensorCalibrationDefaults.ROOT);
            xdoc.Add(xcalibration);

            // The running application name and version are resolved through the MvvmCross IoC
            // container and recorded in Info.
            var uiEnvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            // Info
            var xinfo = xcalibration.AddXElement("Info");
            // Info carries its own Version, but the loader reads the top-level Version after
            // Info/Version. The value written by SaveSensorCalibrationXml is therefore the one
            // that takes effect.
            xinfo.AddXElement("Version", TQSensorCalibrationConstants.SENSORCALIBRATION_VERSION);
            // Time records when the file was saved, taken from the local clock. The object's own
            // CreationTime is stored separately as Creation.
            xinfo.AddXElement("Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            xinfo.AddXElement("Info", uiEnvironment.AssemblyName() + " " + uiEnvironment.AssemblyVersion());

            // SensorCalibration
            bool modified = sensorcalibration.Modified;
            // Modified is captured first because SaveSensorCalibrationXml clears it. An early
            // error return from that method happens before the clear, so that path needs no
            // restore.
            int result = SaveSensorCalibrationXml(xcalibration, sensorcalibration);
            if (result != FileHelper.RESULT_OK)
                return result;

            // Datei speichern
            try
            {
                // StoreXmlFile can report failure either through its return code or by throwing.
                // Both paths restore the captured Modified value, so the object still shows
                // unsaved changes.
                if (xdoc.StoreXmlFile(filename) != FileHelper.RESULT_OK)
                {
                    sensorcalibration.Modified = modified;
                    return FileHelper.RESULT_ERROR_ACCESS;   // Datei nicht schreibbar
                }
                result = FileHelper.RESULT_OK;
            }
            catch
            {
                sensorcalibration.Modified = modified;
                return FileHelper.RESULT_ERROR_ACCESS;   // Datei nicht schreibbar
            }

            // These are updated only after the file has been written, so a failed write leaves
            // FileName and Version unchanged.
            sensorcalibration.FileName = filename;
            // Version is set to the constant just written, which matches what reloading this file
            // would produce.
            sensorcalibration.Version = TQSensorCalibrationConstants.SENSORCALIBRATION_VERSION;
            sensorcalibration.Modified = false;

            return result;
        }

        // ------------------------------------------------------------------------
        internal static int SaveSensorCalibrationXml(XElement xroot, TQSensorCalibrationObject sensorcalibration)
        {
            XElement xcalibration = xroot;
            // The caller may pass the root itself or a parent. A parent gets a new calibration
            // child element.
            if (xcalibration.Name != XmlTQSensorCalibrationDefaults.ROOT)
                xcalibration = xroot.AddXElement(XmlTQSensorCalibrationDefaults.ROOT);

            // Version
            xcalibration.AddXElement("Version", TQSensorCalibrationConstants.SENSORCALIBRATION_VERSION);

            // Creation
            xcalibration.AddXElement("Creation", sensorcalibration.CreationTime.DateTimeToXml());

            // ID
            xcalibration.AddXElement("ID", sensorcalibration.ID.GuidToXml());

            // Station
            int result = XmlDatabaseStationSave.SaveStationXml(xcalibration, sensorcalibration.Station);
            // Each sub-save's error code is passed through unchanged. The loader differs here: it
            // maps a calibration-parameter failure to a read error.
            if (result != FileHelper.RESULT_OK)
                return result;

            // Sensor
            result = XmlTQSensorSave.SaveSensorXml(xcalibration, sensorcalibration.Sensor);
            if (result != FileHelper.RESULT_OK)
                return result;

            // Calibration param
            result = XmlTQCalibrationParamSave.SaveCalibrationParamXml(xcalibration, sensorcalibration.CalibrationParam);
            if (result != FileHelper.RESULT_OK)
                return result;

            // Uncertainty param
            result = XmlTQUncertaintyParamSave.SaveUncertaintyParamCalibrationXml(xcalibration, sensorcalibration.UncertaintyParam);
            // A failing sub-save returns here with part of the tree already added. The file method
            // then returns without storing, so nothing reaches disk.
            if (result != FileHelper.RESULT_OK)
                return result;

            // Wert speichern
            if (!double.IsNaN(sensorcalibration.Coefficient))
                xcalibration.AddXElement("Factor", sensorcalibration.Coefficient.FloatToXml(16));

            // Offset
            if (!double.IsNaN(sensorcalibration.Offset))
                xcalibration.AddXElement("Offset", TQConvertObject.Instance.ConcentrationToXml(sensorcalibration.Offset));

            // Korrelation
            if (!double.IsNaN(sensorcalibration.Correlation))
                xcalibration.AddXElement("Correlation", sensorcalibration.Correlation.FloatToXml(8));

            // Base value
            if (!double.IsNaN(sensorcalibration.BaseValue))
                xcalibration.AddXElement("BaseValue", TQConvertObject.Instance.MeasurementValueToXml(sensorcalibration.BaseValue));

            // Calibration ID (only for 10870)
            if (sensorcalibration.Sensor.AmplifierType == TQAmplifierTypes.TQAmpV2)
                xcalibration.AddXElement("CalibrationID", sensorcalibration.CalibrationID.UIntToHexXml());

            // Messmodus
            xcalibration.AddXElement("MeasurementMode", sensorcalibration.TQMeasurementMode.EnumToXml());
            // Besides MeasurementMode, a legacy Mode text is written only for Conductivity and
            // Fluorescence, the two texts the loader's fallback maps back. Other modes get no Mode
            // element.
            switch (sensorcalibration.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    xcalibration.AddXElement("Mode", "Salt");
                    break;

                case TQMeasurementModes.Fluorescence:
                    xcalibration.AddXElement("Mode", "Fluor");
                    break;
            }

            // InjectionMethode
            xcalibration.AddXElement("InjectionMode", sensorcalibration._injectionmode.EnumToXml());

            // Volumen speichern
            XElement xvolumes = xcalibration.AddXElement("Volumes");
            // Volumes are converted from the base unit to milliliters, and the loader converts
            // them back with the same unit.
            foreach (double vol in sensorcalibration.Volumes)
                xvolumes.AddXElement("Item", UnitVolumeList.Instance.ValueFromBaseAsFloat(vol, UnitTypes.VolumeML).FloatToXml(8));

            // Zusätze speichern
            XElement xadditions = xcalibration.AddXElement("Additions");
            // Additions is written even when the list is empty. On load, an empty list makes the
            // loader derive one count per volume from InitialVolume and AdditionVolume.
            foreach (int add in sensorcalibration.Additions)
                xadditions.AddXElement("Item", add.IntToXml());

            // Originalkonzentrationen speichern
            XElement xconcentrations = xcalibration.AddXElement("Concentrations");
            foreach (double conc in sensorcalibration.Concentrations)
                xconcentrations.AddXElement("Item", TQConvertObject.Instance.ConcentrationToXml(conc));

            // Aktivitäten speichern
            XElement xactivity = xcalibration.AddXElement("Activities");
            // Activities is always written, even when empty. On reload the loader keeps exactly
            // this list and never pads it with true up to the volume count.
            foreach (bool activity in sensorcalibration.Activities)
                xactivity.AddXElement("Item", activity.BooleanToXml());

            // Messwerte speichern
            XElement xvalues = xcalibration.AddXElement("MeasValues");
            foreach (double value in sensorcalibration.Values)
                xvalues.AddXElement("Item", TQConvertObject.Instance.MeasurementValueToXml(value));

            // Messabweichungen speichern
            XElement xdeviations = xcalibration.AddXElement("Deviations");
            foreach (double deviation in sensorcalibration.Deviations)
                xdeviations.AddXElement("Item", TQConvertObject.Instance.MeasurementValueToXml(deviation));

            // Faktoren speichern
            XElement xfactors = xcalibration.AddXElement("Factors");
            // Every entry, NaN included, produces one Item, so the written list keeps the same
            // length and positions as Coefficients. The same holds for Correlations below.
            foreach (double factor in sensorcalibration.Coefficients)
            {
                if (!double.IsNaN(factor))
                    xfactors.AddXElement("Item", factor.FloatToXml(16));
                else
                    xfactors.AddXElement("Item", double.NaN.ToString());
            }

            // Korrelationen speichern
            XElement xcorrelations = xcalibration.AddXElement("Correlations");
            foreach (double correlation in sensorcalibration.Correlations)
            {
                if (!double.IsNaN(correlation))
                    xcorrelations.AddXElement("Item", correlation.FloatToXml(8));
                else
                    xcorrelations.AddXElement("Item", double.NaN.ToString());
            }

            // Temperaturen speichern
            XElement xtemperatures = xcalibration.AddXElement("Temperatures");
            foreach (double temperature in sensorcalibration.Temperatures)
                xtemperatures.AddXElement("Item", temperature.FloatToXml(2));

            // Reset here as well as in the file method, so saving into a parent element also
            // clears the flag.
            sensorcalibration.Modified = false;

            // Reaching here means every sub-save succeeded. The caller still has to store the
            // document to disk.
            return FileHelper.RESULT_OK;
        }
    }
}
