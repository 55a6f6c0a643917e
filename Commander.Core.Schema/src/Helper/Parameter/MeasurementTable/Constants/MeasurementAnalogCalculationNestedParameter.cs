/*
 * Bundles a measurement-table entry with a sensor database input object and a calculation object,
 * so the three travel together as one parameter.
 */
using Commander.Core.Schema.Helper.SensorDatabase.Calculation;
using Commander.Core.Schema.Helper.SensorDatabase.Input;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants
{
    public class MeasurementAnalogCalculationNestedParameter
    {
        public MeasurementTableObject MeasurementItem { get; set; }
        public SensorDatabaseBaseInputObject InputItem { get; set; }
        public SensorDatabaseCalculationObject Calculation { get; set; }
    }
}
