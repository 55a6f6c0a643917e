/*
 * One RF power entry: a byte ID, a display label and a power value, each at its default until set.
 */
namespace Commander.Core.Radio.Helpers.Parameter
{
    public class RadioRFPowerItem
    {
        public byte ID { get; set; }

        public string Label { get; set; } = null;

        public int Power { get; set; } = 0;
    }
}
