/*
 * One power class entry: a byte ID and a range label that is null until set.
 */
namespace Commander.Core.Radio.Helpers.Parameter
{
    public class RadioRFPowerClassItem
    {
        public byte ID { get; set; } = 0;

        public string Distance { get; set; } = null;
    }
}
