/*
 * Carries a sensor type, a schema and one measurement-table item together as a single parameter
 * object.
 */
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants
{
    public class MeasurementItemNestedParameters
    {
        public MeasurementTableParameterSensorTypes Type { get; set; }
        public SchemaObject Schema { get; set; }
        public MeasurementTableObject Item { get; set; }
    }
}
