/*
 * Pairs a schema with a measurement table list so both travel as one parameter.
 */
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants
{
    public class MeasurementNestedParameters
    {
        public SchemaObject Schema { get; set; }
        public MeasurementTableListObject MeasurementTableList { get; set; }
    }
}
