namespace Commander.Core.Communication.Helpers.Data
{
    /// <summary>
    /// Pointer request and number values are used in pairs. Request -1 with number -1 to -4 selects
    /// the default, maintenance, delete-all and reset actions, while dump uses -2 for both.
    /// </summary>
    public class DataPointerConstants
    {
        // System (00)
        public const int POINTERREQUEST_DEFAULT = -1;
        // System (00)
        public const int POINTERNUMBER_DEFAULT = -1;

        // System (00)
        public const int POINTERREQUEST_MAINTENANCE = -1;
        // System (00)
        public const int POINTERNUMBER_MAINTENANCE = -2;

        // System (00)
        public const int POINTERREQUEST_DUMP = -2;
        // System (00)
        public const int POINTERNUMBER_DUMP = -2;

        // System (00)
        public const int POINTERREQUEST_DELETEALLDATAPOINTERS = -1;
        // System (00)
        public const int POINTERNUMBER_DELETEALLDATAPOINTERS = -3;

        // System (00)
        public const int POINTERREQUEST_RESETDATAMEMORY = -1;
        // System (00)
        public const int POINTERNUMBER_RESETDATAMEMORY = -4;

        /// <summary>
        /// Setup pointers start at -100, below the system values -1 to -4.
        /// </summary>
        public const int POINTERSTART_SETUP = -100;

        // System (00)
        public const int DISPLAY_POINTER_OFFSET = 0;
        // error code alz
        public const ushort GAPMESSAGE_OK = 0;    
        /// <summary>
        /// GAP result codes 1 to 7 and 10 are returned as ushort, with 0 meaning success. Values 8
        /// and 9 are not defined here.
        /// </summary>
        public const ushort GAPMESSAGE_CODEERROR = 1;     
        public const ushort GAPMESSAGE_MISMATCH = 2;
        public const ushort GAPMESSAGE_OVERWRITTEN = 3 ;            

        /// <summary>
        /// The pointer _1 has been overwritten, causing the gap to be found
        /// </summary>
        public const ushort GAPMESSAGE_POINTEROVERWRITTENL_1 = 4 ;

        /// <summary>
        /// The pointer _2 has been overwritten, causing the gap to be found
        /// </summary>
        public const ushort GAPMESSAGE_POINTEROVERWRITTENL_2 = 5;

        /// <summary>
        /// The pointer _3 has been overwritten, causing the gap to be found
        /// </summary>
        public const ushort GAPMESSAGE_POINTEROVERWRITTENL_3 = 6 ;

        /// <summary>
        /// No active place was located by the GAP function
        /// </summary>
        public const ushort GAPMESSAGE_NOACTIVEPLACE = 7 ;

        public const ushort GAPMESSAGE_ADDITION_REJECTTOSTARTPOSITION = 10;
    }
}
