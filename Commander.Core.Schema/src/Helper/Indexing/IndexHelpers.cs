/*
 * Gives every item in a schema tree a text key, worked out from the item's address and the
 * schema's device type, and then uses those keys to copy parameter values from one schema into
 * another. UpdateIndices picks four base offsets for the device type. It walks the tree through
 * UpdateIndex, which asks IndexOfAddress for each item's key and builds row keys from the key of
 * their column. IndexOfAddress tries a device's raw-address cases, then its byte table, then its
 * long table, and last the shared system tables. UpgradeParamValues finds target items by key
 * alone, so both schemas must be keyed first.
 */
using Commander.Core.Base.Helpers.Device;
using System;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;

namespace Commander.Core.Schema.Helper.Indexing
{
    /// <summary>
    /// Holds only static methods and no fields. The offsets chosen by UpdateIndices exist only as
    /// parameters passed down through each call, so two schemas can be keyed one after the other
    /// without one run affecting the other.
    /// </summary>
    public class IndexHelpers
    {
        /// <summary>
        /// Sets the stable key of every item in the schema tree from its memory address. The key
        /// depends on the device type, so DeviceTypeID must be set before this runs. Parameter
        /// values are later carried between schemas by this key.
        /// </summary>
        public static void UpdateIndices(SchemaObject schema)
        {
            //Set Offsets to calculate the indexes
            int position_byte_system = 0;
            // The address minus this value is what the device byte table is searched with. With a
            // value of 60, address 61 gives distance 1 and address 59 gives -1, which no byte case
            // matches.
            int position_byte_device = 0;
            // The base for the shared system long table, which is the last table IndexOfAddress
            // tries. The system byte table uses position_byte_system instead, and every case below
            // leaves that at 0.
            int position_long_system = 0;
            // The base for the device long table, which is searched only after the device byte
            // table misses. Several types set it equal to the system long base, so both long
            // tables then see the same distance for one address.
            int position_long_device = 0;

            // Each device type places its byte block and its long block at a different base
            // address. The lookup tables work on the distance from these bases, so one table can
            // serve several firmware layouts.
            switch (schema.DeviceTypeID)
            {
                // The three HD20 type IDs share one layout. A byte-device offset of 0 means the
                // byte-device table matches raw addresses.
                case DeviceConstants.DEV_BYTE_RX30: //HD20
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:

                    // HD20 leaves both byte bases at 0. Its device byte table and the system byte
                    // table are therefore both keyed by raw address, and an address listed in both
                    // gets the device key, because the device tables are searched first.
                    position_byte_system = 0;
                    position_byte_device = 0;
                    // With a long-device base of 520, address 540 gives 540 - 520 = 20, which is
                    // "rq-discharge-fixation-level".
                    position_long_system = 204;
                    // The HD20 long bases are 316 apart. Address 204 misses both HD20 tables (its
                    // long distance is 204 − 520 = -316). It reaches system long distance 0, which
                    // returns SYSTEM_SERIALNUMBER.
                    position_long_device = 520;

                    break;

                // MRL1 and MRL2 share one branch in IndexOfAddress, but each has its own long
                // bases here. The shared long table therefore sees equal distances for keys that
                // sit at different absolute addresses on the two models.
                case DeviceConstants.DEV_BYTE_MRL6: //MRL1
                    position_byte_system = 0;
                    // MRL1 and MRL2 both use byte base 60, so one byte table can serve both.
                    // Address 2448 gives 2448 − 60 = 2388, which is mrl-a-table-x on either model.
                    position_byte_device = 60;
                    // The system long base is 80 below the device long base. Address 6560 has byte
                    // distance 6500 and device long distance -80, and neither matches any MRL
                    // case. It then reaches system long distance 0, SYSTEM_SERIALNUMBER.
                    position_long_system = 6560;
                    // Address 6752 has byte distance 6692, which has no shared byte case. Its long
                    // distance is 6752 − 6640 = 112, which is mrl-storage-interval.
                    position_long_device = 6640;

                    break;

                case DeviceConstants.DEV_BYTE_MRL7: //MRL2
                    position_byte_system = 0;
                    position_byte_device = 60;
                    // MRL2 raises both long bases by 4160 over MRL1 and keeps the 80-byte gap
                    // between them. mrl-storage-interval is therefore address 10912 here and
                    // address 6752 on MRL1, and both give long distance 112.
                    position_long_system = 10720;
                    position_long_device = 10800;

                    break;

                case DeviceConstants.DEV_BYTE_MAE: //MAE
                    position_byte_system = 0;
                    position_byte_device = 60;
                    // MAE keeps the same 80-byte gap as MRL1 and MRL2. Address 22180 is system
                    // long distance 0 (SYSTEM_SERIALNUMBER), and address 22260 is device long
                    // distance 0, which gives LOGGER_ADCCALIBRATION_TABLE_KAL_VALUE.
                    position_long_system = 22180;
                    position_long_device = 22260;

                    break;

                case DeviceConstants.DEV_BYTE_MRL8: //MRL3
                    // MRL3 shares the MAE byte base and system long base, so an address has the
                    // same system long distance on both. Address 22232 is system distance 52 on
                    // both. On MRL3 the byte table claims that address first, with its distance
                    // 22172.
                    position_byte_system = 0;
                    position_byte_device = 60;
                    // MRL3 uses the same system base as MAE, but its device long block starts 4
                    // bytes earlier (22256, not 22260).
                    position_long_system = 22180;
                    position_long_device = 22256;

                    break;

                case DeviceConstants.DEV_BYTE_USH9: //UH
                    // UH, SPA and IDS also use byte base 60. An address below 60 then has a
                    // negative device byte distance and a negative long distance. Only the system
                    // tables can match it, so address 13 gives generic-language on these types.
                    position_byte_system = 0;
                    position_byte_device = 60;
                    // When the system and device long bases are equal, a long key in the device
                    // table can shadow a system key at the same distance, because the device
                    // tables are tried first.
                    position_long_system = 4400;
                    position_long_device = 4400;

                    break;

                case DeviceConstants.DEV_BYTE_SPA2: //SPA
                    position_byte_system = 0;
                    position_byte_device = 60;
                    // SPA repeats the UH bases, so an address has the same distances on both. The
                    // keys still differ, because IndexOfAddress gives each device type its own
                    // tables.
                    position_long_system = 4400;
                    position_long_device = 4400;

                    break;

                case DeviceConstants.DEV_BYTE_SSG2: //SSG
                    position_byte_system = 0;
                    // SSG is the only type with a byte-device base of 27.
                    position_byte_device = 27;
                    // SSG keeps both long bases at 4400, like UH and SPA, and differs only in its
                    // byte base. Address 27 gives SSG byte distance 0, SSG_IOUT_OUTPUTSTATUS,
                    // where a base-60 device would get -33.
                    position_long_system = 4400;
                    position_long_device = 4400;

                    break;

                case DeviceConstants.DEV_BYTE_IDS20: //IDS
                case DeviceConstants.DEV_BYTE_IDS30:
                    position_byte_system = 0;
                    position_byte_device = 60;
                    // Both IDS type IDs use 3260 for both long bases. IDS byte keys end at
                    // distance 3197, which is address 3257. No IDS byte case therefore lies on an
                    // address of 3260 or more, where the long tables begin.
                    position_long_system = 3260;
                    position_long_device = 3260;

                    break;

                case DeviceConstants.DEV_BYTE_DP20: //DP20
                    position_byte_system = 0;
                    // DP20 uses 0 for both byte bases, so its byte table sees raw addresses. A
                    // DP20 byte case at a small address hides any system byte key at the same
                    // address.
                    position_byte_device = 0;
                    position_long_system = 4400;
                    position_long_device = 4400;

                    break;

                case DeviceConstants.DEV_BYTE_LSH: //LSH
                    position_byte_system = 0;
                    // LSH byte distances go up to 4780, past this 4400 long base. The byte table
                    // can therefore claim addresses from 4480 upward before the long table gets to
                    // try them.
                    position_byte_device = 0;
                    position_long_system = 4400;
                    position_long_device = 4400;

                    break;

                // TQAMP2 uses the same bases as DP20 and LSH. Its byte keys stop at 4018, below
                // the 4400 long base, so its byte and long address ranges do not overlap.
                case DeviceConstants.DEV_BYTE_TQAMP2:
                    position_byte_system = 0;
                    position_byte_device = 0;
                    position_long_system = 4400;
                    position_long_device = 4400;

                    break;
                case DeviceConstants.DEV_BYTE_SWA10: //SWA10
                    position_byte_system = 0;
                    position_byte_device = 0;
                    // SWA10 is the only type with long bases of 4060. Address 4060 reaches system
                    // distance 0, SYSTEM_SERIALNUMBER. Address 4136 reaches device long distance
                    // 76, mrl-time-zone.
                    position_long_system = 4060;
                    position_long_device = 4060;

                    break;
            }

            // Every parameter is passed down on each call so the recursion has no shared state.
            UpdateIndex(schema.MainMenu, schema.DeviceTypeID, position_byte_system, position_byte_device, position_long_system, position_long_device);
        }

        /// <summary>
        /// Sets this item's key, then recurses. Menus and tables go through IndexOfAddress again.
        /// Column rows get derived keys instead.
        /// </summary>
        private static void UpdateIndex(SchemaItem item, byte devicetypeid, int position_byte_system, int position_byte_device, int position_long_system, int position_long_device)
        {
            // The key is set before any child is visited, and the column branch below reads this
            // key to build its row keys. If this line ran after the loops, the rows would be built
            // from whatever Index held before this call.
            item.Index = IndexOfAddress(item.Address, devicetypeid, position_byte_system, position_byte_device, position_long_system, position_long_device);

            // Only the exact branches below recurse. Any other item type is a leaf and keeps just
            // its own key.
            if (item is SchemaItemMenu)
            {
                // Children are keyed in list order. Each key depends only on the child's own
                // address and the offsets passed in, so the order does not change any result.
                foreach (SchemaItem i in (item as SchemaItemMenu).SchemaItems)
                {
                    // The same device type and four offsets go to every level. A deeply nested
                    // item is therefore resolved with the same bases as an item directly under
                    // MainMenu.
                    UpdateIndex(i, devicetypeid, position_byte_system, position_byte_device, position_long_system, position_long_device);
                }
            }
            else if (item is SchemaItemTable)
            {
                // A table's columns are visited through this same method, so each column first
                // gets its own key from its address. The column branch then keys its rows.
                foreach (SchemaColumnItem table in (item as SchemaItemTable).ColumnItems)
                {
                    // Passing the column through UpdateIndex, instead of setting its key here,
                    // sends it to the SchemaColumnItem branch, which keys its rows from the column
                    // key just set. Rows are never passed to UpdateIndex, so they never get an
                    // address lookup. A column keyed NOT_SET gives row keys such as NOT_SET-03,
                    // which differ from the plain NOT_SET marker.
                    UpdateIndex(table, devicetypeid, position_byte_system, position_byte_device, position_long_system, position_long_device);
                }
            }
            else if (item is SchemaColumnItem)
            {
                // Rows do not get their own address lookup. Their key is the column key plus the
                // row number, so a row's key stays the same whenever its column's key does.
                foreach (SchemaItem p in (item as SchemaColumnItem).SchemaItems)
                {
                    // "{1:00}" pads to at least two digits. A column key "mrl-a-table-x" with
                    // RowIndex 3 gives "mrl-a-table-x-03". RowIndex 123 gives "...-123", with no
                    // padding.
                    p.Index = string.Format("{0}-{1:00}", (item as SchemaColumnItem).Index, p.RowIndex);
                }
            }
        }

        /// <summary>
        /// Maps an address to a key. Fixed command addresses are checked first, then the device
        /// byte table, then the device long table, and last the system tables. The first match
        /// wins, so a key earlier in this order hides a later one at the same address. If nothing
        /// matches, the result is "NOT_SET".
        /// </summary>
        private static string IndexOfAddress(ushort address, byte devicetypeid, int position_byte_system, int position_byte_device, int position_long_system, int position_long_device)
        {
            // int, not ushort, so that address minus offset can go negative for addresses below a
            // base. A negative distance matches no case.
            int result;

            // Every device branch either returns a key or ends in break. Each break lands on the
            // shared system switch at the end of the method, so an address missing from all of a
            // device's tables can still get a system key or NOT_SET. A device type with no case
            // here goes straight to the system switch.
            switch (devicetypeid)
            {
                #region HD20
                // Three type IDs share this branch. UpdateIndices gives all three the same bases
                // (0, 0, 204, 520), so their keys are the same for every address.
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4://HD20
                    // Raw address cases come first, so a device command at, for example, 65488 is
                    // answered here before the shared system switch at the end, which gives 65488
                    // a different key.
                    switch (address)
                    {
                        // Clear index for System Commands and SerialNumber
                        case 65520:
                            // The raw-address cases compare the whole address and ignore the
                            // offsets passed in. Changing a base in UpdateIndices does not move
                            // any of these keys.
                            return "rq-discharge-test-aux";

                        // On HD20, 65504 gives generic-analog-in-adjustment. The MRL, MAE, MRL3
                        // and SPA branches use the same address for
                        // generic-measurement-table-adjustment, and IDS uses it for
                        // IDS_TH_COMMAND_ADJUST_TEMPERATURE. The key depends on the branch, not on
                        // the address alone.
                        case 65504:
                            return "generic-analog-in-adjustment";

                        case 65521:
                            return "rq-discharge-test-level";

                        case 65505:
                            return "rq-discharge-adjustment";

                        case 65488:
                            return "rq-pulse-out-io-simulation-impulse-output";

                        // 65490 gives generic-analog-out-simulate-current on HD20. The system
                        // switch names the same address generic-sdi-12-change-sensor-address, and
                        // HD20 never reaches that case for 65490.
                        case 65490:
                            return "generic-analog-out-simulate-current";

                        case 65491:
                            return "rq-discharge-simulation-rq";

                        case 65312:
                            return "generic-special-functions-view-spectral-distribution";

                        case 65323:
                            return "rq-discharge-veloc-radar-inspection";

                        case 65329:
                            return "rq-discharge-veloc-radar-inspection-rfb";

                        case 65322:
                            return "rq-discharge-view-spectral-trap";

                        // 65320 falls through to the 65492 key, so both addresses get the same
                        // key.
                        case 65320:

                        case 65492:
                            return "rq-discharge-w-v-table-view";

                        case 65321:
                            return "rq-discharge-w-v-table-reset";

                        // 65489 is listed here, so on HD20 it never reaches the system case that
                        // returns generic-ask-sensor-address for it.
                        case 65489:
                            return "rq-discharge-set-total-volume";

                        case 65324:
                            return "RX_COMMAND_STARTSIMULATIONMODE";

                        case 65317:
                            return "SYSTEM_COMMAND_CALIB_OUTPUTS_CALIBRATE";

                        // 65077 is the lowest raw address in this branch, far below the other
                        // 65xxx cases. It is still matched here, before the byte table, whose
                        // distances here equal raw addresses.
                        case 65077:
                            return "RX_CALIBINPUTS";

                        case 65319:
                            return "RX_CALIBINPUTS_LEVEL_COMMAND_20MAKALIBRIEREN";

                        case 65314:
                            return "RX_CALIBINPUTS_AUX_COMMAND_ADCKALIBRIEREN";

                        case 65313:
                            return "RX_INCLINATION_COMMAND_NEIGUNGSSENSORKALIBRIEREN";

                        // Only addresses that are not listed as raw device commands reach the
                        // offset tables.
                        default:
                            // With the HD20 byte base of 0, the byte distance is the raw address.
                            // Address 200, for example, gives generic-measurement-interval in this
                            // switch.
                            result = address - position_byte_device;
                            // Any distance with no case here goes to the nested default and is
                            // tried against the long table. A byte case added here at distance d
                            // hides any long key at address d, which is long distance d − 520.
                            switch (result)
                            {
                                // 138 and 144 share one key. The same is true of other pairs in
                                // these tables (134/176, 26/43, 27/44). Several items can then
                                // carry the same key in one schema.
                                case 138:
                                    return "generic-measurement-trigger";

                                case 144:
                                    return "generic-measurement-trigger";

                                // HD20 has its own case for this key at distance 200. The system
                                // long table returns the same key at system distance 8.
                                case 200:
                                    return "generic-measurement-interval";

                                case 93:
                                    // 93 and 94 are neighbouring distances that give two different
                                    // mean-value keys. Both are raw addresses on HD20, because the
                                    // byte base is 0.
                                    return "generic-analog-in-mean-value-number";

                                case 94:
                                    return "rq-discharge-mean-value-no";

                                case 130:
                                    return "rq-discharge-filter-type-level";

                                case 104:
                                    return "rq-discharge-viewing-direction";

                                case 103:
                                    return "rq-discharge-possible-flow-directions";

                                case 75:
                                    return "rq-discharge-river-inclination";

                                case 76:
                                    return "rq-discharge-yaw-angle";

                                case 70:
                                    return "rq-discharge-measurement-duration";

                                case 71:
                                    return "rq-discharge-filter-values";

                                case 132:
                                    return "rq-discharge-filter-type-velocity";

                                case 107:
                                    return "rq-discharge-status-discharge-table";

                                case 174:
                                    return "rq-discharge-status-discharge-volume";

                                case 134:
                                case 176:
                                    return "rq-discharge-lm-trigger-via";

                                case 123:
                                    return "rq-discharge-lm-limit-type";

                                case 127:
                                    return "rq-pulse-out-dig-out-function";

                                case 142:
                                    return "rq-pulse-out-io-discharge-volume-per-impulse";

                                case 143:
                                    return "rq-pulse-out-io-impulse-width";

                                // HD20 puts generic-language at address 16, while the system byte
                                // table uses 13. On HD20, address 13 gives
                                // generic-rs-485-protocol-modbus-device-address from a case
                                // further down, and the system key for 16,
                                // mrl-com-port-flow-control, is never returned for 16.
                                case 16:
                                    return "generic-language";

                                case 17:
                                    return "generic-decimals-character";

                                case 150:
                                    return "generic-sdi-12-address";

                                case 169:
                                    return "rq-discharge-channel-type";

                                case 124:
                                    return "rq-discharge-w-v-priority";

                                case 133:
                                    return "generic-reset-behavior";

                                case 172:
                                    return "rq-discharge-reset-total-discharge";

                                case 125:
                                    return "rq-discharge-inclination-measurement";

                                // The system long table returns generic-melvato-id at distance 4,
                                // which on HD20 is address 208. This byte table claims 208 for an
                                // rs-485 warm-up key further down, so for HD20 this case at 228 is
                                // where generic-melvato-id comes from.
                                case 228:
                                    return "generic-melvato-id";

                                case 102:
                                    return "rq-analog-in-status";

                                case 135:
                                    return "rq-analog-in-supply";

                                case 77:
                                    return "rq-analog-in-warm-up-time";

                                case 136:
                                    return "rq-discharge-supply";

                                case 78:
                                    return "rq-discharge-warm-up-time";

                                case 99:
                                    return "rq-discharge-measurements-per-cycle";

                                case 106:
                                    return "rq-discharge-level-source";

                                case 88:
                                    return "rq-discharge-external-device-number";

                                case 89:
                                    return "rq-discharge-external-channel-number";

                                case 139:
                                    return "rq-discharge-meas-spot-optimization";

                                case 101:
                                    return "rq-discharge-measurement-type";

                                // Distances 484 to 516 in this table stay below the HD20 long base
                                // of 520. Their long distances are negative, so they would never
                                // match the long table even without this case.
                                case 484:
                                    return "rq-discharge-stop-min-quality";

                                case 508:
                                    return "rq-discharge-stop-max-opp-direction";

                                case 98:
                                    return "rq-discharge-stop-number-valid-meas";

                                case 137:
                                    return "rq-discharge-stop-behaviour";

                                case 126:
                                    return "rq-discharge-velocity-output";

                                case 516:
                                    return "rq-discharge-meas-spot-weighting";

                                case 131:
                                    return "rq-discharge-multi-point";

                                case 83:
                                    return "rq-discharge-mp-value-decimals";

                                case 84:
                                    return "rq-discharge-1-8-device-number-1";

                                case 85:
                                    return "rq-discharge-1-8-device-number-2";

                                case 86:
                                    return "rq-discharge-1-8-device-number-3";

                                case 87:
                                    return "rq-discharge-1-8-device-number-4";

                                // Device numbers 5 to 8 sit at 60, 61, 62 and 173, apart from the
                                // run 84 to 87 used for 1 to 4. On HD20, address 62 gives device
                                // number 7, so the system key
                                // generic-sdi-12-max-measurement-duration at 62 is never returned
                                // for HD20.
                                case 60:
                                    return "rq-discharge-1-8-device-number-5";

                                case 61:
                                    return "rq-discharge-1-8-device-number-6";

                                case 62:
                                    return "rq-discharge-1-8-device-number-7";

                                case 173:
                                    return "rq-discharge-1-8-device-number-8";

                                case 26:

                                case 43:
                                    return "generic-analog-out-status";

                                case 140:
                                    return "rq-analog-out-q-mp-replaces";

                                case 170:
                                    return "rq-analog-out-iout4-output-value";

                                // HD20 gives baud rate at 30 and parity at 28. The system byte
                                // table has these keys at 35 and 31. HD20 has no byte case for 35
                                // or 31, so each key can come from two HD20 addresses.
                                case 30:
                                    return "generic-rs-485-port-baud-rate";

                                case 28:
                                    return "generic-rs-485-port-parity-stop-bits";

                                case 224:
                                    return "generic-rs-485-port-minimum-response-time";

                                case 208:
                                    return "generic-rs-485-port-transmitter-warm-up-time";

                                case 18:
                                    return "generic-rs-485-port-flow-control";

                                case 212:
                                    return "generic-rs-485-port-sending-window";

                                case 216:
                                    return "generic-rs-485-port-receiving-window";

                                case 260:
                                    return "generic-rs-485-port-sending-window-rc";

                                case 264:
                                    return "generic-rs-485-port-receiving-window-rc";

                                // Address 10 gives generic-rs-485-protocol-device-number here. The
                                // system byte table puts that key at 5 and returns
                                // SYSTEM_OVERLAYNUMBER for 10. HD20 has SYSTEM_OVERLAYNUMBER at 15
                                // instead.
                                case 10:
                                    return "generic-rs-485-protocol-device-number";

                                case 11:
                                    return "generic-rs-485-protocol-system-key";

                                // Distance 1 gives the same key as system byte distance 1. On HD20
                                // the result for address 1 would not change if this case were
                                // missing.
                                case 1:
                                    return "generic-rs-485-protocol-output-protocol";

                                case 27:

                                case 44:
                                    return "generic-rs-485-protocol-measurement-output";

                                case 24:
                                    return "generic-rs-485-protocol-information";

                                case 25:
                                    return "generic-rs-485-protocol-wake-up-sequence";

                                case 220:
                                    return "generic-rs-485-protocol-prefix-holdback";

                                // The system byte table puts this key at 8. HD20 has no byte case
                                // for 8, so address 8 reaches the system table, and HD20 gives
                                // generic-rs-485-protocol-modbus-device-address for both 8 and 13.
                                case 13:
                                    return "generic-rs-485-protocol-modbus-device-address";

                                case 152:
                                    return "generic-units-aux";

                                case 79:
                                    return "generic-decimals-aux";

                                case 148:
                                    return "generic-units-level";

                                case 81:
                                    return "generic-decimals-level";

                                case 145:
                                    return "generic-units-velocity";

                                case 80:
                                    return "generic-decimals-velocity";

                                case 146:
                                    return "generic-units-discharge";

                                case 82:
                                    return "generic-decimals-discharge";

                                case 149:
                                    return "generic-units-total-discharge";

                                case 63:
                                    return "generic-decimals-total-discharge";

                                case 147:
                                    return "generic-units-area";

                                case 96:
                                    return "generic-decimals-area";

                                // SYSTEM_OVERLAYNUMBER is at 15 on HD20. The system byte case for
                                // it, at 10, is hidden on HD20 by the device-number case above.
                                case 15:
                                    return "SYSTEM_OVERLAYNUMBER";

                                case 512:
                                    return "RX_STOPMAXAPROACHNOISE";

                                // Address 252 gives SYSTEM_HOLDCOMMANDER here. Address 256 misses
                                // both HD20 tables and reaches system long distance 256 − 204 =
                                // 52, which returns the same key, so two HD20 addresses share it.
                                case 252:
                                    return "SYSTEM_HOLDCOMMANDER";

                                case 91:
                                    return "RX_WVLERNRATE";

                                case 92:
                                    return "RX_WVAUFWEICHUNG";

                                case 23:
                                    return "generic-sdi-12-m-response";

                                case 22:
                                    return "RX_MODBUSDATAENCODING";

                                case 488:
                                    return "RX_SPECTRALTRAPVELOCITYRISE";

                                case 168:
                                    return "RX_DIFFERENCELEVELAUX";

                                case 175:
                                    return "RX_SQ3FILTERSPERRE";

                                case 141:
                                    return "RX_SCAN_ADCUEBERTAKTUNGSFAKTOR";

                                case 128:
                                    return "RX_SCAN_PRUEFEALIASING";

                                // 72, 73 and 74 follow the RX_SCAN keys at 128 and 141 without any
                                // order. The cases in this switch are not sorted, so finding a
                                // free distance means searching the whole switch.
                                case 72:
                                    return "RX_SCAN_MAXIMALESCANUEBERLAPPUNG";

                                case 73:
                                    return "RX_SCAN_VERHAELTNISSAMPLINGKONVERT";

                                case 74:
                                    return "RX_SCAN_RICHTUNGSEFFIZIENZ";

                                case 404:
                                    return "RX_SCAN_GESCHWINDIGKEITSMULT";

                                case 129:
                                    return "RX_SCAN_RICHTUNGSSEPERATION";

                                case 412:
                                    return "RX_SCAN_ZIELWERTRMS";

                                case 504:
                                    return "RX_SCAN_RAUHIGKEITSKOEFFIZIENT";

                                case 100:
                                    return "RX_SCAN_SPEKTRALTYPE";

                                case 105:
                                    return "RX_SCAN_TECHNISCHESPROTOKOLL";

                                case 90:
                                    return "RX_SCAN_HINTERGRUNDDIVISOR";

                                case 97:
                                    return "RX_SCAN_GEWSCHNELLEREGESCHW";

                                // The output-calibration value keys step by 8, from 436 to 460,
                                // and the span keys step by 8, from 440 to 464, so value and span
                                // alternate every 4 addresses.
                                case 436:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_VALUE";

                                case 444:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_VALUE";

                                case 452:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_VALUE";

                                case 460:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_VALUE";

                                case 440:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_SPAN";

                                case 448:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_SPAN";

                                case 456:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_SPAN";

                                case 464:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_SPAN";

                                case 472:
                                    return "RX_CALIBINPUTS_LEVEL_20MAKALWERT";

                                case 432:
                                    return "RX_CALIBINPUTS_AUX_ADCKALWERT";

                                case 95:
                                    return "RX_INCLINATION_FIXIERTERNEIGUNGSWINKEL";

                                case 492:
                                    return "RX_INCLINATION_NEIGUNGSKORREKTURMULT";

                                case 496:
                                    return "RX_INCLINATION_NEIGUNGSKORREKTUROFFSET";

                                case 500:
                                    return "RX_INCLINATION_SEILKRANTILTAUSGLEICH";

                                // Distances 1836 to 1960 lie well above the 520 long base, but
                                // they are matched here first. Their long distances, 1316 to 1440,
                                // have no long case anyway.
                                case 1836:
                                    return "RX_INCLINATION_WINKELTEMPKALANZAHL";

                                case 476:
                                    return "RX_INCLINATION_NEIGUNGSSENSORTGXRICHTUNG";

                                case 480:
                                    return "RX_INCLINATION_NEIGUNGSSENSORTGYRICHTUNG";

                                case 428:
                                    return "RX_INCLINATION_X_45";

                                case 420:
                                    return "RX_INCLINATION_X_90";

                                case 424:
                                    return "RX_INCLINATION_Y_45";

                                case 416:
                                    return "RX_INCLINATION_Y_90";

                                // 1840, 1880, 1920 and 1960 are 40 apart and hold the
                                // temperature-compensation keys. They come after the count key at
                                // 1836.
                                case 1840:
                                    return "RX_INCLINATION_TEMPCOMPENSATION_NUMBER";

                                case 1880:
                                    return "RX_INCLINATION_TEMPCOMPENSATION_TEMP";

                                case 1920:
                                    return "RX_INCLINATION_TEMPCOMPENSATION_Y";

                                case 1960:
                                    return "RX_INCLINATION_TEMPCOMPENSATION_X";

                                // The long table is only consulted when no byte distance matched.
                                // An address whose byte distance happens to be listed never
                                // reaches this table.
                                default:
                                    // Address 584 takes this path. It has no HD20 byte case, and
                                    // 584 − 520 = 64 gives rq-analog-in-input-span.
                                    result = address - position_long_device;
                                    switch (result)
                                    {
                                        #region rq-hd-schema-device-additional

                                        case 20:
                                            return "rq-discharge-fixation-level";

                                        case 48:
                                            return "rq-discharge-maximum-level";

                                        case 40:
                                            return "rq-discharge-low-level-border";

                                        case 36:
                                            return "rq-discharge-cease-to-flow-level";

                                        case 76:
                                            return "rq-discharge-wxt-4ma-value";

                                        case 80:
                                            return "rq-discharge-level";

                                        case 144:
                                            return "rq-discharge-k-value";

                                        case 208:
                                            return "rq-discharge-area";

                                        case 308:
                                            return "rq-discharge-lm-limit-value";

                                        case 312:
                                            return "rq-discharge-lm-hysteresis";

                                        case 296:
                                            return "rq-discharge-area-correction";

                                        #endregion rq-hd-schema-device-additional

                                        #region generic-hd-schema-device-additional

                                        // #region lines do not split the switch. The generic-hd
                                        // cases below share one switch with the rq cases above, so
                                        // C# rejects any distance used in both.
                                        case 4:
                                            return "rq-analog-in-2.5v-input-span";

                                        // Distance 0 is address 520, the HD20 long base itself.
                                        // Address 520 has no byte case, so it reaches this key.
                                        case 0:
                                            return "rq-analog-in-input-value-0v";

                                        case 64:
                                            return "rq-analog-in-input-span";

                                        case 16:
                                            return "rq-discharge-external-adjustment-value";

                                        case 68:
                                            return "rq-discharge-minimum-velocity";

                                        case 72:
                                            return "rq-discharge-maximum-velocity";

                                        case 56:
                                            return "rq-discharge-stop-replace-value";

                                        case 60:
                                            return "rq-discharge-stop-velocity-wll";

                                        case 12:
                                            return "rq-analog-out-iout1-aux-span";

                                        case 8:
                                            return "rq-analog-out-iout1-aux-4ma-value";

                                        case 32:
                                            return "rq-analog-out-iout2-level-span";

                                        case 28:
                                            return "rq-analog-out-iout2-level-4ma-value";

                                        case 304:
                                            return "rq-analog-out-iout3-max-velocity";

                                        case 316:
                                            return "rq-analog-out-iout4-max-velocity";

                                        case 288:
                                            return "rq-analog-out-iout4-max-discharge";

                                        case 280:
                                            return "rq-analog-out-max-q-mp";

                                        case 52:
                                            return "RX_SCAN_ENTFERNUNGSHOCHZAHL";

                                        case 24:
                                            return "RX_CALIBINPUTS_INPUTSPAN";

                                        case 44:
                                            return "RX_INCLINATION_KALTEMPERATURNEIGUNG";

                                        case 272:
                                            return "RX_SELFCHECK_SPANNE";

                                        case 320:
                                            return "RX_SELFCHECK_NEIGUNGSTOLERANZ";

                                        // 328 is the largest HD20 long distance, so this table
                                        // covers addresses 520 to 848. The byte table has no case
                                        // in that range, so none of these long keys is hidden.
                                        case 328:
                                            return "RX_VEGA_EINBAUTIEFE";

                                            #endregion generic-hd-schema-device-additional
                                    }

                                    // The breaks here leave the device switch without returning.
                                    // The address then goes on to the shared system switch at the
                                    // end of the method.
                                    break;
                            }

                            // Ends the byte switch after the long switch missed. The break that
                            // follows then ends the raw-address switch.
                            break;
                    }

                    // Ends the HD20 branch. Control continues at the shared system switch with the
                    // address unchanged.
                    break;
                #endregion HD20

                #region MRL1 MRL2
                // Both MRL type IDs enter one branch. The device type is checked again only deep
                // inside, after the shared byte and long tables have missed.
                case DeviceConstants.DEV_BYTE_MRL6: //MRL1
                case DeviceConstants.DEV_BYTE_MRL7: //MRL2
                    // MRL1 and MRL2 share the command and byte tables. Differences between the two
                    // are handled in the nested switch on devicetypeid further down.
                    switch (address)
                    {
                        #region generic-mrl-schema

                        // Clear index for System Commands and SerialNumber
                        case 65504:
                            // 65504 and 65520 give these same two keys in the MAE, MRL3 and SPA
                            // branches too.
                            return "generic-measurement-table-adjustment";

                        case 65520:
                            return "generic-measurement-table-test";

                        #endregion generic-mrl-schema

                        #region rq-mrl-schema

                        // 65327 gives mrl-view on MRL1, MRL2 and MRL3, but the MAE branch has no
                        // case for it. On MAE the address misses the byte, long and system tables
                        // and ends as NOT_SET.
                        case 65327:
                            return "mrl-view";

                        // 65313 to 65315 return the same three keys in the MAE and MRL3 branches.
                        case 65313:
                            return "mrl-inspection-start-process";

                        case 65314:
                            return "LOGGER_COMMAND_CALIBRATEWITHBOARD";

                        case 65315:
                            return "LOGGER_COMMAND_TESTWITHADDITIONALBOARD";

                        #endregion rq-mrl-schema

                        default:
                            // MRL1 and MRL2 both use a byte-device base of 60, so address 1960
                            // gives 1900, which is "generic-measurement-table-unit".
                            result = address - position_byte_device;

                            switch (result)
                            {
                                #region rq-mrl-schema

                                // Address 227 gives 167, mrl-station-name, on both MRL models. MAE
                                // and MRL3 keep that key at distance 301, which is address 361.
                                case 167:
                                    return "mrl-station-name";

                                // Distance 1, address 61, is mrl-measurements-max-number in the
                                // MRL, MAE and MRL3 branches alike, because all of them use byte
                                // base 60 and distance 1.
                                case 1:
                                    return "mrl-measurements-max-number";

                                case 6:
                                    return "mrl-aux-measurements-max-number";

                                // Distance 4400 is address 4460. The byte table reaches past 4400
                                // because the MRL long bases start at 6640 and 10800, well above
                                // these byte keys.
                                case 4400:
                                    return "generic-measurement-table-function";

                                case 200:
                                    return "generic-measurement-table-identifier";

                                case 1900:
                                    return "generic-measurement-table-unit";

                                case 4100:
                                    return "generic-measurement-table-decimals";

                                case 4200:
                                    return "generic-measurement-table-s-typ";

                                case 10:
                                    return "generic-measurement-table-s-num";

                                case 4300:
                                    return "generic-measurement-table-s-mea";

                                case 2600:
                                    return "generic-measurement-table-s-add";

                                case 2950:
                                    return "generic-measurement-table-limit";

                                case 3050:
                                    return "generic-measurement-table-messages";

                                case 4516:
                                    return "mrl-messages-table-message";

                                case 4533:
                                    return "mrl-messages-table-recipient";

                                case 5013:
                                    return "mrl-messages-table-subject";

                                case 6293:
                                    return "mrl-messages-table-content";

                                case 3150:
                                    return "mrl-messages-table-switch";

                                case 4500:
                                    return "mrl-messages-table-hold";

                                // The modem and network keys use distances 9870 to 10626, which
                                // are addresses 9930 to 10686. On MRL1 these lie above the 6640
                                // long base, but once a byte case matches, the long table is not
                                // tried.
                                case 10591:
                                    return "mrl-modem-functionality";

                                case 10601:
                                    return "mrl-background-function";

                                case 9870:
                                    return "mrl-ip-call-server";

                                case 10609:
                                    return "mrl-net-type";

                                case 10600:
                                    return "MRL_MODEM_CONFIG_MODEMUSESSWITCH";

                                case 3271:
                                    return "mrl-foreign-operator-mcc-mnc";

                                case 10608:
                                    return "mrl-operator-select";

                                case 9950:
                                    return "mrl-apn-address";

                                case 9990:
                                    return "mrl-apn-username";

                                case 10030:
                                    return "mrl-apn-password";

                                case 10070:
                                    return "mrl-custom-command-1";

                                case 10110:
                                    return "mrl-custom-command-2";

                                // 39290 is the one byte distance far above the rest. It is address
                                // 39350 on both models.
                                case 39290:
                                    return "mrl-power-lan";

                                case 10619:
                                    return "mrl-power-mee";

                                case 10611:
                                    return "mrl-time-source";

                                case 9910:
                                    return "mrl-ntp-server";

                                case 10621:
                                    return "MRL_NTP_ACCESS";

                                case 10602:
                                    return "mrl-target-server-type-1";

                                case 10603:
                                    return "mrl-target-server-type-2";

                                case 10604:
                                    return "mrl-target-server-type-3";

                                case 10617:
                                    return "mrl-target-server-type-4";

                                case 10613:
                                    return "mrl-content-1";

                                case 10614:
                                    return "mrl-content-2";

                                case 10615:
                                    return "mrl-content-3";

                                case 10616:
                                    return "mrl-content-4";

                                // FTP server names for 1 to 3 step by 80 (8910, 8990, 9070), and
                                // number 4 jumps to 10310. User names, passwords and directories
                                // follow the same pattern, starting 240, 260 and 280 higher.
                                case 8910:
                                    return "mrl-ftp-server-name-1";

                                case 8990:
                                    return "mrl-ftp-server-name-2";

                                case 9070:
                                    return "mrl-ftp-server-name-3";

                                case 10310:
                                    return "mrl-ftp-server-name-4";

                                case 9150:
                                    return "mrl-ftp-user-name-1";

                                case 9230:
                                    return "mrl-ftp-user-name-2";

                                case 9310:
                                    return "mrl-ftp-user-name-3";

                                case 10390:
                                    return "mrl-ftp-user-name-4";

                                case 9170:
                                    return "mrl-ftp-password-1";

                                case 9250:
                                    return "mrl-ftp-password-2";

                                case 9330:
                                    return "mrl-ftp-password-3";

                                case 10410:
                                    return "mrl-ftp-password-4";

                                case 9190:
                                    return "mrl-ftp-directory-1";

                                case 9270:
                                    return "mrl-ftp-directory-2";

                                case 9350:
                                    return "mrl-ftp-directory-3";

                                case 10430:
                                    return "mrl-ftp-directory-4";

                                case 10605:
                                    return "mrl-ftp-mode-1";

                                case 10606:
                                    return "mrl-ftp-mode-2";

                                case 10607:
                                    return "mrl-ftp-mode-3";

                                case 10620:
                                    return "mrl-ftp-mode-4";

                                // HTTP server names step by 160 from 9390 for 1 to 3, with number
                                // 4 at 10470. The paths sit 80 above each server name.
                                case 9390:
                                    return "mrl-http-server-name-1";

                                case 9550:
                                    return "mrl-http-server-name-2";

                                case 9710:
                                    return "mrl-http-server-name-3";

                                case 10470:
                                    return "mrl-http-server-name-4";

                                case 9470:
                                    return "mrl-http-path-1";

                                case 9630:
                                    return "mrl-http-path-2";

                                case 9790:
                                    return "mrl-http-path-3";

                                case 10550:
                                    return "mrl-http-path-4";

                                case 10623:
                                    return "MRL_DATA_TRANSMISSION_ACCESS_1";

                                case 10624:
                                    return "MRL_DATA_TRANSMISSION_ACCESS_2";

                                case 10625:
                                    return "MRL_DATA_TRANSMISSION_ACCESS_3";

                                case 10626:
                                    return "MRL_DATA_TRANSMISSION_ACCESS_4";

                                case 10150:
                                    return "mrl-email-smtp";

                                case 10190:
                                    return "mrl-sender";

                                case 10130:
                                    return "mrl-username";

                                // 10130 and 10230 both give "mrl-username", and 10170 and 10270
                                // both give "mrl-password". Both items then share a key.
                                case 10230:
                                    return "mrl-username";

                                case 10170:
                                    return "mrl-password";

                                case 10270:
                                    return "mrl-password";

                                case 10610:
                                    return "MRL_MODEM_EMAILSMTP_SSL_TLS";

                                case 10618:
                                    return "MRL_MODEM_EXTERNAL_DATACOUPLING";

                                case 3901:
                                    return "mrl-sommerxf-starts-with-bom";

                                case 3907:
                                    return "mrl-exposure-lock";

                                case 3908:
                                    return "mrl-lcd-contrast";

                                // The four table keys are 128 apart, from 2388 to 2772. MAE uses
                                // the same 128 step from 24200, and MRL3 keeps these keys in its
                                // long table from 2004.
                                case 2388:
                                    return "mrl-a-table-x";

                                case 2516:
                                    return "mrl-a-table-y";

                                case 2644:
                                    return "mrl-b-table-x";

                                case 2772:
                                    return "mrl-b-table-y";

                                case 3912:
                                    return "mrl-extended-supply";

                                case 3911:
                                    return "mrl-switch-usage";

                                case 3914:
                                    return "mrl-adc-conversion-rate";

                                case 3910:
                                    return "mrl-adc-filter";

                                case 3909:
                                    return "mrl-an3-type";

                                case 3913:
                                    return "mrl-an4-type";

                                // 8856, address 8916, gives mrl-switch on both models. MRL2's
                                // model switch uses 8858 to 8865 for its own keys, except 8864,
                                // which is in this shared table.
                                case 8856:
                                    return "mrl-switch";

                                case 8857:
                                    return "mrl-solar-nightshutdown";

                                case 8866:
                                    return "MRL_COM2_PROTOCOL_MO_INFORMATION";

                                case 8864:
                                    return "generic-rs-485-2-protocol-wake-up-sequence";

                                #endregion rq-mrl-schema

                                default:
                                    // Byte distances that missed come here with the model's long
                                    // base: 6640 on MRL1 and 10800 on MRL2. Equal distances then
                                    // mean equal keys on both models.
                                    result = address - position_long_device;

                                    switch (result)
                                    {
                                        #region generic-mrl-schema

                                        case 112:
                                            return "mrl-storage-interval";

                                        case 440:
                                            return "generic-measurement-table-scale";

                                        case 840:
                                            return "generic-measurement-table-offset";

                                        case 160:
                                            return "MRL_STORAGEINTERVALTABLE_INTERVAL";

                                        case 2448:
                                            return "mrl-standby-start-time";

                                        case 2444:
                                            return "mrl-standby-duration";

                                        case 2568:
                                            return "mrl-standby-start-time-second";

                                        case 2564:
                                            return "mrl-standby-duration-second";

                                        case 2508:
                                            return "mrl-ip-call-port";

                                        case 2476:
                                            return "mrl-ip-call-interval";

                                        case 2572:
                                            return "mrl-transmission-file-size";

                                        case 2516:
                                            return "mrl-sim-pin";

                                        // 27116 is far above the other long distances. It is
                                        // address 33756 on MRL1 and 37916 on MRL2.
                                        case 27116:
                                            return "mrl-warm-up-lan";

                                        case 2544:
                                            return "mrl-warm-up-mee";

                                        case 2576:
                                            return "mrltcp-timeout";

                                        case 2520:
                                            return "mrl-time-zone";

                                        case 2480:
                                            return "mrl-synchronization-time";

                                        case 2512:
                                            return "mrl-ntp-port";

                                        // Data-transmission intervals 1 to 3 step by 8 from 2452,
                                        // with number 4 at 2548. Each offset key sits 4 above its
                                        // interval.
                                        case 2452:
                                            return "mrl-data-transmission-interval-1";

                                        case 2460:
                                            return "mrl-data-transmission-interval-2";

                                        case 2468:
                                            return "mrl-data-transmission-interval-3";

                                        case 2548:
                                            return "mrl-data-transmission-interval-4";

                                        case 2456:
                                            return "mrl-data-transmission-offset-1";

                                        case 2464:
                                            return "mrl-data-transmission-offset-2";

                                        case 2472:
                                            return "mrl-data-transmission-offset-3";

                                        case 2552:
                                            return "mrl-data-transmission-offset-4";

                                        // FTP ports 1 to 3 are 2484, 2488 and 2492, with port 4 at
                                        // 2556. HTTP ports continue the run from 2496, with port 4
                                        // at 2560.
                                        case 2484:
                                            return "mrl-ftp-port-1";

                                        case 2488:
                                            return "mrl-ftp-port-2";

                                        case 2492:
                                            return "mrl-ftp-port-3";

                                        case 2556:
                                            return "mrl-ftp-port-4";

                                        case 2496:
                                            return "mrl-http-port-1";

                                        case 2500:
                                            return "mrl-http-port-2";

                                        case 2504:
                                            return "mrl-http-port-3";

                                        case 2560:
                                            return "mrl-http-port-4";

                                        case 2528:
                                            return "mrl-port";

                                        case 2532:
                                            return "MRL_MODEM_EXTERNAL_DATATRANSMISSIONINTERVAL";

                                        case 2540:
                                            return "MRL_MODEM_EXTERNAL_DATATRANSMISSIONOFFSET";

                                        case 136:
                                            return "mrl-block-size-data-load";

                                        case 140:
                                            return "mrl-internal-low-volt-disconnect";

                                        // 140 and 2112 both give the same key.
                                        case 2112:
                                            return "mrl-internal-low-volt-disconnect";

                                        case 132:
                                            return "mrl-lcd-brightness";

                                        case 144:
                                            return "mrl-wind-speed-measurement-duration";

                                        case 104:
                                            return "mrl-sum-reset-time";

                                        case 128:
                                            return "mrl-occasional-storage-interval";

                                        case 96:
                                            return "mrl-sync-date-last";

                                        case 100:
                                            return "mrl-sync-time-last";

                                        case 152:
                                            return "MRL_TIME_MEASUREMENTINTERVAL_RS485";

                                        case 156:
                                            return "MRL_TIME_MEASUREMENTINTERVAL_SDI12";

                                        case 148:
                                            return "mrl-logger-reboot-time";

                                        case 124:
                                            return "generic-warm-up-time";

                                        case 2108:
                                            return "mrl-warm-up-time-camera";

                                        #endregion generic-mrl-schema

                                        #region rq-mrl-schema

                                        // On MRL1 this is address 6808, and on MRL2 it is address
                                        // 10968.
                                        case 168:
                                            return "generic-rs-485-2-protocol-prefix-holdback";

                                        case 364:
                                            return "mrl-inspection-nominal-values-1";

                                        case 316:
                                            return "mrl-inspection-nominal-values-2";

                                        #endregion rq-mrl-schema

                                        // A long distance of 0 means the address sits exactly at
                                        // the long-device base.
                                        case 0:
                                            return "LOGGER_ADCCALIBRATION_TABLE_KAL_VALUE";

                                        // This is reached only when neither shared MRL table
                                        // matched. It then tries the model-specific keys, and it
                                        // uses the byte distance again, not the long one.
                                        default:

                                            switch (devicetypeid)
                                            {
                                                case DeviceConstants.DEV_BYTE_MRL6:
                                                    // MRL1 computes address − 60 again, which gives the
                                                    // same byte distance the shared table already tried.
                                                    // It is now matched against the MRL1-only cases.
                                                    result = address - position_byte_device;
                                                    switch (result)
                                                    {
                                                        #region MRL1

                                                        case 4:
                                                            return "mrl-min-hold-on-message";

                                                        case 5:
                                                            return "mrl-max-hold-on-message";

                                                        // Address 6612 gives 6552 here. Its system long
                                                        // distance is also 52 (6612 − 6560), which would
                                                        // give SYSTEM_HOLDCOMMANDER, but this return comes
                                                        // first.
                                                        case 6552:
                                                            return "mrl-hold-commander";

                                                        case 8758:
                                                            return "mrl-x20-reset";

                                                        case 3915:
                                                            return "mrl-5-12v-sensor-supply";

                                                        case 3902:
                                                            return "MRL_DOUBLESENSORSUPPLY";

                                                        // Distance 3, address 63, gets this far because the
                                                        // shared tables miss it: the shared byte table has
                                                        // no case 3, and 63 − 6640 is negative.
                                                        case 3:
                                                            return "MRL_USBSUPPLYLIMIT";

                                                        case 8853:
                                                            return "MRL_PINGBAR";

                                                        case 3916:
                                                            return "MRL_USESSL";

                                                        case 3917:
                                                            return "MRL_LTEMODEM";

                                                        case 3918:
                                                            return "MRL_MITVERGANGENHEIT";

                                                        case 3903:
                                                            return "MRL_HARDWARE_GEM_B00";

                                                        case 3919:
                                                            return "MRL_ZEICHENSATZANPASSUNG";

                                                            #endregion MRL1
                                                    }

                                                    // An MRL1 address that misses here leaves through
                                                    // the breaks below and reaches the shared system
                                                    // switch.
                                                    break;

                                                case DeviceConstants.DEV_BYTE_MRL7:
                                                    // 65492 is checked as a raw address for MRL2 only.
                                                    // For MRL1 it falls through to the system switch,
                                                    // which has no case for it.
                                                    if (address == 65492)
                                                        return "mrl-sdi-12-transparency";

                                                    // The same distance can mean different things on the
                                                    // two models. For example, 3915 is
                                                    // "mrl-5-12v-sensor-supply" on MRL1 but
                                                    // "mrl-5v-sensor-supply" on MRL2.
                                                    result = address - position_byte_device;
                                                    switch (result)
                                                    {
                                                        #region MRL2

                                                        case 4:
                                                            return "mrl-min-hold-on-message";

                                                        case 5:
                                                            return "mrl-max-hold-on-message";

                                                        // Address 10772 gives 10712, mrl-hold-commander. As
                                                        // on MRL1, this address is 28 below the device long
                                                        // base and 52 above the system long base, where
                                                        // SYSTEM_HOLDCOMMANDER would otherwise match.
                                                        case 10712:
                                                            return "mrl-hold-commander";

                                                        // mrl-x20-reset is at 8758 on MRL1 and at 8859 here.
                                                        // The same key has a different distance on each
                                                        // model.
                                                        case 8859:
                                                            return "mrl-x20-reset";

                                                        case 3915:
                                                            return "mrl-5v-sensor-supply";

                                                        // 3900 gives mrl-12v-sensor-supply on MRL2 only. On
                                                        // MRL1, address 3960 misses the shared tables, the
                                                        // model switch and the system tables, and ends as
                                                        // NOT_SET.
                                                        case 3900:
                                                            return "mrl-12v-sensor-supply";

                                                        case 3:
                                                            return "MRL_USBSUPPLYLIMIT";

                                                        case 8853:
                                                            return "MRL_PINGBAR";

                                                        case 8854:
                                                            return "MRL_USESSL";

                                                        case 8855:
                                                            return "MRL_LTEMODEM";

                                                        case 8858:
                                                            return "MRL_MITVERGANGENHEIT";

                                                        case 8860:
                                                        // 8860 and 37532 give the same key.
                                                        case 37532:
                                                            return "MRL_ZEICHENSATZANPASSUNG";

                                                        case 8861:
                                                            return "MRL_CAMERATYPE";

                                                        case 8862:
                                                            return "MRL_RESOLUTION";

                                                        case 8863:
                                                            return "MRL_MODEMAUSFALLMELDUNG";

                                                        case 8865:
                                                            return "MRL_GPRSPRUEFUNG";

                                                            #endregion MRL2
                                                    }

                                                    // Ends the MRL2 model cases. Any address that misses
                                                    // here continues through the breaks to the system
                                                    // switch.
                                                    break;
                                            }

                                            break;
                                    }

                                    break;
                            }

                            break;
                    }

                    // End of the MRL branch. Addresses that no MRL table matched go on to the
                    // shared system switch.
                    break;
                #endregion MRL1 MRL2

                #region MAE
                case DeviceConstants.DEV_BYTE_MAE: //MAE
                    // This command switch has no default branch. Unmatched addresses fall into the
                    // byte table below, then the long table, and only after that into the system
                    // switch.
                    switch (address)
                    {
                        #region generic-mae-schema

                        // Clear index for System Commands and SerialNumber
                        case 65504:
                            return "generic-measurement-table-adjustment";

                        case 65520:
                            return "generic-measurement-table-test";

                        // 65492 gives mrl-digital-output-test on MAE, while MRL2 and MRL3 return
                        // mrl-sdi-12-transparency for it. The key follows the device branch.
                        case 65492:
                            return "mrl-digital-output-test";

                        #endregion generic-mae-schema

                        #region rq-mae-schema

                        case 65313:
                            return "mrl-inspection-start-process";

                        case 65314:
                            return "LOGGER_COMMAND_CALIBRATEWITHBOARD";

                        case 65315:
                            return "LOGGER_COMMAND_TESTWITHADDITIONALBOARD";

                        case 65316:
                            return "MAE_COMMAND_TESTALLINTERFACES";

                        case 65317:
                            return "MAE_COMMAND_FEHLERSUCHE";

                        case 65319:
                            return "SYSTEM_COMMAND_CALIB_OUTPUTS_CALIBRATE";

                        // Because 65491 is listed here, MAE returns
                        // generic-analog-out-simulate-current for it. HD20 uses the same address
                        // for rq-discharge-simulation-rq.
                        case 65491:
                            return "generic-analog-out-simulate-current";

                        case 65320:
                            return "MAE_COMMAND_TESTDIGITALOUTPUTS";

                            #endregion rq-mae-schema
                    }

                    // With the MAE byte base of 60, address 361 gives 301, which is
                    // "mrl-station-name".
                    result = address - position_byte_device;
                    switch (result)
                    {
                        #region generic-mae-schema

                        case 301:
                            return "mrl-station-name";

                        // Distance 1 is address 61. Addresses 0 to 59 give negative distances here
                        // and in the long switch, so they end in the system tables; address 13,
                        // for example, gives generic-language.
                        case 1:
                            return "mrl-measurements-max-number";

                        case 113:
                            return "mrl-aux-measurements-max-number";

                        case 9396:
                            return "generic-measurement-table-function";

                        case 334:
                            return "generic-measurement-table-identifier";

                        case 2017:
                            return "generic-measurement-table-unit";

                        case 9000:
                            return "generic-measurement-table-decimals";

                        case 9099:
                            return "generic-measurement-table-s-typ";

                        case 4:
                            return "generic-measurement-table-s-num";

                        case 9297:
                            return "generic-measurement-table-s-mea";

                        case 2710:
                            return "generic-measurement-table-s-add";

                        #endregion generic-mae-schema

                        #region rq-mae-schema

                        case 8000:
                            return "mrl-sommerxf-starts-with-bom";

                        // ($23E0) MAE,general - Messtabelle C;
                        case 24200:
                            // Only the block from 24200 to 24584 reaches past 22200, which is the
                            // byte distance of the long base. Those addresses would be long
                            // distances 2000 to 2384, where the MAE long switch has no case, so no
                            // long key is hidden.
                            return "mrl-a-table-x";

                        case 24328:
                            return "mrl-a-table-y";

                        case 24456:
                            return "mrl-b-table-x";

                        case 24584:
                            return "mrl-b-table-y";

                        // The eight analog-input signal-type keys use consecutive distances 8018
                        // to 8025, which are addresses 8078 to 8085.
                        case 8018:
                            return "mrl-ain-signal-type-1";

                        case 8019:
                            return "mrl-ain-signal-type-2";

                        case 8020:
                            return "mrl-ain-signal-type-3";

                        case 8021:
                            return "mrl-ain-signal-type-4";

                        case 8022:
                            return "mrl-ain-signal-type-5";

                        case 8023:
                            return "mrl-ain-signal-type-6";

                        case 8024:
                            return "mrl-ain-signal-type-7";

                        case 8025:
                            return "mrl-ain-signal-type-8";

                        case 8008:
                            return "mrl-sensor-supply-sw2";

                        case 8009:
                            return "mrl-sensor-supply-12v-14v";

                        case 8003:
                            return "mrl-12v-or-14v";

                        case 8010:
                            return "mrl-5v-sensor-supply";

                        case 8011:
                            return "mrl-sensor-reference-2.5v";

                        case 8017:
                            return "mrl-external-sensor-supply";

                        case 8060:
                            return "MRL_SENSOR_SUPPLY_RS485_2";

                        case 8061:
                            return "MRL_SENSOR_SUPPLY_SDI12";

                        case 8012:
                            return "mrl-adc-conversion-rate";

                        case 8007:
                            return "mrl-adc-filter";

                        case 3997:
                            return "mrl-analog-output-identifier";

                        case 9495:
                            return "mrl-analog-output-status";

                        case 103:
                            return "mrl-analog-output-measurement-channel-number";

                        case 4021:
                            return "mrl-digital-output-identifier";

                        case 9505:
                            return "mrl-digital-output-status";

                        case 107:
                            return "mrl-digital-output-measurement-channel-number";

                        case 8026:
                            return "mrl-digital-output-limit-type";

                        case 8054:
                            return "mrl-digital-output-quanity-per-impuls";

                        case 8032:
                            return "mrl-digital-output-min-impulse-width";

                        case 8044:
                            return "mrl-digital-output-output";

                        case 8016:
                            return "generic-rs-485-port-baud-rate";

                        case 8006:
                            return "generic-rs-485-port-parity-stop-bits";

                        case 9511:
                            return "MRL_COM2_PROTOCOL_MO_OUTPUT_PROTOCOL";

                        // 8153 and 8154 both give generic-rs-485-2-protocol-measurement-output, so
                        // two MAE items can carry this key.
                        case 8153:
                        case 8154:
                            return "generic-rs-485-2-protocol-measurement-output";

                        case 8156:
                            return "generic-rs-485-2-protocol-information";

                        case 114:
                            return "mrl-output-delay";

                        case 8155:
                            return "generic-rs-485-2-protocol-wake-up-sequence";

                        // Distance 300 is address 360. Address 225 gives byte distance 165, which
                        // has no MAE case, so it reaches the system byte case 225 with the same
                        // key. MAE returns this key for both 360 and 225.
                        case 300:
                            return "SYSTEM_SDI12_SLAVE_SENSORADDRESS";

                        case 8004:
                            return "SYSTEM_SDI12_SLAVE_M_RESPONSE";

                        case 115:
                            return "MRL_ANZAHLMESSWERTEPROSTRING";

                        case 8001:
                            return "MAE_COUNTERFLANKE";

                        case 8002:
                            return "MAE_BT5ADDONBOARD";

                        #endregion rq-mae-schema
                    }

                    // With the MAE long base of 22260, address 22360 gives 100, which is
                    // "mrl-storage-interval".
                    result = address - position_long_device;
                    // Reached only when the byte switch found no case. MAE long distances run from
                    // 0 to 1580.
                    switch (result)
                    {
                        #region generic-mae-schema

                        case 100:
                            return "mrl-storage-interval";

                        case 572:
                            return "generic-measurement-table-scale";

                        case 968:
                            return "generic-measurement-table-offset";

                        case 112:
                            return "mrl-block-size-data-load";

                        case 116:
                            return "mrl-internal-low-volt-disconnect";

                        case 92:
                            return "mrl-sum-reset-time";

                        case 108:
                            return "mrl-occasional-storage-interval";

                        case 84:
                            return "mrl-sync-date-last";

                        case 88:
                            return "mrl-sync-time-last";

                        case 120:
                            return "mrl-wind-speed-measurement-duration";

                        case 564:
                            return "generic-warm-up-time";

                        #endregion generic-mae-schema

                        #region rq-mae-schema

                        case 1540:
                            return "mrl-analog-output-4ma-value";

                        case 1524:
                            return "mrl-analog-output-4-20ma-span";

                        case 1556:
                            return "mrl-digital-output-limit-value";

                        case 1580:
                            return "mrl-digital-output-hysteresis";

                        case 124:
                            return "generic-rs-485-port-minimum-response-time";

                        // 164 here and 168 on MRL3 both mean address 22424, because the MRL3 long
                        // base is 4 lower than MAE's.
                        case 164:
                            return "generic-rs-485-2-protocol-prefix-holdback";

                        case 480:
                            return "mrl-inspection-nominal-values-1";

                        case 400:
                            return "mrl-inspection-nominal-values-2";

                        case 1364:
                            return "mrl-inspection-nominal-values-3";

                        case 1444:
                            return "mrl-inspection-nominal-values-4";

                        // (0030 - 0x2BA0) MAE,procedure - Output
                        case 0:
                            // Distance 0 is address 22260, the MAE long base. MRL3 returns the
                            // same key for 22260 through its distance 4.
                            return "LOGGER_ADCCALIBRATION_TABLE_KAL_VALUE";

                        // The output-calibration keys here use 128 to 156. HD20 has the same keys
                        // in its byte table at 436 to 464, and UH and SWA10 have some of them in
                        // their long tables from 80 up.
                        case 128:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_VALUE";

                        case 132:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_VALUE";

                        case 144:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_VALUE";

                        case 148:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_VALUE";

                        case 136:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_SPAN";

                        case 140:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_SPAN";

                        case 152:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT3_DIGITS_SPAN";

                        case 156:
                            return "SYSTEM_CALIB_OUTPUTS_IOUT4_DIGITS_SPAN";

                            #endregion rq-mae-schema
                    }

                    // No MAE table matched. Address 22180, for example, leaves here and becomes
                    // system long distance 0.
                    break;
                #endregion MAE

                #region MRL3
                // MRL3 checks raw addresses, then byte base 60, then long base 22256, and then the
                // system tables with system long base 22180.
                case DeviceConstants.DEV_BYTE_MRL8:
                    // Like MAE, there is no default branch. The three lookups run one after
                    // another and stop at the first return.
                    switch (address)
                    {
                        #region generic-mrl-schema

                        // Clear index for System Commands and SerialNumber
                        case 65504:
                            return "generic-measurement-table-adjustment";

                        case 65520:
                            return "generic-measurement-table-test";

                        #endregion generic-mrl-schema

                        #region rl-mrl-schema

                        // Unlike MRL2, MRL3 checks 65492 in its raw-address switch, so it is
                        // matched before any table.
                        case 65492:
                            return "mrl-sdi-12-transparency";

                        case 65328:
                            return "MRL_EXTERNAL_PROTOCOL_COMMAND_TESTDATA";

                        case 65329:
                            return "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_1";

                        case 65330:
                            return "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_2";

                        case 65331:
                            return "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_3";

                        case 65332:
                            return "MRL_EXTERNAL_PROTOCOL_COMMAND_TEST_4";

                        case 65327:
                            return "mrl-view";

                        case 65313:
                            return "mrl-inspection-start-process";

                        case 65314:
                            return "LOGGER_COMMAND_CALIBRATEWITHBOARD";

                        case 65315:
                            return "LOGGER_COMMAND_TESTWITHADDITIONALBOARD";

                            #endregion rl-mrl-schema
                    }

                    // Many distances match MAE's layout, but not all of them (s-mea is 9198 here
                    // and 9297 on MAE). The two tables cannot be merged.
                    result = address - position_byte_device;
                    // Byte distances here reach 27952, address 28012, which lies past the long
                    // base 22256. Such an address is claimed by this switch before its long
                    // distance is tried.
                    switch (result)
                    {
                        #region generic-mrl-schema

                        case 301:
                            return "mrl-station-name";

                        case 1:
                            return "mrl-measurements-max-number";

                        case 113:
                            return "mrl-aux-measurements-max-number";

                        case 9396:
                            return "generic-measurement-table-function";

                        case 334:
                            return "generic-measurement-table-identifier";

                        case 2017:
                            return "generic-measurement-table-unit";

                        case 9000:
                            return "generic-measurement-table-decimals";

                        case 9099:
                            return "generic-measurement-table-s-typ";

                        case 4:
                            return "generic-measurement-table-s-num";

                        case 9198:
                            return "generic-measurement-table-s-mea";

                        case 2710:
                            return "generic-measurement-table-s-add";

                        // 23804 is address 23864, which would be long distance 1608. MRL3 has no
                        // long case there, so no long key is hidden.
                        case 23804:
                            return "generic-measurement-table-limit";

                        case 27000:
                            return "generic-measurement-table-messages";

                        case 9609:
                            return "mrl-messages-table-message";

                        case 4076:
                            return "mrl-messages-table-recipient";

                        case 9625:
                            return "mrl-messages-table-subject";

                        case 4556:
                            return "mrl-messages-table-content";

                        case 27396:
                            return "mrl-messages-table-switch";

                        // 117 gives mrl-messages-table-hold here. The MRL1/MRL2 table has that key
                        // at 4500.
                        case 117:
                            return "mrl-messages-table-hold";

                        case 19970:
                            return "mrl-modem-functionality";

                        case 19988:
                            return "mrl-net-type";

                        case 27884:
                            return "mrl-foreign-operator-mcc-mnc";

                        case 19987:
                            return "mrl-operator-select";

                        case 19310:
                            return "mrl-apn-address";

                        case 19350:
                            return "mrl-apn-username";

                        case 19390:
                            return "mrl-apn-password";

                        case 19430:
                            return "mrl-custom-command-1";

                        case 19470:
                            return "mrl-custom-command-2";

                        case 19999:
                            return "mrl-power-lan";

                        case 20000:
                            return "mrl-power-mee";

                        case 19981:
                            return "mrl-target-server-type-1";

                        case 19982:
                            return "mrl-target-server-type-2";

                        case 19983:
                            return "mrl-target-server-type-3";

                        case 20008:
                            return "mrl-target-server-type-4";

                        case 19991:
                            return "mrl-content-1";

                        case 19993:
                            return "mrl-content-2";

                        case 19994:
                            return "mrl-content-3";

                        case 20007:
                            return "mrl-content-4";

                        // FTP server names step by 80 for 1 to 3, from 18210, with number 4 at
                        // 19670. User names, passwords and directories step by 100 from 18450,
                        // 18470 and 18510.
                        case 18210:
                            return "mrl-ftp-server-name-1";

                        case 18290:
                            return "mrl-ftp-server-name-2";

                        case 18370:
                            return "mrl-ftp-server-name-3";

                        case 19670:
                            return "mrl-ftp-server-name-4";

                        case 18450:
                            return "mrl-ftp-user-name-1";

                        case 18550:
                            return "mrl-ftp-user-name-2";

                        case 18650:
                            return "mrl-ftp-user-name-3";

                        case 19750:
                            return "mrl-ftp-user-name-4";

                        case 18470:
                            return "mrl-ftp-password-1";

                        case 18570:
                            return "mrl-ftp-password-2";

                        case 18670:
                            return "mrl-ftp-password-3";

                        case 19770:
                            return "mrl-ftp-password-4";

                        case 18510:
                            return "mrl-ftp-directory-1";

                        case 18610:
                            return "mrl-ftp-directory-2";

                        case 18710:
                            return "mrl-ftp-directory-3";

                        case 19810:
                            return "mrl-ftp-directory-4";

                        case 19984:
                            return "mrl-ftp-mode-1";

                        case 19985:
                            return "mrl-ftp-mode-2";

                        case 19986:
                            return "mrl-ftp-mode-3";

                        case 19992:
                            return "mrl-ftp-mode-4";

                        case 18750:
                            return "mrl-http-server-name-1";

                        case 18910:
                            return "mrl-http-server-name-2";

                        case 19070:
                            return "mrl-http-server-name-3";

                        case 19850:
                            return "mrl-http-server-name-4";

                        // HTTP authentication switches use 20009 to 20012. Basic user names step
                        // by 60 from 20013, and basic passwords step by 60 from 20033.
                        case 20009:
                            return "mrl-network-http-authentication-1";

                        case 20010:
                            return "mrl-network-http-authentication-2";

                        case 20011:
                            return "mrl-network-http-authentication-3";

                        case 20012:
                            return "mrl-network-http-authentication-4";

                        case 20013:
                            return "mrl-http-basic-user-name-1";

                        case 20073:
                            return "mrl-http-basic-user-name-2";

                        case 20133:
                            return "mrl-http-basic-user-name-3";

                        case 20193:
                            return "mrl-http-basic-user-name-4";

                        case 20033:
                            return "mrl-http-basic-password-1";

                        case 20093:
                            return "mrl-http-basic-password-2";

                        case 20153:
                            return "mrl-http-basic-password-3";

                        case 20213:
                            return "mrl-http-basic-password-4";

                        case 18830:
                            return "mrl-http-path-1";

                        case 18990:
                            return "mrl-http-path-2";

                        case 19150:
                            return "mrl-http-path-3";

                        case 19930:
                            return "mrl-http-path-4";

                        case 20003:
                            return "MRL_DATA_TRANSMISSION_ACCESS_1";

                        case 20004:
                            return "MRL_DATA_TRANSMISSION_ACCESS_2";

                        case 20005:
                            return "MRL_DATA_TRANSMISSION_ACCESS_3";

                        case 20006:
                            return "MRL_DATA_TRANSMISSION_ACCESS_4";

                        // mrl-ip-call-password appears only in this MRL3 table. No other branch in
                        // this method returns it.
                        case 20253:
                            return "mrl-ip-call-password";

                        case 19980:
                            return "mrl-background-function";

                        case 20002:
                            return "mrl-access";

                        case 19230:
                            return "mrl-ip-call-server";

                        case 20309:
                            return "mrl-background-function-2";

                        case 20308:
                            return "mrl-access-2";

                        case 20268:
                            return "mrl-ip-call-server-2";

                        case 19990:
                            return "mrl-time-source";

                        case 19270:
                            return "mrl-ntp-server";

                        case 20001:
                            return "MRL_NTP_ACCESS";

                        case 20472:
                            return "MRL_TIME_CHECKDEVIATION";

                        case 19510:
                            return "mrl-email-smtp";

                        case 19550:
                            return "mrl-sender";

                        // MRL3 maps mrl-username and mrl-password to one distance each, 19590 and
                        // 19630. The MRL1/MRL2 table gives each of these keys two distances.
                        case 19590:
                            return "mrl-username";

                        case 19630:
                            return "mrl-password";

                        case 19989:
                            return "MRL_MODEM_EMAILSMTP_SSL_TLS";

                        case 19996:
                            return "MRL_MODEM_EXTERNAL_USE";

                        case 19997:
                            return "MRL_MODEM_EXTERNAL_DATACOUPLING";

                        case 8000:
                            return "mrl-sommerxf-starts-with-bom";

                        case 8064:
                            return "mrl-exposure-lock";

                        case 8065:
                            return "mrl-lcd-contrast";

                        case 27952:
                            return "MRL_NETWORK_TIMEOUT_FACTOR";

                        case 20471:
                            return "MRL_BLIND_PUSH";

                        // 115 and 116 give the hold-on-message keys. MRL1 and MRL2 have these keys
                        // at 4 and 5 in their model switch.
                        case 115:
                            return "mrl-min-hold-on-message";

                        case 116:
                            return "mrl-max-hold-on-message";

                        // Address 22232 gives 22172 here. That address is 52 above the system long
                        // base of 22180, so this return hides SYSTEM_HOLDCOMMANDER for it.
                        case 22172:
                            return "mrl-hold-commander";

                        case 8072:
                            return "mrl-x20-reset";

                        case 135:
                            return "mrl-monthly-event";

                        case 8067:
                            return "mrl-5v-sensor-supply";

                        case 8060:
                            return "mrl-12v-sensor-supply";

                        case 8061:
                            return "mrl-extended-supply";

                        case 8062:
                            return "mrl-switch-usage";

                        case 8073:
                            return "MRL_COM2_PROTOCOL_MO_OUTPUT_PROTOCOL";

                        case 8050:
                            return "generic-rs-485-2-protocol-measurement-output";

                        case 8053:
                            return "generic-rs-485-2-protocol-information";

                        case 114:
                            return "mrl-output-delay";

                        case 8052:
                            return "generic-rs-485-2-protocol-wake-up-sequence";

                        case 8079:
                            return "mrl-12v-sensor-supply-always-on";

                        case 8080:
                            return "SYSTEM_SDI12_SENSORSUPPLY";

                        case 8012:
                            return "mrl-adc-conversion-rate";

                        case 8007:
                            return "mrl-adc-filter";

                        case 8063:
                            return "mrl-an3-type";

                        case 8066:
                            return "mrl-an4-type";

                        case 8082:
                            return "MRL_EXTERNAL_PROTOCOL_FUNCTION_1";

                        case 8083:
                            return "MRL_EXTERNAL_PROTOCOL_FUNCTION_2";

                        case 8084:
                            return "MRL_EXTERNAL_PROTOCOL_FUNCTION_3";

                        case 8085:
                            return "MRL_EXTERNAL_PROTOCOL_FUNCTION_4";

                        // The four external-protocol lengths use 136 to 139. The position-table
                        // starts (140 to 260) and lengths (160 to 280) each step by 40. The
                        // separator, start, stop and polling characters each step by 49 per
                        // channel.
                        case 136:
                            return "MRL_EXTERNAL_PROTOCOL_LENGTH_1";

                        case 137:
                            return "MRL_EXTERNAL_PROTOCOL_LENGTH_2";

                        case 138:
                            return "MRL_EXTERNAL_PROTOCOL_LENGTH_3";

                        case 139:
                            return "MRL_EXTERNAL_PROTOCOL_LENGTH_4";

                        case 7163:
                            return "MRL_EXTERNAL_PROTOCOL_SEPARATOR_1";

                        case 7212:
                            return "MRL_EXTERNAL_PROTOCOL_SEPARATOR_2";

                        case 7261:
                            return "MRL_EXTERNAL_PROTOCOL_SEPARATOR_3";

                        case 7310:
                            return "MRL_EXTERNAL_PROTOCOL_SEPARATOR_4";

                        case 7116:
                            return "MRL_EXTERNAL_PROTOCOL_STARTCHARS_1";

                        case 7165:
                            return "MRL_EXTERNAL_PROTOCOL_STARTCHARS_2";

                        case 7214:
                            return "MRL_EXTERNAL_PROTOCOL_STARTCHARS_3";

                        case 7263:
                            return "MRL_EXTERNAL_PROTOCOL_STARTCHARS_4";

                        case 7129:
                            return "MRL_EXTERNAL_PROTOCOL_STOPCHARS_1";

                        case 7178:
                            return "MRL_EXTERNAL_PROTOCOL_STOPCHARS_2";

                        case 7227:
                            return "MRL_EXTERNAL_PROTOCOL_STOPCHARS_3";

                        case 7276:
                            return "MRL_EXTERNAL_PROTOCOL_STOPCHARS_4";

                        case 7132:
                            return "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_1";

                        case 7181:
                            return "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_2";

                        case 7230:
                            return "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_3";

                        case 7279:
                            return "MRL_EXTERNAL_PROTOCOL_POLLINGCHARS_4";

                        case 8086:
                            return "MRL_EXTERNAL_PROTOCOL_BINARY_1";

                        case 8087:
                            return "MRL_EXTERNAL_PROTOCOL_BINARY_2";

                        case 8088:
                            return "MRL_EXTERNAL_PROTOCOL_BINARY_3";

                        case 8089:
                            return "MRL_EXTERNAL_PROTOCOL_BINARY_4";

                        case 140:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_1";

                        case 180:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_2";

                        case 220:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_3";

                        case 260:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_START_4";

                        case 160:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_1";

                        case 200:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_2";

                        case 240:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_3";

                        case 280:
                            return "MRL_EXTERNAL_PROTOCOL_POSITIONTABLE_LENGTH_4";

                        case 8070:
                            return "mrl-quantity-camera";

                        case 8068:
                            return "mrl-switch";

                        case 8090:
                            return "MRL_CAMERA_SWITCH_2";

                        case 8069:
                            return "mrl-solar-nightshutdown";

                        // Distance 3, address 63, gives MRL_USBSUPPLYLIMIT on MRL3, as it does on
                        // MRL1 and MRL2.
                        case 3:
                            return "MRL_USBSUPPLYLIMIT";

                        case 8076:
                            return "MRL_PINGBAR";

                        case 8014:
                            return "MRL_LTEMODEM";

                        case 8015:
                            return "MRL_MITVERGANGENHEIT";

                        case 8074:
                            return "MRL_ZEICHENSATZANPASSUNG";

                        case 19995:
                            return "MRL_ACTIVITY";

                        case 19998:
                            return "MRL_POWERMODE";

                        case 8071:
                            return "MRL_CAMERATYPE";

                        case 134:
                            return "MRL_RESOLUTION";

                        case 8075:
                            return "MRL_MODEMAUSFALLMELDUNG";

                        case 8077:
                            return "MRL_IPCALLTIMEOUT";

                        case 8078:
                            return "MRL_GPRSPRUEFUNG";

                        case 133:
                            return "MRL_ANZAHLMESSWERTEPROSTRING";

                        case 8081:
                            return "MRL_TIEFENTLADESCHUTZ";

                            #endregion generic-mrl-schema
                    }

                    // The MRL3 long base of 22256 is 4 lower than MAE's, so most long distances
                    // here are 4 higher than on MAE. For example, storage interval is 104 here and
                    // 100 there.
                    result = address - position_long_device;
                    switch (result)
                    {
                        #region generic-mrl-schema

                        // Address 22360 gives 104 here. MAE maps the same address to
                        // mrl-storage-interval through its distance 100.
                        case 104:
                            return "mrl-storage-interval";

                        case 576:
                            return "generic-measurement-table-scale";

                        case 972:
                            return "generic-measurement-table-offset";

                        // The network keys use long distances 5608 to 5760, which are addresses
                        // 27864 to 28016. Two byte cases, 27884 and 27952, fall in that address
                        // range, at long distances 5688 and 5756, and this switch has no case at
                        // either.
                        case 5740:
                            return "mrl-transmission-file-size";

                        case 5680:
                            return "mrl-sim-pin";

                        case 5708:
                            return "mrl-warm-up-lan";

                        case 5712:
                            return "mrl-warm-up-mee";

                        case 5744:
                            return "mrltcp-timeout";

                        // Data-transmission intervals 1 to 3 step by 8 from 5616, with number 4 at
                        // 5716. Each offset key sits 4 above its interval.
                        case 5616:
                            return "mrl-data-transmission-interval-1";

                        case 5624:
                            return "mrl-data-transmission-interval-2";

                        case 5632:
                            return "mrl-data-transmission-interval-3";

                        case 5716:
                            return "mrl-data-transmission-interval-4";

                        case 5620:
                            return "mrl-data-transmission-offset-1";

                        case 5628:
                            return "mrl-data-transmission-offset-2";

                        case 5636:
                            return "mrl-data-transmission-offset-3";

                        case 5720:
                            return "mrl-data-transmission-offset-4";

                        case 5648:
                            return "mrl-ftp-port-1";

                        case 5652:
                            return "mrl-ftp-port-2";

                        case 5656:
                            return "mrl-ftp-port-3";

                        case 5724:
                            return "mrl-ftp-port-4";

                        case 5660:
                            return "mrl-http-port-1";

                        case 5664:
                            return "mrl-http-port-2";

                        case 5668:
                            return "mrl-http-port-3";

                        case 5728:
                            return "mrl-http-port-4";

                        case 5612:
                            return "mrl-standby-start-time";

                        case 5608:
                            return "mrl-standby-duration";

                        case 5672:
                            return "mrl-ip-call-port";

                        case 5640:
                            return "mrl-ip-call-interval";

                        case 5736:
                            return "mrl-standby-start-time-second";

                        case 5732:
                            return "mrl-standby-duration-second";

                        case 5748:
                            return "mrl-ip-call-port-2";

                        case 5752:
                            return "mrl-ip-call-interval-2";

                        // Distance 0, the long base itself, is the time zone on MRL3 but the ADC
                        // calibration value on MAE.
                        case 0:
                            return "mrl-time-zone";

                        case 5644:
                            return "mrl-synchronization-time";

                        case 5676:
                            return "mrl-ntp-port";

                        case 5760:
                            return "MRL_TIME_DEVIATION";

                        case 5692:
                            return "mrl-port";

                        case 5696:
                            return "MRL_MODEM_EXTERNAL_DATATRANSMISSIONINTERVAL";

                        case 5704:
                            return "MRL_MODEM_EXTERNAL_DATATRANSMISSIONOFFSET";

                        case 116:
                            return "mrl-block-size-data-load";

                        case 2516:
                            return "mrl-internal-low-volt-disconnect";

                        case 176:
                            return "mrl-lcd-brightness";

                        case 124:
                            return "mrl-wind-speed-measurement-duration";

                        // MRL3 keeps the a/b table keys in this long table, at 2004 to 2388 in
                        // steps of 128. MRL1, MRL2 and MAE have them in their byte tables.
                        case 2004:
                            return "mrl-a-table-x";

                        case 2132:
                            return "mrl-a-table-y";

                        case 2260:
                            return "mrl-b-table-x";

                        case 2388:
                            return "mrl-b-table-y";

                        case 96:
                            return "mrl-sum-reset-time";

                        case 112:
                            return "mrl-occasional-storage-interval";

                        case 88:
                            return "mrl-sync-date-last";

                        case 92:
                            return "mrl-sync-time-last";

                        case 180:
                            return "MRL_TIME_MEASUREMENTINTERVAL_WIND";

                        case 184:
                            return "MRL_TIME_MEASUREMENTINTERVAL_RS485";

                        case 188:
                            return "MRL_TIME_MEASUREMENTINTERVAL_SDI12";

                        case 252:
                            return "mrl-logger-reboot-time";

                        case 168:
                            return "generic-rs-485-2-protocol-prefix-holdback";

                        case 172:
                            return "generic-warm-up-time";

                        case 272:
                            return "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_1";

                        case 276:
                            return "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_2";

                        case 280:
                            return "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_3";

                        case 284:
                            return "MRL_EXTERNAL_PROTOCOL_RECEIVE_TIMEOUT_4";

                        case 256:
                            return "mrl-warm-up-time-camera";

                        case 192:
                            return "MRL_STORAGEINTERVALTABLE_INTERVAL";

                        case 260:
                            return "MRL_EVENTBASEDINTERVAL_MEASURINGANDSTORAGE";

                        case 264:
                            return "MRL_EVENTBASEDINTERVAL_DATATRANSMISSION";

                        case 268:
                            return "MRL_EVENTBASEDINTERVAL_PICTURERELEASE";

                            #endregion generic-mrl-schema

                            #region rq-mrl-schema

                        case 484:
                            return "mrl-inspection-nominal-values-1";

                        case 404:
                            return "mrl-inspection-nominal-values-2";

                        // Distance 4 is address 22260, which MAE maps to the same key through its
                        // distance 0.
                        case 4:
                            return "LOGGER_ADCCALIBRATION_TABLE_KAL_VALUE";

                        // 5700 is address 27956. Its byte distance, 27896, has no case, so the
                        // address reaches this switch.
                        case 5700:
                            return "MRL_BLOCKSIZE";

                            #endregion rq-mrl-schema
                    }

                    // No MRL3 table matched. The address goes on to the system switch, where the
                    // system long base is 22180.
                    break;
                #endregion MRL3

                #region Ultraschallhandmessgerät
                case DeviceConstants.DEV_BYTE_USH9://(0026 - 0x26) Ultraschallhandmessgerät,allgemein - led
                    switch (address)
                    {
                        #region rq-uh-schema

                        case 65523:
                            return "ush-level-test";

                        case 65507:
                            return "ush-adjust-level";

                        #endregion rq-uh-schema

                        #region generic-uh-schema

                        // Clear index for System Commands and SerialNumber
                        case 65505:
                            // On UH, 65505 and 65521 give temperature keys, while HD20 uses them
                            // for rq-discharge keys. Only the branch chosen by devicetypeid
                            // decides.
                            return "generic-temperature-adjustment";

                        case 65521:
                            return "generic-temperature-test";

                        // 65488 gives generic-analog-out-simulate-current here, so UH never
                        // returns generic-sdi-12-sensor-search, which the system switch gives for
                        // that address.
                        case 65488:
                            return "generic-analog-out-simulate-current";

                        #endregion generic-uh-schema

                        #region rq-uh-schema

                        case 65316:
                            return "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_COMMAND_SPEKTRALABGLEICH";

                        case 65318:
                            return "USH_MAINTENANCE_SCAN_CALIBRATION_COMMAND_PRUEFSTANDSTESTSTARTEN";

                        case 65315:
                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_COMMAND_HARDWARECHECK";

                        case 65317:
                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_COMMAND_RESONANZFREQUENZSUCHE";

                        case 65506:
                            return "USH_MAINTENANCE_PT1000CALIBRATION_COMMAND_CALIBRATE";

                        // 65313 is the output-calibration command on UH. The MRL, MAE and MRL3
                        // branches use 65313 for mrl-inspection-start-process.
                        case 65313:
                            return "SYSTEM_COMMAND_CALIB_OUTPUTS_CALIBRATE";

                        #endregion rq-uh-schema

                        default:
                            // UH byte base 60: address 75 gives 15, which is
                            // "ush-measurement-duration".
                            result = address - position_byte_device;
                            switch (result)
                            {
                                #region rq-uh-schema

                                // UH - Allgemeine Parameter
                                case 15:
                                    return "ush-measurement-duration";

                                case 3901:
                                    return "ush-application";

                                // Only 4568 and 4636 reach past 4340, which is the byte distance
                                // of address 4400. Their long distances, 228 and 296, have no UH
                                // long case, so no long key is hidden.
                                case 4568:
                                    return "ush-moving-filter-duration";

                                case 3958:
                                    return "ush-moving-filter-type";

                                case 3904:
                                    return "USH_LEVEL_RATEOFCHANGE_FILTER";

                                case 3954:
                                    return "generic-units-level";

                                // Distance 1 is address 61. The decimals keys for level and
                                // temperature sit at 1 and 2, while their units sit at 3954 and
                                // 3956.
                                case 1:
                                    return "generic-decimals-level";

                                case 3956:
                                    return "generic-units-temperature";

                                case 2:
                                    return "generic-decimals-temperature";

                                case 4636:
                                    return "generic-temperature-offset";

                                case 3955:
                                    return "USH_IOUT_OUTPUTSTATUS";

                                case 3906:
                                    return "ush-iout1-function";

                                case 3952:
                                    return "ush-iout2-function";

                                case 3910:
                                    return "USH_OPTIMISATION";

                                case 3948:
                                    return "generic-reset-behavior";

                                case 3951:
                                    return "generic-sdi-12-m-response";

                                // 200 and 1900 are the table identifier and unit on UH, SPA, IDS
                                // and MRL1/MRL2, all with byte base 60, so the addresses are 260
                                // and 1960. DP20, TQAMP2 and SWA10 list 260 and 1960 directly with
                                // byte base 0. LSH uses 260 and 1110.
                                case 200:
                                    return "generic-measurement-table-identifier";

                                case 1900:
                                    return "generic-measurement-table-unit";

                                // Wartung - Allgemein
                                case 3950:
                                    return "USH_MAINTENANCE_SPEKTRALTYPE";

                                case 3953:
                                    return "USH_MAINTENANCE_SPEKTRALINHALT";

                                case 3909:
                                    return "USH_MAINTENANCE_SCHNEEANSATZ_DYNAMISCH";

                                // Wartung - Scan - Kalibration
                                case 17:
                                    return "USH_MAINTENANCE_SCAN_CALIBRATION_GERATEEMPFINDLICHKEIT";

                                // Wartung - Scan - Parameter
                                case 8:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_SCAN_KONVERTIERUNGSANTEIL";

                                case 3:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_ANZPULSE";

                                case 4:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_ANZGEGENPULSE";

                                case 5:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_NACHSCHWINGEN";

                                case 6:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_SUCHSTART";

                                case 7:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_VERSTAERKUNG_SUCHSCHRITT";

                                case 3903:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_DAEMPFUNGNACHANREGUNG";

                                case 3907:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_13VOLTSCHUSS";

                                case 3908:
                                    return "USH_MAINTENANCE_SCAN_PARAMETER_NACHSCHWINGKORREKTUR";

                                // Wartung - Scan - Auswertung
                                case 11:
                                    return "USH_MAINTENANCE_SCAN_AUSWERTUNG_FILTER_BREITE";

                                case 12:
                                    return "USH_MAINTENANCE_SCAN_AUSWERTUNG_ANSTIEGSFILTER_BREITE";

                                case 3902:
                                    return "USH_MAINTENANCE_SCAN_AUSWERTUNG_50SIGNALEERLAUBEN";

                                case 3949:
                                    return "USH_MAINTENANCE_SCAN_AUSWERTUNG_INTERFERENZFILTER";

                                case 9:
                                    return "USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_PGA_WERT";

                                case 10:
                                    return "USH_MAINTENANCE_SCAN_AUSWERTUNG_TESTSCHUSS_AD5161_WERT";

                                // Wartung - Schneefallparameter
                                case 13:
                                    return "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_VERSTAERKUNG";

                                case 3905:
                                    return "USH_MAINTENANCE_SCHNEEFALLPARAMETER_DAEMPFUNGSRICHTUNGBEISCHNEE";

                                // Wartung - Pt1000 - Abgleich
                                case 3900:
                                    return "USH_MAINTENANCE_PT1000CALIBRATION_ZULEITUNGSTYPE";

                                case 3957:
                                    return "USH_MAINTENANCE_PT1000CALIBRATION_MESSRATEFUERPT1000";

                                #endregion rq-uh-schema

                                default:
                                    // UH uses 4400 for both long bases. Any distance listed here
                                    // that is also a system long distance resolves to this device
                                    // key, not the system key.
                                    result = address - position_long_device;
                                    switch (result)
                                    {
                                        #region rq-uh-schema

                                        // 300 is address 4700, which has byte distance 4640 and no
                                        // UH byte case.
                                        case 300:
                                            return "ush-distance-zero-level";

                                        case 304:
                                            return "USH_LEVEL_DISTANCE_FARLIMIT";

                                        case 332:
                                            return "ush-roc-max";

                                        case 288:
                                            return "usb-iout1-span";

                                        case 292:
                                            return "ush-iout1-4ma-value";

                                        case 280:
                                            return "ush-iout2-temperature-span";

                                        case 284:
                                            return "ush-iout2-temperature-4ma-value";

                                        case 252:
                                            return "ush-iout2-status-hold-time";

                                        case 324:
                                            return "ush-level-limit";

                                        case 220:
                                            return "ush-snow-settling-strength";

                                        case 320:
                                            return "ush-snow-settling-max-level";

                                        case 216:
                                            return "ush-snowfall-precip-limit";

                                        case 316:
                                            return "ush-snowfall-max-temperature";

                                        case 264:
                                            return "USH_HAIL_PRECIPITATION_MINIMUM";

                                        case 344:
                                            return "USH_HAIL_MINTEMPERATURE";

                                        case 312:
                                            return "ush-max-standard-deviation";

                                        case 340:
                                            return "USH_RATEOFCHANGE_MAXIMUM";

                                        case 232:
                                            return "ush-precipitation-filter-duration";

                                        case 328:
                                            return "ush-roc-max-precip";

                                        case 336:
                                            return "USH_DISTANCE_MINIMUM";

                                        // Wartung - allgemein
                                        case 140:
                                            return "USH_POSTPULSE_DURATION";

                                        case 248:
                                            return "USH_POSTPULSE_ATTENUATION";

                                        case 256:
                                            return "USH_MAINTENANCE_INNEN_MEHRFACHECHOABSCHWAECH";

                                        case 260:
                                            return "USH_MAINTENANCE_INNEN_MIN_SOCKELHOEHE";

                                        // Wartung - Startauswertung
                                        case 208:
                                            return "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_MITTENSPANNUNG";

                                        case 172:
                                            return "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_SCHNEEFALL";

                                        case 152:
                                            return "USH_MAINTENANCE_SCAN_CALIBRATION_LEERWERT_ENDRAUSCHEN";

                                        // Wartung - Scanparameter
                                        case 500:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_SCHALLGESCHWINDIGKEIT";

                                        case 504:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_SPRUNGWEITE_VERSTAERKUNG";

                                        case 96:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_SCAN_FREQUENZ";

                                        case 100:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_STARTFREQ";

                                        case 104:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_PULSFOLGE_SWEEPSTEP";

                                        case 144:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_FILTER_FREQUENZ";

                                        case 184:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_FILTERTEMPERATURKOEFF";

                                        case 188:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_SENDETEMPERATURKOEFF";

                                        case 180:
                                            return "USH_MAINTENANCE_SCAN_PARAMETER_MINIMALSHOTDELAY";

                                        // Wartung - Scanauswertung
                                        case 160:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_MINIMALEQUALTITAET";

                                        case 164:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_MINIMALESTAERKE";

                                        case 196:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_MAXIMALERLAUBTEHWBREITE";

                                        case 168:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_AUSWERTUNGSVERSATZ";

                                        case 508:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTAND_MULT";

                                        case 212:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTAND_OFFSET";

                                        case 308:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_ABSTANDFUERRESFREQSUCHE";

                                        // Address 4640 gives 240 here. The system long table also
                                        // has case 240, SYSTEM_INPUTINTERFACE_WAKEUP_TIMEOUT, at
                                        // the same address, but UH never reaches it for 4640.
                                        case 240:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_NACHSCHWINGEN_ZUGABE";

                                        case 244:
                                            return "USH_MAINTENANCE_SCAN_AUSWERTUNG_NACHSCHWINGEN_GRENZE";

                                        // Wartung - Anpassungszeiten
                                        case 108:
                                            return "USH_MAINTENANCE_SCAN_ANPASSUNGSZEITEN_RELATIVZEIT";

                                        // Wartung - Schneefallparameter
                                        case 204:
                                            return "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_ANFANGSCAN";

                                        case 192:
                                            return "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_ENDESCAN";

                                        case 176:
                                            return "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_OFFSET";

                                        case 200:
                                            return "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEEFALL_MULT";

                                        case 236:
                                            return "USH_MAINTENANCE_SCHNEEFALLPARAMETER_SCHNEESCHUSS_SCANFREQUENZ";

                                        // Wartung - Pt-1000 Abgleich
                                        case 484:
                                            return "USH_MAINTENANCE_PT1000CALIBRATION_LINEARISIERUNG";

                                        case 488:
                                            return "USH_MAINTENANCE_PT1000CALIBRATION_MULTTHERM";

                                        case 492:
                                            return "USH_MAINTENANCE_PT1000CALIBRATION_BASISOFFSET";

                                        case 496:
                                            return "USH_MAINTENANCE_PT1000CALIBRATION_KALIBRIERWIDERSTAND";

                                        case 156:
                                            return "USH_MAINTENANCE_PT1000CALIBRATION_SHUNTRELATIV";

                                        #endregion rq-uh-schema

                                        #region generic-uh-schema

                                        // The output-calibration digits use 80 to 92. SWA10 gives
                                        // the same two value keys at 80 and 84 but puts the spans
                                        // at 96 and 100.
                                        case 80:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_VALUE";

                                        case 84:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_VALUE";

                                        case 88:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_SPAN";

                                        case 92:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_SPAN";

                                            #endregion generic-uh-schema
                                    }

                                    break;
                            }

                            break;
                    }

                    // End of the UH branch. An address that missed here goes to the system switch,
                    // whose long base of 4400 matches the UH device long base.
                    break;
                #endregion Ultraschallhandmessgerät

                #region rq-spa-schema
                case DeviceConstants.DEV_BYTE_SPA2: //SPA
                    switch (address)
                    {
                        // Clear index for System Commands and SerialNumber
                        case 65504:
                            return "generic-measurement-table-adjustment";

                        case 65520:
                            return "generic-measurement-table-test";

                        // SPA has its own sensor-search and address commands at 65319, 65320 and
                        // 65322. The system switch gives the same keys for 65488 to 65490, which
                        // SPA does not list, so both sets of addresses give these keys on SPA.
                        case 65319:
                            return "generic-sdi-12-sensor-search";

                        case 65322:
                            return "generic-sdi-12-change-sensor-address";

                        case 65320:
                            return "generic-ask-sensor-address";

                        case 65511:
                            return "SPA_SENSORTABLE_COMMAND_SENSORZEROADJUST";

                        case 65527:
                            return "SPA_SENSORTABLE_COMMAND_TESTSENSOR";

                        case 65316:
                            return "SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_COMMAND_STARTEMESSUNG";

                        case 65318:
                            return "SPA_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTKALIBRIERUNG";

                        case 65313:
                            return "SPA_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTTESTABLAUF";

                        case 65314:
                            return "SPA_AD7795KALIBRIERUNG_COMMAND_KALIBRIEREAINMIT249V";

                        case 65317:
                            return "SPA_AD7795KALIBRIERUNG_COMMAND_KALIBRIERENTCRMESSUNG";

                        case 65324:
                            return "SPA_MAINTENANCE_COMMAND_OUTANDTRIGTEST";

                        default:
                            // Only addresses that are not in the SPA command list come here.
                            result = address - position_byte_device;
                            // Byte base 60, so SPA's smallest distances, 0 to 40, cover addresses
                            // 60 to 100.
                            switch (result)
                            {
                                case 38:
                                    return "mrl-aux-measurements-max-number";

                                case 35:
                                    return "generic-warm-up-time";

                                case 37:
                                    return "SPA_SNOWDEPTH_MEASUREMENTNUM";

                                case 200:
                                    return "generic-measurement-table-identifier";

                                case 1900:
                                    return "generic-measurement-table-unit";

                                case 3970:
                                    return "generic-measurement-table-decimals";

                                case 4070:
                                    return "generic-measurement-table-s-typ";

                                case 40:
                                    return "generic-measurement-table-s-num";

                                // 4170, address 4230, is the largest SPA byte distance. It stays
                                // below the 4400 long base, so SPA byte keys never cover an
                                // address the long switch uses.
                                case 4170:
                                    return "generic-measurement-table-s-mea";

                                case 2600:
                                    return "generic-measurement-table-s-add";

                                case 3956:
                                    return "generic-sdi-12-m-response";

                                case 39:
                                    return "generic-sdi-12-max-measurement-duration";

                                // SPA - SPA
                                case 3951:
                                    return "SPA_SPAPARAMETER_SSTCOMPENSATION";

                                // SPA - Impedanz
                                case 3955:
                                    return "SPA_IMPEDANZPARAMETER_ERSATZSCHALTBILD";

                                case 32:
                                    return "SPA_IMPEDANZPARAMETER_FREQSCAN_ANZAHL";

                                case 3950:
                                    return "SPA_IMPEDANZPARAMETER_FREQUENZSCAN";

                                case 33:
                                    return "SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CALCNUM";

                                case 34:
                                    return "SPA_IMPEDANZKALIBRIERUNG_DETAILMESSUNG_CALFREQNUM";

                                // SPA - Impedanz Kalibration
                                case 0:
                                    // Distance 0 is address 60, the lowest address a base-60
                                    // device can match in its byte table.
                                    return "SPA_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALWIK";

                                case 20:
                                    return "SPA_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTWIK";

                                // SPA - Config
                                case 3960:
                                    return "SPA_AD7795KALIBRIERUNG_AINX_CONVRATE";

                                case 3961:
                                    return "SPA_AD7795KALIBRIERUNG_SST_UPDATERATE";

                                default:
                                    // Reached for an address with no SPA byte case. SPA long
                                    // distances start at 80 and do not include 240, so no SPA long
                                    // case hides a system long key at the shared 4400 base.
                                    result = address - position_long_device;
                                    switch (result)
                                    {
                                        // 720 is address 5120, and the offset key at 1120 is
                                        // address 5520.
                                        case 720:
                                            return "generic-measurement-table-scale";

                                        case 1120:
                                            return "generic-measurement-table-offset";

                                        // SPA - SPA
                                        case 320:
                                            return "SPA_SENSORTABLE_LENGTH";

                                        case 352:
                                            return "SPA_SENSORTABLE_FOOTHEIGHT";

                                        case 384:
                                            return "SPA_SENSORTABLE_HEADHEIGHT";

                                        case 416:
                                            return "SPA_SENSORTABLE_MINCOVERAGE";

                                        case 608:
                                            return "SPA_SENSORTABLE_C_LF";

                                        case 640:
                                            return "SPA_SENSORTABLE_C_HF";

                                        case 680:
                                            return "SPA_SPAPARAMETER_C1";

                                        case 684:
                                            return "SPA_SPAPARAMETER_C2";

                                        case 688:
                                            return "SPA_SPAPARAMETER_C3";

                                        case 708:
                                            return "SPA_SPAPARAMETER_CAIR";

                                        case 692:
                                            return "SPA_SPAPARAMETER_ALPHA";

                                        case 1524:
                                            return "SPA_SPAPARAMETER_EPSILON_ICE_LOW";

                                        case 1528:
                                            return "SPA_SPAPARAMETER_EPSILON_ICE_HIGH";

                                        case 1532:
                                            return "SPA_SPAPARAMETER_TEMPERATURKONSTANTE";

                                        case 1536:
                                            return "SPA_SPAPARAMETER_FREQUENZKONSTANTE";

                                        // ($101C) SPA,Impedanz parameter - Anpassung
                                        case 696:
                                            return "SPA_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS";

                                        case 136:
                                            return "SPA_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS";

                                        case 132:
                                            return "SPA_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS";

                                        case 128:
                                            return "SPA_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS";

                                        case 704:
                                            return "SPA_IMPEDANZPARAMETER_CWERT_CP1RFBPAR";

                                        case 676:
                                            return "SPA_IMPEDANZPARAMETER_CWERT_MSRPARASIT";

                                        case 144:
                                            return "SPA_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT";

                                        case 120:
                                            return "SPA_IMPEDANZPARAMETER_AUFSPREIZUNG_MESSFREQ";

                                        case 124:
                                            return "SPA_IMPEDANZPARAMETER_SETTLING_ANZAHL";

                                        case 112:
                                            return "SPA_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ";

                                        case 116:
                                            return "SPA_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ";

                                        case 264:
                                            return "SPA_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ";

                                        case 200:
                                            return "SPA_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ";

                                        case 480:
                                            return "SPA_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALC";

                                        case 672:
                                            return "SPA_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT";

                                        case 140:
                                            return "SPA_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT";

                                        case 148:
                                            return "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET";

                                        case 152:
                                            return "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW";

                                        case 156:
                                            return "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX";

                                        case 160:
                                            return "SPA_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX";

                                        case 168:
                                            return "SPA_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG";

                                        case 164:
                                            return "SPA_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG";

                                        case 560:
                                            return "SPA_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTC";

                                        case 80:
                                            return "SPA_AD7795KALIBRIERUNG_ADCINPUTKALIBRIERWERTE_ADCCAL";

                                        case 700:
                                            return "SPA_AD7795KALIBRIERUNG_NTCKALIBRIERWIDERSTAND";

                                        case 172:
                                            return "SPA_AD7795KALIBRIERUNG_NTCCAL";
                                    }

                                    break;
                            }

                            break;
                    }

                    // End of the SPA branch. An unmatched address goes on to the system switch.
                    break;
                #endregion rq-spa-schema

                #region rq-ssg-schema
                case DeviceConstants.DEV_BYTE_SSG2: //SSG
                    switch (address)
                    {
                        #region rq-ssg-schema

                        // SSG uses 65504 to 65507, 65520 and 65523 for its calibration and
                        // temperature commands.
                        case 65520:
                            return "SSG_SSGCALIBRATION_COMMAND_TEST";

                        case 65504:
                            return "SSG_SSGCALIBRATION_COMMAND_SETZERO";

                        case 65505:
                            return "SSG_SSGCALIBRATION_COMMAND_SETSPANWEIGHT";

                        case 65506:
                            return "SSG_SSGCALIBRATION_COMMAND_SETSPANSWE";

                        // Because 65489 is listed here, SSG never returns the system key
                        // generic-ask-sensor-address for it.
                        case 65489:
                            return "SSG_LOADCELLS_COMMAND_ANALYSIS";

                        case 65523:
                            return "SSG_TEMPERATURES_COMMAND_TESTSENSORTEMPERATURES";

                        case 65507:
                            return "SSG_TEMPERATURES_COMMAND_ADJUSTSENSORTEMPERATURES";

                        #endregion rq-ssg-schema

                        #region generic-ssg-schema

                        case 65488:
                            return "generic-analog-out-simulate-current";

                        // 757 is a raw address in the command switch, not a distance. It matches
                        // only the exact value 757, independent of the SSG byte base of 27.
                        case 757:

                            // Clear index for System Commands and SerialNumber
                            return "SSG_MAINTENANCE_AUSGABEBODENTEMPERATUR";

                        case 65313:
                            return "SSG_MAINTENANCE_AD7794CALIBRATION_COMMAND_KALIBRIERE_PTCRMESSUNG";

                        case 65314:
                            return "SSG_MAINTENANCE_AD7794CALIBRATION_COMMAND_KALIBRIEREWAEGEZELLENMESSUNG";

                        case 65316:
                            return "SSG_MAINTENANCE_COMMAND_TARAKALIBRIERUNG";

                        case 65315:
                            return "SYSTEM_COMMAND_CALIB_OUTPUTS_CALIBRATE";

                        case 65317:
                            return "SSG_MAINTENANCE_COMMAND_SPANNUNGENTESTEN";

                        case 65319:
                            return "SSG_MAINTENANCE_COMMAND_OUTUNDTRIGTESTEN";

                        case 65318:
                            return "SSG_MAINTENANCE_COMMAND_KOMBINIERTEKALIBRATION";

                            #endregion generic-ssg-schema
                    }

                    // SSG byte base 27: address 163 gives 136, which is
                    // "SSG_SSGCALIBRATION_IDENTIFIER".
                    result = address - position_byte_device;
                    switch (result)
                    {
                        #region rq-ssg-schema

                        case 723:
                            return "SSG_DIGOUT_LIMIT_MONITOR";

                        case 710:
                            return "SSG_DIGOUT_LIMIT_TYPE";

                        case 727:
                            return "generic-units-swe";

                        case 726:
                            return "generic-units-weight";

                        case 729:
                            return "generic-units-temperature";

                        case 136:
                            return "SSG_SSGCALIBRATION_IDENTIFIER";

                        case 34:
                            return "SSG_OPTIONS_FILTER_NUMBEROFVALUES";

                        case 728:
                            return "SSG_OPTIONS_FILTER_TYPE";

                        case 731:
                            return "SSG_OPTIONS_SWEALGORITHM";

                            #endregion rq-ssg-schema

                        #region generic-ssg-schema

                        // Distance 0 is address 27. The system byte table would give
                        // generic-rs-485-protocol-measurement-output for 27, but SSG returns this
                        // key first.
                        case 0:
                            return "SSG_IOUT_OUTPUTSTATUS";

                        case 708:
                            return "generic-sdi-12-m-response";

                        case 204:
                            return "generic-measurement-table-identifier";

                        // 561 is the unit key, at address 588, and the identifier 204 is address
                        // 231. Both differ from the 200/1900 layout that the base-60 devices use.
                        case 561:
                            return "generic-measurement-table-unit";

                            #endregion generic-ssg-schema
                        // This default belongs to the byte switch, so the long table runs only
                        // when no byte distance matched.
                        default:
                            // An address below 27 gives a negative byte distance and lands in this
                            // default. It misses the long switch too and ends in the system
                            // switch; address 13, for example, gives generic-language.
                            result = address - position_long_device;
                            switch (result)
                            {
                                #region rq-ssg-schema

                                // 688 is address 5088.
                                case 688:
                                    return "SSG_DIGOUT_LIMIT_VALUE";

                                case 692:
                                    return "SSG_DIGOUT_HYSTERESIS";

                                case 640:
                                    return "SSG_SSGCALIBRATION_ZERO";

                                case 1188:
                                    return "SSG_SSGCALIBRATION_GAIN";

                                case 708:
                                    return "SSG_SSGCALIBRATION_ZERO_DEFAULT";

                                case 1224:
                                    return "SSG_SSGCALIBRATION_GAIN_DEFAULT";

                                case 696:
                                    return "SSG_OPTIONS_TEMPERATURE_LIMIT";

                                case 676:
                                    return "SSG_OPTIONS_WEIGHT_LIMIT";

                                case 672:
                                    return "SSG_OPTIONS_LOADCELL_DIFFERENCE_LIMIT";

                                #endregion rq-ssg-schema

                                #region generic-ssg-schema

                                case 700:
                                    return "SSG_TEMPERATURES_LOADCELLTEMPERATURE_OFFSET";

                                case 704:
                                    return "SSG_TEMPERATURES_GROUNDTEMPERATURE_OFFSET";

                                case 680:
                                    return "SSG_IOUT_IOUT1_SWE_4_20MA_SPAN";

                                case 684:
                                    return "SSG_IOUT_IOUT1_SWE_4MA_VALUE";

                                // 80 is the smallest SSG long distance. System long distances stop
                                // at 72, apart from 240, and SSG has no case for 240, so the
                                // system long keys are still reachable.
                                case 80:
                                    return "SSG_MAINTENANCE_AD7794CALIBRATION_PTC_CAL";

                                case 1164:
                                    return "SSG_MAINTENANCE_AD7794CALIBRATION_PTC_KALIBRIERWIDERSTAND_GROUND";

                                case 1168:
                                    return "SSG_MAINTENANCE_AD7794CALIBRATION_PTC_KALIBRIERWIDERSTAND_SSG";

                                case 88:
                                    return "SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_OFFSET";

                                case 104:
                                    return "SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERWERTE_GAIN";

                                case 1204:
                                    return "SSG_MAINTENANCE_AD7794CALIBRATION_WAEGEZELLENKALIBRIERSPG_MAX";

                                case 1240:
                                    return "SSG_MAINTENANCE_TARAKALIBRIERWERTE_WERTE";

                                case 1172:
                                    return "SSG_MAINTENANCE_PTCPARAMETER_PT1000_LINEARISIERUNG";

                                case 1176:
                                    return "SSG_MAINTENANCE_PTCPARAMETER_PT1000_MULTTHERM";

                                case 1180:
                                    return "SSG_MAINTENANCE_PTCPARAMETER_PT1000_BASISOFFSET";

                                case 120:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_VALUE";

                                case 124:
                                    return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_SPAN";

                                    #endregion generic-ssg-schema
                            }

                            break;
                    }

                    // End of the SSG branch. Unmatched addresses continue to the system switch.
                    break;
                #endregion rq-ssg-schema

                #region IDS
                case DeviceConstants.DEV_BYTE_IDS20:
                case DeviceConstants.DEV_BYTE_IDS30://IDS

                    // Both IDS type IDs share these tables, with a long base of 3260.
                    switch (address)
                    {
                        case 65491:
                            return "IDS_RELAIS_A_COMMAND_TESTOUTPUT";

                        case 65492:
                            return "IDS_RELAIS_B_COMMAND_TESTOUTPUT";

                        // IDS lists 65489, 65490, 65493 and 65494. On IDS those addresses never
                        // reach the system keys for asking the sensor address, changing the SDI-12
                        // address, modem status and SDI-12 transparency.
                        case 65489:
                            return "IDS_TESTS_COMMAND_S1_TESTHEATING";

                        case 65494:
                            return "IDS_TESTS_COMMAND_S1_TEST";

                        case 65490:
                            return "IDS_TESTS_COMMAND_S2_TESTHEATING";

                        case 65496:
                            return "IDS_TESTS_COMMAND_S2_TEST";

                        case 65506:
                            return "IDS_S1_TEMPERATUR_COMMAND_ADJUST_TEMPERATURE";

                        case 65522:
                            return "IDS_S1_TEMPERATUR_COMMAND_TEST_TEMPERATURE";

                        case 65493:
                            return "IDS_S1_TEMPERATUR_COMMAND_ZERO_ADJUST";

                        case 65507:
                            return "IDS_S2_TEMPERATUR_COMMAND_ADJUST_TEMPERATURE";

                        case 65523:
                            return "IDS_S2_TEMPERATUR_COMMAND_TEST_TEMPERATURE";

                        case 65495:
                            return "IDS_S2_TEMPERATUR_COMMAND_ZERO_ADJUST";

                        case 65505:
                            return "IDS_TH_COMMAND_ADJUST_HUMIDITY";

                        case 65521:
                            return "IDS_TH_COMMAND_TEST_HUMIDITY";

                        case 65504:
                            return "IDS_TH_COMMAND_ADJUST_TEMPERATURE";

                        case 65520:
                            return "IDS_TH_COMMAND_TEST_TEMPERATURE";

                        case 65498:
                            return "IDS_SPECIAL_COMMAND_RELAYRESETCOUNTERS";

                        case 65322:
                            return "IDS_SPECIAL_COMMAND_RELAYSIMULATEOUTPUTS";

                        // IDS - Impedanz - Kalibration
                        case 65315:
                            return "IDS_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTKALIBRIERUNG";

                        case 65316:
                            return "IDS_IMPEDANZKALIBRIERUNG_COMMAND_STARTECWERTTESTABLAUF";

                        // IDS - Analogeingänge - Kalibration
                        case 65317:
                            return "IDS_ANALOGKALIBRIERUNG_COMMAND_STARTEANINKALIBRIERUNG";

                        default:
                            result = address - position_byte_device;
                            // Byte base 60, so address 258 gives 198, generic-sdi-12-address.
                            // Address 160 gives 100, which has no IDS case, and so reaches the
                            // system case 160 with the same key.
                            switch (result)
                            {
                                // IDS - Allgemeine Parameter
                                case 3196:
                                    return "IDS_RELAIS_A_OUTPUTVALUE";

                                case 2905:
                                    return "IDS_RELAIS_A_SENSORCHOICE";

                                case 3197:
                                    return "IDS_RELAIS_B_OUTPUTVALUE";

                                case 2906:
                                    return "IDS_RELAIS_B_SENSORCHOICE";

                                case 198:
                                    return "generic-sdi-12-address";

                                case 2964:
                                    return "IDS_S1_SENSORTYPE";

                                case 2904:
                                    return "IDS_S1_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE";

                                case 2947:
                                    return "IDS_S1_LIMITSANDTIMER_ICERATE_HEATING";

                                case 2966:
                                    return "IDS_S1_LIMITSANDTIMER_ICERATE_LIMITPERMISSION";

                                case 2919:
                                    return "IDS_S1_TEMPERATUR_HEATING_GROUNDEDATMEAS";

                                case 2985:
                                    return "IDS_S2_SENSORTYPE";

                                case 2945:
                                    return "IDS_S2_ICINGVERIFICATION_TEMPERATURE_SENSORCHOICE";

                                case 2948:
                                    return "IDS_S2_LIMITSANDTIMER_ICERATE_HEATING";

                                case 2967:
                                    return "IDS_S2_LIMITSANDTIMER_ICERATE_LIMITPERMISSION";

                                case 2941:
                                    return "IDS_S2_TEMPERATUR_HEATING_GROUNDEDATMEAS";

                                case 2965:
                                    return "IDS_SENSORS_SENSORTYPE";

                                case 2944:
                                    return "IDS_SENSORS_SENSOREARLYHEATING";

                                case 2961:
                                    return "generic-sdi-12-m-response";

                                case 2903:
                                    return "IDS_FUNCTIONALSWITCHMONITORING";

                                case 2902:
                                    return "IDS_OFF_FUNCTIONALSWITCH";

                                case 2984:
                                    return "generic-units-temperature";

                                // 45, address 105, gives generic-decimals-temperature here. UH has
                                // that key at 2 and LSH at 62.
                                case 45:
                                    return "generic-decimals-temperature";

                                case 200:
                                    return "generic-measurement-table-identifier";

                                case 1900:
                                    return "generic-measurement-table-unit";

                                case 170:
                                    return "IDS_ICINGTABLE_UNITS_UNIT_ICE";

                                case 163:
                                    return "IDS_ICINGTABLE_UNITS_UNIT_ICERATE";

                                case 47:
                                    return "IDS_ICINGTABLE_UNITS_DECIMALS_ICE";

                                case 48:
                                    return "IDS_ICINGTABLE_UNITS_DECIMALS_ICERATE";

                                case 44:
                                    return "IDS_ICINGTABLE_UNITS_AMOUNTOFMEASUREVALUES";

                                case 2907:
                                    return "IDS_ICEPARAMETER_TEMPKOMP";

                                case 2911:
                                    return "IDS_ICEPARAMETER_TEMPAUSW";

                                case 2915:
                                    return "IDS_ICEPARAMETER_EISBERECHNUNG";

                                // IDS - Impedanz - Parameter
                                case 46:
                                    return "IDS_IMPEDANZPARAMETER_MAXMAGNITUDENSTREUUNG";

                                case 2960:
                                    return "IDS_IMPEDANZPARAMETER_ERSATZSCHALTBILD";

                                case 41:
                                    return "IDS_IMPEDANZPARAMETER_FREQSCAN_ANZAHL";

                                // Distance 0 is address 60, and 20 is address 80. SPA uses the
                                // same two distances for its own calibration keys.
                                case 0:
                                    return "IDS_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALWIK";

                                case 20:
                                    return "IDS_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTWIK";

                                case 2946:
                                    return "IDS_RESTLICHEPARAMETER_RICHTUNGSAUSWERTUNG";

                                case 49:
                                    return "IDS_RESTLICHEPARAMETER_RICHTUNGSGRENZE15GRAD";

                                case 50:
                                    return "IDS_RESTLICHEPARAMETER_RICHTUNGSGRENZE45GRAD";

                                case 2901:
                                    return "IDS_RESTLICHEPARAMETER_HEIZUNG_HALTEBEIMESSUNG";

                                case 2981:
                                    return "IDS_RESTLICHEPARAMETER_MESSRATEFUERHEIZSTROM";

                                case 2982:
                                    return "IDS_SENSORTEMPERATURPARAMETER_MESSRATEFUERTFFUEHLER";

                                case 2983:
                                    return "IDS_SENSORTEMPERATURPARAMETER_MESSRATEFUERPT1000";

                                default:
                                    // Reached only when the byte table misses. IDS long distances
                                    // start at 80 and do not include 240, so the system long keys
                                    // at the shared 3260 base are still reachable; address 3260,
                                    // for example, gives SYSTEM_SERIALNUMBER.
                                    result = address - position_long_device;
                                    switch (result)
                                    {
                                        // IDS - Allgemeine Parameter
                                        case 312:
                                            // 312 is address 3572. Relay B's turn-off delay
                                            // follows at 316.
                                            return "IDS_RELAIS_A_TURNOFFDELAY";

                                        case 1176:
                                            return "IDS_RELAIS_A_ICE_LIMIT";

                                        case 1192:
                                            return "IDS_RELAIS_A_MELTING_LIMIT";

                                        case 1160:
                                            return "IDS_RELAIS_A_ICING_LIMIT";

                                        case 316:
                                            return "IDS_RELAIS_B_TURNOFFDELAY";

                                        case 1404:
                                            return "IDS_RELAIS_B_ICE_LIMIT";

                                        case 1408:
                                            return "IDS_RELAIS_B_MELTING_LIMIT";

                                        case 1400:
                                            return "IDS_RELAIS_B_ICING_LIMIT";

                                        case 552:
                                            return "IDS_S1_ORIENTATION";

                                        case 620:
                                            return "IDS_S1_ICINGVERIFICATION_MAXIMUM_TEMPERATURE";

                                        case 1208:
                                            return "IDS_S1_ICINGVERIFICATION_MINUMUM_HUMIDITY";

                                        case 1224:
                                            return "IDS_S1_ICINGVERIFICATION_MAXIMUM_WATER";

                                        case 388:
                                            return "IDS_S1_ICINGVERIFICATION_SWITCHONDELAY";

                                        case 1320:
                                            return "IDS_S1_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING";

                                        case 1288:
                                            return "IDS_S1_LIMITSANDTIMER_ICE_MAXIMUM";

                                        case 1304:
                                            return "IDS_S1_LIMITSANDTIMER_ICE_MINIMUM";

                                        case 1256:
                                            return "IDS_S1_LIMITSANDTIMER_WATER_MAXIMUM";

                                        case 1272:
                                            return "IDS_S1_LIMITSANDTIMER_WATER_MINIMUM";

                                        case 1240:
                                            return "IDS_S1_LIMITSANDTIMER_ICERATE_MINIMUM";

                                        case 436:
                                            return "IDS_S1_LIMITSANDTIMER_ICERATE_HOLDTIME";

                                        case 356:
                                            return "IDS_S1_LIMITSANDTIMER_MAXIMUMHEATINGTIME";

                                        case 404:
                                            return "IDS_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD";

                                        case 420:
                                            return "IDS_S1_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT";

                                        case 340:
                                            return "IDS_S1_LIMITSANDTIMER_COOLDOWNDURATION";

                                        case 372:
                                            return "IDS_S1_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION";

                                        case 324:
                                            return "IDS_S1_LIMITSANDTIMER_MEASDURATIONICINGRATE";

                                        case 600:
                                            return "IDS_S1_TEMPERATUR_OFFSET";

                                        case 556:
                                            return "IDS_S2_ORIENTATION";

                                        case 636:
                                            return "IDS_S2_ICINGVERIFICATION_MAXIMUM_TEMPERATURE";

                                        case 1412:
                                            return "IDS_S2_ICINGVERIFICATION_MINUMUM_HUMIDITY";

                                        case 1416:
                                            return "IDS_S2_ICINGVERIFICATION_MAXIMUM_WATER";

                                        case 536:
                                            return "IDS_S2_ICINGVERIFICATION_SWITCHONDELAY";

                                        case 1440:
                                            return "IDS_S2_LIMITSANDTIMER_MINSUPVOLTAGEFORHEATING";

                                        case 1432:
                                            return "IDS_S2_LIMITSANDTIMER_ICE_MAXIMUM";

                                        case 1436:
                                            return "IDS_S2_LIMITSANDTIMER_ICE_MINIMUM";

                                        case 1424:
                                            return "IDS_S2_LIMITSANDTIMER_WATER_MAXIMUM";

                                        case 1428:
                                            return "IDS_S2_LIMITSANDTIMER_WATER_MINIMUM";

                                        case 1420:
                                            return "IDS_S2_LIMITSANDTIMER_ICERATE_MINIMUM";

                                        case 548:
                                            return "IDS_S2_LIMITSANDTIMER_ICERATE_HOLDTIME";

                                        case 528:
                                            return "IDS_S2_LIMITSANDTIMER_MAXIMUMHEATINGTIME";

                                        case 540:
                                            return "IDS_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_HEAD";

                                        case 544:
                                            return "IDS_S2_LIMITSANDTIMER_SUBSEQUENTHEATING_SHAFT";

                                        case 524:
                                            return "IDS_S2_LIMITSANDTIMER_COOLDOWNDURATION";

                                        case 532:
                                            return "IDS_S2_LIMITSANDTIMER_DURATIONFROSTSUPPRESSION";

                                        case 520:
                                            return "IDS_S2_LIMITSANDTIMER_MEASDURATIONICINGRATE";

                                        case 604:
                                            return "IDS_S2_TEMPERATUR_OFFSET";

                                        case 1336:
                                            return "IDS_SENSORS_ICE_SWOPACTIVESENSOR";

                                        case 2192:
                                            return "IDS_SENSORS_ACCUMULATIONMAXIMUM";

                                        case 940:
                                            return "IDS_TH_HUMIDITY_OFFSET";

                                        case 612:
                                            return "IDS_TH_TEMPERATURE_OFFSET";

                                        case 616:
                                            return "IDS_OFF_TURNOFFTEMPERATURE";

                                        // IDS - Eistabelle
                                        case 1708:
                                            return "IDS_ICINGTABLE_RECALCULATION_S01";

                                        case 1788:
                                            return "IDS_ICINGTABLE_RECALCULATION_S02";

                                        case 1868:
                                            return "IDS_ICINGTABLE_RECALCULATION_S03";

                                        case 1948:
                                            return "IDS_ICINGTABLE_RECALCULATION_S04";

                                        case 2028:
                                            return "IDS_ICINGTABLE_RECALCULATION_LF_HUMIDITY";

                                        case 2108:
                                            return "IDS_ICINGTABLE_RECALCULATION_HF_HUMIDITY";

                                        case 452:
                                            return "IDS_ICINGTABLE_UNITS_ICERATE_UNITTIMEBASE";

                                        // IDS - Sensornullwerte
                                        case 844:
                                            return "IDS_SENSORNULLWERTE_C_LF";

                                        case 884:
                                            return "IDS_SENSORNULLWERTE_C_HF";

                                        // IDS - Eisparameter
                                        case 1000:
                                            return "IDS_ICEPARAMETER_C1";

                                        case 1016:
                                            return "IDS_ICEPARAMETER_C2";

                                        case 1032:
                                            return "IDS_ICEPARAMETER_C3";

                                        case 1080:
                                            return "IDS_ICEPARAMETER_CAIR";

                                        case 1352:
                                            return "IDS_ICEPARAMETER_ABGLOBEN";

                                        case 1368:
                                            return "IDS_ICEPARAMETER_ABGLUNTEN";

                                        case 1048:
                                            return "IDS_ICEPARAMETER_ALPHA";

                                        case 1064:
                                            return "IDS_ICEPARAMETER_HF_CMULT";

                                        // IDS - Impedanzparameter
                                        case 932:
                                            // These impedance keys have names like SPA's but
                                            // different distances. The R55 value is 116 here and
                                            // 136 on SPA.
                                            return "IDS_IMPEDANZPARAMETER_CWERT_C61_TIEFPASS";

                                        case 116:
                                            return "IDS_IMPEDANZPARAMETER_WIDERSTAND_R55_TIEFPASS";

                                        case 112:
                                            return "IDS_IMPEDANZPARAMETER_WIDERSTAND_R54_TIEFPASS";

                                        case 108:
                                            return "IDS_IMPEDANZPARAMETER_ROUT_AD5933_TIEFPASS";

                                        case 936:
                                            return "IDS_IMPEDANZPARAMETER_CWERT_CP1_RFB_PAR";

                                        case 928:
                                            return "IDS_IMPEDANZPARAMETER_CWERT_MSRPARASIT";

                                        case 124:
                                            return "IDS_IMPEDANZPARAMETER_WIDERSTAND_MSRPARASIT";

                                        case 100:
                                            return "IDS_IMPEDANZPARAMETER_AUFSPREIZUNGMESSFREQ";

                                        case 104:
                                            return "IDS_IMPEDANZPARAMETER_SETTLINGANZAHL";

                                        case 92:
                                            return "IDS_IMPEDANZPARAMETER_FREQSCAN_STARTFREQUENZ";

                                        case 96:
                                            return "IDS_IMPEDANZPARAMETER_FREQSCAN_STOPFREQUENZ";

                                        case 264:
                                            return "IDS_IMPEDANZPARAMETER_MESSFREQUENZEN_FREQUENZ";

                                        case 200:
                                            return "IDS_IMPEDANZKALIBRIERUNG_KALIBRIERFREQUENZEN_CALFREQ";

                                        case 684:
                                            return "IDS_IMPEDANZKALIBRIERUNG_KALIBRIERUNGCWERTEWI_CALC";

                                        case 924:
                                            return "IDS_IMPEDANZKALIBRIERUNG_CWERT_CALPARASIT";

                                        case 120:
                                            return "IDS_IMPEDANZKALIBRIERUNG_WIDERSTAND_CALPARASIT";

                                        case 128:
                                            return "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERDET";

                                        case 132:
                                            return "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_MINFUERAUSW";

                                        case 136:
                                            return "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_NORMMAX";

                                        case 140:
                                            return "IDS_IMPEDANZKALIBRIERUNG_MAGGRENZE_POSTMAX";

                                        case 148:
                                            return "IDS_IMPEDANZKALIBRIERUNG_POSTGAIN_NORMIERUNG";

                                        case 144:
                                            return "IDS_IMPEDANZKALIBRIERUNG_NORMALGAIN_NORMIERUNG";

                                        case 764:
                                            return "IDS_IMPEDANZKALIBRIERUNG_TESTCWERTEWI_TESTC";

                                        // IDS - Restliche Parameter
                                        case 2196:
                                            return "IDS_RESTLICHEPARAMETER_HEIZUNG_SICHERHEITSSTOP";

                                        case 320:
                                            return "IDS_RESTLICHEPARAMETER_VORABHEIZENBEINULLABGLEICH";

                                        case 1096:
                                            return "IDS_RESTLICHEPARAMETER_EPSILON_ICE_LOW";

                                        case 1112:
                                            return "IDS_RESTLICHEPARAMETER_EPSILON_ICE_HIGH";

                                        case 1128:
                                            return "IDS_RESTLICHEPARAMETER_TEMPERATURKONSTANTE";

                                        case 1144:
                                            return "IDS_RESTLICHEPARAMETER_FREQUENZKONSTANTE";

                                        case 948:
                                            return "IDS_SENSORTEMPERATURPARAMETER_TFTEMPMULT";

                                        case 968:
                                            return "IDS_SENSORTEMPERATURPARAMETER_TFFUEHLER_BASISOFFSET";

                                        case 952:
                                            return "IDS_SENSORTEMPERATURPARAMETER_TFFEUCHTEMULT";

                                        case 956:
                                            return "IDS_SENSORTEMPERATURPARAMETER_PT1000_LINEARISIERUNG";

                                        case 960:
                                            return "IDS_SENSORTEMPERATURPARAMETER_PT1000_MULTTHERM";

                                        case 964:
                                            return "IDS_SENSORTEMPERATURPARAMETER_PT1000_BASISOFFSET";

                                        // IDS - Analogkalibration
                                        case 80:
                                            return "IDS_ANALOGKALIBRIERUNG_1VOLTWERTFUERTF";

                                        case 84:
                                            return "IDS_ANALOGKALIBRIERUNG_1VOLTHEIZSTROMWERT";

                                        case 88:
                                            return "IDS_ANALOGKALIBRIERUNG_SHUNTRELATIV";

                                        case 152:
                                            return "IDS_ANALOGKALIBRIERUNG_HEATINGOFFSET";

                                        case 944:
                                            return "IDS_ANALOGKALIBRIERUNG_KALIBRIERWIDERSTAND";

                                        case 972:
                                            return "IDS_ANALOGKALIBRIERUNG_KALIBRIERSPANNUNG";
                                    }
                                    // End of the IDS long lookup. Together with the breaks that
                                    // follow, it sends an unmatched address to the system switch.
                                    break;
                            }

                            break;
                    }

                    break;
                #endregion IDS

                #region DP20
                case DeviceConstants.DEV_BYTE_DP20:
                    switch (address)
                    {
                        #region Command

                        // DP20 lists 65489 and 65490, so the system keys for those two addresses
                        // are not returned on DP20.
                        case 65520:
                            return "DP20_TEST_TEMPERATURES";

                        case 65504:
                            return "DP20_ADJUST_TEMPERATURES";

                        case 65489:
                            return "DP20_LED_UND_OUTPUT_TEST";

                        case 65490:
                            return "DP20_SELBSTTEST";

                        case 65491:
                            return "DP20_DEBUGAUSGABE";

                        #endregion Command

                        #region DP20-Kalibration

                        case 65316:
                            return "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_DICHTE";

                        case 65319:
                            return "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_KALIBRIERE_KONZENTRATION";

                        case 65317:
                            return "DP20_DP20_KALIBRIERUNG_WASSER_KALT_KALIBRIERE_WASSER_KALT";

                        case 65318:
                            return "DP20_DP20_KALIBRIERUNG_WASSER_WARM_KALIBRIERE_WASSER_WARM";

                        #endregion DP20-Kalibration

                        #region PTC-Kalibration

                        case 65315:
                            return "AD7794_KALIBRIERUNG_KALIBRIERE_PTC_R_MESSUNG";

                        #endregion PTC-Kalibration

                        case 65313:
                            return "COMMON_COMMAND_CALIBRATE_4_20_MA_OUTPUTS";

                        default:
                            // DP20 byte base is 0, so byte distances here equal raw addresses.
                            result = address - position_byte_device;
                            switch (result)
                            {
                                case 4012:
                                    return "DP20_MEDIUM";

                                case 4009:
                                    return "DP20_MEDIUM_DEFAULT";

                                // Distances 61 to 67 hold counts and decimals. DP20's case at 62
                                // hides the system byte key
                                // generic-sdi-12-max-measurement-duration, which DP20 does not
                                // return from any table.
                                case 61:
                                    return "DP20_CUSTOM_USERTABLES_NUM_OF_TEMPERATURES";

                                case 2660:
                                    return "DP20_CUSTOM_USERTABLES_TEMPERATURES";

                                case 62:
                                    return "DP20_CUSTOM_USERTABLES_NUM_OF_CONCENTRATIONS";

                                case 2760:
                                    return "DP20_CUSTOM_USERTABLES_CONCENTRATIONS";

                                case 226:
                                    return "DP20_CUSTOM_MEDIUM_NAME";

                                case 4016:
                                    return "DP20_TEMPERATURE_UNIT";

                                case 4008:
                                    return "DP20_ADJUSTMENT_ACTIVE";

                                case 4007:
                                    return "DP20_OUT_OF_RANGE_ACTIVE";

                                case 4013:
                                    return "DP20_IOUT1_OUTPUT_OPTION";

                                case 4015:
                                    return "DP20_IOUT1_OUTPUT_PARAMETER";

                                case 4011:
                                    return "generic-sdi-12-m-response";

                                // Address 29 gives DP20_OUTPUT_PROTOCOL_MODBUS. The system byte
                                // table has no case for 29.
                                case 29:
                                    return "DP20_OUTPUT_PROTOCOL_MODBUS";

                                case 260:
                                    return "generic-measurement-table-identifier";

                                case 1960:
                                    return "generic-measurement-table-unit";

                                case 4014:
                                    return "DP20_POLUNG_INVERTIERT";

                                case 4010:
                                    return "DP20_FREQUENZAUSGABE_AKTIVIERT";

                                case 65:
                                    return "DP20_SBP_DECIMALPLACES_DICHTE";

                                case 66:
                                    return "DP20_SBP_DECIMALPLACES_KONZENTRATION";

                                case 67:
                                    return "DP20_SBP_DECIMALPLACES_TEMPERATUREN";

                                case 63:
                                    return "DP20_SYSEMTABELLEN_MEDIUM1_ANZAHL_TEMPERATUREN";

                                case 64:
                                    return "DP20_SYSEMTABELLEN_MEDIUM2_ANZAHL_TEMPERATUREN";

                                default:
                                    // DP20 byte keys stop at 4016, below 4400. Every address from
                                    // 4400 upward misses the byte switch and arrives here.
                                    result = address - position_long_device;
                                    switch (result)
                                    {
                                        #region CustomParameter

                                        // The set-point block uses a stride of 4 across NaCl,
                                        // CaCl2, MgCl2 and custom. Set points are at 676 to 688,
                                        // then minimum, maximum and range follow the same order,
                                        // and so do span and min value.
                                        case 676:
                                            return "DP20_NACL_SET_POINT";

                                        case 692:
                                            return "DP20_NACL_MINIMUM_SET_POINT";

                                        case 708:
                                            return "DP20_NACL_MAXIMUM_SET_POINT";

                                        case 740:
                                            return "DP20_NACL_IOUT1_CONCENTRATION_SPAN";

                                        case 724:
                                            return "DP20_NACL_IOUT1_CONCENTRATION_MIN_VALUE";

                                        case 780:
                                            return "DP20_NACL_SET_POINT_RANGE";

                                        case 680:
                                            return "DP20_CACL2_SET_POINT";

                                        case 696:
                                            return "DP20_CACL2_MINIMUM_SET_POINT";

                                        case 712:
                                            return "DP20_CACL2_MAXIMUM_SET_POINT";

                                        case 744:
                                            return "DP20_CACL2_IOUT1_CONCENTRATION_SPAN";

                                        case 728:
                                            return "DP20_CACL2_IOUT1_CONCENTRATION_MIN_VALUE";

                                        case 784:
                                            return "DP20_CACL2_SET_POINT_RANGE";

                                        case 684:
                                            return "DP20_MGCL2_SET_POINT";

                                        case 700:
                                            return "DP20_MGCL2_MINIMUM_SET_POINT";

                                        case 716:
                                            return "DP20_MGCL2_MAXIMUM_SET_POINT";

                                        case 748:
                                            return "DP20_MGCL2_IOUT1_CONCENTRATION_SPAN";

                                        case 732:
                                            return "DP20_MGCL2_IOUT1_CONCENTRATION_MIN_VALUE";

                                        case 788:
                                            return "DP20_MGCL2_SET_POINT_RANGE";

                                        case 688:
                                            return "DP20_CUSTOM_SET_POINT";

                                        case 704:
                                            return "DP20_CUSTOM_MINIMUM_SET_POINT";

                                        case 720:
                                            return "DP20_CUSTOM_MAXIMUM_SET_POINT";

                                        case 752:
                                            return "DP20_CUSTOM_IOUT1_CONCENTRATION_SPAN";

                                        case 736:
                                            return "DP20_CUSTOM_IOUT1_CONCENTRATION_MIN_VALUE";

                                        case 792:
                                            return "DP20_CUSTOM_SET_POINT_RANGE";

                                        #endregion CustomParameter

                                        #region Benutzertabelle

                                        // The user-table columns T01 to T26 are 400 apart: 880 +
                                        // 400 × 25 = 10880.
                                        case 880:
                                            // T01 is address 5280 and T26 is address 15280.
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T01";

                                        case 1280:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T02";

                                        case 1680:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T03";

                                        case 2080:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T04";

                                        case 2480:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T05";

                                        case 2880:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T06";

                                        case 3280:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T07";

                                        case 3680:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T08";

                                        case 4080:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T09";

                                        case 4480:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T10";

                                        case 4880:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T11";

                                        case 5280:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T12";

                                        case 5680:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T13";

                                        case 6080:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T14";

                                        case 6480:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T15";

                                        case 6880:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T16";

                                        case 7280:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T17";

                                        case 7680:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T18";

                                        case 8080:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T19";

                                        case 8480:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T20";

                                        case 8880:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T21";

                                        case 9280:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T22";

                                        case 9680:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T23";

                                        case 10080:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T24";

                                        case 10480:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T25";

                                        case 10880:
                                            return "DP20_CUSTOM_USERTABLES_DENSITY_T26";

                                        #endregion Benutzertabelle

                                        #region Works

                                        case 412:
                                            return "DP20_CONCENTATION_ADJUSTMENT";

                                        case 408:
                                            return "DP20_DENSITY_ADJUSTMENT";

                                        case 768:
                                            return "DP20_DELAY_OUT_OF_RANGE";

                                        #endregion Works

                                        #region Mixercontroller erweitert

                                        case 148:
                                            return "DP20_MIXERCONTROLLER_PROPORTIONAL_FACTOR";

                                        case 152:
                                            return "DP20_MIXERCONTROLLER_INTEGRAL_FACTOR";

                                        case 156:
                                            return "DP20_MIXERCONTROLLER_DIFFERENTIAL_FACTOR";

                                        case 756:
                                            return "DP20_MIXERCONTROLLER_CONTROL_INTERVAL";

                                        case 760:
                                            return "DP20_MIXERCONTROLLER_MINIMUM_PULSE_LENGTH";

                                        case 764:
                                            return "DP20_MIXERCONTROLLER_INPUT_DELAY";

                                        #endregion Mixercontroller erweitert

                                        #region Sensorkalibrierung

                                        case 376:
                                            return "DP20_MEDIUM_TEMPERATURE_OFFSET";

                                        case 372:
                                            return "DP20_INTERNAL_TEMPERATURE_OFFSET";

                                        case 652:
                                            return "DP20_IOUT1_DENSITY_SPAN";

                                        case 648:
                                            return "DP20_IOUT1_DENSITY_MIN_VALUE";

                                        case 368:
                                            return "DP20_IOUT2_4_20_MA_SPAN";

                                        case 364:
                                            return "DP20_IOUT2_4_MA_VALUE";

                                        case 104:
                                            return "DP20_MEASUREMENT_OUTPUT_INTERVAL";

                                        case 108:
                                            return "DP20_RESONANZOFFSET";

                                        case 112:
                                            return "DP20_AMPLITUDENREGELUNG_BIS";

                                        case 116:
                                            return "DP20_PHASENREGELUNG_AB";

                                        case 120:
                                            return "DP20_AMPLITUDENREGELUNG_P";

                                        case 124:
                                            return "DP20_AMPLITUDENREGELUNG_D";

                                        case 128:
                                            return "DP20_PHASENREGELUNG_P";

                                        case 132:
                                            return "DP20_PHASENREGELUNG_I";

                                        case 136:
                                            return "DP20_PHASENREGELUNG_D";

                                        case 328:
                                            return "DP20_MITTELWERT_PERIODE";
                                        #endregion Sensorkalibrierung

                                        #region Systemtabelle

                                        case 244:
                                            return "DP20_SYSEMTABELLEN_MEDIUM1_TEMPERATURTABLE_TEMPERATURE";

                                        case 160:
                                            return "DP20_SYSEMTABELLEN_MEDIUM1_PERIODENTABELLE_PERIODE";

                                        case 796:
                                            return "DP20_SYSEMTABELLEN_MEDIUM1_DICHTETABELLE_DICHTE";

                                        case 524:
                                            return "DP20_SYSEMTABELLEN_MEDIUM2_TEMPERATURTABLE_TEMPERATURE";

                                        case 440:
                                            return "DP20_SYSEMTABELLEN_MEDIUM2_PERIODENTABELLE_PERIODE";

                                        // 11280 is the largest DP20 long distance, which is
                                        // address 15680.
                                        case 11280:
                                            return "DP20_SYSEMTABELLEN_MEDIUM2_DICHTETABELLE_DICHTE";
                                        #endregion Systemtabelle

                                        #region DP20 - Kalibration

                                        case 424:
                                            return "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_SOLLDICHTE";

                                        case 416:
                                            return "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_TEMPERATUR";

                                        case 432:
                                            return "DP20_DP20_KALIBRIERUNG_LUFT_MEDIUM_PERIODE";

                                        case 428:
                                            return "DP20_DP20_KALIBRIERUNG_WASSER_KALT_SOLLDICHTE";

                                        case 420:
                                            return "DP20_DP20_KALIBRIERUNG_WASSER_KALT_TEMPERATUR";

                                        case 436:
                                            return "DP20_DP20_KALIBRIERUNG_WASSER_KALT_PERIODE";

                                        case 400:
                                            return "DP20_DP20_KALIBRIERUNG_WASSER_WARM_SOLLDICHTE";

                                        case 396:
                                            return "DP20_DP20_KALIBRIERUNG_WASSER_WARM_TEMPERATUR";

                                        case 404:
                                            return "DP20_DP20_KALIBRIERUNG_WASSER_WARM_PERIODE";

                                        case 384:
                                            return "DP20_DP20_KALIBRIERUNG_WASSER_TEMPERATURKOEFFIZIENT";

                                        #endregion DP20 - Kalibration

                                        #region PTC - Kalibration

                                        // 96 is address 4496. The only smaller DP20 long distances
                                        // are the output-calibration keys at 80 to 92.
                                        case 96:
                                            return "AD7794_KALIBRIERUNG_PTC_KALIBRIERWERTE_PT1000_CAL";

                                        case 668:
                                            return "AD7794_KALIBRIERUNG_PTC_KALIBRIERWID_MEDIUM";

                                        case 672:
                                            return "AD7794_KALIBRIERUNG_PTC_KALIBRIERWID_INTERN";

                                        case 656:
                                            return "PTC_PARAMETER_PT1000_LINEARISIERUNG";

                                        case 660:
                                            return "PTC_PARAMETER_PT1000_MULT_THERM";

                                        case 664:
                                            return "PTC_PARAMETER_PT1000_BASIS_OFFSET";

                                        #endregion PTC - Kalibration

                                        #region Common - Kalibration

                                        case 80:
                                            return "DP20_KALIB_IOUT1_DIGITS_FUER_4_MA";

                                        case 84:
                                            return "DP20_KALIB_IOUT2_DIGITS_FUER_4_MA";

                                        case 88:
                                            return "DP20_KALIB_IOUT1_DIGITS_FUER_4_20_MA";

                                        case 92:
                                            return "DP20_KALIB_IOUT2_DIGITS_FUER_4_20_MA";

                                            #endregion Common - Kalibration
                                    }

                                    break;
                            }

                            break;
                    }

                    // End of the DP20 branch. Unmatched addresses continue to the system switch.
                    break;
                #endregion DP20

                #region LSH
                case DeviceConstants.DEV_BYTE_LSH:
                    switch (address)
                    {
                        // LSH - General
                        case 65490:
                            // 65488 gives generic-analog-out-simulate-current on LSH, as on UH,
                            // SSG and SWA10, and not the system key generic-sdi-12-sensor-search.
                            return "LSH_COMMAND_HEATING_TEST";

                        case 65488:
                            return "generic-analog-out-simulate-current";

                        case 65489:
                            return "LSH_COMMAND_SIMULATE_DIGOUT";

                        case 65314:
                            return "COMMON_COMMAND_CALIBRATE_4_20_MA_OUTPUTS";

                        case 65322:
                            return "COMMON_COMMAND_SIMULATE_CURRENTOUTPUT";

                        default:
                            result = address - position_byte_device;
                            // LSH byte base is 0. As elsewhere, the long table runs only when this
                            // one misses.
                            switch (result)
                            {
                                #region Tabellen

                                case 71:
                                    return "LSH_GEOMETRY_FORMHISTORY";

                                case 70:
                                    return "LSH_GEOMETRY_OLDFORMHISTORY";

                                case 4492:
                                    return "LSH_MOVINGFILTER_MAXIMALFILTERDELAY";

                                case 3961:
                                    return "LSH_MOVINGFILTER_TYPE";

                                case 4030:
                                    return "LSH_HEATING_WORKFLOW";

                                case 68:
                                    return "LSH_HEATING_DRAFTMEASUREMENTDURATION";

                                case 3969:
                                    return "COMMON_UNITS_SNOWDEPTH";

                                case 61:
                                    return "COMMON_DECIMALS_SNOWDEPTH";

                                case 3970:
                                    return "generic-units-temperature";

                                case 62:
                                    return "generic-decimals-temperature";

                                case 3966:
                                    return "generic-sdi-12-m-response";

                                // Address 27 gives generic-analog-out-status here. The system byte
                                // table would give generic-rs-485-protocol-measurement-output for
                                // 27.
                                case 27:
                                    return "generic-analog-out-status";

                                case 3975:
                                    return "LSH_ANALOGOUTPUT_OUTPUTVALUE";

                                case 3967:
                                    return "LSH_GEOMETRY_UNCERTAINTYCHOICE";

                                case 4776:
                                    return "LSH_STATUS_MINIMUM_HOLDINGTIME";

                                case 72:
                                    return "LSH_MEASUREMENTCHOICE_AV1";

                                case 73:
                                    return "LSH_MEASUREMENTCHOICE_AV2";

                                case 74:
                                    return "LSH_MEASUREMENTCHOICE_AV3";

                                case 75:
                                    return "LSH_MEASUREMENTCHOICE_AV4";

                                case 4500:
                                    return "LSH_FILTER_2_SIGMA_SCALE";

                                case 3963:
                                    return "LSH_MEASDURATION_INTERPRETATION";

                                case 260:
                                    return "generic-measurement-table-identifier";

                                // 1110 is the unit key on LSH, not the 1900 or 1960 seen on other
                                // types. Its identifier is 260, as on DP20, TQAMP2 and SWA10.
                                case 1110:
                                    return "generic-measurement-table-unit";

                                case 3962:
                                    return "generic-reset-behavior";

                                case 63:
                                    return "LSH_MEASUREMENT_LASERMEASUREMENTDURATION";

                                case 64:
                                    return "LSH_MEASUREMENT_ZEITANTEIL_FUER_LEICA_QUAL";

                                case 4484:
                                    return "LSH_MEASUREMENT_DIMETIXMULT_SPRUNG_21";

                                case 4480:
                                    return "LSH_MEASUREMENT_DIMETIXMULT_SPRUNG_20";

                                // 4488 lies above the 4400 long base, yet this byte case claims
                                // the address first. Its long distance, 88, has no LSH case
                                // anyway.
                                case 4488:
                                    return "LSH_QUALITAET_FILTERDAUER";

                                case 3960:
                                    return "LSH_QUALITAET_TYPE";

                                case 4504:
                                    return "LSH_QUALITAET_FERNGRENZE";

                                case 4508:
                                    return "LSH_QUALITAET_GEWICHTUNG_BREITE";

                                case 65:
                                    return "LSH_HEATING_12V_DUTYANTEIL_16TEL";

                                case 69:
                                    return "LSH_HEATING_24V_DUTYANTEIL_16TEL";

                                case 66:
                                    return "LSH_HEATING_BESCHLAG_FEHLERMASKE";

                                case 67:
                                    return "LSH_HEATING_BESCHLAG_DIMETIXANZ";

                                case 4496:
                                    return "LSH_HEATING_BESCHLAG_DIMETIX1";

                                case 4512:
                                    return "LSH_HEATING_BESCHLAG_DIMETIX2";

                                case 4516:
                                    return "LSH_HEATING_BESCHLAG_DIMETIX3";

                                case 4772:
                                    return "LSH_HEATING_LASERMINIMALEMESSDISTANZ";

                                case 4520:
                                    return "LSH_ANALOGOUTPUT_KALIB_IOUT_DIGITS_4_MA";

                                case 4524:
                                    return "LSH_ANALOGOUTPUT_KALIB_IOUT_DIGITS_4_20_MA";

                                case 4780:
                                    return "LSH_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSMULT";

                                case 3976:
                                    return "LSH_NEIGUNGSSENSOR_START_TEMPERATURKALIBRIERUNG";

                                case 4528:
                                    return "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_ANZ";

                                case 4568:
                                    return "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_TEMP";

                                case 4608:
                                    return "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_X_RI";

                                case 4648:
                                    return "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_Y_RI";

                                case 4688:
                                    return "LSH_NEIGUNGSSENSOR_TEMPERATURKOMP_Z_RI";

                                case 4732:
                                    return "LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_OFFSET";

                                case 4744:
                                    return "LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_SENSITIVITY";

                                case 4756:
                                    return "LSH_NEIGUNGSSENSOR_KALIBRATIONSWERTE_ROTATION";
                                #endregion Tabellen
                                default:
                                    // LSH long distances start at 384, and no LSH byte case sits
                                    // on addresses 4400 to 4472 or on 4640. The system long keys
                                    // at the shared 4400 base therefore stay reachable.
                                    result = address - position_long_device;
                                    switch (result)
                                    {
                                        #region Additional Parameter

                                        // 1320 is address 5720.
                                        case 1320:
                                            return "LSH_GEOMETRY_DISTANCEFACTOR";

                                        case 1324:
                                            return "LSH_GEOMETRY_OLDDISTANCEFACTOR";

                                        case 888:
                                            return "LSH_SNOWDEPTH_DISTANCETOZERO";

                                        case 912:
                                            return "LSH_STATUSLIMITS_SNOWDEPTHLIMIT";

                                        case 916:
                                            return "LSH_STATUSLIMITS_REFLECTION_MAXSNOWDEPTH";

                                        case 1340:
                                            return "LSH_STATUSLIMITS_REFLECTION_QUALITYRATE";

                                        case 1344:
                                            return "LSH_HEATING_QUALITYRATE";

                                        case 1316:
                                            return "LSH_HEATING_MINIMALVOLTAGE";

                                        case 880:
                                            return "LSH_ANALOGOUTPUT_IOUT_4_20_MA_SPAN";

                                        case 884:
                                            return "LSH_ANALOGOUTPUT_IOUT_4_MA_VALUE";
                                        #endregion Additional Parameter

                                        #region Heizungsparameter

                                        case 1284:
                                            return "LSH_HEATING_ZIELTEMPERATUR";

                                        case 1292:
                                            return "LSH_HEATING_EISABHEIZUNG_ZIELTEMPERATUR";

                                        case 1308:
                                            return "LSH_HEATING_HEIZSTOPTEMPERATUR";

                                        case 1336:
                                            return "LSH_HEATING_INTERNETEMPERATURANPASSUNG";
                                        #endregion Heizungsparameter

                                        #region Neigungssensor

                                        case 1328:
                                            return "LSH_NEIGUNGSSENSOR_BACKUP_ABSTANDSFAKTOR";

                                        case 1332:
                                            return "LSH_NEIGUNGSSENSOR_NEIGUNGSSCHWANKUNG_BEI_GEOM";

                                        case 1348:
                                            return "LSH_NEIGUNGSSENSOR_NEIGUNGSABWEICHUNGSOFFSET";

                                        case 1296:
                                            return "LSH_NEIGUNGSSENSOR_KAL_TEMPERATUR_FUER_NEIGUNG";

                                        case 1300:
                                            return "LSH_NEIGUNGSSENSOR_LASER_GIER_KORREKTUR";

                                        case 1304:
                                            return "LSH_NEIGUNGSSENSOR_LASER_STEIGUNGS_KORREKTUR";
                                        #endregion Neigungssensor

                                        #region RAUSCHEN

                                        // 384 is address 4784, just past the byte cases, which end
                                        // at 4780.
                                        case 384:
                                            return "LSH_RAUSCHEN_X_ACHSE";

                                        case 388:
                                            return "LSH_RAUSCHEN_Y_ACHSE";

                                        case 392:
                                            return "LSH_RAUSCHEN_Z_ACHSE";
                                            #endregion RAUSCHEN
                                    }
                                    break;
                            }
                            break;
                    }
                    // End of the LSH branch. Unmatched addresses go on to the system switch.
                    break;
                #endregion LSH

                case DeviceConstants.DEV_BYTE_TQAMP2://TQAMP2
                    // Type 68 uses the offsets set for case 68 in UpdateIndices: byte base 0, long
                    // base 4400.
                    switch (address)
                    {
                        // 65320 is the switch-off command here. HD20, MAE and SPA use 65320 for
                        // other keys.
                        case 65320:
                            return "TQAMP2_COMMAND_SWITCH_OFF";

                        case 65495:
                            return "TQAMP2_COMMAND_DATA_STORAGE";

                        case 65319:
                            return "TQAMP2_MAINTENANCE_COMMAND_TESTE_SPEZIALMESSTEIL";

                        case 65322:
                            return "TQAMP2_MAINTENANCE_COMMAND_TESTE_DISPLAY";

                        default:
                            result = address - position_byte_device;
                            // Byte base 0, so these distances are raw addresses, from 61 up to
                            // 4018.
                            switch (result)
                            {
                                case 227:
                                    return "TQAMP2_NAME";

                                case 3966:
                                    return "TQAMP2_ID";

                                case 4016:
                                    return "TQAMP2_RF_CHANNEL";

                                case 3964:
                                    return "TQAMP2_SENSORS_TEMPERATURE_COMPENSATION";

                                case 3972:
                                    return "TQAMP2_SENSORS_MEASUREMENT_FREQUENCY";

                                case 4018:
                                    return "TQAMP2_SENSORS_CONDUCTIVITY_DECIMALS";

                                case 3963:
                                    return "TQAMP2_SENSORS_FLUORESCENCE_GAIN";

                                case 3970:
                                    return "TQAMP2_SENSORS_FLUORESCENCE_TRACER";

                                case 65:
                                    return "TQAMP2_SENSORS_RECORDING_TIME";

                                case 72:
                                    return "TQAMP2_SENSORS_INACTIVITY_TIMEOUT";

                                case 260:
                                    return "generic-measurement-table-identifier";

                                case 1960:
                                    return "generic-measurement-table-unit";

                                case 3104:
                                    return "TQAMP2_MAINTENANCE_DEVICE_ID";

                                case 3971:
                                    return "TQAMP2_MAINTENANCE_USB_MODUS";

                                case 3962:
                                    return "TQAMP2_MAINTENANCE_MELVATO_ADDON_BOARD";

                                // Address 62 gives TQAMP2_MAINTENANCE_RF_CHANNEL, which hides the
                                // system byte key at 62. The eight numbered channels follow at 74
                                // to 81.
                                case 62:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL";

                                case 74:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_1";

                                case 75:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_2";

                                case 76:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_3";

                                case 77:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_4";

                                case 78:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_5";

                                case 79:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_6";

                                case 80:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_7";

                                case 81:
                                    return "TQAMP2_MAINTENANCE_RF_CHANNEL_8";

                                case 4012:
                                    return "TQAMP2_MAINTENANCE_RF_POWER";

                                case 4013:
                                    return "TQAMP2_MAINTENANCE_RF_DATENRATE";

                                case 63:
                                    return "TQAMP2_MAINTENANCE_RF_PAKET_TIMEOUT";

                                case 64:
                                    return "TQAMP2_MAINTENANCE_RF_PAKET_ENDE_ZEICHEN";

                                case 3967:
                                    return "TQAMP2_MAINTENANCE_RF_ADRESSMODUS";

                                case 3968:
                                    return "TQAMP2_MAINTENANCE_RF_CRC_MODUS";

                                case 61:
                                    return "TQAMP2_MAINTENANCE_RF_BROADCAST_ADDRESS";

                                case 4014:
                                    return "TQAMP2_MAINTENANCE_RF_BAUDRATE";

                                case 4015:
                                    return "TQAMP2_MAINTENANCE_RF_FLOWCONTROL";

                                case 66:
                                    return "TQAMP2_MAINTENANCE_DISPLAY_RED";

                                case 67:
                                    return "TQAMP2_MAINTENANCE_DISPLAY_GREEN";

                                case 68:
                                    return "TQAMP2_MAINTENANCE_DISPLAY_BLUE";

                                case 3969:
                                    return "TQAMP2_MAINTENANCE_DISPLAY_BACKLIGHT_MODE";

                                case 71:
                                    return "TQAMP2_MAINTENANCE_DISPLAY_BACKLIGHT_TIME";

                                default:
                                    result = address - position_long_device;
                                    // TQAMP2 long distances start at 84 and do not include 240.
                                    // The system long keys at the shared 4400 base therefore stay
                                    // reachable.
                                    switch (result)
                                    {
                                        #region Datenerfassung

                                        // 84 is address 4484. MAE gives mrl-sync-date-last for its
                                        // long distance 84 as well, which on MAE is address 22344.
                                        case 84:
                                            return "mrl-sync-date-last";

                                        case 88:
                                            return "mrl-sync-time-last";

                                        case 116:
                                            return "TQAMP2_SEND_INTERVAL";

                                        case 484:
                                            return "TQAMP2_SENSORS_CELL_CONSTANT";

                                        case 488:
                                            return "TQAMP2_SENSORS_TEMPERATURE_COEFFICIENT";

                                        case 108:
                                            return "TQAMP2_SENSORS_CONSTANT_MEASUREMENT_FREQUENCY";

                                        case 112:
                                            return "TQAMP2_SENSORS_NTC_BETA";

                                        case 104:
                                            return "TQAMP2_SENSORS_WINDSPEED_MEASUREMENT_DURATION";
                                        #endregion Datenerfassung

                                        #region Wartung

                                        case 132:
                                            return "TQAMP2_MAINTENANCE_RF_PAKET_LAENGE";

                                        case 120:
                                            return "TQAMP2_MAINTENANCE_RF_UNIQUE_ID";

                                        case 124:
                                            return "TQAMP2_MAINTENANCE_RF_SYSTEM_ID";

                                        case 128:
                                            return "TQAMP2_MAINTENANCE_RF_DESTINATION_ID";

                                        case 136:
                                            return "TQAMP2_MAINTENANCE_DISPLAY_LICHTSENSOR_MINIMUM";

                                        case 140:
                                            return "TQAMP2_MAINTENANCE_DISPLAY_LICHTSENSOR_MAXIMUM";

                                        case 492:
                                            return "TQAMP2_MAINTENANCE_TESTSENSOR_R1";

                                        case 496:
                                            return "TQAMP2_MAINTENANCE_TESTSENSOR_R2";

                                        case 500:
                                            return "TQAMP2_MAINTENANCE_TESTSENSOR_R3";

                                        case 504:
                                            return "TQAMP2_MAINTENANCE_TESTSENSOR_R4";

                                        case 508:
                                            return "TQAMP2_MAINTENANCE_TESTSENSOR_R6";

                                        case 512:
                                            return "TQAMP2_MAINTENANCE_TESTSENSOR_R7";

                                        case 540:
                                            return "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_REFERENZSPANNUNG";

                                        case 516:
                                            return "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R421";

                                        case 520:
                                            return "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R426";

                                        case 524:
                                            return "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R427";

                                        case 528:
                                            return "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R428";

                                        case 532:
                                            return "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R430";

                                        case 536:
                                            return "TQAMP2_MAINTENANCE_SPEZIALMESSTEIL_R431";
                                            #endregion Wartung
                                    }

                                    break;
                            }

                            break;
                    }

                    // End of the TQAMP2 branch. Unmatched addresses continue to the system switch.
                    break;
                
                case DeviceConstants.DEV_BYTE_SWA10: //SWA10
                    // SWA10 uses byte base 0 and long base 4060.
                    switch (address)
                    {
                        // 65489 to 65491 are SWA10 commands, so the system keys for 65489 and
                        // 65490 are not returned on SWA10.
                        case 65489:
                            return "SWA10_COMMAND_GEOMETRY_CALIBRATION";

                        case 65490:
                            return "SWA10_COMMAND_RESET_ALL_COUNTERS";

                        case 65491:
                            return "SWA10_COMMAND_GNSS_FACTORY_RESET";

                        case 65488:
                            return "generic-analog-out-simulate-current";

                        case 65313:
                            return "COMMON_COMMAND_CALIBRATE_4_20_MA_OUTPUTS";

                        case 65314:
                            return "COMMON_COMMAND_SIMULATE_CURRENTOUTPUT";

                        default:
                            result = address - position_byte_device;
                            // Byte base 0, with distances from 61 to 3162. All of them lie below
                            // the 4060 long base.
                            switch (result)
                            {
                                // 3161 gives generic-measurement-interval. The system long table
                                // also returns this key at distance 8, which with SWA10's base is
                                // address 4068, so two SWA10 addresses share it.
                                case 3161:
                                    return "generic-measurement-interval";

                                case 3061:
                                    return "SWA10_GEOMETRY";

                                case 3162:
                                    return "generic-units-swe";

                                case 3065:
                                    return "SWA10_GNSS_LOSSES";

                                case 61:
                                    return "SWA10_MEASUREMENT_CHOICE_AV1";

                                case 62:
                                    return "SWA10_MEASUREMENT_CHOICE_AV2";

                                case 63:
                                    return "SWA10_MEASUREMENT_CHOICE_AV3";

                                case 64:
                                    return "SWA10_MEASUREMENT_CHOICE_AV4";

                                // 258 gives generic-sdi-12-address here. Address 160, where the
                                // system table has the same key, has no SWA10 case, so it gives
                                // the key too.
                                case 258:
                                    return "generic-sdi-12-address";

                                case 3160:
                                    return "generic-sdi-12-m-response";

                                case 260:
                                    return "generic-measurement-table-identifier";

                                case 1960:
                                    return "generic-measurement-table-unit";

                                case 3066:
                                    return "SWA10_MAINTENANCE_GNSS_CHECKSUM";

                                case 3159:
                                    return "SWA10_MAINTENANCE_GNSS_AUTO_RESET";

                                case 3062:
                                    return "SWA10_MAINTENANCE_STATIONSGEOMETRIE_AUFTRAG";

                                case 3064:
                                    return "SWA10_MAINTENANCE_FAHRPLAN_UEBERGABE";

                                case 3063:
                                    return "SWA10_MAINTENANCE_GERAET_IST";

                                default:
                                    // SWA10 long distances run from 76 to 692 and include none of
                                    // the system long distances. Both long tables can therefore
                                    // match at the shared 4060 base.
                                    result = address - position_long_device;
                                    switch (result)
                                    {
                                        case 688:
                                            return "SWA10_MAXIMUM_EST_UNCERTAINTY";

                                        case 692:
                                            return "SWA10_MINIMUM_SIGNAL_QUALITY";

                                        case 128:
                                            return "SWA10_MEASUREMENT_TIME_SHIFT";

                                        case 480:
                                            return "SWA10_IOUT1_SWE_4_20_MA_SPAN";

                                        case 484:
                                            return "SWA10_IOUT1_SWE_4_MA_VALUE";

                                        // 76 is address 4136.
                                        case 76:
                                            return "mrl-time-zone";

                                        case 116:
                                            return "SWA10_MAINTENANCE_QUALITAET_MULT";

                                        case 112:
                                            return "SWA10_MAINTENANCE_QUALTIAET_DIVISOR_OFFSET";

                                        case 684:
                                            return "SWA10_MAINTENANCE_GRENZE_GC_ANTENNENEMPFANG";

                                        case 80:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_VALUE";

                                        case 84:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_VALUE";

                                        case 96:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT1_DIGITS_SPAN";

                                        case 100:
                                            return "SYSTEM_CALIB_OUTPUTS_IOUT2_DIGITS_SPAN";
                                    }

                                    break;
                            }

                            break;
                    }

                    // End of the last device branch. Every break above arrives at the system
                    // switch below.
                    break;
            }

            // Shared system keys. This switch is reached by every address no device branch
            // returned for, including addresses of unknown device types.
            switch (address)
            {
                // rs-485-2
                case 65290:
                    // These raw-address cases apply only when the device branch did not return for
                    // the address. A device list that names one of these addresses overrides the
                    // key given here.
                    return "generic-rs-485-port-transparency-rs-485-2";

                case 65488:
                    // 65488 to 65490 give the SDI-12 search and address keys only where the device
                    // branch has no case for them. HD20, UH, SSG, IDS, DP20, LSH and SWA10 list at
                    // least one of these addresses themselves.
                    return "generic-sdi-12-sensor-search";

                case 65490:
                    return "generic-sdi-12-change-sensor-address";

                case 65489:
                    return "generic-ask-sensor-address";

                case 65494:
                    // 65494 gives mrl-sdi-12-transparency for types that do not list it. MRL2 and
                    // MRL3 also return that key for 65492, and IDS uses 65494 for its own test
                    // command.
                    return "mrl-sdi-12-transparency";

                case 65289:
                    return "generic-rs-485-protocol-modbus-set-default";

                // System
                case 65281:
                    // No device branch in this method lists any address from 65281 to 65290, so
                    // this block gives the same keys for every device type.
                    return "generic-special-functions-device-status";

                case 65282:
                    return "generic-special-functions-view-setup";

                case 65472:
                    return "generic-special-functions-continuous-meas-mode";

                case 65287:
                    return "generic-special-functions-set-factory-default";

                case 65284:
                    return "generic-special-functions-temp-load-factory-default";

                case 65473:
                    return "generic-special-functions-relaunch-program";

                case 65474:
                    return "generic-special-functions-replace-program";

                case 65286:
                    return "SYSTEM_COMMAND_RESTORE_BASIC_SETTINGS";

                case 65285:
                    return "SYSTEM_COMMAND_DEFINE_FACTORY_SETTINGS";

                case 65283:
                    return "SYSTEM_COMMAND_SET_WHOLE_FACTORY_DEFAULT";

                // SPA, UH, SSG and DP20 list 65318 themselves, so this key comes only from the
                // other types.
                case 65318:
                    return "SYSTEM_COMMAND_TEST_SOMMERINTERFACE";

                case 65493:
                    return "SYSTEM_COMMAND_MODEMSTATUS";

                // Errorcheck
                case 65316:
                    // MAE, UH, SPA, SSG, IDS and DP20 return their own keys for 65316, so this key
                    // comes only from the other types.
                    return "SYSTEM_COMMAND_FEHLERSUCHE";

                default:
                    // System byte base is 0 for every type set in UpdateIndices, so these
                    // distances are raw addresses.
                    result = address - position_byte_system;
                    // The system byte keys sit at raw addresses 0 to 37, plus 62, 160 and 225.
                    // Base-0 device tables can hide them. A base-60 device reaches addresses 0 to
                    // 59 here because their device distances are negative.
                    switch (result)
                    {
                        #region rs-485-2
                        case 13:
                            return "generic-language";
                        // Address 14 gives generic-decimals-character here. HD20 uses 17 for that
                        // key and has no byte case for 14, so on HD20 both addresses give it.
                        case 14:
                            return "generic-decimals-character";
                        case 20:
                            return "generic-measurement-trigger";
                        case 21:
                            return "generic-sleep-mode";
                        #endregion

                        #region rs-485
                        case 5:
                            return "generic-rs-485-protocol-device-number";
                        case 6:
                            return "generic-rs-485-protocol-system-key";
                        case 1:
                            return "generic-rs-485-protocol-output-protocol";
                        // 27 and 28 give one key, and so do 15 and 19.
                        case 27:
                            return "generic-rs-485-protocol-measurement-output";
                        case 28:
                            return "generic-rs-485-protocol-measurement-output";
                        case 23:
                            return "generic-rs-485-protocol-information";
                        case 24:
                            return "generic-rs-485-protocol-wake-up-sequence";
                        case 35:
                            return "generic-rs-485-port-baud-rate";
                        case 31:
                            return "generic-rs-485-port-parity-stop-bits";
                        case 15:
                            return "generic-rs-485-port-flow-control";
                        case 19:
                            return "generic-rs-485-port-flow-control";
                        case 36:
                            // 36 and 32 are the input-interface baud and parity keys. They sit
                            // next to 35 and 31, which hold the same settings for the rs-485 port.
                            return "SYSTEM_INPUTINTERFACE_BAUDRATE";
                        case 32:
                            return "SYSTEM_INPUTINTERFACE_PARITYSTOPBITS";
                        case 16:
                            return "mrl-com-port-flow-control";
                        case 11:
                            return "generic-rs-485-port-trig-polling";
                        case 9:
                            return "generic-rs-485-port-trig-timeout";
                        case 18:
                            return "generic-rs-485-port-trig-sleep-timeout";
                        case 17:
                            return "generic-rs-485-port-network-scan-extension";
                        case 37:
                            return "generic-rs-485-polling-delay";
                        case 26:
                            return "mrl-parallel-measurement-output";
                        #endregion

                        #region sdi-12
                        // 62 is the only system byte key between 38 and 159. HD20, DP20, LSH,
                        // TQAMP2 and SWA10 each have their own byte case at 62, so on those types
                        // this key is not returned for address 62.
                        case 62:
                            return "generic-sdi-12-max-measurement-duration";
                        case 225:
                            return "SYSTEM_SDI12_SLAVE_SENSORADDRESS";
                        case 25:
                            return "generic-sdi-12-information";
                        case 160:
                            return "generic-sdi-12-address";
                        #endregion

                        #region RX-Spezial
                        case 8:
                            return "generic-rs-485-protocol-modbus-device-address";

                        case 22:
                            return "SYSTEM_MODBUS_DATAENCODING";

                        // Address 0 reaches this case on every device type handled above and on
                        // unknown types. No device table has a case that matches address 0 at its
                        // own distance.
                        case 0:
                            return "SYSTEM_DEVICE";

                        case 10:
                            return "SYSTEM_OVERLAYNUMBER";
                            #endregion RX-Spezial
                    }

                    // The system long distance is checked only after the system byte distance
                    // missed. For example, HD20's 204 base makes address 212 give 8, which is
                    // "generic-measurement-interval".
                    result = address - position_long_system;
                    switch (result)
                    {
                        // Every multiple of 4 from 0 to 72 has a case in this switch, plus 240. A
                        // device long table that uses one of those distances at the same base
                        // hides the system key at that address.
                        case 8:
                            return "generic-measurement-interval";

                        case 48:
                            return "mrl-station-id";

                        case 4:
                            return "generic-melvato-id";

                        case 56:
                            return "mrl-interval-statistics-function";

                        // RS-485 communication schema
                        case 24:
                            return "generic-rs-485-protocol-prefix-holdback";

                        case 28:
                            return "generic-rs-485-port-minimum-response-time";

                        case 12:
                            return "generic-rs-485-port-transmitter-warm-up-time";

                        case 16:
                            return "generic-rs-485-port-sending-window";

                        case 20:
                            return "generic-rs-485-port-receiving-window";

                        case 60:
                            return "generic-rs-485-port-sending-window-rc";

                        case 64:
                            return "generic-rs-485-port-receiving-window-rc";

                        case 40:
                            return "SYSTEM_INPUTINTERFACE_MINIMUMRESPONSETIME";

                        case 44:
                            return "SYSTEM_INPUTINTERFACE_TRANSMITTERWARMUPTIME";

                        case 32:
                            return "SYSTEM_INPUTINTERFACE_SENDINGWINDOW";

                        case 36:
                            return "SYSTEM_INPUTINTERFACE_RECEIVINGWINDOW";

                        case 68:
                            return "generic-com-port-sending-window-rc";

                        case 72:
                            return "generic-com-port-receiving-window-rc";

                        case 240:
                            return "SYSTEM_INPUTINTERFACE_WAKEUP_TIMEOUT";

                        case 0:
                            // Distance 0 is the system long base itself: address 204 on HD20, 6560
                            // on MRL1, 10720 on MRL2, 22180 on MAE and MRL3, 3260 on IDS, 4060 on
                            // SWA10 and 4400 on the other listed types.
                            return "SYSTEM_SERIALNUMBER";

                        case 52:
                            // 52 gives SYSTEM_HOLDCOMMANDER only where no device table claimed the
                            // address first. On MRL1, MRL2 and MRL3, the hold-commander byte case
                            // sits on that same address.
                            return "SYSTEM_HOLDCOMMANDER";

                        // "NOT_SET" marks an item without a stable key. UpgradeParamValues skips
                        // such items, so their values are not carried over.
                        default:
                            return "NOT_SET";
                    }
            }
        }

        /// <summary>
        /// Copies parameter values from schemabase into schematarget, matching items by key. Both
        /// schemas must already be keyed by UpdateIndices.
        /// </summary>
        public static void UpgradeParamValues(SchemaObject schemabase, SchemaObject schematarget)
        {
            // Stays false unless both schemas have a station item with equal values. It decides,
            // for the whole walk, whether the station-bound attributes are copied.
            bool identical = false;

            // Attribute 34 is the station item. If the values are equal in both schemas,
            // station-specific settings are carried over too.
            SchemaItem stationItemBase = SchemaHelper.ItemOfAttribute(schemabase.MainMenu, 34);
            // The lookup for attribute 34 runs separately on each schema's MainMenu, so the two
            // station items may sit at different places in the two trees.
            SchemaItem stationItemTarget = SchemaHelper.ItemOfAttribute(schematarget.MainMenu, 34);
            // If either station item is missing, identical stays false and the station-bound
            // attributes below are not copied.
            if (stationItemBase != null && stationItemTarget != null && stationItemBase.Value.Equals(stationItemTarget.Value)) //*STATIONS
            {
                // With identical set to true, the attribute filter in the private overload never
                // returns early. Every keyed value item, station settings included, is then
                // copied.
                identical = true;
            }

            // The walk follows the base schema's tree. A target item whose key belongs to no keyed
            // value item in the base is never written and keeps its value.
            UpgradeParamValues(schemabase.MainMenu, schematarget, identical);
        }

        /// <summary>
        /// Walks the base tree. For each keyed value item it writes the value into the target item
        /// with the same key.
        /// </summary>
        private static void UpgradeParamValues(SchemaItem itembase, SchemaObject schematarget, bool identical)
        {
            #region update parameters
            // "NOT_SET" is the key given when no table matched an address. Items with that key are
            // not copied, but their children are still visited below.
            if (!itembase.Index.Equals("NOT_SET"))
            {
                // When the stations differ, station identity and SDI-12/baud settings keep the
                // target's values.
                if (!identical)
                {
                    // This filter runs before the item-type switch, so these attributes are
                    // skipped whatever their item type.
                    switch (itembase.Attribute)
                    {
                        // The filter matches on Attribute alone, not on the key. An item with one
                        // of these eight numbers is skipped whatever key it carries.
                        case 2: //Stationsname
                        case 23: //SDI-12 Stationsname
                        case 31: //Baudrate
                        case 34: //Stationsnummer
                        case 39: //SDI-12 Messzeit
                        case 40: //SDI-12 Parity/Stoppbits
                        case 41: //SDI-12 Response
                        case 42: //SDI-12 Adresse
                            // This return also skips the recursion below, so children of such an
                            // item are not visited either.
                            return;
                    }
                }

                // Only value-holding item types are copied. Menus, commands and other types fall
                // to the default branch.
                switch (itembase.ItemType)
                {
                    // Only the listed value types are written. Any other item type, including
                    // menus and tables, writes nothing, but its children are still walked below.
                    case ItemType.VALUECHOICE:
                    case ItemType.VALUECHOICEAUTOUPDATE:
                    case ItemType.VALUECHOICEMULTIINTLIST:
                    case ItemType.VALUECHOICEMULTIINTSTRINGLIST:
                    case ItemType.VALUECHOICEMULTISTRINGLIST:
                    case ItemType.VALUECHOICEONLINECHANGE:
                    case ItemType.VALUECHOICEWITHONLINEINFORMATION:
                    case ItemType.VALUEINT16:
                    case ItemType.VALUEINT32:
                    case ItemType.VALUEINT64:
                    case ItemType.VALUEINT8:
                    case ItemType.VALUEINT8_IFN:
                    case ItemType.VALUEINT8_INVERTED:
                    case ItemType.VALUEINT8_SIGNED:
                    case ItemType.VALUEINTEGER:
                    case ItemType.VALUEINTEGERARRAY:
                    case ItemType.VALUEPASSWORD:
                    case ItemType.VALUEPASSWORDALPHA:
                    case ItemType.VALUEPASSWORDNUMONLY:
                    case ItemType.VALUESTRING:
                    case ItemType.VALUESTRINGARRAY:
                    case ItemType.VALUESTRINGARRAYWITHUNITS:
                    case ItemType.VALUESTRINGWITHUNITS:
                        // The lookup is by key only. Items that share a key (several addresses map
                        // to one key) cannot be told apart here.
                        SchemaItem itemcopy = SchemaHelper.ItemOfIndex(schematarget.MainMenu, itembase.Index);
                        // A key with no item in the target leaves nothing to write, so that base
                        // value is not carried over.
                        if (itemcopy != null)
                        {
                            // Columns are copied row by row, only up to the shorter of the two row
                            // lists. Extra target rows keep their own values, and extra base rows
                            // are dropped.
                            if (itembase is SchemaColumnItem && itemcopy is SchemaColumnItem)
                            {
                                // For columns, this loop copies the values of the BaseSchemaItems
                                // rows.
                                for (int s = 0; s < (itembase as SchemaColumnItem).BaseSchemaItems.Count; s++)
                                {
                                    // With 5 base rows and 3 target rows, s runs from 0 to 4. Rows
                                    // 0 to 2 are copied, and s = 3 and s = 4 fail this check.
                                    if (s < (itemcopy as SchemaColumnItem).BaseSchemaItems.Count)
                                    {
                                        (itemcopy as SchemaColumnItem).BaseSchemaItems[s].Value = (itembase as SchemaColumnItem).BaseSchemaItems[s].Value;
                                    }
                                }
                            }
                            else
                            {
                                // A column matched to a non-column item, or the reverse, takes
                                // this branch and copies only the single Value property.
                                itemcopy.Value = itembase.Value;
                            }
                        }
                        // Only the item returned by ItemOfIndex for this key is written. If
                        // several target items share the key, the others receive nothing from this
                        // base item.
                        break;
                    default:
                        break;
                }
            }
            #endregion

            #region recursive method
            // Only menus and tables are walked. Column items are reached through their table, and
            // their rows are handled by the column copy above, not visited one by one.
            if (itembase is SchemaItemMenu)
            {
                // A menu's children are walked even when the menu itself had NOT_SET or a
                // non-value type, because this recursion is outside the if block above. The
                // attribute filter's early return is the only way the walk skips them.
                foreach (SchemaItem item in (itembase as SchemaItemMenu).SchemaItems)
                {
                    UpgradeParamValues(item, schematarget, identical);
                }
            }
            else if (itembase is SchemaItemTable)
            {
                // Each column is passed in as an item and copied as a whole through the column
                // branch above. Its rows are never walked one by one.
                foreach (SchemaColumnItem item in (itembase as SchemaItemTable).ColumnItems)
                {
                    UpgradeParamValues(item, schematarget, identical);
                }
            }
            #endregion
        }
    }
}
