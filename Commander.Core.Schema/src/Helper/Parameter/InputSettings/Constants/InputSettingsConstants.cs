/*
 * Defaults and limits for the input-settings parameters, all as compile-time constants. Numeric
 * settings usually come as a DEFAULT, MINIMUM and MAXIMUM, and most also have a MAXLENGTH that
 * equals the number of digits in the maximum; for example, 2000 has four digits and 250 has three.
 * Enum-typed settings have only a default. Some of those defaults use enum types from the output
 * and common settings namespaces, which is why those namespaces are imported.
 */
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.InputSettings.Constants
{
    /// <summary>
    /// Holds only const members, so nothing here needs an instance.
    /// </summary>
    public class InputSettingsConstants
    {
        /// <summary>
        /// Off is also the value InputSettingsParameterHelpers.SensorSupply encodes as id 1 and
        /// falls back to.
        /// </summary>
        public const InputSettingsParameterSensorSupply SENSORSUPPLY_DEFAULT = InputSettingsParameterSensorSupply.Off;

        /// <summary>
        /// No range or length constants exist for the baud rate in this class; only the default is
        /// defined.
        /// </summary>
        public const int BAUDRATE_DEFAULT = 9600;

        public const OutputSettingsParameterParityStopBits PARITYSTOPBITS_DEFAULT = OutputSettingsParameterParityStopBits.NoParityOneStopBit;

        /// <summary>
        /// Response time may be 0 to 2000, and it defaults to the lower bound.
        /// </summary>
        public const int MINIMUMRESPONSETIME_DEFAULT = 0;
        public const int MINIMUMRESPONSETIME_MINIMUM = 0;
        public const int MINIMUMRESPONSETIME_MAXIMUM = 2000;
        public const int MINIMUMRESPONSETIME_MAXLENGTH = 4;

        /// <summary>
        /// Warm-up time has the same 0 to 2000 range as the response time, but its default is 10.
        /// </summary>
        public const int TRANSMITTERWARMUPTIME_DEFAULT = 10;
        public const int TRANSMITTERWARMUPTIME_MINIMUM = 0;
        public const int TRANSMITTERWARMUPTIME_MAXIMUM = 2000;
        public const int TRANSMITTERWARMUPTIME_MAXLENGTH = 4;

        public const OutputSettingsParameterFlowControl FLOWCONTROL_DEFAULT = OutputSettingsParameterFlowControl.Off;

        /// <summary>
        /// The sending and receiving windows share the same default and the 50 to 5000 range;
        /// MAXLENGTH 4 matches 5000.
        /// </summary>
        public const int SENDINGWINDOW_DEFAULT = 300;
        public const int SENDINGWINDOW_MINIMUM = 50;
        public const int SENDINGWINDOW_MAXIMUM = 5000;
        public const int SENDINGWINDOW_MAXLENGTH = 4;

        public const int RECEIVINGWINDOW_DEFAULT = 300;
        public const int RECEIVINGWINDOW_MINIMUM = 50;
        public const int RECEIVINGWINDOW_MAXIMUM = 5000;
        public const int RECEIVINGWINDOW_MAXLENGTH = 4;

        public const CommonSettingsParameterOnOff TRIGGERPOLLING_DEFAULT = CommonSettingsParameterOnOff.Off;

        /// <summary>
        /// Trigger timeout defaults to 70 within 3 to 250, so three digits are enough.
        /// </summary>
        public const int TRIGGERTIMEOUT_DEFAULT = 70;
        public const int TRIGGERTIMEOUT_MINIMUM = 3;
        public const int TRIGGERTIMEOUT_MAXIMUM = 250;
        public const int TRIGGERTIMEOUT_MAXLENGTH = 3;

        public const CommonSettingsParameterOnOff TRIGGERSLEEPWHILETIMEOUT_DEFAULT = CommonSettingsParameterOnOff.Off;

        /// <summary>
        /// Polling delay stays within 0 to 20, so two digits are enough.
        /// </summary>
        public const int POLLINGDELAY_DEFAULT = 2;
        public const int POLLINGDELAY_MINIMUM = 0;
        public const int POLLINGDELAY_MAXIMUM = 20;
        public const int POLLINGDELAY_MAXLENGTH = 2;

        public const CommonSettingsParameterOnOff PARALLELMEASUREMENTOUTPUT_DEFAULT = CommonSettingsParameterOnOff.Off;

        public const OutputSettingsParameterMeasurementOutput OUTPUTMEASUREMENTOUTPUT_DEFAULT = OutputSettingsParameterMeasurementOutput.Off;

        /// <summary>
        /// AuxValues is also what the OutputInformation helpers encode as 2 and use as their
        /// fallback.
        /// </summary>
        public const OutputSettingsParameterInformation OUTPUTINFORMATION_DEFAULT = OutputSettingsParameterInformation.AuxValues;

        public const int OUTPUTDELAY_DEFAULT = 0;
        public const int OUTPUTDELAY_MINIMUM = 0;
        public const int OUTPUTDELAY_MAXIMUM = 250;
        public const int OUTPUTDELAY_MAXLENGTH = 3;

        /// <summary>
        /// Prefix is also what the OutputWakeupSequence helpers encode as 3 and use as their
        /// fallback.
        /// </summary>
        public const OutputSettingsParameterWakeupSequence OUTPUTWAKEUPSEQUENCE_DEFAULT = OutputSettingsParameterWakeupSequence.Prefix;

        /// <summary>
        /// Prefix holdback has a 0 to 5000 range but no MAXLENGTH constant.
        /// </summary>
        public const int OUTPUTPREFIXHOLDBACK_DEFAULT = 300;
        public const int OUTPUTPREFIXHOLDBACK_MINIMUM = 0;
        public const int OUTPUTPREFIXHOLDBACK_MAXIMUM = 5000; 

        public const InputSettingsParameterExternalProtocolFunction EXTERNALPROTOCOL_FUNCTION_DEFAULT = InputSettingsParameterExternalProtocolFunction.Off;

        /// <summary>
        /// Length defaults to its own maximum of 255.
        /// </summary>
        public const int EXTERNALPROTOCOL_LENGTH_DEFAULT = 255;
        public const int EXTERNALPROTOCOL_LENGTH_MINIMUM = 1;
        public const int EXTERNALPROTOCOL_LENGTH_MAXIMUM = 255;
        public const int EXTERNALPROTOCOL_LENGTH_MAXLENGTH = 3;

        /// <summary>
        /// Separator, start, stop and trigger have only maximum lengths, with no numeric range.
        /// </summary>
        public const int EXTERNALPROTOCOL_SEPARATOR_MAXLENGTH = 16;
        public const int EXTERNALPROTOCOL_START_MAXLENGTH = 32;
        public const int EXTERNALPROTOCOL_STOP_MAXLENGTH = 32;
        public const int EXTERNALPROTOCOL_TRIGGER_MAXLENGTH = 16;

        /// <summary>
        /// Receive timeout defaults to 5 within 1 to 240.
        /// </summary>
        public const int EXTERNALPROTOCOL_RECEIVETIMEOUT_DEFAULT = 5;
        public const int EXTERNALPROTOCOL_RECEIVETIMEOUT_MINIMUM = 1;
        public const int EXTERNALPROTOCOL_RECEIVETIMEOUT_MAXIMUM = 240;
        public const int EXTERNALPROTOCOL_RECEIVETIMEOUT_MAXLENGTH = 3;

        public const InputSettingsParameterExternalProtocolBinary EXTERNALPROTOCOL_BINARY_DEFAULT = InputSettingsParameterExternalProtocolBinary.Off;

        /// <summary>
        /// Position-table start defaults to its minimum of 1; the length defaults to its minimum of
        /// 0 and may be at most 10.
        /// </summary>
        public const int EXTERNALPROTOCOL_POSITIONTABLE_START_DEFAULT = 1;
        public const int EXTERNALPROTOCOL_POSITIONTABLE_START_MINIMUM = 1;
        public const int EXTERNALPROTOCOL_POSITIONTABLE_START_MAXIMUM = 250;

        public const int EXTERNALPROTOCOL_POSITIONTABLE_LENGTH_DEFAULT = 0;
        public const int EXTERNALPROTOCOL_POSITIONTABLE_LENGTH_MINIMUM = 0;
        public const int EXTERNALPROTOCOL_POSITIONTABLE_LENGTH_MAXIMUM = 10;
    }
}
