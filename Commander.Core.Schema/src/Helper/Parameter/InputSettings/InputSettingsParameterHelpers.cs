/*
 * Converts input-settings enum values to and from small byte ids, and parses string ids. Each
 * setting has three overloads: enum to byte, byte to enum, and string to enum. The string overload
 * passes the text and 255 to ValueHelper.StrToByte and hands the byte to the byte overload; since
 * 255 matches no id here, that path ends in the byte overload's default. If an enum value has no
 * mapped id, the method calls itself once with that setting's default member. If an id has no
 * mapped member, the method returns a default directly. Only OutputMeasurementOutput and
 * OutputInformation choose their mapping by schema.DeviceTypeID.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.InputSettings
{
    public class InputSettingsParameterHelpers
    {
        /// <summary>
        /// Maps Off through Unknown to ids 1 to 5; an unmatched value re-enters with Off and so
        /// yields 1. This overload never touches schema.
        /// </summary>
        public static byte SensorSupply(InputSettingsParameterSensorSupply sensorsupply, SchemaObject schema)
        {
            if (sensorsupply == InputSettingsParameterSensorSupply.Off) return 1;
            if (sensorsupply == InputSettingsParameterSensorSupply.SupplySW2) return 2;
            if (sensorsupply == InputSettingsParameterSensorSupply.Supply12V_14V) return 3;
            if (sensorsupply == InputSettingsParameterSensorSupply.Supply12V_14V_SW2) return 4;
            if (sensorsupply == InputSettingsParameterSensorSupply.Unknown) return 5;

            return SensorSupply(InputSettingsParameterSensorSupply.Off, schema);
        }


        /// <summary>
        /// Inverse of the mapping above; ids such as 0, 6 or 255 give Off.
        /// </summary>
        public static InputSettingsParameterSensorSupply SensorSupply(byte id, SchemaObject schema)
        {
            // Reading DeviceTypeID dereferences schema even though the result does not depend on
            // it, so a null schema throws here.
            var dummy = schema.DeviceTypeID;

            if (id == 1) return InputSettingsParameterSensorSupply.Off;
            if (id == 2) return InputSettingsParameterSensorSupply.SupplySW2;
            if (id == 3) return InputSettingsParameterSensorSupply.Supply12V_14V;
            if (id == 4) return InputSettingsParameterSensorSupply.Supply12V_14V_SW2;
            if (id == 5) return InputSettingsParameterSensorSupply.Unknown;

            return InputSettingsParameterSensorSupply.Off;
        }

        /// <summary>
        /// Parses the string and decodes it through the byte overload.
        /// </summary>
        public static InputSettingsParameterSensorSupply SensorSupply(string id, SchemaObject schema)
        {
            return SensorSupply(ValueHelper.StrToByte(id, 255), schema);
        }


        /// <summary>
        /// Only four flow-control members have ids (1 to 4); any other value re-enters with Off and
        /// gives 1.
        /// </summary>
        public static byte FlowControl(OutputSettingsParameterFlowControl flowcontrol, SchemaObject schema)
        {
            var dummy = schema.DeviceTypeID;

            if (flowcontrol == OutputSettingsParameterFlowControl.Off) return 1;
            if (flowcontrol == OutputSettingsParameterFlowControl.XoffXonBlocking) return 2;
            if (flowcontrol == OutputSettingsParameterFlowControl.DFMRC) return 3;
            if (flowcontrol == OutputSettingsParameterFlowControl.DFMTM) return 4;

            return FlowControl(OutputSettingsParameterFlowControl.Off, schema);
        }


        /// <summary>
        /// Ids outside 1 to 4, such as 0 or 5, decode to Off.
        /// </summary>
        public static OutputSettingsParameterFlowControl FlowControl(byte id, SchemaObject schema)
        {
            var dummy = schema.DeviceTypeID;

            if (id == 1) return OutputSettingsParameterFlowControl.Off;
            if (id == 2) return OutputSettingsParameterFlowControl.XoffXonBlocking;
            if (id == 3) return OutputSettingsParameterFlowControl.DFMRC;
            if (id == 4) return OutputSettingsParameterFlowControl.DFMTM;

            return OutputSettingsParameterFlowControl.Off;
        }

        /// <summary>
        /// Parses the string and decodes it through the byte overload.
        /// </summary>
        public static OutputSettingsParameterFlowControl FlowControl(string id, SchemaObject schema)
        {
            return FlowControl(ValueHelper.StrToByte(id, 255), schema);
        }


        /// <summary>
        /// The encoding depends on the device type: id 4 stands for StatisticPush on MRL6, MRL7 and
        /// MAE, but for StorageValuesPush on MRL8.
        /// </summary>
        public static byte OutputMeasurementOutput(OutputSettingsParameterMeasurementOutput outputmeasurementoutput, SchemaObject schema)
        {
            switch (schema.DeviceTypeID) 
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                    {
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.Off) return 1;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.JustPerCommand) return 2;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.MeasuredValuesPush) return 3;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.StatisticPush) return 4;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.Unknown) return 5;
                        
                        // The recursive call keeps the same schema and so lands in this same case,
                        // where Off returns 1; for example, StorageValuesPush on MRL7 encodes as
                        // 1.
                        return OutputMeasurementOutput(OutputSettingsParameterMeasurementOutput.Off, schema);
                    }

                case DeviceConstants.DEV_BYTE_MRL8:
                    {
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.Off) return 1;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.JustPerCommand) return 2;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.MeasuredValuesPush) return 3;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.StorageValuesPush) return 4;
                        if (outputmeasurementoutput == OutputSettingsParameterMeasurementOutput.Unknown) return 5;

                        return OutputMeasurementOutput(OutputSettingsParameterMeasurementOutput.Off, schema);
                    }                                        
            }

            // Any other device type gives 1 regardless of the value, without recursing.
            return 1;
        }

        /// <summary>
        /// Decodes according to the device type, mirroring the encoder; for example, id 4 gives
        /// StatisticPush on MAE but StorageValuesPush on MRL8.
        /// </summary>
        public static OutputSettingsParameterMeasurementOutput OutputMeasurementOutput(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                    {
                        if (id == 1) return OutputSettingsParameterMeasurementOutput.Off;
                        if (id == 2) return OutputSettingsParameterMeasurementOutput.JustPerCommand;
                        if (id == 3) return OutputSettingsParameterMeasurementOutput.MeasuredValuesPush;
                        if (id == 4) return OutputSettingsParameterMeasurementOutput.StatisticPush;
                        if (id == 5) return OutputSettingsParameterMeasurementOutput.Unknown;

                        // Unmatched ids decode to Off for these device types.
                        return OutputSettingsParameterMeasurementOutput.Off;
                    }

                case DeviceConstants.DEV_BYTE_MRL8:
                    {
                        if (id == 1) return OutputSettingsParameterMeasurementOutput.Off;
                        if (id == 2) return OutputSettingsParameterMeasurementOutput.JustPerCommand;
                        if (id == 3) return OutputSettingsParameterMeasurementOutput.MeasuredValuesPush;
                        if (id == 4) return OutputSettingsParameterMeasurementOutput.StorageValuesPush;
                        if (id == 5) return OutputSettingsParameterMeasurementOutput.Unknown;

                        return OutputSettingsParameterMeasurementOutput.Off;
                    }
            }

            // For any other device type every id decodes to Unknown, while the encoder returns 1
            // for those types.
            return OutputSettingsParameterMeasurementOutput.Unknown;
        }

        /// <summary>
        /// Parses the string and decodes it through the byte overload.
        /// </summary>
        public static OutputSettingsParameterMeasurementOutput OutputMeasurementOutput(string id, SchemaObject schema)
        {
            return OutputMeasurementOutput(ValueHelper.StrToByte(id, 255), schema);
        }


        /// <summary>
        /// All four known device types share one mapping: MainValues 1, AuxValues 2, Unknown 3.
        /// </summary>
        public static byte OutputInformation(OutputSettingsParameterInformation outputinformation, SchemaObject schema)
        {
            switch (schema.DeviceTypeID) 
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                    {
                        if (outputinformation == OutputSettingsParameterInformation.MainValues) return 1;
                        if (outputinformation == OutputSettingsParameterInformation.AuxValues) return 2;
                        if (outputinformation == OutputSettingsParameterInformation.Unknown) return 3;
                        
                        // Unmatched values re-enter with AuxValues and so give 2.
                        return OutputInformation(OutputSettingsParameterInformation.AuxValues, schema);
                    }                
            }

            // Other device types also get 2, the same id as AuxValues.
            return 2;
        }

        /// <summary>
        /// Unmatched ids and other device types both give AuxValues, so for example id 0 and id 2
        /// decode to the same member.
        /// </summary>
        public static OutputSettingsParameterInformation OutputInformation(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                case DeviceConstants.DEV_BYTE_MRL7:
                case DeviceConstants.DEV_BYTE_MAE:
                case DeviceConstants.DEV_BYTE_MRL8:
                    {
                        if (id == 1) return OutputSettingsParameterInformation.MainValues;
                        if (id == 2) return OutputSettingsParameterInformation.AuxValues;
                        if (id == 3) return OutputSettingsParameterInformation.Unknown;
                        
                        return OutputSettingsParameterInformation.AuxValues;
                    }
            }

            return OutputSettingsParameterInformation.AuxValues;
        }

        /// <summary>
        /// Parses the string and decodes it through the byte overload.
        /// </summary>
        public static OutputSettingsParameterInformation OutputInformation(string id, SchemaObject schema)
        {
            return OutputInformation(ValueHelper.StrToByte(id, 255), schema);
        }


        /// <summary>
        /// Maps Off, Sync, Prefix, PrefixSync and Unknown to 1 to 5; an unmatched value re-enters
        /// with Prefix and gives 3. This overload never touches schema.
        /// </summary>
        public static byte OutputWakeupSequence(OutputSettingsParameterWakeupSequence outputwakeupsequence, SchemaObject schema)
        {
            if (outputwakeupsequence == OutputSettingsParameterWakeupSequence.Off) return 1;
            if (outputwakeupsequence == OutputSettingsParameterWakeupSequence.Sync) return 2;
            if (outputwakeupsequence == OutputSettingsParameterWakeupSequence.Prefix) return 3;
            if (outputwakeupsequence == OutputSettingsParameterWakeupSequence.PrefixSync) return 4;
            if (outputwakeupsequence == OutputSettingsParameterWakeupSequence.Unknown) return 5;

            return OutputWakeupSequence(OutputSettingsParameterWakeupSequence.Prefix, schema);            
        }

        /// <summary>
        /// Ids outside 1 to 5 decode to Prefix, not Off as in most other pairs.
        /// </summary>
        public static OutputSettingsParameterWakeupSequence OutputWakeupSequence(byte id, SchemaObject schema)
        {
            var dummy = schema.DeviceTypeID;

            if (id == 1) return OutputSettingsParameterWakeupSequence.Off;
            if (id == 2) return OutputSettingsParameterWakeupSequence.Sync;
            if (id == 3) return OutputSettingsParameterWakeupSequence.Prefix;
            if (id == 4) return OutputSettingsParameterWakeupSequence.PrefixSync;
            if (id == 5) return OutputSettingsParameterWakeupSequence.Unknown;

            return OutputSettingsParameterWakeupSequence.Prefix;
        }

        /// <summary>
        /// Parses the string and decodes it through the byte overload.
        /// </summary>
        public static OutputSettingsParameterWakeupSequence OutputWakeupSequence(string id, SchemaObject schema)
        {
            return OutputWakeupSequence(ValueHelper.StrToByte(id, 255), schema);
        }


        /// <summary>
        /// Maps Off, Position, Separator and Unknown to 1 to 4; an unmatched value re-enters with
        /// Off and gives 1.
        /// </summary>
        public static byte ExternalProtocolFunction(InputSettingsParameterExternalProtocolFunction function, SchemaObject schema)
        {
            var dummy = schema.DeviceTypeID;

            if (function == InputSettingsParameterExternalProtocolFunction.Off) return 1;
            if (function == InputSettingsParameterExternalProtocolFunction.Position) return 2;
            if (function == InputSettingsParameterExternalProtocolFunction.Separator) return 3;
            if (function == InputSettingsParameterExternalProtocolFunction.Unknown) return 4;

            return ExternalProtocolFunction(InputSettingsParameterExternalProtocolFunction.Off, schema);
        }

        /// <summary>
        /// Ids outside 1 to 4 decode to Off.
        /// </summary>
        public static InputSettingsParameterExternalProtocolFunction ExternalProtocolFunction(byte id, SchemaObject schema)
        {
            var dummy = schema.DeviceTypeID;

            if (id == 1) return InputSettingsParameterExternalProtocolFunction.Off;
            if (id == 2) return InputSettingsParameterExternalProtocolFunction.Position;
            if (id == 3) return InputSettingsParameterExternalProtocolFunction.Separator;
            if (id == 4) return InputSettingsParameterExternalProtocolFunction.Unknown;
         
            return InputSettingsParameterExternalProtocolFunction.Off;
        }

        /// <summary>
        /// Parses the string and decodes it through the byte overload.
        /// </summary>
        public static InputSettingsParameterExternalProtocolFunction ExternalProtocolFunction(string id, SchemaObject schema)
        {
            return ExternalProtocolFunction(ValueHelper.StrToByte(id, 255), schema);
        }


        /// <summary>
        /// Only Off (1) and Unknown (4) have ids here; any other member re-enters with Off and
        /// gives 1.
        /// </summary>
        public static byte ExternalProtocolBinary(InputSettingsParameterExternalProtocolBinary binary, SchemaObject schema)
        {
            var dummy = schema.DeviceTypeID;

            if (binary == InputSettingsParameterExternalProtocolBinary.Off) return 1;
            if (binary == InputSettingsParameterExternalProtocolBinary.Unknown) return 4;

            return ExternalProtocolBinary(InputSettingsParameterExternalProtocolBinary.Off, schema);
        }

        /// <summary>
        /// Ids 2 and 3 are not recognised here and decode to Off, just like any other id except 1
        /// and 4.
        /// </summary>
        public static InputSettingsParameterExternalProtocolBinary ExternalProtocolBinary(byte id, SchemaObject schema)
        {
            var dummy = schema.DeviceTypeID;

            if (id == 1) return InputSettingsParameterExternalProtocolBinary.Off;            
            if (id == 4) return InputSettingsParameterExternalProtocolBinary.Unknown;

            return InputSettingsParameterExternalProtocolBinary.Off;
        }

        /// <summary>
        /// Parses the string and decodes it through the byte overload.
        /// </summary>
        public static InputSettingsParameterExternalProtocolBinary ExternalProtocolBinary(string id, SchemaObject schema)
        {
            return ExternalProtocolBinary(ValueHelper.StrToByte(id, 255), schema);
        }
    }
}
