/*
 * Defines integer result codes. Zero means success. The small positive codes 1, 2 and 97 to 99
 * mark outcomes that were already handled, needed no action, were already reported, were
 * cancelled, or are unknown. Negative codes name failures and come in blocks per area: files from
 * -10, schema from -30, communication from -40, connection from -80, and so on down to radio at
 * -1130. Most blocks open with a base constant whose value equals the block's first member, so the
 * base and that member cannot be told apart by value.
 */
namespace Commander.Core.Base.Helpers.Error
{
	/// <summary>
	/// All members are const int, so their values are built into each calling assembly; after
	/// changing a number, every assembly that uses it must be rebuilt.
	/// </summary>
	public static class ErrorConstants
	{
		/// <summary>
		/// ok
		/// </summary>
		public const int ERR_OK = 0;
		/// <summary>
		/// command was already handled in command class.(in this case no further handling is necessery
		/// </summary>
		public const int ERR_HANDLED = 1;
		/// <summary>
		/// command was not handled because no action was necessery
		/// </summary>
		public const int ERR_NOTSET = 2;
		/// <summary>
		/// An error occured during handling but was already processed. 
		/// So error handling can be skipped. No message will be displayed...
		/// </summary>
		public const int ERR_USER = 97;
		/// <summary>
		/// The order for the error code CANCEL is 98
		/// </summary>
		public const int ERR_CANCEL = 98;
		/// <summary>
		/// The order for the error code UNKNOWN is 99
		/// </summary>
		public const int ERR_UNKNOWN = 99;

		///<summary>
		/// ErrorType: CommonFiles
		///</summary>
		public const int ERR_FILE_CREATE = -10;
		/// <summary>
		/// The file codes run without a gap from -10 at ERR_FILE_CREATE down to -23, one code per
		/// file failure.
		/// </summary>
		public const int ERR_FILE_OPEN = -11;
		public const int ERR_FILE_SAVE = -12;
		public const int ERR_FILE_UNKNOWN_FORMAT = -13;
		public const int ERR_FILE_NOT_FOUND = -14;
		public const int ERR_FILE_DELETE = -15;
		public const int ERR_FILE_INVALID_FILENAME = -16;
		public const int ERR_FILE_EMPTY = -17;
		public const int ERR_FILE_UNZIP = -18;
		public const int ERR_FILE_TYPE = -19;
		public const int ERR_FILE_WRONG_DEVICE = -20;
		public const int ERR_FILE_USEDINOTHERPROCESS = -21;
		public const int ERR_FILE_CONTENT = -22;
		public const int ERR_FILE_ZIP = -23;

		///<summary>
		/// CommonFolder
		///</summary>
		public const int ERR_FOLDER_NOT_FOUND = -30;
		public const int ERR_FOLDER_NOT_ALLOWED = -31;

		/// <summary>
		/// ErrorType: Schema
		/// </summary>
		public const int ERR_SCHEMA_SCHEMAFILE = -30;
		/// <summary>
		/// Holds the same -30 as ERR_SCHEMA_SCHEMAFILE above, so the group name and the not-found
		/// case are one value and a switch cannot list both as case labels; the schema codes then
		/// run down to -38.
		/// </summary>
		public const int ERR_SCHEMA_SCHEMAFILE_NOT_FOUND = -30;
		public const int ERR_SCHEMA_SCHEMAFILE_UNKNOWN_FORMAT = -31;
		public const int ERR_SCHEMA_NOT_EQUAL = -32;
		public const int ERR_SCHEMA_CHECK_DEVICE_INVALID = -33;
		public const int ERR_SCHEMA_CHECK_VERSIONS_INVALID = -34;
		public const int ERR_SCHEMA_ISADMINFILE = -35;
		public const int ERR_SCHEMA_PROGRAMSESSION = -36;
		public const int ERR_SCHEMA_INVALID = -37;
		public const int ERR_SCHEMA_EMPTY = -38;

		/// <summary>
		/// ErrorType: CommonCommunication
		/// </summary>
		public const int ERR_SCHEMA_COMMUNICATION = -40;
		/// <summary>
		/// Shares -40 with ERR_SCHEMA_COMMUNICATION; the ERR_SCHEMA_COMMUNICATION prefix is kept
		/// down to -50, after which ERR_COMMUNICATION names continue from -52, with -51 not
		/// assigned here.
		/// </summary>
		public const int ERR_SCHEMA_COMMUNICATION_UNKNOWN_JOB = -40;
		public const int ERR_SCHEMA_COMMUNICATION_EMPTY_COMMANDLIST = -41;
		public const int ERR_SCHEMA_COMMUNICATION_RESPONSE_TIMEDOUT = -42;
		public const int ERR_SCHEMA_COMMUNICATION_RESPONSE_CHECKVERSIONS = -43;
		public const int ERR_SCHEMA_COMMUNICATION_RESPONSE_CRC16 = -44;
		public const int ERR_SCHEMA_COMMUNICATION_REQUEST_INVALID = -45;
		public const int ERR_SCHEMA_COMMUNICATION_RESPONSE_FRAMEWRONG = -46;
		public const int ERR_SCHEMA_COMMUNICATION_RESPONSE_CONTENTWRONG = -47;
		public const int ERR_SCHEMA_COMMUNICATION_RESPONSE_COMMANDNOTAVAILABLE = -48;
		public const int ERR_SCHEMA_COMMUNICATION_GENERATE_SCHEMA = -49;
		public const int ERR_SCHEMA_COMMUNICATION_COMMAND = -50;
		public const int ERR_COMMUNICATION_WRONGSTATIONID = -52;
		public const int ERR_COMMUNICATION_DEVICEISNOLOGGER = -53;
		public const int ERR_COMMUNICATION_CONFIRMATIONTIMEDOUT = -54;
		public const int ERR_COMMUNICATION_ROUTING = -55;
		public const int ERR_COMMUNICATION_DOUBLEPROTOCOLADDRESS = -56;
		public const int ERR_COMMUNICATION_STREAMWRITING = -57;
		public const int ERR_COMMUNICATION_COMPAREDEVICE = -58;
		public const int ERR_COMMUNICATION_REQUESTEXCEPTION = -59;
		public const int ERR_COMMUNICATION_UNROUTING = -60;
		public const int ERR_COMMUNICATION_MISSINGPERMISSION = -61;
		public const int ERR_COMMUNICATION_PROGRAMSESSIONINVALID = -62;
		public const int ERR_COMMUNICATION_BUNDLEINVALID = -63;
		public const int ERR_COMMUNICATION_DEVICEERROR = -64;

		/// <summary>
		/// ErrorType: CommonConnection
		/// </summary>
		public const int ERR_CONNECTION = -80;
		/// <summary>
		/// ERR_CONNECTION and this first member both hold -80; the connection codes end at -85,
		/// leaving -86 to -89 free before the data block.
		/// </summary>
		public const int ERR_CONNECTION_CONNECTION = -80;
		public const int ERR_CONNECTION_CONNECTIONOPEN = -81;
		public const int ERR_CONNECTION_CONNECTIONPARAM = -82;
		public const int ERR_CONNECTION_CONNECTIONLOST = -83;
		public const int ERR_CONNECTION_CONNECTION_INVALID = -84;
		public const int ERR_CONNECTION_CONNECTION_EXISTS = -85;

		/// <summary>
		/// ErrorType: Data
		/// </summary>
		public const int ERR_DATA = -90;
		/// <summary>
		/// Data codes start at the same -90 as ERR_DATA and run to -96.
		/// </summary>
		public const int ERR_DATA_NOSTATIONFOUND = -90;
		public const int ERR_DATA_NODATAFOUND = -91;
		public const int ERR_DATA_INVALIDSETUP = -92;
		public const int ERR_DATA_DATAFILEACCESS = -93;
		public const int ERR_DATA_SETUPFILEACCESS = -94;
		public const int ERR_DATA_APPENDING = -95;
		public const int ERR_DATA_MISSINGSETUP = -96;

		/// <summary>
		/// ErrorType: Station
		/// </summary>
		public const int ERR_STATION = -100;
		/// <summary>
		/// Station codes use only -100 and -101 of their block.
		/// </summary>
		public const int ERR_STATION_STATION_INVALID = -100;
		public const int ERR_STATION_STATION_EXISTS = -101;

		/// <summary>
		/// ErrorType: CommonWeb
		/// </summary>
		public const int ERR_WEB = -120;
		public const int ERR_WEB_HOST_INVALID = -120;
		public const int ERR_WEB_RESPONSE = -121;
		/// <summary>
		/// The web codes jump here from -121 to -130, and the exception codes form their own run
		/// from -130 to -135.
		/// </summary>
		public const int ERR_WEB_EXCEPTION = -130;
		public const int ERR_WEB_EXCEPTION_NOTFOUND = -131;
		public const int ERR_WEB_EXCEPTION_FORBIDDEN = -132;
		public const int ERR_WEB_EXCEPTION_NOTPOSSIBLE = -133;
		public const int ERR_WEB_EXCEPTION_FTP_FILE = -134;
		public const int ERR_WEB_EXCEPTION_FTP_LOGIN = -135;

		/// <summary>
		/// ErrorType: CommonConnection
		/// </summary>
		public const int ERR_BLUETOOTH = -1030;
		/// <summary>
		/// From the Bluetooth block on, codes lie below -1000, well apart from the file-to-web
		/// range that ends at -135.
		/// </summary>
		public const int ERR_BLUETOOTH_ADAPTER_NOT_FOUND = -1030;
		public const int ERR_BLUETOOTH_ADAPTER_NOT_ENABLED = -1031;
		public const int ERR_BLUETOOTH_NODEVICEFOUND = -1032;
		public const int ERR_BLUETOOTH_NOCONNECTION = -1033;
		/// <summary>
		/// -1034 is skipped here, and -1037 further down, so the Bluetooth run from -1030 to -1041
		/// has gaps.
		/// </summary>
		public const int ERR_BLUETOOTH_CONNECTION_TIMEOUT = -1035;
		public const int ERR_BLUETOOTH_CHECK_TIMEOUT = -1036;
		public const int ERR_BLUETOOTH_NOTPOSSIBLE = -1038;
		public const int ERR_BLUETOOTH_ADDRESS_INVALID = -1039;
		public const int ERR_BLUETOOTH_ADAPTER_DOES_NOT_SUPPORT_TYPE = -1040;
		public const int ERR_BLUETOOTH_CONNECTION_ALREADYOPEN = -1041;

		/// <summary>
		/// ErrorType: CommonList
		/// </summary>
		public const int ERR_LIST = -1050;
		/// <summary>
		/// List codes share -1050 with ERR_LIST and run to -1053.
		/// </summary>
		public const int ERR_LIST_EMPTY = -1050;
		public const int ERR_LIST_ITEMNOTFOUND = -1051;
		public const int ERR_LIST_SELECTIONEMPTY = -1052;
		public const int ERR_LIST_TOLONG = -1053;

		/// <summary>
		/// ErrorType: CommonParam
		/// </summary>
		public const int ERR_PARAM = -1060;
		/// <summary>
		/// ERR_PARAM and ERR_PARAM_INVALID both hold -1060.
		/// </summary>
		public const int ERR_PARAM_INVALID = -1060;
		public const int ERR_PARAM_NOTSET = -1061;

		/// <summary>
		/// ErrorType: CommonProfile
		/// </summary>
		public const int ERR_PROFILE = -1070;

		/// <summary>
		/// ErrorType: CommonDevice
		/// </summary>
		public const int ERR_DEVICE = -1080;
		/// <summary>
		/// Device codes run from -1080 to -1083, the first equal to ERR_DEVICE.
		/// </summary>
		public const int ERR_DEVICE_WRONG = -1080;
		public const int ERR_DEVICE_NO_DEVICE_FOUND = -1081;
		public const int ERR_DEVICE_NOT_FOUND = -1082;
		public const int ERR_DEVICE_SENSORTYPE_WRONG = -1083;

		/// <summary>
		/// ErrorType: CommonDeviceList
		/// </summary>
		public const int ERR_DEVICELIST = -1090;
		/// <summary>
		/// The device-list block repeats the pattern: -1090 as base and first member, then -1091
		/// and -1092.
		/// </summary>
		public const int ERR_DEVICELIST_EMPTY = -1090;
		public const int ERR_DEVICELIST_DEVICENOTFOUND = -1091;
		public const int ERR_DEVICELIST_WRONGDEVICE = -1092;

		/// <summary>
		/// ErrorType: CommonTQ
		/// </summary>
		public const int ERR_TQ = -1110;
		/// <summary>
		/// TQ codes run without a gap from -1110 to -1118.
		/// </summary>
		public const int ERR_TQ_NO_SENSOR_CONNECTED_TO_AMP = -1110;
		public const int ERR_TQ_WRONG_MEASUREMENTMODE = -1111;
		public const int ERR_TQ_SENSORMEASUREMENTID_WRONG = -1112;
		public const int ERR_TQ_SENSORMEASUREMENTID_NOTFOUND = -1113;
		public const int ERR_TQ_SENSORMEASUREMENTIDS_EMPTY = -1114;
		public const int ERR_TQ_SENSORMEASUREMENTID_NONEWDATA = -1115;
		public const int ERR_TQ_WRONG_CONNECTIONTYPE = -1116;
		public const int ERR_TQ_SENSORCALIBRATIONID_NOTFOUND = -1117;
		public const int ERR_TQ_WRONG_TRACERTYPE = -1118;

		/// <summary>
		/// ErrorType: CommonDatabase
		/// </summary>
		public const int ERR_DATABASE = -1120;
		/// <summary>
		/// ERR_DATABASE has this one member, at the same -1120.
		/// </summary>
		public const int ERR_DATABASE_DIFFERENT_IDS = -1120;

		/// <summary>
		/// ErrorType: CommonRadio
		/// </summary>
		public const int ERR_RADIO = -1130;
		/// <summary>
		/// Radio codes are the lowest here, -1130 and -1131.
		/// </summary>
		public const int ERR_RADIO_CONNECTIONOPEN = -1130;
		public const int ERR_RADIO_DEVICEADDRESS_ALREADYCONNECTED = -1131;

	}
}
