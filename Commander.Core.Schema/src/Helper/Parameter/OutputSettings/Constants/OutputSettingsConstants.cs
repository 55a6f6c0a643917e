/*
 * Holds the default values, inclusive bounds, maximum input lengths and display formats for the
 * output settings parameters. These cover protocol, serial, Modbus, SDI-12, timing windows and the
 * analog and digital outputs. Most ranges come as DEFAULT, MINIMUM and MAXIMUM triples. The
 * MAXLENGTH values match the digit count of the maximum, so a length check and a range check
 * agree. Several defaults take enums from the radar output namespace, which is why that namespace
 * is imported.
 */
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    public class OutputSettingsConstants
    {
        /// <summary>
        /// This field is computed at type initialization rather than being a const, because it
        /// needs a method call. MODBUSDEVICEADDRESS_MAXIMUM is a const, so declaration order does
        /// not matter here: 247 becomes "247", which gives a length of 3.
        /// </summary>
        public static int MODBUSDEVICEADDRESS_MAXLENGTH = MODBUSDEVICEADDRESS_MAXIMUM.ToString().Length;
        /// <summary>
        /// Accepts one or more ASCII letters or digits only. Combined with SDI12ADDRESS_MAXLENGTH
        /// of 1, an address is a single such character, as in the default "0".
        /// </summary>
        public static string SDI12ADDRESS_REGEX = @"^[A-Za-z0-9]+$";

        public const byte DEVICENUMBER_DEFAULT = 0;
        public const byte DEVICENUMBER_MINIMUM = 0;
        /// <summary>
        /// The range 0 to 98 fits the two characters allowed by DEVICENUMBER_MAXLENGTH.
        /// </summary>
        public const byte DEVICENUMBER_MAXIMUM = 98;
        public const int DEVICENUMBER_MAXLENGTH = 2;
        /// <summary>
        /// The standard "D2" format pads to two digits, so 5 is shown as "05" and 98 stays "98".
        /// </summary>
        public const string DEVICENUMBER_STRINGFORMAT = "D2";

        public const byte COMPLEXEKEY_DEFAULT = 0;
        public const byte COMPLEXEKEY_MINIMUM = 0;
        /// <summary>
        /// Unlike the device number, the complex key reaches 99, which is still within two digits.
        /// </summary>
        public const byte COMPLEXEKEY_MAXIMUM = 99;
        public const int COMPLEXEKEY_MAXLENGTH = 2;
        public const string COMPLEXEKEY_STRINGFORMAT = "D2";

        public const OutputSettingsParameterProtocolType OUTPUTPROTOCOLTYPE_DEFAULT = OutputSettingsParameterProtocolType.Melvato;
        public const OutputSettingsParameterMeasurementOutput OUTPUTMEASUREMENTOUTPUT_DEFAULT = OutputSettingsParameterMeasurementOutput.JustPerCommand;
        public const OutputSettingsParameterInformation OUTPUTINFORMATION_DEFAULT = OutputSettingsParameterInformation.MainValues;
        public const OutputSettingsParameterWakeupSequence OUTPUTWAKEUPSEQUENCE_DEFAULT = OutputSettingsParameterWakeupSequence.Prefix;
        /// <summary>
        /// The default of 300 lies inside the 0 to 5000 range that follows.
        /// </summary>
        public const int OUTPUTPREFIXHOLDBACK_DEFAULT = 300;
        public const int OUTPUTPREFIXHOLDBACK_MINIMUM = 0;
        public const int OUTPUTPREFIXHOLDBACK_MAXIMUM = 5000;
        /// <summary>
        /// The default address of 35 lies within the range 1 to 247; 0 is excluded by the minimum.
        /// </summary>
        public const int MODBUSDEVICEADDRESS_DEFAULT = 35;
        public const int MODBUSDEVICEADDRESS_MINIMUM = 1;
        public const int MODBUSDEVICEADDRESS_MAXIMUM = 247;
        public const string SDI12ADDRESS_DEFAULT = "0";
        public const int SDI12ADDRESS_MAXLENGTH = 1;
        public const int BAUDRATE_DEFAULT = 115200;
        public const OutputSettingsParameterParityStopBits PARITYSTOPBITS_DEFAULT = OutputSettingsParameterParityStopBits.NoParityOneStopBit;
        public const int MINIMUMRESPONSETIME_DEFAULT = 10;
        public const int MINIMUMRESPONSETIME_MINIMUM = 0;
        public const int MINIMUMRESPONSETIME_MAXIMUM = 2000;
        /// <summary>
        /// Four characters is enough for the maximum of 2000; the same holds for the warm-up time
        /// and for both windows, whose maximum is 5000.
        /// </summary>
        public const int MINIMUMRESPONSETIME_MAXLENGTH = 4;
        public const int TRANSMITTERWARMUPTIME_DEFAULT = 10;
        public const int TRANSMITTERWARMUPTIME_MINIMUM = 0;
        public const int TRANSMITTERWARMUPTIME_MAXIMUM = 2000;
        public const int TRANSMITTERWARMUPTIME_MAXLENGTH = 4;
        public const OutputSettingsParameterFlowControl FLOWCONTROL_DEFAULT = OutputSettingsParameterFlowControl.Off;
        public const int SENDINGWINDOW_DEFAULT = 300;
        /// <summary>
        /// Unlike the other timing values, both windows have a floor of 50 rather than 0.
        /// </summary>
        public const int SENDINGWINDOW_MINIMUM = 50;
        public const int SENDINGWINDOW_MAXIMUM = 5000;
        public const int SENDINGWINDOW_MAXLENGTH = 4;
        public const int RECEIVINGWINDOW_DEFAULT = 300;
        public const int RECEIVINGWINDOW_MINIMUM = 50;
        public const int RECEIVINGWINDOW_MAXIMUM = 5000;
        public const int RECEIVINGWINDOW_MAXLENGTH = 4;
        
        public const string OUTPUTLABEL_DEFAULT = "";
        public const int OUTPUTMEASUREMENTCHANNELNUMBER_DEFAULT = 1;
        public const RadarOutputParameterAnalogOutputStatus ANALOGOUTPUTSTATUS_DEFAULT = RadarOutputParameterAnalogOutputStatus.Off;
        public const int ANALOGOUTPUTMEASUREMENTCHANNELNUMBER_DEFAULT = 1;
        public const int ANALOGOUTPUTMEASUREMENTCHANNELNUMBER_MINIMUM = 1;
        public const int ANALOGOUTPUTMEASUREMENTCHANNELNUMBER_MAXIMUM = 99;
        public const int ANALOGOUTPUTMEASUREMENTCHANNELNUMBER_MAXLENGTH = 2;
        public const double ANALOGOUTPUTVALUE_DEFAULT = 0;
        /// <summary>
        /// The bounds are asymmetric, but each one takes nine characters when written out:
        /// "-99999.99" and "999999.99". The span and the digital limit values reuse the same pair.
        /// </summary>
        public const double ANALOGOUTPUTVALUE_MINIMUM = -99999.99;
        public const double ANALOGOUTPUTVALUE_MAXIMUM = 999999.99;
        public const double ANALOGOUTPUTSPAN_DEFAULT = 0;
        public const double ANALOGOUTPUTSPAN_MINIMUM = -99999.99;
        public const double ANALOGOUTPUTSPAN_MAXIMUM = 999999.99;
        public const RadarOutputParameterDigitalOutputFunction DIGITALOUTPUTSTATUS_DEFAULT = RadarOutputParameterDigitalOutputFunction.Off;
        public const int DIGITALOUTPUTMEASUREMENTCHANNELNUMBER_DEFAULT = 1;
        public const int DIGITALOUTPUTMEASUREMENTCHANNELNUMBER_MINIMUM = 1;
        public const int DIGITALOUTPUTMEASUREMENTCHANNELNUMBER_MAXIMUM = 99;
        public const int DIGITALOUTPUTMEASUREMENTCHANNELNUMBER_MAXLENGTH = 2;
        public const RadarOutputParameterDigitalOutputLimitType DIGITALOUTPUTLIMITTYPE_DEFAULT = RadarOutputParameterDigitalOutputLimitType.Overrun;
        public const double DIGITALOUTPUTLIMITVALUE_DEFAULT = 0;
        public const double DIGITALOUTPUTLIMITVALUE_MINIMUM = -99999.99;
        public const double DIGITALOUTPUTLIMITVALUE_MAXIMUM = 999999.99;
        public const double DIGITALOUTPUTLIMITHYSTERESIS_DEFAULT = 0;
        /// <summary>
        /// The hysteresis accepts the same signed range as the limit value, including negative
        /// numbers.
        /// </summary>
        public const double DIGITALOUTPUTLIMITHYSTERESIS_MINIMUM = -99999.99;
        public const double DIGITALOUTPUTLIMITHYSTERESIS_MAXIMUM = 999999.99;
        public const RadarOutputParameterDigitalOutputImpulseVolume DIGITALOUTPUTIMPULSEQUANTITY_DEFAULT = RadarOutputParameterDigitalOutputImpulseVolume.Impulse1;
        public const RadarOutputParameterDigitalOutputImpulseWidth DIGITALOUTPUTIMPULSEWIDTH_DEFAULT = RadarOutputParameterDigitalOutputImpulseWidth.Width500ms;
        public const OutputSettingsParameterDigitalOutputOutput DIGITALOUTPUTOUTPUT_DEFAULT = OutputSettingsParameterDigitalOutputOutput.MeasurementValue;
        /// <summary>
        /// Combines a zero-padded channel number with a second argument; for example, string.Format
        /// with 3 and "Level" yields "03 Level".
        /// </summary>
        public const string MEASUREMENTCHANNEL_FORMAT = "{0:00} {1}";
    }
}
