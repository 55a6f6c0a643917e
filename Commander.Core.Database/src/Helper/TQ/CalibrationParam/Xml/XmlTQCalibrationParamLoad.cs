/*
 * Reads a calibration-parameter XML block into an existing TQCalibrationParamObject, as the
 * counterpart of XmlTQCalibrationParamSave. Volumes are read as millilitres and converted to the
 * base unit of UnitVolumeList. The addition concentration is read as grams per litre through a
 * unit list chosen by the object's TQMeasurementMode, so that mode must be set before the call. A
 * missing element keeps the current value. The exceptions are CalculationType and
 * CalculationUsedPoints, which reset to None and false.
 */
using Commander.Core.Database.Helper.TQ.CalibrationParam.Constants;
using Commander.Core.Database.Models.Items.TQ;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;

namespace Commander.Core.Database.Helper.TQ.CalibrationParam.Xml
{
    internal class XmlTQCalibrationParamLoad
    {
        #region methods

        /// <summary>
        /// Returns ERR_OK whenever xroot is non-null, even if no calibration-parameter element is
        /// found and nothing is read. Modified is cleared only when that element was found.
        /// </summary>
        internal static int LoadCalibrationParamXml(XElement xroot, TQCalibrationParamObject calibrationparam)
        {
            if (xroot != null)
            {
                XElement rootchild = xroot;
                if (rootchild.Name != XmlTQCalibrationParamConstants.XML_ROOT_CALIBRATIONPARAM)
                    rootchild = xroot.SelectXElement(XmlTQCalibrationParamConstants.XML_ROOT_CALIBRATIONPARAM);
                if (rootchild != null)
                {
                    XElement el;
                    // Version is looked up only inside the info child, not directly under the root
                    // element.
                    XElement info = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_INFO);
                    if (info != null)
                    {
                        el = info.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_VERSION);
                        if (el != null)
                            calibrationparam.Version = el.Value;
                    }
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CREATION);
                    if (el != null)
                        calibrationparam.CreationTime = el.Value.XmlToDateTime();
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ID);
                    if (el != null)
                        calibrationparam.ID = el.Value.XmlToGuid();
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_INITIALVOLUME);
                    // The file holds millilitres, and the object stores the value in the volume
                    // list's base unit. The other volume fields follow the same rule.
                    if (el != null)
                        calibrationparam.InitialVolume = Base.Helpers.Unit.UnitVolumeList.Instance.ValueToBaseAsFloat(el.Value.XmlToFloat(), Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML);
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ADDITIONVOLUME);
                    if (el != null)
                        calibrationparam.AdditionVolume = Base.Helpers.Unit.UnitVolumeList.Instance.ValueToBaseAsFloat(el.Value.XmlToFloat(), Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML);
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_ADDITIONCONCENTRATION);
                    if (el != null)
                    {
                        // Conductivity and any mode other than Fluorescence use the conductivity
                        // list, and Fluorescence uses its own list. The saver uses the same
                        // switch, so a value is converted back through the list that wrote it.
                        switch (calibrationparam.TQMeasurementMode)
                        {
                            case Base.Helpers.TQ.TQMeasurementModes.Conductivity:
                                {
                                    calibrationparam.AdditionConcentration = Base.Helpers.Unit.UnitTQConcentrationAdditionConductivityList.Instance.ValueToBaseAsFloat(el.Value.XmlToFloat(), Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
                                    break;
                                }
                            case Base.Helpers.TQ.TQMeasurementModes.Fluorescence:
                                {
                                    calibrationparam.AdditionConcentration = Base.Helpers.Unit.UnitTQConcentrationAdditionFluorescenceList.Instance.ValueToBaseAsFloat(el.Value.XmlToFloat(), Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
                                    break;
                                }
                            default:
                                {
                                    calibrationparam.AdditionConcentration = Base.Helpers.Unit.UnitTQConcentrationAdditionConductivityList.Instance.ValueToBaseAsFloat(el.Value.XmlToFloat(), Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
                                    break;
                                }
                        }
                    }
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_SECONDARYINITIALVOLUME);
                    if (el != null)
                        calibrationparam.SecondaryInitialVolume = Base.Helpers.Unit.UnitVolumeList.Instance.ValueToBaseAsFloat(el.Value.XmlToFloat(), Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML);
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_INJECTIONSOLUTIONVOLUME);
                    if (el != null)
                        calibrationparam.InjectionSolutionVolume = Base.Helpers.Unit.UnitVolumeList.Instance.ValueToBaseAsFloat(el.Value.XmlToFloat(), Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.VolumeML);
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CALCULATIONTYPE);
                    // When the element is missing, the type resets to None instead of keeping the
                    // earlier value.
                    if (el != null)
                        calibrationparam.CalculationType = el.Value.XmlToEnum<Base.Helpers.TQ.TQCalibrationCalculationTypes>();
                    else
                        calibrationparam.CalculationType = Base.Helpers.TQ.TQCalibrationCalculationTypes.None;
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CALCULATIONUSEDPOINTS);
                    if (el != null)
                        calibrationparam.CalculationUsedPoints = el.Value.XmlToBoolean();
                    else
                        calibrationparam.CalculationUsedPoints = false;
                    el = rootchild.SelectXElement(XmlTQCalibrationParamConstants.XML_CALIBRATIONPARAM_CORRECTION_TEMPERATURE);
                    // When the element is missing, TemperatureCorrection is left unchanged. The
                    // saver writes this element only when correction is active.
                    if (el != null)
                        calibrationparam.TemperatureCorrection = el.Value.XmlToBoolean();
                    // Cleared after all assignments, so an object that has just been loaded counts
                    // as unchanged.
                    calibrationparam.Modified = false;
                }
                return Base.Helpers.Error.ErrorConstants.ERR_OK;
            }
            else
                return Base.Helpers.Error.ErrorConstants.ERR_FILE_CONTENT;
        }

        #endregion methods
    }
}
