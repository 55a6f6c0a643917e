/*
 * Pairs a schema object with the analog-output settings object, so both can be passed around
 * together as one value.
 */
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    public class OutputSettingsAnalogOutputNestedParameters
    {
        public SchemaObject Schema { get; set; }
        public OutputSettingsAnalogOutputObject AnalogOutput { get; set; }
    }
}
