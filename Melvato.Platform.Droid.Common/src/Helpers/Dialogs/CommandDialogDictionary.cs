using System.Collections.Generic;

namespace Melvato.Platform.Droid.Common.Helpers.Dialogs
{
    /// <summary>
    /// The entries of a command dialog, one per command, in the order they were added.
    /// </summary>
    public class CommandDialogDictionary : Dictionary<DialogCommands, CommandDialogValue>
    {
    }

    /// <summary>
    /// A row of the command dialog's list: its row id and its entry.
    /// </summary>
    public class CommandValue
    {
        public long Id;
        public CommandDialogValue Value;
    }
}
