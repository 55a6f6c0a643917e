/*
 * Configuration access paths; numbering starts at 1, so zero matches no member.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioConfigAccessTypes
    {
        ConfigCable = 1,
        MicroButton
    }
}
