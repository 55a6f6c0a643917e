/*
 * Carries a clipboard command together with a string type, the clipboard text, the selected text
 * and the selection start and length, as plain settable properties with no logic of their own.
 */
using Melvato.Core.Common.Helpers.Commands;

namespace Commander.Core.Schema.Helper.Parameter.InputSettings.Constants
{
    public class InputSettingsExternalProtocolNestedParameters
    {
        public ClipboardCommands CommandType { get; set; }

        public InputSettingsExternalProtocolStringTypes StringType { get; set; }

        public string ClipboardText { get; set; }

        public string SelectedText { get; set; }

        public int SelectionLength { get; set; }

        public int SelectionStart { get; set; }
    }
}
