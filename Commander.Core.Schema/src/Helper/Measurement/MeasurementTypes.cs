/*
 * Lists four kinds of measurement source, numbered 0 to 3 in declaration order.
 */
namespace Commander.Core.Schema.Helper.Measurement
{
    public enum MeasurementTypes
    {
        Melvato,

        StandardSensor,

        StandardLogger,

        Mio,
    }
}
