/*
 * Bindable record of one external protocol value: its index, its ASCII text, and two numbers,
 * Value and DeviceValue, that read NaN until they are assigned.
 */
namespace Commander.Core.Schema.Helper.Parameter.InputSettings
{
    using MvvmCross.ViewModels;

    public class InputSettingsExternalProtocolValueObject : MvxNotifyPropertyChanged
    {
        public int Index { get; set; }

        public string ASCII { get; set; } = string.Empty;

        public double Value { get; set; } = double.NaN;

        public double DeviceValue { get; set; } = double.NaN;

        #region Constructor
        public InputSettingsExternalProtocolValueObject()
        {
        }
        #endregion
    }
}
