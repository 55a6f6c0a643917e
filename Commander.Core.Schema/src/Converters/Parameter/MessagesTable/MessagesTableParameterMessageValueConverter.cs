/*
 * Produces the text for a MessagesTableParameterMessages value; only the Switch case depends on
 * the binding parameter. For Switch, the parameter is read as a device type, either through a
 * SchemaObject's DeviceTypeID or as a boxed byte. The MRL7 and MRL8 device types get the
 * BaseSwitchFormat string filled with "X21". Every other case, and every other device, uses a
 * fixed key from LanguageMng.Instance.
 */
namespace Commander.Core.Schema.Converters.Parameter.MessagesTable
{
    using System;
    using System.Globalization;
    using Base.Helpers.Device;
    using Helper.Parameter.MessagesTable.Constants;
    using Lng;
    using Models;
    using MvvmCross.Converters;

    public class MessagesTableParameterMessageValueConverter : MvxValueConverter<MessagesTableParameterMessages, string>
    {
        protected override string Convert(MessagesTableParameterMessages value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case MessagesTableParameterMessages.Off:
                    return LanguageMng.Instance.GetString("BaseOff");
                case MessagesTableParameterMessages.Switch:
                    {
                        // The SchemaObject check runs first; a null parameter or a parameter of
                        // another type makes schemaObject null and skips it.
                        var schemaObject = parameter as SchemaObject;
                        if (schemaObject != null)
                        {
                            var typeId = schemaObject.DeviceTypeID;
                            if (typeId == DeviceConstants.DEV_BYTE_MRL7 || typeId == DeviceConstants.DEV_BYTE_MRL8)
                            {
                                return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "X21");
                            }
                        }

                        // Only a boxed byte passes this test, so an int holding the same number
                        // falls through to the generic Switch text.
                        if (parameter is byte)
                        {
                            var typeId = (byte)parameter;
                            if (typeId == DeviceConstants.DEV_BYTE_MRL7 || typeId == DeviceConstants.DEV_BYTE_MRL8)
                            {
                                return string.Format(LanguageMng.Instance.GetString("BaseSwitchFormat"), "X21");
                            }
                        }
                    }

                    // This is reached for Switch whenever neither check matched, including when
                    // the parameter is null or a SchemaObject for another device type.
                    return LanguageMng.Instance.GetString("MessagesTableParameterMessageSwitch");
                case MessagesTableParameterMessages.Email:
                    return LanguageMng.Instance.GetString("MessagesTableParameterMessageEmail");
                case MessagesTableParameterMessages.SMS:
                    return LanguageMng.Instance.GetString("MessagesTableParameterMessageSMS");
                case MessagesTableParameterMessages.Unknown:
                    return LanguageMng.Instance.GetString("ParameterUnknown");
                default:
                    return "?";
            }
        }
    }
}
