/*
 * Turns a sensor measurement enum value into display text for data binding, in one of two forms
 * chosen by the converter parameter. The title form looks up a localized resource for each value.
 * For system measurements it then appends a short tag in parentheses, and the tag's wording is
 * chosen from the configured application language, not from the binding culture. The description
 * form returns separate Info resources and covers only the system measurements and Unknown. Any
 * value that the active switch does not list ends at a final "?" fallback, so the method's own
 * code never returns null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    /// <summary>
    /// One-way converter from the measurement enum to a string. Only Convert is overridden, so
    /// nothing in this class maps text back to the enum.
    /// </summary>
    public class MeasurementTableParameterSensorMeasurementValueConverter : MvxValueConverter<MeasurementTableParameterSensorMeasurements, string>
    {
        /// <summary>
        /// The result depends on three inputs: the enum value, the parameter and
        /// ConfigObject.Instance.Language; targetType and culture are never read. Example:
        /// SystemLight with a null parameter takes the title path and returns the SystemLight
        /// resource followed by " (Licht)" when the language is exactly "de", otherwise " (Light)".
        /// </summary>
        protected override string Convert(MeasurementTableParameterSensorMeasurements value, Type targetType, object parameter, CultureInfo culture)
        {
            // Title text is the default, so a null, missing or non-bool parameter yields the
            // titled form.
            bool formattedText = true;
            // Only a boxed bool passes this type test. A string such as "false" supplied from a
            // binding expression fails it and leaves the default true in place.
            if (parameter is bool)
            {
                formattedText = (bool)parameter;
            }

            // true selects the title keys with appended tags; false selects the Info description
            // keys, which cover fewer values.
            if (formattedText)
            {
                // Plain entries return their resource text unchanged. System entries fill the
                // pattern "{0} ({1})" with the resource title and a tag written in code, giving
                // for example "Title (Tag)".
                switch (value)
                {
                    case MeasurementTableParameterSensorMeasurements.Analog1:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog1");
                    case MeasurementTableParameterSensorMeasurements.Analog2:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog2");
                    // Analog3N and Analog4D have their own keys, separate from the Analog3 and
                    // Analog4 keys used by Analog3Type and Analog4Type, so those pairs can show
                    // different text.
                    case MeasurementTableParameterSensorMeasurements.Analog3N:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog3N");
                    case MeasurementTableParameterSensorMeasurements.Analog4D:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog4D");
                    // Analog1Type reuses the Analog1 resource key, so both values display
                    // identical text; Analog2Type and Analog2 share a key in the same way.
                    case MeasurementTableParameterSensorMeasurements.Analog1Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog1");
                    case MeasurementTableParameterSensorMeasurements.Analog2Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog2");
                    case MeasurementTableParameterSensorMeasurements.Analog3Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog3");
                    case MeasurementTableParameterSensorMeasurements.Analog4Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog4");
                    case MeasurementTableParameterSensorMeasurements.Analog5Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog5");
                    case MeasurementTableParameterSensorMeasurements.Analog6Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog6");
                    case MeasurementTableParameterSensorMeasurements.Analog7Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog7");
                    case MeasurementTableParameterSensorMeasurements.Analog8Type:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeAnalog8");
                    // Wind, WindSpeed and WindDirection read three separate resources. The speed
                    // and direction keys leave out the Wind prefix that the enum names carry.
                    case MeasurementTableParameterSensorMeasurements.Wind:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeWind");
                    case MeasurementTableParameterSensorMeasurements.WindSpeed:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSpeed");
                    case MeasurementTableParameterSensorMeasurements.WindDirection:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeDirection");
                    // Every formatted system case follows the same steps: fetch the localized
                    // title, then append a tag in parentheses. The tag's wording is fixed in code
                    // for each language branch and is not read from resources, so editing resource
                    // files does not change it.
                    case MeasurementTableParameterSensorMeasurements.SystemKeyA:
                        String KeyATilte = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemKeyA");
                        string txtA = "{0} ({1})";
                        // The test is an exact, case-sensitive ordinal string comparison, so a
                        // setting such as "DE" or "de-DE" takes the else branch and gets the
                        // English tag. Example: a title "X" with Language "de" gives "X (Tast A)",
                        // and any other value gives "X (Key A)".
                        if (ConfigObject.Instance.Language == "de")
                            KeyATilte = String.Format(txtA, KeyATilte, "Tast A");
                        else
                            KeyATilte = String.Format(txtA, KeyATilte, "Key A");
                        // The same variable holds the bare title and then the formatted result, so
                        // the returned value is always the combined string.
                        return KeyATilte;
                    case MeasurementTableParameterSensorMeasurements.SystemKeyB:
                        String KeyBTilte = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemKeyB");
                        string txtB = "{0} ({1})";
                        if (ConfigObject.Instance.Language == "de")
                            KeyBTilte = String.Format(txtB, KeyBTilte, "Tast S");
                        else
                            KeyBTilte = String.Format(txtB, KeyBTilte, "Key S");
                        return KeyBTilte;
                    case MeasurementTableParameterSensorMeasurements.SystemManual:
                        String ManualTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemManual");
                        string txtManual = "{0} ({1})";
                        if (ConfigObject.Instance.Language == "de")
                            ManualTitle = String.Format(txtManual, ManualTitle, "Hand-E");
                        else
                            ManualTitle = String.Format(txtManual, ManualTitle, "Manual");
                        return ManualTitle;
                    // This case declares the format string before the title lookup. The order has
                    // no effect because both are only read when Format runs.
                    case MeasurementTableParameterSensorMeasurements.SystemExceptionA:
                        string txtExA = "{0} ({1})";
                        String ExATitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemExceptionA");
                        if (ConfigObject.Instance.Language == "de")
                            ExATitle = String.Format(txtExA, ExATitle, "Ausn. A");
                        else
                            ExATitle = String.Format(txtExA, ExATitle, "Excep. A");
                        return ExATitle;
                    case MeasurementTableParameterSensorMeasurements.SystemExceptionB:
                        string txtExB = "{0} ({1})";
                        String ExBTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemExceptionB");
                        if (ConfigObject.Instance.Language == "de")
                            ExBTitle = String.Format(txtExB, ExBTitle, "Ausn. B");
                        else
                            ExBTitle = String.Format(txtExB, ExBTitle, "Excep. B");
                        return ExBTitle;
                    case MeasurementTableParameterSensorMeasurements.SystemLight:
                        string txtLight = "{0} ({1})";

                        String LightTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemLight");
                        if (ConfigObject.Instance.Language == "de")
                            LightTitle = String.Format(txtLight, LightTitle, "Licht");
                        else
                            LightTitle = String.Format(txtLight, LightTitle, "Light");
                        return LightTitle;

                    // The supply, battery and 5V cases differ between languages only in tag
                    // wording. For example, the English battery tag adds a trailing V ("+Bat V")
                    // while the "de" tag is "+Bat".
                    case MeasurementTableParameterSensorMeasurements.SystemSupV:
                        String txtSupV = "{0} ({1})";
                        String SupVTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSupV");
                        if (ConfigObject.Instance.Language == "de")
                            SupVTitle = String.Format(txtSupV, SupVTitle, "+Sup");
                        else
                            SupVTitle = String.Format(txtSupV, SupVTitle, "+Sup V");
                        return SupVTitle;
                    case MeasurementTableParameterSensorMeasurements.SystemBatV:
                        string txtBat = "{0} ({1})";
                        String BatVTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemBatV");
                        if (ConfigObject.Instance.Language == "de")
                            BatVTitle = String.Format(txtBat, BatVTitle, "+Bat");
                        else
                            BatVTitle = String.Format(txtBat, BatVTitle, "+Bat V");
                        return BatVTitle;
                    case MeasurementTableParameterSensorMeasurements.SystemSup5V:
                        string txtSup5 = "{0} ({1})";
                        String Sup5VTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSup5V");
                        if (ConfigObject.Instance.Language == "de")
                            Sup5VTitle = String.Format(txtSup5, Sup5VTitle, "5V Ver");
                        else
                            Sup5VTitle = String.Format(txtSup5, Sup5VTitle, "5V sup");
                        return Sup5VTitle;
                    case MeasurementTableParameterSensorMeasurements.SystemModemCSQ:
                        string txtModemCSQ = "{0} ({1})";

                        String ModemCSQTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemCSQ");
                        // Same language test as the other system cases; only the separator inside
                        // the tag changes, a hyphen for "de" and a space otherwise.
                        if (ConfigObject.Instance.Language == "de")
                            ModemCSQTitle = String.Format(txtModemCSQ, ModemCSQTitle, "Mo-CSQ");
                        else
                            ModemCSQTitle = String.Format(txtModemCSQ, ModemCSQTitle, "Mo CSQ");
                        return ModemCSQTitle;
                    case MeasurementTableParameterSensorMeasurements.SystemModemException:
                        string txtModemEx = "{0} ({1})";
                        String ModemExTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemException");
                        if (ConfigObject.Instance.Language == "de")
                            ModemExTitle = String.Format(txtModemEx, ModemExTitle, "Mo-Ausn.");
                        else
                            ModemExTitle = String.Format(txtModemEx, ModemExTitle, "Mo excep.");

                        return ModemExTitle;
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer:
                        string txtModemS = "{0} ({1})";
                        // The server resource is used as a composite format template shared with
                        // the numbered servers. Filling its placeholder with an empty string and
                        // trimming leaves the bare title. Example: with a resource like "Server
                        // {0}", Format gives "Server " and Trim yields "Server", so the English
                        // result is "Server (Mo Srv)".
                        String ModemSTitle = string.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServer"), "").Trim();
                        if (ConfigObject.Instance.Language == "de")
                            ModemSTitle = String.Format(txtModemS, ModemSTitle, "Mo-Srv");
                        else
                            ModemSTitle = String.Format(txtModemS, ModemSTitle, "Mo Srv");
                        return ModemSTitle;
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer1:
                        String txtModemS1 = "{0} ({1})";

                        // The same template receives the integer 1, which String.Format renders as
                        // "1". A resource without a {0} item comes back unchanged, and one that
                        // refers to a higher index such as {1} makes String.Format throw
                        // FormatException.
                        String ModemSTitle1 = String.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServer"), 1);
                        if (ConfigObject.Instance.Language == "de")
                            ModemSTitle1 = String.Format(txtModemS1, ModemSTitle1, "Mo-Srv1");
                        else
                            ModemSTitle1 = String.Format(txtModemS1, ModemSTitle1, "Mo Srv1");
                        return ModemSTitle1;
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer2:
                        String txtModemS2 = "{0} ({1})";

                        String ModemSTitle2 = String.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServer"), 2);
                        if (ConfigObject.Instance.Language == "de")
                            ModemSTitle2 = String.Format(txtModemS2, ModemSTitle2, "Mo-Srv2");
                        else
                            ModemSTitle2 = String.Format(txtModemS2, ModemSTitle2, "Mo Srv2");
                        return ModemSTitle2;
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer3:
                        String txtModemS3 = "{0} ({1})";

                        String ModemSTitle3 = String.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServer"), 3);
                        if (ConfigObject.Instance.Language == "de")
                            ModemSTitle3 = String.Format(txtModemS3, ModemSTitle3, "Mo-Srv3");
                        else
                            ModemSTitle3 = String.Format(txtModemS3, ModemSTitle3, "Mo Srv3");
                        return ModemSTitle3;
                    case MeasurementTableParameterSensorMeasurements.SystemSwitch:
                        String txtModemSw = "{0} ({1})";

                        String ModemSwTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSwitch");
                        if (ConfigObject.Instance.Language == "de")
                            ModemSwTitle = String.Format(txtModemSw, ModemSwTitle, "Ausgang");
                        else
                            ModemSwTitle = String.Format(txtModemSw, ModemSwTitle, "Switch");
                        return ModemSwTitle;

                    case MeasurementTableParameterSensorMeasurements.SystemMessage:
                        String txtMessage = "{0} ({1})";
                        String MessageTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemMessage");
                        if (ConfigObject.Instance.Language == "de")
                            MessageTitle = String.Format(txtMessage, MessageTitle, "Meldung");
                        else
                            MessageTitle = String.Format(txtMessage, MessageTitle, "Message");
                        return MessageTitle;

                    // The two SD tags differ only in the last word, "SDfrei" for "de" and "SDfree"
                    // otherwise.
                    case MeasurementTableParameterSensorMeasurements.SystemSDFree:
                        string txtSD = "{0} ({1})";

                        String SDTitle = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSDFree");
                        if (ConfigObject.Instance.Language == "de")
                            SDTitle = String.Format(txtSD, SDTitle, "SDfrei");
                        else
                            SDTitle = String.Format(txtSD, SDTitle, "SDfree");

                        return SDTitle;

                    // SystemStatusA, SystemStatusB, SystemHB, System12V14V and System5V use one
                    // fixed tag in both languages, so these cases skip the language test and
                    // return the formatted string directly.
                    case MeasurementTableParameterSensorMeasurements.SystemStatusA:
                        string txtStatusA = "{0} ({1})";

                        return String.Format(txtStatusA, LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemStatusA"), "Status A");
                    case MeasurementTableParameterSensorMeasurements.SystemStatusB:
                        string txtStatusB = "{0} ({1})";

                        return String.Format(txtStatusB, LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemStatusB"), "Status B");
                    case MeasurementTableParameterSensorMeasurements.SystemHB:
                        string txtSystemHB = "{0} ({1})";

                        return String.Format(txtSystemHB, LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemHB"), "HB");

                    case MeasurementTableParameterSensorMeasurements.System12V14V:
                        string txtSystem12VV = "{0} ({1})";

                        // The vertical bar in "12V|14V" is literal tag text; String.Format only
                        // treats braces as special.
                        return String.Format(txtSystem12VV, LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystem12V14V"), "12V|14V");
                    case MeasurementTableParameterSensorMeasurements.System5V:
                        string txtSystem5V = "{0} ({1})";

                        return String.Format(txtSystem5V, LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystem5V"), "5V");
                    case MeasurementTableParameterSensorMeasurements.System2_5V:
                        string txtSystem2_5V = "{0} ({1})";

                        String System2_5V = LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystem2_5V");
                        // Only the decimal separator changes: "2,5V" for exactly "de" and "2.5V"
                        // otherwise. It follows the configured language rather than the culture
                        // argument, so a binding with a German culture under another language
                        // setting still shows a point.
                        if (ConfigObject.Instance.Language == "de")
                            System2_5V = String.Format(txtSystem2_5V, System2_5V, "2,5V");
                        else
                            System2_5V = String.Format(txtSystem2_5V, System2_5V, "2.5V");

                        return System2_5V;
                    // Counter and GPS values appear only in the title switch. With the parameter
                    // false they have no case there and reach the final "?" fallback.
                    case MeasurementTableParameterSensorMeasurements.Counter:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeCounter");
                    case MeasurementTableParameterSensorMeasurements.Counter1:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeCounter1");
                    case MeasurementTableParameterSensorMeasurements.Counter2:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeCounter2");
                    case MeasurementTableParameterSensorMeasurements.Counter2a:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeCounter2a");
                    case MeasurementTableParameterSensorMeasurements.Counter2ab:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeCounter2ab");
                    case MeasurementTableParameterSensorMeasurements.GPSLatitude:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeGPSLatitude");
                    case MeasurementTableParameterSensorMeasurements.GPSLongitude:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeGPSLongitude");
                    case MeasurementTableParameterSensorMeasurements.GPSAltitude:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeGPSAltitude");
                    case MeasurementTableParameterSensorMeasurements.GPSSatellites:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeGPSSatellites");
                    // Unknown maps to the shared ParameterUnknown key, the same key the
                    // description branch and the sensor type converter use.
                    case MeasurementTableParameterSensorMeasurements.Unknown:
                        return LanguageMng.Instance.GetString("ParameterUnknown");

                }
            } 
            else
            {
                // Descriptions are listed for the system measurements and Unknown only. Analog,
                // wind, counter and GPS values fall through this switch to "?".
                switch (value)
                {
                    case MeasurementTableParameterSensorMeasurements.SystemKeyA:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemKeyAInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemKeyB:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemKeyBInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemManual:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemManualInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemExceptionA:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemExceptionAInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemExceptionB:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemExceptionBInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemLight:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemLightInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemSupV:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSupVInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemBatV:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemBatVInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemSup5V:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSup5VInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemModemCSQ:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemCSQInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemModemException:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemExceptionInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer:
                        // Uses the same empty-argument-and-Trim approach as the title branch. The
                        // Info template's placeholder is filled with nothing, and the blanks left
                        // at either end are removed.
                        return string.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServerInfo"), "").Trim();
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer1:
                        // Here the server number is passed as the string "1", whereas the title
                        // branch passes an integer. Both render as the same text in the formatted
                        // result.
                        return string.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServerInfo"), "1");
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer2:
                        return string.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServerInfo"), "2");
                    case MeasurementTableParameterSensorMeasurements.SystemModemServer3:
                        return string.Format(LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemModemServerInfo"), "3");
                    case MeasurementTableParameterSensorMeasurements.SystemSwitch:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSwitchInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemMessage:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemMessageInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemSDFree:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemSDFreeInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemStatusA:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemStatusAInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemStatusB:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemStatusBInfo");
                    case MeasurementTableParameterSensorMeasurements.SystemHB:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystemHBInfo");
                    case MeasurementTableParameterSensorMeasurements.System12V14V:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystem12V14VInfo");
                    case MeasurementTableParameterSensorMeasurements.System5V:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystem5VInfo");
                    case MeasurementTableParameterSensorMeasurements.System2_5V:
                        return LanguageMng.Instance.GetString("MeasurementTableMeasurementTypeSystem2_5VInfo");
                    case MeasurementTableParameterSensorMeasurements.Unknown:
                        return LanguageMng.Instance.GetString("ParameterUnknown");

                }
            }

            // Reached for any value that has no case in the active switch, including integers cast
            // to the enum that match no named member. Neither switch has a default label, so this
            // line is the only fallback.
            return "?";
        }
    }
}
