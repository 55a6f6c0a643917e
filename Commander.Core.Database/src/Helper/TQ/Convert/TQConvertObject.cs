/*
 * Converts TQ measurement, concentration and coefficient values between base units, display text
 * and the XML strings stored in the database, picking the unit list by TQMeasurementModes. Display
 * methods take the mode as an argument. The XML overloads without a mode and both concentration
 * methods read ConfigSession.TQMeasurementMode on every call, so a mode change applies at once.
 * Each XML reader pairs with a writer that uses the same fixed unit, so a value written and read
 * back in one mode returns to base units up to the written precision. Modes without a case skip
 * unit conversion in all XML methods.
 */
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;

namespace Commander.Core.Database.Helper.TQ.Convert
{
    public class TQConvertObject
    {
        /// <summary>
        /// Single shared instance, created on first read of Instance; the private constructor makes
        /// every caller share one converter and one ConfigSession reference.
        /// </summary>
        private static TQConvertObject instance = null;
        public static TQConvertObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TQConvertObject();
                }
                return instance;
            }
        }
        /// <summary>
        /// Used only by CheckCoefficient, to render coefficients as text for comparison.
        /// </summary>
        private readonly TQCoefficientValueConverter coefficientvalueconverter = new TQCoefficientValueConverter();
        /// <summary>
        /// Captured once at construction, but the mode is read from it on each call, not cached
        /// here.
        /// </summary>
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;

        private TQConvertObject()
        { }

        /// <summary>
        /// Gibt den im Messmodus konvertierten Wert zurueck (ohne Einheit)
        /// </summary>
        public double Value(double value, TQMeasurementModes tqmeasurementmode)
        {
            // Uses each list's one-argument overload, so the target unit is the list's own, unlike
            // the XML methods, which name a fixed unit.
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    {
                        return UnitConductivityList.Instance.ValueFromBaseAsFloat(value);
                    }
                case TQMeasurementModes.Fluorescence:
                    {
                        return UnitVoltageList.Instance.ValueFromBaseAsFloat(value);
                    }
                // Modes without a case are shown as conductivity.
                default:
                    {
                        return UnitConductivityList.Instance.ValueFromBaseAsFloat(value);
                    }
            }
        }

        /// <summary>
        /// Gibt den im Messmodus konvertierten Wert zurueck (mit Einheit)
        /// </summary>
        public string ValueText(double value, TQMeasurementModes tqmeasurementmode)
        {
            // Same mode mapping as Value, but the list returns text that includes the unit.
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    {
                        return UnitConductivityList.Instance.ValueFromBaseAsString(value);
                    }
                case TQMeasurementModes.Fluorescence:
                    {
                        return UnitVoltageList.Instance.ValueFromBaseAsString(value);
                    }
                default:
                    {
                        return UnitConductivityList.Instance.ValueFromBaseAsString(value);
                    }
            }
        }

        /// <summary>
        /// Berechnet den String für die Koeffizientenanzeige unter Berücksichtigung der Einheit
        /// </summary>
        public string CoefficientString(double value, TQMeasurementModes tqmeasurementmode)
        {
            // NaN and infinities give an empty string, so the display shows nothing instead of
            // non-numeric text.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return "";
            }

            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    {
                        // The conversion has two steps. The coefficient leaves base units through
                        // the concentration list, then goes back to base through the conductivity
                        // list, so the units of both lists shape the number. The precision
                        // argument is 4.
                        value = UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(value);
                        value = UnitConductivityList.Instance.ValueToBaseAsFloat(value);
                        return ValueHelper.FloatToString(value, 4, false);
                    }
                case TQMeasurementModes.Fluorescence:
                    {
                        value = UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(value);
                        value = UnitVoltageList.Instance.ValueToBaseAsFloat(value);
                        // Fluorescence gets 6 as the precision argument instead of 4.
                        return ValueHelper.FloatToString(value, 6, false);
                    }
                default:
                    {
                        // With no known mode, the value is only divided by 1000 (2500 becomes 2.5)
                        // and formatted with the flag set to true.
                        return ValueHelper.FloatToString(value / 1000, 4, true);
                    }
            }
        }

        /// <summary>
        /// Liefert das Label für den Basiswert im Messmodus
        /// </summary>
        public string BaseValueLabel(TQMeasurementModes tqmeasurementmode, bool abbrevation)
        {
            // The short label keys end in Short. Otherwise the long key is used, and modes without
            // a case get the conductivity label in both forms.
            if (abbrevation)
            {
                switch (tqmeasurementmode)
                {
                    case TQMeasurementModes.Conductivity:
                        {
                            return LanguageMng.Instance.GetString("ParamBaseValueConductivityShort");
                        }
                    case TQMeasurementModes.Fluorescence:
                        {
                            return LanguageMng.Instance.GetString("ParamBaseValueFluorescenceShort");
                        }
                    default:
                        {
                            return LanguageMng.Instance.GetString("ParamBaseValueConductivityShort");
                        }
                }
            }

            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    {
                        return LanguageMng.Instance.GetString("ParamBaseValueConductivity");
                    }
                case TQMeasurementModes.Fluorescence:
                    {
                        return LanguageMng.Instance.GetString("ParamBaseValueFluorescence");
                    }
                default:
                    {
                        return LanguageMng.Instance.GetString("ParamBaseValueConductivity");
                    }
            }
        }


        /// <summary>
        /// Liefert den Wert als string bis auf Minutengenau formatiert "yyyy-MM-dd HH:mm".
        /// </summary>
        public string DateTimeMinute(DateTime value)
        {
            // The custom format gives minute precision on a 24-hour clock and drops seconds and
            // fractions; any exception during formatting yields an empty string.
            try
            {
                return value.ToString("yyyy-MM-dd HH:mm");
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Prueft die beiden Koeffizienten auf Gleichheit
        /// </summary>
        public bool CheckCoefficient(double value1, double value2)
        {
            // Needed because NaN never equals NaN, so two missing coefficients would otherwise
            // count as different. One NaN against a number falls through to the text comparison.
            if (double.IsNaN(value1) && double.IsNaN(value2))
            {
                return true;
            }

            // Two values count as equal when the converter renders them to the same text, so any
            // rounding it does decides equality.
            string value1string = (string)coefficientvalueconverter.Convert(value1, null, null, null);
            string value2string = (string)coefficientvalueconverter.Convert(value2, null, null, null);

            return value1string == value2string;
        }

        /// <summary>
        /// Konvertiert die Ist-Werte aus der Datenbank nach double.
        /// </summary>
        public double XmlToMeasurementValue(string xmlvalue)
        {
            // Uses the session's current mode.
            return XmlToMeasurementValue(xmlvalue, ConfigSession.TQMeasurementMode);
        }

        /// <summary>
        /// Konvertiert die Ist-Werte aus der Datenbank nach double.
        /// </summary>
        public double XmlToMeasurementValue(string xmlvalue, TQMeasurementModes tqmeasurementmode)
        {
            // A NaN from parsing is returned unchanged and skips unit conversion.
            double value = XmlHelper.XmlToFloat(xmlvalue);
            if (!double.IsNaN(value))
            {
                switch (tqmeasurementmode)
                {
                    case TQMeasurementModes.Conductivity:
                        // Stored conductivity is in the fixed unit CONDUCTIVITY_US_PER_CM,
                        // whatever the display unit is, and is turned into base here.
                        value = UnitConductivityList.Instance.ValueToBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.CONDUCTIVITY_US_PER_CM);
                        break;
                    case TQMeasurementModes.Fluorescence:
                        value = UnitVoltageList.Instance.ValueToBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.UnitTypeVoltage_mV);
                        break;
                }
            }
            return value;
        }

        /// <summary>
        /// Konvertiert die Ist-Werte zur Datenbank.
        /// </summary>
        public string MeasurementValueToXml(double value)
        {
            // Writes in the session's current mode, which matches the reader overload that takes
            // no mode.
            return MeasurementValueToXml(value, ConfigSession.TQMeasurementMode);
        }

        /// <summary>
        /// Konvertiert die Ist-Werte zur Datenbank.
        /// </summary>
        public string MeasurementValueToXml(double value, TQMeasurementModes tqmeasurementmode)
        {
            // Default precision 8 also applies to modes without a case, whose value is written
            // unconverted.
            int precise = 8;

            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    value = UnitConductivityList.Instance.ValueFromBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.CONDUCTIVITY_US_PER_CM);
                    // Conductivity is written with 10 as the precision argument.
                    precise = 10;
                    break;
                case TQMeasurementModes.Fluorescence:
                    value = UnitVoltageList.Instance.ValueFromBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.UnitTypeVoltage_mV);
                    precise = 8;
                    break;
                default:
                    break;
            }
            return XmlHelper.FloatToXml(value, precise);
        }

        /// <summary>
        /// Reads a stored concentration in the fixed unit of the session mode
        /// (TQConcentrationGrammPerLiter or ConcentrationFluorescence_g_per_l) and converts it to
        /// base. NaN and modes without a case pass the parsed value through.
        /// </summary>
        public double XmlToConcentration(string xmlvalue)
        {
            double value = XmlHelper.XmlToFloat(xmlvalue);
            if (!double.IsNaN(value))
            {
                switch (ConfigSession.TQMeasurementMode)
                {
                    case TQMeasurementModes.Conductivity:
                        value = UnitTQConcentrationConductivityList.Instance.ValueToBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
                        break;
                    case TQMeasurementModes.Fluorescence:
                        value = UnitTQConcentrationFluorescenceList.Instance.ValueToBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.ConcentrationFluorescence_g_per_l);
                        break;
                }
            }
            return value;
        }

        /// <summary>
        /// Inverse of XmlToConcentration, written with precision 16. Unlike the reader it has no
        /// NaN check, so NaN is handed to the unit list and XmlHelper as is.
        /// </summary>
        public string ConcentrationToXml(double value)
        {
            switch (ConfigSession.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    value = UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.TQConcentrationGrammPerLiter);
                    break;
                case TQMeasurementModes.Fluorescence:
                    value = UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(value, Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes.ConcentrationFluorescence_g_per_l);
                    break;
            }
            return XmlHelper.FloatToXml(value, 16);
        }


        /// <summary>
        /// The base value is first converted for display via Value, then taken back to base through
        /// the mode's mass list, and printed with 2 as the precision argument. NaN yields an empty
        /// string, but infinities are not filtered here.
        /// </summary>
        public string IncreaseRate(double value, TQMeasurementModes tqmeasurementmode)
        {
            if (!double.IsNaN(value))
            {
                value = Value(value, tqmeasurementmode);
                switch (tqmeasurementmode)
                {
                    case TQMeasurementModes.Conductivity:
                        value = UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(value);
                        return ValueHelper.FloatToString(value, 2, true);
                    case TQMeasurementModes.Fluorescence:
                        value = UnitTQMassFluorescenceList.Instance.ValueToBaseAsFloat(value);
                        return ValueHelper.FloatToString(value, 2, true);
                    default:
                        value = UnitTQMassConductivityList.Instance.ValueToBaseAsFloat(value);
                        return ValueHelper.FloatToString(value, 2, true);
                }

            }
            return string.Empty;
        }

    }
}
