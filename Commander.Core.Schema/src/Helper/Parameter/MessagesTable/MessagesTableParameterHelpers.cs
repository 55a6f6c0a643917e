/*
 * Converts message kinds to and from device byte codes, using a separate numbering for the MRL8
 * device type, which has no Email entry. On other devices the codes are Off 1, Switch 2, Email 3,
 * SMS 4 and Unknown 5. On MRL8, SMS becomes 3 and Unknown 4. Unmapped kinds encode as Off's code,
 * and unmapped bytes decode to Off.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants;

namespace Commander.Core.Schema.Helper.Parameter.MessagesTable
{
    public class MessagesTableParameterHelpers
    {
        public static byte Message(MessagesTableParameterMessages message, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8)
            {
                switch (message)
                {
                    case MessagesTableParameterMessages.Off: { return 1; }
                    case MessagesTableParameterMessages.Switch: { return 2; }
                    case MessagesTableParameterMessages.SMS: { return 3; }
                    case MessagesTableParameterMessages.Unknown: { return 4; }
                    // Email on MRL8 lands here and recurses with Off, yielding 1. The recursion
                    // stops after one step because Off has its own case.
                    default: { return Message(MessagesTableParameterMessages.Off, schema); }
                }
            }

            switch (message)
            {
                case MessagesTableParameterMessages.Off: { return 1; }
                case MessagesTableParameterMessages.Switch: { return 2; }
                case MessagesTableParameterMessages.Email: { return 3; }
                case MessagesTableParameterMessages.SMS: { return 4; }
                case MessagesTableParameterMessages.Unknown: { return 5; }
                default: { return Message(MessagesTableParameterMessages.Off, schema); }
            }

        }
        public static MessagesTableParameterMessages Message(byte id, SchemaObject schema)
        {
            if (schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MRL8)
            {
                switch (id)
                {
                    case 1: { return MessagesTableParameterMessages.Off; }
                    case 2: { return MessagesTableParameterMessages.Switch; }
                    case 3: { return MessagesTableParameterMessages.SMS; }
                    case 4: { return MessagesTableParameterMessages.Unknown; }
                    default: { return MessagesTableParameterMessages.Off; }
                }
            }

            // On a non-MRL8 device, byte 3 means Email, but on MRL8 it means SMS, so decoding
            // depends on the schema's device type.
            switch (id)
            {
                case 1: { return MessagesTableParameterMessages.Off; }
                case 2: { return MessagesTableParameterMessages.Switch; }
                case 3: { return MessagesTableParameterMessages.Email; }
                case 4: { return MessagesTableParameterMessages.SMS; }
                case 5: { return MessagesTableParameterMessages.Unknown; }
                default: { return MessagesTableParameterMessages.Off; }
            }

        }
        public static MessagesTableParameterMessages Message(string id, SchemaObject schema)
        {
            // Passes 255 to StrToByte; if the result is 255, it matches no case in either table
            // and decodes to Off.
            return Message(id.StrToByte(255), schema);

        }
    }
}
