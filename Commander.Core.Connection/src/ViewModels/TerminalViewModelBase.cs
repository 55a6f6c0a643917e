using System;
using System.Text;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Commander.Core.Connection.ViewModels
{
    public delegate void TerminalTextInputHandler(string input);

    public class TerminalViewModelBase : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// A new command is built on each access; with no OnInput subscriber the text is dropped.
        /// </summary>
        public MvxCommand<string> TerminalTextInputCommand =>
            new MvxCommand<string>(param => { TerminalTextInput(param); });

        private void TerminalTextInput(string text)
        {
            OnInput?.Invoke(text);
        }

        #region Properties

        private StringBuilder _terminaltext = new StringBuilder();

        public string TerminalText
        {
            get => _terminaltext.ToString();
            set
            {
                // Replaces the whole buffer; the value is not cut down to MaxLength here, only
                // later appends trim it.
                _terminaltext = new StringBuilder(value, _maxlength);
                RaisePropertyChanged(() => TerminalText);
            }
        }

        private bool _obfuscate;
        private int _obfuscationCounter;
        private int _maxlength = 32000;

        public event TerminalTextInputHandler OnInput;

        public bool Obfuscate
        {
            get => _obfuscate;
            set
            {
                _obfuscate = value;
                try
                {
                    // When the mode is turned on and a "Bytes:" label already lies within the last
                    // 18 characters, that line and counter are kept; an exception from the search
                    // is ignored and a fresh label follows.
                    if (_obfuscate &&
                        _terminaltext.ToString().LastIndexOf("Bytes:", _terminaltext.Length, 18) != -1)
                    {
                        return;
                    }
                }
                catch (Exception)

                {
                }

                _obfuscationCounter = 0;
                _terminaltext.Append(Environment.NewLine);

                if (_obfuscate)
                {
                    _terminaltext.Append($"Bytes: {_obfuscationCounter,8}");
                }

                RaisePropertyChanged(() => TerminalText);
            }
        }

        public int MaxLength
        {
            get => _maxlength;
            set
            {
                _maxlength = value;
                RaisePropertyChanged(() => MaxLength);
            }
        }

        #endregion

        #region Functions

        public void HandleOutput(string output)
        {
            if (!string.IsNullOrEmpty(output))
            {
                output = Obfuscation(output);
                if (output.Contains("\b")) // Backspace
                {
                    // Characters are applied one by one so each backspace deletes the last
                    // buffered character, including ones appended earlier in the same chunk.
                    for (var i = 0; i < output.Length; i++)
                    {
                        if (output[i] == 8) // Backspace
                        {
                            if (_terminaltext.Length > 0) // it might be empty
                            {
                                _terminaltext.Remove(_terminaltext.Length - 1, 1); // Remove Last char
                            }
                        }
                        else
                        {
                            int len = _terminaltext.Length + 1;
                            if (len > _maxlength)
                            {
                                _terminaltext.Remove(0, len - _maxlength);
                            }

                            _terminaltext.Append(output[i]);
                        }
                    }
                }
                else
                {
                    // Example with MaxLength 10: 8 buffered plus 5 incoming gives 13, so 3 old
                    // characters go and the result is 10; with 15 incoming, all 8 go and only the
                    // last 10 incoming characters are kept.
                    int len = _terminaltext.Length + output.Length;
                    if (len > _maxlength)
                    {
                        _terminaltext.Remove(0, Math.Min(len - _maxlength, _terminaltext.Length));
                        if (output.Length > _maxlength)
                        {
                            output = output.Substring(output.Length - _maxlength);
                        }
                    }

                    _terminaltext.Append(output);
                }

                RaisePropertyChanged(() => TerminalText);
            }
            else
            {
                _terminaltext.Clear();
                _obfuscate = false;
                RaisePropertyChanged(() => TerminalText);
            }
        }

        private string Obfuscation(string input)
        {
            if (_obfuscate)
            {
                _obfuscationCounter += input.Length;
                // Example: with a previous count of 12, a 5-character chunk becomes eight
                // backspaces then "      17", which erases the old eight-column count in the
                // buffer.
                return new string('\b', 8) + String.Format("{0,8}", _obfuscationCounter);
            }

            return input;
        }

        #endregion

        #region Singleton Logic

        public TerminalViewModelBase(bool isdefault)
        {
            if (isdefault)
            {
                // Only the default instance is subscribed to ConnectionObject.Instance in both
                // directions.
                OnInput += ConnectionObject.Instance.HandleTerminalInput;
                ConnectionObject.Instance.OnOutput += HandleOutput;
            }
        }

        private static TerminalViewModelBase instance = null;

        public static TerminalViewModelBase Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TerminalViewModelBase(true);
                }

                return instance;
            }
        }

        #endregion
    }
}
