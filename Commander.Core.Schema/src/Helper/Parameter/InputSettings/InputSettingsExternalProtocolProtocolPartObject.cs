/*
 * Holds one displayed part of an external protocol (its position, value, info type and text forms)
 * as a bindable MvvmCross object. Position, Value and InfoType raise property-changed
 * notifications only when the new value differs, while Number, ASCII, Hex and Symbol are plain
 * properties. Assigning a control character through the write-only Character property shrinks the
 * font size that FontSize reports.
 */
namespace Commander.Core.Schema.Helper.Parameter.InputSettings
{
    using MvvmCross.ViewModels;
    using Commander.Core.Base.Model.Config;
    using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
    using Melvato.Core.Common.Helpers.Strings;

    public class InputSettingsExternalProtocolProtocolPartObject : MvxNotifyPropertyChanged
    {
        public InputSettingsExternalProtocolProtocolPartObject(int fontsize)
        {
            // Field initializers run before the constructor body, so this value replaces the
            // default set on _fontsize.
            _fontsize = fontsize;
        }

        private string _position = string.Empty;
        public string Position
        {
            get
            {
                return (_position);
            }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    RaisePropertyChanged(() => Position);
                }
            }
        }

        public string Number { get; set; } = string.Empty;

        public string ASCII { get; set; } = string.Empty;

        public string Hex { get; set; } = string.Empty;

        public string Symbol { get; set; } = string.Empty;

        private char _character;
        public char Character
        {
            set
            {
                _character = value;
                if (StringHelpers.IsControlCharacter(_character))
                {
                    IsControl = true;
                }

                // IsControl is only ever set true and never cleared, so once a control character
                // has been seen, every later Character assignment lowers the size by 2 again. For
                // example, an object built with 12 that is given one control character reads 10
                // from FontSize.
                if (IsControl)
                {
                    _fontsize -= 2;
                }
            }
        }

        private bool IsControl { get; set; } = false;

        private string _value = string.Empty;
        public string Value
        {
            get
            {
                return (_value);
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    RaisePropertyChanged(() => Value);
                }
            }
        }

        private int _fontsize = ConfigConstants.CONFIG_DEF_FONTSIZE;
        /// <summary>
        /// Read-only and raises no change notification; it returns the constructor value minus any
        /// reductions made by Character.
        /// </summary>
        public int FontSize
        {
            get
            {
                return (_fontsize);
            }
        }

        private InputSettingsExternalProtocolInfoTypes _infotype;
        public InputSettingsExternalProtocolInfoTypes InfoType
        {
            get
            {
                return (_infotype);
            }
            set
            {
                if (_infotype != value)
                {
                    _infotype = value;
                    RaisePropertyChanged(() => InfoType);
                }
            }
        }
    }
}
