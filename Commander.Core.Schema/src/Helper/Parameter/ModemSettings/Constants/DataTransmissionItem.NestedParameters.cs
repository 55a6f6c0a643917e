/*
 * Holds a SchemaObject and a ModemDataTransmissionObject together in one settable object, so both
 * can be passed as a single argument.
 */
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;
using MSet = Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants;
namespace Commander.Core.Schema.Helper.Parameter.ModemSettings.Constants
{
    public class DataTransmissionItemNestedParameters
    {
        public SchemaObject Schema { get; set; }
        public ModemDataTransmissionObject DataTransmission { get; set; }
    }
}
