namespace Commander.Core.Base.Helpers.Overlay
{
    public class OverlayDeviceConstants
    {
        /// <summary>
        /// Applied to all channel numbers alike; for example channel 1 with the offset gives 0.
        /// </summary>
        public const int CHANNEL_OFFSET = -1; // fixed offset for all channels
        public const ushort DEVICE_SOFTWAREVERSION_MEASUREMENTTRIGGEREDIT = 30800;
        public const ushort DEVICE_SOFTWAREVERSION_MRL7_MEASUREMENTTYPE_GPS_TO_EXT = 13400;

        /* ATEX */
        public const int ATEX_DEVICENUMBER_CONTROLLER = 1;
        public const int ATEX_DEVICENUMBER_RADAR = 2;

        public const int ATEX_CHANNEL_SELFCHECK = 0;
        public const int ATEX_CHANNEL_LEVEL = 1;
        public const int ATEX_CHANNEL_VELOCITY = 2;
        public const int ATEX_CHANNEL_QUALITY = 3;
        public const int ATEX_CHANNEL_FLOW = 4;
        public const int ATEX_CHANNEL_TOTALSUM = 5;
        public const int ATEX_CHANNEL_VELOCITY_LEARNED = 6;
        public const int ATEX_CHANNEL_FLOW_LEARNED = 7;
        public const int ATEX_CHANNEL_OPPOSITE_DIRECTION = 8;
        public const int ATEX_CHANNEL_SUPPLY = 9;
        public const int ATEX_CHANNEL_DAILYSUM = 10;
        /// <summary>
        /// Impulse and analog level use numbers far above the regular range 0 to 10, so they cannot
        /// clash with ordinary channels.
        /// </summary>
        public const int ATEX_CHANNEL_IMPULSE = 97;
        public const int ATEX_CHANNEL_LEVEL_ANALOG = 98;

        // ATEX_CHANNEL_AREA -> due to need for value with a unique identifier to control visibility
        // of channel in which the value resides (opposite to that with level) in a general manner:
        // use a value that cannot be used for a channel number stored at the controller
        // assigment of a new (unique) value that can be handled in all depending constructs
        // while only have effects for ATEX_CHANNEL_AREA
        public const int ATEX_CHANNEL_AREA = -1; // PRIVATE: only for own use in Commander

        public const int ATEX_ANALOGOUTPUT_LEVEL = 0;
        public const int ATEX_ANALOGOUTPUT_VELOCITY = 1;
        public const int ATEX_ANALOGOUTPUT_FLOW = 2;

        public const int ATEX_DIGITALOUTPUT_IMPULSE = 0;
        public const int ATEX_DIGITALOUTPUT_LIMIT = 1;

        public const double ATEX_LEVEL_SCALE = -0.5;

        public const ushort ATEX_SOFTWAREVERSION_POLLINGDELAY = 30300;


        /* MODE 0 (power saving): command/response / mode 1 (no power saving): SERIAL ACTUATION */
        public const int ATEX_TIMING_LEVEL_SWITCHED_WARMUPTIME = 20; /* MODE 0 (power saving): ~500ms / mode 1 (no power saving): ~200ms -> 2s warmup */
        public const int ATEX_TIMING_LEVEL_ALWAYSON_WARMUPTIME = 0; /* MODE 0 (power saving): ~500ms / mode 1 (no power saving): ~200ms -> 200ms warmup */
        public const int ATEX_TIMING_LEVEL_SWITCHED_OUTPUTDELAY = 0; /* MODE 0 (power saving): 2s -> enough time to be ready and send response with measurement results], mode 1 (no power saving): 100ms */
        public const int ATEX_TIMING_LEVEL_ALWAYSON_OUTPUTDELAY = 2; /* MODE 0 (power saving): 2s -> enough time to be ready and send response with measurement results], mode 1 (no power saving): 100ms */
        public const int ATEX_TIMING_LEVEL_SWITCHED_POLLINGDELAY = 2; /* MODE 0 (power saving): timeout symptom after 3.x s -> set to 5s, else, expected response after 2.x s -> set to 4s */
        public const int ATEX_TIMING_LEVEL_ALWAYSON_POLLINGDELAY = 2; /* MODE 0 (power saving): timeout symptom after 3.x s -> set to 5s, else, expected response after 2.x s -> set to 4s */

        public const int ATEX_TIMING_MEASUREMENTDURATION_RESERVE = 8;
        public const int ATEX_TIMING_TRIGGERTIMEOUT_RESERVE = 10;


        /*** PQ family ***/
        public const int PQ_CHANNEL_LEVEL = 0; //PQ_V1_LEVEL
        public const int PQ_CHANNEL_VELOCITY = 1; //PQ_V1_VELOCITY
        public const int PQ_CHANNEL_FLOW = 2; //PQ_V1_FLOW
        public const int PQ_CHANNEL_TOTALSUM = 3; //PQ_V1_SUM
        public const int PQ_CHANNEL_DAILYSUM = 4; //PQ_V1_DAYSUM
        public const int PQ_V1_CHANNEL_IMPULSE = 97; //CNT
        public const int PQ_V1_CHANNEL_AREA = 98; //AREA
        public const int PQ_CHANNEL_QUALITY = 5; //PQ_V1_QUALITY
        public const int PQ_CHANNEL_TEMPERATURE = 6; //TEMP

        /* V2 */
        public const int PQ_V2_CHANNEL_AREA = 96; //AREA
        public const int PQ_CHANNEL_FLOWBASE = 97; //FLOWBASE
        public const int PQ_V2_CHANNEL_IMPULSE = 98; //CNT

        public const int PQ_ANALOGOUTPUT_LEVEL = 0;
        public const int PQ_ANALOGOUTPUT_VELOCITY = 1;
        public const int PQ_ANALOGOUTPUT_FLOW = 2;

        public const int PQ_DIGITALOUTPUT_IMPULSE = 0;
        public const int PQ_DIGITALOUTPUT_LIMIT = 1;

        public const double PQ_V1_LEVEL_SCALE_SOMLEVEL = -0.9375;
        public const double PQ_V1_LEVEL_SCALE_C22 = -0.5;
        public const double PQ_V1_LEVEL_SCALE_DIGITAL = 1.0;
        /// <summary>
        /// Order matters if the array is indexed by a selector: index 0 is C22, 1 is SOMLEVEL, 2 is
        /// digital. The array is static but not readonly, so its entries can be changed at runtime.
        /// </summary>
        public static double[] PQ_V1_LEVEL_SCALES =
        {
            PQ_V1_LEVEL_SCALE_C22,
            PQ_V1_LEVEL_SCALE_SOMLEVEL,
            PQ_V1_LEVEL_SCALE_DIGITAL
        };

        public const double PQ_VELOCITY_SCALE = 1.0;

        public const double PQ_TEMPERATURE_SCALE = 1.0;

        /* device 1 for PQ with Level Output is always mandatory and the analog */
        /* I/Os as well as measurements may either stem from the Level Output */
        /* device if available or from an SDI-12 Radar (if available). */
        public const int PQ_LEVEL_ANALOG_MEASUREMENT = 0;
        public const int PQ_LEVEL_SDI12_DEVICE = 0;
        public const int PQ_LEVEL_SDI12_MEASUREMENT = 1;
    }
}
