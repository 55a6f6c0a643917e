/*
 * Holds a ModemSettingsObject and a SchemaObject together in one settable object, so both can be
 * passed as a single argument.
 */
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;
using MSet = Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants
{
    public class APNSelectionNestedParameters
    {
        public ModemSettingsObject ModemSettings { get; set; }
        public SchemaObject Schema { get; set; }
    }
}
