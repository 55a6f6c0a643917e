/*
 * Derives display names and capability flags for devices from a type byte and, for most queries, a
 * config byte, using switch tables with no stored state. Naming runs through DeviceAsText(type,
 * config), which builds a fallback text and then replaces it for any listed type; the
 * three-argument and overlay variants end in that same call. The three overlay predicates each
 * derive their answer from DeviceOverlayMode, and the subdevice check first reads the shared
 * ConfigObject authorization setting. The SQ and profiler checks pass their arguments to
 * DeviceProgramSessionHelper unchanged.
 */
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Values;
using MvvmCross;
using Commander.Core.Base.Helpers.ProgramMode;
using Melvato.Core.Common.Services;

namespace Commander.Core.Base.Helpers.Device
{
    /// <summary>
    /// Turns device type and configuration bytes into model names and reports each device's
    /// capabilities. Types 32 and 54 are the same family throughout.
    /// </summary>
    public class DeviceHelper
    {
        /// <summary>
        /// Gives the family name from the type alone; unlisted types give "unknown".
        /// </summary>
        public static string DeviceAsText(byte devicetypeid)
        {
            // Only the type is read, so every model of a family gets the same text, for example
            // every RX-30 config gives "RX-30".
            switch (devicetypeid)
            {
                // Both radar type constants fall through to one name, matching how
                // CompareDeviceTypeIDs treats them as equal.
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    return "RX-30";
                case DeviceConstants.DEV_BYTE_DUOVQ1:
                    return "DuoVQ-1";
                case DeviceConstants.DEV_BYTE_IDS10:
                    return "IDS-10";
                case DeviceConstants.DEV_BYTE_SPA2:
                    return "SPA-2";
                case DeviceConstants.DEV_BYTE_USH9:
                    return "USH-9";
                case DeviceConstants.DEV_BYTE_DUOVQ2:
                    return "DuoVQ-2";
                case DeviceConstants.DEV_BYTE_IDS20:
                    return "IDS-20";
                case DeviceConstants.DEV_BYTE_SSG2:
                    return "SSG-2";
                case DeviceConstants.DEV_BYTE_RXEX:
                    return "RX-EX";
                case DeviceConstants.DEV_BYTE_RL:
                    return "RL";
                case DeviceConstants.DEV_BYTE_RL2:
                    return "RL2";
                case DeviceConstants.DEV_BYTE_SWA10:
                    return "SWA-10";
                case DeviceConstants.DEV_BYTE_DP20:
                    return "DP-20";
                case DeviceConstants.DEV_BYTE_IDS30:
                    return "IDS-30";
                // The family texts here, including the short "L" for LSH and "TQ-Amp3" for TQAMP2,
                // are the same prefixes the two-argument overload uses in its "family (config)"
                // defaults, so a rename belongs in both places.
                case DeviceConstants.DEV_BYTE_LSH:
                    return "L";
                case DeviceConstants.DEV_BYTE_MRL6:
                    return "MRL-6";
                case DeviceConstants.DEV_BYTE_MRL7:
                    return "MRL-7";
                case DeviceConstants.DEV_BYTE_MAE:
                    return "MRL-IE";
                case DeviceConstants.DEV_BYTE_MRL8:
                    return "MRL-8";
                case DeviceConstants.DEV_BYTE_TQAMP2:
                    return "TQ-Amp3";
                // An unlisted type gives "unknown" here, while the two-argument overload gives the
                // hex and config fallback for the same type.
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// First builds a fallback such as hex type plus "/config", leaving out a part whose value
        /// is 255. A known type then overwrites it, so the fallback only remains for unlisted
        /// types. An unknown config of a known type gives "family (config)", for example 37 with
        /// config 9 gives "SPA-2 (9)".
        /// </summary>
        public static string DeviceAsText(byte devicetypeid, byte configid)
        {
            // When both bytes are 255 and the type is unlisted, neither part is appended and this
            // empty text is returned.
            var dt = "";

            // An exception anywhere in the block is swallowed, and whatever dt holds at that point
            // is returned.
            try
            {
                if (devicetypeid < 255)
                {
                    dt = ValueHelper.ByteToHexStr(devicetypeid, false);
                }

                // The config is appended in decimal while the type is in hex; if the type is 255
                // and unlisted, the result starts with the slash, for example "/3".
                if (configid < 255)
                {
                    dt = dt + "/" + configid.ToString();
                }

                switch (devicetypeid)
                {
                    case DeviceConstants.DEV_BYTE_RX30:
                    case DeviceConstants.DEV_BYTE_RXFW4:
                        // Because a listed type always replaces the fallback, a config of 255
                        // shows in brackets here, giving "RX-30 (255)", even though the fallback
                        // would have dropped it.
                        switch (configid)
                        {
                            case 1:
                                dt = "RG-30a";
                                break;
                            case 2:
                                dt = "RQ-30a";
                                break;
                            case 3:
                                dt = "RQ-30d";
                                break;
                            case 4:
                                dt = "RG-30";
                                break;
                            case 5:
                                // Config 5 and config 7 name different models depending on whether
                                // the type is 54 or 32.
                                if (devicetypeid == DeviceConstants.DEV_BYTE_RXFW4)
                                {
                                    dt = "RG-30CC";
                                }
                                else
                                {
                                    dt = "RQ-30";
                                }
                                break;
                            case 6:
                                dt = "RP-30";
                                break;
                            case 7:
                                if (devicetypeid == DeviceConstants.DEV_BYTE_RXFW4)
                                {
                                    dt = "RG-30C";
                                }
                                else
                                {
                                    dt = "RQ-30L";
                                }
                                break;
                            case 8:
                                dt = "RQ-30La";
                                break;
                            case 9:
                                dt = "SQ-X";
                                break;
                            case 10:
                                dt = "SQ-Xa";
                                break;
                            case 11:
                                dt = "SQ-XTa";
                                break;
                            case 12:
                                dt = "SV-a";
                                break;
                            default:
                                // Both radar type constants share the "RX-30" prefix for unnamed
                                // configs, for example config 13 gives "RX-30 (13)".
                                dt = string.Format("{0} ({1})", "RX-30", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_DUOVQ1:
                        // DUOVQ1, IDS10 and DUOVQ2 ignore the config, so every config gives the
                        // bare family name.
                        dt = "DuoVQ-1";
                        break;
                    case DeviceConstants.DEV_BYTE_IDS10:
                        dt = "IDS-10";
                        break;
                    case DeviceConstants.DEV_BYTE_SPA2:
                        switch (configid)
                        {
                            case 1:
                                dt = "SMA-2";
                                break;
                            case 2:
                                dt = "SPA-2";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "SPA-2", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_USH9:
                        switch (configid)
                        {
                            case 1:
                                dt = "USH-9";
                                break;
                            case 2:
                                dt = "USH-9h";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "USH-9", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_DUOVQ2:
                        dt = "DuoVQ-2";
                        break;
                    case DeviceConstants.DEV_BYTE_IDS20:
                        switch (configid)
                        {
                            case 1:
                                dt = "IDS-20d";
                                break;
                            case 2:
                                dt = "IDS-20s";
                                break;
                            case 3:
                                dt = "IDS-20a";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "IDS-20", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_SSG2:
                        switch (configid)
                        {
                            case 1:
                                dt = "SSG-2_1k";
                                break;
                            case 2:
                                dt = "SSG-2_2k";
                                break;
                            case 3:
                                dt = "SSG-2_3k";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "SSG-2", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_RXEX:
                        // Configs 4 and 9 here reuse numbers that name other models under the
                        // RX-30 family, and config 9 gives the same "SQ-ATEX" text that
                        // DeviceAsTextOverlay gives for overlay 1.
                        switch (configid)
                        {
                            case 4:
                                dt = "SV-ATEX";
                                break;
                            case 9:
                                dt = "SQ-ATEX";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "RX-EX", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_RL:
                        // Only config 2 has a name, so config 1 gives "RL (1)".
                        if (configid == 2)
                        {
                            dt = "RL-2M";
                        }
                        else
                        {
                            dt = string.Format("{0} ({1})", "RL", configid);
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_RL2:
                        switch (configid)
                        {
                            case 1:
                                dt = "RL-2R";
                                break;
                            case 2:
                                dt = "RL-2W";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "RL2", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_SWA10:
                        switch (configid)
                        {
                            case 1:
                                dt = "SWA-10";
                                break;
                            case 2:
                                dt = "SWA-C";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "SWA-10", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_DP20:
                        // DP-20 has no named configurations, so it always shows its config number.
                        dt = string.Format("{0} ({1})", "DP-20", configid);
                        break;
                    case DeviceConstants.DEV_BYTE_IDS30:
                        // Config 3 is not named and gives "IDS-30 (3)", while 4 is.
                        switch (configid)
                        {
                            case 1:
                                dt = "IDS-30cr";
                                break;
                            case 2:
                                dt = "IDS-30c";
                                break;
                            case 4:
                                dt = "IDS-30r";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "IDS-30", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_LSH:
                        switch (configid)
                        {
                            case 1:
                                dt = "LSH";
                                break;
                            case 2:
                                dt = "LSH-L";
                                break;
                            default:
                                // The default uses the short family text "L", not "LSH", matching
                                // the type-only overload.
                                dt = string.Format("{0} ({1})", "L", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_MRL6:
                        switch (configid)
                        {
                            case 1:
                                dt = "MRL-6";
                                break;
                            case 2:
                                dt = "MRL-6m";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "MRL-6", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_MRL7:
                        switch (configid)
                        {
                            case 1:
                                dt = "MRL-7o";
                                break;
                            case 2:
                                dt = "MRL-7";
                                break;
                            case 3:
                                dt = "MRL-7GPS";
                                break;
                            case 4:
                                dt = "MRL-7E";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "MRL-7", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_MAE:
                        switch (configid)
                        {
                            // Configs 1 and 3, "MRL-IE" and "MRL-IEa", are the two that the
                            // overlay and DeviceHasData methods treat specially.
                            case 1:
                                dt = "MRL-IE";
                                break;
                            case 2:
                                dt = "MRL-6.1";
                                break;
                            case 3:
                                dt = "MRL-IEa";
                                break;
                            case 4:
                                dt = "MRL-6.1a";
                                break;
                            case 5:
                                dt = "MRL-6.1abt";
                                break;
                            case 6:
                                dt = "MRL-6.1bt";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "MRL-IE", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_MRL8:
                        switch (configid)
                        {
                            case 1:
                                dt = "MRL-8o";
                                break;
                            case 2:
                                dt = "MRL-8";
                                break;
                            case 3:
                                dt = "MRL-8E";
                                break;
                            case 4:
                                dt = "MRL-8p";
                                break;
                            case 5:
                                dt = "MRL-8P";
                                break;
                            default:
                                dt = string.Format("{0} ({1})", "MRL-8", configid);
                                break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_TQAMP2:
                        // Only config 1 is named; any other config, including 255, gives "TQ-Amp3
                        // (n)".
                        if (configid == 1)
                        {
                            dt = "TQ-Amp3";
                        }
                        else
                        {
                            dt = string.Format("{0} ({1})", "TQ-Amp3", configid);
                        }
                        break;
                }
            }
            catch
            {
            }

            return dt;
        }

        /// <summary>
        /// A stored name is always replaced by the computed one, so the result is the same as
        /// DeviceAsText(devicetypeid, configid).
        /// </summary>
        public static string DeviceAsText(string device, byte devicetypeid, byte configid)
        {
            // A null or empty stored name takes the same path as a differing one, so the computed
            // name always comes back.
            if (string.IsNullOrEmpty(device))
            {
                device = DeviceAsText(devicetypeid, configid);
            }
            else
            {
                var dt = DeviceAsText(devicetypeid, configid);
                if (!device.Equals(dt))
                {
                    device = dt;
                }
            }

            return device;
        }

        /// <summary>
        /// For type 66 with config 1 or 3, overlay 1 shows as SQ-ATEX and overlays 2 and 3 show as
        /// PQ; everything else uses the normal name.
        /// </summary>
        public static string DeviceAsTextOverlay(byte devicetypeid, byte configid, byte overlaynumber)
        {
            // Overlay numbers outside 1 to 3, including 0, skip the switch and get the normal
            // name.
            switch (overlaynumber)
            {
                case 1:
                    if (devicetypeid == DeviceConstants.DEV_BYTE_MAE)
                    {
                        if (configid == 1 || configid == 3)
                        {
                            return "SQ-ATEX";
                        }
                    }
                    break;
                case 2:
                case 3:
                    if (devicetypeid == DeviceConstants.DEV_BYTE_MAE)
                    {
                        if (configid == 1 || configid == 3)
                        {
                            return "PQ";
                        }
                    }
                    break;
            }

            // Also reached for overlays 1 to 3 when the type is not DEV_BYTE_MAE or the config is
            // not 1 or 3, for example DEV_BYTE_MAE config 2 on overlay 1 gives "MRL-6.1".
            return DeviceAsText(devicetypeid, configid);
        }

        /// <summary>
        /// Lists the type and config pairs whose name is handled as a fixed text, for example type
        /// 65 only with config 3, or type 66 with configs 1 to 6.
        /// </summary>
        public static bool DeviceTextWorkaroundAsConstant(byte devicetypeid, byte configid)
        {
            switch (devicetypeid)
            {
                // For both radar type constants only config 8, the "RQ-30La" model in
                // DeviceAsText, is listed.
                case DeviceConstants.DEV_BYTE_RX30:
                    if (configid == 8)
                    {
                        return true;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_RXFW4:
                    if (configid == 8)
                    {
                        return true;
                    }
                    break;
                // IDS20, SSG2 and IDS30 return true for any config, including 255 and configs
                // DeviceAsText does not name.
                case DeviceConstants.DEV_BYTE_IDS20:
                case DeviceConstants.DEV_BYTE_SSG2:
                    return true;
                case DeviceConstants.DEV_BYTE_IDS30:
                    return true;
                case DeviceConstants.DEV_BYTE_MRL7:
                    if (configid == 3)
                    {
                        return true;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_MAE:
                    // The range 1 to 6 covers exactly the six configs DeviceAsText names for this
                    // type, so config 7 returns false.
                    if (configid >= 1 && configid <= 6)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Gives the overlay mode: 0 means no overlay, 1 hides subdevices, and 2 or 3 carry a
        /// discharge table. Type 42 uses mode 1 only on overlay 1.
        /// </summary>
        public static byte DeviceOverlayMode(byte devicetypeid, byte configid, byte overlaynumber)
        {
            // The same check, DEV_BYTE_MAE with config 1 or 3, decides overlays 1 to 3, and the
            // mode returned then equals the overlay number, for example overlay 3 gives 3.
            switch (overlaynumber)
            {
                case 1:
                    // The RX-EX type is checked before its config, so every RX-EX config gets mode
                    // 1 on overlay 1 but 0 on overlays 2 and 3.
                    if (devicetypeid == DeviceConstants.DEV_BYTE_RXEX)
                    {
                        return 1;
                    }
                    if (devicetypeid == DeviceConstants.DEV_BYTE_MAE)
                    {
                        if (configid == 1 || configid == 3)
                        {
                            return 1;
                        }
                    }
                    break;
                case 2:
                    if (devicetypeid == DeviceConstants.DEV_BYTE_MAE)
                    {
                        if (configid == 1 || configid == 3)
                        {
                            return 2;
                        }
                    }
                    break;
                case 3:
                    if (devicetypeid == DeviceConstants.DEV_BYTE_MAE)
                    {
                        if (configid == 1 || configid == 3)
                        {
                            return 3;
                        }
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// DeviceOverlayMode only returns 0 to 3, so this is true exactly when the mode is nonzero;
        /// DEV_BYTE_MAE config 3 on overlay 2 gives mode 2 and true, while config 2 gives 0 and
        /// false.
        /// </summary>
        public static bool DeviceOverlayChangeText(byte devicetypeid, byte configid, byte overlaynumber)
        {
            var overlayMode = DeviceOverlayMode(devicetypeid, configid, overlaynumber);

            if (overlayMode == 1
                || overlayMode == 2
                || overlayMode == 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calls the full overload with checkadmin true, so an administrator always gets false.
        /// </summary>
        public static bool DeviceOverlayHideSubdevices(byte devicetypeid, byte configid, byte overlaynumber)
        {
            return DeviceOverlayHideSubdevices(devicetypeid, configid, overlaynumber, true);
        }

        /// <summary>
        /// Administrators always see subdevices, unless checkadmin is false.
        /// </summary>
        public static bool DeviceOverlayHideSubdevices(byte devicetypeid, byte configid, byte overlaynumber, bool checkadmin)
        {
            if (checkadmin)
            {
                // The authorization type is read from the shared ConfigObject on each call, so a
                // change to it takes effect on the next check.
                var userMode = ConfigObject.Instance.AuthorizationType;

                if (userMode == ProgramMode.AuthorizationType.Administrator)
                {
                    return false;
                }
            }

            var overlayMode = DeviceOverlayMode(devicetypeid, configid, overlaynumber);
            // Only mode 1 hides subdevices; modes 2 and 3, which carry a discharge table, leave
            // them shown, so DEV_BYTE_MAE config 1 hides on overlay 1 but not on overlay 2.
            if (overlayMode == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for modes 2 and 3, which come only from DEV_BYTE_MAE with config 1 or 3 on
        /// overlays 2 or 3; overlay 1 of the same device gives mode 1 and false.
        /// </summary>
        public static bool DeviceOverlayHasDischargeTable(byte devicetypeid, byte configid, byte overlaynumber)
        {
            var overlayMode = DeviceOverlayMode(devicetypeid, configid, overlaynumber);

            if (overlayMode == 2
                || overlayMode == 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The config is not read, so every config of a listed type counts; the two radar family
        /// constants and RX-EX are listed with the DuoVQ, USH-9 and RL types.
        /// </summary>
        public static bool DeviceHasSpectrum(byte devicetypeid)
        {
            switch (devicetypeid)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_DUOVQ1:
                case DeviceConstants.DEV_BYTE_USH9:
                case DeviceConstants.DEV_BYTE_DUOVQ2:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RL:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Among types 64 to 67, only type 66 with config 1 or 3 reports no data.
        /// </summary>
        public static bool DeviceHasData(byte devicetypeid, byte configid)
        {
            switch (devicetypeid)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                    return true;
                case DeviceConstants.DEV_BYTE_MRL7:
                    return true;
                case DeviceConstants.DEV_BYTE_MAE:
                    if (configid == 1 || configid == 3)
                    {
                        return false;
                    }
                    return true;
                case DeviceConstants.DEV_BYTE_MRL8:
                    return true;
            }

            // Every other type, including all radar types, returns false whatever the config.
            return false;
        }

        /// <summary>
        /// Unlike DeviceHasData, DEV_BYTE_MAE returns true here for every config, including 1 and
        /// 3.
        /// </summary>
        public static bool DeviceHasTimeSetting(byte devicetypeid)
        {
            switch (devicetypeid)
            {
                case DeviceConstants.DEV_BYTE_MRL6:
                    return true;
                case DeviceConstants.DEV_BYTE_MRL7:
                    return true;
                case DeviceConstants.DEV_BYTE_MAE:
                    return true;
                case DeviceConstants.DEV_BYTE_MRL8:
                    return true;
                case DeviceConstants.DEV_BYTE_TQAMP2:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only the two radar family constants and RX-EX count; the DuoVQ types are not radar here
        /// even though RadarDeviceHasDischargeTable accepts them.
        /// </summary>
        public static bool DeviceIsRadar(byte devicetypeid)
        {
            switch (devicetypeid)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                case DeviceConstants.DEV_BYTE_RXEX:
                case DeviceConstants.DEV_BYTE_RXFW4:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Type 54 does not get configs 5 and 7, because those configs name different models under
        /// 54 than under 32.
        /// </summary>
        public static bool RadarDeviceHasDischargeTable(byte devicetypeid, byte configid)
        {
            switch (devicetypeid)
            {
                // Configs 1, 4, 6 and 12 are absent, so RG-30a, RG-30, RP-30 and SV-a return
                // false; configs 9 to 11 cover the SQ-X models.
                case DeviceConstants.DEV_BYTE_RX30:
                    if (configid == 2
                        || configid == 3
                        || configid == 5
                        || configid == 7
                        || configid == 8
                        || configid == 9
                        || configid == 10
                        || configid == 11)
                    {
                        return true;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_RXFW4:
                    if (configid == 2
                        || configid == 3
                        || configid == 8
                        || configid == 9
                        || configid == 10
                        || configid == 11)
                    {
                        return true;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_RXEX:
                    // Only config 9, named "SQ-ATEX", has a table; config 4, "SV-ATEX", returns
                    // false.
                    if (configid == 9)
                    {
                        return true;
                    }
                    break;
                // This method does not call DeviceIsRadar, so both DuoVQ types return true for
                // every config.
                case DeviceConstants.DEV_BYTE_DUOVQ1:
                    return true;
                case DeviceConstants.DEV_BYTE_DUOVQ2:
                    return true;
            }
            return false;
        }

        public static bool RadarDeviceIsSQ(byte devicetypeid, byte configid)
        {
            // The answer comes entirely from DeviceProgramSessionHelper, with the arguments
            // unchanged.
            return DeviceProgramSessionHelper.DeviceIsSQ(devicetypeid, configid);
        }

        public static bool RadarDeviceIsProfiler(byte devicetypeid, byte configid)
        {
            // Passes both bytes unchanged to DeviceProgramSessionHelper and returns its answer.
            return DeviceProgramSessionHelper.DeviceIsProfiler(devicetypeid, configid);
        }

        /// <summary>
        /// Treats 32 and 54 as the same device type, so either value matches the other.
        /// </summary>
        public static bool CompareDeviceTypeIDs(byte devicetypeid1, byte devicetypeid2)
        {
            // Equal bytes match first, so the switch only has to handle the radar pair in either
            // order; DEV_BYTE_RX30 against DEV_BYTE_RXEX still returns false, even though both are
            // radar types.
            if (devicetypeid1 == devicetypeid2)
            {
                return true;
            }

            switch (devicetypeid1)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                    if (devicetypeid2 == DeviceConstants.DEV_BYTE_RXFW4)
                    {
                        return true;
                    }
                    break;
                case DeviceConstants.DEV_BYTE_RXFW4:
                    if (devicetypeid2 == DeviceConstants.DEV_BYTE_RX30)
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }
    }
}
