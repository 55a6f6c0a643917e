/*
 * Serialises a measurement setup object into an XML element tree. The station, calibration setup,
 * uncertainty parameters and per-sensor base values go to their own savers, and constant rates go
 * through a local helper. Each saver returns an integer error code; the first nonzero code stops
 * the save and is returned, leaving any elements already appended in place. Physical quantities
 * are converted from base units into fixed units and written with '.' as the decimal separator.
 * Only a save that reaches the end clears the setup's Modified flag.
 */
using Commander.Core.Database.Helper.Database.Station.Xml;
using Commander.Core.Database.Helper.TQ.BaseValue.Xml;
using Commander.Core.Database.Helper.TQ.CalibrationSetup.Xml;
using Commander.Core.Database.Helper.TQ.MeasurementSetup.Constants;
using Commander.Core.Database.Helper.TQ.UncertaintyParam.Xml;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Protocol.Models.TQ;
using System.IO;
using System.Xml.Linq;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Database.Helper.TQ.MeasurementSetup.Xml
{
    internal class XmlTQMeasurementSetupSave
    {
        /// <summary>
        /// Writes into xroot itself when it is already named MeasurementSetup; otherwise it appends
        /// a new MeasurementSetup child and fills that. Returns ECErrorNone on success or the first
        /// failing saver's code.
        /// </summary>
        internal static int SaveMeasurementSetupXml(XElement xroot, TQMeasurementSetupObject measurementsetup)
        {
            var xeMeasurementSetup = xroot;

            if (xeMeasurementSetup.Name != "MeasurementSetup")
            {
                xeMeasurementSetup = xroot.AddXElement("MeasurementSetup");
            }

            xeMeasurementSetup.AddXElement("Version", TQMeasurementSetupConstants.MEASUREMENTSETUP_VERSION);
            xeMeasurementSetup.AddXElement("Creation", XmlHelper.DateTimeToXml(measurementsetup.CreationTime));
            xeMeasurementSetup.AddXElement("ID", XmlHelper.GuidToXml(measurementsetup.ID));

            // The three sub-blocks are written in this order, and each failure aborts before any
            // later elements are added.
            var error = XmlDatabaseStationSave.SaveStationXml(xeMeasurementSetup, measurementsetup.Station);

            if (error != 0) return error;

            error = XmlTQCalibrationSetupSave.SaveCalibrationSetupXml(xeMeasurementSetup, measurementsetup.CalibrationSetup);

            if (error != 0) return error;

            error = XmlTQUncertaintyParamSave.SaveUncertaintyParamMeasurementXml(xeMeasurementSetup,
                measurementsetup.UncertaintyParam);

            if (error != 0) return error;

            xeMeasurementSetup.AddXElement("MeasurementMode", XmlHelper.EnumToXml<TQMeasurementModes>(measurementsetup.TQMeasurementMode));
            // Only Conductivity and Fluorescence add a Mode element (Salt or Fluor); other modes
            // write none.
            switch (measurementsetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    xeMeasurementSetup.AddXElement("Mode", "Salt");
                    break;
                case TQMeasurementModes.Fluorescence:
                    xeMeasurementSetup.AddXElement("Mode", "Fluor");
                    break;
            }
            xeMeasurementSetup.AddXElement("InjectionMode", XmlHelper.EnumToXml<TQInjectionModes>(measurementsetup._injectionmode));
            // Fluorescence tracer mass is converted with the fluorescence mass list into its own
            // kilogram unit; every other mode uses the conductivity mass list in kg.
            switch (measurementsetup.TQMeasurementMode)
            {
                case TQMeasurementModes.Fluorescence:
                    xeMeasurementSetup.AddXElement("TracerAmount", XmlHelper.FloatToXml(UnitTQMassFluorescenceList.Instance.ValueFromBaseAsFloat(measurementsetup.TracerInputAmount, UnitTypes.UnitTypeTQMassFluorescence_kg), "."));
                    break;
                default:
                    xeMeasurementSetup.AddXElement("TracerAmount", XmlHelper.FloatToXml(UnitTQMassConductivityList.Instance.ValueFromBaseAsFloat(measurementsetup.TracerInputAmount, UnitTypes.Mass_kg), "."));
                    break;
            }
            xeMeasurementSetup.AddXElement("InjectionRate", XmlHelper.FloatToXml(UnitTQInjectionRateList.Instance.ValueFromBaseAsFloat(measurementsetup.TracerInjectionRate, UnitTypes.Discharge_l_per_s), "."));
            xeMeasurementSetup.AddXElement("TracerSubstance", measurementsetup.TracerSubstance);
            xeMeasurementSetup.AddXElement("Site", measurementsetup.InputSite);
            xeMeasurementSetup.AddXElement("Distance", XmlHelper.FloatToXml(UnitTQDistanceDissolutionList.Instance.ValueFromBaseAsFloat(measurementsetup.DissolutionDistance, UnitTypes.Meter), "."));
            xeMeasurementSetup.AddXElement("WaterLevel", XmlHelper.FloatToXml(UnitTQDistanceLevelList.Instance.ValueFromBaseAsFloat(measurementsetup.WaterLevel, UnitTypes.Meter), "."));
            xeMeasurementSetup.AddXElement("Operator", measurementsetup.Observer);
            xeMeasurementSetup.AddXElement("Comment", measurementsetup.Comment);
            xeMeasurementSetup.AddXElement("Interval", XmlHelper.FloatToXml(UnitTimeList.Instance.ValueFromBaseAsFloat(measurementsetup.MeasurementInterval, UnitTypes.Second), "."));
            // Only the file name is stored, without any directory part of the picture path.
            xeMeasurementSetup.AddXElement("Picture", Path.GetFileName(measurementsetup.Picture));

            var xeBaseValues = xeMeasurementSetup.AddXElement("BaseValues");

            // Base values are written in Sensors order and only for sensors that have an entry;
            // entries whose IDs are not in Sensors are not written.
            foreach (var sensor in measurementsetup.Sensors)
            {
                if (measurementsetup.BaseValueList.ContainsKey(sensor.SensorID))
                {
                    error = XmlTQBaseValueSave.SaveBaseValueXml(xeBaseValues, sensor.SensorID,
                        measurementsetup.BaseValueList[sensor.SensorID]);
                    if (error != 0) return error;
                }
            }

            var xeConstantRates = xeMeasurementSetup.AddXElement("ConstantRates");

            foreach (var sensor in measurementsetup.Sensors)
            {
                if (measurementsetup.ConstantRateList.ContainsKey(sensor.SensorID))
                {
                    error = SaveConstantRateXml(xeConstantRates, sensor.SensorID,
                        measurementsetup.ConstantRateList[sensor.SensorID]);
                    // TQErrorModelNoValues means the rate's Offset is NaN, so that sensor is
                    // skipped without an element; any other nonzero code aborts.
                    if (error != (int) TQErrorCodes.TQErrorModelNoValues && error != 0) return error;
                }
            }

            // Zoom is always written, but each axis child appears only when both of its limits are
            // numbers, so an unset zoom leaves an empty Zoom element.
            var xeZoom = xeMeasurementSetup.AddXElement("Zoom");

            if (!double.IsNaN(measurementsetup.TimeAxisMinimum) && !double.IsNaN(measurementsetup.TimeAxisMaximum))
            {
                var xeTimeAxis = xeZoom.AddXElement("TimeAxis");
                xeTimeAxis.AddXElement("Minimum", XmlHelper.FloatToXml(measurementsetup.TimeAxisMinimum, "."));
                xeTimeAxis.AddXElement("Maximum", XmlHelper.FloatToXml(measurementsetup.TimeAxisMaximum, "."));
            }

            if (!double.IsNaN(measurementsetup.ValueAxisMinimum) && !double.IsNaN(measurementsetup.ValueAxisMaximum))
            {
                var xeValueAxis = xeZoom.AddXElement("ValueAxis");
                xeValueAxis.AddXElement("Minimum", XmlHelper.FloatToXml(measurementsetup.ValueAxisMinimum, "."));
                xeValueAxis.AddXElement("Maximum", XmlHelper.FloatToXml(measurementsetup.ValueAxisMaximum, "."));
            }

            // Reached only when every part succeeded, so a failed save leaves Modified unchanged.
            measurementsetup.Modified = false;

            return (int)EErrorCodes.ECErrorNone;
        }

        /// <summary>
        /// Checks the offset before touching the tree, so a NaN offset adds nothing. Called with
        /// the ConstantRates container, it appends one ConstantRate child per sensor holding
        /// SensorID and Offset.
        /// </summary>
        private static int SaveConstantRateXml(XElement xroot, string sensorid, TQConstantRateObject constantrate)
        {
            if (double.IsNaN(constantrate.Offset)) return (int) TQErrorCodes.TQErrorModelNoValues;

            var xeConstantRate = xroot;

            if (xeConstantRate.Name != "ConstantRate") xeConstantRate = xroot.AddXElement("ConstantRate");

            xeConstantRate.AddXElement("SensorID", sensorid);
            xeConstantRate.AddXElement("Offset", XmlHelper.FloatToXml(constantrate.Offset, "."));

            return (int) EErrorCodes.ECErrorNone;
        }
    }
}
