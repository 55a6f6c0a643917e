/*
 * Defines string keys as public constants, grouped under comment headings into generic settings
 * and several device families, so other code can name a setting or command by symbol instead of by
 * literal. The class has no methods, no instance state and no required call order; its only
 * executable member is an empty constructor. Values use two spellings: lower-case words joined by
 * hyphens, as in "generic-language", or upper-case words joined by underscores, where the value
 * usually repeats the constant's own name, as in "SYSTEM_DEVICE". Every field is const, so
 * referencing code embeds the literal when it is compiled, and a changed value reaches another
 * assembly only after that assembly is rebuilt.
 */
namespace Commander.Core.Schema.Helper.Indexing
{
    /// <summary>
    /// Collects the keys under one type name, so callers write IndexConstants.GENERIC_LANGUAGE. A
    /// const is implicitly static in C#, so reading any key needs no instance. String equality with
    /// == or string.Equals is ordinal and case-sensitive by default, so "generic-language" and
    /// "GENERIC-LANGUAGE" do not match, and a key has to be used exactly as it is spelled here.
    /// </summary>
    public class IndexConstants
    {
        // MRL ------------------------------------------------------------------------------------

        // Generic
        public const string GENERIC_MEASUREMENT_INTERVAL = "generic-measurement-interval";
        /// <summary>
        /// The value is the lower-case, hyphenated form of the name: GENERIC_MEASUREMENT_TRIGGER
        /// becomes "generic-measurement-trigger" once it is lower-cased and each underscore is
        /// turned into a hyphen. Most keys follow that rule or keep their name verbatim, but
        /// several further down change the word order or drop segments, so read a value from its
        /// constant rather than rebuilding it from the name.
        /// </summary>
        public const string GENERIC_MEASUREMENT_TRIGGER = "generic-measurement-trigger";

        /// <summary>
        /// The MRL prefix carries into the value as "mrl-", while the constants around it start
        /// with "generic-". Its place under the Generic heading does not change the prefix of the
        /// value.
        /// </summary>
        public const string MRL_STATION_ID = "mrl-station-id";

        public const string GENERIC_MELVATO_ID = "generic-melvato-id";
        public const string GENERIC_LANGUAGE = "generic-language";
        public const string GENERIC_DECIMALS_CHARACTER = "generic-decimals-character";
        public const string GENERIC_RESET_BEHAVIOR = "generic-reset-behavior";
        public const string GENERIC_SLEEP_MODE = "generic-sleep-mode";

        /// <summary>
        /// This key keeps the mrl- prefix and sits between the generic keys and the RS-485 section.
        /// Each word of the name becomes its own hyphenated segment:
        /// "mrl-interval-statistics-function".
        /// </summary>
        public const string MRL_INTERVAL_STATISTICS_FUNCTION = "mrl-interval-statistics-function";

        // -----------

        public const string GENERIC_RS_485_PROTOCOL_DEVICE_NUMBER = "generic-rs-485-protocol-device-number";
        /// <summary>
        /// With the device-number key just above, these keys form the first RS-485 protocol set.
        /// The standard's number stays a separate segment, so RS_485 becomes "rs-485" in the value
        /// and not "rs485". Seven keys in this run share the "generic-rs-485-protocol-" prefix,
        /// from device number through prefix holdback.
        /// </summary>
        public const string GENERIC_RS_485_PROTOCOL_SYSTEM_KEY = "generic-rs-485-protocol-system-key";
        public const string GENERIC_RS_485_PROTOCOL_OUTPUT_PROTOCOL = "generic-rs-485-protocol-output-protocol";
        public const string GENERIC_RS_485_PROTOCOL_MEASUREMENT_OUTPUT = "generic-rs-485-protocol-measurement-output";
        public const string GENERIC_RS_485_PROTOCOL_INFORMATION = "generic-rs-485-protocol-information";
        public const string GENERIC_RS_485_PROTOCOL_WAKE_UP_SEQUENCE = "generic-rs-485-protocol-wake-up-sequence";
        public const string GENERIC_RS_485_PROTOCOL_PREFIX_HOLDBACK = "generic-rs-485-protocol-prefix-holdback";

        /// <summary>
        /// This is the second RS-485 set; an extra "-2" segment after "rs-485" separates it from
        /// the first. Only four of the seven first-set keys have a counterpart here: measurement
        /// output, information, wake-up sequence and prefix holdback. Device number, system key and
        /// output protocol have no "rs-485-2" form in this class.
        /// </summary>
        public const string GENERIC_RS_485_2_PROTOCOL_MEASUREMENT_OUTPUT = "generic-rs-485-2-protocol-measurement-output";
        public const string GENERIC_RS_485_2_PROTOCOL_INFORMATION = "generic-rs-485-2-protocol-information";
        public const string GENERIC_RS_485_2_PROTOCOL_WAKE_UP_SEQUENCE = "generic-rs-485-2-protocol-wake-up-sequence";
        public const string GENERIC_RS_485_2_PROTOCOL_PREFIX_HOLDBACK = "generic-rs-485-2-protocol-prefix-holdback";

        /// <summary>
        /// Port parameters for the first RS-485 interface, all sharing "generic-rs-485-port-". The
        /// protocol keys above carry "-protocol-" in the same position, so a prefix test on
        /// "generic-rs-485-" alone accepts both groups, and the trigger and transparency keys below
        /// as well.
        /// </summary>
        public const string GENERIC_RS_485_PORT_BAUD_RATE = "generic-rs-485-port-baud-rate";
        public const string GENERIC_RS_485_PORT_PARITY_STOP_BITS = "generic-rs-485-port-parity-stop-bits";
        public const string GENERIC_RS_485_PORT_MINIMUM_RESPONSE_TIME = "generic-rs-485-port-minimum-response-time";
        public const string GENERIC_RS_485_PORT_TRANSMITTER_WARM_UP_TIME = "generic-rs-485-port-transmitter-warm-up-time";
        public const string GENERIC_RS_485_PORT_FLOW_CONTROL = "generic-rs-485-port-flow-control";
        public const string GENERIC_RS_485_PORT_SENDING_WINDOW = "generic-rs-485-port-sending-window";
        public const string GENERIC_RS_485_PORT_RECEIVING_WINDOW = "generic-rs-485-port-receiving-window";
        /// <summary>
        /// The _RC suffix becomes a trailing "-rc" segment. These two keys therefore differ from
        /// the plain sending and receiving window keys just above, even though the first six
        /// segments are the same: "generic-rs-485-port-sending-window-rc" against
        /// "generic-rs-485-port-sending-window".
        /// </summary>
        public const string GENERIC_RS_485_PORT_SENDING_WINDOW_RC = "generic-rs-485-port-sending-window-rc";
        public const string GENERIC_RS_485_PORT_RECEIVING_WINDOW_RC = "generic-rs-485-port-receiving-window-rc";

        /// <summary>
        /// Three keys for a digital output: limit type, limit value and hysteresis. The same trio
        /// appears again as RQ_DISCHARGE_LM_* ("rq-discharge-lm-"), MRL_DIGITAL_OUTPUT_* and
        /// SSG_DIGOUT_*. The values differ in every case, so each trio is a separate set of keys.
        /// </summary>
        public const string GENERIC_DIGITAL_OUT_LIMIT_TYPE = "generic-digital-out-limit-type";
        public const string GENERIC_DIGITAL_OUT_LIMIT_VALUE = "generic-digital-out-limit-value";
        public const string GENERIC_DIGITAL_OUT_HYSTERESIS = "generic-digital-out-hysteresis";

        /// <summary>
        /// The input-interface keys switch convention here. Each SYSTEM_INPUTINTERFACE_ value is
        /// its own name, upper-case with underscores, so nameof(SYSTEM_INPUTINTERFACE_BAUDRATE) and
        /// the value are the same string. That does not hold for the hyphenated keys:
        /// nameof(GENERIC_RS_485_PORT_BAUD_RATE) gives the upper-case name, not
        /// "generic-rs-485-port-baud-rate".
        /// </summary>
        public const string SYSTEM_INPUTINTERFACE_BAUDRATE = "SYSTEM_INPUTINTERFACE_BAUDRATE";
        public const string SYSTEM_INPUTINTERFACE_PARITYSTOPBITS = "SYSTEM_INPUTINTERFACE_PARITYSTOPBITS";
        public const string SYSTEM_INPUTINTERFACE_MINIMUMRESPONSETIME = "SYSTEM_INPUTINTERFACE_MINIMUMRESPONSETIME";
        public const string SYSTEM_INPUTINTERFACE_TRANSMITTERWARMUPTIME = "SYSTEM_INPUTINTERFACE_TRANSMITTERWARMUPTIME";
        /// <summary>
        /// Flow control for this interface uses a hyphenated mrl- key, while its baud rate, parity,
        /// response-time and warm-up neighbours use SYSTEM_INPUTINTERFACE_ keys, so both
        /// conventions sit in one group. "mrl-com-port-flow-control" is also a different string
        /// from "generic-rs-485-port-flow-control".
        /// </summary>
        public const string MRL_COM_PORT_FLOW_CONTROL = "mrl-com-port-flow-control";

        public const string SYSTEM_INPUTINTERFACE_SENDINGWINDOW = "SYSTEM_INPUTINTERFACE_SENDINGWINDOW";
        public const string SYSTEM_INPUTINTERFACE_RECEIVINGWINDOW = "SYSTEM_INPUTINTERFACE_RECEIVINGWINDOW";
        /// <summary>
        /// The _RC window variants are hyphenated under "generic-com-port-", while the plain
        /// variants just above are upper-case SYSTEM_INPUTINTERFACE_ keys. The pair
        /// SYSTEM_INPUTINTERFACE_SENDINGWINDOW and GENERIC_COM_PORT_SENDING_WINDOW_RC therefore has
        /// no common prefix in its values.
        /// </summary>
        public const string GENERIC_COM_PORT_SENDING_WINDOW_RC = "generic-com-port-sending-window-rc";
        public const string GENERIC_COM_PORT_RECEIVING_WINDOW_RC = "generic-com-port-receiving-window-rc";

        /// <summary>
        /// Trigger settings for the RS-485 port. The underscores in TRIG_SLEEP_TIMEOUT become
        /// separate segments, so that value ends "-trig-sleep-timeout" and shares
        /// "generic-rs-485-port-trig-" with the polling and timeout keys.
        /// </summary>
        public const string GENERIC_RS_485_PORT_TRIG_POLLING = "generic-rs-485-port-trig-polling";
        public const string GENERIC_RS_485_PORT_TRIG_TIMEOUT = "generic-rs-485-port-trig-timeout";
        public const string GENERIC_RS_485_PORT_TRIG_SLEEP_TIMEOUT = "generic-rs-485-port-trig-sleep-timeout";

        /// <summary>
        /// The polling-delay key on the next line drops the "-port-" segment that this one keeps:
        /// "generic-rs-485-polling-delay" against "generic-rs-485-port-network-scan-extension". A
        /// prefix test on "generic-rs-485-port-" therefore does not accept the polling delay.
        /// </summary>
        public const string GENERIC_RS_485_PORT_NETWORK_SCAN_EXTENSION = "generic-rs-485-port-network-scan-extension";
        public const string GENERIC_RS_485_POLLING_DELAY = "generic-rs-485-polling-delay";

        /// <summary>
        /// Parallel measurement output is an mrl- key placed among generic RS-485 keys. The
        /// transparency key below names the second interface inside its own value, so "rs-485"
        /// appears twice: "generic-rs-485-port-transparency-rs-485-2".
        /// </summary>
        public const string MRL_PARALLEL_MEASUREMENT_OUTPUT = "mrl-parallel-measurement-output";
        public const string GENERIC_RS_485_PORT_TRANSPARENCY_RS_485_2 = "generic-rs-485-port-transparency-rs-485-2";
        
        /// <summary>
        /// The wake-up timeout follows the upper-case SYSTEM_INPUTINTERFACE_ convention of the
        /// baud-rate and window keys, not the hyphenated trigger-timeout keys further up in the
        /// same section.
        /// </summary>
        public const string SYSTEM_INPUTINTERFACE_WAKEUP_TIMEOUT = "SYSTEM_INPUTINTERFACE_WAKEUP_TIMEOUT";
        /// <summary>
        /// The voltage stays a single segment, "12v", as in MRL_12V_SENSOR_SUPPLY
        /// ("mrl-12v-sensor-supply") and MRL_5V_SENSOR_SUPPLY ("mrl-5v-sensor-supply"). This key
        /// adds "-always-on" after that shared stem, so the plain 12v supply value is a prefix of
        /// this one.
        /// </summary>
        public const string MRL_12V_SENSOR_SUPPLY_ALWAYS_ON = "mrl-12v-sensor-supply-always-on";

        // -----------
        public const string GENERIC_SDI_12_ADDRESS = "generic-sdi-12-address";
        /// <summary>
        /// This group writes the standard as "sdi-12" with a hyphen. The SYSTEM_SDI12_ keys further
        /// down write "SDI12" with no separator, so a search for one spelling does not find the
        /// other.
        /// </summary>
        public const string GENERIC_SDI_12_MAX_MEASUREMENT_DURATION = "generic-sdi-12-max-measurement-duration";
        public const string GENERIC_SDI_12_SENSOR_SEARCH = "generic-sdi-12-sensor-search";
        public const string GENERIC_SDI_12_CHANGE_SENSOR_ADDRESS = "generic-sdi-12-change-sensor-address";
        /// <summary>
        /// The sensor-address query key has no "sdi-12" segment, unlike its neighbours. A prefix
        /// test on "generic-sdi-12-" does not accept it, even though it is declared in this group.
        /// </summary>
        public const string GENERIC_ASK_SENSOR_ADDRESS = "generic-ask-sensor-address";
        /// <summary>
        /// SDI-12 transparency uses the mrl- prefix and the same "sdi-12" spelling as the generic
        /// keys, giving "mrl-sdi-12-transparency".
        /// </summary>
        public const string MRL_SDI_12_TRANSPARENCY = "mrl-sdi-12-transparency";

        public const string GENERIC_SDI_12_INFORMATION = "generic-sdi-12-information";
        /// <summary>
        /// The single letter M stays its own segment, giving "-m-response".
        /// SYSTEM_SDI12_SLAVE_M_RESPONSE below ends with the same words, but it is an upper-case
        /// key with a different value.
        /// </summary>
        public const string GENERIC_SDI_12_M_RESPONSE = "generic-sdi-12-m-response";

        /// <summary>
        /// These upper-case SDI12 keys have values equal to their names. The slave sensor address
        /// and M response are separate from "generic-sdi-12-address" and
        /// "generic-sdi-12-m-response" above.
        /// </summary>
        public const string SYSTEM_SDI12_SLAVE_SENSORADDRESS = "SYSTEM_SDI12_SLAVE_SENSORADDRESS";
        public const string SYSTEM_SDI12_SLAVE_M_RESPONSE = "SYSTEM_SDI12_SLAVE_M_RESPONSE";
        /// <summary>
        /// The sensor-supply key here and MRL_SENSOR_SUPPLY_SDI12 further down
        /// ("MRL_SENSOR_SUPPLY_SDI12") are two different strings, even though both are upper-case
        /// and end with SDI12.
        /// </summary>
        public const string SYSTEM_SDI12_SENSORSUPPLY = "SYSTEM_SDI12_SENSORSUPPLY";

        // -----------
        public const string GENERIC_RS_485_PROTOCOL_MODBUS_SET_DEFAULT = "generic-rs-485-protocol-modbus-set-default";
        /// <summary>
        /// The Modbus keys sit under the first RS-485 protocol prefix, so a prefix test on
        /// "generic-rs-485-protocol-" also accepts them. The set-default key above and this
        /// device-address key are the only two with "-modbus-" after that prefix.
        /// </summary>
        public const string GENERIC_RS_485_PROTOCOL_MODBUS_DEVICE_ADDRESS = "generic-rs-485-protocol-modbus-device-address";

        /// <summary>
        /// The Modbus data-encoding key uses the upper-case convention. RX_MODBUSDATAENCODING in
        /// the Rx1 block is a separate key with a different value.
        /// </summary>
        public const string SYSTEM_MODBUS_DATAENCODING = "SYSTEM_MODBUS_DATAENCODING";

        // -----------

        public const string GENERIC_SPECIAL_FUNCTIONS_VIEW_SETUP = "generic-special-functions-view-setup";
        /// <summary>
        /// The view-setup, device-status and continuous-measurement keys share
        /// "generic-special-functions-". MEAS stays abbreviated in the value, which ends
        /// "continuous-meas-mode".
        /// </summary>
        public const string GENERIC_SPECIAL_FUNCTIONS_DEVICE_STATUS = "generic-special-functions-device-status";
        public const string GENERIC_SPECIAL_FUNCTIONS_CONTINUOUS_MEAS_MODE = "generic-special-functions-continuous-meas-mode";

        /// <summary>
        /// The set key and the TEMP_LOAD key both end "-factory-default"; the second value is
        /// "generic-special-functions-temp-load-factory-default".
        /// SYSTEM_COMMAND_SET_WHOLE_FACTORY_DEFAULT below is a third, upper-case key of the same
        /// kind.
        /// </summary>
        public const string GENERIC_SPECIAL_FUNCTIONS_SET_FACTORY_DEFAULT = "generic-special-functions-set-factory-default";
        public const string GENERIC_SPECIAL_FUNCTIONS_TEMP_LOAD_FACTORY_DEFAULT = "generic-special-functions-temp-load-factory-default";

        /// <summary>
        /// Relaunch and replace keys for the program, both under "generic-special-functions-" and
        /// differing only in the verb segment.
        /// </summary>
        public const string GENERIC_SPECIAL_FUNCTIONS_RELAUNCH_PROGRAM = "generic-special-functions-relaunch-program";
        public const string GENERIC_SPECIAL_FUNCTIONS_REPLACE_PROGRAM = "generic-special-functions-replace-program";

        /// <summary>
        /// Current simulation for an analog output is declared among the special-function keys but
        /// uses the "generic-analog-out-" prefix it shares with GENERIC_ANALOG_OUT_STATUS.
        /// COMMON_COMMAND_SIMULATE_CURRENTOUTPUT is a separate upper-case key with a similar name.
        /// </summary>
        public const string GENERIC_ANALOG_OUT_SIMULATE_CURRENT = "generic-analog-out-simulate-current";

        /// <summary>
        /// The spectral-distribution view keeps every word of its name as a segment after
        /// "generic-special-functions-view-", so it shares that longer prefix with the view-setup
        /// key.
        /// </summary>
        public const string GENERIC_SPECIAL_FUNCTIONS_VIEW_SPECTRAL_DISTRIBUTION = "generic-special-functions-view-spectral-distribution";

        /// <summary>
        /// Device identity keys: device, overlay number and serial number. Each value equals its
        /// name, and OVERLAYNUMBER and SERIALNUMBER are single joined words.
        /// </summary>
        public const string SYSTEM_DEVICE = "SYSTEM_DEVICE";
        public const string SYSTEM_OVERLAYNUMBER = "SYSTEM_OVERLAYNUMBER";
        public const string SYSTEM_SERIALNUMBER = "SYSTEM_SERIALNUMBER";
        /// <summary>
        /// SYSTEM_HOLDCOMMANDER and MRL_HOLD_COMMANDER ("mrl-hold-commander") differ in both case
        /// and separators, so they are two distinct keys.
        /// </summary>
        public const string SYSTEM_HOLDCOMMANDER = "SYSTEM_HOLDCOMMANDER";

        /// <summary>
        /// Command keys carry COMMAND as the second segment of their value, right after SYSTEM.
        /// MAE_COMMAND_FEHLERSUCHE further down repeats the tail of SYSTEM_COMMAND_FEHLERSUCHE
        /// under another prefix.
        /// </summary>
        public const string SYSTEM_COMMAND_SET_WHOLE_FACTORY_DEFAULT = "SYSTEM_COMMAND_SET_WHOLE_FACTORY_DEFAULT";
        public const string SYSTEM_COMMAND_DEFINE_FACTORY_SETTINGS = "SYSTEM_COMMAND_DEFINE_FACTORY_SETTINGS";
        public const string SYSTEM_COMMAND_RESTORE_BASIC_SETTINGS = "SYSTEM_COMMAND_RESTORE_BASIC_SETTINGS";
        public const string SYSTEM_COMMAND_MODEMSTATUS = "SYSTEM_COMMAND_MODEMSTATUS";
        public const string SYSTEM_COMMAND_FEHLERSUCHE = "SYSTEM_COMMAND_FEHLERSUCHE";

        /// <summary>
        /// Digit values for the outputs IOUT1 to IOUT4. The output number is joined to IOUT with no
        /// separator, and the four values differ only in that digit; the third, for example, is
        /// "SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_VALUE".
        /// </summary>
        public const string SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_VALUE = "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_VALUE";
        public const string SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_VALUE = "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_VALUE";
        public const string SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_VALUE = "SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_VALUE";
        public const string SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_VALUE = "SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_VALUE";

        /// <summary>
        /// Span counterparts of the four digit values above, again numbered 1 to 4. Each differs
        /// from its value key only in the last segment, SPAN instead of VALUE.
        /// </summary>
        public const string SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_SPAN = "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_SPAN";
        public const string SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_SPAN = "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_SPAN";
        public const string SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_SPAN = "SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_SPAN";
        public const string SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_SPAN = "SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_SPAN";

        /// <summary>
        /// A single calibrate command for the outputs whose digit values and spans are keyed above;
        /// it takes no output number.
        /// </summary>
        public const string SYSTEM_COMMAND_CALIB_OUTPUTS_CALIBRATE = "SYSTEM_COMMAND_CALIB_OUTPUTS_CALIBRATE";

        /// <summary>
        /// The test command's last segment is one joined word, kept as it is in the value.
        /// </summary>
        public const string SYSTEM_COMMAND_TEST_SOMMERINTERFACE = "SYSTEM_COMMAND_TEST_SOMMERINTERFACE";

        // Common

        public const string GENERIC_UNITS_AUX = "generic-units-aux";
        /// <summary>
        /// Units and decimals keys come in pairs per quantity: GENERIC_UNITS_AUX with this one,
        /// then level, velocity, discharge, total discharge and area. SWE and weight below have a
        /// units key but no decimals key in this class, and temperature ends the run with both.
        /// </summary>
        public const string GENERIC_DECIMALS_AUX = "generic-decimals-aux";
        public const string GENERIC_UNITS_LEVEL = "generic-units-level";
        public const string GENERIC_DECIMALS_LEVEL = "generic-decimals-level";
        public const string GENERIC_UNITS_VELOCITY = "generic-units-velocity";
        public const string GENERIC_DECIMALS_VELOCITY = "generic-decimals-velocity";
        public const string GENERIC_UNITS_DISCHARGE = "generic-units-discharge";
        public const string GENERIC_DECIMALS_DISCHARGE = "generic-decimals-discharge";
        /// <summary>
        /// TOTAL_DISCHARGE becomes "total-discharge", so neither "generic-units-discharge" nor
        /// "generic-units-total-discharge" is a prefix of the other. A prefix test for one does not
        /// catch the other.
        /// </summary>
        public const string GENERIC_UNITS_TOTAL_DISCHARGE = "generic-units-total-discharge";
        public const string GENERIC_DECIMALS_TOTAL_DISCHARGE = "generic-decimals-total-discharge";
        public const string GENERIC_UNITS_AREA = "generic-units-area";
        public const string GENERIC_DECIMALS_AREA = "generic-decimals-area";
        /// <summary>
        /// SWE and weight have units keys only; no GENERIC_DECIMALS_SWE or GENERIC_DECIMALS_WEIGHT
        /// is declared in this class.
        /// </summary>
        public const string GENERIC_UNITS_SWE = "generic-units-swe";
        public const string GENERIC_UNITS_WEIGHT = "generic-units-weight";
        public const string GENERIC_UNITS_TEMPERATURE = "generic-units-temperature";
        public const string GENERIC_DECIMALS_TEMPERATURE = "generic-decimals-temperature";

        /// <summary>
        /// Snow-depth units and decimals use the upper-case COMMON_ convention, not the hyphenated
        /// generic- pairs above, so each value repeats its name.
        /// </summary>
        public const string COMMON_UNITS_SNOWDEPTH = "COMMON_UNITS_SNOWDEPTH";
        public const string COMMON_DECIMALS_SNOWDEPTH = "COMMON_DECIMALS_SNOWDEPTH";

        /// <summary>
        /// 4_20_MA is spelled with underscores in both name and value here. The RQ and MRL analog
        /// keys below write "4ma" or "4-20ma" as lower-case segments instead.
        /// </summary>
        public const string COMMON_COMMAND_CALIBRATE_4_20_MA_OUTPUTS = "COMMON_COMMAND_CALIBRATE_4_20_MA_OUTPUTS";
        public const string COMMON_COMMAND_SIMULATE_CURRENTOUTPUT = "COMMON_COMMAND_SIMULATE_CURRENTOUTPUT";

        // -----------

        public const string GENERIC_ANALOG_IN_MEAN_VALUE_NUMBER = "generic-analog-in-mean-value-number";

        // rqd

        public const string RQ_DISCHARGE_TEST_AUX = "rq-discharge-test-aux";
        /// <summary>
        /// This key sits inside the rq block but keeps the "generic-analog-in-" prefix, like
        /// GENERIC_ANALOG_IN_MEAN_VALUE_NUMBER above. RQ_DISCHARGE_ADJUSTMENT below is a separate
        /// key.
        /// </summary>
        public const string GENERIC_ANALOG_IN_ADJUSTMENT = "generic-analog-in-adjustment";

        /// <summary>
        /// The RQ_DISCHARGE_ keys from here on share "rq-discharge-". MEAN_VALUE_NO stays
        /// abbreviated as "mean-value-no", unlike "generic-analog-in-mean-value-number" earlier.
        /// </summary>
        public const string RQ_DISCHARGE_MEAN_VALUE_NO = "rq-discharge-mean-value-no";
        /// <summary>
        /// There are two filter-type keys, one for level and RQ_DISCHARGE_FILTER_TYPE_VELOCITY
        /// below; only their last segment tells them apart.
        /// </summary>
        public const string RQ_DISCHARGE_FILTER_TYPE_LEVEL = "rq-discharge-filter-type-level";
        public const string RQ_DISCHARGE_TEST_LEVEL = "rq-discharge-test-level";
        public const string RQ_DISCHARGE_ADJUSTMENT = "rq-discharge-adjustment";
        /// <summary>
        /// Four level thresholds in a row: fixation, maximum, low-level border and cease-to-flow.
        /// Every value ends "-level" except the low-level border, which ends "-border":
        /// "rq-discharge-low-level-border".
        /// </summary>
        public const string RQ_DISCHARGE_FIXATION_LEVEL = "rq-discharge-fixation-level";
        public const string RQ_DISCHARGE_MAXIMUM_LEVEL = "rq-discharge-maximum-level";
        public const string RQ_DISCHARGE_LOW_LEVEL_BORDER = "rq-discharge-low-level-border";
        public const string RQ_DISCHARGE_CEASE_TO_FLOW_LEVEL = "rq-discharge-cease-to-flow-level";
        /// <summary>
        /// WXT_4MA keeps "4ma" as one segment, the same way the analog-output keys below do, as in
        /// "rq-analog-out-iout1-aux-4ma-value".
        /// </summary>
        public const string RQ_DISCHARGE_WXT_4MA_VALUE = "rq-discharge-wxt-4ma-value";
        /// <summary>
        /// The viewing-direction key and the possible-flow-directions key differ in both words, so
        /// the two values share nothing after "rq-discharge-".
        /// </summary>
        public const string RQ_DISCHARGE_VIEWING_DIRECTION = "rq-discharge-viewing-direction";
        public const string RQ_DISCHARGE_POSSIBLE_FLOW_DIRECTIONS = "rq-discharge-possible-flow-directions";
        /// <summary>
        /// River inclination and yaw angle are two separate angle keys,
        /// "rq-discharge-river-inclination" and "rq-discharge-yaw-angle".
        /// </summary>
        public const string RQ_DISCHARGE_RIVER_INCLINATION = "rq-discharge-river-inclination";
        public const string RQ_DISCHARGE_YAW_ANGLE = "rq-discharge-yaw-angle";
        public const string RQ_DISCHARGE_MEASUREMENT_DURATION = "rq-discharge-measurement-duration";
        public const string RQ_DISCHARGE_FILTER_VALUES = "rq-discharge-filter-values";
        public const string RQ_DISCHARGE_FILTER_TYPE_VELOCITY = "rq-discharge-filter-type-velocity";
        /// <summary>
        /// The status keys for the discharge table and the discharge volume share
        /// "rq-discharge-status-discharge-" and differ only in the final word.
        /// </summary>
        public const string RQ_DISCHARGE_STATUS_DISCHARGE_TABLE = "rq-discharge-status-discharge-table";
        public const string RQ_DISCHARGE_LEVEL = "rq-discharge-level";
        public const string RQ_DISCHARGE_K_VALUE = "rq-discharge-k-value";
        public const string RQ_DISCHARGE_AREA = "rq-discharge-area";
        public const string RQ_DISCHARGE_STATUS_DISCHARGE_VOLUME = "rq-discharge-status-discharge-volume";
        /// <summary>
        /// The pulse-output keys drop the DISCHARGE segment and use "rq-pulse-out-io-" or
        /// "rq-pulse-out-dig-out-". They therefore do not start with "rq-discharge-", even though
        /// they are declared among keys that do.
        /// </summary>
        public const string RQ_PULSE_OUT_IO_SIMULATION_IMPULSE_OUTPUT = "rq-pulse-out-io-simulation-impulse-output";
        /// <summary>
        /// The limit-monitor keys add an LM segment after discharge. Trigger source, limit type,
        /// limit value and hysteresis all start "rq-discharge-lm-", so they form one prefix group
        /// although pulse-output keys split them in declaration order.
        /// </summary>
        public const string RQ_DISCHARGE_LM_TRIGGER_VIA = "rq-discharge-lm-trigger-via";
        public const string RQ_DISCHARGE_LM_LIMIT_TYPE = "rq-discharge-lm-limit-type";
        public const string RQ_PULSE_OUT_DIG_OUT_FUNCTION = "rq-pulse-out-dig-out-function";
        /// <summary>
        /// The declaration wraps onto the next line, but the value is still the single literal
        /// "rq-pulse-out-io-discharge-volume-per-impulse".
        /// </summary>
        public const string RQ_PULSE_OUT_IO_DISCHARGE_VOLUME_PER_IMPULSE =
                                                            "rq-pulse-out-io-discharge-volume-per-impulse";
        /// <summary>
        /// The impulse-width key shares "rq-pulse-out-io-" with the simulation and
        /// volume-per-impulse keys, not "rq-pulse-out-dig-out-" with the function key.
        /// </summary>
        public const string RQ_PULSE_OUT_IO_IMPULSE_WIDTH = "rq-pulse-out-io-impulse-width";
        public const string RQ_DISCHARGE_LM_LIMIT_VALUE = "rq-discharge-lm-limit-value";
        public const string RQ_DISCHARGE_LM_HYSTERESIS = "rq-discharge-lm-hysteresis";
        public const string RQ_DISCHARGE_CHANNEL_TYPE = "rq-discharge-channel-type";
        /// <summary>
        /// W_V becomes "w-v", two single-letter segments. The W_V table view and reset keys further
        /// down use the same spelling.
        /// </summary>
        public const string RQ_DISCHARGE_W_V_PRIORITY = "rq-discharge-w-v-priority";
        public const string RQ_DISCHARGE_AREA_CORRECTION = "rq-discharge-area-correction";
        public const string RQ_DISCHARGE_INCLINATION_MEASUREMENT = "rq-discharge-inclination-measurement";
        /// <summary>
        /// Resetting the total discharge and RQ_DISCHARGE_SET_TOTAL_VOLUME below are separate keys
        /// with different final words, "reset-total-discharge" and "set-total-volume".
        /// </summary>
        public const string RQ_DISCHARGE_RESET_TOTAL_DISCHARGE = "rq-discharge-reset-total-discharge";

        /// <summary>
        /// Analog-input keys use "rq-analog-in-". Supply and warm-up time exist both here and as
        /// RQ_DISCHARGE_SUPPLY and RQ_DISCHARGE_WARM_UP_TIME below, and the two pairs have
        /// different values.
        /// </summary>
        public const string RQ_ANALOG_IN_STATUS = "rq-analog-in-status";
        public const string RQ_ANALOG_IN_SUPPLY = "rq-analog-in-supply";
        public const string RQ_ANALOG_IN_WARM_UP_TIME = "rq-analog-in-warm-up-time";
        /// <summary>
        /// The 2_5V in the name is written "2.5v" in the value, with a period, not "2-5v".
        /// MRL_SENSOR_REFERENCE_2_5V uses the same dotted spelling.
        /// </summary>
        public const string RQ_ANALOG_IN_2_5V_INPUT_SPAN = "rq-analog-in-2.5v-input-span";
        /// <summary>
        /// 0V appears as "0v" at the end of "rq-analog-in-input-value-0v", with no period, because
        /// there is no fractional part to write.
        /// </summary>
        public const string RQ_ANALOG_IN_INPUT_VALUE_0V = "rq-analog-in-input-value-0v";
        public const string RQ_DISCHARGE_SUPPLY = "rq-discharge-supply";
        public const string RQ_DISCHARGE_WARM_UP_TIME = "rq-discharge-warm-up-time";
        public const string RQ_DISCHARGE_MEASUREMENTS_PER_CYCLE = "rq-discharge-measurements-per-cycle";
        /// <summary>
        /// The plain input-span key and the 2.5v span key above differ only by the "2.5v-" segment:
        /// "rq-analog-in-input-span" against "rq-analog-in-2.5v-input-span".
        /// </summary>
        public const string RQ_ANALOG_IN_INPUT_SPAN = "rq-analog-in-input-span";
        /// <summary>
        /// The level source and the three external keys below share "rq-discharge-". The external
        /// device, channel and adjustment keys add "external-" as the next segment.
        /// </summary>
        public const string RQ_DISCHARGE_LEVEL_SOURCE = "rq-discharge-level-source";
        public const string RQ_DISCHARGE_EXTERNAL_DEVICE_NUMBER = "rq-discharge-external-device-number";
        public const string RQ_DISCHARGE_EXTERNAL_CHANNEL_NUMBER = "rq-discharge-external-channel-number";
        public const string RQ_DISCHARGE_EXTERNAL_ADJUSTMENT_VALUE = "rq-discharge-external-adjustment-value";
        /// <summary>
        /// Minimum and maximum velocity differ only in their first word after the prefix,
        /// "minimum-velocity" and "maximum-velocity".
        /// </summary>
        public const string RQ_DISCHARGE_MINIMUM_VELOCITY = "rq-discharge-minimum-velocity";
        public const string RQ_DISCHARGE_MAXIMUM_VELOCITY = "rq-discharge-maximum-velocity";
        /// <summary>
        /// Spot optimization and spot weighting (RQ_DISCHARGE_MEAS_SPOT_WEIGHTING below) keep MEAS
        /// abbreviated, both starting "rq-discharge-meas-spot-".
        /// </summary>
        public const string RQ_DISCHARGE_MEAS_SPOT_OPTIMIZATION = "rq-discharge-meas-spot-optimization";
        public const string RQ_DISCHARGE_MEASUREMENT_TYPE = "rq-discharge-measurement-type";
        /// <summary>
        /// Six STOP keys follow, each starting "rq-discharge-stop-": min-quality,
        /// max-opp-direction, number-valid-meas, behaviour, replace-value and velocity-wll, spelled
        /// as in their values.
        /// </summary>
        public const string RQ_DISCHARGE_STOP_MIN_QUALITY = "rq-discharge-stop-min-quality";
        public const string RQ_DISCHARGE_STOP_MAX_OPP_DIRECTION = "rq-discharge-stop-max-opp-direction";
        public const string RQ_DISCHARGE_STOP_NUMBER_VALID_MEAS = "rq-discharge-stop-number-valid-meas";
        public const string RQ_DISCHARGE_STOP_BEHAVIOUR = "rq-discharge-stop-behaviour";
        public const string RQ_DISCHARGE_STOP_REPLACE_VALUE = "rq-discharge-stop-replace-value";
        public const string RQ_DISCHARGE_STOP_VELOCITY_WLL = "rq-discharge-stop-velocity-wll";
        /// <summary>
        /// The velocity-output key sits after the stop group and does not carry the stop segment:
        /// "rq-discharge-velocity-output".
        /// </summary>
        public const string RQ_DISCHARGE_VELOCITY_OUTPUT = "rq-discharge-velocity-output";
        public const string RQ_DISCHARGE_MEAS_SPOT_WEIGHTING = "rq-discharge-meas-spot-weighting";
        /// <summary>
        /// The multi-point key and its decimals key; the second value abbreviates to
        /// "mp-value-decimals". RQ_ANALOG_OUT_MAX_Q_MP and RQ_ANALOG_OUT_Q_MP_REPLACES below also
        /// carry "mp".
        /// </summary>
        public const string RQ_DISCHARGE_MULTI_POINT = "rq-discharge-multi-point";
        public const string RQ_DISCHARGE_MP_VALUE_DECIMALS = "rq-discharge-mp-value-decimals";


        /// <summary>
        /// An unsuffixed base key plus eight numbered slot keys. The "1-8" segment appears in all
        /// nine values, and the trailing digit picks the slot: RQ_DISCHARGE_1_8_DEVICE_NUMBER_3 is
        /// "rq-discharge-1-8-device-number-3". The base has no trailing digit.
        /// </summary>
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER = "rq-discharge-1-8-device-number";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_1 = "rq-discharge-1-8-device-number-1";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_2 = "rq-discharge-1-8-device-number-2";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_3 = "rq-discharge-1-8-device-number-3";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_4 = "rq-discharge-1-8-device-number-4";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_5 = "rq-discharge-1-8-device-number-5";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_6 = "rq-discharge-1-8-device-number-6";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_7 = "rq-discharge-1-8-device-number-7";
        public const string RQ_DISCHARGE_1_8_DEVICE_NUMBER_8 = "rq-discharge-1-8-device-number-8";

        /// <summary>
        /// A generic- analog-output status key placed before the RQ IOUT keys.
        /// MRL_ANALOG_OUTPUT_STATUS, USH_IOUT_OUTPUTSTATUS and SSG_IOUT_OUTPUTSTATUS are further
        /// status keys with other values.
        /// </summary>
        public const string GENERIC_ANALOG_OUT_STATUS = "generic-analog-out-status";
        /// <summary>
        /// The output number stays joined to IOUT, lower-cased here as "iout1" to "iout4". Each key
        /// then names the quantity and the setting, as in "rq-analog-out-iout2-level-4ma-value".
        /// </summary>
        public const string RQ_ANALOG_OUT_IOUT1_AUX_SPAN = "rq-analog-out-iout1-aux-span";
        public const string RQ_ANALOG_OUT_IOUT1_AUX_4MA_VALUE = "rq-analog-out-iout1-aux-4ma-value";
        public const string RQ_ANALOG_OUT_IOUT2_LEVEL_SPAN = "rq-analog-out-iout2-level-span";
        public const string RQ_ANALOG_OUT_IOUT2_LEVEL_4MA_VALUE = "rq-analog-out-iout2-level-4ma-value";
        /// <summary>
        /// IOUT3 and IOUT4 both have a max-velocity key, and the two differ only in the output
        /// digit. IOUT4 also has a max-discharge key and an output-value key below.
        /// </summary>
        public const string RQ_ANALOG_OUT_IOUT3_MAX_VELOCITY = "rq-analog-out-iout3-max-velocity";
        public const string RQ_ANALOG_OUT_IOUT4_MAX_VELOCITY = "rq-analog-out-iout4-max-velocity";
        public const string RQ_ANALOG_OUT_IOUT4_MAX_DISCHARGE = "rq-analog-out-iout4-max-discharge";
        /// <summary>
        /// Both Q_MP keys end with or contain "q-mp": "rq-analog-out-max-q-mp" and
        /// "rq-analog-out-q-mp-replaces".
        /// </summary>
        public const string RQ_ANALOG_OUT_MAX_Q_MP = "rq-analog-out-max-q-mp";
        public const string RQ_ANALOG_OUT_Q_MP_REPLACES = "rq-analog-out-q-mp-replaces";
        public const string RQ_ANALOG_OUT_IOUT4_OUTPUT_VALUE = "rq-analog-out-iout4-output-value";

        /// <summary>
        /// The simulation key ends "-simulation-rq", repeating "rq" at the end of a value that
        /// already starts with "rq-".
        /// </summary>
        public const string RQ_DISCHARGE_SIMULATION_RQ = "rq-discharge-simulation-rq";
        /// <summary>
        /// The radar-inspection key has two variants that add a trailing "-rfb" or "-som" segment,
        /// so the base value "rq-discharge-veloc-radar-inspection" is a prefix of both.
        /// </summary>
        public const string RQ_DISCHARGE_VELOC_RADAR_INSPECTION = "rq-discharge-veloc-radar-inspection";
        public const string RQ_DISCHARGE_VELOC_RADAR_INSPECTION_RFB = "rq-discharge-veloc-radar-inspection-rfb";
        public const string RQ_DISCHARGE_VELOC_RADAR_INSPECTION_SOM = "rq-discharge-veloc-radar-inspection-som";
        /// <summary>
        /// The spectral-trap view key is separate from
        /// GENERIC_SPECIAL_FUNCTIONS_VIEW_SPECTRAL_DISTRIBUTION and from
        /// RX_SPECTRALTRAPVELOCITYRISE, which shares only part of a word with it.
        /// </summary>
        public const string RQ_DISCHARGE_VIEW_SPECTRAL_TRAP = "rq-discharge-view-spectral-trap";
        /// <summary>
        /// The W_V table has a view key and a reset key, sharing "rq-discharge-w-v-table-" and
        /// differing only in the last word.
        /// </summary>
        public const string RQ_DISCHARGE_W_V_TABLE_VIEW = "rq-discharge-w-v-table-view";
        public const string RQ_DISCHARGE_W_V_TABLE_RESET = "rq-discharge-w-v-table-reset";
        public const string RQ_DISCHARGE_SET_TOTAL_VOLUME = "rq-discharge-set-total-volume";

        /// <summary>
        /// An upper-case RX_ command declared at the end of the rq block, before the rx heading.
        /// Its value repeats its name.
        /// </summary>
        public const string RX_COMMAND_STARTSIMULATIONMODE = "RX_COMMAND_STARTSIMULATIONMODE";

        // rx

        // Rx1
        public const string RX_STOPMAXAPROACHNOISE = "RX_STOPMAXAPROACHNOISE";
        /// <summary>
        /// Rx1 keys: each value equals its constant name. Words after the RX_ prefix are joined
        /// without underscores, as in "RX_WVLERNRATE".
        /// </summary>
        public const string RX_WVLERNRATE = "RX_WVLERNRATE";
        public const string RX_WVAUFWEICHUNG = "RX_WVAUFWEICHUNG";
        /// <summary>
        /// This Modbus data-encoding key is separate from SYSTEM_MODBUS_DATAENCODING; the two
        /// values differ in prefix and in the joined form of the words.
        /// </summary>
        public const string RX_MODBUSDATAENCODING = "RX_MODBUSDATAENCODING";

        // Rx2
        public const string RX_SPECTRALTRAPVELOCITYRISE = "RX_SPECTRALTRAPVELOCITYRISE";
        /// <summary>
        /// Rx2 keys are upper-case and equal their names. Each part after RX_ is one joined word.
        /// </summary>
        public const string RX_DIFFERENCELEVELAUX = "RX_DIFFERENCELEVELAUX";
        public const string RX_SQ3FILTERSPERRE = "RX_SQ3FILTERSPERRE";

        /// <summary>
        /// Fourteen RX_SCAN_ keys; after the prefix, each value is a single joined word with no
        /// further underscores, so the prefix is the only structure they share.
        /// </summary>
        public const string RX_SCAN_ADCUEBERTAKTUNGSFAKTOR = "RX_SCAN_ADCUEBERTAKTUNGSFAKTOR";
        public const string RX_SCAN_PRUEFEALIASING = "RX_SCAN_PRUEFEALIASING";
        public const string RX_SCAN_MAXIMALESCANUEBERLAPPUNG = "RX_SCAN_MAXIMALESCANUEBERLAPPUNG";
        public const string RX_SCAN_VERHAELTNISSAMPLINGKONVERT = "RX_SCAN_VERHAELTNISSAMPLINGKONVERT";
        public const string RX_SCAN_RICHTUNGSEFFIZIENZ = "RX_SCAN_RICHTUNGSEFFIZIENZ";
        public const string RX_SCAN_GESCHWINDIGKEITSMULT = "RX_SCAN_GESCHWINDIGKEITSMULT";
        public const string RX_SCAN_RICHTUNGSSEPERATION = "RX_SCAN_RICHTUNGSSEPERATION";
        public const string RX_SCAN_ZIELWERTRMS = "RX_SCAN_ZIELWERTRMS";
        public const string RX_SCAN_RAUHIGKEITSKOEFFIZIENT = "RX_SCAN_RAUHIGKEITSKOEFFIZIENT";
        public const string RX_SCAN_ENTFERNUNGSHOCHZAHL = "RX_SCAN_ENTFERNUNGSHOCHZAHL";
        /// <summary>
        /// RX_SCAN_SPEKTRALTYPE and USH_MAINTENANCE_SPEKTRALTYPE end with the same word but are
        /// separate keys with different prefixes.
        /// </summary>
        public const string RX_SCAN_SPEKTRALTYPE = "RX_SCAN_SPEKTRALTYPE";
        public const string RX_SCAN_TECHNISCHESPROTOKOLL = "RX_SCAN_TECHNISCHESPROTOKOLL";
        public const string RX_SCAN_HINTERGRUNDDIVISOR = "RX_SCAN_HINTERGRUNDDIVISOR";
        public const string RX_SCAN_GEWSCHNELLEREGESCHW = "RX_SCAN_GEWSCHNELLEREGESCHW";


        // Rx3
        public const string RX_CALIBINPUTS = "RX_CALIBINPUTS";
        /// <summary>
        /// RX_CALIBINPUTS is a key in its own right and also a prefix of the sub-keys that follow,
        /// such as "RX_CALIBINPUTS_INPUTSPAN". A prefix test on it accepts the base and six
        /// sub-keys, but not RX_VEGA_EINBAUTIEFE, which is declared among them.
        /// </summary>
        public const string RX_CALIBINPUTS_INPUTSPAN = "RX_CALIBINPUTS_INPUTSPAN";
        public const string RX_VEGA_EINBAUTIEFE = "RX_VEGA_EINBAUTIEFE";
        public const string RX_CALIBINPUTS_LEVEL_20MAKALWERT = "RX_CALIBINPUTS_LEVEL_20MAKALWERT";
        /// <summary>
        /// The level and AUX sub-keys each pair a stored value with a COMMAND key, and COMMAND
        /// comes after the LEVEL or AUX segment. The level pair is
        /// "RX_CALIBINPUTS_LEVEL_20MAKALWERT" and "RX_CALIBINPUTS_LEVEL_COMMAND_20MAKALIBRIEREN".
        /// </summary>
        public const string RX_CALIBINPUTS_LEVEL_COMMAND_20MAKALIBRIEREN = "RX_CALIBINPUTS_LEVEL_COMMAND_20MAKALIBRIEREN";
        public const string RX_CALIBINPUTS_AUX_ADCKALWERT = "RX_CALIBINPUTS_AUX_ADCKALWERT";
        public const string RX_CALIBINPUTS_AUX_COMMAND_ADCKALIBRIEREN = "RX_CALIBINPUTS_AUX_COMMAND_ADCKALIBRIEREN";
        /// <summary>
        /// The AUX test key is the only AUX sub-key with neither KAL nor KALIBRIEREN in its name.
        /// </summary>
        public const string RX_CALIBINPUTS_AUX_TEST = "RX_CALIBINPUTS_AUX_TEST";

        // Rx4
        public const string RX_INCLINATION_FIXIERTERNEIGUNGSWINKEL = "RX_INCLINATION_FIXIERTERNEIGUNGSWINKEL";
        /// <summary>
        /// Seventeen RX_INCLINATION_ keys run to the end of Rx4, from FIXIERTERNEIGUNGSWINKEL to
        /// TEMPCOMPENSATION_X, all upper-case with values equal to their names.
        /// </summary>
        public const string RX_INCLINATION_NEIGUNGSKORREKTURMULT = "RX_INCLINATION_NEIGUNGSKORREKTURMULT";
        public const string RX_INCLINATION_NEIGUNGSKORREKTUROFFSET = "RX_INCLINATION_NEIGUNGSKORREKTUROFFSET";
        public const string RX_INCLINATION_SEILKRANTILTAUSGLEICH = "RX_INCLINATION_SEILKRANTILTAUSGLEICH";
        public const string RX_INCLINATION_WINKELTEMPKALANZAHL = "RX_INCLINATION_WINKELTEMPKALANZAHL";
        public const string RX_INCLINATION_NEIGUNGSSENSORTGXRICHTUNG = "RX_INCLINATION_NEIGUNGSSENSORTGXRICHTUNG";
        public const string RX_INCLINATION_NEIGUNGSSENSORTGYRICHTUNG = "RX_INCLINATION_NEIGUNGSSENSORTGYRICHTUNG";
        /// <summary>
        /// Four axis keys combine X or Y with 45 or 90 as separate segments, as in
        /// "RX_INCLINATION_Y_90". The digits are separated by an underscore rather than joined to
        /// the axis letter.
        /// </summary>
        public const string RX_INCLINATION_X_45 = "RX_INCLINATION_X_45";
        public const string RX_INCLINATION_X_90 = "RX_INCLINATION_X_90";
        public const string RX_INCLINATION_Y_45 = "RX_INCLINATION_Y_45";
        public const string RX_INCLINATION_Y_90 = "RX_INCLINATION_Y_90";
        public const string RX_INCLINATION_KALTEMPERATURNEIGUNG = "RX_INCLINATION_KALTEMPERATURNEIGUNG";
        /// <summary>
        /// The one COMMAND key in the inclination group; COMMAND comes straight after
        /// RX_INCLINATION_.
        /// </summary>
        public const string RX_INCLINATION_COMMAND_NEIGUNGSSENSORKALIBRIEREN = "RX_INCLINATION_COMMAND_NEIGUNGSSENSORKALIBRIEREN";
        /// <summary>
        /// The TEMPCOMPENSATION keys are a NUMBER key, a TEMP key and one key per axis; the Y key
        /// is declared before the X key.
        /// </summary>
        public const string RX_INCLINATION_TEMPCOMPENSATION_NUMBER = "RX_INCLINATION_TEMPCOMPENSATION_NUMBER";
        public const string RX_INCLINATION_TEMPCOMPENSATION_TEMP = "RX_INCLINATION_TEMPCOMPENSATION_TEMP";
        public const string RX_INCLINATION_TEMPCOMPENSATION_Y = "RX_INCLINATION_TEMPCOMPENSATION_Y";
        public const string RX_INCLINATION_TEMPCOMPENSATION_X = "RX_INCLINATION_TEMPCOMPENSATION_X";

        // Rx5
        public const string RX_SELFCHECK_SPANNE = "RX_SELFCHECK_SPANNE";
        /// <summary>
        /// Rx5 self-check keys: SPANNE and NEIGUNGSTOLERANZ under the shared "RX_SELFCHECK_"
        /// prefix.
        /// </summary>
        public const string RX_SELFCHECK_NEIGUNGSTOLERANZ = "RX_SELFCHECK_NEIGUNGSTOLERANZ";

        /// <summary>
        /// The keys return to lower-case mrl- here. MRL_STATION_ID near the top is the station's
        /// other identity key, with value "mrl-station-id".
        /// </summary>
        public const string MRL_STATION_NAME = "mrl-station-name";
        public const string MRL_STORAGE_INTERVAL = "mrl-storage-interval";
        /// <summary>
        /// The aux variant inserts "aux-" after "mrl-": "mrl-aux-measurements-max-number" against
        /// "mrl-measurements-max-number".
        /// </summary>
        public const string MRL_MEASUREMENTS_MAX_NUMBER = "mrl-measurements-max-number";
        public const string MRL_AUX_MEASUREMENTS_MAX_NUMBER = "mrl-aux-measurements-max-number";

        /// <summary>
        /// Fourteen keys share "generic-measurement-table-". The S_ keys keep the single letter S
        /// and a short word as separate segments, as in "generic-measurement-table-s-typ".
        /// </summary>
        public const string GENERIC_MEASUREMENT_TABLE_FUNCTION = "generic-measurement-table-function";
        public const string GENERIC_MEASUREMENT_TABLE_IDENTIFIER = "generic-measurement-table-identifier";
        public const string GENERIC_MEASUREMENT_TABLE_UNIT = "generic-measurement-table-unit";
        public const string GENERIC_MEASUREMENT_TABLE_DECIMALS = "generic-measurement-table-decimals";
        public const string GENERIC_MEASUREMENT_TABLE_SCALE = "generic-measurement-table-scale";
        public const string GENERIC_MEASUREMENT_TABLE_OFFSET = "generic-measurement-table-offset";
        public const string GENERIC_MEASUREMENT_TABLE_ADJUSTMENT = "generic-measurement-table-adjustment";
        public const string GENERIC_MEASUREMENT_TABLE_TEST = "generic-measurement-table-test";
        public const string GENERIC_MEASUREMENT_TABLE_S_TYP = "generic-measurement-table-s-typ";
        public const string GENERIC_MEASUREMENT_TABLE_S_NUM = "generic-measurement-table-s-num";
        public const string GENERIC_MEASUREMENT_TABLE_S_MEA = "generic-measurement-table-s-mea";
        public const string GENERIC_MEASUREMENT_TABLE_S_ADD = "generic-measurement-table-s-add";
        /// <summary>
        /// The limit and messages keys close the measurement-table run; MRL_MESSAGES_TABLE_MESSAGE
        /// below belongs to a different table prefix, "mrl-messages-table-".
        /// </summary>
        public const string GENERIC_MEASUREMENT_TABLE_LIMIT = "generic-measurement-table-limit";
        public const string GENERIC_MEASUREMENT_TABLE_MESSAGES = "generic-measurement-table-messages";

        /// <summary>
        /// MRL_BLOCK_SIZE_DATA_LOAD ("mrl-block-size-data-load") and MRL_BLOCKSIZE
        /// ("MRL_BLOCKSIZE") further down are distinct keys.
        /// </summary>
        public const string MRL_BLOCK_SIZE_DATA_LOAD = "mrl-block-size-data-load";

        public const string MRL_INTERNAL_LOW_VOLT_DISCONNECT = "mrl-internal-low-volt-disconnect";

        public const string MRL_SOMMERXF_STARTS_WITH_BOM = "mrl-sommerxf-starts-with-bom";
        /// <summary>
        /// Sum reset time and occasional storage interval use the mrl- prefix; the second value is
        /// "mrl-occasional-storage-interval" and shares no segment with MRL_STORAGE_INTERVAL beyond
        /// the last two words.
        /// </summary>
        public const string MRL_SUM_RESET_TIME = "mrl-sum-reset-time";
        public const string MRL_OCCASIONAL_STORAGE_INTERVAL = "mrl-occasional-storage-interval";
        /// <summary>
        /// The last sync date and time are two keys, "mrl-sync-date-last" and "mrl-sync-time-last";
        /// LAST stays at the end of the value, as in the name.
        /// </summary>
        public const string MRL_SYNC_DATE_LAST = "mrl-sync-date-last";
        public const string MRL_SYNC_TIME_LAST = "mrl-sync-time-last";

        // Comwin
        public const string MRL_WIND_SPEED_MEASUREMENT_DURATION = "mrl-wind-speed-measurement-duration";
        /// <summary>
        /// Keys under the Comwin heading. GENERIC_WARM_UP_TIME among them uses the generic- prefix,
        /// while the others use mrl-.
        /// </summary>
        public const string MRL_5V_SENSOR_SUPPLY = "mrl-5v-sensor-supply";
        public const string GENERIC_WARM_UP_TIME = "generic-warm-up-time";
        /// <summary>
        /// ADC conversion rate and ADC filter share "mrl-adc-"; the output-delay key after them
        /// does not.
        /// </summary>
        public const string MRL_ADC_CONVERSION_RATE = "mrl-adc-conversion-rate";
        public const string MRL_ADC_FILTER = "mrl-adc-filter";
        public const string MRL_OUTPUT_DELAY = "mrl-output-delay";

        // Off
        public const string MRL_INSPECTION_NOMINAL_VALUES_1 = "mrl-inspection-nominal-values-1";
        /// <summary>
        /// Four nominal-value keys numbered 1 to 4 with no unsuffixed base, unlike the
        /// data-transmission families below, which each add a base key without a number.
        /// </summary>
        public const string MRL_INSPECTION_NOMINAL_VALUES_2 = "mrl-inspection-nominal-values-2";
        public const string MRL_INSPECTION_NOMINAL_VALUES_3 = "mrl-inspection-nominal-values-3";
        public const string MRL_INSPECTION_NOMINAL_VALUES_4 = "mrl-inspection-nominal-values-4";
        /// <summary>
        /// The start-process key shares "mrl-inspection-" with the nominal-value keys but has no
        /// number.
        /// </summary>
        public const string MRL_INSPECTION_START_PROCESS = "mrl-inspection-start-process";

        /// <summary>
        /// LOGGER_ keys are upper-case and equal their names: a calibration-table value and two
        /// COMMAND keys.
        /// </summary>
        public const string LOGGER_ADCCALIBRATION_TABLE_KAL_VALUE = "LOGGER_ADCCALIBRATION_TABLE_KAL_VALUE";
        public const string LOGGER_COMMAND_CALIBRATEWITHBOARD = "LOGGER_COMMAND_CALIBRATEWITHBOARD";
        public const string LOGGER_COMMAND_TESTWITHADDITIONALBOARD = "LOGGER_COMMAND_TESTWITHADDITIONALBOARD";

        /// <summary>
        /// Six keys share "mrl-messages-table-": message, recipient, subject, content, switch and
        /// hold.
        /// </summary>
        public const string MRL_MESSAGES_TABLE_MESSAGE = "mrl-messages-table-message";
        public const string MRL_MESSAGES_TABLE_RECIPIENT = "mrl-messages-table-recipient";
        public const string MRL_MESSAGES_TABLE_SUBJECT = "mrl-messages-table-subject";
        public const string MRL_MESSAGES_TABLE_CONTENT = "mrl-messages-table-content";
        public const string MRL_MESSAGES_TABLE_SWITCH = "mrl-messages-table-switch";
        public const string MRL_MESSAGES_TABLE_HOLD = "mrl-messages-table-hold";

        /// <summary>
        /// Modem and network functionality are two sibling keys, "mrl-modem-functionality" and
        /// "mrl-network-functionality".
        /// </summary>
        public const string MRL_MODEM_FUNCTIONALITY = "mrl-modem-functionality";
        public const string MRL_NETWORK_FUNCTIONALITY = "mrl-network-functionality";
        public const string MRL_TRANSMISSION_FILE_SIZE = "mrl-transmission-file-size";
        public const string MRL_SIM_PIN = "mrl-sim-pin";
        public const string MRL_NET_TYPE = "mrl-net-type";
        /// <summary>
        /// An upper-case key among lower-case modem keys; its value is its name,
        /// "MRL_MODEM_CONFIG_MODEMUSESSWITCH".
        /// </summary>
        public const string MRL_MODEM_CONFIG_MODEMUSESSWITCH = "MRL_MODEM_CONFIG_MODEMUSESSWITCH";
        /// <summary>
        /// MCC_MNC becomes two segments, "mcc-mnc", in "mrl-foreign-operator-mcc-mnc".
        /// </summary>
        public const string MRL_FOREIGN_OPERATOR_MCC_MNC = "mrl-foreign-operator-mcc-mnc";
        public const string MRL_OPERATOR_SELECT = "mrl-operator-select";
        /// <summary>
        /// The APN address, user name and password constants hold only the key names under which
        /// those settings are stored. No setting values are kept in this class.
        /// </summary>
        public const string MRL_APN_ADDRESS = "mrl-apn-address";
        public const string MRL_APN_USERNAME = "mrl-apn-username";
        public const string MRL_APN_PASSWORD = "mrl-apn-password";
        /// <summary>
        /// Two custom-command keys, numbered 1 and 2, with no unsuffixed base.
        /// </summary>
        public const string MRL_CUSTOM_COMMAND_1 = "mrl-custom-command-1";
        public const string MRL_CUSTOM_COMMAND_2 = "mrl-custom-command-2";

        /// <summary>
        /// Power and warm-up keys for LAN and MEE alternate, power first and then warm-up. MEE is
        /// kept as written: "mrl-power-mee".
        /// </summary>
        public const string MRL_POWER_LAN = "mrl-power-lan";
        public const string MRL_WARM_UP_LAN = "mrl-warm-up-lan";
        public const string MRL_POWER_MEE = "mrl-power-mee";
        public const string MRL_WARM_UP_MEE = "mrl-warm-up-mee";
        public const string MRL_TCP_TIMEOUT = "mrltcp-timeout";
        /// <summary>
        /// The time source, time zone and synchronization-time keys share "mrl-" with no common
        /// segment after it.
        /// </summary>
        public const string MRL_TIME_SOURCE = "mrl-time-source";
        public const string MRL_TIME_ZONE = "mrl-time-zone";
        public const string MRL_SYNCHRONIZATION_TIME = "mrl-synchronization-time";
        /// <summary>
        /// The NTP server and port keys are lower-case hyphenated, while MRL_NTP_ACCESS two lines
        /// down is upper-case with its name as value.
        /// </summary>
        public const string MRL_NTP_SERVER = "mrl-ntp-server";
        public const string MRL_NTP_PORT = "mrl-ntp-port";
        public const string MRL_NTP_ACCESS = "MRL_NTP_ACCESS";
        /// <summary>
        /// Check-deviation and deviation keys are upper-case; "MRL_TIME_DEVIATION" is not a prefix
        /// of "MRL_TIME_CHECKDEVIATION".
        /// </summary>
        public const string MRL_TIME_CHECKDEVIATION = "MRL_TIME_CHECKDEVIATION";
        public const string MRL_TIME_DEVIATION = "MRL_TIME_DEVIATION";

        /// <summary>
        /// An unsuffixed base key plus four numbered slots. The name says DATA_TRANSMISSION but the
        /// value leaves it out, so MRL_DATA_TRANSMISSION_TARGET_SERVER_TYPE_2 is
        /// "mrl-target-server-type-2"; the slot number is appended as a final "-N" segment.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_TARGET_SERVER_TYPE = "mrl-target-server-type";
        public const string MRL_DATA_TRANSMISSION_TARGET_SERVER_TYPE_1 = "mrl-target-server-type-1";
        public const string MRL_DATA_TRANSMISSION_TARGET_SERVER_TYPE_2 = "mrl-target-server-type-2";
        public const string MRL_DATA_TRANSMISSION_TARGET_SERVER_TYPE_3 = "mrl-target-server-type-3";
        public const string MRL_DATA_TRANSMISSION_TARGET_SERVER_TYPE_4 = "mrl-target-server-type-4";

        /// <summary>
        /// The interval keys follow the same base-plus-four pattern, but here the value keeps
        /// "data-transmission", giving "mrl-data-transmission-interval-1" and so on.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_INTERVAL = "mrl-data-transmission-interval";
        public const string MRL_DATA_TRANSMISSION_INTERVAL_1 = "mrl-data-transmission-interval-1";
        public const string MRL_DATA_TRANSMISSION_INTERVAL_2 = "mrl-data-transmission-interval-2";
        public const string MRL_DATA_TRANSMISSION_INTERVAL_3 = "mrl-data-transmission-interval-3";
        public const string MRL_DATA_TRANSMISSION_INTERVAL_4 = "mrl-data-transmission-interval-4";

        /// <summary>
        /// The offset keys mirror the interval keys: "mrl-data-transmission-offset" with "-1" to
        /// "-4" appended for the slots.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_OFFSET = "mrl-data-transmission-offset";
        public const string MRL_DATA_TRANSMISSION_OFFSET_1 = "mrl-data-transmission-offset-1";
        public const string MRL_DATA_TRANSMISSION_OFFSET_2 = "mrl-data-transmission-offset-2";
        public const string MRL_DATA_TRANSMISSION_OFFSET_3 = "mrl-data-transmission-offset-3";
        public const string MRL_DATA_TRANSMISSION_OFFSET_4 = "mrl-data-transmission-offset-4";

        /// <summary>
        /// The content keys drop DATA_TRANSMISSION entirely and keep only "mrl-content", with "-1"
        /// to "-4" for the slots; MRL_DATA_TRANSMISSION_CONTENT_4 is "mrl-content-4".
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_CONTENT = "mrl-content";
        public const string MRL_DATA_TRANSMISSION_CONTENT_1 = "mrl-content-1";
        public const string MRL_DATA_TRANSMISSION_CONTENT_2 = "mrl-content-2";
        public const string MRL_DATA_TRANSMISSION_CONTENT_3 = "mrl-content-3";
        public const string MRL_DATA_TRANSMISSION_CONTENT_4 = "mrl-content-4";

        /// <summary>
        /// FTP server-name keys: "mrl-ftp-server-name" and its four numbered forms. The FTP keys
        /// from here on all start "mrl-ftp-".
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_FTP_SERVER_NAME = "mrl-ftp-server-name";
        public const string MRL_DATA_TRANSMISSION_FTP_SERVER_NAME_1 = "mrl-ftp-server-name-1";
        public const string MRL_DATA_TRANSMISSION_FTP_SERVER_NAME_2 = "mrl-ftp-server-name-2";
        public const string MRL_DATA_TRANSMISSION_FTP_SERVER_NAME_3 = "mrl-ftp-server-name-3";
        public const string MRL_DATA_TRANSMISSION_FTP_SERVER_NAME_4 = "mrl-ftp-server-name-4";

        /// <summary>
        /// FTP user-name keys. "mrl-ftp-user-name" differs from the HTTP basic user-name keys and
        /// from MRL_EMAIL_USERNAME ("mrl-username").
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_FTP_USER_NAME = "mrl-ftp-user-name";
        public const string MRL_DATA_TRANSMISSION_FTP_USER_NAME_1 = "mrl-ftp-user-name-1";
        public const string MRL_DATA_TRANSMISSION_FTP_USER_NAME_2 = "mrl-ftp-user-name-2";
        public const string MRL_DATA_TRANSMISSION_FTP_USER_NAME_3 = "mrl-ftp-user-name-3";
        public const string MRL_DATA_TRANSMISSION_FTP_USER_NAME_4 = "mrl-ftp-user-name-4";

        /// <summary>
        /// FTP password keys; like the other credential keys, these are names only.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_FTP_PASSWORD = "mrl-ftp-password";
        public const string MRL_DATA_TRANSMISSION_FTP_PASSWORD_1 = "mrl-ftp-password-1";
        public const string MRL_DATA_TRANSMISSION_FTP_PASSWORD_2 = "mrl-ftp-password-2";
        public const string MRL_DATA_TRANSMISSION_FTP_PASSWORD_3 = "mrl-ftp-password-3";
        public const string MRL_DATA_TRANSMISSION_FTP_PASSWORD_4 = "mrl-ftp-password-4";

        /// <summary>
        /// FTP directory keys, base plus four slots, following the same "-N" suffix rule.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_FTP_DIRECTORY = "mrl-ftp-directory";
        public const string MRL_DATA_TRANSMISSION_FTP_DIRECTORY_1 = "mrl-ftp-directory-1";
        public const string MRL_DATA_TRANSMISSION_FTP_DIRECTORY_2 = "mrl-ftp-directory-2";
        public const string MRL_DATA_TRANSMISSION_FTP_DIRECTORY_3 = "mrl-ftp-directory-3";
        public const string MRL_DATA_TRANSMISSION_FTP_DIRECTORY_4 = "mrl-ftp-directory-4";

        /// <summary>
        /// FTP port keys. MRL_EMAIL_PORT is "mrl-port", which is none of these "mrl-ftp-port"
        /// values.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_FTP_PORT = "mrl-ftp-port";
        public const string MRL_DATA_TRANSMISSION_FTP_PORT_1 = "mrl-ftp-port-1";
        public const string MRL_DATA_TRANSMISSION_FTP_PORT_2 = "mrl-ftp-port-2";
        public const string MRL_DATA_TRANSMISSION_FTP_PORT_3 = "mrl-ftp-port-3";
        public const string MRL_DATA_TRANSMISSION_FTP_PORT_4 = "mrl-ftp-port-4";

        /// <summary>
        /// FTP mode keys, base plus four slots.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_FTP_MODE = "mrl-ftp-mode";
        public const string MRL_DATA_TRANSMISSION_FTP_MODE_1 = "mrl-ftp-mode-1";
        public const string MRL_DATA_TRANSMISSION_FTP_MODE_2 = "mrl-ftp-mode-2";
        public const string MRL_DATA_TRANSMISSION_FTP_MODE_3 = "mrl-ftp-mode-3";
        public const string MRL_DATA_TRANSMISSION_FTP_MODE_4 = "mrl-ftp-mode-4";

        /// <summary>
        /// HTTP server-name keys start "mrl-http-", as do the HTTP path and port keys below.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_HTTP_SERVER_NAME = "mrl-http-server-name";
        public const string MRL_DATA_TRANSMISSION_HTTP_SERVER_NAME_1 = "mrl-http-server-name-1";
        public const string MRL_DATA_TRANSMISSION_HTTP_SERVER_NAME_2 = "mrl-http-server-name-2";
        public const string MRL_DATA_TRANSMISSION_HTTP_SERVER_NAME_3 = "mrl-http-server-name-3";
        public const string MRL_DATA_TRANSMISSION_HTTP_SERVER_NAME_4 = "mrl-http-server-name-4";

        /// <summary>
        /// The HTTP authentication keys keep the NETWORK segment, "mrl-network-http-authentication"
        /// plus numbered forms, so a prefix test on "mrl-http-" does not accept them.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_NETWORK_HTTP_AUTHENTICATION = "mrl-network-http-authentication";
        public const string MRL_DATA_TRANSMISSION_NETWORK_HTTP_AUTHENTICATION_1 = "mrl-network-http-authentication-1";
        public const string MRL_DATA_TRANSMISSION_NETWORK_HTTP_AUTHENTICATION_2 = "mrl-network-http-authentication-2";
        public const string MRL_DATA_TRANSMISSION_NETWORK_HTTP_AUTHENTICATION_3 = "mrl-network-http-authentication-3";
        public const string MRL_DATA_TRANSMISSION_NETWORK_HTTP_AUTHENTICATION_4 = "mrl-network-http-authentication-4";

        /// <summary>
        /// BASIC_USER_NAME gains an "http" segment in the value that the name lacks, giving
        /// "mrl-http-basic-user-name", and the numbered slots append "-1" to "-4".
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_BASIC_USER_NAME = "mrl-http-basic-user-name";
        public const string MRL_DATA_TRANSMISSION_BASIC_USER_NAME_1 = "mrl-http-basic-user-name-1";
        public const string MRL_DATA_TRANSMISSION_BASIC_USER_NAME_2 = "mrl-http-basic-user-name-2";
        public const string MRL_DATA_TRANSMISSION_BASIC_USER_NAME_3 = "mrl-http-basic-user-name-3";
        public const string MRL_DATA_TRANSMISSION_BASIC_USER_NAME_4 = "mrl-http-basic-user-name-4";

        /// <summary>
        /// The basic-password keys follow the same rule: "mrl-http-basic-password" and its numbered
        /// forms.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_BASIC_PASSWORD = "mrl-http-basic-password";
        public const string MRL_DATA_TRANSMISSION_BASIC_PASSWORD_1 = "mrl-http-basic-password-1";
        public const string MRL_DATA_TRANSMISSION_BASIC_PASSWORD_2 = "mrl-http-basic-password-2";
        public const string MRL_DATA_TRANSMISSION_BASIC_PASSWORD_3 = "mrl-http-basic-password-3";
        public const string MRL_DATA_TRANSMISSION_BASIC_PASSWORD_4 = "mrl-http-basic-password-4";

        /// <summary>
        /// HTTP path keys, base plus four slots.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_HTTP_PATH = "mrl-http-path";
        public const string MRL_DATA_TRANSMISSION_HTTP_PATH_1 = "mrl-http-path-1";
        public const string MRL_DATA_TRANSMISSION_HTTP_PATH_2 = "mrl-http-path-2";
        public const string MRL_DATA_TRANSMISSION_HTTP_PATH_3 = "mrl-http-path-3";
        public const string MRL_DATA_TRANSMISSION_HTTP_PATH_4 = "mrl-http-path-4";

        /// <summary>
        /// HTTP port keys, base plus four slots; these differ from the FTP port keys and from
        /// "mrl-port".
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_HTTP_PORT = "mrl-http-port";
        public const string MRL_DATA_TRANSMISSION_HTTP_PORT_1 = "mrl-http-port-1";
        public const string MRL_DATA_TRANSMISSION_HTTP_PORT_2 = "mrl-http-port-2";
        public const string MRL_DATA_TRANSMISSION_HTTP_PORT_3 = "mrl-http-port-3";
        public const string MRL_DATA_TRANSMISSION_HTTP_PORT_4 = "mrl-http-port-4";


        /// <summary>
        /// The access keys use the upper-case convention, so the slot number is attached with an
        /// underscore, as in "MRL_DATA_TRANSMISSION_ACCESS_3", rather than the "-3" of the
        /// hyphenated families above.
        /// </summary>
        public const string MRL_DATA_TRANSMISSION_ACCESS = "MRL_DATA_TRANSMISSION_ACCESS";
        public const string MRL_DATA_TRANSMISSION_ACCESS_1 = "MRL_DATA_TRANSMISSION_ACCESS_1";
        public const string MRL_DATA_TRANSMISSION_ACCESS_2 = "MRL_DATA_TRANSMISSION_ACCESS_2";
        public const string MRL_DATA_TRANSMISSION_ACCESS_3 = "MRL_DATA_TRANSMISSION_ACCESS_3";
        public const string MRL_DATA_TRANSMISSION_ACCESS_4 = "MRL_DATA_TRANSMISSION_ACCESS_4";

        /// <summary>
        /// The IP-call password belongs with the first set of background, access, standby and
        /// IP-call keys. The second set below has no password key.
        /// </summary>
        public const string MRL_IP_CALL_PASSWORD = "mrl-ip-call-password";
        /// <summary>
        /// MODEM in the name does not appear in the value, which is "mrl-background-function"; its
        /// second-set counterpart appends "-2".
        /// </summary>
        public const string MRL_MODEM_BACKGROUND_FUNCTION = "mrl-background-function";
        /// <summary>
        /// MRL_ACCESS ("mrl-access") and MRL_DATA_TRANSMISSION_ACCESS
        /// ("MRL_DATA_TRANSMISSION_ACCESS") differ in case and content.
        /// </summary>
        public const string MRL_ACCESS = "mrl-access";
        /// <summary>
        /// The standby start time and duration share "mrl-standby-".
        /// </summary>
        public const string MRL_STANDBY_START_TIME = "mrl-standby-start-time";
        public const string MRL_STANDBY_DURATION = "mrl-standby-duration";
        public const string MRL_IP_CALL_SERVER = "mrl-ip-call-server";
        public const string MRL_IP_CALL_PORT = "mrl-ip-call-port";
        public const string MRL_IP_CALL_INTERVAL = "mrl-ip-call-interval";

        /// <summary>
        /// In the second set, most keys add "-2", but the standby start time and duration use
        /// "-second": "mrl-standby-start-time-second" and "mrl-standby-duration-second". Appending
        /// "-2" to the first-set values does not produce those two keys.
        /// </summary>
        public const string MRL_MODEM_BACKGROUND_FUNCTION_2 = "mrl-background-function-2";
        public const string MRL_ACCESS_2 = "mrl-access-2";
        public const string MRL_STANDBY_START_TIME_SECOND = "mrl-standby-start-time-second";
        public const string MRL_STANDBY_DURATION_SECOND = "mrl-standby-duration-second";
        public const string MRL_IP_CALL_SERVER_2 = "mrl-ip-call-server-2";
        public const string MRL_IP_CALL_PORT_2 = "mrl-ip-call-port-2";
        public const string MRL_IP_CALL_INTERVAL_2 = "mrl-ip-call-interval-2";

        /// <summary>
        /// Only the SMTP key carries "email" in its value, "mrl-email-smtp". Sender, user name,
        /// password and port become the bare "mrl-sender", "mrl-username", "mrl-password" and
        /// "mrl-port".
        /// </summary>
        public const string MRL_EMAIL_SMTP = "mrl-email-smtp";
        public const string MRL_EMAIL_SENDER = "mrl-sender";
        public const string MRL_EMAIL_USERNAME = "mrl-username";
        public const string MRL_EMAIL_PASSWORD = "mrl-password";
        public const string MRL_EMAIL_PORT = "mrl-port";
        /// <summary>
        /// SSL_TLS keeps its underscore in the upper-case value "MRL_MODEM_EMAILSMTP_SSL_TLS",
        /// while EMAILSMTP is a single joined word.
        /// </summary>
        public const string MRL_MODEM_EMAILSMTP_SSL_TLS = "MRL_MODEM_EMAILSMTP_SSL_TLS";
        /// <summary>
        /// External-modem keys: use, interval, offset and coupling. DATATRANSMISSIONINTERVAL is one
        /// joined word and is unrelated to "mrl-data-transmission-interval".
        /// </summary>
        public const string MRL_MODEM_EXTERNAL_USE = "MRL_MODEM_EXTERNAL_USE";
        public const string MRL_MODEM_EXTERNAL_DATATRANSMISSIONINTERVAL = "MRL_MODEM_EXTERNAL_DATATRANSMISSIONINTERVAL";
        public const string MRL_MODEM_EXTERNAL_DATATRANSMISSIONOFFSET = "MRL_MODEM_EXTERNAL_DATATRANSMISSIONOFFSET";
        public const string MRL_MODEM_EXTERNAL_DATACOUPLING = "MRL_MODEM_EXTERNAL_DATACOUPLING";

        /// <summary>
        /// Exposure lock and two LCD keys; the LCD contrast and brightness values share "mrl-lcd-".
        /// </summary>
        public const string MRL_EXPOSURE_LOCK = "mrl-exposure-lock";
        public const string MRL_LCD_CONTRAST = "mrl-lcd-contrast";
        public const string MRL_LCD_BRIGHTNESS = "mrl-lcd-brightness";
        /// <summary>
        /// Timeout factor and blind push switch back to upper-case values equal to their names.
        /// </summary>
        public const string MRL_NETWORK_TIMEOUT_FACTOR = "MRL_NETWORK_TIMEOUT_FACTOR";
        public const string MRL_BLIND_PUSH = "MRL_BLIND_PUSH";
        /// <summary>
        /// Two tables, A and B, each with a base key and X and Y keys. The value adds "-x" or "-y"
        /// to "mrl-a-table" or "mrl-b-table", so each base value is a prefix of its two axis keys.
        /// </summary>
        public const string MRL_A_TABLE = "mrl-a-table";
        public const string MRL_A_TABLE_X = "mrl-a-table-x";
        public const string MRL_A_TABLE_Y = "mrl-a-table-y";
        public const string MRL_B_TABLE = "mrl-b-table";
        public const string MRL_B_TABLE_X = "mrl-b-table-x";
        public const string MRL_B_TABLE_Y = "mrl-b-table-y";
        /// <summary>
        /// Minimum and maximum hold-on message keys differ only in their second segment.
        /// </summary>
        public const string MRL_MIN_HOLD_ON_MESSAGE = "mrl-min-hold-on-message";
        public const string MRL_MAX_HOLD_ON_MESSAGE = "mrl-max-hold-on-message";
        public const string MRL_HOLD_COMMANDER = "mrl-hold-commander";
        public const string MRL_X20_RESET = "mrl-x20-reset";

        // Off
        public const string MRL_TIME_MEASUREMENTINTERVAL_WIND = "MRL_TIME_MEASUREMENTINTERVAL_WIND";
        /// <summary>
        /// Upper-case measurement-interval keys for wind, RS485 and SDI12. RS485 and SDI12 are
        /// single joined words here, unlike "rs-485" and "sdi-12" in the hyphenated keys.
        /// </summary>
        public const string MRL_TIME_MEASUREMENTINTERVAL_RS485 = "MRL_TIME_MEASUREMENTINTERVAL_RS485";
        public const string MRL_TIME_MEASUREMENTINTERVAL_SDI12 = "MRL_TIME_MEASUREMENTINTERVAL_SDI12";

        /// <summary>
        /// Monthly event and logger reboot time are lower-case mrl- keys.
        /// </summary>
        public const string MRL_MONTHLY_EVENT = "mrl-monthly-event";
        public const string MRL_LOGGER_REBOOT_TIME = "mrl-logger-reboot-time";
        /// <summary>
        /// The 5-12v, 12v and (under the Comwin heading) 5v keys all end "-sensor-supply".
        /// MRL_EXTENDED_SUPPLY ends "-supply" without "sensor". The 5_12V in this name becomes
        /// "5-12v".
        /// </summary>
        public const string MRL_5_12V_SENSOR_SUPPLY = "mrl-5-12v-sensor-supply";
        public const string MRL_12V_SENSOR_SUPPLY = "mrl-12v-sensor-supply";
        public const string MRL_EXTENDED_SUPPLY = "mrl-extended-supply";
        public const string MRL_SWITCH_USAGE = "mrl-switch-usage";
        /// <summary>
        /// AN3 and AN4 type keys keep the number joined to AN: "mrl-an3-type", "mrl-an4-type".
        /// </summary>
        public const string MRL_AN3_TYPE = "mrl-an3-type";
        public const string MRL_AN4_TYPE = "mrl-an4-type";

        // Off (MelvatoX)
        public const string MRL_CAMERA_QUANTITY = "mrl-quantity-camera";
        /// <summary>
        /// MRL_CAMERA_QUANTITY above reverses the word order, giving "mrl-quantity-camera", and
        /// MRL_CAMERA_SWITCH leaves CAMERA out entirely, giving "mrl-switch". "mrl-switch" is also
        /// a prefix of MRL_SWITCH_USAGE's "mrl-switch-usage". The second switch key is upper-case
        /// with its name as value.
        /// </summary>
        public const string MRL_CAMERA_SWITCH = "mrl-switch";
        public const string MRL_CAMERA_SWITCH_2 = "MRL_CAMERA_SWITCH_2";
        /// <summary>
        /// The camera warm-up key puts CAMERA last, "mrl-warm-up-time-camera". It is separate from
        /// GENERIC_WARM_UP_TIME and from the LAN and MEE warm-up keys.
        /// </summary>
        public const string MRL_CAMERA_WARM_UP_TIME = "mrl-warm-up-time-camera";
        /// <summary>
        /// Night shutdown and view also leave out CAMERA: "mrl-solar-nightshutdown" and "mrl-view".
        /// </summary>
        public const string MRL_CAMERA_SOLAR_NIGHTSHUTDOWN = "mrl-solar-nightshutdown";
        public const string MRL_CAMERA_VIEW = "mrl-view";

        /// <summary>
        /// The storage-interval table key and three EVENTBASEDINTERVAL keys, the latter named for
        /// measuring and storage, data transmission and picture release in their last segment.
        /// </summary>
        public const string MRL_STORAGEINTERVALTABLE_INTERVAL = "MRL_STORAGEINTERVALTABLE_INTERVAL";
        public const string MRL_EVENTBASEDINTERVAL_MEASURINGANDSTORAGE = "MRL_EVENTBASEDINTERVAL_MEASURINGANDSTORAGE";
        public const string MRL_EVENTBASEDINTERVAL_DATATRANSMISSION = "MRL_EVENTBASEDINTERVAL_DATATRANSMISSION";
        public const string MRL_EVENTBASEDINTERVAL_PICTURERELEASE = "MRL_EVENTBASEDINTERVAL_PICTURERELEASE";

        /// <summary>
        /// COM2 keys with an MO segment for output protocol and information, upper-case with values
        /// equal to names.
        /// </summary>
        public const string MRL_COM2_PROTOCOL_MO_OUTPUT_PROTOCOL = "MRL_COM2_PROTOCOL_MO_OUTPUT_PROTOCOL";
        public const string MRL_COM2_PROTOCOL_MO_INFORMATION = "MRL_COM2_PROTOCOL_MO_INFORMATION";

        /// <summary>
        /// A run of upper-case flag and mode keys whose values equal their names, up to the
        /// analog-input signal types.
        /// </summary>
        public const string MRL_DOUBLESENSORSUPPLY = "MRL_DOUBLESENSORSUPPLY";
        public const string MRL_USBSUPPLYLIMIT = "MRL_USBSUPPLYLIMIT";
        public const string MRL_PINGBAR = "MRL_PINGBAR";
        public const string MRL_USESSL = "MRL_USESSL";
        public const string MRL_LTEMODEM = "MRL_LTEMODEM";
        public const string MRL_MITVERGANGENHEIT = "MRL_MITVERGANGENHEIT";
        public const string MRL_ZEICHENSATZANPASSUNG = "MRL_ZEICHENSATZANPASSUNG";
        public const string MRL_CAMERATYPE = "MRL_CAMERATYPE";
        public const string MRL_HARDWARE_GEM_B00 = "MRL_HARDWARE_GEM_B00";
        public const string MRL_RESOLUTION = "MRL_RESOLUTION";
        public const string MRL_MODEMAUSFALLMELDUNG = "MRL_MODEMAUSFALLMELDUNG";
        public const string MRL_IPCALLTIMEOUT = "MRL_IPCALLTIMEOUT";
        public const string MRL_GPRSPRUEFUNG = "MRL_GPRSPRUEFUNG";
        public const string MRL_ACTIVITY = "MRL_ACTIVITY";
        public const string MRL_POWERMODE = "MRL_POWERMODE";
        public const string MRL_BLOCKSIZE = "MRL_BLOCKSIZE";
        public const string MRL_ANZAHLMESSWERTEPROSTRING = "MRL_ANZAHLMESSWERTEPROSTRING";
        public const string MRL_TIEFENTLADESCHUTZ = "MRL_TIEFENTLADESCHUTZ";
        /// <summary>
        /// Analog-input signal type: a base key plus eight numbered keys, "mrl-ain-signal-type-1"
        /// to "-8". That is eight slots, against four in the data-transmission families.
        /// </summary>
        public const string MRL_AIN_SIGNAL_TYPE = "mrl-ain-signal-type";
        public const string MRL_AIN_SIGNAL_TYPE_1 = "mrl-ain-signal-type-1";
        public const string MRL_AIN_SIGNAL_TYPE_2 = "mrl-ain-signal-type-2";
        public const string MRL_AIN_SIGNAL_TYPE_3 = "mrl-ain-signal-type-3";
        public const string MRL_AIN_SIGNAL_TYPE_4 = "mrl-ain-signal-type-4";
        public const string MRL_AIN_SIGNAL_TYPE_5 = "mrl-ain-signal-type-5";
        public const string MRL_AIN_SIGNAL_TYPE_6 = "mrl-ain-signal-type-6";
        public const string MRL_AIN_SIGNAL_TYPE_7 = "mrl-ain-signal-type-7";
        public const string MRL_AIN_SIGNAL_TYPE_8 = "mrl-ain-signal-type-8";
        /// <summary>
        /// SENSOR_SUPPLY_12V_14V and MRL_12V_OR_14V are separate keys, "mrl-sensor-supply-12v-14v"
        /// and "mrl-12v-or-14v".
        /// </summary>
        public const string MRL_SENSOR_SUPPLY_SW2 = "mrl-sensor-supply-sw2";
        public const string MRL_SENSOR_SUPPLY_12V_14V = "mrl-sensor-supply-12v-14v";
        public const string MRL_12V_OR_14V = "mrl-12v-or-14v";
        /// <summary>
        /// "2.5v" is written with a period, as in the rq analog-input span key:
        /// "mrl-sensor-reference-2.5v".
        /// </summary>
        public const string MRL_SENSOR_REFERENCE_2_5V = "mrl-sensor-reference-2.5v";
        public const string MRL_EXTERNAL_SENSOR_SUPPLY = "mrl-external-sensor-supply";
        /// <summary>
        /// The RS485_2 and SDI12 supply keys switch to upper case, and RS485_2 keeps its
        /// underscore: "MRL_SENSOR_SUPPLY_RS485_2".
        /// </summary>
        public const string MRL_SENSOR_SUPPLY_RS485_2 = "MRL_SENSOR_SUPPLY_RS485_2";
        public const string MRL_SENSOR_SUPPLY_SDI12 = "MRL_SENSOR_SUPPLY_SDI12";

        /// <summary>
        /// Five analog-output keys under "mrl-analog-output-": identifier, status, measurement
        /// channel number, 4 mA value and 4-20 mA span. The span value writes "4-20ma".
        /// </summary>
        public const string MRL_ANALOG_OUTPUT_IDENTIFIER = "mrl-analog-output-identifier";
        public const string MRL_ANALOG_OUTPUT_STATUS = "mrl-analog-output-status";
        public const string MRL_ANALOG_OUTPUT_MEASUREMENT_CHANNEL_NUMBER = "mrl-analog-output-measurement-channel-number";
        public const string MRL_ANALOG_OUTPUT_4MA_VALUE = "mrl-analog-output-4ma-value";
        public const string MRL_ANALOG_OUTPUT_4_20MA_SPAN = "mrl-analog-output-4-20ma-span";

        /// <summary>
        /// Ten digital-output keys under "mrl-digital-output-": identifier, status and channel
        /// number, as for the analog output, then limit type, limit value and hysteresis,
        /// quanity-per-impuls and min-impulse-width as spelled, then output and test.
        /// </summary>
        public const string MRL_DIGITAL_OUTPUT_IDENTIFIER = "mrl-digital-output-identifier";
        public const string MRL_DIGITAL_OUTPUT_STATUS = "mrl-digital-output-status";
        public const string MRL_DIGITAL_OUTPUT_MEASUREMENT_CHANNEL_NUMBER = "mrl-digital-output-measurement-channel-number";
        public const string MRL_DIGITAL_OUTPUT_LIMIT_TYPE = "mrl-digital-output-limit-type";
        public const string MRL_DIGITAL_OUTPUT_LIMIT_VALUE = "mrl-digital-output-limit-value";
        public const string MRL_DIGITAL_OUTPUT_HYSTERESIS = "mrl-digital-output-hysteresis";
        public const string MRL_DIGITAL_OUTPUT_QUANITY_PER_IMPULS = "mrl-digital-output-quanity-per-impuls";
        public const string MRL_DIGITAL_OUTPUT_MIN_IMPULSE_WIDTH = "mrl-digital-output-min-impulse-width";
        public const string MRL_DIGITAL_OUTPUT_OUTPUT = "mrl-digital-output-output";
        public const string MRL_DIGITAL_OUTPUT_TEST = "mrl-digital-output-test";


        /// <summary>
        /// External-protocol settings come in eleven families, each a base key plus _1 to _4, all
        /// upper-case with the slot attached by an underscore: FUNCTION, LENGTH, SEPARATOR,
        /// STARTCHARS, STOPCHARS, POLLINGCHARS, RECEIVE_TIMEOUT, BINARY, COMMAND_TEST,
        /// POSITIONTABLE_START and POSITIONTABLE_LENGTH.
        /// </summary>
        public const string MRL_EXTERNAL_PROTOCOL_FUNCTION = "MRL_EXTERNAL_PROTOCOL_FUNCTION";
        public const string MRL_EXTERNAL_PROTOCOL_FUNCTION_1 = "MRL_EXTERNAL_PROTOCOL_FUNCTION_1";
        public const string MRL_EXTERNAL_PROTOCOL_FUNCTION_2 = "MRL_EXTERNAL_PROTOCOL_FUNCTION_2";
        public const string MRL_EXTERNAL_PROTOCOL_FUNCTION_3 = "MRL_EXTERNAL_PROTOCOL_FUNCTION_3";
        public const string MRL_EXTERNAL_PROTOCOL_FUNCTION_4 = "MRL_EXTERNAL_PROTOCOL_FUNCTION_4";

        /// <summary>
        /// "MRL_EXTERNAL_PROTOCOL_LENGTH" is a prefix of its four numbered forms but not of the
        /// POSITIONTABLE_LENGTH keys, which insert POSITIONTABLE before LENGTH.
        /// </summary>
        public const string MRL_EXTERNAL_PROTOCOL_LENGTH = "MRL_EXTERNAL_PROTOCOL_LENGTH";
        public const string MRL_EXTERNAL_PROTOCOL_LENGTH_1 = "MRL_EXTERNAL_PROTOCOL_LENGTH_1";
        public const string MRL_EXTERNAL_PROTOCOL_LENGTH_2 = "MRL_EXTERNAL_PROTOCOL_LENGTH_2";
        public const string MRL_EXTERNAL_PROTOCOL_LENGTH_3 = "MRL_EXTERNAL_PROTOCOL_LENGTH_3";
        public const string MRL_EXTERNAL_PROTOCOL_LENGTH_4 = "MRL_EXTERNAL_PROTOCOL_LENGTH_4";

        public const string MRL_EXTERNAL_PROTOCOL_SEPARATOR = "MRL_EXTERNAL_PROTOCOL_SEPARATOR";
        public const string MRL_EXTERNAL_PROTOCOL_SEPARATOR_1 = "MRL_EXTERNAL_PROTOCOL_SEPARATOR_1";
        public const string MRL_EXTERNAL_PROTOCOL_SEPARATOR_2 = "MRL_EXTERNAL_PROTOCOL_SEPARATOR_2";
        public const string MRL_EXTERNAL_PROTOCOL_SEPARATOR_3 = "MRL_EXTERNAL_PROTOCOL_SEPARATOR_3";
        public const string MRL_EXTERNAL_PROTOCOL_SEPARATOR_4 = "MRL_EXTERNAL_PROTOCOL_SEPARATOR_4";

        /// <summary>
        /// Start, stop and polling character keys share the CHARS ending and differ only in the
        /// word before it.
        /// </summary>
        public const string MRL_EXTERNAL_PROTOCOL_STARTCHARS = "MRL_EXTERNAL_PROTOCOL_STARTCHARS";
        public const string MRL_EXTERNAL_PROTOCOL_STARTCHARS_1 = "MRL_EXTERNAL_PROTOCOL_STARTCHARS_1";
        public const string MRL_EXTERNAL_PROTOCOL_STARTCHARS_2 = "MRL_EXTERNAL_PROTOCOL_STARTCHARS_2";
        public const string MRL_EXTERNAL_PROTOCOL_STARTCHARS_3 = "MRL_EXTERNAL_PROTOCOL_STARTCHARS_3";
        public const string MRL_EXTERNAL_PROTOCOL_STARTCHARS_4 = "MRL_EXTERNAL_PROTOCOL_STARTCHARS_4";

        public const string MRL_EXTERNAL_PROTOCOL_STOPCHARS = "MRL_EXTERNAL_PROTOCOL_STOPCHARS";
        public const string MRL_EXTERNAL_PROTOCOL_STOPCHARS_1 = "MRL_EXTERNAL_PROTOCOL_STOPCHARS_1";
        public const string MRL_EXTERNAL_PROTOCOL_STOPCHARS_2 = "MRL_EXTERNAL_PROTOCOL_STOPCHARS_2";
        public const string MRL_EXTERNAL_PROTOCOL_STOPCHARS_3 = "MRL_EXTERNAL_PROTOCOL_STOPCHARS_3";
        public const string MRL_EXTERNAL_PROTOCOL_STOPCHARS_4 = "MRL_EXTERNAL_PROTOCOL_STOPCHARS_4";

        public const string MRL_EXTERNAL_PROTOCOL_POLLINGCHARS = "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS";
        public const string MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_1 = "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_1";
        public const string MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_2 = "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_2";
        public const string MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_3 = "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_3";
        public const string MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_4 = "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_4";

        /// <summary>
        /// RECEIVE_TIMEOUT keeps its inner underscore, so "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_2"
        /// has the slot after a second underscore-separated segment.
        /// </summary>
        public const string MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT = "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT";
        public const string MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_1 = "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_1";
        public const string MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_2 = "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_2";
        public const string MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_3 = "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_3";
        public const string MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_4 = "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_4";

        public const string MRL_EXTERNAL_PROTOCOL_BINARY = "MRL_EXTERNAL_PROTOCOL_BINARY";
        public const string MRL_EXTERNAL_PROTOCOL_BINARY_1 = "MRL_EXTERNAL_PROTOCOL_BINARY_1";
        public const string MRL_EXTERNAL_PROTOCOL_BINARY_2 = "MRL_EXTERNAL_PROTOCOL_BINARY_2";
        public const string MRL_EXTERNAL_PROTOCOL_BINARY_3 = "MRL_EXTERNAL_PROTOCOL_BINARY_3";
        public const string MRL_EXTERNAL_PROTOCOL_BINARY_4 = "MRL_EXTERNAL_PROTOCOL_BINARY_4";

        public const string MRL_EXTERNAL_PROTOCOL_COMMAND_TEST = "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST";
        public const string MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_1 = "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_1";
        public const string MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_2 = "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_2";
        public const string MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_3 = "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_3";
        public const string MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_4 = "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_4";

        /// <summary>
        /// The position-table keys come as start and length families, each with its own base and
        /// four slots.
        /// </summary>
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_1 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_1";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_2 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_2";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_3 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_3";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_4 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_4";

        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_1 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_1";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_2 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_2";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_3 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_3";
        public const string MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_4 = "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_4";

        /// <summary>
        /// A single test-data command key with no numbered slots.
        /// "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST" is a prefix of this value, so a StartsWith test on
        /// the COMMAND_TEST base also accepts TESTDATA.
        /// </summary>
        public const string MRL_EXTERNAL_PROTOCOL_COMMAND_TESTDATA = "MRL_EXTERNAL_PROTOCOL_COMMAND_TESTDATA";

        // -----------
        public const string MAE_COUNTERFLANKE = "MAE_COUNTERFLANKE";
        /// <summary>
        /// MAE keys: three settings and three commands, all upper-case with values equal to their
        /// names.
        /// </summary>
        public const string MAE_SHUNTAUFSCHALTVERHALTEN = "MAE_SHUNTAUFSCHALTVERHALTEN";
        public const string MAE_BT5ADDONBOARD = "MAE_BT5ADDONBOARD";

        /// <summary>
        /// MAE_COMMAND_FEHLERSUCHE repeats the tail of SYSTEM_COMMAND_FEHLERSUCHE under another
        /// prefix, so the two are different keys.
        /// </summary>
        public const string MAE_COMMAND_TESTALLINTERFACES = "MAE_COMMAND_TESTALLINTERFACES";
        public const string MAE_COMMAND_FEHLERSUCHE = "MAE_COMMAND_FEHLERSUCHE";
        public const string MAE_COMMAND_TESTDIGITALOUTPUTS = "MAE_COMMAND_TESTDIGITALOUTPUTS";

        // ultCNT-S
        public const string USH_MEASUREMENT_DURATION = "ush-measurement-duration";
        /// <summary>
        /// USH keys mostly use lower-case "ush-" values, but ten in this first run are upper-case
        /// and equal their names, such as USH_LEVEL_DISTANCE_FARLIMIT; both kinds are mixed in one
        /// group.
        /// </summary>
        public const string USH_LEVEL_TEST = "ush-level-test";
        public const string USH_ADJUST_LEVEL = "ush-adjust-level";
        public const string USH_DISTANCE_ZERO_LEVEL = "ush-distance-zero-level";
        public const string USH_LEVEL_DISTANCE_FARLIMIT = "USH_LEVEL_DISTANCE_FARLIMIT";
        public const string USH_APPLICATION = "ush-application";
        /// <summary>
        /// The moving-filter duration and type share "ush-moving-filter-"; LSH_MOVINGFILTER_TYPE
        /// further down is an upper-case key of its own.
        /// </summary>
        public const string USH_MOVING_FILTER_DURATION = "ush-moving-filter-duration";
        public const string USH_MOVING_FILTER_TYPE = "ush-moving-filter-type";
        /// <summary>
        /// Rate-of-change settings appear in both conventions. USH_LEVEL_RATEOFCHANGE_FILTER and
        /// USH_RATEOFCHANGE_MAXIMUM are upper-case, while USH_ROC_MAX and USH_ROC_MAX_PRECIP
        /// abbreviate to "ush-roc-max" and "ush-roc-max-precip", the first a prefix of the second.
        /// </summary>
        public const string USH_LEVEL_RATEOFCHANGE_FILTER = "USH_LEVEL_RATEOFCHANGE_FILTER";
        public const string USH_ROC_MAX = "ush-roc-max";
        /// <summary>
        /// Temperature offset, adjustment and test keys use the generic- convention but are
        /// declared in the USH block.
        /// </summary>
        public const string GENERIC_TEMPERATURE_OFFSET = "generic-temperature-offset";
        public const string GENERIC_TEMPERATURE_ADJUSTMENT = "generic-temperature-adjustment";
        public const string GENERIC_TEMPERATURE_TEST = "generic-temperature-test";
        public const string USH_IOUT_OUTPUTSTATUS = "USH_IOUT_OUTPUTSTATUS";
        /// <summary>
        /// IOUT1 has function, span and 4 mA value keys. IOUT2 has function, temperature span,
        /// temperature 4 mA value and a status hold time.
        /// </summary>
        public const string USH_IOUT1_FUNCTION = "ush-iout1-function";
        public const string USH_IOUT1_SPAN = "usb-iout1-span";
        public const string USH_IOUT1_4MA_VALUE = "ush-iout1-4ma-value";
        public const string USH_IOUT2_FUNCTION = "ush-iout2-function";
        public const string USH_IOUT2_TEMPERATURE_SPAN = "ush-iout2-temperature-span";
        public const string USH_IOUT2_TEMPERATURE_4MA_VALUE = "ush-iout2-temperature-4ma-value";
        public const string USH_IOUT2_STATUS_HOLD_TIME = "ush-iout2-status-hold-time";
        /// <summary>
        /// The level limit and the snow-settling keys use lower-case "ush-" values.
        /// </summary>
        public const string USH_LEVEL_LIMIT = "ush-level-limit";
        public const string USH_SNOW_SETTLING_STRENGTH = "ush-snow-settling-strength";
        public const string USH_SNOW_SETTLING_MAX_LEVEL = "ush-snow-settling-max-level";
        /// <summary>
        /// The snowfall keys are lower-case, while the two hail keys after them are upper-case with
        /// their names as values.
        /// </summary>
        public const string USH_SNOWFALL_PRECIP_LIMIT = "ush-snowfall-precip-limit";
        public const string USH_SNOWFALL_MAX_TEMPERATURE = "ush-snowfall-max-temperature";
        public const string USH_HAIL_PRECIPITATION_MINIMUM = "USH_HAIL_PRECIPITATION_MINIMUM";
        public const string USH_HAIL_MINTEMPERATURE = "USH_HAIL_MINTEMPERATURE";
        public const string USH_OPTIMISATION = "USH_OPTIMISATION";
        /// <summary>
        /// The maximum standard deviation and precipitation-filter duration keys stay lower-case,
        /// between upper-case neighbours.
        /// </summary>
        public const string USH_MAX_STANDARD_DEVIATION = "ush-max-standard-deviation";
        public const string USH_RATEOFCHANGE_MAXIMUM = "USH_RATEOFCHANGE_MAXIMUM";
        public const string USH_PRECIPITATION_FILTER_DURATION = "ush-precipitation-filter-duration";
        public const string USH_ROC_MAX_PRECIP = "ush-roc-max-precip";
        public const string USH_DISTANCE_MINIMUM = "USH_DISTANCE_MINIMUM";
        /// <summary>
        /// The postpulse duration and attenuation keys share "USH_POSTPULSE_" and end the first USH
        /// run.
        /// </summary>
        public const string USH_POSTPULSE_DURATION = "USH_POSTPULSE_DURATION";
        public const string USH_POSTPULSE_ATTENUATION = "USH_POSTPULSE_ATTENUATION";

        /// <summary>
        /// Maintenance keys, all upper-case with values equal to their names, nest their hierarchy
        /// in underscore segments after USH_MAINTENANCE_, such as SCAN_CALIBRATION, SCAN_PARAMETER,
        /// SCAN_AUSWERTUNG, SCAN_ANPASSUNGSZEITEN, SCHNEEFALLPARAMETER and PT1000CALIBRATION.
        /// </summary>
        public const string USH_MAINTENANCE_SPEKTRALTYPE = "USH_MAINTENANCE_SPEKTRALTYPE";
        public const string USH_MAINTENANCE_SPEKTRALINHALT = "USH_MAINTENANCE_SPEKTRALINHALT";
        public const string USH_MAINTENANCE_SCHNEEANSATZ_DYNAMISCH = "USH_MAINTENANCE_SCHNEEANSATZ_DYNAMISCH";
        public const string USH_MAINTENANCE_INNEN_MEHRFACHECHOABSCHWAECH = "USH_MAINTENANCE_INNEN_MEHRFACHECHOABSCHWAECH";
        public const string USH_MAINTENANCE_INNEN_MIN_SOCKELHOEHE = "USH_MAINTENANCE_INNEN_MIN_SOCKELHOEHE";
        /// <summary>
        /// Three LEERWERT values and one COMMAND key share
        /// "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_"; the command differs from them only by its
        /// COMMAND segment.
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_MITTENSPANNUNG = "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_MITTENSPANNUNG";
        public const string USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_SCHNEEFALL = "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_SCHNEEFALL";
        public const string USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_ENDRAUSCHEN = "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_ENDRAUSCHEN";
        public const string USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_COMMAND_SPEKTRALABGLEICH = "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_COMMAND_SPEKTRALABGLEICH";
        public const string USH_MAINTENANCE_SCAN_CALIBRATION_GERATEEMPFINDLICHKEIT = "USH_MAINTENANCE_SCAN_CALIBRATION_GERATEEMPFINDLICHKEIT";
        public const string USH_MAINTENANCE_SCAN_CALIBRATION_COMMAND_PRUEFSTANDSTESTSTARTEN = "USH_MAINTENANCE_SCAN_CALIBRATION_COMMAND_PRUEFSTANDSTESTSTARTEN";
        /// <summary>
        /// Eighteen SCAN_PARAMETER keys follow, several with their own inner sub-group such as
        /// PULSFOLGE and VERSTAERKUNG.
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_PARAMETER_SCHALLGESCHWINDIGKEIT = "USH_MAINTENANCE_SCAN_PARAMETER_SCHALLGESCHWINDIGKEIT";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_SPRUNGWEITE_VERSTAERKUNG = "USH_MAINTENANCE_SCAN_PARAMETER_SPRUNGWEITE_VERSTAERKUNG";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_SCAN_FREQUENZ = "USH_MAINTENANCE_SCAN_PARAMETER_SCAN_FREQUENZ";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_SCAN_KONVERTIERUNGSANTEIL = "USH_MAINTENANCE_SCAN_PARAMETER_SCAN_KONVERTIERUNGSANTEIL";
        /// <summary>
        /// Four PULSFOLGE keys share "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_".
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_STARTFREQ = "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_STARTFREQ";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_SWEEPSTEP = "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_SWEEPSTEP";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_ANZPULSE = "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_ANZPULSE";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_ANZGEGENPULSE = "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_ANZGEGENPULSE";
        /// <summary>
        /// Three VERSTAERKUNG keys share "USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_".
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_NACHSCHWINGEN = "USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_NACHSCHWINGEN";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_SUCHSTART = "USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_SUCHSTART";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_SUCHSCHRITT = "USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_SUCHSCHRITT";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_FILTER_FREQUENZ = "USH_MAINTENANCE_SCAN_PARAMETER_FILTER_FREQUENZ";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_FILTERTEMPERATURKOEFF = "USH_MAINTENANCE_SCAN_PARAMETER_FILTERTEMPERATURKOEFF";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_SENDETEMPERATURKOEFF = "USH_MAINTENANCE_SCAN_PARAMETER_SENDETEMPERATURKOEFF";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_MINIMALSHOTDELAY = "USH_MAINTENANCE_SCAN_PARAMETER_MINIMALSHOTDELAY";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_DAEMPFUNGNACHANREGUNG = "USH_MAINTENANCE_SCAN_PARAMETER_DAEMPFUNGNACHANREGUNG";
        /// <summary>
        /// The digits 13 start the last segment here and are joined to the following word.
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_PARAMETER_13VOLTSCHUSS = "USH_MAINTENANCE_SCAN_PARAMETER_13VOLTSCHUSS";
        public const string USH_MAINTENANCE_SCAN_PARAMETER_NACHSCHWINGKORREKTUR = "USH_MAINTENANCE_SCAN_PARAMETER_NACHSCHWINGKORREKTUR";
        /// <summary>
        /// Seventeen SCAN_AUSWERTUNG keys follow, including a TESTSCHUSS sub-group and two
        /// NACHSCHWINGEN keys.
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_FILTER_BREITE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_FILTER_BREITE";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_ANSTIEGSFILTER_BREITE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_ANSTIEGSFILTER_BREITE";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_50SIGNALEERLAUBEN = "USH_MAINTENANCE_SCAN_AUSWERTUNG_50SIGNALEERLAUBEN";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_INTERFERENZFILTER = "USH_MAINTENANCE_SCAN_AUSWERTUNG_INTERFERENZFILTER";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_MINIMALEQUALTITAET = "USH_MAINTENANCE_SCAN_AUSWERTUNG_MINIMALEQUALTITAET";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_MINIMALESTAERKE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_MINIMALESTAERKE";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_MAXIMALERLAUBTEHWBREITE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_MAXIMALERLAUBTEHWBREITE";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_AUSWERTUNGSVERSATZ = "USH_MAINTENANCE_SCAN_AUSWERTUNG_AUSWERTUNGSVERSATZ";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTAND_MULT = "USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTAND_MULT";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTAND_OFFSET = "USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTAND_OFFSET";
        /// <summary>
        /// The TESTSCHUSS sub-group has two values and a COMMAND key, all under
        /// "USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_".
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_PGA_WERT = "USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_PGA_WERT";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_AD5161_WERT = "USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_AD5161_WERT";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_COMMAND_HARDWARECHECK = "USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_COMMAND_HARDWARECHECK";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_COMMAND_RESONANZFREQUENZSUCHE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_COMMAND_RESONANZFREQUENZSUCHE";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTANDFUERRESFREQSUCHE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTANDFUERRESFREQSUCHE";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_NACHSCHWINGEN_ZUGABE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_NACHSCHWINGEN_ZUGABE";
        public const string USH_MAINTENANCE_SCAN_AUSWERTUNG_NACHSCHWINGEN_GRENZE = "USH_MAINTENANCE_SCAN_AUSWERTUNG_NACHSCHWINGEN_GRENZE";
        /// <summary>
        /// The only key under SCAN_ANPASSUNGSZEITEN.
        /// </summary>
        public const string USH_MAINTENANCE_SCAN_ANPASSUNGSZEITEN_RELATIVZEIT = "USH_MAINTENANCE_SCAN_ANPASSUNGSZEITEN_RELATIVZEIT";
        /// <summary>
        /// SCHNEEFALLPARAMETER is a key in its own right and a prefix of the seven sub-keys after
        /// it.
        /// </summary>
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER = "USH_MAINTENANCE_SCHNEEFALLPARAMETER";
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_ANFANGSCAN = "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_ANFANGSCAN";
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_ENDESCAN = "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_ENDESCAN";
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_VERSTAERKUNG = "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_VERSTAERKUNG";
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_OFFSET = "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_OFFSET";
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_MULT = "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_MULT";
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER_DAEMPFUNGSRICHTUNGBEISCHNEE = "USH_MAINTENANCE_SCHNEEFALLPARAMETER_DAEMPFUNGSRICHTUNGBEISCHNEE";
        public const string USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEESCHUSS_SCANFREQUENZ = "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEESCHUSS_SCANFREQUENZ";
        
        /// <summary>
        /// PT1000CALIBRATION is a key in its own right and a prefix of the eight sub-keys after it,
        /// one of them a COMMAND key.
        /// </summary>
        public const string USH_MAINTENANCE_PT1000CALIBRATION = "USH_MAINTENANCE_PT1000CALIBRATION";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_ZULEITUNGSTYPE = "USH_MAINTENANCE_PT1000CALIBRATION_ZULEITUNGSTYPE";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_MESSRATEFUERPT1000 = "USH_MAINTENANCE_PT1000CALIBRATION_MESSRATEFUERPT1000";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_LINEARISIERUNG = "USH_MAINTENANCE_PT1000CALIBRATION_LINEARISIERUNG";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_MULTTHERM = "USH_MAINTENANCE_PT1000CALIBRATION_MULTTHERM";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_BASISOFFSET = "USH_MAINTENANCE_PT1000CALIBRATION_BASISOFFSET";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_KALIBRIERWIDERSTAND = "USH_MAINTENANCE_PT1000CALIBRATION_KALIBRIERWIDERSTAND";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_SHUNTRELATIV = "USH_MAINTENANCE_PT1000CALIBRATION_SHUNTRELATIV";
        public const string USH_MAINTENANCE_PT1000CALIBRATION_COMMAND_CALIBRATE = "USH_MAINTENANCE_PT1000CALIBRATION_COMMAND_CALIBRATE";


        // SPA-S/ Ice-S
        public const string SPA_SNOWDEPTH_MEASUREMENTNUM = "SPA_SNOWDEPTH_MEASUREMENTNUM";
        /// <summary>
        /// SPA keys are upper-case and equal their names. The snow-depth measurement count stands
        /// alone; the SENSORTABLE keys follow with length, foot and head height, min coverage, C_LF
        /// and C_HF and two COMMAND keys.
        /// </summary>
        public const string SPA_SENSORTABLE_LENGTH = "SPA_SENSORTABLE_LENGTH";
        public const string SPA_SENSORTABLE_FOOTHEIGHT = "SPA_SENSORTABLE_FOOTHEIGHT";
        public const string SPA_SENSORTABLE_HEADHEIGHT = "SPA_SENSORTABLE_HEADHEIGHT";
        public const string SPA_SENSORTABLE_MINCOVERAGE = "SPA_SENSORTABLE_MINCOVERAGE";
        /// <summary>
        /// C_LF and C_HF reappear as IDS_SENSORNULLWERTE_C_LF and IDS_SENSORNULLWERTE_C_HF; the
        /// values differ in prefix and middle segment.
        /// </summary>
        public const string SPA_SENSORTABLE_C_LF = "SPA_SENSORTABLE_C_LF";
        public const string SPA_SENSORTABLE_C_HF = "SPA_SENSORTABLE_C_HF";
        public const string SPA_SENSORTABLE_COMMAND_SENSORZEROADJUST = "SPA_SENSORTABLE_COMMAND_SENSORZEROADJUST";
        public const string SPA_SENSORTABLE_COMMAND_TESTSENSOR = "SPA_SENSORTABLE_COMMAND_TESTSENSOR";
        /// <summary>
        /// SPAPARAMETER shares C1, C2, C3, CAIR and ALPHA with IDS_ICEPARAMETER, and shares
        /// EPSILON_ICE_LOW, EPSILON_ICE_HIGH, TEMPERATURKONSTANTE and FREQUENZKONSTANTE with
        /// IDS_RESTLICHEPARAMETER. Every one of these is still a separate key because of its
        /// prefix.
        /// </summary>
        public const string SPA_SPAPARAMETER_C1 = "SPA_SPAPARAMETER_C1";
        public const string SPA_SPAPARAMETER_C2 = "SPA_SPAPARAMETER_C2";
        public const string SPA_SPAPARAMETER_C3 = "SPA_SPAPARAMETER_C3";
        public const string SPA_SPAPARAMETER_CAIR = "SPA_SPAPARAMETER_CAIR";
        public const string SPA_SPAPARAMETER_ALPHA = "SPA_SPAPARAMETER_ALPHA";
        public const string SPA_SPAPARAMETER_SSTCOMPENSATION = "SPA_SPAPARAMETER_SSTCOMPENSATION";
        public const string SPA_SPAPARAMETER_EPSILON_ICE_LOW = "SPA_SPAPARAMETER_EPSILON_ICE_LOW";
        public const string SPA_SPAPARAMETER_EPSILON_ICE_HIGH = "SPA_SPAPARAMETER_EPSILON_ICE_HIGH";
        public const string SPA_SPAPARAMETER_TEMPERATURKONSTANTE = "SPA_SPAPARAMETER_TEMPERATURKONSTANTE";
        public const string SPA_SPAPARAMETER_FREQUENZKONSTANTE = "SPA_SPAPARAMETER_FREQUENZKONSTANTE";
        /// <summary>
        /// These keys parallel IDS_IMPEDANZPARAMETER_* but are not spelled identically after the
        /// prefix: SPA writes CP1RFBPAR, AUFSPREIZUNG_MESSFREQ and SETTLING_ANZAHL, while IDS
        /// writes CP1_RFB_PAR, AUFSPREIZUNGMESSFREQ and SETTLINGANZAHL. SPA also has FREQUENZSCAN,
        /// and IDS has MAXMAGNITUDENSTREUUNG.
        /// </summary>
        public const string SPA_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS = "SPA_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS";
        public const string SPA_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS = "SPA_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS";
        public const string SPA_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS = "SPA_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS";
        public const string SPA_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS = "SPA_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS";
        public const string SPA_IMPEDANZPARAMETER_CWERT_CP1RFBPAR = "SPA_IMPEDANZPARAMETER_CWERT_CP1RFBPAR";
        public const string SPA_IMPEDANZPARAMETER_CWERT_MSRPARASIT = "SPA_IMPEDANZPARAMETER_CWERT_MSRPARASIT";
        public const string SPA_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT = "SPA_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT";
        public const string SPA_IMPEDANZPARAMETER_ERSATZSCHALTBILD = "SPA_IMPEDANZPARAMETER_ERSATZSCHALTBILD";
        public const string SPA_IMPEDANZPARAMETER_AUFSPREIZUNG_MESSFREQ = "SPA_IMPEDANZPARAMETER_AUFSPREIZUNG_MESSFREQ";
        public const string SPA_IMPEDANZPARAMETER_SETTLING_ANZAHL = "SPA_IMPEDANZPARAMETER_SETTLING_ANZAHL";
        /// <summary>
        /// The FREQSCAN start, stop and count keys share "SPA_IMPEDANZPARAMETER_FREQSCAN_";
        /// FREQUENZSCAN after them is a different word, not a member of that prefix.
        /// </summary>
        public const string SPA_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ = "SPA_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ";
        public const string SPA_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ = "SPA_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ";
        public const string SPA_IMPEDANZPARAMETER_FREQSCAN_ANZAHL = "SPA_IMPEDANZPARAMETER_FREQSCAN_ANZAHL";
        public const string SPA_IMPEDANZPARAMETER_FREQUENZSCAN = "SPA_IMPEDANZPARAMETER_FREQUENZSCAN";
        public const string SPA_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ = "SPA_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ";
        /// <summary>
        /// SPA has three DETAILMESSUNG keys that the IDS calibration block lacks. The keys from
        /// KALIBRIERFREQUENZEN on have the same tails as IDS_IMPEDANZKALIBRIERUNG_*.
        /// </summary>
        public const string SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CALCNUM = "SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CALCNUM";
        public const string SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CALFREQNUM = "SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CALFREQNUM";
        public const string SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_COMMAND_STARTEMESSUNG = "SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_COMMAND_STARTEMESSUNG";
        public const string SPA_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ = "SPA_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ";
        public const string SPA_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALC = "SPA_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALC";
        public const string SPA_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALWIK = "SPA_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALWIK";
        public const string SPA_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT = "SPA_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT";
        public const string SPA_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT = "SPA_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT";
        public const string SPA_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTKALIBRIERUNG = "SPA_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTKALIBRIERUNG";
        /// <summary>
        /// Four MAGGRENZE keys share "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_".
        /// </summary>
        public const string SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET = "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET";
        public const string SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW = "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW";
        public const string SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX = "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX";
        public const string SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX = "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX";
        public const string SPA_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG = "SPA_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG";
        public const string SPA_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG = "SPA_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG";
        public const string SPA_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTC = "SPA_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTC";
        public const string SPA_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTWIK = "SPA_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTWIK";
        public const string SPA_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTTESTABLAUF = "SPA_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTTESTABLAUF";
        /// <summary>
        /// Seven AD7795KALIBRIERUNG keys, two of them COMMAND keys. The name 249V keeps its digits
        /// joined inside the command word.
        /// </summary>
        public const string SPA_AD7795KALIBRIERUNG_ADCINPUTKALIBRIERWERTE_ADCCAL = "SPA_AD7795KALIBRIERUNG_ADCINPUTKALIBRIERWERTE_ADCCAL";
        public const string SPA_AD7795KALIBRIERUNG_COMMAND_KALIBRIEREAINMIT249V = "SPA_AD7795KALIBRIERUNG_COMMAND_KALIBRIEREAINMIT249V";
        public const string SPA_AD7795KALIBRIERUNG_AINX_CONVRATE = "SPA_AD7795KALIBRIERUNG_AINX_CONVRATE";
        public const string SPA_AD7795KALIBRIERUNG_SST_UPDATERATE = "SPA_AD7795KALIBRIERUNG_SST_UPDATERATE";
        public const string SPA_AD7795KALIBRIERUNG_NTCKALIBRIERWIDERSTAND = "SPA_AD7795KALIBRIERUNG_NTCKALIBRIERWIDERSTAND";
        public const string SPA_AD7795KALIBRIERUNG_NTCCAL = "SPA_AD7795KALIBRIERUNG_NTCCAL";
        public const string SPA_AD7795KALIBRIERUNG_COMMAND_KALIBRIERENTCRMESSUNG = "SPA_AD7795KALIBRIERUNG_COMMAND_KALIBRIERENTCRMESSUNG";
        /// <summary>
        /// SPA_MAINTENANCE_COMMAND_OUTANDTRIGTEST and SSG_MAINTENANCE_COMMAND_OUTUNDTRIGTESTEN are
        /// separate keys with differently spelled tails.
        /// </summary>
        public const string SPA_MAINTENANCE_COMMAND_OUTANDTRIGTEST = "SPA_MAINTENANCE_COMMAND_OUTANDTRIGTEST";

        // ssgCNT-S
        public const string SSG_DIGOUT_LIMIT_MONITOR = "SSG_DIGOUT_LIMIT_MONITOR";
        /// <summary>
        /// SSG digital-output keys: a monitor key plus limit type, limit value and hysteresis, in
        /// the upper-case convention.
        /// </summary>
        public const string SSG_DIGOUT_LIMIT_TYPE = "SSG_DIGOUT_LIMIT_TYPE";
        public const string SSG_DIGOUT_LIMIT_VALUE = "SSG_DIGOUT_LIMIT_VALUE";
        public const string SSG_DIGOUT_HYSTERESIS = "SSG_DIGOUT_HYSTERESIS";

        /// <summary>
        /// Four calibration commands, then identifier, zero, gain and their default forms, all
        /// under "SSG_SSGCALIBRATION_".
        /// </summary>
        public const string SSG_SSGCALIBRATION_COMMAND_TEST = "SSG_SSGCALIBRATION_COMMAND_TEST";
        public const string SSG_SSGCALIBRATION_COMMAND_SETZERO = "SSG_SSGCALIBRATION_COMMAND_SETZERO";
        public const string SSG_SSGCALIBRATION_COMMAND_SETSPANWEIGHT = "SSG_SSGCALIBRATION_COMMAND_SETSPANWEIGHT";
        public const string SSG_SSGCALIBRATION_COMMAND_SETSPANSWE = "SSG_SSGCALIBRATION_COMMAND_SETSPANSWE";
        public const string SSG_SSGCALIBRATION_IDENTIFIER = "SSG_SSGCALIBRATION_IDENTIFIER";
        public const string SSG_SSGCALIBRATION_ZERO = "SSG_SSGCALIBRATION_ZERO";
        public const string SSG_SSGCALIBRATION_GAIN = "SSG_SSGCALIBRATION_GAIN";
        /// <summary>
        /// "SSG_SSGCALIBRATION_ZERO" is a prefix of "SSG_SSGCALIBRATION_ZERO_DEFAULT", and the same
        /// holds for GAIN and GAIN_DEFAULT.
        /// </summary>
        public const string SSG_SSGCALIBRATION_ZERO_DEFAULT = "SSG_SSGCALIBRATION_ZERO_DEFAULT";
        public const string SSG_SSGCALIBRATION_GAIN_DEFAULT = "SSG_SSGCALIBRATION_GAIN_DEFAULT";

        /// <summary>
        /// Six option keys share "SSG_OPTIONS_": two filter keys, the SWE algorithm and three
        /// limits.
        /// </summary>
        public const string SSG_OPTIONS_FILTER_NUMBEROFVALUES = "SSG_OPTIONS_FILTER_NUMBEROFVALUES";
        public const string SSG_OPTIONS_FILTER_TYPE = "SSG_OPTIONS_FILTER_TYPE";
        public const string SSG_OPTIONS_SWEALGORITHM = "SSG_OPTIONS_SWEALGORITHM";
        public const string SSG_OPTIONS_TEMPERATURE_LIMIT = "SSG_OPTIONS_TEMPERATURE_LIMIT";
        public const string SSG_OPTIONS_WEIGHT_LIMIT = "SSG_OPTIONS_WEIGHT_LIMIT";
        public const string SSG_OPTIONS_LOADCELL_DIFFERENCE_LIMIT = "SSG_OPTIONS_LOADCELL_DIFFERENCE_LIMIT";

        public const string SSG_LOADCELLS_COMMAND_ANALYSIS = "SSG_LOADCELLS_COMMAND_ANALYSIS";

        /// <summary>
        /// Temperature offsets for load cell and ground, then a test command and an adjust command.
        /// </summary>
        public const string SSG_TEMPERATURES_LOADCELLTEMPERATURE_OFFSET = "SSG_TEMPERATURES_LOADCELLTEMPERATURE_OFFSET";
        public const string SSG_TEMPERATURES_GROUNDTEMPERATURE_OFFSET = "SSG_TEMPERATURES_GROUNDTEMPERATURE_OFFSET";
        public const string SSG_TEMPERATURES_COMMAND_TESTSENSORTEMPERATURES = "SSG_TEMPERATURES_COMMAND_TESTSENSORTEMPERATURES";
        public const string SSG_TEMPERATURES_COMMAND_ADJUSTSENSORTEMPERATURES = "SSG_TEMPERATURES_COMMAND_ADJUSTSENSORTEMPERATURES";

        /// <summary>
        /// The SSG current output has a status key and an IOUT1 SWE pair. SSG writes "4_20MA" and
        /// "4MA", while SWA10 at the end of the class writes "4_20_MA" and "4_MA".
        /// </summary>
        public const string SSG_IOUT_OUTPUTSTATUS = "SSG_IOUT_OUTPUTSTATUS";
        public const string SSG_IOUT_IOUT1_SWE_4_20MA_SPAN = "SSG_IOUT_IOUT1_SWE_4_20MA_SPAN";
        public const string SSG_IOUT_IOUT1_SWE_4MA_VALUE = "SSG_IOUT_IOUT1_SWE_4MA_VALUE";

        public const string SSG_MAINTENANCE_AUSGABEBODENTEMPERATUR = "SSG_MAINTENANCE_AUSGABEBODENTEMPERATUR";

        /// <summary>
        /// Eight AD7794CALIBRATION keys under SSG_MAINTENANCE_. The DP20 AD7794 keys further down
        /// have different values.
        /// </summary>
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_PTC_CAL = "SSG_MAINTENANCE_AD7794CALIBRATION_PTC_CAL";
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_PTC_KALIBRIERWIDERSTAND_GROUND = "SSG_MAINTENANCE_AD7794CALIBRATION_PTC_KALIBRIERWIDERSTAND_GROUND";
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_PTC_KALIBRIERWIDERSTAND_SSG = "SSG_MAINTENANCE_AD7794CALIBRATION_PTC_KALIBRIERWIDERSTAND_SSG";
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_COMMAND_KALIBRIERE_PTCRMESSUNG = "SSG_MAINTENANCE_AD7794CALIBRATION_COMMAND_KALIBRIERE_PTCRMESSUNG";
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_OFFSET = "SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_OFFSET";
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_GAIN = "SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_GAIN";
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERSPG_MAX = "SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERSPG_MAX";
        public const string SSG_MAINTENANCE_AD7794CALIBRATION_COMMAND_KALIBRIEREWAEGEZELLENMESSUNG = "SSG_MAINTENANCE_AD7794CALIBRATION_COMMAND_KALIBRIEREWAEGEZELLENMESSUNG";

        /// <summary>
        /// The TARA calibration command and its values key are both under "SSG_MAINTENANCE_".
        /// </summary>
        public const string SSG_MAINTENANCE_COMMAND_TARAKALIBRIERUNG = "SSG_MAINTENANCE_COMMAND_TARAKALIBRIERUNG";
        public const string SSG_MAINTENANCE_TARAKALIBRIERWERTE_WERTE = "SSG_MAINTENANCE_TARAKALIBRIERWERTE_WERTE";

        /// <summary>
        /// The three PT1000 tails LINEARISIERUNG, MULTTHERM and BASISOFFSET recur under USH, IDS
        /// and DP20. DP20 splits two of them as MULT_THERM and BASIS_OFFSET, so none of these
        /// values match across devices.
        /// </summary>
        public const string SSG_MAINTENANCE_PTCPARAMETER_PT1000_LINEARISIERUNG = "SSG_MAINTENANCE_PTCPARAMETER_PT1000_LINEARISIERUNG";
        public const string SSG_MAINTENANCE_PTCPARAMETER_PT1000_MULTTHERM = "SSG_MAINTENANCE_PTCPARAMETER_PT1000_MULTTHERM";
        public const string SSG_MAINTENANCE_PTCPARAMETER_PT1000_BASISOFFSET = "SSG_MAINTENANCE_PTCPARAMETER_PT1000_BASISOFFSET";

        /// <summary>
        /// Three maintenance commands, each marked by COMMAND after SSG_MAINTENANCE_.
        /// </summary>
        public const string SSG_MAINTENANCE_COMMAND_SPANNUNGENTESTEN = "SSG_MAINTENANCE_COMMAND_SPANNUNGENTESTEN";
        public const string SSG_MAINTENANCE_COMMAND_OUTUNDTRIGTESTEN = "SSG_MAINTENANCE_COMMAND_OUTUNDTRIGTESTEN";
        public const string SSG_MAINTENANCE_COMMAND_KOMBINIERTEKALIBRATION = "SSG_MAINTENANCE_COMMAND_KOMBINIERTEKALIBRATION";

        // IDS
        public const string IDS_RELAIS_A_OUTPUTVALUE = "IDS_RELAIS_A_OUTPUTVALUE";
        /// <summary>
        /// Relay A and relay B have the same seven keys, differing only in the A or B segment, as
        /// in IDS_RELAIS_A_ICE_LIMIT and IDS_RELAIS_B_ICE_LIMIT.
        /// </summary>
        public const string IDS_RELAIS_A_SENSORCHOICE = "IDS_RELAIS_A_SENSORCHOICE";
        public const string IDS_RELAIS_A_TURNOFFDELAY = "IDS_RELAIS_A_TURNOFFDELAY";
        public const string IDS_RELAIS_A_ICE_LIMIT = "IDS_RELAIS_A_ICE_LIMIT";
        public const string IDS_RELAIS_A_MELTING_LIMIT = "IDS_RELAIS_A_MELTING_LIMIT";
        public const string IDS_RELAIS_A_ICING_LIMIT = "IDS_RELAIS_A_ICING_LIMIT";
        public const string IDS_RELAIS_A_COMMAND_TESTOUTPUT = "IDS_RELAIS_A_COMMAND_TESTOUTPUT";
        public const string IDS_RELAIS_B_OUTPUTVALUE = "IDS_RELAIS_B_OUTPUTVALUE";
        public const string IDS_RELAIS_B_SENSORCHOICE = "IDS_RELAIS_B_SENSORCHOICE";
        public const string IDS_RELAIS_B_TURNOFFDELAY = "IDS_RELAIS_B_TURNOFFDELAY";
        public const string IDS_RELAIS_B_ICE_LIMIT = "IDS_RELAIS_B_ICE_LIMIT";
        public const string IDS_RELAIS_B_MELTING_LIMIT = "IDS_RELAIS_B_MELTING_LIMIT";
        public const string IDS_RELAIS_B_ICING_LIMIT = "IDS_RELAIS_B_ICING_LIMIT";
        public const string IDS_RELAIS_B_COMMAND_TESTOUTPUT = "IDS_RELAIS_B_COMMAND_TESTOUTPUT";

        /// <summary>
        /// Heating and general test commands exist for both S1 and S2; the sensor number sits after
        /// TESTS_COMMAND_.
        /// </summary>
        public const string IDS_TESTS_COMMAND_S1_TESTHEATING = "IDS_TESTS_COMMAND_S1_TESTHEATING";
        public const string IDS_TESTS_COMMAND_S1_TEST = "IDS_TESTS_COMMAND_S1_TEST";
        public const string IDS_TESTS_COMMAND_S2_TESTHEATING = "IDS_TESTS_COMMAND_S2_TESTHEATING";
        public const string IDS_TESTS_COMMAND_S2_TEST = "IDS_TESTS_COMMAND_S2_TEST";
        /// <summary>
        /// S1 and S2 each have twenty-seven keys with identical tails, from SENSORTYPE to
        /// TEMPERATUR_HEATING_GROUNDEDATMEAS; only the S1 or S2 segment differs.
        /// </summary>
        public const string IDS_S1_SENSORTYPE = "IDS_S1_SENSORTYPE";
        public const string IDS_S1_ORIENTATION = "IDS_S1_ORIENTATION";
        public const string IDS_S1_ICINGVERIFICATION_MAXIMUM_TEMPERATURE = "IDS_S1_ICINGVERIFICATION_MAXIMUM_TEMPERATURE";
        public const string IDS_S1_ICINGVERIFICATION_MINUMUM_HUMIDITY = "IDS_S1_ICINGVERIFICATION_MINUMUM_HUMIDITY";
        public const string IDS_S1_ICINGVERIFICATION_MAXIMUM_WATER = "IDS_S1_ICINGVERIFICATION_MAXIMUM_WATER";
        public const string IDS_S1_ICINGVERIFICATION_SWITCHONDELAY = "IDS_S1_ICINGVERIFICATION_SWITCHONDELAY";
        public const string IDS_S1_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE = "IDS_S1_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE";
        /// <summary>
        /// Fifteen LIMITSANDTIMER keys per sensor, with ICE, WATER and ICERATE sub-groups among
        /// them.
        /// </summary>
        public const string IDS_S1_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING = "IDS_S1_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING";
        public const string IDS_S1_LIMITSANDTIMER_ICE_MAXIMUM = "IDS_S1_LIMITSANDTIMER_ICE_MAXIMUM";
        public const string IDS_S1_LIMITSANDTIMER_ICE_MINIMUM = "IDS_S1_LIMITSANDTIMER_ICE_MINIMUM";
        public const string IDS_S1_LIMITSANDTIMER_WATER_MAXIMUM = "IDS_S1_LIMITSANDTIMER_WATER_MAXIMUM";
        public const string IDS_S1_LIMITSANDTIMER_WATER_MINIMUM = "IDS_S1_LIMITSANDTIMER_WATER_MINIMUM";
        public const string IDS_S1_LIMITSANDTIMER_ICERATE_HEATING = "IDS_S1_LIMITSANDTIMER_ICERATE_HEATING";
        public const string IDS_S1_LIMITSANDTIMER_ICERATE_MINIMUM = "IDS_S1_LIMITSANDTIMER_ICERATE_MINIMUM";
        public const string IDS_S1_LIMITSANDTIMER_ICERATE_HOLDTIME = "IDS_S1_LIMITSANDTIMER_ICERATE_HOLDTIME";
        public const string IDS_S1_LIMITSANDTIMER_MAXIMUMHEATINGTIME = "IDS_S1_LIMITSANDTIMER_MAXIMUMHEATINGTIME";
        public const string IDS_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD = "IDS_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD";
        public const string IDS_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT = "IDS_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT";
        public const string IDS_S1_LIMITSANDTIMER_COOLDOWNDURATION = "IDS_S1_LIMITSANDTIMER_COOLDOWNDURATION";
        public const string IDS_S1_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION = "IDS_S1_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION";
        public const string IDS_S1_LIMITSANDTIMER_MEASDURATIONICINGRATE = "IDS_S1_LIMITSANDTIMER_MEASDURATIONICINGRATE";
        public const string IDS_S1_LIMITSANDTIMER_ICERATE_LIMITPERMISSION = "IDS_S1_LIMITSANDTIMER_ICERATE_LIMITPERMISSION";
        /// <summary>
        /// Temperature offset, three COMMAND keys and a heating key under "IDS_S1_TEMPERATUR_".
        /// </summary>
        public const string IDS_S1_TEMPERATUR_OFFSET = "IDS_S1_TEMPERATUR_OFFSET";
        public const string IDS_S1_TEMPERATUR_COMMAND_ADJUST_TEMPERATURE = "IDS_S1_TEMPERATUR_COMMAND_ADJUST_TEMPERATURE";
        public const string IDS_S1_TEMPERATUR_COMMAND_TEST_TEMPERATURE = "IDS_S1_TEMPERATUR_COMMAND_TEST_TEMPERATURE";
        public const string IDS_S1_TEMPERATUR_COMMAND_ZERO_ADJUST = "IDS_S1_TEMPERATUR_COMMAND_ZERO_ADJUST";
        public const string IDS_S1_TEMPERATUR_HEATING_GROUNDEDATMEAS = "IDS_S1_TEMPERATUR_HEATING_GROUNDEDATMEAS";
        public const string IDS_S2_SENSORTYPE = "IDS_S2_SENSORTYPE";
        public const string IDS_S2_ORIENTATION = "IDS_S2_ORIENTATION";
        public const string IDS_S2_ICINGVERIFICATION_MAXIMUM_TEMPERATURE = "IDS_S2_ICINGVERIFICATION_MAXIMUM_TEMPERATURE";
        public const string IDS_S2_ICINGVERIFICATION_MINUMUM_HUMIDITY = "IDS_S2_ICINGVERIFICATION_MINUMUM_HUMIDITY";
        public const string IDS_S2_ICINGVERIFICATION_MAXIMUM_WATER = "IDS_S2_ICINGVERIFICATION_MAXIMUM_WATER";
        public const string IDS_S2_ICINGVERIFICATION_SWITCHONDELAY = "IDS_S2_ICINGVERIFICATION_SWITCHONDELAY";
        public const string IDS_S2_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE = "IDS_S2_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE";
        public const string IDS_S2_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING = "IDS_S2_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING";
        public const string IDS_S2_LIMITSANDTIMER_ICE_MAXIMUM = "IDS_S2_LIMITSANDTIMER_ICE_MAXIMUM";
        public const string IDS_S2_LIMITSANDTIMER_ICE_MINIMUM = "IDS_S2_LIMITSANDTIMER_ICE_MINIMUM";
        public const string IDS_S2_LIMITSANDTIMER_WATER_MAXIMUM = "IDS_S2_LIMITSANDTIMER_WATER_MAXIMUM";
        public const string IDS_S2_LIMITSANDTIMER_WATER_MINIMUM = "IDS_S2_LIMITSANDTIMER_WATER_MINIMUM";
        public const string IDS_S2_LIMITSANDTIMER_ICERATE_HEATING = "IDS_S2_LIMITSANDTIMER_ICERATE_HEATING";
        public const string IDS_S2_LIMITSANDTIMER_ICERATE_MINIMUM = "IDS_S2_LIMITSANDTIMER_ICERATE_MINIMUM";
        public const string IDS_S2_LIMITSANDTIMER_ICERATE_HOLDTIME = "IDS_S2_LIMITSANDTIMER_ICERATE_HOLDTIME";
        public const string IDS_S2_LIMITSANDTIMER_MAXIMUMHEATINGTIME = "IDS_S2_LIMITSANDTIMER_MAXIMUMHEATINGTIME";
        public const string IDS_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD = "IDS_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD";
        public const string IDS_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT = "IDS_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT";
        public const string IDS_S2_LIMITSANDTIMER_COOLDOWNDURATION = "IDS_S2_LIMITSANDTIMER_COOLDOWNDURATION";
        public const string IDS_S2_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION = "IDS_S2_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION";
        public const string IDS_S2_LIMITSANDTIMER_MEASDURATIONICINGRATE = "IDS_S2_LIMITSANDTIMER_MEASDURATIONICINGRATE";
        public const string IDS_S2_LIMITSANDTIMER_ICERATE_LIMITPERMISSION = "IDS_S2_LIMITSANDTIMER_ICERATE_LIMITPERMISSION";
        public const string IDS_S2_TEMPERATUR_OFFSET = "IDS_S2_TEMPERATUR_OFFSET";
        public const string IDS_S2_TEMPERATUR_COMMAND_ADJUST_TEMPERATURE = "IDS_S2_TEMPERATUR_COMMAND_ADJUST_TEMPERATURE";
        public const string IDS_S2_TEMPERATUR_COMMAND_TEST_TEMPERATURE = "IDS_S2_TEMPERATUR_COMMAND_TEST_TEMPERATURE";
        public const string IDS_S2_TEMPERATUR_COMMAND_ZERO_ADJUST = "IDS_S2_TEMPERATUR_COMMAND_ZERO_ADJUST";
        public const string IDS_S2_TEMPERATUR_HEATING_GROUNDEDATMEAS = "IDS_S2_TEMPERATUR_HEATING_GROUNDEDATMEAS";
        /// <summary>
        /// Four sensor-wide keys under "IDS_SENSORS_" that carry no S1 or S2 segment.
        /// </summary>
        public const string IDS_SENSORS_SENSORTYPE = "IDS_SENSORS_SENSORTYPE";
        public const string IDS_SENSORS_SENSOREARLYHEATING = "IDS_SENSORS_SENSOREARLYHEATING";
        public const string IDS_SENSORS_ICE_SWOPACTIVESENSOR = "IDS_SENSORS_ICE_SWOPACTIVESENSOR";
        public const string IDS_SENSORS_ACCUMULATIONMAXIMUM = "IDS_SENSORS_ACCUMULATIONMAXIMUM";
        /// <summary>
        /// The TH humidity and temperature keys each have an offset and two COMMAND keys.
        /// </summary>
        public const string IDS_TH_HUMIDITY_OFFSET = "IDS_TH_HUMIDITY_OFFSET";
        public const string IDS_TH_COMMAND_ADJUST_HUMIDITY = "IDS_TH_COMMAND_ADJUST_HUMIDITY";
        public const string IDS_TH_COMMAND_TEST_HUMIDITY = "IDS_TH_COMMAND_TEST_HUMIDITY";
        public const string IDS_TH_TEMPERATURE_OFFSET = "IDS_TH_TEMPERATURE_OFFSET";
        public const string IDS_TH_COMMAND_ADJUST_TEMPERATURE = "IDS_TH_COMMAND_ADJUST_TEMPERATURE";
        public const string IDS_TH_COMMAND_TEST_TEMPERATURE = "IDS_TH_COMMAND_TEST_TEMPERATURE";
        /// <summary>
        /// Turn-off temperature and functional switch keys; IDS_FUNCTIONALSWITCHMONITORING has no
        /// OFF segment.
        /// </summary>
        public const string IDS_OFF_TURNOFFTEMPERATURE = "IDS_OFF_TURNOFFTEMPERATURE";
        public const string IDS_FUNCTIONALSWITCHMONITORING = "IDS_FUNCTIONALSWITCHMONITORING";
        public const string IDS_OFF_FUNCTIONALSWITCH = "IDS_OFF_FUNCTIONALSWITCH";
        /// <summary>
        /// Recalculation keys S01 to S04 use two-digit numbers, unlike the single-digit S1 and S2
        /// keys above; the LF and HF humidity keys follow.
        /// </summary>
        public const string IDS_ICINGTABLE_RECALCULATION_S01 = "IDS_ICINGTABLE_RECALCULATION_S01";
        public const string IDS_ICINGTABLE_RECALCULATION_S02 = "IDS_ICINGTABLE_RECALCULATION_S02";
        public const string IDS_ICINGTABLE_RECALCULATION_S03 = "IDS_ICINGTABLE_RECALCULATION_S03";
        public const string IDS_ICINGTABLE_RECALCULATION_S04 = "IDS_ICINGTABLE_RECALCULATION_S04";
        public const string IDS_ICINGTABLE_RECALCULATION_LF_HUMIDITY = "IDS_ICINGTABLE_RECALCULATION_LF_HUMIDITY";
        public const string IDS_ICINGTABLE_RECALCULATION_HF_HUMIDITY = "IDS_ICINGTABLE_RECALCULATION_HF_HUMIDITY";
        /// <summary>
        /// Unit and decimals keys for ice and ice rate, with a time-base key and a count key under
        /// "IDS_ICINGTABLE_UNITS_".
        /// </summary>
        public const string IDS_ICINGTABLE_UNITS_UNIT_ICE = "IDS_ICINGTABLE_UNITS_UNIT_ICE";
        public const string IDS_ICINGTABLE_UNITS_UNIT_ICERATE = "IDS_ICINGTABLE_UNITS_UNIT_ICERATE";
        public const string IDS_ICINGTABLE_UNITS_DECIMALS_ICE = "IDS_ICINGTABLE_UNITS_DECIMALS_ICE";
        public const string IDS_ICINGTABLE_UNITS_DECIMALS_ICERATE = "IDS_ICINGTABLE_UNITS_DECIMALS_ICERATE";
        public const string IDS_ICINGTABLE_UNITS_ICERATE_UNITTIMEBASE = "IDS_ICINGTABLE_UNITS_ICERATE_UNITTIMEBASE";
        public const string IDS_ICINGTABLE_UNITS_AMOUNTOFMEASUREVALUES = "IDS_ICINGTABLE_UNITS_AMOUNTOFMEASUREVALUES";
        /// <summary>
        /// Two special relay commands share "IDS_SPECIAL_COMMAND_RELAY".
        /// </summary>
        public const string IDS_SPECIAL_COMMAND_RELAYRESETCOUNTERS = "IDS_SPECIAL_COMMAND_RELAYRESETCOUNTERS";
        public const string IDS_SPECIAL_COMMAND_RELAYSIMULATEOUTPUTS = "IDS_SPECIAL_COMMAND_RELAYSIMULATEOUTPUTS";
        public const string IDS_SENSORNULLWERTE_C_LF = "IDS_SENSORNULLWERTE_C_LF";
        public const string IDS_SENSORNULLWERTE_C_HF = "IDS_SENSORNULLWERTE_C_HF";
        /// <summary>
        /// Eleven ICEPARAMETER keys, five of them with the same tails as SPA_SPAPARAMETER.
        /// </summary>
        public const string IDS_ICEPARAMETER_C1 = "IDS_ICEPARAMETER_C1";
        public const string IDS_ICEPARAMETER_C2 = "IDS_ICEPARAMETER_C2";
        public const string IDS_ICEPARAMETER_C3 = "IDS_ICEPARAMETER_C3";
        public const string IDS_ICEPARAMETER_CAIR = "IDS_ICEPARAMETER_CAIR";
        public const string IDS_ICEPARAMETER_ABGLOBEN = "IDS_ICEPARAMETER_ABGLOBEN";
        public const string IDS_ICEPARAMETER_ABGLUNTEN = "IDS_ICEPARAMETER_ABGLUNTEN";
        public const string IDS_ICEPARAMETER_ALPHA = "IDS_ICEPARAMETER_ALPHA";
        public const string IDS_ICEPARAMETER_TEMPKOMP = "IDS_ICEPARAMETER_TEMPKOMP";
        public const string IDS_ICEPARAMETER_TEMPAUSW = "IDS_ICEPARAMETER_TEMPAUSW";
        public const string IDS_ICEPARAMETER_HF_CMULT = "IDS_ICEPARAMETER_HF_CMULT";
        public const string IDS_ICEPARAMETER_EISBERECHNUNG = "IDS_ICEPARAMETER_EISBERECHNUNG";
        /// <summary>
        /// Fifteen IDS_IMPEDANZPARAMETER keys, starting with one, MAXMAGNITUDENSTREUUNG, that has
        /// no SPA counterpart.
        /// </summary>
        public const string IDS_IMPEDANZPARAMETER_MAXMAGNITUDENSTREUUNG = "IDS_IMPEDANZPARAMETER_MAXMAGNITUDENSTREUUNG";
        public const string IDS_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS = "IDS_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS";
        public const string IDS_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS = "IDS_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS";
        public const string IDS_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS = "IDS_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS";
        public const string IDS_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS = "IDS_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS";
        public const string IDS_IMPEDANZPARAMETER_CWERT_CP1_RFB_PAR = "IDS_IMPEDANZPARAMETER_CWERT_CP1_RFB_PAR";
        public const string IDS_IMPEDANZPARAMETER_CWERT_MSRPARASIT = "IDS_IMPEDANZPARAMETER_CWERT_MSRPARASIT";
        public const string IDS_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT = "IDS_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT";
        public const string IDS_IMPEDANZPARAMETER_ERSATZSCHALTBILD = "IDS_IMPEDANZPARAMETER_ERSATZSCHALTBILD";
        public const string IDS_IMPEDANZPARAMETER_AUFSPREIZUNGMESSFREQ = "IDS_IMPEDANZPARAMETER_AUFSPREIZUNGMESSFREQ";
        public const string IDS_IMPEDANZPARAMETER_SETTLINGANZAHL = "IDS_IMPEDANZPARAMETER_SETTLINGANZAHL";
        public const string IDS_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ = "IDS_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ";
        public const string IDS_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ = "IDS_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ";
        public const string IDS_IMPEDANZPARAMETER_FREQSCAN_ANZAHL = "IDS_IMPEDANZPARAMETER_FREQSCAN_ANZAHL";
        public const string IDS_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ = "IDS_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ";
        /// <summary>
        /// IDS impedance calibration keys, parallel to the SPA block from KALIBRIERFREQUENZEN
        /// onwards.
        /// </summary>
        public const string IDS_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ = "IDS_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ";
        public const string IDS_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALC = "IDS_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALC";
        public const string IDS_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALWIK = "IDS_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALWIK";
        public const string IDS_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT = "IDS_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT";
        public const string IDS_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT = "IDS_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT";
        public const string IDS_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTKALIBRIERUNG = "IDS_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTKALIBRIERUNG";
        public const string IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET = "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET";
        public const string IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW = "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW";
        public const string IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX = "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX";
        public const string IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX = "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX";
        public const string IDS_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG = "IDS_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG";
        public const string IDS_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG = "IDS_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG";
        public const string IDS_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTC = "IDS_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTC";
        public const string IDS_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTWIK = "IDS_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTWIK";
        public const string IDS_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTTESTABLAUF = "IDS_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTTESTABLAUF";
        /// <summary>
        /// Eleven RESTLICHEPARAMETER keys, four of them with the same tails as SPA_SPAPARAMETER.
        /// </summary>
        public const string IDS_RESTLICHEPARAMETER_RICHTUNGSAUSWERTUNG = "IDS_RESTLICHEPARAMETER_RICHTUNGSAUSWERTUNG";
        public const string IDS_RESTLICHEPARAMETER_RICHTUNGSGRENZE15GRAD = "IDS_RESTLICHEPARAMETER_RICHTUNGSGRENZE15GRAD";
        public const string IDS_RESTLICHEPARAMETER_RICHTUNGSGRENZE45GRAD = "IDS_RESTLICHEPARAMETER_RICHTUNGSGRENZE45GRAD";
        public const string IDS_RESTLICHEPARAMETER_HEIZUNG_HALTEBEIMESSUNG = "IDS_RESTLICHEPARAMETER_HEIZUNG_HALTEBEIMESSUNG";
        public const string IDS_RESTLICHEPARAMETER_HEIZUNG_SICHERHEITSSTOP = "IDS_RESTLICHEPARAMETER_HEIZUNG_SICHERHEITSSTOP";
        public const string IDS_RESTLICHEPARAMETER_MESSRATEFUERHEIZSTROM = "IDS_RESTLICHEPARAMETER_MESSRATEFUERHEIZSTROM";
        public const string IDS_RESTLICHEPARAMETER_VORABHEIZENBEINULLABGLEICH = "IDS_RESTLICHEPARAMETER_VORABHEIZENBEINULLABGLEICH";
        public const string IDS_RESTLICHEPARAMETER_EPSILON_ICE_LOW = "IDS_RESTLICHEPARAMETER_EPSILON_ICE_LOW";
        public const string IDS_RESTLICHEPARAMETER_EPSILON_ICE_HIGH = "IDS_RESTLICHEPARAMETER_EPSILON_ICE_HIGH";
        public const string IDS_RESTLICHEPARAMETER_TEMPERATURKONSTANTE = "IDS_RESTLICHEPARAMETER_TEMPERATURKONSTANTE";
        public const string IDS_RESTLICHEPARAMETER_FREQUENZKONSTANTE = "IDS_RESTLICHEPARAMETER_FREQUENZKONSTANTE";
        /// <summary>
        /// Eight SENSORTEMPERATURPARAMETER keys, including the PT1000 trio.
        /// </summary>
        public const string IDS_SENSORTEMPERATURPARAMETER_MESSRATEFUERTFFUEHLER = "IDS_SENSORTEMPERATURPARAMETER_MESSRATEFUERTFFUEHLER";
        public const string IDS_SENSORTEMPERATURPARAMETER_TFTEMPMULT = "IDS_SENSORTEMPERATURPARAMETER_TFTEMPMULT";
        public const string IDS_SENSORTEMPERATURPARAMETER_TFFUEHLER_BASISOFFSET = "IDS_SENSORTEMPERATURPARAMETER_TFFUEHLER_BASISOFFSET";
        public const string IDS_SENSORTEMPERATURPARAMETER_TFFEUCHTEMULT = "IDS_SENSORTEMPERATURPARAMETER_TFFEUCHTEMULT";
        public const string IDS_SENSORTEMPERATURPARAMETER_MESSRATEFUERPT1000 = "IDS_SENSORTEMPERATURPARAMETER_MESSRATEFUERPT1000";
        public const string IDS_SENSORTEMPERATURPARAMETER_PT1000_LINEARISIERUNG = "IDS_SENSORTEMPERATURPARAMETER_PT1000_LINEARISIERUNG";
        public const string IDS_SENSORTEMPERATURPARAMETER_PT1000_MULTTHERM = "IDS_SENSORTEMPERATURPARAMETER_PT1000_MULTTHERM";
        public const string IDS_SENSORTEMPERATURPARAMETER_PT1000_BASISOFFSET = "IDS_SENSORTEMPERATURPARAMETER_PT1000_BASISOFFSET";
        /// <summary>
        /// Seven ANALOGKALIBRIERUNG keys ending with one COMMAND key.
        /// </summary>
        public const string IDS_ANALOGKALIBRIERUNG_1VOLTWERTFUERTF = "IDS_ANALOGKALIBRIERUNG_1VOLTWERTFUERTF";
        public const string IDS_ANALOGKALIBRIERUNG_1VOLTHEIZSTROMWERT = "IDS_ANALOGKALIBRIERUNG_1VOLTHEIZSTROMWERT";
        public const string IDS_ANALOGKALIBRIERUNG_SHUNTRELATIV = "IDS_ANALOGKALIBRIERUNG_SHUNTRELATIV";
        public const string IDS_ANALOGKALIBRIERUNG_HEATINGOFFSET = "IDS_ANALOGKALIBRIERUNG_HEATINGOFFSET";
        public const string IDS_ANALOGKALIBRIERUNG_KALIBRIERWIDERSTAND = "IDS_ANALOGKALIBRIERUNG_KALIBRIERWIDERSTAND";
        public const string IDS_ANALOGKALIBRIERUNG_KALIBRIERSPANNUNG = "IDS_ANALOGKALIBRIERUNG_KALIBRIERSPANNUNG";
        public const string IDS_ANALOGKALIBRIERUNG_COMMAND_STARTEANINKALIBRIERUNG = "IDS_ANALOGKALIBRIERUNG_COMMAND_STARTEANINKALIBRIERUNG";


        // DP20-S
        public const string DP20_MEDIUM = "DP20_MEDIUM";
        /// <summary>
        /// "DP20_MEDIUM" is a prefix of "DP20_MEDIUM_DEFAULT".
        /// </summary>
        public const string DP20_MEDIUM_DEFAULT = "DP20_MEDIUM_DEFAULT";
        /// <summary>
        /// Four media each have six keys with the same tails: SET_POINT, MINIMUM_SET_POINT,
        /// MAXIMUM_SET_POINT, IOUT1_CONCENTRATION_SPAN, IOUT1_CONCENTRATION_MIN_VALUE and
        /// SET_POINT_RANGE, under NACL, CACL2, MGCL2 and CUSTOM. Only that middle segment changes,
        /// as in DP20_CACL2_SET_POINT_RANGE.
        /// </summary>
        public const string DP20_NACL_SET_POINT = "DP20_NACL_SET_POINT";
        public const string DP20_NACL_MINIMUM_SET_POINT = "DP20_NACL_MINIMUM_SET_POINT";
        public const string DP20_NACL_MAXIMUM_SET_POINT = "DP20_NACL_MAXIMUM_SET_POINT";
        public const string DP20_NACL_IOUT1_CONCENTRATION_SPAN = "DP20_NACL_IOUT1_CONCENTRATION_SPAN";
        public const string DP20_NACL_IOUT1_CONCENTRATION_MIN_VALUE = "DP20_NACL_IOUT1_CONCENTRATION_MIN_VALUE";
        /// <summary>
        /// "DP20_NACL_SET_POINT" is a prefix of "DP20_NACL_SET_POINT_RANGE", and the same holds for
        /// each of the other three media.
        /// </summary>
        public const string DP20_NACL_SET_POINT_RANGE = "DP20_NACL_SET_POINT_RANGE";
        /// <summary>
        /// The CACL2 block repeats the six NACL tails.
        /// </summary>
        public const string DP20_CACL2_SET_POINT = "DP20_CACL2_SET_POINT";
        public const string DP20_CACL2_MINIMUM_SET_POINT = "DP20_CACL2_MINIMUM_SET_POINT";
        public const string DP20_CACL2_MAXIMUM_SET_POINT = "DP20_CACL2_MAXIMUM_SET_POINT";
        public const string DP20_CACL2_IOUT1_CONCENTRATION_SPAN = "DP20_CACL2_IOUT1_CONCENTRATION_SPAN";
        public const string DP20_CACL2_IOUT1_CONCENTRATION_MIN_VALUE = "DP20_CACL2_IOUT1_CONCENTRATION_MIN_VALUE";
        public const string DP20_CACL2_SET_POINT_RANGE = "DP20_CACL2_SET_POINT_RANGE";
        /// <summary>
        /// The MGCL2 block repeats the six NACL tails.
        /// </summary>
        public const string DP20_MGCL2_SET_POINT = "DP20_MGCL2_SET_POINT";
        public const string DP20_MGCL2_MINIMUM_SET_POINT = "DP20_MGCL2_MINIMUM_SET_POINT";
        public const string DP20_MGCL2_MAXIMUM_SET_POINT = "DP20_MGCL2_MAXIMUM_SET_POINT";
        public const string DP20_MGCL2_IOUT1_CONCENTRATION_SPAN = "DP20_MGCL2_IOUT1_CONCENTRATION_SPAN";
        public const string DP20_MGCL2_IOUT1_CONCENTRATION_MIN_VALUE = "DP20_MGCL2_IOUT1_CONCENTRATION_MIN_VALUE";
        public const string DP20_MGCL2_SET_POINT_RANGE = "DP20_MGCL2_SET_POINT_RANGE";
        /// <summary>
        /// The CUSTOM block repeats the six NACL tails and adds the user tables and medium name
        /// below.
        /// </summary>
        public const string DP20_CUSTOM_SET_POINT = "DP20_CUSTOM_SET_POINT";
        public const string DP20_CUSTOM_MINIMUM_SET_POINT = "DP20_CUSTOM_MINIMUM_SET_POINT";
        public const string DP20_CUSTOM_MAXIMUM_SET_POINT = "DP20_CUSTOM_MAXIMUM_SET_POINT";
        public const string DP20_CUSTOM_IOUT1_CONCENTRATION_SPAN = "DP20_CUSTOM_IOUT1_CONCENTRATION_SPAN";
        public const string DP20_CUSTOM_IOUT1_CONCENTRATION_MIN_VALUE = "DP20_CUSTOM_IOUT1_CONCENTRATION_MIN_VALUE";
        public const string DP20_CUSTOM_SET_POINT_RANGE = "DP20_CUSTOM_SET_POINT_RANGE";
        /// <summary>
        /// The user tables have a count key and a list key for temperatures, and the same for
        /// concentrations.
        /// </summary>
        public const string DP20_CUSTOM_USERTABLES_NUM_OF_TEMPERATURES = "DP20_CUSTOM_USERTABLES_NUM_OF_TEMPERATURES";
        public const string DP20_CUSTOM_USERTABLES_TEMPERATURES = "DP20_CUSTOM_USERTABLES_TEMPERATURES";
        public const string DP20_CUSTOM_USERTABLES_NUM_OF_CONCENTRATIONS = "DP20_CUSTOM_USERTABLES_NUM_OF_CONCENTRATIONS";
        public const string DP20_CUSTOM_USERTABLES_CONCENTRATIONS = "DP20_CUSTOM_USERTABLES_CONCENTRATIONS";
        /// <summary>
        /// Twenty-six density keys, T01 to T26, with the number zero-padded to two digits in the
        /// value, as in "DP20_CUSTOM_USERTABLES_DENSITY_T07"; there is no unpadded T7 form.
        /// </summary>
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T01 = "DP20_CUSTOM_USERTABLES_DENSITY_T01";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T02 = "DP20_CUSTOM_USERTABLES_DENSITY_T02";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T03 = "DP20_CUSTOM_USERTABLES_DENSITY_T03";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T04 = "DP20_CUSTOM_USERTABLES_DENSITY_T04";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T05 = "DP20_CUSTOM_USERTABLES_DENSITY_T05";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T06 = "DP20_CUSTOM_USERTABLES_DENSITY_T06";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T07 = "DP20_CUSTOM_USERTABLES_DENSITY_T07";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T08 = "DP20_CUSTOM_USERTABLES_DENSITY_T08";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T09 = "DP20_CUSTOM_USERTABLES_DENSITY_T09";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T10 = "DP20_CUSTOM_USERTABLES_DENSITY_T10";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T11 = "DP20_CUSTOM_USERTABLES_DENSITY_T11";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T12 = "DP20_CUSTOM_USERTABLES_DENSITY_T12";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T13 = "DP20_CUSTOM_USERTABLES_DENSITY_T13";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T14 = "DP20_CUSTOM_USERTABLES_DENSITY_T14";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T15 = "DP20_CUSTOM_USERTABLES_DENSITY_T15";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T16 = "DP20_CUSTOM_USERTABLES_DENSITY_T16";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T17 = "DP20_CUSTOM_USERTABLES_DENSITY_T17";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T18 = "DP20_CUSTOM_USERTABLES_DENSITY_T18";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T19 = "DP20_CUSTOM_USERTABLES_DENSITY_T19";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T20 = "DP20_CUSTOM_USERTABLES_DENSITY_T20";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T21 = "DP20_CUSTOM_USERTABLES_DENSITY_T21";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T22 = "DP20_CUSTOM_USERTABLES_DENSITY_T22";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T23 = "DP20_CUSTOM_USERTABLES_DENSITY_T23";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T24 = "DP20_CUSTOM_USERTABLES_DENSITY_T24";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T25 = "DP20_CUSTOM_USERTABLES_DENSITY_T25";
        public const string DP20_CUSTOM_USERTABLES_DENSITY_T26 = "DP20_CUSTOM_USERTABLES_DENSITY_T26";
        /// <summary>
        /// The custom medium name and the temperature unit close the medium section.
        /// </summary>
        public const string DP20_CUSTOM_MEDIUM_NAME = "DP20_CUSTOM_MEDIUM_NAME";
        public const string DP20_TEMPERATURE_UNIT = "DP20_TEMPERATURE_UNIT";

        // Basic ======================================================================================
        public const string DP20_ADJUSTMENT_ACTIVE = "DP20_ADJUSTMENT_ACTIVE";
        /// <summary>
        /// Adjustment and out-of-range keys under the Basic heading.
        /// </summary>
        public const string DP20_CONCENTATION_ADJUSTMENT = "DP20_CONCENTATION_ADJUSTMENT";
        public const string DP20_DENSITY_ADJUSTMENT = "DP20_DENSITY_ADJUSTMENT";
        public const string DP20_DELAY_OUT_OF_RANGE = "DP20_DELAY_OUT_OF_RANGE";
        public const string DP20_OUT_OF_RANGE_ACTIVE = "DP20_OUT_OF_RANGE_ACTIVE";

        // MIX-CONTROLLER =============================================================================
        public const string DP20_MIXERCONTROLLER_PROPORTIONAL_FACTOR = "DP20_MIXERCONTROLLER_PROPORTIONAL_FACTOR";
        /// <summary>
        /// Six mixer-controller keys: proportional, integral and differential factors, control
        /// interval, minimum pulse length and input delay.
        /// </summary>
        public const string DP20_MIXERCONTROLLER_INTEGRAL_FACTOR = "DP20_MIXERCONTROLLER_INTEGRAL_FACTOR";
        public const string DP20_MIXERCONTROLLER_DIFFERENTIAL_FACTOR = "DP20_MIXERCONTROLLER_DIFFERENTIAL_FACTOR";
        public const string DP20_MIXERCONTROLLER_CONTROL_INTERVAL = "DP20_MIXERCONTROLLER_CONTROL_INTERVAL";
        public const string DP20_MIXERCONTROLLER_MINIMUM_PULSE_LENGTH = "DP20_MIXERCONTROLLER_MINIMUM_PULSE_LENGTH";
        public const string DP20_MIXERCONTROLLER_INPUT_DELAY = "DP20_MIXERCONTROLLER_INPUT_DELAY";

        // Offsets ====================================================================================
        public const string DP20_MEDIUM_TEMPERATURE_OFFSET = "DP20_MEDIUM_TEMPERATURE_OFFSET";
        /// <summary>
        /// Two temperature offsets, medium and internal.
        /// </summary>
        public const string DP20_INTERNAL_TEMPERATURE_OFFSET = "DP20_INTERNAL_TEMPERATURE_OFFSET";

        // Adjustments ================================================================================
        public const string DP20_TEST_TEMPERATURES = "DP20_TEST_TEMPERATURES";
        /// <summary>
        /// The test and adjust keys for temperatures differ only in their verb.
        /// </summary>
        public const string DP20_ADJUST_TEMPERATURES = "DP20_ADJUST_TEMPERATURES";

        // Analog Out =================================================================================
        public const string DP20_IOUT1_OUTPUT_OPTION = "DP20_IOUT1_OUTPUT_OPTION";
        /// <summary>
        /// IOUT1 has output option, output parameter, density span and density minimum. IOUT2 has a
        /// 4-20 mA span and a 4 mA value.
        /// </summary>
        public const string DP20_IOUT1_OUTPUT_PARAMETER = "DP20_IOUT1_OUTPUT_PARAMETER";
        public const string DP20_IOUT1_DENSITY_SPAN = "DP20_IOUT1_DENSITY_SPAN";
        public const string DP20_IOUT1_DENSITY_MIN_VALUE = "DP20_IOUT1_DENSITY_MIN_VALUE";
        public const string DP20_IOUT2_4_20_MA_SPAN = "DP20_IOUT2_4_20_MA_SPAN";
        public const string DP20_IOUT2_4_MA_VALUE = "DP20_IOUT2_4_MA_VALUE";

        // Inspection =================================================================================
        public const string DP20_MEASUREMENT_OUTPUT_INTERVAL = "DP20_MEASUREMENT_OUTPUT_INTERVAL";
        /// <summary>
        /// Measurement output interval and Modbus output protocol under the Inspection heading.
        /// </summary>
        public const string DP20_OUTPUT_PROTOCOL_MODBUS = "DP20_OUTPUT_PROTOCOL_MODBUS";

        
        // Fine Tuning ================================================================================
        public const string DP20_POLUNG_INVERTIERT = "DP20_POLUNG_INVERTIERT";
        public const string DP20_RESONANZOFFSET = "DP20_RESONANZOFFSET";
        public const string DP20_AMPLITUDENREGELUNG_BIS = "DP20_AMPLITUDENREGELUNG_BIS";
        public const string DP20_PHASENREGELUNG_AB = "DP20_PHASENREGELUNG_AB";
        public const string DP20_AMPLITUDENREGELUNG_P = "DP20_AMPLITUDENREGELUNG_P";
        public const string DP20_AMPLITUDENREGELUNG_D = "DP20_AMPLITUDENREGELUNG_D";
        public const string DP20_PHASENREGELUNG_P = "DP20_PHASENREGELUNG_P";
        public const string DP20_PHASENREGELUNG_I = "DP20_PHASENREGELUNG_I";
        public const string DP20_PHASENREGELUNG_D = "DP20_PHASENREGELUNG_D";
        public const string DP20_FREQUENZAUSGABE_AKTIVIERT = "DP20_FREQUENZAUSGABE_AKTIVIERT";

        // Basic Settings ==============================================================================
        public const string DP20_MITTELWERT_PERIODE = "DP20_MITTELWERT_PERIODE";
        /// <summary>
        /// Three SBP_DECIMALPLACES keys for three quantities, spelled as in the names.
        /// </summary>
        public const string DP20_SBP_DECIMALPLACES_DICHTE = "DP20_SBP_DECIMALPLACES_DICHTE";
        public const string DP20_SBP_DECIMALPLACES_KONZENTRATION = "DP20_SBP_DECIMALPLACES_KONZENTRATION";
        public const string DP20_SBP_DECIMALPLACES_TEMPERATUREN = "DP20_SBP_DECIMALPLACES_TEMPERATUREN";
        public const string DP20_LED_UND_OUTPUT_TEST = "DP20_LED_UND_OUTPUT_TEST";
        public const string DP20_SELBSTTEST = "DP20_SELBSTTEST";
        public const string DP20_DEBUGAUSGABE = "DP20_DEBUGAUSGABE";

        // Benutzertabellen =============================================================================
        public const string DP20_SYSEMTABELLEN_MEDIUM1_ANZAHL_TEMPERATUREN = "DP20_SYSEMTABELLEN_MEDIUM1_ANZAHL_TEMPERATUREN";
        /// <summary>
        /// MEDIUM1 and MEDIUM2 each have four keys with the same tails under "DP20_SYSEMTABELLEN_".
        /// </summary>
        public const string DP20_SYSEMTABELLEN_MEDIUM1_TEMPERATURTABLE_TEMPERATURE = "DP20_SYSEMTABELLEN_MEDIUM1_TEMPERATURTABLE_TEMPERATURE";
        public const string DP20_SYSEMTABELLEN_MEDIUM1_PERIODENTABELLE_PERIODE = "DP20_SYSEMTABELLEN_MEDIUM1_PERIODENTABELLE_PERIODE";
        public const string DP20_SYSEMTABELLEN_MEDIUM1_DICHTETABELLE_DICHTE = "DP20_SYSEMTABELLEN_MEDIUM1_DICHTETABELLE_DICHTE";

        public const string DP20_SYSEMTABELLEN_MEDIUM2_ANZAHL_TEMPERATUREN = "DP20_SYSEMTABELLEN_MEDIUM2_ANZAHL_TEMPERATUREN";
        public const string DP20_SYSEMTABELLEN_MEDIUM2_TEMPERATURTABLE_TEMPERATURE = "DP20_SYSEMTABELLEN_MEDIUM2_TEMPERATURTABLE_TEMPERATURE";
        public const string DP20_SYSEMTABELLEN_MEDIUM2_PERIODENTABELLE_PERIODE = "DP20_SYSEMTABELLEN_MEDIUM2_PERIODENTABELLE_PERIODE";
        public const string DP20_SYSEMTABELLEN_MEDIUM2_DICHTETABELLE_DICHTE = "DP20_SYSEMTABELLEN_MEDIUM2_DICHTETABELLE_DICHTE";

        // Maintenance =================================================================================
        public const string DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_SOLLDICHTE = "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_SOLLDICHTE";
        /// <summary>
        /// These calibration keys repeat DP20 in name and value, "DP20_DP20_KALIBRIERUNG_", so a
        /// prefix test on "DP20_" still includes them. LUFT_MEDIUM has five keys, WASSER_KALT and
        /// WASSER_WARM four each, then one TEMPERATURKOEFFIZIENT key.
        /// </summary>
        public const string DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_TEMPERATUR = "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_TEMPERATUR";
        public const string DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_PERIODE = "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_PERIODE";
        public const string DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_DICHTE = "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_DICHTE";
        public const string DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_KONZENTRATION = "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_KONZENTRATION";

        /// <summary>
        /// The WASSER_KALT keys mirror WASSER_WARM below, differing only in that segment.
        /// </summary>
        public const string DP20_DP20_KALIBRIERUNG_WASSER_KALT_SOLLDICHTE = "DP20_DP20_KALIBRIERUNG_WASSER_KALT_SOLLDICHTE";
        public const string DP20_DP20_KALIBRIERUNG_WASSER_KALT_TEMPERATUR = "DP20_DP20_KALIBRIERUNG_WASSER_KALT_TEMPERATUR";
        public const string DP20_DP20_KALIBRIERUNG_WASSER_KALT_PERIODE = "DP20_DP20_KALIBRIERUNG_WASSER_KALT_PERIODE";
        public const string DP20_DP20_KALIBRIERUNG_WASSER_KALT_KALIBRIERE_WASSER_KALT = "DP20_DP20_KALIBRIERUNG_WASSER_KALT_KALIBRIERE_WASSER_KALT";

        /// <summary>
        /// The WASSER_WARM keys, each also under the doubled DP20_DP20_ prefix.
        /// </summary>
        public const string DP20_DP20_KALIBRIERUNG_WASSER_WARM_SOLLDICHTE = "DP20_DP20_KALIBRIERUNG_WASSER_WARM_SOLLDICHTE";
        public const string DP20_DP20_KALIBRIERUNG_WASSER_WARM_TEMPERATUR = "DP20_DP20_KALIBRIERUNG_WASSER_WARM_TEMPERATUR";
        public const string DP20_DP20_KALIBRIERUNG_WASSER_WARM_PERIODE = "DP20_DP20_KALIBRIERUNG_WASSER_WARM_PERIODE";
        public const string DP20_DP20_KALIBRIERUNG_WASSER_WARM_KALIBRIERE_WASSER_WARM = "DP20_DP20_KALIBRIERUNG_WASSER_WARM_KALIBRIERE_WASSER_WARM";

        public const string DP20_DP20_KALIBRIERUNG_WASSER_TEMPERATURKOEFFIZIENT = "DP20_DP20_KALIBRIERUNG_WASSER_TEMPERATURKOEFFIZIENT";

        /// <summary>
        /// These four values start with "AD7794_" and carry no DP20_ prefix, though their constant
        /// names do. A prefix test on "DP20_" does not include them, and they differ from the
        /// SSG_MAINTENANCE_AD7794CALIBRATION_ values.
        /// </summary>
        public const string DP20_AD7794_KALIBRIERUNG_PTC_KALIBRIERWERTE_PT1000_CAL = "AD7794_KALIBRIERUNG_PTC_KALIBRIERWERTE_PT1000_CAL";
        public const string DP20_AD7794_KALIBRIERUNG_PTC_KALIBRIERWID_MEDIUM = "AD7794_KALIBRIERUNG_PTC_KALIBRIERWID_MEDIUM";
        public const string DP20_AD7794_KALIBRIERUNG_PTC_KALIBRIERWID_INTERN = "AD7794_KALIBRIERUNG_PTC_KALIBRIERWID_INTERN";
        public const string DP20_AD7794_KALIBRIERUNG_KALIBRIERE_PTC_R_MESSUNG = "AD7794_KALIBRIERUNG_KALIBRIERE_PTC_R_MESSUNG";

        /// <summary>
        /// These three values start with "PTC_PARAMETER_" without the DP20_ of their names, and
        /// differ from SSG_MAINTENANCE_PTCPARAMETER_PT1000_*.
        /// </summary>
        public const string DP20_PTC_PARAMETER_PT1000_LINEARISIERUNG = "PTC_PARAMETER_PT1000_LINEARISIERUNG";
        public const string DP20_PTC_PARAMETER_PT1000_MULT_THERM = "PTC_PARAMETER_PT1000_MULT_THERM";
        public const string DP20_PTC_PARAMETER_PT1000_BASIS_OFFSET = "PTC_PARAMETER_PT1000_BASIS_OFFSET";

        /// <summary>
        /// Digit keys for 4 mA and for the 4-20 mA span, one each for IOUT1 and IOUT2.
        /// </summary>
        public const string DP20_KALIB_IOUT1_DIGITS_FUER_4_MA = "DP20_KALIB_IOUT1_DIGITS_FUER_4_MA";
        public const string DP20_KALIB_IOUT2_DIGITS_FUER_4_MA = "DP20_KALIB_IOUT2_DIGITS_FUER_4_MA";
        public const string DP20_KALIB_IOUT1_DIGITS_FUER_4_20_MA = "DP20_KALIB_IOUT1_DIGITS_FUER_4_20_MA";
        public const string DP20_KALIB_IOUT2_DIGITS_FUER_4_20_MA = "DP20_KALIB_IOUT2_DIGITS_FUER_4_20_MA";


        // LSH
        public const string LSH_GEOMETRY_DISTANCEFACTOR = "LSH_GEOMETRY_DISTANCEFACTOR";
        /// <summary>
        /// LSH keys are upper-case and equal their names. The geometry keys come in current and OLD
        /// pairs: DISTANCEFACTOR with OLDDISTANCEFACTOR, and FORMHISTORY with OLDFORMHISTORY.
        /// </summary>
        public const string LSH_GEOMETRY_FORMHISTORY = "LSH_GEOMETRY_FORMHISTORY";
        public const string LSH_GEOMETRY_OLDDISTANCEFACTOR = "LSH_GEOMETRY_OLDDISTANCEFACTOR";
        public const string LSH_GEOMETRY_OLDFORMHISTORY = "LSH_GEOMETRY_OLDFORMHISTORY";
        public const string LSH_SNOWDEPTH_DISTANCETOZERO = "LSH_SNOWDEPTH_DISTANCETOZERO";
        /// <summary>
        /// The moving-filter delay and type keys share "LSH_MOVINGFILTER_".
        /// </summary>
        public const string LSH_MOVINGFILTER_MAXIMALFILTERDELAY = "LSH_MOVINGFILTER_MAXIMALFILTERDELAY";
        public const string LSH_MOVINGFILTER_TYPE = "LSH_MOVINGFILTER_TYPE";
        /// <summary>
        /// Three status-limit keys, two of them under a REFLECTION segment.
        /// </summary>
        public const string LSH_STATUSLIMITS_SNOWDEPTHLIMIT = "LSH_STATUSLIMITS_SNOWDEPTHLIMIT";
        public const string LSH_STATUSLIMITS_REFLECTION_MAXSNOWDEPTH = "LSH_STATUSLIMITS_REFLECTION_MAXSNOWDEPTH";
        public const string LSH_STATUSLIMITS_REFLECTION_QUALITYRATE = "LSH_STATUSLIMITS_REFLECTION_QUALITYRATE";

        /// <summary>
        /// Heating workflow, measurement duration, quality rate and minimal voltage, plus a heating
        /// test command.
        /// </summary>
        public const string LSH_HEATING_WORKFLOW = "LSH_HEATING_WORKFLOW";
        public const string LSH_HEATING_DRAFTMEASUREMENTDURATION = "LSH_HEATING_DRAFTMEASUREMENTDURATION";
        public const string LSH_HEATING_QUALITYRATE = "LSH_HEATING_QUALITYRATE";
        public const string LSH_HEATING_MINIMALVOLTAGE = "LSH_HEATING_MINIMALVOLTAGE";
        public const string LSH_COMMAND_HEATING_TEST = "LSH_COMMAND_HEATING_TEST";
        /// <summary>
        /// Output value, 4-20 mA span and 4 mA value for the LSH current output.
        /// </summary>
        public const string LSH_ANALOGOUTPUT_OUTPUTVALUE = "LSH_ANALOGOUTPUT_OUTPUTVALUE";
        public const string LSH_ANALOGOUTPUT_IOUT_4_20_MA_SPAN = "LSH_ANALOGOUTPUT_IOUT_4_20_MA_SPAN";
        public const string LSH_ANALOGOUTPUT_IOUT_4_MA_VALUE = "LSH_ANALOGOUTPUT_IOUT_4_MA_VALUE";
        public const string LSH_COMMAND_SIMULATE_DIGOUT = "LSH_COMMAND_SIMULATE_DIGOUT";
        public const string LSH_GEOMETRY_UNCERTAINTYCHOICE = "LSH_GEOMETRY_UNCERTAINTYCHOICE";
        public const string LSH_STATUS_MINIMUM_HOLDINGTIME = "LSH_STATUS_MINIMUM_HOLDINGTIME";
        /// <summary>
        /// Four measurement-choice keys, AV1 to AV4, with the digit joined to AV. SWA10 has its own
        /// set, spelled MEASUREMENT_CHOICE_AV1 with an extra underscore.
        /// </summary>
        public const string LSH_MEASUREMENTCHOICE_AV1 = "LSH_MEASUREMENTCHOICE_AV1";
        public const string LSH_MEASUREMENTCHOICE_AV2 = "LSH_MEASUREMENTCHOICE_AV2";
        public const string LSH_MEASUREMENTCHOICE_AV3 = "LSH_MEASUREMENTCHOICE_AV3";
        public const string LSH_MEASUREMENTCHOICE_AV4 = "LSH_MEASUREMENTCHOICE_AV4";
        public const string LSH_FILTER_2_SIGMA_SCALE = "LSH_FILTER_2_SIGMA_SCALE";
        public const string LSH_MEASDURATION_INTERPRETATION = "LSH_MEASDURATION_INTERPRETATION";
        public const string LSH_MEASUREMENT_LASERMEASUREMENTDURATION = "LSH_MEASUREMENT_LASERMEASUREMENTDURATION";
        public const string LSH_MEASUREMENT_ZEITANTEIL_FUER_LEICA_QUAL = "LSH_MEASUREMENT_ZEITANTEIL_FUER_LEICA_QUAL";
        /// <summary>
        /// Two keys that differ only in their final number, 21 and 20.
        /// </summary>
        public const string LSH_MEASUREMENT_DIMETIXMULT_SPRUNG_21 = "LSH_MEASUREMENT_DIMETIXMULT_SPRUNG_21";
        public const string LSH_MEASUREMENT_DIMETIXMULT_SPRUNG_20 = "LSH_MEASUREMENT_DIMETIXMULT_SPRUNG_20";
        /// <summary>
        /// Four QUALITAET keys share "LSH_QUALITAET_".
        /// </summary>
        public const string LSH_QUALITAET_FILTERDAUER = "LSH_QUALITAET_FILTERDAUER";
        public const string LSH_QUALITAET_TYPE = "LSH_QUALITAET_TYPE";
        public const string LSH_QUALITAET_FERNGRENZE = "LSH_QUALITAET_FERNGRENZE";
        public const string LSH_QUALITAET_GEWICHTUNG_BREITE = "LSH_QUALITAET_GEWICHTUNG_BREITE";
        public const string LSH_HEATING_ZIELTEMPERATUR = "LSH_HEATING_ZIELTEMPERATUR";
        /// <summary>
        /// The 12V and 24V duty keys differ only in that voltage segment.
        /// </summary>
        public const string LSH_HEATING_12V_DUTYANTEIL_16TEL = "LSH_HEATING_12V_DUTYANTEIL_16TEL";
        public const string LSH_HEATING_24V_DUTYANTEIL_16TEL = "LSH_HEATING_24V_DUTYANTEIL_16TEL";
        public const string LSH_HEATING_EISABHEIZUNG_ZIELTEMPERATUR = "LSH_HEATING_EISABHEIZUNG_ZIELTEMPERATUR";
        public const string LSH_HEATING_HEIZSTOPTEMPERATUR = "LSH_HEATING_HEIZSTOPTEMPERATUR";
        public const string LSH_HEATING_INTERNETEMPERATURANPASSUNG = "LSH_HEATING_INTERNETEMPERATURANPASSUNG";
        public const string LSH_HEATING_BESCHLAG_FEHLERMASKE = "LSH_HEATING_BESCHLAG_FEHLERMASKE";
        /// <summary>
        /// The BESCHLAG keys are an error mask, a count key ANZ, and numbered keys 1 to 3 with the
        /// digit joined to the word.
        /// </summary>
        public const string LSH_HEATING_BESCHLAG_DIMETIXANZ = "LSH_HEATING_BESCHLAG_DIMETIXANZ";
        public const string LSH_HEATING_BESCHLAG_DIMETIX1 = "LSH_HEATING_BESCHLAG_DIMETIX1";
        public const string LSH_HEATING_BESCHLAG_DIMETIX2 = "LSH_HEATING_BESCHLAG_DIMETIX2";
        public const string LSH_HEATING_BESCHLAG_DIMETIX3 = "LSH_HEATING_BESCHLAG_DIMETIX3";
        public const string LSH_HEATING_LASERMINIMALEMESSDISTANZ = "LSH_HEATING_LASERMINIMALEMESSDISTANZ";
        /// <summary>
        /// Digit keys for 4 mA and 4-20 mA on the LSH analog output.
        /// </summary>
        public const string LSH_ANALOGOUTPUT_KALIB_IOUT_DIGITS_4_MA = "LSH_ANALOGOUTPUT_KALIB_IOUT_DIGITS_4_MA";
        public const string LSH_ANALOGOUTPUT_KALIB_IOUT_DIGITS_4_20_MA = "LSH_ANALOGOUTPUT_KALIB_IOUT_DIGITS_4_20_MA";
        /// <summary>
        /// Sixteen NEIGUNGSSENSOR keys, covering backup, deviation, temperature calibration, laser
        /// corrections, a temperature-compensation table and calibration values.
        /// </summary>
        public const string LSH_NEIGUNGSSENSOR_BACKUP_ABSTANDSFAKTOR = "LSH_NEIGUNGSSENSOR_BACKUP_ABSTANDSFAKTOR";
        public const string LSH_NEIGUNGSSENSOR_NEIGUNGSSCHWANKUNG_BEI_GEOM = "LSH_NEIGUNGSSENSOR_NEIGUNGSSCHWANKUNG_BEI_GEOM";
        public const string LSH_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSMULT = "LSH_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSMULT";
        public const string LSH_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSOFFSET = "LSH_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSOFFSET";
        public const string LSH_NEIGUNGSSENSOR_START_TEMPERATURKALIBRIERUNG = "LSH_NEIGUNGSSENSOR_START_TEMPERATURKALIBRIERUNG";
        public const string LSH_NEIGUNGSSENSOR_KAL_TEMPERATUR_FUER_NEIGUNG = "LSH_NEIGUNGSSENSOR_KAL_TEMPERATUR_FUER_NEIGUNG";
        public const string LSH_NEIGUNGSSENSOR_LASER_GIER_KORREKTUR = "LSH_NEIGUNGSSENSOR_LASER_GIER_KORREKTUR";
        public const string LSH_NEIGUNGSSENSOR_LASER_STEIGUNGS_KORREKTUR = "LSH_NEIGUNGSSENSOR_LASER_STEIGUNGS_KORREKTUR";
        /// <summary>
        /// The TEMPERATURKOMP keys are a count, a temperature, and one key per axis with the suffix
        /// RI: X_RI, Y_RI, Z_RI.
        /// </summary>
        public const string LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_ANZ = "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_ANZ";
        public const string LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_TEMP = "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_TEMP";
        public const string LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_X_RI = "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_X_RI";
        public const string LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_Y_RI = "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_Y_RI";
        public const string LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_Z_RI = "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_Z_RI";
        /// <summary>
        /// Three calibration-value keys: offset, sensitivity and rotation.
        /// </summary>
        public const string LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_OFFSET = "LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_OFFSET";
        public const string LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_SENSITIVITY = "LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_SENSITIVITY";
        public const string LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_ROTATION = "LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_ROTATION";
        /// <summary>
        /// Noise keys per axis, X, Y and Z, under "LSH_RAUSCHEN_".
        /// </summary>
        public const string LSH_RAUSCHEN_X_ACHSE = "LSH_RAUSCHEN_X_ACHSE";
        public const string LSH_RAUSCHEN_Y_ACHSE = "LSH_RAUSCHEN_Y_ACHSE";
        public const string LSH_RAUSCHEN_Z_ACHSE = "LSH_RAUSCHEN_Z_ACHSE";

        // TQAMP2-S
        public const string TQAMP2_NAME = "TQAMP2_NAME";
        /// <summary>
        /// TQAMP2_RF_CHANNEL here and TQAMP2_MAINTENANCE_RF_CHANNEL below are separate keys; only
        /// the maintenance one has numbered forms.
        /// </summary>
        public const string TQAMP2_ID = "TQAMP2_ID";
        public const string TQAMP2_RF_CHANNEL = "TQAMP2_RF_CHANNEL";
        public const string TQAMP2_SEND_INTERVAL = "TQAMP2_SEND_INTERVAL";
        /// <summary>
        /// Twelve sensor keys under "TQAMP2_SENSORS_", covering conductivity, NTC, fluorescence,
        /// wind speed and timing.
        /// </summary>
        public const string TQAMP2_SENSORS_CELL_CONSTANT = "TQAMP2_SENSORS_CELL_CONSTANT";
        public const string TQAMP2_SENSORS_TEMPERATURE_COMPENSATION = "TQAMP2_SENSORS_TEMPERATURE_COMPENSATION";
        public const string TQAMP2_SENSORS_TEMPERATURE_COEFFICIENT = "TQAMP2_SENSORS_TEMPERATURE_COEFFICIENT";
        public const string TQAMP2_SENSORS_MEASUREMENT_FREQUENCY = "TQAMP2_SENSORS_MEASUREMENT_FREQUENCY";
        public const string TQAMP2_SENSORS_CONSTANT_MEASUREMENT_FREQUENCY = "TQAMP2_SENSORS_CONSTANT_MEASUREMENT_FREQUENCY";
        public const string TQAMP2_SENSORS_CONDUCTIVITY_DECIMALS = "TQAMP2_SENSORS_CONDUCTIVITY_DECIMALS";
        public const string TQAMP2_SENSORS_NTC_BETA = "TQAMP2_SENSORS_NTC_BETA";
        public const string TQAMP2_SENSORS_FLUORESCENCE_GAIN = "TQAMP2_SENSORS_FLUORESCENCE_GAIN";
        public const string TQAMP2_SENSORS_FLUORESCENCE_TRACER = "TQAMP2_SENSORS_FLUORESCENCE_TRACER";
        public const string TQAMP2_SENSORS_WINDSPEED_MEASUREMENT_DURATION = "TQAMP2_SENSORS_WINDSPEED_MEASUREMENT_DURATION";
        public const string TQAMP2_SENSORS_RECORDING_TIME = "TQAMP2_SENSORS_RECORDING_TIME";
        public const string TQAMP2_SENSORS_INACTIVITY_TIMEOUT = "TQAMP2_SENSORS_INACTIVITY_TIMEOUT";

        /// <summary>
        /// Switch-off and data-storage commands under "TQAMP2_COMMAND_".
        /// </summary>
        public const string TQAMP2_COMMAND_SWITCH_OFF = "TQAMP2_COMMAND_SWITCH_OFF";
        public const string TQAMP2_COMMAND_DATA_STORAGE = "TQAMP2_COMMAND_DATA_STORAGE";

        /// <summary>
        /// Device ID, USB mode and add-on board keys under "TQAMP2_MAINTENANCE_".
        /// </summary>
        public const string TQAMP2_MAINTENANCE_DEVICE_ID = "TQAMP2_MAINTENANCE_DEVICE_ID";
        public const string TQAMP2_MAINTENANCE_USB_MODUS = "TQAMP2_MAINTENANCE_USB_MODUS";
        public const string TQAMP2_MAINTENANCE_MELVATO_ADDON_BOARD = "TQAMP2_MAINTENANCE_MELVATO_ADDON_BOARD";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL = "TQAMP2_MAINTENANCE_RF_CHANNEL";
        /// <summary>
        /// RF_CHANNEL has a base key on the line above plus eight numbered keys, _1 to _8, attached
        /// by an underscore.
        /// </summary>
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_1 = "TQAMP2_MAINTENANCE_RF_CHANNEL_1";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_2 = "TQAMP2_MAINTENANCE_RF_CHANNEL_2";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_3 = "TQAMP2_MAINTENANCE_RF_CHANNEL_3";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_4 = "TQAMP2_MAINTENANCE_RF_CHANNEL_4";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_5 = "TQAMP2_MAINTENANCE_RF_CHANNEL_5";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_6 = "TQAMP2_MAINTENANCE_RF_CHANNEL_6";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_7 = "TQAMP2_MAINTENANCE_RF_CHANNEL_7";
        public const string TQAMP2_MAINTENANCE_RF_CHANNEL_8 = "TQAMP2_MAINTENANCE_RF_CHANNEL_8";
        /// <summary>
        /// RF power, data rate, packet, address, CRC, ID, broadcast, baud-rate and flow-control
        /// keys, all under "TQAMP2_MAINTENANCE_RF_".
        /// </summary>
        public const string TQAMP2_MAINTENANCE_RF_POWER = "TQAMP2_MAINTENANCE_RF_POWER";
        public const string TQAMP2_MAINTENANCE_RF_DATENRATE = "TQAMP2_MAINTENANCE_RF_DATENRATE";
        public const string TQAMP2_MAINTENANCE_RF_PAKET_LAENGE = "TQAMP2_MAINTENANCE_RF_PAKET_LAENGE";
        public const string TQAMP2_MAINTENANCE_RF_PAKET_TIMEOUT = "TQAMP2_MAINTENANCE_RF_PAKET_TIMEOUT";
        public const string TQAMP2_MAINTENANCE_RF_PAKET_ENDE_ZEICHEN = "TQAMP2_MAINTENANCE_RF_PAKET_ENDE_ZEICHEN";
        public const string TQAMP2_MAINTENANCE_RF_ADRESSMODUS = "TQAMP2_MAINTENANCE_RF_ADRESSMODUS";
        public const string TQAMP2_MAINTENANCE_RF_CRC_MODUS = "TQAMP2_MAINTENANCE_RF_CRC_MODUS";
        public const string TQAMP2_MAINTENANCE_RF_UNIQUE_ID = "TQAMP2_MAINTENANCE_RF_UNIQUE_ID";
        public const string TQAMP2_MAINTENANCE_RF_SYSTEM_ID = "TQAMP2_MAINTENANCE_RF_SYSTEM_ID";
        public const string TQAMP2_MAINTENANCE_RF_DESTINATION_ID = "TQAMP2_MAINTENANCE_RF_DESTINATION_ID";
        public const string TQAMP2_MAINTENANCE_RF_BROADCAST_ADDRESS = "TQAMP2_MAINTENANCE_RF_BROADCAST_ADDRESS";
        public const string TQAMP2_MAINTENANCE_RF_BAUDRATE = "TQAMP2_MAINTENANCE_RF_BAUDRATE";
        public const string TQAMP2_MAINTENANCE_RF_FLOWCONTROL = "TQAMP2_MAINTENANCE_RF_FLOWCONTROL";
        /// <summary>
        /// Seven display keys: three colour channels, two backlight keys and two light-sensor
        /// limits.
        /// </summary>
        public const string TQAMP2_MAINTENANCE_DISPLAY_RED = "TQAMP2_MAINTENANCE_DISPLAY_RED";
        public const string TQAMP2_MAINTENANCE_DISPLAY_GREEN = "TQAMP2_MAINTENANCE_DISPLAY_GREEN";
        public const string TQAMP2_MAINTENANCE_DISPLAY_BLUE = "TQAMP2_MAINTENANCE_DISPLAY_BLUE";
        public const string TQAMP2_MAINTENANCE_DISPLAY_BACKLIGHT_MODE = "TQAMP2_MAINTENANCE_DISPLAY_BACKLIGHT_MODE";
        public const string TQAMP2_MAINTENANCE_DISPLAY_BACKLIGHT_TIME = "TQAMP2_MAINTENANCE_DISPLAY_BACKLIGHT_TIME";
        public const string TQAMP2_MAINTENANCE_DISPLAY_LICHTSENSOR_MINIMUM = "TQAMP2_MAINTENANCE_DISPLAY_LICHTSENSOR_MINIMUM";
        public const string TQAMP2_MAINTENANCE_DISPLAY_LICHTSENSOR_MAXIMUM = "TQAMP2_MAINTENANCE_DISPLAY_LICHTSENSOR_MAXIMUM";
        /// <summary>
        /// Test-sensor keys are labelled R1 and so on, with the label as the last segment.
        /// </summary>
        public const string TQAMP2_MAINTENANCE_TESTSENSOR_R1 = "TQAMP2_MAINTENANCE_TESTSENSOR_R1";
        public const string TQAMP2_MAINTENANCE_TESTSENSOR_R2 = "TQAMP2_MAINTENANCE_TESTSENSOR_R2";
        public const string TQAMP2_MAINTENANCE_TESTSENSOR_R3 = "TQAMP2_MAINTENANCE_TESTSENSOR_R3";
        public const string TQAMP2_MAINTENANCE_TESTSENSOR_R4 = "TQAMP2_MAINTENANCE_TESTSENSOR_R4";
        public const string TQAMP2_MAINTENANCE_TESTSENSOR_R6 = "TQAMP2_MAINTENANCE_TESTSENSOR_R6";
        public const string TQAMP2_MAINTENANCE_TESTSENSOR_R7 = "TQAMP2_MAINTENANCE_TESTSENSOR_R7";
        /// <summary>
        /// A reference-voltage key and six resistor-labelled keys under
        /// "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_".
        /// </summary>
        public const string TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_REFERENZSPANNUNG = "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_REFERENZSPANNUNG";
        public const string TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R421 = "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R421";
        public const string TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R426 = "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R426";
        public const string TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R427 = "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R427";
        public const string TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R428 = "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R428";
        public const string TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R430 = "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R430";
        public const string TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R431 = "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R431";
        /// <summary>
        /// Two test commands, one for the SPEZIALMESSTEIL and one for the display.
        /// </summary>
        public const string TQAMP2_MAINTENANCE_COMMAND_TESTE_SPEZIALMESSTEIL = "TQAMP2_MAINTENANCE_COMMAND_TESTE_SPEZIALMESSTEIL";
        public const string TQAMP2_MAINTENANCE_COMMAND_TESTE_DISPLAY = "TQAMP2_MAINTENANCE_COMMAND_TESTE_DISPLAY";

        // SWA-S
        public const string SWA10_GEOMETRY = "SWA10_GEOMETRY";
        /// <summary>
        /// Keys under the SWA-S heading use the "SWA10_" prefix in name and value, upper-case
        /// throughout.
        /// </summary>
        public const string SWA10_COMMAND_GEOMETRY_CALIBRATION = "SWA10_COMMAND_GEOMETRY_CALIBRATION";
        public const string SWA10_COMMAND_RESET_ALL_COUNTERS = "SWA10_COMMAND_RESET_ALL_COUNTERS";
        public const string SWA10_MAXIMUM_EST_UNCERTAINTY = "SWA10_MAXIMUM_EST_UNCERTAINTY";
        public const string SWA10_MINIMUM_SIGNAL_QUALITY = "SWA10_MINIMUM_SIGNAL_QUALITY";
        public const string SWA10_MEASUREMENT_TIME_SHIFT = "SWA10_MEASUREMENT_TIME_SHIFT";
        public const string SWA10_GNSS_LOSSES = "SWA10_GNSS_LOSSES";
        /// <summary>
        /// Four measurement-choice keys, AV1 to AV4, with an underscore between MEASUREMENT and
        /// CHOICE, unlike LSH_MEASUREMENTCHOICE_AV1.
        /// </summary>
        public const string SWA10_MEASUREMENT_CHOICE_AV1 = "SWA10_MEASUREMENT_CHOICE_AV1";
        public const string SWA10_MEASUREMENT_CHOICE_AV2 = "SWA10_MEASUREMENT_CHOICE_AV2";
        public const string SWA10_MEASUREMENT_CHOICE_AV3 = "SWA10_MEASUREMENT_CHOICE_AV3";
        public const string SWA10_MEASUREMENT_CHOICE_AV4 = "SWA10_MEASUREMENT_CHOICE_AV4";
        public const string SWA10_COMMAND_GNSS_FACTORY_RESET = "SWA10_COMMAND_GNSS_FACTORY_RESET";
        /// <summary>
        /// The SWE current-output span and 4 mA value. SWA10 writes "4_20_MA" and "4_MA", while the
        /// SSG equivalents write "4_20MA" and "4MA".
        /// </summary>
        public const string SWA10_IOUT1_SWE_4_20_MA_SPAN = "SWA10_IOUT1_SWE_4_20_MA_SPAN";
        public const string SWA10_IOUT1_SWE_4_MA_VALUE = "SWA10_IOUT1_SWE_4_MA_VALUE";

        /// <summary>
        /// Eight maintenance keys under "SWA10_MAINTENANCE_", covering quality, GNSS, station
        /// geometry and device state.
        /// </summary>
        public const string SWA10_MAINTENANCE_QUALITAET_MULT = "SWA10_MAINTENANCE_QUALITAET_MULT";
        public const string SWA10_MAINTENANCE_QUALTIAET_DIVISOR_OFFSET = "SWA10_MAINTENANCE_QUALTIAET_DIVISOR_OFFSET";
        public const string SWA10_MAINTENANCE_GRENZE_GC_ANTENNENEMPFANG = "SWA10_MAINTENANCE_GRENZE_GC_ANTENNENEMPFANG";
        public const string SWA10_MAINTENANCE_GNSS_CHECKSUM = "SWA10_MAINTENANCE_GNSS_CHECKSUM";
        public const string SWA10_MAINTENANCE_GNSS_AUTO_RESET = "SWA10_MAINTENANCE_GNSS_AUTO_RESET";
        public const string SWA10_MAINTENANCE_STATIONSGEOMETRIE_AUFTRAG = "SWA10_MAINTENANCE_STATIONSGEOMETRIE_AUFTRAG";
        public const string SWA10_MAINTENANCE_FAHRPLAN_UEBERGABE = "SWA10_MAINTENANCE_FAHRPLAN_UEBERGABE";
        public const string SWA10_MAINTENANCE_GERAET_IST = "SWA10_MAINTENANCE_GERAET_IST";

        // not set
        public const string NOT_SET = "NOT_SET";

        /// <summary>
        /// An empty public constructor. An instance holds no fields, and C# does not allow a const
        /// to be read through an instance reference, so new IndexConstants() gives nothing that
        /// IndexConstants.NOT_SET does not already give.
        /// </summary>
        public IndexConstants()
        {
        }
    }
}
