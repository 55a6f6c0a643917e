/*
 * Maps a ProtocolTypes value to its localized communication mode name through LanguageMng. Only
 * BatchMode and TestMode produce text; None and any other value return an empty string, and the
 * parameter and culture are ignored.
 */
using MvvmCross.Converters;
using Commander.Core.Protocol.Models.Constants;
using System;
using System.Globalization;
using Commander.Core.Lng;

namespace Commander.Core.Schema.Converters {
    public class ProtocolTypeValueConverter : MvxValueConverter<ProtocolTypes, string> {
        protected override string Convert(ProtocolTypes value, Type targetType, object parameter, CultureInfo culture) {
            switch (value) {
                case ProtocolTypes.None:
                    return "";
                case ProtocolTypes.BatchMode:
                    return LanguageMng.Instance.GetString("CommunicationModeBatchMode");
                case ProtocolTypes.TestMode:
                    return LanguageMng.Instance.GetString("CommunicationModeTestMode");
            }
            return "";
        }
    }
}
