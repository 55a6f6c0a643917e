/*
 * Serializes an assessment session object into an XML document and writes it to a file, returning
 * a file result code. The internal entry point checks the file name, builds the document in
 * memory, hands the root to the private overload that fills it, and only then stores it, turning
 * any store exception into an error code. The overload writes, in order: a version block, an
 * optional device block, the session info time, one item per spectrum with type-specific data and
 * points, and the configuration block with parameters and the schema file. Each spectrum's
 * activity flag is looked up in result set 1 by the spectrum's Index, and the loader later reads
 * these flags back by position. The UI environment service is resolved on every save to stamp the
 * application name and version.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using MvvmCross;

using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;

using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Services;

using Commander.Core.Communication.Models;
using Commander.Core.Schema.Helper.Spectrum;
using Commander.Core.Schema.Helper.Spectrum.Xml;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Protocol.Models;

namespace Commander.Core.Communication.Helpers.RadarAssessment.Xml
{
    /// <summary>
    /// Класс сохранения xml-файла сеанса обследования объекта
    /// </summary>
    internal class XmlRadarAssessmentSave
    {
        #region *** Сеанс обследования ***

        /// <summary>
        /// Метод сохранения Xml-файла сеанса обследования
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="radarassessment"></param>
        /// <returns></returns>
        internal static int SaveRadarAssessmentXmlFile(string filename, RadarAssessmentObject radarassessment)
        {
            // Проверка параметров вызова
            if (!FileHelper.CheckFileName(filename))
            {
                // An invalid name returns before any XML is built.
                return FileHelper.RESULT_ERROR_FILENAME;
            }
            // Both the try branch and the catch branch assign this, so it is always set by the
            // time it is returned.
            int result;
            // The whole tree is built in memory first, so a failure before the store step leaves
            // any existing file on disk untouched.
            XDocument doc = new XDocument();

            // Корневой элемент
            XElement xroot = new XElement(XmlComplexConstants.XML_RADARSPECTRUM);
            // The root is attached before filling, so everything the overload adds lands in the
            // tree that is stored.
            doc.Add(xroot);
            // The inner writer's return value is ignored; only a failure while storing the file
            // changes the result.
            SaveRadarAssessmentXmlFile(xroot, radarassessment);

            // Сохраняем файл
            try
            {
                XmlHelper.StoreXmlFile(doc, filename);
                result = FileHelper.RESULT_OK;
            }
            catch
            {
                // Any exception while writing is reported as the save error code, not rethrown.
                result = ErrorConstants.ERR_FILE_CREATE;
            }

            // Returns either RESULT_OK or ERR_FILE_CREATE; a bad file name has already returned
            // RESULT_ERROR_FILENAME above.
            return result;
        }

        /// <summary>
        /// Метод сохранения Xml-файла сеанса обследования
        /// </summary>
        /// <param name="xroot"></param>
        /// <param name="radarassessment"></param>
        /// <returns></returns>
        private static int SaveRadarAssessmentXmlFile(XElement xroot, RadarAssessmentObject radarassessment)
        {
            // Resolved through the MvvmCross container; it supplies the assembly name and version
            // written into the file.
            ICommonUIEnvironment UIEnv = Mvx.IoCProvider.Resolve<IUIEnvironment>();

            // Created under the root first; the loader reads its time element only when no
            // root-level info block exists, which this writer always adds.
            XElement xelement = XmlHelper.AddXElement(xroot, XmlComplexConstants.XML_VERSION);
            // Versions are formatted with one decimal and any comma is replaced by a point, so the
            // file does not depend on the current culture.
            XmlHelper.AddXElement(xelement, XmlRadarAssessmentConstants.XML_RADARASSESSMENT_RADARASSESSMENT, XmlRadarAssessmentConstants.INFO_RADARASSESSMENT_VERSION.ToString("0.0").Replace(",", "."));
            // The spectrum format version is a fixed literal rather than a constant or a value
            // from the object, and it is formatted with the same culture-independent rule as the
            // line above.
            XmlHelper.AddXElement(xelement, XmlComplexConstants.XML_SPECTRUM, (1.4).ToString("0.0").Replace(",", "."));
            // This stamp is the save time, while the info block below keeps the session time.
            XmlHelper.AddXElement(xelement, XmlSpectrumConstants.XML_SPECTRUM_TIME, ValueHelper.DateTimeToISO8601(DateTime.Now));
            // This info element sits inside the version block and holds application text; it is
            // separate from the root-level info block that holds the session time.
            XmlHelper.AddXElement(xelement, XmlSpectrumConstants.XML_SPECTRUM_INFO, UIEnv.AssemblyName() + " " + UIEnv.AssemblyVersion());

            //Информация устройства
            if (!string.IsNullOrEmpty(radarassessment.Schema.Device) || !string.IsNullOrEmpty(radarassessment.Schema.SoftwareVersion) || !string.IsNullOrEmpty(radarassessment.Schema.SerialNumber))
            {
                // The container and its first child use the same element name, so the device
                // string ends up nested one level inside an element of the same name.
                xelement = XmlHelper.AddXElement(xroot, XmlSpectrumConstants.XML_SPECTRUM_DEVICE);
                // Each of the three children is optional; for example, if only SerialNumber is
                // set, the block contains just the serial number element.
                if (!string.IsNullOrEmpty(radarassessment.Schema.Device))
                {
                    XmlHelper.AddXElement(xelement, XmlSpectrumConstants.XML_SPECTRUM_DEVICE, radarassessment.Schema.Device);
                }
                if (!string.IsNullOrEmpty(radarassessment.Schema.SoftwareVersion))
                {
                    XmlHelper.AddXElement(xelement, XmlSpectrumConstants.XML_SPECTRUM_SOFTWARE, radarassessment.Schema.SoftwareVersion);
                }
                if (!string.IsNullOrEmpty(radarassessment.Schema.SerialNumber))
                {
                    XmlHelper.AddXElement(xelement, XmlSpectrumConstants.XML_SPECTRUM_SERIALNUMBER, radarassessment.Schema.SerialNumber);
                }
            }

            // Информация сеанса обследования
            xelement = XmlHelper.AddXElement(xroot, XmlSpectrumConstants.XML_SPECTRUM_INFO);
            // Unlike the save stamps, which use the ISO 8601 helper, this time goes through
            // DateTimeToXml; the loader reads it back with XmlToDateTime into InformationTime.
            XmlHelper.AddXElement(xelement, XmlSpectrumConstants.XML_SPECTRUM_TIME, XmlHelper.DateTimeToXml(radarassessment.InformationTime));

            // Элементы спектра
            XElement xitems = XmlHelper.AddXElement(xroot, XmlComplexConstants.XML_ITEMS);

            // Items are written in the dictionary's enumeration order, and that order is the
            // positional order the activity loader counts through.
            foreach (KeyValuePair<int, SpectrumObject> item in radarassessment.SpectrumItems)
            {
                // The dictionary key itself is not used; spec.Index is what links this spectrum to
                // result set 1.
                SpectrumObject spec = item.Value;

                // Every spectrum gets an item element with an info child, whatever its type; other
                // types simply end up with fewer children.
                XElement xitem = XmlHelper.AddXElement(xitems, XmlSpectrumConstants.XML_SPECTRUM_ITEM);

                XElement xiteminfo = XmlHelper.AddXElement(xitem, XmlSpectrumConstants.XML_SPECTRUM_INFO);

                // The type tag is written only for radar velocity spectra; other spectrum types
                // get just the date and the activity flag.
                if(spec.SpectrumType == Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.RX30)
                {
                    XmlHelper.AddXElement(xiteminfo, XmlComplexConstants.XML_TYPE, "RG-30");
                }

                // The per-spectrum timestamp is always written, including for spectra of other
                // types.
                XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_DATETIME, ValueHelper.DateTimeToISO8601(spec.DateTime));
                // The active flag is written only when result set 1 holds a spectrum with the same
                // Index, so the loader's positional matching relies on items being saved in that
                // same order.
                if(radarassessment.ResultItems.ContainsKey(1) && radarassessment.ResultItems[1].SpectrumItems.ContainsKey(spec.Index))
                {
                    // Written with BooleanToXml so the loader's XmlToBoolean can read it; if this
                    // element is missing, the loader leaves that spectrum's Active value
                    // unchanged.
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_ACTIVE, XmlHelper.BooleanToXml(radarassessment.ResultItems[1].SpectrumItems[spec.Index].Active));
                }                
                // All approach and departure statistics and the amplitude and status values are
                // saved only for radar velocity spectra.
                if (spec.SpectrumType == Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.RX30)
                {
                    // Радиолокационнные данные спектра
                    XElement xitemradarapproach = XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_APPROACH);
                    // The approach and departure blocks use the same child element names, so each
                    // value is identified only by its parent element.
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_VELMIN, XmlHelper.IntToXml(spec.ApproachVelMin));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_VELMEAN, XmlHelper.IntToXml(spec.ApproachVelMean));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_VELMAX, XmlHelper.IntToXml(spec.ApproachVelMax));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_MAX1, XmlHelper.IntToXml(spec.ApproachMax1));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_SINK, XmlHelper.IntToXml(spec.ApproachSink));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_MAX2, XmlHelper.IntToXml(spec.ApproachMax2));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_MAX1MAX2, XmlHelper.IntToXml(spec.ApproachMax1Max2));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_PEAKSINK, XmlHelper.IntToXml(spec.ApproachPeakSink));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_SNR, XmlHelper.IntToXml(spec.ApproachSNR));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_PEAK, XmlHelper.IntToXml(spec.ApproachPeak));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_NUMSMOOTH, XmlHelper.IntToXml(spec.ApproachNumSmooth));
                    XmlHelper.AddXElement(xitemradarapproach, XmlSpectrumConstants.XML_SPECTRUM_NETCSR, XmlHelper.IntToXml(spec.ApproachNetCSR));
                    // The departure block is a sibling of the approach block under the item's info
                    // element, and holds the same twelve values in the same order.
                    XElement xitemradardepart = XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_DEPART);
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_VELMIN, XmlHelper.IntToXml(spec.DepartVelMin));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_VELMEAN, XmlHelper.IntToXml(spec.DepartVelMean));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_VELMAX, XmlHelper.IntToXml(spec.DepartVelMax));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_MAX1, XmlHelper.IntToXml(spec.DepartMax1));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_SINK, XmlHelper.IntToXml(spec.DepartSink));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_MAX2, XmlHelper.IntToXml(spec.DepartMax2));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_MAX1MAX2, XmlHelper.IntToXml(spec.DepartMax1Max2));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_PEAKSINK, XmlHelper.IntToXml(spec.DepartPeakSink));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_SNR, XmlHelper.IntToXml(spec.DepartSNR));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_PEAK, XmlHelper.IntToXml(spec.DepartPeak));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_NUMSMOOTH, XmlHelper.IntToXml(spec.DepartNumSmooth));
                    XmlHelper.AddXElement(xitemradardepart, XmlSpectrumConstants.XML_SPECTRUM_NETCSR, XmlHelper.IntToXml(spec.DepartNetCSR));
                    // The amplitude values sit directly under the info element, outside both
                    // direction blocks.
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_AMPRMS1, XmlHelper.IntToXml(spec.AmpRMS1));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_AMPRMS2, XmlHelper.IntToXml(spec.AmpRMS2));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_AMPMODULE1, XmlHelper.IntToXml(spec.AmpModule1));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_AMPMODULE2, XmlHelper.IntToXml(spec.AmpModule2));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_AMPMEAN, XmlHelper.IntToXml(spec.AmpMean));
                    // The three bit values are passed to AddXElement as they are, without the
                    // IntToXml conversion used for the other fields.
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_BITAPPROACH, spec.ApproachBit);
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_BITDEPART, spec.DepartBit);
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_BITERROR, spec.ErrorBit);
                    // The counters and monitor values after this point also go straight under the
                    // info element.
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_ERRORCOUNT, XmlHelper.IntToXml(spec.ErrorCount));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_NOISEOFFSET, XmlHelper.IntToXml(spec.NoiseOfOffset));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_OVERMODULATION, XmlHelper.IntToXml(spec.Overmodulation));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_MONITOR1, XmlHelper.IntToXml(spec.Monitor1));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_MONITOR2, XmlHelper.IntToXml(spec.Monitor2));
                    XmlHelper.AddXElement(xiteminfo, XmlSpectrumConstants.XML_SPECTRUM_MEASVALUE, XmlHelper.IntToXml(spec.MeasValue));
                }
                
                // The same type test is repeated because points and measurements attach to the
                // item element itself, not to its info child.
                if (spec.SpectrumType == Commander.Core.Schema.Helper.Spectrum.Constants.SpectrumType.RX30)
                {
                    // Точки спектра
                    XElement xpoints = XmlHelper.AddXElement(xitem, XmlSpectrumConstants.XML_SPECTRUM_POINTS);
                    // Points are written in collection order, and every point always gets its X
                    // and Y elements.
                    foreach (SpectrumPoint point in spec.SpectrumPoints)
                    {
                        XElement xitempoint = XmlHelper.AddXElement(xpoints, XmlSpectrumConstants.XML_SPECTRUM_POINT);
                        XmlHelper.AddXElement(xitempoint, XmlSpectrumConstants.XML_SPECTRUM_X, XmlHelper.IntToXml(point.X));
                        // Y1 is stored under the plain Y element name; only the second channel has
                        // its own name.
                        XmlHelper.AddXElement(xitempoint, XmlSpectrumConstants.XML_SPECTRUM_Y, XmlHelper.IntToXml(point.Y1));
                        // The second channel is omitted when Y2 is -1 or lower, so single-channel
                        // points keep only X and Y.
                        if (point.Y2 > -1)
                        {
                            // Stored only for values of 0 or more, as the test above requires.
                            XmlHelper.AddXElement(xitempoint, XmlSpectrumConstants.XML_SPECTRUM_Y2, XmlHelper.IntToXml(point.Y2));
                        }
                    }

                    // Измерительные данные
                    if (spec.MeasurementItems.Count > 0)
                    {
                        // Skipped when there are no measurement items, so such spectra carry no
                        // measurement element.
                        XmlSpectrumSave.SaveSpectrumMeasurementXmlItem(xitem, spec);
                    }
                }
            }

            // Сведения о схеме конфигурации
            XElement xschemafile = XmlHelper.SelectAddXElement(xroot, SchemaXmlConstants.XML_SOMMERPARAM);
            // The configuration block goes after all items, and it is the same block the loader
            // looks up to rebuild the schema.
            if (xschemafile != null)
            {
                // Информация о схеме
                XElement xinfo = XmlHelper.AddXElement(xschemafile, SchemaXmlConstants.XML_INFO);

                // The schema info version is a fixed string, separate from the two version values
                // written in the version block.
                XmlHelper.AddXElement(xinfo, SchemaXmlConstants.XML_VERSION, "1.2.3");
                // SystemVersion is written as it is, with no empty check, unlike the device
                // strings.
                XmlHelper.AddXElement(xinfo, SchemaXmlConstants.XML_SYSTEM, radarassessment.Schema.SystemVersion);
                // This is the save time again, not the session time.
                XmlHelper.AddXElement(xinfo, XmlSpectrumConstants.XML_SPECTRUM_TIME, ValueHelper.DateTimeToISO8601(DateTime.Now));
                // Repeats the application name and version text from the version block, so this
                // block carries its own stamp.
                XmlHelper.AddXElement(xinfo, XmlSpectrumConstants.XML_SPECTRUM_INFO, UIEnv.AssemblyName() + " " + UIEnv.AssemblyVersion());

                // Данные схемы
                XmlParamSave.SaveParamXml(xschemafile, radarassessment.Schema);

                // Файл схемы MELVATO
                XmlSchemaSave.SaveSchemaXml(XmlHelper.AddXElement(xschemafile, SchemaXmlConstants.XML_SOMMERSCHEMA), radarassessment.Schema);
            }

            // Always reports success; the caller treats only the store step as able to fail.
            return FileHelper.RESULT_OK;
        }
        #endregion
    }
}
