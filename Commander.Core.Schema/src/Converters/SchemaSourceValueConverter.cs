/*
 * Gives the localized label for where a schema came from, keyed on SchemaSource. Local and Device
 * have their own texts, and every other value falls through to the not-synchronized text.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Lng;

namespace Commander.Core.Schema.Converters {
    /// <summary>
    /// SchemaTpe source value converter.
    /// </summary>
    public class SchemaSourceValueConverter : MvxValueConverter<SchemaSource,string> {

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        protected override string Convert(SchemaSource value, Type targetType, object parameter, CultureInfo culture) {
            switch (value) {
                case SchemaSource.Local:
                    return LanguageMng.Instance.GetString("InfoSchemaSourceFromFile");
                case SchemaSource.Device:
                    // The parameter is only read for Device and must then be a boxed bool; true
                    // selects the synchronized-and-modified label, and a null or non-bool
                    // parameter makes the cast throw.
                    if((bool)parameter){
                        return LanguageMng.Instance.GetString("InfoSchemaSourceSynchronizedModified");
                    }
                    return LanguageMng.Instance.GetString("InfoSchemaSourceSynchronized");

                default:
                    return LanguageMng.Instance.GetString("InfoSchemaSourceNotSynchronized");
            }
        }
    }
}
