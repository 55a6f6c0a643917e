namespace Commander.Core.Schema.Helper.Indexing
{
	/// <summary>
	/// Holds fixed offsets and command positions for each device family, grouped by family. Each
	/// family has its own memory map, so a name means nothing outside its family prefix. All
	/// members are const, so C# copies the values into every calling assembly at compile time.
	/// After changing a value, rebuild every project that uses it, or the old number stays in
	/// effect there.
	/// </summary>
	public class StaticAddress
	{
		/// <summary>
		/// The class holds only constants, so this empty public constructor is never needed to
		/// reach them. Any instance created from it carries no state.
		/// </summary>
		public StaticAddress()
		{
		}

		/************************************************************************************
		 * SYSTEM                                                                           *
		 ***********************************************************************************/
		public const ushort SYSTEM_OFFSET_BYTE = 0;

		/// <summary>
		/// This and the following SYSTEM_OFFSET_LONG_* values are start offsets for the long area
		/// of each family. Several families share the same number: USH9, SPA2, SSG2, DP20, LSH and
		/// TQAMP2 are all 4400, and MAE and MRL8 are both 22180. Equal values do not mean the areas
		/// are interchangeable, so choose the constant by family, not by number.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_RX = 204;

		/// <summary>
		/// The DEVICE_OFFSET_LONG_MRL6 constant further down is 6640, which is 80 above this value.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_MRL6 = 6560;

        /// <summary>
        /// The DEVICE_OFFSET_LONG_MRL7 constant further down is 10800, again 80 above this value.
        /// This is the same gap as for MRL6.
        /// </summary>
        public const ushort SYSTEM_OFFSET_LONG_MRL7 = 10720;

		/// <summary>
		/// This value equals SYSTEM_OFFSET_LONG_MRL8. DEVICE_OFFSET_LONG_MAE is 22260, which is 80
		/// above it.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_MAE = 22180;

        /// <summary>
        /// DEVICE_OFFSET_LONG_MRL8 is 22256, only 76 above this value, not the 80 used by MRL6,
        /// MRL7 and MAE. Do not assume one fixed gap when adding a family.
        /// </summary>
        public const ushort SYSTEM_OFFSET_LONG_MRL8 = 22180;

        public const ushort SYSTEM_OFFSET_LONG_USH9 = 4400;

		public const ushort SYSTEM_OFFSET_LONG_SPA2 = 4400;

		public const ushort SYSTEM_OFFSET_LONG_SSG2 = 4400;

		/// <summary>
		/// IDS20 is one of the families whose device long offset equals its system long offset.
		/// Both are 3260.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_IDS20 = 3260;

		public const ushort SYSTEM_OFFSET_LONG_DP20 = 4400;

		public const ushort SYSTEM_OFFSET_LONG_LSH = 4400;

        public const ushort SYSTEM_OFFSET_LONG_TQAMP2 = 4400;

		/// <summary>
		/// SWA10 also has equal system and device long offsets. Both are 4060.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_SWA10 = 4060;

		/// <summary>
		/// The SYSTEM_OFFSET_BYTE_* values are offsets inside the byte area, and the
		/// SYSTEM_OFFSET_LONG_* values are offsets inside the long area. A byte offset and a long
		/// offset with the same number point at different places. For example, the byte offset 24
		/// and the long offset 24 a few lines down are unrelated.
		/// </summary>
		public const ushort SYSTEM_OFFSET_BYTE_LANGUAGE = 13;

		public const ushort SYSTEM_OFFSET_BYTE_DECIMALSEPARATOR = 14;

		public const ushort SYSTEM_OFFSET_BYTE_MEASUREMENTTRIGGER = 20;

		public const ushort SYSTEM_OFFSET_BYTE_SLEEPMODE = 21;

		/// <summary>
		/// Long offsets in this block are multiples of 4, such as 4, 8, 12 and 16. Keep new long
		/// offsets on multiples of 4 so they do not overlap neighbouring fields.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_MEASUREMENTINTERVAL = 8;

		public const ushort SYSTEM_OFFSET_LONG_STATIONNUMBER = 48;

		public const ushort SYSTEM_OFFSET_LONG_SOMMERID = 4;

		public const ushort SYSTEM_OFFSET_LONG_INTERVALSTATISTICSFUNCTION = 56;

		public const ushort SYSTEM_OFFSET_BYTE_COM1PROTOCOL_DEVICENUMBER = 5;
		/// <summary>
		/// The COM1 protocol byte fields are scattered rather than contiguous: 5, 6, 1, 27, 28, 23
		/// and 24. Look up each field by its own constant and do not derive one from another.
		/// </summary>
		public const ushort SYSTEM_OFFSET_BYTE_COM1PROTOCOL_SYSTEMKEY = 6;
		public const ushort SYSTEM_OFFSET_BYTE_COM1PROTOCOL_OP_TYPE = 1;
		public const ushort SYSTEM_OFFSET_BYTE_COM1PROTOCOL_OP_OUTPOUT = 27;
		public const ushort SYSTEM_OFFSET_BYTE_COM1PROTOCOL_MO_TIME = 28;
		public const ushort SYSTEM_OFFSET_BYTE_COM1PROTOCOL_MO_INFORMATION = 23;
		public const ushort SYSTEM_OFFSET_BYTE_COM1PROTOCOL_MO_WAKEUPSEQUENCES = 24;
		/// <summary>
		/// This is a long offset. It has the same number as the byte offset above, but the two are
		/// distinct fields.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_COM1PROTOCOL_MO_PREFIXHOLDBACK = 24;

        public const ushort SYSTEM_OFFSET_BYTE_RS485_1_BAUDRATE = 35;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_1_PARITYSTOPBITS = 31;

		/// <summary>
		/// RS485 port 1 has two flow-control byte fields, 19 and 15, while port 2 has a single one.
		/// Code that treats both ports the same has to account for this.
		/// </summary>
		public const ushort SYSTEM_OFFSET_BYTE_RS485_1_FLOWCONTROL_1 = 19;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_1_FLOWCONTROL_2 = 15;

		/// <summary>
		/// Port 1 long fields are 12, 16, 20 and 28, and the _RC variants are 60 and 64. The port 2
		/// counterparts are at 32, 36, 40, 44, 68 and 72, so there is no fixed offset between the
		/// two ports.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_RS485_1_MINIMUMRESPONSETIME = 28;

        public const ushort SYSTEM_OFFSET_LONG_RS485_1_TRANSMITTERWARMUPTIME = 12;

		public const ushort SYSTEM_OFFSET_LONG_RS485_1_SENDINGWINDOW = 16;

		public const ushort SYSTEM_OFFSET_LONG_RS485_1_RECEIVINGWINDOW = 20;

		/// <summary>
		/// Each _RC window is a separate long field, 60 for sending and 64 for receiving, not a
		/// flag inside the plain window field.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_RS485_1_SENDINGWINDOW_RC = 60;

		public const ushort SYSTEM_OFFSET_LONG_RS485_1_RECEIVINGWINDOW_RC = 64;

		/// <summary>
		/// A POSITION constant is a command number, not a memory offset. Most positions lie in the
		/// 0xFE00–0xFFFF range, above every offset in the byte and long areas, but SSG2 has one
		/// position far lower.
		/// </summary>
		public const ushort SYSTEM_POSITION_RS485_2_TRANSPARENCY = 0xff0a;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_BAUDRATE = 36;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_PARITYSTOPBITS = 32;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_FLOWCONTROL = 16;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_TRIGGERPOLLING = 11;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_TRIGGERTIMEOUT = 9;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_TRIGGERSLEEPWHILETIMEOUT = 18;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_NETWORKSCANEXTENSION = 17;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_POLLINGDELAY = 37;

		public const ushort SYSTEM_OFFSET_BYTE_RS485_2_PARALLELMEASUREMENTOUTPUT = 26;

		public const ushort SYSTEM_OFFSET_LONG_RS485_2_MINIMUMRESPONSETIME = 40;

		public const ushort SYSTEM_OFFSET_LONG_RS485_2_TRANSMITTERWARMUPTIME = 44;

		public const ushort SYSTEM_OFFSET_LONG_RS485_2_SENDINGWINDOW = 32;

		public const ushort SYSTEM_OFFSET_LONG_RS485_2_RECEIVINGWINDOW = 36;

		public const ushort SYSTEM_OFFSET_LONG_RS485_2_SENDINGWINDOW_RC = 68;

		public const ushort SYSTEM_OFFSET_LONG_RS485_2_RECEIVINGWINDOW_RC = 72;

		/// <summary>
		/// At 240, this is much further out than the other RS485 port 2 long fields, which lie
		/// between 32 and 72.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_RS485_2_WAKEUP_TIMEOUT = 240;

		/// <summary>
		/// The three SDI-12 command positions are not numbered in the order they are listed: search
		/// is 0xffd0, ask for address is 0xffd1 and change address is 0xffd2.
		/// </summary>
		public const ushort SYSTEM_POSITION_SDI12_SENSORSEARCH = 0xffd0;

		public const ushort SYSTEM_POSITION_SDI12_CHANGESENSORADDRESS = 0xffd2;

		public const ushort SYSTEM_POSITION_SDI12_ASKFORASENSORADDRESS = 0xffd1;

		public const ushort SYSTEM_POSITION_SDI12_COMMUNICATION = 0xffd6;

		public const ushort SYSTEM_OFFSET_BYTE_SDI12_MAXMEASUREMENTDURATION = 62;
		/// <summary>
		/// This is written in hex, 0xe1 = 225. It is still a byte-area offset like its decimal
		/// neighbours.
		/// </summary>
		public const ushort SYSTEM_OFFSET_BYTE_SDI12_SLAVE_SENSORADDRESS = 0xe1;
		public const ushort SYSTEM_OFFSET_BYTE_SDI12_INFORMATION = 25;
		public const ushort SYSTEM_OFFSET_BYTE_SDI12_ADDRESS = 160;

		public const ushort SYSTEM_POSITION_MODBUS_SETDEFAULT = 0xff09;

		public const ushort SYSTEM_OFFSET_BYTE_MODBUS_DEVICEADDRESS = 8;

		public const ushort SYSTEM_OFFSET_BYTE_MODBUS_DATAENCODING = 22;

        /// <summary>
        /// The general command positions in the 0xff0x range are 0xff01 to 0xff07, 0xff09 and
        /// 0xff0a. The RS485 transparency command at 0xff0a belongs to the same range.
        /// </summary>
        public const ushort SYSTEM_POSITION_VIEW_DEVICESTATUS = 0xff01;

        public const ushort SYSTEM_POSITION_VIEW_SETUP = 0xff02;

		public const ushort SYSTEM_POSITION_ENABLE_CONTINUOUSMEASMODE = 0xffc0;

		public const ushort SYSTEM_POSITION_SET_FACTORYDEFAULT = 0xff07;

		public const ushort SYSTEM_POSITION_TEMPORARYLOAD_FACTORYDEFAULT = 0xff04;

		public const ushort SYSTEM_POSITION_RELAUNCH_PROGRAM = 0xffc1;

		public const ushort SYSTEM_POSITION_REPLACE_PROGRAM = 0xffc2;

		public const ushort SYSTEM_POSITION_MAINTENANCE_RESTORE_BASIC_SETTINGS = 0xff06;

		public const ushort SYSTEM_POSITION_MAINTENANCE_DEFINE_FACTORY_SETTINGS = 0xff05;

		public const ushort SYSTEM_POSITION_MAINTENANCE_SET_WHOLE_FACTORY_DEFAULT = 0xff03;

		public const ushort SYSTEM_POSITION_MAINTENANCE_TESTSOMMERINTERFACE = 0xff26;

		public const ushort SYSTEM_POSITION_MAINTENANCE_MODEMSTATUS = 0xffd5;

		/// <summary>
		/// In the shown code this position number is shared with
		/// MAE_POSITION_MAINTENANCE_TESTALLINTERFACES and some family-specific commands. Position
		/// numbers are reused between families.
		/// </summary>
		public const ushort SYSTEM_POSITION_MAINTENANCE_FEHLERSUCHE = 0xff24;

		public const ushort SYSTEM_OFFSET_BYTE_DEVICE = 0;

		public const ushort SYSTEM_OFFSET_BYTE_OVERLAYNUMBER = 10;

		/// <summary>
		/// Both the serial number long offset and the device byte offset are 0. Each points to the
		/// start of its own area.
		/// </summary>
		public const ushort SYSTEM_OFFSET_LONG_SERIALNUMBER = 0;
		public const ushort SYSTEM_OFFSET_LONG_HOLDCOMMANDER = 52;

		/************************************************************************************
		 * DEVICE                                                                             *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_RX = 0;

		/// <summary>
		/// The RX device long area starts 316 above SYSTEM_OFFSET_LONG_RX (520 - 204).
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_RX = 520;

		/************************************************************************************
		 * RX200                                                                            *
		 ***********************************************************************************/
		public const ushort RX_OFFSET_BYTE_COMMON_MEASUREMENTTRIGGER_Q = 138;
		/// <summary>
		/// The RX byte offsets that follow lie between 0 and 228, except for some hex entries such
		/// as 0x01fc, 0x0200 and 0x072c that reach well above that.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_COMMON_MEASUREMENTTRIGGER_V = 144;
		public const ushort RX_OFFSET_BYTE_COMMON_MEASUREMENTINTERVAL = 200;

        /// <summary>
        /// RX test commands use 0xfffX and adjustment commands use 0xffeX. Aux is 0xfff0/0xffe0 and
        /// level is 0xfff1/0xffe1, so a channel's test and adjustment numbers differ by 0x10.
        /// </summary>
        public const ushort RX_POSITION_AUX_TEST = 0xfff0;

		public const ushort RX_POSITION_AUX_ADJUSTMENT = 0xffe0;

        public const ushort RX_OFFSET_BYTE_AUX_MEANVALUENUMBER = 93;

        public const ushort RX_POSITION_LEVEL_TEST = 0xfff1;

		public const ushort RX_POSITION_LEVEL_ADJUSTMENT = 0xffe1;

		public const ushort RX_OFFSET_BYTE_LEVEL_MEANVALUENUMBER = 94;

		public const ushort RX_OFFSET_BYTE_LEVEL_FILTERTYPE = 130;

		/// <summary>
		/// The level long fields are not in name order: 20, 36, 40, 48 and 76.
		/// </summary>
		public const ushort RX_OFFSET_LONG_LEVEL_WQ_FIXATIONLEVEL = 20;
		public const ushort RX_OFFSET_LONG_LEVEL_WMA_MAXIMUMLEVEL = 48;
		public const ushort RX_OFFSET_LONG_LEVEL_WLL_LOWLEVELBORDER = 40;
		public const ushort RX_OFFSET_LONG_LEVEL_WCF_CEASETOFLOWLEVEL = 36;
		public const ushort RX_OFFSET_LONG_LEVEL_WXT_4MALEVEL = 76;

		public const ushort RX_OFFSET_BYTE_VELOCITY_VIEWINGDIRECTION = 104;
		public const ushort RX_OFFSET_BYTE_VELOCITY_POSSIBLEFLOWDIRECTIONS = 103;
		public const ushort RX_OFFSET_BYTE_VELOCITY_RIVERINCLINATION = 75;
		public const ushort RX_OFFSET_BYTE_VELOCITY_YAWANGLE = 76;
		public const ushort RX_OFFSET_BYTE_VELOCITY_MEASUREMENTDURATION = 70;
		public const ushort RX_OFFSET_BYTE_VELOCITY_FILTERVALUENUMBER = 71;
		public const ushort RX_OFFSET_BYTE_VELOCITY_FILTERTYPE = 132;

		public const ushort RX_OFFSET_BYTE_DISCHARGETABLE_STATUS = 107;
		public const ushort RX_OFFSET_LONG_DISCHARGETABLE_LEVEL = 80;
		public const ushort RX_OFFSET_LONG_DISCHARGETABLE_KFACTOR = 144;
		public const ushort RX_OFFSET_LONG_DISCHARGETABLE_AREA = 208;

		public const ushort RX_OFFSET_BYTE_TOTALDISCHARGEVOLUME_STATUS = 174;

		/// <summary>
		/// This position number, 0xffd0, is the same as SYSTEM_POSITION_SDI12_SENSORSEARCH. The
		/// meaning of a position depends on which device family receives it.
		/// </summary>
		public const ushort RX_POSITION_DIGITALOUT_SIMULATIONIMPULSEOUTPUT = 0xffd0;
		public const ushort RX_OFFSET_BYTE_DIGITALOUT_TRIGGER = 134;
		/// <summary>
		/// This is a second trigger offset, 0xb0 = 176, used next to the 134 above. The two cannot
		/// be swapped.
		/// </summary>
		public const ushort RXFW4_OFFSET_BYTE_DIGITALOUT_TRIGGER = 0xb0;

		public const ushort RX_OFFSET_BYTE_DIGITALOUT_LIMITTYPE = 123;
		public const ushort RX_OFFSET_BYTE_DIGITALOUT_FUNCTION = 127;
		public const ushort RX_OFFSET_BYTE_DIGITALOUT_DISCHARGEVOLUMEPERIMPULSE = 142;
		public const ushort RX_OFFSET_BYTE_DIGITALOUT_IMPULSEWIDTH = 143;
		/// <summary>
		/// These two long fields are adjacent, at 308 and 312, 4 bytes apart.
		/// </summary>
		public const ushort RX_OFFSET_LONG_DIGITALOUT_LIMITVALUE = 308;
		public const ushort RX_OFFSET_LONG_DIGITALOUT_HYSTERESIS = 312;

		public const ushort RX_OFFSET_BYTE_TECHNICS_LANGUAGE = 16;
		public const ushort RX_OFFSET_BYTE_TECHNICS_DECIMALSEPARATOR = 17;
		public const ushort RX_OFFSET_BYTE_TECHNICS_SDI12ADDRESS = 150;
		public const ushort RX_OFFSET_BYTE_TECHNICS_CHANNELTYPE = 169;

		public const ushort RX_OFFSET_BYTE_TECHNICS_WVPRIORITY = 124;
		public const ushort RX_OFFSET_LONG_TECHNICS_AREACORRECTION = 296;

		public const ushort RX_OFFSET_BYTE_TECHNICS_ADVANCED_RESETBEHAVIOR = 133;
		public const ushort RX_OFFSET_BYTE_TECHNICS_ADVANCED_RESETTOTALDISCHARGE = 172;
		public const ushort RX_OFFSET_BYTE_TECHNICS_ADVANCED_INCLINATIONMEASUREMENT = 125;
		public const ushort RX_OFFSET_BYTE_TECHNICS_ADVANCED_SOMMERID = 228;

		public const ushort RX_OFFSET_BYTE_TECHNICS_AUX_STATUS = 102;
		public const ushort RX_OFFSET_BYTE_TECHNICS_AUX_SUPPLY = 135;
		public const ushort RX_OFFSET_BYTE_TECHNICS_AUX_WARMUPTIME = 77;
		/// <summary>
		/// The aux input value and span are long offsets 0 and 4. The analog output pairs below
		/// follow the same value-then-span order 4 bytes apart: 8/12 and 28/32.
		/// </summary>
		public const ushort RX_OFFSET_LONG_TECHNICS_AUX_INPUTSPAN = 4;
		public const ushort RX_OFFSET_LONG_TECHNICS_AUX_INPUTVALUE = 0;

		public const ushort RX_OFFSET_BYTE_TECHNICS_LEVEL_SUPPLY = 136;
		public const ushort RX_OFFSET_BYTE_TECHNICS_LEVEL_WARMUPTIME = 78;
		public const ushort RX_OFFSET_BYTE_TECHNICS_LEVEL_MEASUREMENTSPERCYCLE = 99;
		public const ushort RX_OFFSET_LONG_TECHNICS_LEVEL_INPUTSPAN = 64;

		public const ushort RX_OFFSET_BYTE_TECHNICS_EXTERNALLEVEL_LEVELSOURCE = 106;
		public const ushort RX_OFFSET_BYTE_TECHNICS_EXTERNALLEVEL_DEVICENUMBER = 88;
		public const ushort RX_OFFSET_BYTE_TECHNICS_EXTERNALLEVEL_CHANNELNUMBER = 89;
		public const ushort RX_OFFSET_LONG_TECHNICS_EXTERNALLEVEL_ADJUSTMENTVALUE = 16;

		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_MEASUREMENTSPOTOPTIMISATION = 139;
		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_MEASUREMENTTYPE = 101;
		/// <summary>
		/// Although named BYTE, 484 (0x01e4) and the hex entries nearby step by 4: 0x01e8, 0x01ec,
		/// 0x01f0, 0x01f4, 0x01f8, 0x01fc, 0x0200 and 0x0204. Keep any new field in this run on the
		/// same 4-byte step so it does not overlap these.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_STOP_MINQUALITY = 484;
		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_STOP_MAXOPPOSITEDIRECTION = 0x01fc;
		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_STOP_VALIDMEASUREMENTNUMBER = 98;
		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_STOP_BEHAVIOR = 137;
		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_VELOCITYOUTPUT = 126;
		public const ushort RX_OFFSET_BYTE_TECHNICS_VELOCITY_MEASUREMENTSPOTWEIGHTING = 0x0204;
		public const ushort RX_OFFSET_LONG_TECHNICS_VELOCITY_MINIMUMVELOCITY = 68;
		public const ushort RX_OFFSET_LONG_TECHNICS_VELOCITY_MAXIMUMVELOCITY = 72;
		public const ushort RX_OFFSET_LONG_TECHNICS_VELOCITY_STOP_REPLACEVALUE = 56;
		public const ushort RX_OFFSET_LONG_TECHNICS_VELOCITY_STARTVELOCITYWLL = 60;

		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_MULTIDISCHARGE = 131;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DECIMALS = 83;
		/// <summary>
		/// Multi-discharge device numbers 1–4 are consecutive (84–87), 5–7 are consecutive (60–62),
		/// and 8 stands alone at 173. Index them through these constants, not by adding to slot 1.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE1_DEVICENUMBER = 84;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE2_DEVICENUMBER = 85;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE3_DEVICENUMBER = 86;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE4_DEVICENUMBER = 87;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE5_DEVICENUMBER = 60;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE6_DEVICENUMBER = 61;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE7_DEVICENUMBER = 62;
		public const ushort RX_OFFSET_BYTE_TECHNICS_MULTIDISCHARGE_DISCHARGE8_DEVICENUMBER = 173;

		public const ushort RX_POSITION_SIMULATE_CURRENTOUTPUT = 0xffd2;

		#region "RX200"
		/// <summary>
		/// The K12 and K11 analog output status offsets, 26 and 43, apply to different firmware
		/// groups as the regions show. Pick one by device variant, not both.
		/// </summary>
		public const ushort RX_K12_OFFSET_BYTE_TECHNICS_ANALOGOUTPUT_STATUS = 26;
		#endregion

		#region "RX200 - RXFW4"
		public const ushort RX_K11_OFFSET_BYTE_TECHNICS_ANALOGOUTPUT_STATUS = 43;
		#endregion

		public const ushort RX_OFFSET_BYTE_TECHNICS_ANALOGOUTPUT_MULTIDISCHARGE_VALUEREPLACES = 140;
		public const ushort RX_OFFSET_BYTE_TECHNICS_ANALOGOUTPUT_IOUT4_OUTPUTVALUE = 170;
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_IOUT1_AUX_SPAN = 12;
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_IOUT1_AUX_VALUE = 8;
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_IOUT2_LEVEL_SPAN = 32;
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_IOUT2_LEVEL_VALUE = 28;
		/// <summary>
		/// 0x0130 = 304 and 0x013c = 316. Together with 288 and 280 these are long offsets, all
		/// multiples of 4.
		/// </summary>
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_IOUT3_VELOCITY_MAX = 0x0130;
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_IOUT4_VELOCITY_MAX = 0x013c;
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_IOUT4_DISCHARGE_MAX = 288;
		public const ushort RX_OFFSET_LONG_TECHNICS_ANALOGOUTPUT_MULTIDISCHARGE_MAX = 280;

		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_DEVICENUMBER = 10;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_SYSTEMKEY = 11;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_OUTPUTPROTOCOLTYPE = 1;
		/// <summary>
		/// The two output time bytes, 27 and 44, are separate fields.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_OUTPUTTIME_1 = 27;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_OUTPUTTIME_2 = 44;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_MO_INFORMATION = 24;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_MO_WAKEUPSEQUENCES = 25;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_MO_PREFIXHOLDBACK = 220;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485PROTOCOL_MODBUS_DEVICEADDRESS = 13;

		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_BAUDRATE = 30;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_PARITYSTOPBITS = 28;
		/// <summary>
		/// These RS485 entries are named BYTE but sit at 208, 212, 216, 224, 260 and 264, each 4
		/// apart. Do not place a new field between them.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_MINIMUMRESPONSETIME = 224;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_TRANSMITTERWARMUPTIME = 208;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_FLOWCONTROL = 18;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_SENDINGWINDOW = 212;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_RECEIVINGWINDOW = 216;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_SENDINGWINDOW_RC = 260;
		public const ushort RX_OFFSET_BYTE_TECHNICS_RS485_RECEIVINGWINDOW_RC = 264;

		public const ushort RX_POSITION_SIMULATE_DISCHARGEVOLUME = 0xffd3;

		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_AUX_UNIT = 152;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_AUX_DECIMALS = 79;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_LEVEL_UNIT = 148;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_LEVEL_DECIMALS = 81;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_VELOCITY_UNIT = 145;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_VELOCITY_DECIMALS = 80;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_DISCHARGE_UNIT = 146;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_DISCHARGE_DECIMALS = 82;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_TOTALDISCHARGEVOLUME_UNIT = 149;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_TOTALDISCHARGEVOLUME_DECIMALS = 63;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_AREA_UNIT = 147;
		public const ushort RX_OFFSET_BYTE_TECHNICS_UNITS_AREA_DECIMALS = 96;

		public const ushort RX_POSITION_VIEW_SPECTRALDISTRIBUTION = 0xff20;

		public const ushort RX_POSITION_INSPECTION_VELOCITYRADAR_MELVATO = 0xff2b;

        public const ushort RX_POSITION_INSPECTION_VELOCITYRADAR_RFBEAM = 0xff31;

        public const ushort RX_POSITION_VIEW_SPECTRALTRAP = 0xff2a;

        public const ushort RX_POSITION_VIEW_WVTABLE_1 = 0xff28;

        public const ushort RX_POSITION_VIEW_WVTABLE_2 = 0xffd4;

        public const ushort RX_POSITION_RESET_WVTABLE = 0xff29;

        public const ushort RX_POSITION_SET_TOTALDISCHARGEVOLUME = 0xffd1;

		public const ushort RX_POSITION_MAINTENANCE_STARTSIMULATIONMODE = 0xff2c;

		public const ushort RX_POSITION_MAINTENANCE_CALIBOUTPUTS_CALIBRATE = 0xff25;

		/// <summary>
		/// At 0xfe35 this lies below the 0xffxx command range used by most RX positions.
		/// </summary>
		public const ushort RX_POSITION_MAINTENANCE_CALIBINPUTS = 0xfe35;

		public const ushort RX_POSITION_MAINTENANCE_CALIBINPUTS_LEVEL_20MAKALIBRIEREN = 0xff27;

		public const ushort RX_POSITION_MAINTENANCE_CALIBINPUTS_AUX_ADCKALIBRIEREN = 0xff22;

		public const ushort RX_POSITION_MAINTENANCE_INCLINATION_NEIGUNGSSENSORKALIBRIEREN = 0xff21;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_OVERLAYNUMBER = 15;
		/// <summary>
		/// 0x0200 = 512 and 0xfc = 252, which are hex spellings of ordinary offsets.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_STOPMAXAPROACHNOISE = 0x0200;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_HOLDCOMMANDER = 0xfc;

        public const ushort RX_OFFSET_BYTE_MAINTENANCE_WVLERNRATE = 91;

        public const ushort RX_OFFSET_BYTE_MAINTENANCE_WVAUFWEICHUNG = 92;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SDI12MRESPONSE = 23;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_MODBUSDATAENCODING = 22;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SPECTRALTRAPVELOCITYRISE = 0x01e8;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_DIFFERENCELEVELAUX = 168;

        public const ushort RX_OFFSET_BYTE_MAINTENANCE_SQ3FILTERSPERRE = 175;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_ADCUEBERTAKTUNGSFAKTOR = 141;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_PRUEFEALIASING = 128;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_MAXIMALESCANUEBERLAPPUNG = 72;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_VERHAELTNISSAMPLINGKONVERT = 73;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_RICHTUNGSEFFIZIENZ = 74;

		/// <summary>
		/// These use 404, 412 and 0x01f8 = 504, which fall in the 4-byte-step run beside the IOUT
		/// digits offsets further down.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_GESCHWINDIGKEITSMULT = 404;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_RICHTUNGSSEPERATION = 129;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_ZIELWERTRMS = 412;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_RAUHIGKEITSKOEFFIZIENT = 0x01f8;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_SPEKTRALTYPE = 100;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_TECHNISCHESPROTOKOLL = 105;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_HINTERGRUNDDIVISOR = 90;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_SCAN_GEWSCHNELLEREGESCHW = 97;

		/// <summary>
		/// The IOUT digits offsets interleave value and span 4 apart, with each output taking 8.
		/// Output 1 is 436/440, output 2 is 444/448, output 3 is 452/456 and output 4 is 460/464.
		/// Output n value = 436 + 8·(n−1), and its span is 4 above that.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT1DIGITS_VALUE = 436;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT2DIGITS_VALUE = 444;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT3DIGITS_VALUE = 452;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT4DIGITS_VALUE = 460;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT1DIGITS_SPAN = 440;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT2DIGITS_SPAN = 448;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT3DIGITS_SPAN = 456;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBOUTPUTS_IOUT4DIGITS_SPAN = 464;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBINPUTS_LEVEL_20MAKALWERT = 472;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_CALIBINPUTS_AUX_ADCKALWERT = 432;

		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_FIXIERTERNEIGUNGSWINKEL = 95;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_NEIGUNGSKORREKTURMULT = 0x01ec;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_NEIGUNGSKORREKTUROFFSET = 0x01f0;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_SEILKRANTILTAUSGLEICH = 0x01f4;
		/// <summary>
		/// The count lies at 0x072c, and the three compensation tables start 40 after one another:
		/// 0x0730, 0x0758, 0x0780 and 0x07a8. Each table spans 40 bytes. Writing more than 40 bytes
		/// into one runs into the next table.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_WINKELTEMPKALANZAHL = 0x072c;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_NEIGUNGSSENSORTGXRICHTUNG = 0x01dc;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_NEIGUNGSSENSORTGYRICHTUNG = 0x01e0;
		/// <summary>
		/// The X/Y at 45/90 offsets are 416, 420, 424 and 428, 4 apart, in the order Y90, X90, Y45,
		/// X45.
		/// </summary>
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_X_45 = 428;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_X_90 = 420;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_Y_45 = 424;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_Y_90 = 416;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_TEMPCOMPENSATION_NUMBER = 0x0730;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_TEMPCOMPENSATION_TEMP = 0x0758;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_TEMPCOMPENSATION_Y = 0x0780;
		public const ushort RX_OFFSET_BYTE_MAINTENANCE_INCLINATION_TEMPCOMPENSATION_X = 0x07a8;

		public const ushort RX_OFFSET_LONG_MAINTENANCE_SCAN_ENTFERNUNGSHOCHZAHL = 52;

		public const ushort RX_OFFSET_LONG_MAINTENANCE_CALIBINPUTS_INPUTSPAN = 24;

		public const ushort RX_OFFSET_LONG_MAINTENANCE_INCLINATION_KALTEMPERATURNEIGUNG = 44;

        public const ushort RX_OFFSET_LONG_MAINTENANCE_SELFCHECK_SPANNE = 272;

        public const ushort RX_OFFSET_LONG_MAINTENANCE_SELFCHECK_NEIGUNGSTOLERANZ = 320;

        public const ushort RX_OFFSET_LONG_MAINTENANCE_VEGA_EINBAUTIEFE = 328;

		/************************************************************************************
		 * MRL                                                                          *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_MRL = 60;
		/// <summary>
		/// Both MRL families use byte offset 60 for the device area.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_MRL6 = 6640;
		public const ushort DEVICE_OFFSET_LONG_MRL7 = 10800;

		public const ushort MRL_OFFSET_BYTE_COMMON_STATIONLABEL = 167;
		public const ushort MRL_OFFSET_BYTE_COMMON_MEASUREMENTSNUMBER = 1;
		public const ushort MRL_OFFSET_BYTE_COMMON_AUXMEASUREMENTSNUMBER = 6;
		/// <summary>
		/// STORAGEINTERVAL is a long offset, 112, unlike the byte offsets beside it.
		/// </summary>
		public const ushort MRL_OFFSET_LONG_COMMON_STORAGEINTERVAL = 112;

		public const ushort MRL_POSITION_MEASUREMENTTABLE_ADJUSTMENT = 0xFFE0;
		public const ushort MRL_POSITION_MEASUREMENTTABLE_TEST = 0xFFF0;
		/// <summary>
		/// Measurement table offsets such as 4400, 200 and 1900 are starts of per-channel tables,
		/// not single fields. SENSORNUMBER at 10 is the odd one out.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_FUNCTION = 4400;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_LABEL = 200;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 1900;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_DECIMALPLACES = 4100;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_SENSORTYPE = 4200;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_SENSORNUMBER = 10;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_SENSORMEASUREMENT = 4300;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_SENSORADDON = 2600;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_LIMIT = 2950;
		public const ushort MRL_OFFSET_BYTE_MEASUREMENTTABLE_MESSAGES = 3050;
		/// <summary>
		/// Scale at 440 and offset at 840 are 400 apart. That is room for 100 longs per table.
		/// </summary>
		public const ushort MRL_OFFSET_LONG_MEASUREMENTTABLE_SCALE = 440;
		public const ushort MRL_OFFSET_LONG_MEASUREMENTTABLE_OFFSET = 840;

		public const ushort MRL_OFFSET_BYTE_MESSAGESTABLE_MESSAGE = 4516;
		/// <summary>
		/// Recipient at 4533, subject at 5013 and content at 6293 are 480 and 1280 apart. Each is
		/// the start of a table.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MESSAGESTABLE_RECIPIENT = 4533;
		public const ushort MRL_OFFSET_BYTE_MESSAGESTABLE_SUBJECT = 5013;
		public const ushort MRL_OFFSET_BYTE_MESSAGESTABLE_CONTENT = 6293;
		public const ushort MRL_OFFSET_BYTE_MESSAGESTABLE_SWITCH = 3150;
		public const ushort MRL_OFFSET_BYTE_MESSAGESTABLE_HOLD = 4500;

        public const ushort MRL_OFFSET_LONG_STORAGEINTERVALTABLE_INTERVAL = 160;

        /// <summary>
        /// Many MRL modem byte offsets exceed 10000. 0x997a = 39290 is the largest in this block,
        /// so values here are not limited to the byte range used by other families.
        /// </summary>
        public const ushort MRL_OFFSET_BYTE_MODEM_FUNCTIONALITY = 10591;
		public const ushort MRL_OFFSET_LONG_MODEM_TRANSMISSION_FILESIZE = 2572;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_NETTYPE = 10609;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_MODEMUSESSWITCH = 10600;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_FOREIGNOPERATOR = 3271;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_OPERATORSELECT = 10608;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_APN_ADDRESS = 9950;
		/// <summary>
		/// The APN fields are 40 apart: address 9950, username 9990, password 10030. Custom
		/// commands continue that spacing at 10070 and 10110, so a string stored here can occupy at
		/// most 40 bytes.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_APN_USERNAME = 9990;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_APN_PASSWORD = 10030;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_CUSTOMCOMMAND1 = 10070;
		public const ushort MRL_OFFSET_BYTE_MODEM_CONFIG_CUSTOMCOMMAND2 = 10110;
		public const ushort MRL_OFFSET_LONG_MODEM_CONFIG_SIMPIN = 2516;
		public const ushort MRL_OFFSET_BYTE_MODEM_POWER_LAN = 0x997a;
		/// <summary>
		/// The LAN and MEE power bytes have very different numbers, 39290 and 10619.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MODEM_POWER_MEE = 10619;
		/// <summary>
		/// 27116 lies far above the other modem long offsets, which sit near 2444–2576.
		/// </summary>
		public const ushort MRL_OFFSET_LONG_MODEM_WARM_UP_LAN = 27116;
		public const ushort MRL_OFFSET_LONG_MODEM_WARM_UP_MEE = 2544;
		public const ushort MRL_OFFSET_LONG_MODEM_TCP_TIMEOUT = 2576;
		public const ushort MRL_OFFSET_BYTE_MODEM_TIMESOURCE_TIMESOURCE = 10611;
		public const ushort MRL_OFFSET_BYTE_MODEM_TIMESOURCE_NTP_SERVER = 9910;
		public const ushort MRL_OFFSET_BYTE_MODEM_TIMESOURCE_NTP_ACCESS = 10621;
		public const ushort MRL_OFFSET_LONG_MODEM_TIMESOURCE_NTP_TIMEZONE = 2520;
		public const ushort MRL_OFFSET_LONG_MODEM_TIMESOURCE_NTP_SYNCHRONISATIONTIME = 2480;
		public const ushort MRL_OFFSET_LONG_MODEM_TIMESOURCE_NTP_PORT = 2512;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_TARGETSERVERTYPE = 10602;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_TARGETSERVERTYPE = 10603;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_TARGETSERVERTYPE = 10604;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_TARGETSERVERTYPE = 10617;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_CONTENT = 10613;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_CONTENT = 10614;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_CONTENT = 10615;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_CONTENT = 10616;
		/// <summary>
		/// FTP slots 1–3 step by 80 (8910, 8990, 9070). Slot 4 is at 10310, not 9150, so the slot
		/// number cannot be turned into an offset by a formula.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_SERVER = 8910;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_SERVER = 8990;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_SERVER = 9070;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_SERVER = 10310;
		/// <summary>
		/// In each FTP slot the username, password and directory are 20 apart. For slot 1 that is
		/// 9150, 9170 and 9190. The next slot starts 80 later.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_USERNAME = 9150;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_USERNAME = 9230;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_USERNAME = 9310;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_USERNAME = 10390;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_PASSWORD = 9170;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_PASSWORD = 9250;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_PASSWORD = 9330;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_PASSWORD = 10410;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_DIRECTORY = 9190;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_DIRECTORY = 9270;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_DIRECTORY = 9350;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_DIRECTORY = 10430;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_MODE = 10605;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_MODE = 10606;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_MODE = 10607;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_MODE = 10620;
		/// <summary>
		/// HTTP servers 1–3 step by 160 (9390, 9550, 9710). Each path is the server offset + 80;
		/// for slot 1, 9390 + 80 = 9470.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_HTTP_SERVER = 9390;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_HTTP_SERVER = 9550;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_HTTP_SERVER = 9710;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_HTTP_SERVER = 10470;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_HTTP_PATH = 9470;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_HTTP_PATH = 9630;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_HTTP_PATH = 9790;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_HTTP_PATH = 10550;
		/// <summary>
		/// Access bytes 1–4 are consecutive, 10623–10626, unlike the target server and FTP mode
		/// bytes, whose slot 4 stands apart.
		/// </summary>
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_ACCESS_1 = 10623;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_ACCESS_2 = 10624;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_ACCESS_3 = 10625;
		public const ushort MRL_OFFSET_BYTE_MODEM_DATATRANSMISSION_ACCESS_4 = 10626;
		/// <summary>
		/// Interval and offset longs interleave: slot 1 uses 2452 and 2456, slot 2 uses 2460 and
		/// 2464, slot 3 uses 2468 and 2472, an 8-byte stride. Slot 4 jumps to 2548/2552.
		/// </summary>
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_1_INTERVAL = 2452;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_2_INTERVAL = 2460;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_3_INTERVAL = 2468;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_4_INTERVAL = 2548;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_1_OFFSET = 2456;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_2_OFFSET = 2464;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_3_OFFSET = 2472;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_4_OFFSET = 2552;
		/// <summary>
		/// FTP ports 1–3 are at 2484–2492 and HTTP ports 1–3 at 2496–2504, 4 apart. Both slot-4
		/// ports are elsewhere, at 2556 and 2560.
		/// </summary>
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_1_FTP_PORT = 2484;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_2_FTP_PORT = 2488;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_3_FTP_PORT = 2492;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_4_FTP_PORT = 2556;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_1_HTTP_PORT = 2496;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_2_HTTP_PORT = 2500;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_3_HTTP_PORT = 2504;
		public const ushort MRL_OFFSET_LONG_MODEM_DATATRANSMISSION_4_HTTP_PORT = 2560;
		public const ushort MRL_OFFSET_BYTE_MODEM_BACKGROUNDFUNCTION = 10601;
		public const ushort MRL_OFFSET_BYTE_MODEM_IPCALL_SERVER = 9870;
		public const ushort MRL_OFFSET_LONG_MODEM_STANDBY_STARTTIME = 2448;
		public const ushort MRL_OFFSET_LONG_MODEM_STANDBY_DURATION = 2444;
		public const ushort MRL_OFFSET_LONG_MODEM_IPCALL_PORT = 2508;
		public const ushort MRL_OFFSET_LONG_MODEM_IPCALL_INTERVAL = 2476;
		public const ushort MRL_OFFSET_LONG_MODEM_STANDBY_STARTTIME_2 = 2568;
		public const ushort MRL_OFFSET_LONG_MODEM_STANDBY_DURATION_2 = 2564;
		public const ushort MRL_OFFSET_BYTE_MODEM_EMAILSMTP_EMAILSMTP = 10150;
		public const ushort MRL_OFFSET_BYTE_MODEM_EMAILSMTP_SENDER = 10190;
		/// <summary>
		/// The 20200 and 20900 variants keep the SMTP username and password at different offsets,
		/// 10130/10170 versus 10230/10270. Choose by variant.
		/// </summary>
		public const ushort MRL_20200_OFFSET_BYTE_MODEM_EMAILSMTP_USERNAME = 10130;
		public const ushort MRL_20900_OFFSET_BYTE_MODEM_EMAILSMTP_USERNAME = 10230;
		public const ushort MRL_20200_OFFSET_BYTE_MODEM_EMAILSMTP_PASSWORD = 10170;
		public const ushort MRL_20900_OFFSET_BYTE_MODEM_EMAILSMTP_PASSWORD = 10270;
		public const ushort MRL_OFFSET_BYTE_MODEM_EMAILSMTP_SSL_TLS = 10610;
		public const ushort MRL_OFFSET_LONG_MODEM_EMAILSMTP_PORT = 2528;
		public const ushort MRL_OFFSET_BYTE_MODEM_EXTERNAL_DATACOUPLING = 10618;
		public const ushort MRL_OFFSET_LONG_MODEM_EXTERNAL_DATATRANSMISSIONINTERVAL = 2532;
		public const ushort MRL_OFFSET_LONG_MODEM_EXTERNAL_DATATRANSMISSIONOFFSET = 2540;
		public const ushort MRL_OFFSET_BYTE_ADDITIONALSETTINGS_SOMMERXF_BOM = 3901;
		public const ushort MRL_OFFSET_BYTE_ADDITIONALSETTINGS_ACCESSLOCK = 3907;
		public const ushort MRL_OFFSET_BYTE_ADDITIONALSETTINGS_LCD_CONTRAST = 3908;
		public const ushort MRL_OFFSET_LONG_ADDITIONALSETTINGS_BLOCKSIZE_DATALOAD = 136;
		/// <summary>
		/// 140 and 0x0840 = 2112 are the two variant offsets for the same setting.
		/// </summary>
		public const ushort MRL_20200_OFFSET_LONG_ADDITIONALSETTINGS_LOWVOLTAGE_DISCONNECT = 140;
		public const ushort MRL_20900_OFFSET_LONG_ADDITIONALSETTINGS_LOWVOLTAGE_DISCONNECT = 0x0840;
		public const ushort MRL_OFFSET_LONG_ADDITIONALSETTINGS_LCD_BRIGHTNESS = 132;
		public const ushort MRL_OFFSET_LONG_ADDITIONALSETTINGS_WINDSPEED_MEASUREMENTDURATION = 144;
		/// <summary>
		/// Each lookup table column spans 128 bytes, 32 longs: A_X 2388, A_Y 2516, B_X 2644, B_Y
		/// 2772.
		/// </summary>
		public const ushort MRL_OFFSET_LONG_LOOKUPTABLE_A_X = 2388;
		public const ushort MRL_OFFSET_LONG_LOOKUPTABLE_A_Y = 2516;
		public const ushort MRL_OFFSET_LONG_LOOKUPTABLE_B_X = 2644;
		public const ushort MRL_OFFSET_LONG_LOOKUPTABLE_B_Y = 2772;

		public const ushort MRL_OFFSET_BYTE_ADDITIONALTIMESETTINGS_MINHOLDONMESSAGE = 4;
		public const ushort MRL_OFFSET_BYTE_ADDITIONALTIMESETTINGS_MAXHOLDONMESSAGE = 5;
		/// <summary>
		/// 0x1998 = 6552 and 0x29d8 = 10712. These are 8 below the MRL6 and MRL7 system long
		/// offsets, 6560 and 10720.
		/// </summary>
		public const ushort MRL6_OFFSET_BYTE_ADDITIONALTIMESETTINGS_HOLDCOM1 = 0x1998;
		public const ushort MRL7_OFFSET_BYTE_ADDITIONALTIMESETTINGS_HOLDCOM1 = 0x29d8;
		/// <summary>
		/// 0x2236 = 8758 for MRL6, compared with 8859 for MRL7.
		/// </summary>
		public const ushort MRL6_OFFSET_BYTE_ADDITIONALTIMESETTINGS_X20_RESET = 0x2236;
		public const ushort MRL7_OFFSET_BYTE_ADDITIONALTIMESETTINGS_X20_RESET = 8859;
		public const ushort MRL_OFFSET_BYTE_ADDITIONALTIMESETTINGS_MONTHLYRESETDAY = 8860;
		public const ushort MRL_OFFSET_LONG_ADDITIONALTIMESETTINGS_SUMRESETTIME = 104;
		public const ushort MRL_OFFSET_LONG_ADDITIONALTIMESETTINGS_OCCASIONALSTORAGEINTERVAL = 128;
		public const ushort MRL_OFFSET_LONG_ADDITIONALTIMESETTINGS_SYNCDATE = 96;
		public const ushort MRL_OFFSET_LONG_ADDITIONALTIMESETTINGS_SYNCTIME = 100;
		public const ushort MRL_OFFSET_LONG_ADDITIONALTIMESETTINGS_MEASUREMENTINTERVAL_RS485 = 152;
		public const ushort MRL_OFFSET_LONG_ADDITIONALTIMESETTINGS_MEASUREMENTINTERVAL_SDI12 = 156;
		public const ushort MRL_OFFSET_LONG_ADDITIONALTIMESETTINGS_LOGGERREBOOTTIME = 148;

		public const ushort MRL_OFFSET_BYTE_ANALOGSETTINGS_EXTENDEDSUPPLY = 3912;
		public const ushort MRL_OFFSET_BYTE_ANALOGSETTINGS_SWITCHUSAGE = 3911;
		public const ushort MRL_OFFSET_BYTE_ANALOGSETTINGS_ADCRATE = 3914;
		public const ushort MRL_OFFSET_BYTE_ANALOGSETTINGS_ADCFILTER = 3910;
		public const ushort MRL_OFFSET_BYTE_ANALOGSETTINGS_AN3N_TYPE = 3909;
		public const ushort MRL_OFFSET_BYTE_ANALOGSETTINGS_AN4D_TYPE = 3913;
		/// <summary>
		/// MRL6 has one combined 5V/12V supply byte. MRL7 splits it into separate 5V (0x0f4b =
		/// 3915) and 12V (3900) bytes, and the MRL7 5V byte is the same offset as the MRL6 combined
		/// one.
		/// </summary>
		public const ushort MRL6_OFFSET_BYTE_ANALOGSETTINGS_SENSORSUPPLY_5V_12V = 3915;
		public const ushort MRL7_OFFSET_BYTE_ANALOGSETTINGS_SENSORSUPPLY_5V = 0x0f4b;
		public const ushort MRL7_OFFSET_BYTE_ANALOGSETTINGS_SENSORSUPPLY_12V = 3900;
		public const ushort MRL_OFFSET_LONG_ANALOGSETTINGS_HOLDBACKTIME = 124;

		public const ushort MRL_POSITION_VIEW = 0xff2f;

		public const ushort MRL_OFFSET_BYTE_CAMERA_SWITCH = 8856;
		public const ushort MRL_OFFSET_BYTE_CAMERA_NIGHTSHUTDOWN = 8857;
		public const ushort MRL_OFFSET_LONG_CAMERA_WARMUPTIME = 2108;

		public const ushort MRL_OFFSET_BYTE_COM2PROTOCOL_MO_INFORMATION = 8866;
		public const ushort MRL_OFFSET_BYTE_COM2PROTOCOL_MO_WAKEUPSEQUENCES = 8864;
		public const ushort MRL_OFFSET_LONG_COM2PROTOCOL_MO_PREFIXHOLDBACK = 168;

		public const ushort MRL7_POSITION_SDI12_TRANSPARENCY = 0xffd4;

		public const ushort MRL_POSITION_INSPECTION_STARTPROCESS = 0xff21;

		public const ushort MRL_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_1 = 364;
		public const ushort MRL_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_2 = 316;
		public const ushort MRL_POSITION_MAINTENANCE_CALIBRATEWITHBOARD = 0xff22;
		public const ushort MRL_POSITION_MAINTENANCE_TESTWITHADDITIONALBOARD = 0xff23;
		/// <summary>
		/// Many maintenance fields come in MRL6/MRL7 pairs at different offsets, for example
		/// 3916/8854 and 3917/8855. Use the constant matching the variant.
		/// </summary>
		public const ushort MRL6_OFFSET_BYTE_MAINTENANCE_DOUBLESENSORSUPPLY = 3902;
		public const ushort MRL_OFFSET_BYTE_MAINTENANCE_USBSUPPLYLIMIT = 3;
		public const ushort MRL_OFFSET_BYTE_MAINTENANCE_PINGBAR = 8853;
		public const ushort MRL6_OFFSET_BYTE_MAINTENANCE_USESSL = 3916;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_USESSL = 8854;
		public const ushort MRL6_OFFSET_BYTE_MAINTENANCE_LTEMODEM = 3917;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_LTEMODEM = 8855;
		public const ushort MRL6_OFFSET_BYTE_MAINTENANCE_MITVERGANGENHEIT = 3918;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_MITVERGANGENHEIT = 8858;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_ZEICHENSATZANPASSUNG_1 = 8860;
		/// <summary>
		/// 0x929c = 37532.
		/// </summary>
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_ZEICHENSATZANPASSUNG_2 = 0x929c;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_CAMERATYPE = 8861;
		public const ushort MRL6_OFFSET_BYTE_MAINTENANCE_HARDWARE_GEM_B00 = 3903;
		public const ushort MRL6_OFFSET_BYTE_MAINTENANCE_ZEICHENSATZANPASSUNG = 3919;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_RESOLUTION = 8862;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_MODEMAUSFALLMELDUNG = 8863;
		public const ushort MRL7_OFFSET_BYTE_MAINTENANCE_GPRSPRUEFUNG = 8865;

		/// <summary>
		/// Long offset 0 is the start of the calibration table.
		/// </summary>
		public const ushort MRL_OFFSET_LONG_MAINTENANCE_ADCCALIBRATION_TABLE_KAL_VALUE = 0;

		/************************************************************************************
		 * MAE                                                                          *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_MAE = 60;
		/// <summary>
		/// 80 above SYSTEM_OFFSET_LONG_MAE.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_MAE = 22260;

		// MEASUREMENTS
		public const ushort MAE_OFFSET_BYTE_COMMON_STATIONLABEL = 301;
		public const ushort MAE_OFFSET_BYTE_COMMON_MEASUREMENTSNUMBER = 1;
		public const ushort MAE_OFFSET_BYTE_COMMON_AUXMEASUREMENTSNUMBER = 113;
		public const ushort MAE_OFFSET_LONG_COMMON_STORAGEINTERVAL = 100;

		public const ushort MAE_POSITION_MEASUREMENTTABLE_ADJUSTMENT = 0xFFE0;
		public const ushort MAE_POSITION_MEASUREMENTTABLE_TEST = 0xFFF0;
		/// <summary>
		/// MAE and MRL8 measurement table offsets mostly match, but SENSORMEASUREMENT differs (9297
		/// here, 9198 for MRL8), as do the scale and offset longs (572/968 here, 576/972 for MRL8).
		/// </summary>
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_FUNCTION = 9396;
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_LABEL = 334;
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 2017;
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_DECIMALPLACES = 9000;
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_SENSORTYPE = 9099;
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_SENSORNUMBER = 4;
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_SENSORMEASUREMENT = 9297;
		public const ushort MAE_OFFSET_BYTE_MEASUREMENTTABLE_SENSORADDON = 2710;
		/// <summary>
		/// Scale and offset are 396 apart here, not 400 as for MRL.
		/// </summary>
		public const ushort MAE_OFFSET_LONG_MEASUREMENTTABLE_SCALE = 572;
		public const ushort MAE_OFFSET_LONG_MEASUREMENTTABLE_OFFSET = 968;

		public const ushort MAE_OFFSET_BYTE_ADDITIONALSETTINGS_SOMMERXF_BOM = 8000;
		public const ushort MAE_OFFSET_LONG_ADDITIONALSETTINGS_BLOCKSIZE_DATALOAD = 112;
		public const ushort MAE_OFFSET_LONG_ADDITIONALSETTINGS_LOWVOLTAGE_DISCONNECT = 116;

		/// <summary>
		/// Lookup tables on MAE have their own command positions, 0xfe0d and 0xfe0e, in addition to
		/// the data offsets below.
		/// </summary>
		public const ushort MAE_POSITION_LOOKUPTABLE_A = 0xfe0d;
		public const ushort MAE_POSITION_LOOKUPTABLE_B = 0xfe0e;
		/// <summary>
		/// The columns are 128 bytes apart again: 24200, 24328, 24456 and 24584.
		/// </summary>
		public const ushort MAE_OFFSET_LONG_LOOKUPTABLE_A_X = 24200;
		public const ushort MAE_OFFSET_LONG_LOOKUPTABLE_A_Y = 24328;
		public const ushort MAE_OFFSET_LONG_LOOKUPTABLE_B_X = 24456;
		public const ushort MAE_OFFSET_LONG_LOOKUPTABLE_B_Y = 24584;

		public const ushort MAE_OFFSET_LONG_ADDITIONALTIMESETTINGS_SUMRESETTIME = 92;
		public const ushort MAE_OFFSET_LONG_ADDITIONALTIMESETTINGS_OCCASIONALSTORAGEINTERVAL = 108;
		public const ushort MAE_OFFSET_LONG_ADDITIONALTIMESETTINGS_SYNCDATE = 84;
		public const ushort MAE_OFFSET_LONG_ADDITIONALTIMESETTINGS_SYNCTIME = 88;
		public const ushort MAE_OFFSET_LONG_ADDITIONALTIMESETTINGS_WINDSPEEDMEASUREMENTDURATION = 120;

		/// <summary>
		/// Signal type bytes for inputs 1–8 are consecutive, 8018–8025. Input n is at 8017 + n.
		/// </summary>
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_1 = 8018;
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_2 = 8019;
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_3 = 8020;
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_4 = 8021;
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_5 = 8022;
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_6 = 8023;
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_7 = 8024;
		public const ushort MAE_OFFSET_BYTE_ANALOGINPUTS_SIGNALTYPE_AIN_8 = 8025;

		public const ushort MAE_OFFSET_BYTE_SETTINGS_SENSORSUPPLY_SW2 = 8008;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_SENSORSUPPLY_12V14V = 8009;

		public const ushort MAE_OFFSET_BYTE_SETTINGS_12V_OR_14V = 8003;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_SENSORSUPPLY_5V = 8010;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_SENSORREFERENZ_2_5V = 8011;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_SENSORSUPPLY_EXTERNAL = 8017;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_SENSORSUPPLY_RS485_2 = 8060;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_SENSORSUPPLY_SDI12 = 8061;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_ADCRATE = 8012;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_ADCFILTER = 8007;
		public const ushort MAE_OFFSET_LONG_SETTINGS_HOLDBACKTIME = 564;

		public const ushort MAE_OFFSET_BYTE_ANALOGOUTPUT_TABLE_LABEL = 3997;
		public const ushort MAE_OFFSET_BYTE_ANALOGOUTPUT_TABLE_OUTPUTSTATUS = 9495;
		public const ushort MAE_OFFSET_BYTE_ANALOGOUTPUT_TABLE_MEASUREMENTCHANNELNUMBER = 103;
		/// <summary>
		/// The 4 mA value long is at 1540 and the span at 1524, 16 apart, which leaves room for
		/// per-output entries in each table.
		/// </summary>
		public const ushort MAE_OFFSET_LONG_ANALOGOUTPUT_TABLE_4MA_VALUE = 1540;
		public const ushort MAE_OFFSET_LONG_ANALOGOUTPUT_TABLE_4_20MA_SPAN = 1524;

		public const ushort MAE_POSITION_DIGITALOUTPUT_COMMAND_TEST = 0xffd4;
		public const ushort MAE_OFFSET_BYTE_DIGITALOUTPUT_LABEL = 4021;
		public const ushort MAE_OFFSET_BYTE_DIGITALOUTPUT_OUTPUTSTATUS = 9505;
		public const ushort MAE_OFFSET_BYTE_DIGITALOUTPUT_MEASUREMENTCHANNELNUMBER = 107;
		public const ushort MAE_OFFSET_BYTE_DIGITALOUTPUT_LIMITTYPE = 8026;
		/// <summary>
		/// Named LONG but at 8054, in the byte offset range of its neighbours.
		/// </summary>
		public const ushort MAE_OFFSET_LONG_DIGITALOUTPUT_QUANTITYPERIMPULSE = 8054;
		public const ushort MAE_OFFSET_BYTE_DIGITALOUTPUT_MINIMPULSEWIDTH = 8032;
		public const ushort MAE_OFFSET_BYTE_DIGITALOUTPUT_OUTPUT = 8044;
		public const ushort MAE_OFFSET_LONG_DIGITALOUTPUT_LIMITVALUE = 1556;
		public const ushort MAE_OFFSET_LONG_DIGITALOUTPUT_HYSTERESIS = 1580;

		public const ushort MAE_OFFSET_BYTE_SETTINGS_RS232_BAUDRATE = 8016;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_RS232_PARITYSTOPBITS = 8006;
		public const ushort MAE_OFFSET_BYTE_SETTINGS_RS232_FLOWCONTROL = 8005;
		public const ushort MAE_OFFSET_LONG_SETTINGS_RS232_MINIMUMRESPONSETIME = 124;
		public const ushort MAE_OFFSET_BYTE_RS485_2_PROTOCOL_OUTPUT_PROTOCOL = 9511;
		public const ushort MAE_OFFSET_BYTE_RS485_2_PROTOCOL_MEASUREMENTOUTPUT_STORAGE = 8153;
		public const ushort MAE_OFFSET_BYTE_RS485_2_PROTOCOL_MEASUREMENTOUTPUT_STATISTIC = 8154;
		public const ushort MAE_OFFSET_BYTE_RS485_2_PROTOCOL_INFORMATION = 8156;
		public const ushort MAE_OFFSET_BYTE_RS485_2_PROTOCOL_OUTPUTDELAY = 114;
		public const ushort MAE_OFFSET_BYTE_RS485_2_PROTOCOL_WAKEUPSEQUENCES = 8155;
		public const ushort MAE_OFFSET_LONG_RS485_2_PROTOCOL_PREFIXHOLDBACK = 164;

		public const ushort MAE_OFFSET_BYTE_SDI12_SLAVE_SENSORADDRESS = 300;
		public const ushort MAE_OFFSET_BYTE_SDI12_SLAVE_M_RESPONSE = 8004;

		public const ushort MAE_POSITION_INSPECTION_STARTPROCESS = 0xff21;

		public const ushort MAE_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_1 = 480;
		public const ushort MAE_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_2 = 400;
		public const ushort MAE_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_3 = 1364;
		public const ushort MAE_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_4 = 1444;

		public const ushort MAE_POSITION_MAINTENANCE_CALIBRATEWITHBOARD = 0xff22;
		public const ushort MAE_POSITION_MAINTENANCE_TESTWITHADDITIONALBOARD = 0xff23;
		public const ushort MAE_POSITION_MAINTENANCE_TESTALLINTERFACES = 0xff24;
		public const ushort MAE_POSITION_MAINTENANCE_FEHLERSUCHE = 0xff25;

		public const ushort MAE_POSITION_MAINTENANCE_CALIBOUTPUTS_CALIBRATE = 0xff27;
		public const ushort MAE_POSITION_MAINTENANCE_CALIBOUTPUTS_SIMULATECURRENTOUTPUT = 0xffd3;

		public const ushort MAE_POSITION_MAINTENANCE_TESTDIGITALOUTPUTS = 0xff28;

		public const ushort MAE_OFFSET_BYTE_MAINTENANCE_ANZAHLMESSWERTEPROSTRING = 115;
		public const ushort MAE_OFFSET_BYTE_MAINTENANCE_COUNTERFLANKE = 8001;
		public const ushort MAE_OFFSET_BYTE_MAINTENANCE_BT5ADDONBOARD = 8002;

		public const ushort MAE_OFFSET_LONG_MAINTENANCE_ADCCALIBRATION_TABLE_KAL_VALUE = 0;

		/// <summary>
		/// The IOUT digits longs pair value and span 8 apart: output 1 is 128/136, output 2 is
		/// 132/140, output 3 is 144/152 and output 4 is 148/156.
		/// </summary>
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT1DIGITS_VALUE = 128;
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT2DIGITS_VALUE = 132;
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT3DIGITS_VALUE = 144;
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT4DIGITS_VALUE = 148;
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT1DIGITS_SPAN = 136;
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT2DIGITS_SPAN = 140;
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT3DIGITS_SPAN = 152;
		public const ushort MAE_OFFSET_LONG_MAINTENANCE_CALIBOUTPUTS_IOUT4DIGITS_SPAN = 156;

		
        /************************************************************************************
		 * MRL8                                                                          *
		 ***********************************************************************************/
        public const ushort DEVICE_OFFSET_BYTE_MRL8 = 60;
        /// <summary>
        /// 76 above SYSTEM_OFFSET_LONG_MRL8 (22180).
        /// </summary>
        public const ushort DEVICE_OFFSET_LONG_MRL8 = 22256;

        // MEASUREMENTS
        public const ushort MRL8_OFFSET_BYTE_COMMON_STATIONLABEL = 301;
        public const ushort MRL8_OFFSET_BYTE_COMMON_MEASUREMENTSNUMBER = 1;
        public const ushort MRL8_OFFSET_BYTE_COMMON_AUXMEASUREMENTSNUMBER = 113;
        public const ushort MRL8_OFFSET_LONG_COMMON_STORAGEINTERVAL = 104;

        public const ushort MRL8_POSITION_MEASUREMENTTABLE_ADJUSTMENT = 0xFFE0;
		public const ushort MRL8_POSITION_MEASUREMENTTABLE_TEST = 0xFFF0;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_FUNCTION = 9396;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_LABEL = 334;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 2017;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_DECIMALPLACES = 9000;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_SENSORTYPE = 9099;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_SENSORNUMBER = 4;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_SENSORMEASUREMENT = 9198;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_SENSORADDON = 2710;
		/// <summary>
		/// 23804 and 27000 lie well above the other measurement table bytes.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_LIMIT = 23804;
		public const ushort MRL8_OFFSET_BYTE_MEASUREMENTTABLE_MESSAGES = 27000;
		public const ushort MRL8_OFFSET_LONG_MEASUREMENTTABLE_SCALE = 576;
		public const ushort MRL8_OFFSET_LONG_MEASUREMENTTABLE_OFFSET = 972;

		public const ushort MRL8_OFFSET_BYTE_MESSAGESTABLE_MESSAGE = 9609;
		public const ushort MRL8_OFFSET_BYTE_MESSAGESTABLE_RECIPIENT = 4076;
		public const ushort MRL8_OFFSET_BYTE_MESSAGESTABLE_SUBJECT = 9625;
		public const ushort MRL8_OFFSET_BYTE_MESSAGESTABLE_CONTENT = 4556;
		public const ushort MRL8_OFFSET_BYTE_MESSAGESTABLE_SWITCH = 27396;
        public const ushort MRL8_OFFSET_BYTE_MESSAGESTABLE_HOLD = 117;

		// MODEM
		public const ushort MRL8_OFFSET_BYTE_MODEM_FUNCTIONALITY = 19970;
		/// <summary>
		/// MRL8 modem long offsets cluster at 5608–5760. The same value, 5740, is also used by
		/// MRL8_OFFSET_LONG_MODEM_EXTERNAL_FILESIZE, so both names read the same long.
		/// </summary>
		public const ushort MRL8_OFFSET_LONG_MODEM_TRANSMISSION_FILESIZE = 5740;
		public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_NETTYPE = 19988;
        public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_FOREIGNOPERATOR = 27884;
		public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_OPERATORSELECT = 19987;
		/// <summary>
		/// The APN and custom command strings are 40 apart: 19310, 19350, 19390, 19430, 19470.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_APN_ADDRESS = 19310;
		public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_APN_USERNAME = 19350;
		public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_APN_PASSWORD = 19390;
        public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_CUSTOMCOMMAND1 = 19430;
        public const ushort MRL8_OFFSET_BYTE_MODEM_CONFIG_CUSTOMCOMMAND2 = 19470;
        public const ushort MRL8_OFFSET_LONG_MODEM_CONFIG_SIMPIN = 5680;

        public const ushort MRL8_OFFSET_BYTE_MODEM_POWER_LAN = 19999;
		public const ushort MRL8_OFFSET_BYTE_MODEM_POWER_MEE = 20000;
		public const ushort MRL8_OFFSET_LONG_MODEM_WARM_UP_LAN = 5708;
		public const ushort MRL8_OFFSET_LONG_MODEM_WARM_UP_MEE = 5712;
		public const ushort MRL8_OFFSET_LONG_MODEM_TCP_TIMEOUT = 5744;
        
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_TARGETSERVERTYPE = 19981;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_TARGETSERVERTYPE = 19982;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_TARGETSERVERTYPE = 19983;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_TARGETSERVERTYPE = 20008;

		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_CONTENT = 19991;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_CONTENT = 19993;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_CONTENT = 19994;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_CONTENT = 20007;

		/// <summary>
		/// FTP servers 1–3 step by 80 (18210, 18290, 18370). Slot 4 is at 19670.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_SERVER = 18210;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_SERVER = 18290;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_SERVER = 18370;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_SERVER = 19670;
		/// <summary>
		/// Unlike MRL, FTP usernames here step by 100 (18450, 18550, 18650). The password is
		/// username + 20, and the directory is password + 40; for slot 1 that is 18470 and 18510.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_USERNAME = 18450;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_USERNAME = 18550;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_USERNAME = 18650;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_USERNAME = 19750;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_PASSWORD = 18470;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_PASSWORD = 18570;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_PASSWORD = 18670;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_PASSWORD = 19770;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_DIRECTORY = 18510;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_DIRECTORY = 18610;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_DIRECTORY = 18710;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_DIRECTORY = 19810;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_FTP_MODE = 19984;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_FTP_MODE = 19985;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_FTP_MODE = 19986;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_FTP_MODE = 19992;
        /// <summary>
        /// HTTP servers 1–3 step by 160, and each path is server + 80: 18750 gives 18830.
        /// </summary>
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_HTTP_SERVER = 18750;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_HTTP_SERVER = 18910;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_HTTP_SERVER = 19070;
        public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_HTTP_SERVER = 19850;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_BASICAUTENTICATION = 20009;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_BASICAUTENTICATION = 20010;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_BASICAUTENTICATION = 20011;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_BASICAUTENTICATION = 20012;
		/// <summary>
		/// Basic auth usernames step by 60: 20013, 20073, 20133, 20193. The password is username +
		/// 20; 20013 gives 20033.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_BASICUSERNAME = 20013;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_BASICUSERNAME = 20073;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_BASICUSERNAME = 20133;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_BASICUSERNAME = 20193;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_BASICPASSWORD = 20033;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_BASICPASSWORD = 20093;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_BASICPASSWORD = 20153;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_BASICPASSWORD = 20213;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_HTTP_PATH = 18830;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_HTTP_PATH = 18990;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_HTTP_PATH = 19150;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_HTTP_PATH = 19930;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_1_ACCESS = 20003;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_2_ACCESS = 20004;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_3_ACCESS = 20005;
		public const ushort MRL8_OFFSET_BYTE_MODEM_DATATRANSMISSION_4_ACCESS = 20006;
		/// <summary>
		/// Interval and offset longs interleave with an 8-byte stride for slots 1–3 (5616/5620,
		/// 5624/5628, 5632/5636). Slot 4 uses 5716/5720.
		/// </summary>
		public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_1_INTERVAL = 5616;
		public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_2_INTERVAL = 5624;
		public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_3_INTERVAL = 5632;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_4_INTERVAL = 5716;
		public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_1_OFFSET = 5620;
		public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_2_OFFSET = 5628;
		public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_3_OFFSET = 5636;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_4_OFFSET = 5720;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_1_FTP_PORT = 5648;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_2_FTP_PORT = 5652;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_3_FTP_PORT = 5656;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_4_FTP_PORT = 5724;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_1_HTTP_PORT = 5660;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_2_HTTP_PORT = 5664;
        public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_3_HTTP_PORT = 5668;
		public const ushort MRL8_OFFSET_LONG_MODEM_DATATRANSMISSION_4_HTTP_PORT = 5728;	
		public const ushort MRL8_OFFSET_BYTE_MODEM_REMOTECONFIG_PIN = 20253;
		public const ushort MRL8_OFFSET_BYTE_MODEM_BACKGROUNDFUNCTION = 19980;
		public const ushort MRL8_OFFSET_BYTE_MODEM_ACCESS = 20002;
		public const ushort MRL8_OFFSET_BYTE_MODEM_IPCALL_SERVER = 19230;
		/// <summary>
		/// The _2 fields give a second set of background function, access and IP call settings.
		/// Their offsets are unrelated to the first set.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_MODEM_BACKGROUNDFUNCTION_2 = 20309;
		public const ushort MRL8_OFFSET_BYTE_MODEM_ACCESS_2 = 20308;
		public const ushort MRL8_OFFSET_BYTE_MODEM_IPCALL_SERVER_2 = 20268;
		public const ushort MRL8_OFFSET_LONG_MODEM_STANDBY_STARTTIME = 5612;
        public const ushort MRL8_OFFSET_LONG_MODEM_STANDBY_DURATION = 5608;
        public const ushort MRL8_OFFSET_LONG_MODEM_IPCALL_PORT = 5672;
        public const ushort MRL8_OFFSET_LONG_MODEM_IPCALL_INTERVAL = 5640;
        public const ushort MRL8_OFFSET_LONG_MODEM_STANDBY_STARTTIME_2 = 5736;
        public const ushort MRL8_OFFSET_LONG_MODEM_STANDBY_DURATION_2 = 5732;
        public const ushort MRL8_OFFSET_LONG_MODEM_IPCALL_PORT_2 = 5748;
        public const ushort MRL8_OFFSET_LONG_MODEM_IPCALL_INTERVAL_2 = 5752;

        public const ushort MRL8_OFFSET_BYTE_MODEM_TIMESOURCE_TIMESOURCE = 19990;
		public const ushort MRL8_OFFSET_BYTE_MODEM_TIMESOURCE_NTP_SERVER = 19270;
		public const ushort MRL8_OFFSET_BYTE_MODEM_TIMESOURCE_NTP_ACCESS = 20001;
		public const ushort MRL8_OFFSET_BYTE_MODEM_TIMESOURCE_CHECKDEVIATION = 20472;
        /// <summary>
        /// Timezone long offset is 0 here, unlike the 2520 used on MRL.
        /// </summary>
        public const ushort MRL8_OFFSET_LONG_MODEM_TIMESOURCE_NTP_TIMEZONE = 0;
		public const ushort MRL8_OFFSET_LONG_MODEM_TIMESOURCE_NTP_SYNCHRONISATIONTIME = 5644;
		public const ushort MRL8_OFFSET_LONG_MODEM_TIMESOURCE_NTP_PORT = 5676;
		public const ushort MRL8_OFFSET_LONG_MODEM_TIMESOURCE_DEVIATION = 5760;

		/// <summary>
		/// SMTP strings are 40 apart: 19510, 19550, 19590, 19630.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_MODEM_EMAILSMTP_EMAILSMTP = 19510;
		public const ushort MRL8_OFFSET_BYTE_MODEM_EMAILSMTP_SENDER = 19550;
		public const ushort MRL8_OFFSET_BYTE_MODEM_EMAILSMTP_USERNAME = 19590;
		public const ushort MRL8_OFFSET_BYTE_MODEM_EMAILSMTP_PASSWORD = 19630;
		public const ushort MRL8_OFFSET_BYTE_MODEM_EMAILSMTP_SSL_TLS = 19989;
        public const ushort MRL8_OFFSET_LONG_MODEM_EMAILSMTP_PORT = 5692;

        public const ushort MRL8_OFFSET_BYTE_MODEM_EXTERNAL_USE = 19996;
		public const ushort MRL8_OFFSET_BYTE_MODEM_EXTERNAL_DATACOUPLING = 19997;
		public const ushort MRL8_OFFSET_LONG_MODEM_EXTERNAL_DATATRANSMISSIONINTERVAL = 5696;
		public const ushort MRL8_OFFSET_LONG_MODEM_EXTERNAL_DATATRANSMISSIONOFFSET = 5704;
		public const ushort MRL8_OFFSET_LONG_MODEM_EXTERNAL_FILESIZE = 5740;

		// ADDITIONAL SETTINGS
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALSETTINGS_SOMMERXF_BOM = 8000;
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALSETTINGS_ACCESSLOCK = 8064;
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALSETTINGS_LCD_CONTRAST = 8065;
		/// <summary>
		/// 0x6d30 = 27952.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALSETTINGS_NETWORK_TIMEOUT_FACTOR = 0x6d30;
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALSETTINGS_BLIND_PUSH = 20471;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALSETTINGS_BLOCKSIZE_DATALOAD = 116;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALSETTINGS_LOWVOLTAGE_DISCONNECT = 2516;
        public const ushort MRL8_OFFSET_LONG_ADDITIONALSETTINGS_LCD_BRIGHTNESS = 176;
        public const ushort MRL8_OFFSET_LONG_ADDITIONALSETTINGS_WINDSPEED_MEASUREMENTDURATION = 124;
        /// <summary>
        /// The lookup columns are 128 apart: 2004, 2132, 2260, 2388.
        /// </summary>
        public const ushort MRL8_OFFSET_LONG_LOOKUPTABLE_A_X = 2004;
		public const ushort MRL8_OFFSET_LONG_LOOKUPTABLE_A_Y = 2132;
		public const ushort MRL8_OFFSET_LONG_LOOKUPTABLE_B_X = 2260;
		public const ushort MRL8_OFFSET_LONG_LOOKUPTABLE_B_Y = 2388;
        
		// ADDITIONAL TIME SETTINGS
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALTIMESETTINGS_MINHOLDONMESSAGE = 115;
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALTIMESETTINGS_MAXHOLDONMESSAGE = 116;
		/// <summary>
		/// 0x569c = 22172, which is 8 below SYSTEM_OFFSET_LONG_MRL8 (22180). This matches the MRL6
		/// and MRL7 hold fields.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALTIMESETTINGS_HOLDCOMMANDER = 0x569c;
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALTIMESETTINGS_X20_RESET = 8072;
		public const ushort MRL8_OFFSET_BYTE_ADDITIONALTIMESETTINGS_DAYOFMONTH = 135;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_SUMRESETTIME = 96;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_CONDITIONALSTORAGEINTERVAL = 112;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_SYNCDATE = 88;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_SYNCTIME = 92;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_MEASUREMENTINTERVAL_WIND = 180;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_MEASUREMENTINTERVAL_RS485 = 184;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_MEASUREMENTINTERVAL_SDI12 = 188;
		public const ushort MRL8_OFFSET_LONG_ADDITIONALTIMESETTINGS_LOGGERREBOOTTIME = 252;

		// ANALOG SETTINGS
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_SENSORSUPPLY_5V = 8067;
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_SENSORSUPPLY_12V = 8060;
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_EXTENDEDSUPPLY = 8061;
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_SWITCHUSAGE = 8062;
		public const ushort MRL8_OFFSET_BYTE_COM2PROTOCOL_MO_OUTPUT_PROTOCOL = 8073;
		public const ushort MRL8_OFFSET_BYTE_COM2PROTOCOL_MO_MEASUREMENT_OUTPUT = 8050;
		public const ushort MRL8_OFFSET_BYTE_COM2PROTOCOL_MO_INFORMATION = 8053;
		public const ushort MRL8_OFFSET_BYTE_COM2PROTOCOL_MO_OUTPUTDELAY = 114;
		public const ushort MRL8_OFFSET_BYTE_COM2PROTOCOL_MO_WAKEUPSEQUENCES = 8052;
		public const ushort MRL8_OFFSET_LONG_COM2PROTOCOL_MO_PREFIXHOLDBACK = 168;
		public const ushort MRL8_OFFSET_BYTE_RS485_SENSORSUPPLY = 8079;
		public const ushort MRL8_POSITION_SDI12_TRANSPARENCY = 0xffd4;
		public const ushort MRL8_OFFSET_BYTE_SDI12_SENSORSUPPLY = 8080;
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_ADCRATE = 8012;
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_ADCFILTER = 8007;
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_AN3N_TYPE = 8063;
		public const ushort MRL8_OFFSET_BYTE_ANALOGSETTINGS_AN4D_TYPE = 8066;
		public const ushort MRL8_OFFSET_LONG_ANALOGSETTINGS_HOLDBACKTIME = 172;

		// CAMERA
		public const ushort MRL8_POSITION_CAMERA_VIEW = 0xff2f;
		public const ushort MRL8_OFFSET_BYTE_CAMERA_QUANTITY = 8070;
		public const ushort MRL8_OFFSET_BYTE_CAMERA_SWITCH = 8068;
        public const ushort MRL8_OFFSET_BYTE_CAMERA_SWITCH_2 = 8090;
        public const ushort MRL8_OFFSET_BYTE_CAMERA_NIGHTSHUTDOWN = 8069;
        public const ushort MRL8_OFFSET_LONG_CAMERA_WARMUPTIME = 256;

        // STORAGE INTERVAL
        public const ushort MRL8_OFFSET_LONG_SECONDARYSTORAGEINTERVAL = 192;
        public const ushort MRL8_OFFSET_LONG_EVENTBASEDINTERVAL_MEASURINGANDSTORAGE = 260;
        public const ushort MRL8_OFFSET_LONG_EVENTBASEDINTERVAL_DATATRANSMISSION = 264;
        public const ushort MRL8_OFFSET_LONG_EVENTBASEDINTERVAL_PICTURERELEASE = 268;
        
        /// <summary>
        /// The per-protocol test commands are 0xff31–0xff34 for protocols 1–4, and the shared test
        /// data command is 0xff30.
        /// </summary>
        public const ushort MRL8_POSITION_EXTERNAL_PROTOCOL_1_COMMAND_TEST = 0xff31;
		public const ushort MRL8_POSITION_EXTERNAL_PROTOCOL_2_COMMAND_TEST = 0xff32;
		public const ushort MRL8_POSITION_EXTERNAL_PROTOCOL_3_COMMAND_TEST = 0xff33;
		public const ushort MRL8_POSITION_EXTERNAL_PROTOCOL_4_COMMAND_TEST = 0xff34;
		public const ushort MRL8_POSITION_EXTERNAL_PROTOCOL_COMMAND_TESTDATA = 0xff30;
		/// <summary>
		/// Function and binary bytes for protocols 1–4 are consecutive: 8082–8085 and 8086–8089.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_FUNCTION = 8082;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_FUNCTION = 8083;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_FUNCTION = 8084;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_FUNCTION = 8085;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_LENGTH = 136;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_LENGTH = 137;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_LENGTH = 138;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_LENGTH = 139;
		/// <summary>
		/// The character fields of the external protocols repeat every 49 bytes. Within one
		/// protocol, stop characters are start + 13, polling characters start + 16 and the
		/// separator start + 47. For protocol 1: 7116, 7129, 7132, 7163.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_SEPARATOR = 7163;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_SEPARATOR = 7212;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_SEPARATOR = 7261;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_SEPARATOR = 7310;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_STARTCHARS = 7116;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_STARTCHARS = 7165;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_STARTCHARS = 7214;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_STARTCHARS = 7263;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_STOPCHARS = 7129;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_STOPCHARS = 7178;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_STOPCHARS = 7227;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_STOPCHARS = 7276;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_POLLINGCHARS = 7132;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_POLLINGCHARS = 7181;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_POLLINGCHARS = 7230;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_POLLINGCHARS = 7279;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_BINARY = 8086;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_BINARY = 8087;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_BINARY = 8088;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_BINARY = 8089;
		/// <summary>
		/// Position tables start 40 apart (140, 180, 220, 260). Each length field is start + 20.
		/// </summary>
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_POSITIONTABLE_START = 140;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_POSITIONTABLE_START = 180;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_POSITIONTABLE_START = 220;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_POSITIONTABLE_START = 260;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_1_POSITIONTABLE_LENGTH = 160;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_2_POSITIONTABLE_LENGTH = 200;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_3_POSITIONTABLE_LENGTH = 240;
		public const ushort MRL8_OFFSET_BYTE_EXTERNAL_PROTOCOL_4_POSITIONTABLE_LENGTH = 280;
		/// <summary>
		/// The receive timeout longs are 4 apart, 272–284.
		/// </summary>
		public const ushort MRL8_OFFSET_LONG_EXTERNAL_PROTOCOL_1_RECEIVE_TIMEOUT = 272;
		public const ushort MRL8_OFFSET_LONG_EXTERNAL_PROTOCOL_2_RECEIVE_TIMEOUT = 276;
		public const ushort MRL8_OFFSET_LONG_EXTERNAL_PROTOCOL_3_RECEIVE_TIMEOUT = 280;
		public const ushort MRL8_OFFSET_LONG_EXTERNAL_PROTOCOL_4_RECEIVE_TIMEOUT = 284;

		// INSPECTION
		public const ushort MRL8_POSITION_INSPECTION_STARTPROCESS = 0xff21;
		public const ushort MRL8_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_1 = 484;
		public const ushort MRL8_OFFSET_LONG_SPECIAL_INSPECTION_NOMINAL_2 = 404;
		public const ushort MRL8_POSITION_MAINTENANCE_CALIBRATEWITHBOARD = 0xff22;
		public const ushort MRL8_POSITION_MAINTENANCE_TESTWITHADDITIONALBOARD = 0xff23;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_USBSUPPLYLIMIT = 3;
		public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_PINGBAR = 8076;
		public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_LTEMODEM = 8014;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_MITVERGANGENHEIT = 8015;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_ZEICHENSATZANPASSUNG = 8074;
        public const ushort MRL8_OFFSET_BYTE_ACTIVITY = 19995;
        public const ushort MRL8_OFFSET_BYTE_POWERMODE = 19998;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_CAMERATYPE = 8071;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_RESOLUTION = 134;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_MODEMAUSFALLMELDUNG = 8075;
		public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_IPCALLTIMEOUT = 8077;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_GPRSPRUEFUNG = 8078;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_ANZAHLMESSWERTEPROSTRING = 133;
        public const ushort MRL8_OFFSET_BYTE_MAINTENANCE_TIEFENTLADESCHUTZ = 8081;
        public const ushort MRL8_OFFSET_LONG_MAINTENANCE_ADCCALIBRATION_TABLE_KAL_VALUE = 4;
        public const ushort MRL8_OFFSET_LONG_MAINTENANCE_BLOCKSIZE = 5700;


		/************************************************************************************
		 * USH9                                                                             *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_USH9 = 0x3c;
		/// <summary>
		/// 0x1130 = 4400, the same as SYSTEM_OFFSET_LONG_USH9.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_USH9 = 0x1130;

		// LEVEL
		public const ushort USH9_POSITION_LEVEL_TEST = 0xfff3;
		public const ushort USH9_POSITION_LEVEL_ADJUST = 0xffe3;
		public const ushort USH9_OFFSET_BYTE_LEVEL_MEASUREMENTDURATION = 15;
		/// <summary>
		/// Hex byte offsets in this family, such as 0xf3d = 3901 and 0xf76 = 3958, lie in the same
		/// 3900s range as the decimal entries 3904 and 3910.
		/// </summary>
		public const ushort USH9_OFFSET_BYTE_LEVEL_SNOWAPPLICATION = 0xf3d;
		/// <summary>
		/// 0x11d8 = 4568, above the other USH9 byte offsets.
		/// </summary>
		public const ushort USH9_OFFSET_BYTE_LEVEL_MOVINGFILTER_DURATION = 0x11d8;
		public const ushort USH9_OFFSET_BYTE_LEVEL_MOVINGFILTER_TYPE = 0xf76;
		public const ushort USH9_OFFSET_BYTE_LEVEL_RATEOFCHANGE_FILTER = 3904;
		public const ushort USH9_OFFSET_LONG_LEVEL_DISTANCE_ZEROLEVEL = 300;
		public const ushort USH9_OFFSET_LONG_LEVEL_DISTANCE_FARLIMIT = 304;
		public const ushort USH9_OFFSET_LONG_LEVEL_RATEOFCHANGE_MAXIMUM = 332;

		// UNITS
		public const ushort USH9_OFFSET_BYTE_UNITS_LEVEL_UNIT = 0xf72;
		public const ushort USH9_OFFSET_BYTE_UNITS_LEVEL_DECIMALS = 1;
		public const ushort USH9_OFFSET_BYTE_UNITS_TEMPERATURE_UNIT = 0xf74;
		public const ushort USH9_OFFSET_BYTE_UNITS_TEMPERATURE_DECIMALS = 2;

		// TEMPERATURE
		public const ushort USH9_POSITION_TEMPERATURE_ADJUST = 0xffe1;
		public const ushort USH9_POSITION_TEMPERATURE_TEST = 0xfff1;
		public const ushort USH9_OFFSET_BYTE_TEMPERATURE_OFFSET = 0x121c;

		// IOUT
		public const ushort USH9_POSITION_IOUT_SIMULATE_CURRENTOUTPUT = 0xffd0;
		public const ushort USH9_OFFSET_BYTE_IOUT_OUTPUTSTATUS = 0xf73;
		public const ushort USH9_OFFSET_BYTE_IOUT_IOUT1_FUNCTION = 0xf42;
		public const ushort USH9_OFFSET_BYTE_IOUT_IOUT2_FUNCTION = 0xf70;

		/// <summary>
		/// The IOUT1 span is at 0x0120 = 288 and the 4 mA value at 0x0124 = 292. IOUT2 uses
		/// 280/284, again span first.
		/// </summary>
		public const ushort USH9_OFFSET_LONG_IOUT_IOUT1_4_20MA_SPAN = 0x0120;
		public const ushort USH9_OFFSET_LONG_IOUT_IOUT1_4MA_VALUE = 0x0124;
		public const ushort USH9_OFFSET_LONG_IOUT_IOUT2_TEMPERATURE_4_20MA_SPAN = 280;
		public const ushort USH9_OFFSET_LONG_IOUT_IOUT2_TEMPERTURE_4MA_VALUE = 284;
		public const ushort USH9_OFFSET_LONG_IOUT_IOUT2_STATUS_HOLDTIME = 252;

		// LIMITS
		public const ushort USH9_OFFSET_LONG_LIMITS_LEVELLIMIT = 0x0144;
		public const ushort USH9_OFFSET_LONG_LIMITS_SNOWSETTLING_STRENGTHDROP = 220;
		public const ushort USH9_OFFSET_LONG_LIMITS_SNOWSETTLING_MAXIMUMLEVEL = 320;
		public const ushort USH9_OFFSET_LONG_LIMITS_SNOWFALL_PRECIPITATIONLIMIT = 216;
		public const ushort USH9_OFFSET_LONG_LIMITS_SNOWFALL_MAXTEMPERATURE = 316;
		public const ushort USH9_OFFSET_LONG_LIMITS_HAIL_PRECIPITATION_MINIMUM = 264;
		public const ushort USH9_OFFSET_LONG_LIMITS_HAIL_MINTEMPERATURE = 0x0158;

		// OPTIMISATION
		public const ushort USH9_OFFSET_BYTE_OPTIMISATION = 3910;
		public const ushort USH9_OFFSET_BYTE_RESETBEHAVIOR = 0xf6c;
		public const ushort USH9_OFFSET_LONG_MAXIMUMSTANDARDDEVIATION = 312;
		public const ushort USH9_OFFSET_LONG_RATEOFCHANGE_MAXIMUM = 0x0154;
		public const ushort USH9_OFFSET_LONG_PRECIPITATION_FILTERDURATION = 232;
		public const ushort USH9_OFFSET_LONG_ROC_MAXIMUMATPRECIP = 0x0148;
		public const ushort USH9_OFFSET_LONG_DISTANCE_MINIMUM = 0x0150;
		public const ushort USH9_OFFSET_LONG_POSTPULSE_DURATION = 140;
		public const ushort USH9_OFFSET_LONG_POSTPULSE_ATTENUATION = 248;

		// SDI-12
		public const ushort USH9_OFFSET_BYTE_SDI12_M_RESPONSE = 0xf6f;

		public const ushort USH9_OFFSET_BYTE_MEASUREMENTTABLE_LABEL = 200;
		public const ushort USH9_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 1900;

		// MAINTENANCE

		// SCANKALIBRIERUNG_COMMAND
		public const ushort USH9_POSITION_SCANKALIBRIERUNG_LEERWERT_COMMAND_SPEKTRALABGLEICH = 0xff24;
		public const ushort USH9_POSITION_SCANKALIBRIERUNG_COMMAND_PRUEFSTANDSTESTSTARTEN = 0xff26;

		// MAINTENANCE_SCANAUSWERTUNG
		public const ushort USH9_POSITION_MAINTENANCE_SCANAUSWERTUNG_TESTSCHUSS_COMMAND_HARDWARECHECK = 0xff23;
		public const ushort USH9_POSITION_MAINTENANCE_SCANAUSWERTUNG_COMMAND_RESONANZFREQUENZSUCHE = 0xff25;

		// PT1000CALIBRATION_COMMAND
		public const ushort USH9_POSITION_PT1000CALIBRATION_COMMAND_CALIBRATE = 0xffe2;

		// 4_20MACALIBRATION
		public const ushort USH9_POSITION_4_20MACALIBRATION = 0xfe37;
		public const ushort USH9_POSITION_4_20MACALIBRATION_COMMAND_CALIBRATE = 0xff21;

		// MAINTENANCE_OPTIMISATION
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SPEKTRALTYPE = 0xf6e;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SPEKTRALINHALT = 0xf71;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCHNEEANSATZDYNAMISCH = 0xf45;

		// MAINTENANCE_SCANKALIBRIERUNG
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANKALIBRIERUNG_GERATEEMPFINDLICHKEIT = 17;

		// MAINTENANCE_SCANAUSWERTUNG
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_SCAN_KONVERTIERUNGSANTEIL = 8;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_PULSFOLGE_ANZPULSE = 3;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_PULSFOLGE_ANZGEGENPULSE = 4;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_VERSTAERKUNG_NACHSCHWINGEN = 5;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_VERSTAERKUNG_SUCHSTART = 6;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_VERSTAERKUNG_SUCHSCHRITT = 7;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_DAEMPFUNGNACHANREGUNG = 3903;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_13VOLTSCHUSS = 3907;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANPARAMETER_NACHSCHWINGKORREKTUR = 3908;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANAUSWERTUNG_FILTER_BREITE = 11;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANAUSWERTUNG_ANSTIEGSFILTER_BREITE = 12;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANAUSWERTUNG_50SIGNALEERLAUBEN = 0xf3e;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANAUSWERTUNG_INTERFERENZFILTER = 0xf6d;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANAUSWERTUNG_TESTSCHUSS_PGAWERT = 9;
		public const ushort USH9_OFFSET_BYTE_MAINTENANCE_SCANAUSWERTUNG_TESTSCHUSS_AD5161WERT = 10;

		// SCHNEEFALLPARAMETER
		public const ushort USH9_OFFSET_BYTE_SCHNEEFALLPARAMETER_SCHNEEFALL_VERSTAERKUNG = 13;
		public const ushort USH9_OFFSET_BYTE_SCHNEEFALLPARAMETER_DAEMPFUNGSRICHTUNGBEISCHNEE = 3905;

		// PT1000CALIBRATION
		public const ushort USH9_OFFSET_BYTE_PT1000CALIBRATION_ZULEITUNGSTYPE = 3900;
		public const ushort USH9_OFFSET_BYTE_PT1000CALIBRATION_MESSRATEFUERPT1000 = 0xf75;


		/// <summary>
		/// Hex long offsets here, such as 0xd0 = 208 and 0xac = 172, are ordinary long offsets
		/// written in hex. They stay on multiples of 4.
		/// </summary>
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_INNEN_MEHRFACHECHOABSCHWAECH = 0x0100;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_INNEN_MIN_SOCKELHOEHE = 0x0104;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANKALIBRIERUNG_LEERWERT_MITTENSPANNUNG = 0xd0;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANKALIBRIERUNG_LEERWERT_SCHNEEFALL = 0xac;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANKALIBRIERUNG_LEERWERT_ENDRAUSCHEN = 0x98;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_SCHALLGESCHWINDIGKEIT = 0x01f4;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_SPRUNGWEITE_VERSTAERKUNG = 0x01f8;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_SCAN_FREQUENZ = 0x60;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_PULSFOLGE_STARTFREQ = 100;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_PULSFOLGE_SWEEPSTEP = 104;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_FILTER_FREQUENZ = 0x90;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_FILTERTEMPERATURKOEFF = 0xb8;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_SENDETEMPERATURKOEFF = 0xbc;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANPARAMETER_MINIMALSHOTDELAY = 0xb4;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_MINIMALEQUALTITAET = 160;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_MINIMALESTAERKE = 164;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_MAXIMALERLAUBTEHWBREITE = 196;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_AUSWERTUNGSVERSATZ = 168;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_ABSTAND_MULT = 0x01fc;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_ABSTAND_OFFSET = 0xd4;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_ABSTANDFUERRESFREQSUCHE = 0x0134;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_NACHSCHWINGEN_ZUGABE = 0xf0;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANAUSWERTUNG_NACHSCHWINGEN_GRENZE = 0xf4;
		public const ushort USH9_OFFSET_LONG_MAINTENANCE_SCANANPASSUNGSZEITEN_RELATIVZEIT = 0x6c;
		public const ushort USH9_OFFSET_LONG_SCHNEEFALLPARAMETER_SCHNEEFALL_ANFANGSCAN = 0xcc;
		public const ushort USH9_OFFSET_LONG_SCHNEEFALLPARAMETER_SCHNEEFALL_ENDESCAN = 0xc0;
		public const ushort USH9_OFFSET_LONG_SCHNEEFALLPARAMETER_SCHNEEFALL_OFFSET = 0xb0;
		public const ushort USH9_OFFSET_LONG_SCHNEEFALLPARAMETER_SCHNEEFALL_MULT = 200;
		public const ushort USH9_OFFSET_LONG_SCHNEEFALLPARAMETER_SCHNEESCHUSS_SCANFREQUENZ = 236;

		public const ushort USH9_OFFSET_LONG_PT1000CALIBRATION_LINEARISIERUNG = 0x01e4;
		public const ushort USH9_OFFSET_LONG_PT1000CALIBRATION_MULTTHERM = 488;
		public const ushort USH9_OFFSET_LONG_PT1000CALIBRATION_BASISOFFSET = 0x01ec;
		public const ushort USH9_OFFSET_LONG_PT1000CALIBRATION_KALIBRIERWIDERSTAND = 0x01f0;
		public const ushort USH9_OFFSET_LONG_PT1000CALIBRATION_SHUNTRELATIV = 156;

		/// <summary>
		/// The 4–20 mA calibration longs are 0x50, 0x54, 0x58 and 0x5c (80–92). The 4 mA digits for
		/// outputs 1 and 2 come first, then the span digits. DP20 uses the same layout.
		/// </summary>
		public const ushort USH9_OFFSET_LONG_4_20MACALIBRATION_IOUT1_DIGITS_4MA = 0x50;
		public const ushort USH9_OFFSET_LONG_4_20MACALIBRATION_IOUT2_DIGITS_4MA = 0x54;
		public const ushort USH9_OFFSET_LONG_4_20MACALIBRATION_IOUT1_DIGITS_4_20MA = 0x58;
		public const ushort USH9_OFFSET_LONG_4_20MACALIBRATION_IOUT2_DIGITS_4_20MA = 0x5c;

		/************************************************************************************
		 * SPA2                                                                             *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_SPA2 = 0x3c;
		/// <summary>
		/// 0x1130 = 4400.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_SPA2 = 0x1130;

		//GLOBAL
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTSNUMBER = 38;
		public const ushort SPA2_OFFSET_BYTE_WARMUPTIME = 35;
		public const ushort SPA2_OFFSET_BYTE_SNOWDEPTH_MEASUREMENTNUM = 37;

		//MEASUREMENTTABLE
		public const ushort SPA2_POSITION_MEASUREMENTTABLE_ADJUSTMENT = 0xffe0;
		public const ushort SPA2_POSITION_MEASUREMENTTABLE_TEST = 0xfff0;
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTTABLE_LABEL = 200;
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 1900;
		/// <summary>
		/// 0xf82 = 3970, 0xfe6 = 4070 and 0x104a = 4170. Each is 100 apart, one table start after
		/// another.
		/// </summary>
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTTABLE_DECIMALPLACES = 0xf82;
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTTABLE_SENSORTYPE = 0xfe6;
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTTABLE_SENSORNUMBER = 40;
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTTABLE_SENSORMEASUREMENT = 0x104a;
		public const ushort SPA2_OFFSET_BYTE_MEASUREMENTTABLE_SENSORADDON = 2600;
		public const ushort SPA2_OFFSET_LONG_MEASUREMENTTABLE_SCALE = 720;
		public const ushort SPA2_OFFSET_LONG_MEASUREMENTTABLE_OFFSET = 0x0460;

		//SENSORTABLE
		public const ushort SPA2_POSITION_SENSORTABLE_SENSORZEROADJUST = 0xffe7;
		public const ushort SPA2_POSITION_SENSORTABLE_TESTSENSOR = 0xfff7;
		/// <summary>
		/// The sensor table longs start 32 apart: 320, 352 (0x160), 384 (0x180), 416 (0x1a0). 608
		/// and 640 (0x280) follow the same spacing.
		/// </summary>
		public const ushort SPA2_OFFSET_LONG_SENSORTABLE_LENGTH = 320;
		public const ushort SPA2_OFFSET_LONG_SENSORTABLE_FOOTHEIGHT = 0x0160;
		public const ushort SPA2_OFFSET_LONG_SENSORTABLE_HEADHEIGHT = 0x180;
		public const ushort SPA2_OFFSET_LONG_SENSORTABLE_MINCOVERAGE = 0x01a0;
		public const ushort SPA2_OFFSET_LONG_SENSORTABLE_C_LF = 608;
		public const ushort SPA2_OFFSET_LONG_SENSORTABLE_C_HF = 0x0280;

		//SDI-12
		public const ushort SPA2_POSITION_SDI12_COMMAND_SENSORSEARCH = 0xff27;
		public const ushort SPA2_POSITION_SDI12_COMMAND_CHANGESENSORADDRESS = 0xff2a;
		public const ushort SPA2_POSITION_SDI12_COMMAND_ASKFORASENSORADDRESS = 0xff28;
		public const ushort SPA2_OFFSET_BYTE_SDI12_M_RESPONSE = 0xf74;
		public const ushort SPA2_OFFSET_BYTE_SDI12_MAXDURATION = 39;

		//SPAPARAMETER
		public const ushort SPA2_OFFSET_BYTE_SPAPARAMETER_SSTCOMPENSATION = 0xf6f;
		/// <summary>
		/// C1–C3 and ALPHA are consecutive longs, 0x2a8–0x2b4. CAIR is at 0x2c4.
		/// </summary>
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_C1 = 0x02A8;
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_C2 = 0x02AC;
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_C3 = 0x02B0;
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_CAIR = 0x02C4;
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_ALPHA = 0x02b4;
		/// <summary>
		/// 0x5f4 to 0x600 are four consecutive longs.
		/// </summary>
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_EPSILON_ICE_LOW = 0x05F4;
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_EPSILON_ICE_HIGH = 0x05F8;
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_TEMPERATURKONSTANTE = 0x05FC;
		public const ushort SPA2_OFFSET_LONG_SPAPARAMETER_FREQUENZKONSTANTE = 0x0600;

		//RESISTIVE IMPEDANCE METHOD PARAMETERS
		public const ushort SPA2_OFFSET_BYTE_IMPEDANZPARAMETER_ERSATZSCHALTBILD = 0xf73;
		public const ushort SPA2_OFFSET_BYTE_IMPEDANZPARAMETER_FREQSCAN_ANZAHL = 32;
		public const ushort SPA2_OFFSET_BYTE_IMPEDANZPARAMETER_FREQUENZSCAN = 0xf6e;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS = 0x02B8;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS = 136;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS = 132;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS = 128;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_CWERT_CP1_RFB_PAR = 0x02C0;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_CWERT_MSRPARASIT = 0x02A4;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT = 144;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_AUFSPREIZUNG_MESSFREQ = 120;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_SETTLINGANZAHL = 124;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ = 112;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ = 116;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ = 264;

		//RESISTIVE IMPEDANCE METHOD CALIBRATION
		public const ushort SPA2_POSITION_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_COMMAND_STARTEMESSUNG = 0xff24;
		public const ushort SPA2_POSITION_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTKALIBRIERUNG = 0xff26;
		public const ushort SPA2_POSITION_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTTESTABLAUF = 0xff21;

		public const ushort SPA2_OFFSET_BYTE_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CAL_C_NUM = 33;
		public const ushort SPA2_OFFSET_BYTE_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CAL_FREQ_NUM = 34;

		public const ushort SPA2_OFFSET_BYTE_IMPEDANZKALIBRIERUNG_KALIBRIERUNG_CWERTE_CALWIK = 0;
		public const ushort SPA2_OFFSET_BYTE_IMPEDANZKALIBRIERUNG_TEST_CWERTE_TESTWIK = 20;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ = 200;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_KALIBRIERUNG_CWERTE_CALC = 0x01E0;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT = 0x02A0;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT = 140;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET = 148;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW = 152;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX = 156;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX = 160;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG = 168;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG = 164;
		public const ushort SPA2_OFFSET_LONG_IMPEDANZKALIBRIERUNG_TEST_CWERTE_TESTC = 560;

		//AD7795-CALIBRATION
		public const ushort SPA2_POSITION_AD7795KALIBRIERUNG_COMMAND_KALIBRIERE_AIN_MIT_2_49V = 0xff22;
		public const ushort SPA2_POSITION_AD7795KALIBRIERUNG_COMMAND_KALIBRIERE_NTC_RMESSUNG = 0xff25;
		public const ushort SPA2_OFFSET_BYTE_AD7795KALIBRIERUNG_AINX_CONVRATE = 0xf78;
		public const ushort SPA2_OFFSET_BYTE_AD7795KALIBRIERUNG_SST_UPDATERATE = 0xf79;
		public const ushort SPA2_OFFSET_LONG_AD7795KALIBRIERUNG_ADCINPUTKALIBRIERWERTE_ADCCAL = 80;
		public const ushort SPA2_OFFSET_LONG_AD7795KALIBRIERUNG_NTC_KALIBRIERWIDERSTAND = 0x02bc;
		public const ushort SPA2_OFFSET_LONG_AD7795Kalibrierung_NTC_Cal = 172;

		//MAINTENANCE
		public const ushort SPA2_POSITION_MAINTENANCE_OUTANDTRIGTEST = 0xff2c;

		/************************************************************************************
		 * SSG2                                                                             *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_SSG2 = 27;
		/// <summary>
		/// SSG2 has a device byte offset of 27, unlike the 0 or 60 used by other families.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_SSG2 = 4400;

		// DIGOUT
		public const ushort SSG2_OFFSET_BYTE_DIGOUT_LIMIT_MONITOR = 0x02d3;
		/// <summary>
		/// The hex values here are in the 0x2a0–0x2db range.
		/// </summary>
		public const ushort SSG2_OFFSET_BYTE_DIGOUT_LIMIT_TYPE = 0x02c6;
		public const ushort SSG2_OFFSET_LONG_DIGOUT_LIMIT_VALUE = 0x02b0;
		public const ushort SSG2_OFFSET_LONG_DIGOUT_HYSTERESIS = 0x02b4;

		// UNITS
		public const ushort SSG2_OFFSET_BYTE_UNITS_SWE = 0x02d7;
		public const ushort SSG2_OFFSET_BYTE_UNITS_WEIGHT = 0x02d6;
		public const ushort SSG2_OFFSET_BYTE_UNITS_TEMPERATURE = 0x02d9;

		// SSG-CALIBRATION
		public const ushort SSG2_POSITION_SSGCALIBRATION_TEST = 0xfff0;
		public const ushort SSG2_POSITION_SSGCALIBRATION_SETZERO = 0xffe0;
		public const ushort SSG2_POSITION_SSGCALIBRATION_WEIGHT_SETSPAN = 0xffe1;
		public const ushort SSG2_POSITION_SSGCALIBRATION_SWE_SETSPAN = 0xffe2;
		public const ushort SSG2_OFFSET_BYTE_SSGCALIBRATION_IDENTIFIER = 0x88;
		public const ushort SSG2_OFFSET_LONG_SSGCALIBRATION_OFFSET_ZERO = 0x0280;
		public const ushort SSG2_OFFSET_LONG_SSGCALIBRATION_GAIN = 0x04a4;
		public const ushort SSG2_OFFSET_LONG_SSGCALIBRATION_ZERO_DEFAULT = 0x02c4;
		public const ushort SSG2_OFFSET_LONG_SSGCALIBRATION_GAIN_DEFAULT = 0x04c8;

		// OPTIONS
		public const ushort SSG2_OFFSET_BYTE_OPTIONS_FILTER_NUMBEROFVALUES = 0x22;
		public const ushort SSG2_OFFSET_BYTE_FILTER_TYPE = 0x02d8;
		public const ushort SSG2_OFFSET_BYTE_SWEALGORITHM = 0x02db;
		public const ushort SSG2_OFFSET_LONG_OPTIONS_TEMPERATURE_LIMIT = 0x02b8;
		public const ushort SSG2_OFFSET_LONG_OPTIONS_WEIGHT_LIMIT = 0x02a4;
		public const ushort SSG2_OFFSET_LONG_OPTIONS_LOADCELL_DIFFERENCE_LIMIT = 0x02a0;

		//LOAD CELLS
		public const ushort SSG2_POSITION_LOADCELLS_ANALYSIS = 0xffd1;
		
		//TEMPERATURES
		public const ushort SSG2_POSITION_TEMPERATURES_TESTSENSORTEMPERATURES = 0xfff3;
		public const ushort SSG2_POSITION_TEMPERATURES_ADJUSTSENSORTEMPERATURES = 0xffe3;
		public const ushort SSG2_OFFSET_LONG_TEMPERATURES_LOADCELLTEMPERATURE_OFFSET = 0x02bc;
		public const ushort SSG2_OFFSET_LONG_TEMPERATURES_GROUNDTEMPERATURE_OFFSET = 0x02c0;

		// IOUT
		public const ushort SSG2_POSITION_IOUT_COMMAND_SIMULATECURRENTOUTPUT = 0xffd0;
		/// <summary>
		/// A byte offset of 0x00 is the start of the byte area.
		/// </summary>
		public const ushort SSG2_OFFSET_BYTE_IOUT_OUTPUTSTATUS = 0x00;
		public const ushort SSG2_OFFSET_LONG_IOUT_IOUT1_SWE_4_20MA_SPAN = 0x02A8;
		public const ushort SSG2_OFFSET_LONG_IOUT_IOUT1_SWE_4MA_VALUE = 0x02ac;

		// SDI-12
		public const ushort SSG2_OFFSET_BYTE_M_RESPONSE = 0x02c4;
		
		// MEASUREMENTTABLE
		public const ushort SSG2_OFFSET_BYTE_MEASUREMENTTABLE_LABEL = 204;
		public const ushort SSG2_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 561;

		// MAINTENANCE
		public const ushort SSG2_POSITION_MAINTENANCE_AUSGABEBODENTEMPERATUR = 0x2f5;

		// MAINTENANCE_AD7794CALIBRATION
		public const ushort SSG2_POSITION_MAINTENANCE_AD7794CALIBRATION_KALIBRIERE_PTCRMESSUNG = 0xff21;
		public const ushort SSG2_POSITION_MAINTENANCE_AD7794CALIBRATION_KALIBRIEREWAEGEZELLENMESSUNG = 0xff22;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_AD7794CALIBRATION_PTCKALIBRIERWERTE_CAL = 80;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_AD7794CALIBRATION_PTCKALIBRIERWIDERSTAND_GROUND = 0x048c;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_AD7794CALIBRATION_PTCKALIBRIERWIDERSTAND_SSG = 0x0490;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_OFFSET = 88;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_GAIN = 104;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERSPG_MAX = 0x04b4;

		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_TARAKALIBRIERWERTE_WERTE = 0x04D8;
		public const ushort SSG2_POSITION_MAINTENANCE_TARAKALIBRIERUNG = 0xff24;


		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_PTCPARAMETER_PT1000_LINEARISIERUNG = 0x0494;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_PTCPARAMETER_MULTTHERM = 0x0498;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_PTCPARAMETER_BASISOFFSET = 0x049c;

		// MAINTENANCE_4_20MAAUSGAENGE
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_4_20MAAUSGAENGE_IOUT1_DIGITS_4MA = 120;
		public const ushort SSG2_OFFSET_LONG_MAINTENANCE_4_20MAAUSGAENGE_IOUT1_DIGITS_4_20MA = 124;
		public const ushort SSG2_POSITION_MAINTENANCE_4_20MAAUSGAENGE_KALIBRIEREN = 0xff23;

		public const ushort SSG2_POSITION_MAINTENANCE_SPANNUNGENTESTEN = 0xff25;

		public const ushort SSG2_POSITION_MAINTENANCE_OUTUNDTRIGTESTEN = 0xff27;

		public const ushort SSG2_POSITION_MAINTENANCE_KOMBINIERTEKALIBRATION = 0xff26;

		/************************************************************************************
		 * IDS20                                                                            *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_IDS20 = 0x3c;
		/// <summary>
		/// The same as SYSTEM_OFFSET_LONG_IDS20.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_IDS20 = 3260;

		// RELAIS_A
		public const ushort IDS20_POSITION_RELAIS_A_COMMAND_TESTOUTPUT = 0xffd3;

		/// <summary>
		/// Relay A and B byte fields are adjacent: output values 0xc7c/0xc7d and sensor choices
		/// 0xb59/0xb5a.
		/// </summary>
		public const ushort IDS20_OFFSET_BYTE_RELAIS_A_OUTPUTVALUE = 0xc7c;
		public const ushort IDS20_OFFSET_BYTE_RELAIS_A_SENSORCHOICE = 0xb59;
		public const ushort IDS20_OFFSET_LONG_RELAIS_A_TURNOFFDELAY = 0x0138;

		/// <summary>
		/// The relay A limits step by 16 (0x488, 0x498, 0x4a8), but relay B's step by 4 (0x578,
		/// 0x57c, 0x580). The two relays do not share a layout.
		/// </summary>
		public const ushort IDS20_OFFSET_LONG_RELAIS_A_ICE_LIMIT = 0x0498;
		public const ushort IDS20_OFFSET_LONG_RELAIS_A_MELTING_LIMIT = 0x04a8;
		public const ushort IDS20_OFFSET_LONG_RELAIS_A_ICING_LIMIT = 0x0488;
		public const ushort IDS20_POSITION_RELAIS_B_COMMAND_TESTOUTPUT = 0xffd4;

		public const ushort IDS20_OFFSET_BYTE_RELAIS_B_OUTPUTVALUE = 0xc7d;
		public const ushort IDS20_OFFSET_BYTE_RELAIS_B_SENSORCHOICE = 0xb5a;
		public const ushort IDS20_OFFSET_LONG_RELAIS_B_TURNOFFDELAY = 0x013c;

		public const ushort IDS20_OFFSET_LONG_RELAIS_B_ICE_LIMIT = 0x057c;
		public const ushort IDS20_OFFSET_LONG_RELAIS_B_MELTING_LIMIT = 0x0580;
		public const ushort IDS20_OFFSET_LONG_RELAIS_B_ICING_LIMIT = 0x0578;
		/// <summary>
		/// 65489 = 0xffd1 and 65494 = 0xffd6. Positions are given in both decimal and hex in this
		/// family.
		/// </summary>
		public const ushort IDS20_POSITION_TESTS_S1_TESTHEATING = 65489;
		public const ushort IDS20_POSITION_TESTS_S1_TEST = 65494;

		public const ushort IDS20_POSITION_TESTS_S2_TESTHEATING = 0xffd2;
		public const ushort IDS20_POSITION_TESTS_S2_TEST = 0xffd8;

		public const ushort IDS20_OFFSET_BYTE_SDI12_ADDRESS = 0x00c6;
		public const ushort IDS20_POSITION_S1_TEMPERATUR_ADJUST_TEMPERATURE = 0xffe2;
		public const ushort IDS20_POSITION_S1_TEMPERATUR_TEST_TEMPERATURE = 0xfff2;
		public const ushort IDS20_POSITION_S1_TEMPERATUR_ZERO_ADJUST = 0xffd5;
		public const ushort IDS20_OFFSET_BYTE_S1_SENSORTYPE = 0xb94;
		public const ushort IDS20_OFFSET_BYTE_S1_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE = 2904;
		public const ushort IDS20_OFFSET_BYTE_S1_LIMITSANDTIMER_ICERATE_HEATING = 0xb83;
		public const ushort IDS20_OFFSET_BYTE_S1_LIMITSANDTIMER_ICERATE_LIMITPERMISSION = 0xb96;
		public const ushort IDS20_OFFSET_LONG_S1_ORIENTATION = 0x0228;
		public const ushort IDS20_OFFSET_BYTE_S1_TEMPERATUR_HEATINGGROUNDEDATMEAS = 0xb67;

		public const ushort IDS20_OFFSET_LONG_S1_ICINGVERIFICATION_MAXIMUM_TEMPERATURE = 0x026c;
		public const ushort IDS20_OFFSET_LONG_S1_ICINGVERIFICATION_MINUMUM_HUMIDITY = 0x04b8;

		public const ushort IDS20_OFFSET_LONG_S1_ICINGVERIFICATION_MAXIMUM_WATER = 0x04c8;
		public const ushort IDS20_OFFSET_LONG_S1_ICINGVERIFICATION_SWITCHONDELAY = 0x0184;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING = 0x0528;

		/// <summary>
		/// The S1 limit longs are spaced by 16 (0x4d8–0x528). The matching S2 longs further down
		/// are spaced by 4 (0x58c–0x5a0), so S2 offsets cannot be derived from S1.
		/// </summary>
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_ICE_MAXIMUM = 0x0508;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_ICE_MINIMUM = 0x0518;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_WATER_MAXIMUM = 0x04e8;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_WATER_MINIMUM = 0x04f8;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_ICERATE_MINIMUM = 0x04d8;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_ICERATE_HOLDTIME = 0x01b4;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_MAXIMUMHEATINGTIME = 0x0164;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD = 0x0194;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT = 0x01a4;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_COOLDOWNDURATION = 0x0154;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION = 0x0174;
		public const ushort IDS20_OFFSET_LONG_S1_LIMITSANDTIMER_MEASDURATIONICINGRATE = 0x0144;

		public const ushort IDS20_OFFSET_LONG_S1_TEMPERATUR_OFFSET = 0x0258;
		public const ushort IDS20_POSITION_S2_TEMPERATUR_ADJUST_TEMPERATURE = 0xffe3;
		public const ushort IDS20_POSITION_S2_TEMPERATUR_TEST_TEMPERATURE = 0xfff3;
		public const ushort IDS20_POSITION_S2_TEMPERATUR_ZERO_ADJUST = 0xffd7;
		public const ushort IDS20_OFFSET_BYTE_S2_SENSORTYPE = 0xba9;
		public const ushort IDS20_OFFSET_BYTE_S2_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE = 0xb81;
		public const ushort IDS20_OFFSET_BYTE_S2_LIMITSANDTIMER_ICERATE_HEATING = 0xb84;
		public const ushort IDS20_OFFSET_BYTE_S2_LIMITSANDTIMER_ICERATE_LIMITPERMISSION = 0xb97;
		public const ushort IDS20_OFFSET_LONG_S2_ORIENTATION = 0x022c;
		public const ushort IDS20_OFFSET_BYTE_S2_TEMPERATUR_HEATINGGROUNDEDATMEAS = 0xb7d;

		public const ushort IDS20_OFFSET_LONG_S2_ICINGVERIFICATION_MAXIMUM_TEMPERATURE = 0x027c;
		public const ushort IDS20_OFFSET_LONG_S2_ICINGVERIFICATION_MINUMUM_HUMIDITY = 0x0584;

		public const ushort IDS20_OFFSET_LONG_S2_ICINGVERIFICATION_MAXIMUM_WATER = 0x0588;
		public const ushort IDS20_OFFSET_LONG_S2_ICINGVERIFICATION_SWITCHONDELAY = 0x0218;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING = 0x05a0;

		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_ICE_MAXIMUM = 0x0598;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_ICE_MINIMUM = 0x059c;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_WATER_MAXIMUM = 0x0590;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_WATER_MINIMUM = 0x0594;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_ICERATE_MINIMUM = 0x058c;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_ICERATE_HOLDTIME = 0x0224;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_MAXIMUMHEATINGTIME = 0x0210;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD = 0x021c;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT = 0x0220;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_COOLDOWNDURATION = 0x020c;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION = 0x0214;
		public const ushort IDS20_OFFSET_LONG_S2_LIMITSANDTIMER_MEASDURATIONICINGRATE = 0x0208;

		public const ushort IDS20_OFFSET_LONG_S2_TEMPERATUR_OFFSET = 0x025c;
		/// <summary>
		/// 0x00b95 is 0xb95 = 2965.
		/// </summary>
		public const ushort IDS20_OFFSET_BYTE_SENSORS_SENSORTYPE = 0x00b95;
		public const ushort IDS20_OFFSET_BYTE_SENSORS_SENSOREARLYHEATING = 0x0b80;

		public const ushort IDS20_OFFSET_LONG_SENSORS_ICE_SWOPACTIVESENSOR = 0x0538;
		public const ushort IDS20_OFFSET_LONG_SENSORS_ACCUMULATIONMAXIMUM = 0x0890;
		/// <summary>
		/// 65504–65521 are 0xffe0, 0xffe1, 0xfff0 and 0xfff1. Test is adjust + 0x10.
		/// </summary>
		public const ushort IDS20_POSITION_TH_ADJUST_HUMIDITY = 65505;
		public const ushort IDS20_POSITION_TH_TEST_HUMIDITY = 65521;
		public const ushort IDS20_POSITION_TH_ADJUST_TEMPERATURE = 65504;
		public const ushort IDS20_POSITION_TH_TEST_TEMPERATURE = 65520;
		public const ushort IDS20_OFFSET_LONG_TH_HUMIDITY_OFFSET = 0x03AC;
		public const ushort IDS20_OFFSET_LONG_TH_TEMPERATURE_OFFSET = 0x0264;

		// SDI-12
		public const ushort IDS20_OFFSET_BYTE_SDI12_M_RESPONSE = 0xb91;

		// TECHNICS (BLOCK: REGEL-FUNKTIONEN)
		public const ushort IDS20_OFFSET_BYTE_TECHNICS_FUNCTIONALSWITCHMONITORING = 0x00b57;
		public const ushort IDS20_OFFSET_BYTE_TECHNICS_OFF_FUNCTIONALSWITCH = 0xb56;
		public const ushort IDS20_OFFSET_LONG_TECHNICS_OFF_TURNOFFTEMPERATURE = 0x0268;

		// UNITS
		public const ushort IDS20_OFFSET_BYTE_UNITS_TEMPERATURE_UNIT = 0xba8;
		public const ushort IDS20_OFFSET_BYTE_UNITS_TEMPERATURE_DECIMALS = 45;

		// MEASUREMENTTABLE
		public const ushort IDS20_OFFSET_BYTE_MEASUREMENTTABLE_LABEL = 200;
		public const ushort IDS20_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 1900;

		// ICINGTABLE
		public const ushort IDS20_OFFSET_BYTE_ICINGTABLE_UNITS_UNIT_ICE = 170;
		public const ushort IDS20_OFFSET_BYTE_ICINGTABLE_UNITS_UNIT_ICERATE = 163;
		public const ushort IDS20_OFFSET_BYTE_ICINGTABLE_UNITS_DECIMALS_ICE = 47;
		public const ushort IDS20_OFFSET_BYTE_ICINGTABLE_UNITS_DECIMALS_ICERATE = 48;
		public const ushort IDS20_OFFSET_BYTE_ICINGTABLE_UNITS_AMOUNTOFMEASUREVALUES = 44;

		/// <summary>
		/// Recalculation tables start 0x50 = 80 bytes apart: 0x6ac, 0x6fc, 0x74c, 0x79c, 0x7ec,
		/// 0x83c.
		/// </summary>
		public const ushort IDS20_OFFSET_LONG_ICINGTABLE_RECALCULATION_S01 = 0x06ac;
		public const ushort IDS20_OFFSET_LONG_ICINGTABLE_RECALCULATION_S02 = 0x06fc;
		public const ushort IDS20_OFFSET_LONG_ICINGTABLE_RECALCULATION_S03 = 0x074c;
		public const ushort IDS20_OFFSET_LONG_ICINGTABLE_RECALCULATION_S04 = 0x079c;
		public const ushort IDS20_OFFSET_LONG_ICINGTABLE_RECALCULATION_LF_HUMIDITY = 0x07ec;
		public const ushort IDS20_OFFSET_LONG_ICINGTABLE_RECALCULATION_HF_HUMIDITY = 0x083c;
		public const ushort IDS20_OFFSET_LONG_ICINGTABLE_UNITS_ICERATE_UNITTIMEBASE = 0x01c4;


		// SPECIAL
		public const ushort IDS20_POSITION_SPECIAL_RELAYRESETCOUNTERS = 65498;
		public const ushort IDS20_POSITION_SPECIAL_RELAYSIMULATEOUTPUTS = 0xff2a;

		//SENSORNULLWERTE
		public const ushort IDS20_OFFSET_LONG_SENSORNULLWERTE_C_LF = 0x034C;
		public const ushort IDS20_OFFSET_LONG_SENSORNULLWERTE_C_HF = 0x0374;

		//ICE-PARAMETER
		public const ushort IDS20_OFFSET_BYTE_ICEPARAMETER_TEMPKOMP = 0xb5b;
		public const ushort IDS20_OFFSET_BYTE_ICEPARAMETER_TEMPAUSW = 0xb5f;
		public const ushort IDS20_OFFSET_BYTE_ICEPARAMETER_EISBERECHNUNG = 0xb63;
		/// <summary>
		/// C1, C2, C3, ALPHA, HF_CMULT and CAIR step by 16: 0x3e8–0x438.
		/// </summary>
		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_C1 = 0x03E8;
		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_C2 = 0x03F8;

		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_C3 = 0x0408;
		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_CAIR = 0x0438;
		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_ABGLOBEN = 0x0548;
		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_ABGLUNTEN = 0x0558;
		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_ALPHA = 0x0418;
		public const ushort IDS20_OFFSET_LONG_ICEPARAMETER_HF_CMULT = 0x0428;

		//IMPEDANZ-PARAMETER
		public const ushort IDS20_OFFSET_BYTE_IMPEDANZPARAMETER_MAXMAGNITUDENSTREUUNG = 46;
		public const ushort IDS20_OFFSET_BYTE_IMPEDANZPARAMETER_ERSATZSCHALTBILD = 0xb90;
		public const ushort IDS20_OFFSET_BYTE_IMPEDANZPARAMETER_FREQSCANANZAHL = 41;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS = 0x03A4;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS = 116;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS = 112;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS = 108;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_CWERT_CP1RFBPAR = 0x03A8;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_CWERT_MSRPARASIT = 0x03A0;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT = 124;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_AUFSPREIZUNG_MESSFREQ = 100;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_SETTLING_ANZAHL = 104;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ = 92;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ = 96;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ = 264;

		//IMPEDANZ-KALIBRIERUNG
		public const ushort IDS20_POSITION_IMPEDANZKALIBRIERUNG_STARTECWERTKALIBRIERUNG = 0xff23;
		public const ushort IDS20_POSITION_IMPEDANZKALIBRIERUNG_STARTECWERTTESTABLAUF = 0xff24;

		/// <summary>
		/// Offsets 0x0000 and 0x0014 (20) match the SPA2 CALWIK and TESTWIK layout.
		/// </summary>
		public const ushort IDS20_OFFSET_BYTE_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALWIK = 0x0000;
		public const ushort IDS20_OFFSET_BYTE_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTWIK = 0x0014;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ = 0x00C8;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALC = 0x02AC;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT = 0x039C;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT = 0x0078;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET = 0x0080;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW = 0x0084;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX = 0x0088;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX = 0x008c;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG = 0x0094;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG = 0x0090;
		public const ushort IDS20_OFFSET_LONG_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTC = 0x02FC;

		//RESTLICHE PARAMETER(BLOCK: Bevorzugte Richtung, Regelfunktionen usw.)
		public const ushort IDS20_OFFSET_BYTE_RESTLICHEPARAMETER_RICHTUNGSAUSWERTUNG = 0x0B82;
		public const ushort IDS20_OFFSET_BYTE_RESTLICHEPARAMETER_RICHTUNGSGRENZE15GRAD = 0x0031;
		public const ushort IDS20_OFFSET_BYTE_RESTLICHEPARAMETER_RICHTUNGSGRENZE45GRAD = 0x0032;
		public const ushort IDS20_OFFSET_BYTE_RESTLICHEPARAMETER_HEIZUNG_HALTEBEIMESSUNG = 0xb55;
		public const ushort IDS20_OFFSET_BYTE_RESTLICHEPARAMETER_MESSRATEFUERHEIZSTROM = 0xba5;
		public const ushort IDS20_OFFSET_LONG_RESTLICHEPARAMETER_HEIZUNG_SICHERHEITSSTOP = 0x0894;
		public const ushort IDS20_OFFSET_LONG_RESTLICHEPARAMETER_VORABHEIZENBEINULLABGLEICH = 0x0140;
		public const ushort IDS20_OFFSET_LONG_RESTLICHEPARAMETER_EPSILON_ICE_LOW = 0x0448;
		public const ushort IDS20_OFFSET_LONG_RESTLICHEPARAMETER_EPSILON_ICE_HIGH = 0x0458;
		public const ushort IDS20_OFFSET_LONG_RESTLICHEPARAMETER_TEMPERATURKONSTANTE = 0x0468;
		public const ushort IDS20_OFFSET_LONG_RESTLICHEPARAMETER_FREQUENZKONSTANTE = 0x0478;

		//SENSORTEMPERATURPARAMETER
		public const ushort IDS20_OFFSET_BYTE_SENSORTEMPERATURPARAMETER_MESSRATEFUERTFFUEHLER = 0xba6;
		public const ushort IDS20_OFFSET_BYTE_SENSORTEMPERATURPARAMETER_MESSRATEFUERPT1000 = 0xba7;
		public const ushort IDS20_OFFSET_LONG_SENSORTEMPERATURPARAMETER_TFTEMPMULT = 0x03B4;
		public const ushort IDS20_OFFSET_LONG_SENSORTEMPERATURPARAMETER_TFFUEHLER_BASISOFFSET = 0x03c8;
		public const ushort IDS20_OFFSET_LONG_SENSORTEMPERATURPARAMETER_TFFEUCHTEMULT = 0x03B8;
		public const ushort IDS20_OFFSET_LONG_SENSORTEMPERATURPARAMETER_PT1000_LINEARISIERUNG = 0x03BC;
		public const ushort IDS20_OFFSET_LONG_SENSORTEMPERATURPARAMETER_PT1000_MULTTHERM = 0x03c0;
		public const ushort IDS20_OFFSET_LONG_SENSORTEMPERATURPARAMETER_PT1000_BASISOFFSET = 0x03c4;

		//ANALOG-KALIBRIERUNG
		public const ushort IDS20_POSITION_ANALOGKALIBRIERUNG_STARTEANINKALIBRIERUNG = 0xff25;
		public const ushort IDS20_OFFSET_LONG_ANALOGKALIBRIERUNG_1VOLTWERTFUERTF = 0x0050;
		public const ushort IDS20_OFFSET_LONG_ANALOGKALIBRIERUNG_1VOLTHEIZSTROMWERT = 0x0054;
		public const ushort IDS20_OFFSET_LONG_ANALOGKALIBRIERUNG_SHUNTRELATIV = 0x0058;
		public const ushort IDS20_OFFSET_LONG_ANALOGKALIBRIERUNG_HEATINGOFFSET = 0x0098;
		public const ushort IDS20_OFFSET_LONG_ANALOGKALIBRIERUNG_KALIBRIERWIDERSTAND = 0x03B0;
		public const ushort IDS20_OFFSET_LONG_ANALOGKALIBRIERUNG_KALIBRIERSPANNUNG = 0x03cc;

		/************************************************************************************
		 * DP20                                                                             *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_DP20 = 0x00;
		/// <summary>
		/// 0x1130 = 4400.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_DP20 = 0x1130;

		// Sondenbasierte Parameter DP20_SBP
		public const ushort DP20_OFFSET_BYTE_MEDIUM = 0xFAC;
		public const ushort DP20_OFFSET_BYTE_MEDIUM_DEFAULT = 0xFA9;

		/// <summary>
		/// The set-point blocks for NaCl, CaCl2, MgCl2 and custom media interleave 4 apart. Each
		/// kind of value forms a row of four: set points 0x2a4–0x2b0, minimums 0x2b4–0x2c0,
		/// maximums 0x2c4–0x2d0. Medium k (0–3) is at row start + 4·k.
		/// </summary>
		public const ushort DP20_OFFSET_LONG_NACL_SET_POINT = 0x02A4;
		public const ushort DP20_OFFSET_LONG_NACL_MINIMUM_SET_POINT = 0x02B4;
		public const ushort DP20_OFFSET_LONG_NACL_MAXIMUM_SET_POINT = 0x02C4;
		public const ushort DP20_OFFSET_LONG_NACL_IOUT1_CONCENTRATION_SPAN = 0x02E4;
		public const ushort DP20_OFFSET_LONG_NACL_IOUT1_CONCENTRATION_MIN_VALUE = 0x02D4;
		public const ushort DP20_OFFSET_LONG_NACL_SET_POINT_RANGE = 0x030C;

		public const ushort DP20_OFFSET_LONG_CACL2_SET_POINT = 0x02A8;
		public const ushort DP20_OFFSET_LONG_CACL2_MINIMUM_SET_POINT = 0x02B8;
		public const ushort DP20_OFFSET_LONG_CACL2_MAXIMUM_SET_POINT = 0x02C8;
		public const ushort DP20_OFFSET_LONG_CACL2_IOUT1_CONCENTRATION_SPAN = 0x02E8;
		public const ushort DP20_OFFSET_LONG_CACL2_IOUT1_CONCENTRATION_MIN_VALUE = 0x02D8;
		public const ushort DP20_OFFSET_LONG_CACL2_SET_POINT_RANGE = 0x0310;

		public const ushort DP20_OFFSET_LONG_MGCL2_SET_POINT = 0x02AC;
		public const ushort DP20_OFFSET_LONG_MGCL2_MINIMUM_SET_POINT = 0x02BC;
		public const ushort DP20_OFFSET_LONG_MGCL2_MAXIMUM_SET_POINT = 0x02CC;
		public const ushort DP20_OFFSET_LONG_MGCL2_IOUT1_CONCENTRATION_SPAN = 0x02EC;
		public const ushort DP20_OFFSET_LONG_MGCL2_IOUT1_CONCENTRATION_MIN_VALUE = 0x02DC;
		public const ushort DP20_OFFSET_LONG_MGCL2_SET_POINT_RANGE = 0x0314;

		public const ushort DP20_OFFSET_LONG_CUSTOM_SET_POINT = 0x02B0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_MINIMUM_SET_POINT = 0x02C0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_MAXIMUM_SET_POINT = 0x02D0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_IOUT1_CONCENTRATION_SPAN = 0x02F0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_IOUT1_CONCENTRATION_MIN_VALUE = 0x02E0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_SET_POINT_RANGE = 0x0318;

		/// <summary>
		/// Counts are single bytes at 0x3d and 0x3e, and the temperature and concentration arrays
		/// start at 0xa64 and 0xac8.
		/// </summary>
		public const ushort DP20_OFFSET_BYTE_CUSTOM_USERTABLES_NUM_OF_TEMPERATURES = 0x003D;
		public const ushort DP20_OFFSET_BYTE_CUSTOM_USERTABLES_TEMPERATURES = 0x0a64;
		public const ushort DP20_OFFSET_BYTE_CUSTOM_USERTABLES_NUM_OF_CONCENTRATIONS = 0x003E;
		public const ushort DP20_OFFSET_BYTE_CUSTOM_USERTABLES_CONCENTRATIONS = 0x0ac8;
		/// <summary>
		/// The density tables T01–T26 start 0x190 = 400 bytes apart, starting at 0x370. Tn = 0x370
		/// + 400·(n−1); T26 = 0x370 + 10000 = 0x2a80.
		/// </summary>
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T01 = 0x0370;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T02 = 0x0500;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T03 = 0x0690;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T04 = 0x0820;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T05 = 0x09B0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T06 = 0x0B40;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T07 = 0x0CD0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T08 = 0x0E60;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T09 = 0x0FF0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T10 = 0x1180;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T11 = 0x1310;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T12 = 0x14a0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T13 = 0x1630;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T14 = 0x17c0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T15 = 0x1950;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T16 = 0x1ae0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T17 = 0x1c70;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T18 = 0x1e00;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T19 = 0x1f90;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T20 = 0x2120;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T21 = 0x22b0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T22 = 0x2440;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T23 = 0x25d0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T24 = 0x2760;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T25 = 0x28f0;
		public const ushort DP20_OFFSET_LONG_CUSTOM_USERTABLES_DENSITY_T26 = 0x2a80;

		public const ushort DP20_OFFSET_BYTE_CUSTOM_MEDIUM_NAME = 0xE2;
		public const ushort DP20_POSITION_COMMAND_TEST_TEMPERATURES = 65520;
		public const ushort DP20_POSITION_COMMAND_ADJUST_TEMPERATURES = 65504;
		public const ushort DP20_OFFSET_BYTE_TEMPERATURE_UNIT = 4016;
		public const ushort DP20_OFFSET_BYTE_ADJUSTMENT_ACTIVE = 0xFA8;
		public const ushort DP20_OFFSET_BYTE_OUT_OF_RANGE_ACTIVE = 0xFA7;
		public const ushort DP20_OFFSET_BYTE_IOUT1_OUTPUT_OPTION = 0xFAD;
		public const ushort DP20_OFFSET_BYTE_IOUT1_OUTPUT_PARAMETER = 0xFAF;
		public const ushort DP20_OFFSET_BYTE_SDI12_M_RESPONSE = 0xFAB;

		/// <summary>
		/// The written value is 29.
		/// </summary>
		public const ushort DP20_OFFSET_BYTE_OUTPUT_PROTOCOL_MODBUS = 0x0000001D;
		public const ushort DP20_OFFSET_LONG_CONCENTATION_ADJUSTMENT = 0x019C;
		public const ushort DP20_OFFSET_LONG_DENSITY_ADJUSTMENT = 0x0198;
		public const ushort DP20_OFFSET_LONG_DELAY_OUT_OF_RANGE = 768;
		public const ushort DP20_OFFSET_LONG_MIXERCONTROLLER_PROPORTIONAL_FACTOR = 0x0094;
		public const ushort DP20_OFFSET_LONG_MIXERCONTROLLER_INTEGRAL_FACTOR = 0x0098;
		public const ushort DP20_OFFSET_LONG_MIXERCONTROLLER_DIFFERENTIAL_FACTOR = 0x009C;
		public const ushort DP20_OFFSET_LONG_MIXERCONTROLLER_CONTROL_INTERVAL = 0x02F4;
		public const ushort DP20_OFFSET_LONG_MIXERCONTROLLER_MINIMUM_PULSE_LENGTH = 0x02F8;
		public const ushort DP20_OFFSET_LONG_MIXERCONTROLLER_INPUT_DELAY = 0x02FC;
		public const ushort DP20_OFFSET_LONG_MEDIUM_TEMPERATURE_OFFSET = 0x0178;
		public const ushort DP20_OFFSET_LONG_INTERNAL_TEMPERATURE_OFFSET = 0x0174;
		public const ushort DP20_OFFSET_LONG_IOUT1_DENSITY_SPAN = 0x028C;
		public const ushort DP20_OFFSET_LONG_IOUT1_DENSITY_MIN_VALUE = 0x0288;
		public const ushort DP20_OFFSET_LONG_IOUT2_4_20_MA_SPAN = 0x0170;
		public const ushort DP20_OFFSET_LONG_IOUT2_4_MA_VALUE = 0x016C;
		public const ushort DP20_OFFSET_LONG_MEASUREMENT_OUTPUT_INTERVAL = 0x0068;
		public const ushort DP20_OFFSET_BYTE_MEASUREMENTTABLE_IDENTIFIER = 0x0104;
		public const ushort DP20_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 0x7A8;

		public const ushort DP20_POSITION_COMMAND_LED_UND_OUTPUT_TEST = 0xFFD1;
		public const ushort DP20_POSITION_COMMAND_SELBSTTEST = 0xFFD2;
		public const ushort DP20_POSITION_COMMAND_DEBUGAUSGABE = 0xFFD3;
		public const ushort DP20_POSITION_COMMAND_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_DICHTE = 0xFF24;
		public const ushort DP20_POSITION_COMMAND_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_KONZENTRATION = 0xFF27;
		public const ushort DP20_POSITION_COMMAND_DP20_KALIBRIERUNG_WASSER_KALT_KALIBRIERE_WASSER_KALT = 0xFF25;
		public const ushort DP20_POSITION_COMMAND_DP20_KALIBRIERUNG_WASSER_WARM_KALIBRIERE_WASSER_WARM = 0xFF26;
		public const ushort DP20_POSITION_COMMANDAD7794_KALIBRIERUNG_PTC_KALIBRIERWERTE_KALIBRIERE_PTC_R_MESSUNG = 0xFF23;
		/// <summary>
		/// The DP2 prefix differs from the DP20 prefix of its neighbours. The value is 0xFF21.
		/// </summary>
		public const ushort DP2_POSITION_COMMAND_KALIB_4_20_MA_AUSGAENGE_KALIBRIEREN = 0xFF21;

		public const ushort DP20_OFFSET_BYTE_POLUNG_INVERTIERT = 0xFAE;
		public const ushort DP20_OFFSET_BYTE_FREQUENZAUSGABE_AKTIVIERT = 0xFAA;

		public const ushort DP20_OFFSET_BYTE_SBP_DECIMALPLACES_DICHTE = 0x41;
		public const ushort DP20_OFFSET_BYTE_SBP_DECIMALPLACES_KONZENTRATION = 0x42;
		public const ushort DP20_OFFSET_BYTE_SBP_DECIMALPLACES_TEMPERATUREN = 0x43;

		/// <summary>
		/// The two system table temperature counts are adjacent bytes, 0x3f and 0x40.
		/// </summary>
		public const ushort DP20_OFFSET_BYTE_SYSEMTABELLEN_MEDIUM1_ANZAHL_TEMPERATUREN = 0x003F;
		public const ushort DP20_OFFSET_BYTE_SYSEMTABELLEN_MEDIUM2_ANZAHL_TEMPERATUREN = 0x0040;

		public const ushort DP20_OFFSET_LONG_RESONANZOFFSET = 0x006C;
		public const ushort DP20_OFFSET_LONG_AMPLITUDENREGELUNG_BIS = 0x0070;
		public const ushort DP20_OFFSET_LONG_PHASENREGELUNG_AB = 0x0074;
		public const ushort DP20_OFFSET_LONG_AMPLITUDENREGELUNG_P = 0x0078;
		public const ushort DP20_OFFSET_LONG_AMPLITUDENREGELUNG_D = 0x007C;
		public const ushort DP20_OFFSET_LONG_PHASENREGELUNG_P = 0x0080;
		public const ushort DP20_OFFSET_LONG_PHASENREGELUNG_I = 0x0084;
		public const ushort DP20_OFFSET_LONG_PHASENREGELUNG_D = 0x0088;
		public const ushort DP20_OFFSET_LONG_MITTELWERT_PERIODE = 0x0148;
		public const ushort DP20_OFFSET_LONG_SYSEMTABELLEN_MEDIUM1_TEMPERATURTABELLE_TEMPERATUR = 0x00F4;
		public const ushort DP20_OFFSET_LONG_SYSEMTABELLEN_MEDIUM1_PERIODENTABELLE_PERIODE = 0x00A0;
		public const ushort DP20_OFFSET_LONG_SYSEMTABELLEN_MEDIUM1_DICHTETABELLE_DICHTE = 0x031C;
		public const ushort DP20_OFFSET_LONG_SYSEMTABELLEN_MEDIUM2_TEMPERATURTABELLE_TEMPERATUR = 0x020C;
		public const ushort DP20_OFFSET_LONG_SYSEMTABELLEN_MEDIUM2_PERIODENTABELLE_PERIODE = 0x01B8;
		/// <summary>
		/// 0x2c10 = 11280, beyond the last custom density table (0x2a80), while the medium 1
		/// density table is at 0x31c.
		/// </summary>
		public const ushort DP20_OFFSET_LONG_SYSEMTABELLEN_MEDIUM2_DICHTETABELLE_DICHTE = 0x2C10;

		/// <summary>
		/// In each calibration set the target density, temperature and period are separate longs.
		/// For air/medium: 0x1a8, 0x1a0 and 0x1b0.
		/// </summary>
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_LUFT_MEDIUM_SOLLDICHTE = 0x01A8;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_LUFT_MEDIUM_TEMPERATUR = 0x01A0;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_LUFT_MEDIUM_PERIODE = 0x01b0;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_WASSER_KALT_SOLLDICHTE = 0x01ac;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_WASSER_KALT_TEMPERATUR = 0x01a4;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_WASSER_KALT_PERIODE = 0x01b4;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_WASSER_WARM_SOLLDICHTE = 0x0190;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_WASSER_WARM_TEMPERATUR = 0x018C;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_WASSER_WARM_PERIODE = 0x0194;
		public const ushort DP20_OFFSET_LONG_DP20_KALIBRIERUNG_WASSER_TEMPERATURKOEFFIZIENT = 0x0180;
		public const ushort DP20_OFFSET_LONG_AD7794_KALIBRIERUNG_PTC_KALIBRIERWERTE_PT1000_CAL = 0x0060;
		public const ushort DP20_OFFSET_LONG_AD7794_KALIBRIERUNG_PTC_KALIBRIERWERTE_PTC_KALIBRIERWID_MEDIUM = 0x029C;
		public const ushort DP20_OFFSET_LONG_AD7794_KALIBRIERUNG_PTC_KALIBRIERWERTE_PTC_KALIBRIERWID_INTERN = 0x02A0;
		public const ushort DP20_OFFSET_LONG_PTC_PARAMETER_PT1000_LINEARISIERUNG = 0x0290;
		public const ushort DP20_OFFSET_LONG_PTC_PARAMETER_PT1000_MULT_THERM = 0x0294;
		public const ushort DP20_OFFSET_LONG_PTC_PARAMETER_PT1000_BASIS_OFFSET = 0x0298;

		/// <summary>
		/// The 4–20 mA calibration longs use the same layout as USH9: 0x50–0x5c.
		/// </summary>
		public const ushort DP20_OFFSET_LONG_KALIB_IOUT1_DIGITS_FUER_4_MA = 0x50;
		public const ushort DP20_OFFSET_LONG_KALIB_IOUT2_DIGITS_FUER_4_MA = 0x54;
		public const ushort DP20_OFFSET_LONG_KALIB_IOUT1_DIGITS_FUER_4_20_MA = 0x58;
		public const ushort DP20_OFFSET_LONG_KALIB_IOUT2_DIGITS_FUER_4_20_MA = 0x5c;

		/************************************************************************************
		 * LSH                                                                              *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_LSH = 0;
		/// <summary>
		/// Equal to SYSTEM_OFFSET_LONG_LSH.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_LSH = 4400;

		// CYCLIC OUTPUTS
		public const ushort LSH_POSITION_COMMAND_HEATING_TEST = 65490;
		public const ushort LSH_POSITION_COMMAND_SIMULATE_CURRENT_OUTPUT = 65488;
		public const ushort LSH_POSITION_COMMAND_SIMULATE_DIGOUT = 65489;
		public const ushort LSH_POSITION_COMMAND_4_20_MA_AUSGAENGE_KALIBRIEREN = 0xff22;
		public const ushort LSH_POSITION_COMMAND_SIMULATE_CURRENTOUTPUT = 0xff2a;
		public const ushort LSH_OFFSET_BYTE_GEMOETRY_FORMHISTORY = 71;
		public const ushort LSH_OFFSET_BYTE_GEMOETRY_OLDFORMHISTORY = 70;

		// MOVING FILTER
		public const ushort LSH_OFFSET_BYTE_MOVINGFILTER_MAXIMALFILTERDELAY = 0x118c;
		public const ushort LSH_OFFSET_BYTE_MOVINGFILTER_TYPE = 0xf79;

		// HEATING
		public const ushort LSH_OFFSET_BYTE_HEATING_WORKFLOW = 0xfbe;
		public const ushort LSH_OFFSET_BYTE_HEATING_DRAFTMEASUREMENTDURATION = 68;

		// UNITS
		public const ushort LSH_OFFSET_BYTE_UNITS_SNOWDEPTH_UNIT = 0xf81;
		public const ushort LSH_OFFSET_BYTE_UNITS_SNOWDEPTH_DECIMALS = 61;
		public const ushort LSH_OFFSET_BYTE_UNITS_TEMPERATURE_UNIT = 0xf82;
		public const ushort LSH_OFFSET_BYTE_UNITS_TEMPERATURE_DECIMALS = 62;

		// SDI-12
		public const ushort LSH_OFFSET_BYTE_SDI12_M_RESPONSE = 0xf7e;

		// ANALOG_OUTPUT
		public const ushort LSH_OFFSET_BYTE_ANALOGOUTPUT_OUTPUTSTATUS = 27;
		public const ushort LSH_OFFSET_BYTE_ANALOGOUTPUT_OUTPUTVALUE = 0xf87;

		// GEOMETRY
		public const ushort LSH_OFFSET_BYTE_GEOMETRY_UNCERTAINTYCHOICE = 0xf7f;

		// STATUS
		public const ushort LSH_OFFSET_BYTE_STATUS_MINIMUM_HOLDINGTIME = 0x12a8;
		/// <summary>
		/// The AV1–AV4 choice bytes are consecutive, 72–75.
		/// </summary>
		public const ushort LSH_OFFSET_BYTE_MEASUREMENTCHOICE_AV1 = 72;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENTCHOICE_AV2 = 73;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENTCHOICE_AV3 = 74;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENTCHOICE_AV4 = 75;
		public const ushort LSH_OFFSET_BYTE_FILTER_2_SIGMA_SCALE = 0x1194;
		public const ushort LSH_OFFSET_BYTE_MEASDURATION_INTERPRETATION = 0xf7b;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENTSTABLE_IDENTIFIER = 260;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENTSTABLE_UNIT = 0x0456;

		public const ushort LSH_OFFSET_LONG_GEMOETRY_DISTANCEFACTOR = 0x0528;
		public const ushort LSH_OFFSET_LONG_GEMOETRY_OLDDISTANCEFACTOR = 0x052c;
		public const ushort LSH_OFFSET_LONG_SNOWDEPTH_DISTANCETOZERO = 0x0378;
		public const ushort LSH_OFFSET_LONG_STATUSLIMITS_SNOWDEPTHLIMIT = 0x0390;
		public const ushort LSH_OFFSET_LONG_STATUSLIMITS_REFLECTION_MAXSNOWDEPTH = 0x0394;
		public const ushort LSH_OFFSET_LONG_STATUSLIMITS_REFLECTION_QUALITYRATE = 0x053c;
		public const ushort LSH_OFFSET_LONG_HEATING_QUALITYRATE = 0x0540;
		public const ushort LSH_OFFSET_LONG_HEATING_MINIMALVOLTAGE = 0x0524;
		public const ushort LSH_OFFSET_LONG_ANALOGOUTPUT_IOUT_4_20_MA_SPAN = 880;
		public const ushort LSH_OFFSET_LONG_ANALOGOUTPUT_IOUT_4_MA_VALUE = 884;

		// MEASUREMENT
		public const ushort LSH_OFFSET_BYTE_RESETBEHAVIOR = 0xf7a;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENT_LASERMEASUREMENTDURATION = 63;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENT_ZEITANTEIL_FUER_LEICA_QUAL = 64;
		/// <summary>
		/// These BYTE entries at 0x1180–0x11ac step by 4.
		/// </summary>
		public const ushort LSH_OFFSET_BYTE_MEASUREMENT_DIMETIXMULT_SPRUNG_21 = 0x1184;
		public const ushort LSH_OFFSET_BYTE_MEASUREMENT_DIMETIXMULT_SPRUNG_20 = 0x1180;
		public const ushort LSH_OFFSET_BYTE_QUALITAET_FILTERDAUER = 0x1188;
		public const ushort LSH_OFFSET_BYTE_QUALITAET_TYPE = 0xf78;
		public const ushort LSH_OFFSET_BYTE_QUALITAET_FERNGRENZE = 0x1198;
		public const ushort LSH_OFFSET_BYTE_QUALITAET_GEWICHTUNG_BREITE = 0x119C;
		public const ushort LSH_OFFSET_BYTE_HEATING_12V_DUTY_ANTEIL_16TEL = 65;
		public const ushort LSH_OFFSET_BYTE_HEATING_24V_DUTY_ANTEIL_16TEL = 69;
		public const ushort LSH_OFFSET_BYTE_HEATING_BESCHLAG_FEHLERMASKE = 66;
		public const ushort LSH_OFFSET_BYTE_HEATING_BESCHLAG_DIMETIXANZ = 67;
		public const ushort LSH_OFFSET_BYTE_HEATING_BESCHLAG_DIMETIX1 = 0x1190;
		public const ushort LSH_OFFSET_BYTE_HEATING_BESCHLAG_DIMETIX2 = 0x11A0;
		public const ushort LSH_OFFSET_BYTE_HEATING_BESCHLAG_DIMETIX3 = 0x11A4;
		public const ushort LSH_OFFSET_BYTE_HEATING_LASERMINIMALEMESSDISTANZ = 0x12a4;
		/// <summary>
		/// The 4 mA digits are at 0x11a8 and the span digits at 0x11ac.
		/// </summary>
		public const ushort LSH_OFFSET_BYTE_KALIB_IOUT_DIGITS_4_MA = 0x11A8;
		public const ushort LSH_OFFSET_BYTE_KALIB_IOUT_DIGITS_4_20_MA = 0x11ac;

		// NEIGUNGSSENSOR
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSMULT = 0x12ac;
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_START_TEMPERATURKALIBRIERUNG = 0xf88;
		/// <summary>
		/// The count is at 0x11b0, followed by four compensation tables 40 apart: 0x11d8, 0x1200,
		/// 0x1228 and 0x1250.
		/// </summary>
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_TEMPERATURKOMP_ANZ = 0x11B0;
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_TEMPERATURKOMP_TEMP = 0x11D8;
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_TEMPERATURKOMP_X_RI = 0x1200;
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_TEMPERATURKOMP_Y_RI = 0x1228;
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_TEMPERATURKOMP_Z_RI = 0x1250;
		/// <summary>
		/// The offset, sensitivity and rotation calibration values are 12 bytes apart: 0x127c,
		/// 0x1288, 0x1294.
		/// </summary>
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_KALIBRATIONSWERTE_OFFSET = 0x127C;
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_KALIBRATIONSWERTE_SENSITIVITY = 0x1288;
		public const ushort LSH_OFFSET_BYTE_NEIGUNGSSENSOR_KALIBRATIONSWERTE_ROTATION = 0x1294;
		public const ushort LSH_OFFSET_LONG_HEATING_ZIELTEMPERATUR = 0x0504;
		public const ushort LSH_OFFSET_LONG_HEATING_EISABHEIZUNG_ZIELTEMPERATUR = 0x050c;
		public const ushort LSH_OFFSET_LONG_HEATING_HEIZSTOPTEMPERATUR = 0x051c;
		public const ushort LSH_OFFSET_LONG_HEATING_INTERNETEMPERATURANPASSUNG = 0x0538;
		public const ushort LSH_OFFSET_LONG_NEIGUNGSSENSOR_BACKUP_ABSTANDSFAKTOR = 0x0530;
		public const ushort LSH_OFFSET_LONG_NEIGUNGSSENSOR_NEIGUNGSSCHWANKUNG_BEI_GEOM = 0x0534;
		public const ushort LSH_OFFSET_LONG_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSOFFSET = 0x0544;
		public const ushort LSH_OFFSET_LONG_NEIGUNGSSENSOR_KAL_TEMPERATUR_FUER_NEIGUNG = 0x0510;
		public const ushort LSH_OFFSET_LONG_NEIGUNGSSENSOR_LASER_GIER_KORREKTUR = 0x0514;
		public const ushort LSH_OFFSET_LONG_NEIGUNGSSENSOR_LASER_STEIGUNGS_KORREKTUR = 0x0518;

		// MAINTENANCE
		public const ushort LSH_OFFSET_LONG_RAUSCHEN_X_ACHSE = 384;
		public const ushort LSH_OFFSET_LONG_RAUSCHEN_Y_ACHSE = 388;
		public const ushort LSH_OFFSET_LONG_RAUSCHEN_Z_ACHSE = 392;
		
		/************************************************************************************
		 * TQAMP2                                                                             *
		 ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_TQAMP2 = 0;
		/// <summary>
		/// Equal to SYSTEM_OFFSET_LONG_TQAMP2.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_TQAMP2 = 4400;

        // Basic Settings
        public const ushort TQAMP2_OFFSET_BYTE_TQNAME = 227;

        public const ushort TQAMP2_OFFSET_BYTE_TQID = 0xf7e;
        public const ushort TQAMP2_OFFSET_BYTE_RF_CHANNEL = 0xfb0;

        public const ushort TQAMP2_OFFSET_LONG_SEND_INTERVAL = 116;
        public const ushort TQAMP2_OFFSET_LONG_SYNCDATE = 84;
        public const ushort TQAMP2_OFFSET_LONG_SYNCTIME = 88;

        // Sensor Settings
        public const ushort TQAMP2_OFFSET_BYTE_SENSORS_TEMPERATURE_COMPENSATION = 0xf7c;
        public const ushort TQAMP2_OFFSET_BYTE_SENSORS_MEASUREMENT_FREQUENCY = 0xf84;
        public const ushort TQAMP2_OFFSET_BYTE_SENSORS_CONDUCTIVITY_DECIMALS = 0xfb2;
        public const ushort TQAMP2_OFFSET_BYTE_SENSORS_FL_GAIN = 0xf7b;
        public const ushort TQAMP2_OFFSET_BYTE_SENSORS_FL_TRACER = 0xf82;
        public const ushort TQAMP2_OFFSET_BYTE_SENSORS_RECORDING_TIME = 65;
        public const ushort TQAMP2_OFFSET_BYTE_SENSORS_INACTIVITY_TIMEOUT = 72;

        public const ushort TQAMP2_OFFSET_LONG_SENSORS_CELL_CONSTANT = 0x01e4;
        public const ushort TQAMP2_OFFSET_LONG_SENSORS_TEMPERATURE_COEFFICIENT = 0x01e8;

        public const ushort TQAMP2_OFFSET_LONG_SENSORS_CONSTANT_MEASUREMENT_FREQUENCY = 108;
        public const ushort TQAMP2_OFFSET_LONG_SENSORS_NTC_BETA = 112;
        public const ushort TQAMP2_OFFSET_LONG_SENSORS_WINDSPEED_MEASUREMENT_DURATION = 104;

        // MEASUREMENTTABLE
        public const ushort TQAMP2_OFFSET_BYTE_MEASUREMENTTABLE_IDENTIFIER = 260;
        public const ushort TQAMP2_OFFSET_BYTE_MEASUREMENTTABLE_UNIT = 0x7a8;

        // Test Commands
        public const ushort TQAMP2_POSITION_COMMAND_SWITCH_OFF = 65320;
        public const ushort TQAMP2_POSITION_COMMAND_DATA_STORAGE = 65495;

        public const ushort TQAMP2_POSITION_COMMAND_TESTE_SPEZIALMESSTEIL = 65319;
        public const ushort TQAMP2_POSITION_COMMAND_TESTE_DISPLAY = 65322;

        // Service Settings
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_DEVICE_ID = 3104;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_USB_MODUS = 3971;

        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_MELVATO_ADDON_BOARD = 3962;

        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL = 62;

        /// <summary>
        /// The channel bytes 1–8 are consecutive, 74–81. Channel n is at 73 + n.
        /// </summary>
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_1 = 74;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_2 = 75;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_3 = 76;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_4 = 77;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_5 = 78;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_6 = 79;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_7 = 80;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CHANNEL_8 = 81;

        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_POWER = 0xfac;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_DATENRATE = 0xfad;

        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_PAKET_TIMEOUT = 63;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_PAKET_ENDE_ZEICHEN = 64;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_ADRESSMODUS = 0xf7f;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_CRC_MODUS = 0xf80;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_BROADCAST_ADDRESS = 61;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_BAUDRATE = 0xfae;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_RF_FLOWCONTROL = 0xfaf;

        /// <summary>
        /// The red, green and blue bytes are consecutive, 66–68.
        /// </summary>
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_DISPLAY_RED = 66;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_DISPLAY_GREEN = 67;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_DISPLAY_BLUE = 68;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_DISPLAY_BACKLIGHT_MODE = 0xf81;
        public const ushort TQAMP2_OFFSET_BYTE_MAINTENANCE_DISPLAY_BACKLIGHT_TIME = 71;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_RF_PAKET_LAENGE = 132;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_RF_UNIQUE_ID = 120;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_RF_SYSTEM_ID = 124;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_RF_DESTINATION_ID = 128;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_DISPLAY_LICHTSENSOR_MINIMUM = 136;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_DISPLAY_LICHTSENSOR_MAXIMUM = 140;

        /// <summary>
        /// Test sensor longs are 4 apart from 0x1ec to 0x200, and no R5 field is listed.
        /// </summary>
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_TESTSENSOR_R1 = 0x01ec;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_TESTSENSOR_R2 = 0x01f0;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_TESTSENSOR_R3 = 0x01f4;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_TESTSENSOR_R4 = 0x01f8;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_TESTSENSOR_R6 = 0x01fC;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_TESTSENSOR_R7 = 0x0200;
        /// <summary>
        /// The reference voltage at 0x21c follows R431 at 0x218.
        /// </summary>
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_SPEZIALMESSTEIL_REFERENZSPANNUNG = 0x021C;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_SPEZIALMESSTEIL_R421 = 0x0204;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_SPEZIALMESSTEIL_R426 = 0x0208;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_SPEZIALMESSTEIL_R427 = 0x020C;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_SPEZIALMESSTEIL_R428 = 0x0210;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_SPEZIALMESSTEIL_R430 = 0x0214;
        public const ushort TQAMP2_OFFSET_LONG_MAINTENANCE_SPEZIALMESSTEIL_R431 = 0x0218;

		/************************************************************************************
        * SWA10                                                                             *
        ***********************************************************************************/
		public const ushort DEVICE_OFFSET_BYTE_SWA10 = 0;
		/// <summary>
		/// Equal to SYSTEM_OFFSET_LONG_SWA10.
		/// </summary>
		public const ushort DEVICE_OFFSET_LONG_SWA10 = 4060;

		/// <summary>
		/// 65488–65491 are 0xffd0–0xffd3, and 65313/65314 are 0xff21/0xff22. This family has two
		/// simulate-current-output commands, 65488 and 65314.
		/// </summary>
		public const ushort SWA10_POSITION_COMMAND_GEOMETRY_CALIBRATION = 65489;
		public const ushort SWA10_POSITION_COMMAND_RESET_ALL_COUNTERS = 65490;
		public const ushort SWA10_OFFSET_BYTE_MEASUREMENT_INTERVAL = 3161;
		public const ushort SWA10_OFFSET_BYTE_GEOMETRY = 3061;
	    public const ushort SWA10_POSITION_COMMAND_GNSS_FACTORY_RESET = 65491;
		public const ushort SWA10_POSITION_COMMAND_SIMULATE_CURRENT_OUTPUT = 65488;
		public const ushort SWA10_OFFSET_BYTE_SWE_UNIT = 3162;
		public const ushort SWA10_OFFSET_BYTE_GNSS_LOSSES = 3065;
		/// <summary>
		/// The AV1–AV4 choice bytes are consecutive, 61–64.
		/// </summary>
		public const ushort SWA10_OFFSET_BYTE_MEASUREMENT_CHOICE_AV1 = 61;
		public const ushort SWA10_OFFSET_BYTE_MEASUREMENT_CHOICE_AV2 = 62;
		public const ushort SWA10_OFFSET_BYTE_MEASUREMENT_CHOICE_AV3 = 63;
		public const ushort SWA10_OFFSET_BYTE_MEASUREMENT_CHOICE_AV4 = 64;
		public const ushort SWA10_OFFSET_BYTE_SDI12_ADDRESS = 258;
		public const ushort SWA10_OFFSET_BYTE_SDI12_M_RESPONSE = 3160;
		public const ushort SWA10_OFFSET_BYTE_IDENTIFIER = 260;
		public const ushort SWA10_OFFSET_BYTE_UNIT = 1960;

		public const ushort SWA10_OFFSET_LONG_MAXIMUM_EST_UNCERTAINTY = 688;
		public const ushort SWA10_OFFSET_LONG_MINIMUM_SIGNAL_QUALITY = 692;
		public const ushort SWA10_OFFSET_LONG_MEASUREMENT_TIME_SHIFT = 128;
		public const ushort SWA10_OFFSET_LONG_IOUT1_SWE_4_20_MA_SPAN = 480;
		public const ushort SWA10_OFFSET_LONG_IOUT1_SWE_4_MA_VALUE = 484;
		public const ushort SWA10_OFFSET_LONG_TIME_ZONE_UTC = 76;

		public const ushort SWA10_POSITION_COMMAND_CALIBRATE_4_20_MA_OUTPUTS = 65313;
		public const ushort SWA10_POSITION_COMMAND_SIMULATE_CURRENTOUTPUT = 65314;
		public const ushort SWA10_OFFSET_BYTE_MAINTENANCE_GNSS_CHECKSUM = 3066;
		public const ushort SWA10_OFFSET_BYTE_MAINTENANCE_GNSS_AUTO_RESET = 3159;
		public const ushort SWA10_OFFSET_BYTE_MAINTENANCE_STATIONSGEOMETRIE_AUFTRAG = 3062;
		/// <summary>
		/// 0xBF8 = 3064, which lies between GERAET_IST (3063) and GNSS_LOSSES (3065).
		/// </summary>
		public const ushort SWA10_OFFSET_BYTE_MAINTENANCE_FAHRPLAN_UEBERGABE = 0xBF8;
		public const ushort SWA10_OFFSET_BYTE_MAINTENANCE_GERAET_IST = 3063;



		
		public const ushort SWA10_OFFSET_LONG_MAINTENANCE_QUALITAET_MULT = 116;
		public const ushort SWA10_OFFSET_LONG_MAINTENANCE_QUALTIAET_DIVISOR_OFFSET = 112;
		public const ushort SWA10_OFFSET_LONG_MAINTENANCE_GRENZE_GC_ANTENNENEMPFANG = 684;

		/// <summary>
		/// The 4 mA digits for outputs 1 and 2 are at 80 and 84, and the span digits at 96 and 100,
		/// 16 higher. This is not the 0x50–0x5c layout of USH9 and DP20.
		/// </summary>
		public const ushort SWA10_OFFSET_LONG_MAINTENANCE_IOUT1_DIGITS_FUER_4_MA = 80;
		public const ushort SWA10_OFFSET_LONG_MAINTENANCE_IOUT2_DIGITS_FUER_4_MA = 84;
		public const ushort SWA10_OFFSET_LONG_MAINTENANCE_IOUT1_DIGITS_FUER_4_20_MA = 96;
		public const ushort SWA10_OFFSET_LONG_MAINTENANCE_IOUT2_DIGITS_FUER_4_20_MA = 100;

	}
}
