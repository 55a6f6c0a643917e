/*
 * Pairs a schema object with the digital-output settings object, so both can be passed around
 * together as one value.
 */
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    public class OutputSettingsDigitalOutputNestedParameters
    {
        public SchemaObject Schema { get; set; }
        public OutputSettingsDigitalOutputObject DigitalOutput { get; set; }
    }
}
