/*
 * Single shared device list for connections: Instance creates it on first read with no parent
 * device and returns that same object afterward.
 */
namespace Commander.Core.Stations.Models
{
    public sealed class ConnectionDeviceList : StationDeviceList
    {
        #region Variables + Properties
        private static ConnectionDeviceList instance;
        #endregion

        #region Properties
        public static ConnectionDeviceList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionDeviceList(null);
                }
                return instance;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The public constructor still allows separate lists tied to a given parent device.
        /// </summary>
        public ConnectionDeviceList(StationDevice parentdevice) : base(parentdevice)
        {
            
        }
        #endregion
    }
}
