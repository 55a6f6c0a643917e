/*
 * Test modes: None (0), or CarrierTX (1), the only one listed.
 */
namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioTestModeTypes
    {
        None,
        CarrierTX
    }
}
