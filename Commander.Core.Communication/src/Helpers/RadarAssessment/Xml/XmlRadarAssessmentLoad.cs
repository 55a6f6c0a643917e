/*
 * Reads radar spectrum XML files into a RadarAssessmentObject and reports integer status codes
 * rather than throwing. Both internal entry points first go through a shared root check: the file
 * must exist, parse, and have a RadarSpectrum root. After that, one path reads the session time
 * and the schema and parameter section. The other path copies per-spectrum Active flags into
 * result item 1 by their position in the item list.
 */
using System.Xml.Linq;

using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;

using Commander.Core.Base.Helpers.Error;
using Commander.Core.Communication.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Schema.Helper.Spectrum.Xml;

namespace Commander.Core.Communication.Helpers.RadarAssessment.Xml
{
    /// <summary>
    /// Класс разбора xml-файла сеанса обследования объекта 
    /// </summary>
    internal class XmlRadarAssessmentLoad
    {

        #region *** Сеанс обследования ***

        /// <summary>
        /// Метод открытия Xml-файла схемы
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="xroot"></param>
        /// <returns></returns>
        private static int LoadRadarAssessmentXmlRoot(string filename, out XElement xroot)
        {
            // The out parameter is assigned before any early return, so callers always receive
            // either null or the validated root.
            xroot = null;

            // Проверка на существование файла
            if (!FileHelper.FileExists(filename))
            {
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            }

            // Any exception raised while opening or reading the document is reported as an unknown
            // format instead of propagating.
            try
            {
                // Открытие xml-файла схемы
                XDocument doc = XmlHelper.OpenXmlFile(filename);
                if (doc == null)
                {
                    return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                }

                // Проверка наличия схемы в файле
                xroot = doc.Root;
                if (xroot == null)
                {
                    return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                }

                if (xroot.Name != "RadarSpectrum")
                {
                    return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                }
            }
            catch
            {
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }

            return FileHelper.RESULT_OK;
        }

        /// <summary>
        /// Метод открытия Xml-файла
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="radarassessment"></param>
        /// <returns></returns>
        internal static int LoadRadarAssessmentXmlFile(string filename, RadarAssessmentObject radarassessment)
        {
            // Parsing runs only after the root check returns RESULT_OK; otherwise that check's
            // error code is passed back unchanged.
            int result = LoadRadarAssessmentXmlRoot(filename, out XElement xroot);
            if (result == FileHelper.RESULT_OK)
            {
                return LoadRadarAssessmentSchemaXml(xroot, radarassessment);
            }
            return result;
        }

        /// <summary>
        /// Метод разбора xml-файла схемы
        /// </summary>
        /// <param name="xroot"></param>
        /// <param name="radarassessment"></param>
        /// <returns></returns>
        private static int LoadRadarAssessmentSchemaXml(XElement xroot, RadarAssessmentObject radarassessment)
        {
            if (xroot == null)
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;

            // Информация сеанса обследования
            XElement xvalue = XmlHelper.SelectXElement(xroot, XmlSpectrumConstants.XML_SPECTRUM_INFO);
            if (xvalue != null)
            {
               // The time is taken from the info element when it is present.
               XElement xvalueinfotime = XmlHelper.SelectXElement(xvalue, XmlSpectrumConstants.XML_SPECTRUM_TIME);
                if (xvalueinfotime != null)
                {
                    radarassessment.InformationTime = XmlHelper.XmlToDateTime(xvalueinfotime.Value);
                }
            }
            else
            {
                // When there is no info element, the time falls back to the one under the version
                // element. If neither exists, InformationTime is left untouched.
                xvalue = XmlHelper.SelectXElement(xroot, XmlSpectrumConstants.XML_SPECTRUM_VERSION);
                if (xvalue != null)
                {
                    XElement xvalueversiontime = XmlHelper.SelectXElement(xvalue, XmlSpectrumConstants.XML_SPECTRUM_TIME);
                    if (xvalueversiontime != null)
                    {
                        radarassessment.InformationTime = XmlHelper.XmlToDateTime(xvalueversiontime.Value);
                    }
                }
            }

            // Сведения о схеме конфигурации
            xvalue = XmlHelper.SelectXElement(xroot, SchemaXmlConstants.XML_SOMMERPARAM);
            if (xvalue != null)
            {
                // A fresh SchemaObject replaces any existing schema whenever the parameter section
                // exists, even if it holds no schema file element.
                radarassessment.Schema = new SchemaObject();

                // Файл схемы MELVATO
                XElement xvalueSchemaFile = XmlHelper.SelectXElement(xvalue, SchemaXmlConstants.XML_SOMMERSCHEMA);
                if (xvalueSchemaFile != null)
                {
                    int result = XmlSchemaLoad.LoadSchemaXml(xvalueSchemaFile, radarassessment.Schema, false);
                    // A result of -35 is accepted just like RESULT_OK. Any other code stops
                    // parsing with ERR_FILE_UNKNOWN_FORMAT.
                    if (result != -35 && result != FileHelper.RESULT_OK) 
                    {
                        return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
                    }
                }
                // The parameter loader's status becomes the method's result, so a successful
                // schema load does not by itself make the whole call succeed.
                return XmlParamLoad.LoadParamXml(xvalue, radarassessment.Schema);
            }

            // A file without a parameter section still loads successfully, with only the time
            // read.
            return FileHelper.RESULT_OK;
        }

        #endregion

        #region *** Проверка активности спектра ***

        /// <summary>
        /// Метод открытия Xml-файла проверки активности спектра
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="radarassessment"></param>
        /// <returns></returns>
        internal static int LoadRadarAssessmentXmlActivity(string filename, RadarAssessmentObject radarassessment)
        {
            int result = LoadRadarAssessmentXmlRoot(filename, out XElement xroot);
            if (result == FileHelper.RESULT_OK)
            {
                return LoadRadarAssessmentActivityXml(xroot, radarassessment);
            }
            return result;
        }


        /// <summary>
        /// Метод разбора xml-файла проверки активности спектра
        /// </summary>
        /// <param name="xroot"></param>
        /// <param name="radarassessment"></param>
        /// <returns></returns>
        private static int LoadRadarAssessmentActivityXml(XElement xroot, RadarAssessmentObject radarassessment)
        {
            if (xroot == null)
                return ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;

            // Информация сеанса обследования
            if (radarassessment.ResultItems.ContainsKey(1))
            {
                XElement xitems = XmlHelper.SelectXElement(xroot, XmlSpectrumConstants.XML_SPECTRUM_LIST);
                if (xitems != null)
                {
                    // The counter advances only for item elements, so a flag's position among
                    // those items selects the SpectrumItems key. For example, the third item
                    // element updates key 2, and any other child elements in between are ignored.
                    int i = 0;

                    foreach (XElement xitem in xitems.Elements())
                    {
                        if (xitem != null)
                        {
                            if (xitem.Name == XmlSpectrumConstants.XML_SPECTRUM_ITEM)
                            {
                                XElement xiteminfo = XmlHelper.SelectXElement(xitem, XmlSpectrumConstants.XML_SPECTRUM_INFO);
                                if (xiteminfo != null)
                                {
                                    XElement xitemactive = XmlHelper.SelectXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_ACTIVE);
                                    if (xitemactive != null)
                                    {
                                        // Positions without a matching key in SpectrumItems are
                                        // skipped, so extra items in the file do nothing.
                                        if (radarassessment.ResultItems[1].SpectrumItems.ContainsKey(i))
                                        {
                                            radarassessment.ResultItems[1].SpectrumItems[i].Active = XmlHelper.XmlToBoolean(xitemactive.Value);
                                        }
                                    }
                                }

                                // The counter advances even when an item has no info or active
                                // element, so later items keep their positional keys.
                                i++;
                            }
                        }
                    }
                }
            }

            // Once the root is valid, this path always reports success, whatever it found or
            // skipped.
            return FileHelper.RESULT_OK;
        }

        #endregion
    }
}
