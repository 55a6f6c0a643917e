/*
 * Selects setup, data or both. Both (3) equals Setup | Data, though the enum is not marked
 * [Flags].
 */
namespace Commander.Core.Communication.Helpers.Constants
{
    public enum CommunicationDataModes
    {
        None    = 0,
        Setup   = 1,
        Data    = 2,
        Both    = 3,
    }
}
