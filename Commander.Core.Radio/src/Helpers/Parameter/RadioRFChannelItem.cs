/*
 * One RF channel entry: a byte ID, a display label and a frequency, each at its default until set.
 */
namespace Commander.Core.Radio.Helpers.Parameter
{
    public class RadioRFChannelItem
    {
        public byte ID { get; set; } = 0;

        public string Label { get; set; } = null;

        public double Frequency { get; set; } = 0.0;
    }
}
