namespace Commander.Core.Schema.Models
{
    /// <summary>
    /// Device type IDs of the logger models whose external protocol functions the setup assistant
    /// enables. The program gives them no code; they take free IDs.
    /// </summary>
    public static class DevicesModels
    {
        public const byte SCT_SWD = 0x79;
        public const byte COM_BECKHOFF_ADS = 0x7A;
        public const byte COM_PROFINET = 0x7B;
    }
}
