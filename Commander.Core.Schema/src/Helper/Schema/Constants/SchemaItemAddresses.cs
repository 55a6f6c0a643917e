namespace Commander.Core.Schema.Helper.Schema.Constants
{
    /// <summary>
    /// Item addresses of the manual value settings of channel K1 and their counterparts on S3.
    /// Schemas of setup 20403 refer to the K1 addresses where the device holds the S3 ones.
    /// </summary>
    public static class SchemaItemAddresses
    {
        public const ushort K1_MANUAL_VALUE = 0x0200;
        public const ushort K1_MANUAL_ADD_VALUE = 0x0201;
        public const ushort K1_MANUAL_OFFSET_VALUE = 0x0202;
        public const ushort K1_MANUAL_SLOPE = 0x0203;
        public const ushort K1_MANUAL_DECIMALS = 0x0204;

        public const ushort S3_MANUAL_VALUE = 0x0300;
        public const ushort S3_MANUAL_ADD_VALUE = 0x0301;
        public const ushort S3_MANUAL_OFFSET_VALUE = 0x0302;
        public const ushort S3_MANUAL_SLOPE = 0x0303;
        public const ushort S3_MANUAL_DECIMALS = 0x0304;
    }
}
