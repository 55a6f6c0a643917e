/*
 * Writes a TQCalibrationParamObject into XML in the layout XmlTQCalibrationParamLoad reads. A new
 * calibration-parameter child is appended unless xroot already is that element. Version, creation
 * time and ID are written first. Volumes are converted from the base unit to millilitres, and the
 * addition concentration to grams per litre through a unit list chosen by the measurement mode.
 * The temperature-correction flag is written only when correction is active. Modified is then
 * cleared and ERR_OK is returned.
 */
using Commander.Core.Database.Helper.TQ.CalibrationParam.Constants;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.CalibrationParam.Xml
{
    internal class XmlTQCalibrationParamSave
    {
        #region methods

        /// <summary>
        /// Neither xroot nor calibrationparam is checked for null, so the caller must pass both.
        /// </summary>
        internal static int SaveCalibrationParamXml(XElement xroot, TQCalibrationParamObject calibrationparam)
        {
            XElement rootchild = xroot;
            if (rootchild.Name != XmlTQCalibrationParamConstants.XML_ROOT_CALIBRATIONPARAM)
                rootchild = xroot.AddXElement(XmlTQCalibrationParamConstants.XML_ROOT_CALIBRATIONPARAM);
            // The constant format version is written, not calibrationparam.Version, so each save
            // stamps the current version. It goes directly under the root element.
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_VERSION, TQCalibrationParamConstants.CALIBRATIONPARAM_VERSION);
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CREATION, calibrationparam.CreationTime.DateTimeToXml());
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ID, calibrationparam.ID.GuidToXml());
            // This converts in the opposite direction to the loader's ValueToBaseAsFloat, using
            // the same millilitre unit.
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_INITIALVOLUME,
                                    Base.Helpers.Unit.UnitVolumeList.Instance.ValueFromBaseAsFloat(calibrationparam.InitialVolume, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML).FloatToXml());
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ADDITIONVOLUME,
                                    Base.Helpers.Unit.UnitVolumeList.Instance.ValueFromBaseAsFloat(calibrationparam.AdditionVolume, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML).FloatToXml());
            // This must stay in step with the loader's switch. If a branch changes on only one
            // side, a saved concentration is read back through a different unit list.
            switch (calibrationparam.TQMeasurementMode)
            {
                case Base.Helpers.TQ.TQMeasurementModes.Conductivity:
                    {
                        rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ADDITIONCONCENTRATION,
                                                Base.Helpers.Unit.UnitTQConcentrationAdditionConductivityList.Instance.ValueFromBaseAsFloat(calibrationparam.AdditionConcentration, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter).FloatToXml());
                        break;
                    }
                case Base.Helpers.TQ.TQMeasurementModes.Fluorescence:
                    {
                        rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ADDITIONCONCENTRATION,
                                                Base.Helpers.Unit.UnitTQConcentrationAdditionFluorescenceList.Instance.ValueFromBaseAsFloat(calibrationparam.AdditionConcentration, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter).FloatToXml());
                        break;
                    }
                default:
                    {
                        rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ADDITIONCONCENTRATION,
                                                Base.Helpers.Unit.UnitTQConcentrationAdditionConductivityList.Instance.ValueFromBaseAsFloat(calibrationparam.AdditionConcentration, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter).FloatToXml());
                        break;
                    }
            }
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_SECONDARYINITIALVOLUME,
                                    Base.Helpers.Unit.UnitVolumeList.Instance.ValueFromBaseAsFloat(calibrationparam.SecondaryInitialVolume, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML).FloatToXml());
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_INJECTIONSOLUTIONVOLUME,
                                    Base.Helpers.Unit.UnitVolumeList.Instance.ValueFromBaseAsFloat(calibrationparam.InjectionSolutionVolume, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML).FloatToXml());
            // Written by EnumToXml and read back by XmlToEnum on the same enum type.
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CALCULATIONTYPE,
                                    calibrationparam.CalculationType.EnumToXml<Base.Helpers.TQ.TQCalibrationCalculationTypes>());
            rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CALCULATIONUSEDPOINTS, calibrationparam.CalculationUsedPoints.BooleanToXml());
            // When correction is inactive, the element is left out, and the loader then keeps the
            // object's current TemperatureCorrection.
            if (calibrationparam.TemperatureCorrectionActive)
                rootchild.AddXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CORRECTION_TEMPERATURE,
                                        calibrationparam.TemperatureCorrection.BooleanToXml());

            // Cleared only after every element is written, so the object counts as saved.
            calibrationparam.Modified = false;
            return Base.Helpers.Error.ErrorConstants.ERR_OK;
        }

        #endregion methods
    }
}
