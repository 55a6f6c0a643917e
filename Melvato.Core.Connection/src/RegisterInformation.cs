namespace Melvato.Core.Connection
{
    /// <summary>
    /// information needed for registering at a dial switch.
    /// </summary>
    public class RegisterInformation : IInitPrePostParams
    {
        private string stationID;
        private string serialNr;
        private string imsi;

        public int timeout;


        /// <summary>
        /// An IMSI equal to this value counts as the master key.
        /// </summary>
        private const string MASTER_KEY = "sGen_Key";
        protected bool isMasterKey()
        {
            if (imsi == MASTER_KEY)
            {
                return true;
            }
            return false;
        }
        public RegisterInformation()
        {
            this.stationID = "";
            this.serialNr = "";
            this.imsi = "";
            // Milliseconds; RegisterAtDialSwitch uses it as the registration wait, and 0 makes
            // that wait end at once.
            this.timeout = 0;
        }

        /// <summary>
        /// a "name" for this station
        /// </summary>
        public string StationID
        {
            get { return stationID; }
            set { stationID = value; }
        }

        /// <summary>
        /// the serial number for this station
        /// </summary>
        public string SerialNr
        {
            get { return serialNr; }
            set { serialNr = value; }
        }

        /// <summary>
        /// the speaking IMSI for this master
        /// </summary>
        public string IMSI
        {
            get { return imsi; }
            set { imsi = value; }
        }



    }
}
