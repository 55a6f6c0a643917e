namespace Commander.Core.Radio.Helpers.Constants
{
    public enum RadioDeviceTypes
    {
        /// <summary>
        /// The members after DEVICE_NONE count up by one, so inserting a member renumbers the ones
        /// after it.
        /// </summary>
        DEVICE_NONE = 0,
        DEVICE_RC1190HP_RC232,
        DEVICE_RC1190HP_TM,
        DEVICE_RC1740HP_RC232,
        DEVICE_RC1740HP_TM,
        DEVICE_RC1780HP_RC232,
        DEVICE_RC1780HP_TM,
        DEVICE_RC2500HP_RC232,
        /// <summary>
        /// Module families that get no DACH region. The model names a module reports give none
        /// of them, so they are set only by code that names them.
        /// </summary>
        GT,
        TMEurope,
        RS232PLUS,
        RC232X
    }
}
