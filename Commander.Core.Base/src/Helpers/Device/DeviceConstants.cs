/*
 * Holds the numeric codes and display texts used for devices, plus a few shared format and key
 * strings. Codes come in two layers: family bytes named DEV_BYTE_<family> with texts
 * DEV_TEXT_<family>, and sub-type bytes named DEV_BYTE_<family>_<model> with matching texts. Every
 * member is a const, so C# copies its value into each compiled caller, and changing one means
 * rebuilding every assembly that uses it. Nothing links a byte to its text except the shared name
 * suffix.
 */
using System;

namespace Commander.Core.Base.Helpers.Device
{
    public static class DeviceConstants
    {
        /// <summary>
        /// Composite format with two placeholders: String.Format(STRINGFORMAT_DEFAULT, "A", "B")
        /// gives "A (B)", and supplying only one argument throws FormatException.
        /// </summary>
        public const string STRINGFORMAT_DEFAULT = "{0} ({1})";

        /// <summary>
        /// As byte constants, family values must fit in 0 to 255. The family values used here (32,
        /// 35 to 45, 51 to 54 and 64 to 68) are all different, so a family byte on its own names
        /// one family. Check the whole list before adding a new one.
        /// </summary>
        public const byte DEV_BYTE_RX30 = 32;

        /// <summary>
        /// RX-FW4 is declared beside RX-30, but its value 54 sits numerically after LSH's 53, so
        /// source order is not numeric order.
        /// </summary>
        public const byte DEV_BYTE_RXFW4 = 54;

        #region Dev-Strings

        /// <summary>
        /// Texts are plain display strings. A family text and a sub-type text may be equal, so text
        /// alone doesn't tell which layer it came from.
        /// </summary>
        public const string DEV_TEXT_RX30 = "RX-30";

        public const string DEV_TEXT_RXFW4 = "RX-FW4";

        #endregion Dev-Strings

        /// <summary>
        /// DuoVQ-1 (35) and DuoVQ-2 (39) are separate families, not sub-types of one family.
        /// </summary>
        public const byte DEV_BYTE_DUOVQ1 = 35;

        #region Dev-Strings

        public const string DEV_TEXT_DUOVQ1 = "DuoVQ-1";

        #endregion Dev-Strings

        #region IDS-10

        public const byte DEV_BYTE_IDS10 = 36;

        #region Dev-Strings

        public const string DEV_TEXT_IDS10 = "IDS-10";

        #endregion Dev-Strings

        #endregion IDS-10

        public const byte DEV_BYTE_SPA2 = 37;

        #region Dev-Strings

        public const string DEV_TEXT_SPA2 = "SPA-2";

        #endregion Dev-Strings

        public const byte DEV_BYTE_USH9 = 38;

        #region Dev-Strings

        public const string DEV_TEXT_USH9 = "USH-9";
        #endregion Dev-Strings

        public const byte DEV_BYTE_DUOVQ2 = 39;

        #region Dev-Strings

        public const string DEV_TEXT_DUOVQ2 = "DuoVQ-2";

        #endregion Dev-Strings

        public const byte DEV_BYTE_IDS20 = 40;

        #region Dev-Strings

        public const string DEV_TEXT_IDS20 = "IDS-20";

        #endregion Dev-Strings

        public const byte DEV_BYTE_SSG2 = 41;

        #region Dev-Strings

        public const string DEV_TEXT_SSG2 = "SSG-2";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RXEX = 42;

        #region Dev-Strings

        public const string DEV_TEXT_RXEX = "RX-EX";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RL = 43;

        #region Dev-Strings

        /// <summary>
        /// RL and RL2 show "RL" and "RL2", while their sub-types show "RL-2M", "RL-2R" and "RL-2W",
        /// so a family text is not always a prefix of its sub-type texts.
        /// </summary>
        public const string DEV_TEXT_RL = "RL";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RL2 = 44;

        #region Dev-Strings

        public const string DEV_TEXT_RL2 = "RL2";

        #endregion Dev-Strings

        public const byte DEV_BYTE_SWA10 = 45;

        #region Dev-Strings

        public const string DEV_TEXT_SWA10 = "SWA-10";

        #endregion Dev-Strings

        #region DP-20

        public const byte DEV_BYTE_DP20 = 51;

        #region Dev-Strings

        public const string DEV_TEXT_DP20 = "DP-20";

        #endregion Dev-Strings

        #endregion DP-20

        #region IDS-30

        /// <summary>
        /// IDS-10, IDS-20 and IDS-30 are three separate families, with bytes 36, 40 and 52.
        /// </summary>
        public const byte DEV_BYTE_IDS30 = 52;

        #region Dev-Strings

        public const string DEV_TEXT_IDS30 = "IDS-30";
        #endregion Dev-Strings

        /// <summary>
        /// LSH sits inside the IDS-30 region, as do the MRL and TQ-Amp entries up to the region's
        /// end; region names here don't bound families.
        /// </summary>
        public const byte DEV_BYTE_LSH = 53;

        #region Dev-Strings

        /// <summary>
        /// The LSH family text is just "L", while its sub-types read "LSH" and "LSH-L".
        /// </summary>
        public const string DEV_TEXT_LSH = "L";
        #endregion Dev-Strings

        /// <summary>
        /// MRL-6, MRL-7, the MAE family, MRL-8 and TQ-Amp2 take the consecutive bytes 64 to 68.
        /// </summary>
        public const byte DEV_BYTE_MRL6 = 64;

        #region Dev-Strings

        /// <summary>
        /// This is the same text as DEV_TEXT_MRL6_MRL6. MRL-7 and MRL-8 likewise each share their
        /// family text with one sub-type.
        /// </summary>
        public const string DEV_TEXT_MRL6 = "MRL-6";
        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL7 = 65;

        #region Dev-Strings

        public const string DEV_TEXT_MRL7 = "MRL-7";
        #endregion Dev-Strings

        public const byte DEV_BYTE_MAE = 66;

        #region Dev-Strings

        /// <summary>
        /// The MAE family shows "MRL-IE", which is also the text of its sub-type MAE_MRLIE. The
        /// identifiers use MAE, while the region below is titled MRL-IE.
        /// </summary>
        public const string DEV_TEXT_MAE = "MRL-IE";
        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL8 = 67;

        #region Dev-Strings

        public const string DEV_TEXT_MRL8 = "MRL-8";
        #endregion Dev-Strings

        public const byte DEV_BYTE_TQAMP2 = 68;

        #region Dev-Strings

        /// <summary>
        /// The TQAMP2 family text is "TQ-Amp3", identical to the text of sub-type TQAMP2_TQAMP3;
        /// identifier and text differ in their digit.
        /// </summary>
        public const string DEV_TEXT_TQAMP2 = "TQ-Amp3";
        #endregion Dev-Strings

        #endregion IDS-30

        #region RX-30

        #region XX-30a

        /// <summary>
        /// Sub-type bytes restart for each family. The value 1 is reused by SPA-2, USH-9, IDS-20,
        /// IDS-30, SSG-2, RL2, SWA-10, LSH, MRL-6, MRL-7, MRL-IE, MRL-8 and TQ-Amp2, so a sub-type
        /// byte identifies a model only together with its family byte.
        /// </summary>
        public const byte DEV_BYTE_RX30_RG30a = 1;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RG30a = "RG-30a";

        #endregion Dev-Strings

        #endregion XX-30a

        #region XX-30

        /// <summary>
        /// RX-30 sub-types run without gaps from 1 to 12, spread over the XX-30a and XX-30 regions.
        /// </summary>
        public const byte DEV_BYTE_RX30_RQ30a = 2;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RQ30a = "RQ-30a";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_RQ30d = 3;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RQ30d = "RQ-30d";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_RG30 = 4;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RG30 = "RG-30";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_RQ30 = 5;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RQ30 = "RQ-30";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_RP30 = 6;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RP30 = "RP-30";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_RQ30L = 7;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RQ30L = "RQ-30L";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_RQ30La = 8;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_RQ30La = "RQ-30La";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_SQX = 9;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_SQX = "SQ-X";
        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_SQXa = 10;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_SQXa = "SQ-Xa";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_SQXTa = 11;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_SQXTa = "SQ-XTa";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RX30_SVa = 12;

        #region Dev-Strings

        public const string DEV_TEXT_RX30_SVa = "SV-a";

        #endregion Dev-Strings

        #endregion XX-30

        #endregion RX-30

        #region RX-FW4

        #region RG-30C

        /// <summary>
        /// RX-FW4 uses 5 and 7, the same numbers as RX-30's RQ-30 and RQ-30L, but with the
        /// different texts "RG-30CC" and "RG-30C".
        /// </summary>
        public const byte DEV_BYTE_RXFW4_RG30CC = 5;

        #region Dev-Strings

        public const string DEV_TEXT_RXFW4_RG30CC = "RG-30CC";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RXFW4_RG30C = 7;

        #region Dev-Strings

        public const string DEV_TEXT_RXFW4_RG30C = "RG-30C";

        #endregion Dev-Strings

        #endregion RG-30C

        #endregion RX-FW4

        #region SPA-2

        public const byte DEV_BYTE_SPA2_SMA2 = 1;

        #region Dev-Strings

        public const string DEV_TEXT_SPA2_SMA2 = "SMA-2";

        #endregion Dev-Strings

        /// <summary>
        /// SPA2_SPA2 repeats the family text "SPA-2"; USH9_USH9 and SWA10_10 do the same for their
        /// families.
        /// </summary>
        public const byte DEV_BYTE_SPA2_SPA2 = 2;

        #region Dev-Strings

        public const string DEV_TEXT_SPA2_SPA2 = "SPA-2";

        #endregion Dev-Strings

        #endregion SPA-2

        #region USH-9

        public const byte DEV_BYTE_USH9_USH9 = 1;

        #region Dev-Strings

        public const string DEV_TEXT_USH9_USH9 = "USH-9";
        #endregion Dev-Strings

        public const byte DEV_BYTE_USH9_USH9H = 2;

        #region Dev-Strings

        public const string DEV_TEXT_USH9_USH9H = "USH-9h";
        #endregion Dev-Strings

        #endregion USH-9

        #region IDS-20

        /// <summary>
        /// IDS-20 sub-types are 1 to 3, and their texts differ only in the final letter: d, s or a.
        /// </summary>
        public const byte DEV_BYTE_IDS20_IDS20D = 1;

        #region Dev-Strings

        public const string DEV_TEXT_IDS20_IDS20D = "IDS-20d";

        #endregion Dev-Strings

        public const byte DEV_BYTE_IDS20_IDS20S = 2;

        #region Dev-Strings

        public const string DEV_TEXT_IDS20_IDS20S = "IDS-20s";

        #endregion Dev-Strings

        public const byte DEV_BYTE_IDS20_IDS20A = 3;

        #region Dev-Strings

        public const string DEV_TEXT_IDS20_IDS20A = "IDS-20a";

        #endregion Dev-Strings

        #endregion IDS-20

        #region IDS-30

        /// <summary>
        /// IDS-30 sub-type values are 1, 2 and 4, with no member for 3.
        /// </summary>
        public const byte DEV_BYTE_IDS30_IDS30cr = 1;

        #region Dev-Strings

        public const string DEV_TEXT_IDS30_IDS30cr = "IDS-30cr";

        #endregion Dev-Strings

        public const byte DEV_BYTE_IDS30_IDS30c = 2;

        #region Dev-Strings

        public const string DEV_TEXT_IDS30_IDS30c = "IDS-30c";

        #endregion Dev-Strings

        public const byte DEV_BYTE_IDS30_IDS30r = 4;

        #region Dev-Strings

        public const string DEV_TEXT_IDS30_IDS30r = "IDS-30r";

        #endregion Dev-Strings

        #endregion IDS-30

        #region SSG-2

        /// <summary>
        /// The SSG-2 texts, "SSG-2_1k" to "SSG-2_3k", are the only texts here that contain an
        /// underscore.
        /// </summary>
        public const byte DEV_BYTE_SSG2_SSG21K = 1;

        #region Dev-Strings

        public const string DEV_TEXT_SSG2_SSG21K = "SSG-2_1k";

        #endregion Dev-Strings

        public const byte DEV_BYTE_SSG2_SSG22K = 2;

        #region Dev-Strings

        public const string DEV_TEXT_SSG2_SSG22K = "SSG-2_2k";

        #endregion Dev-Strings

        public const byte DEV_BYTE_SSG2_SSG23K = 3;

        #region Dev-Strings

        public const string DEV_TEXT_SSG2_SSG23K = "SSG-2_3k";

        #endregion Dev-Strings

        #endregion SSG-2

        #region RX-EX

        /// <summary>
        /// RX-EX uses 4 and 9, the numbers RX-30 assigns to RG-30 and SQ-X.
        /// </summary>
        public const byte DEV_BYTE_RXEX_SVEX = 4;

        #region Dev-Strings

        public const string DEV_TEXT_RXEX_SVEX = "SV-ATEX";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RXEX_SQEX = 9;

        #region Dev-Strings

        public const string DEV_TEXT_RXEX_SQEX = "SQ-ATEX";

        #endregion Dev-Strings

        #endregion RX-EX

        #region RL

        /// <summary>
        /// RL defines only sub-type 2; there is no RL member with value 1.
        /// </summary>
        public const byte DEV_BYTE_RL_2M = 2;

        #region Dev-Strings

        public const string DEV_TEXT_RL_2M = "RL-2M";

        #endregion Dev-Strings

        #endregion RL

        #region RL2

        public const byte DEV_BYTE_RL2_2R = 1;

        #region Dev-Strings

        public const string DEV_TEXT_RL2_2R = "RL-2R";

        #endregion Dev-Strings

        public const byte DEV_BYTE_RL2_2W = 2;

        #region Dev-Strings

        public const string DEV_TEXT_RL2_2W = "RL-2W";

        #endregion Dev-Strings

        #endregion RL2

        #region SWA-10

        public const byte DEV_BYTE_SWA10_10 = 1;

        #region Dev-Strings

        public const string DEV_TEXT_SWA10_10 = "SWA-10";

        #endregion Dev-Strings

        public const byte DEV_BYTE_SWA10_C = 2;

        #region Dev-Strings

        public const string DEV_TEXT_SWA10_C = "SWA-C";

        #endregion Dev-Strings

        #endregion SWA-10

        #region LSH

        public const byte DEV_BYTE_LSH_LSH = 1;

        #region Dev-Strings

        public const string DEV_TEXT_LSH_LSH = "LSH";

        #endregion Dev-Strings

        public const byte DEV_BYTE_LSH_LSH_L = 2;

        #region Dev-Strings

        public const string DEV_TEXT_LSH_LSH_L = "LSH-L";

        #endregion Dev-Strings

        #endregion LSH

        #region MRL-6

        public const byte DEV_BYTE_MRL6_MRL6 = 1;

        #region Dev-Strings

        public const string DEV_TEXT_MRL6_MRL6 = "MRL-6";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL6_MRL6M = 2;

        #region Dev-Strings

        public const string DEV_TEXT_MRL6_MRL6M = "MRL-6m";

        #endregion Dev-Strings

        #endregion MRL-6

        #region MRL-7

        /// <summary>
        /// MRL-7 sub-type 1 is the "o" text and 2 the plain one; MRL-8 numbers its "o" and plain
        /// texts the same way.
        /// </summary>
        public const byte DEV_BYTE_MRL7_MRL7O = 1;

        #region Dev-Strings

        public const string DEV_TEXT_MRL7_MRL7O = "MRL-7o";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL7_MRL7 = 2;

        #region Dev-Strings

        public const string DEV_TEXT_MRL7_MRL7 = "MRL-7";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL7_MRL7GPS = 3;

        #region Dev-Strings

        public const string DEV_TEXT_MRL7_MRL7GPS = "MRL-7GPS";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL7_MRL7E = 4;

        #region Dev-Strings

        public const string DEV_TEXT_MRL7_MRL7E = "MRL-7E";

        #endregion Dev-Strings

        #endregion MRL-7

        #region MRL-IE

        /// <summary>
        /// MRL-IE sub-types run from 1 to 6. Texts 2, 4, 5 and 6 all begin with "MRL-6.1", so
        /// matching by prefix would not separate them.
        /// </summary>
        public const byte DEV_BYTE_MAE_MRLIE = 1;

        #region Dev-Strings

        public const string DEV_TEXT_MAE_MRLIE = "MRL-IE";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MAE_MRL61 = 2;

        #region Dev-Strings

        public const string DEV_TEXT_MAE_MRL61 = "MRL-6.1";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MAE_MRLIEa = 3;

        #region Dev-Strings

        public const string DEV_TEXT_MAE_MRLIEa = "MRL-IEa";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MAE_MRL61a = 4;

        #region Dev-Strings

        public const string DEV_TEXT_MAE_MRL61a = "MRL-6.1a";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MAE_MRL61abt = 5;

        #region Dev-Strings

        public const string DEV_TEXT_MAE_MRL61abt = "MRL-6.1abt";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MAE_MRL61bt = 6;

        #region Dev-Strings

        public const string DEV_TEXT_MAE_MRL61bt = "MRL-6.1bt";

        #endregion Dev-Strings

        #endregion MRL-IE

        #region MRL-8

        public const byte DEV_BYTE_MRL8_MRL8o = 1;

        #region Dev-Strings

        public const string DEV_TEXT_MRL8_MRL8o = "MRL-8o";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL8_MRL8 = 2;

        #region Dev-Strings

        public const string DEV_TEXT_MRL8_MRL8 = "MRL-8";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL8_MRL8E = 3;

        #region Dev-Strings

        public const string DEV_TEXT_MRL8_MRL8E = "MRL-8E";

        #endregion Dev-Strings

        /// <summary>
        /// "MRL-8p" and "MRL-8P" differ only in letter case, so any case-insensitive comparison of
        /// these texts treats sub-types 4 and 5 as the same.
        /// </summary>
        public const byte DEV_BYTE_MRL8_MRL8p = 4;

        #region Dev-Strings

        public const string DEV_TEXT_MRL8_MRL8p = "MRL-8p";

        #endregion Dev-Strings

        public const byte DEV_BYTE_MRL8_MRL8P = 5;

        #region Dev-Strings

        public const string DEV_TEXT_MRL8_MRL8P = "MRL-8P";

        #endregion Dev-Strings

        #endregion MRL-8

        #region TQ-Amp2

        public const byte DEV_BYTE_TQAMP2_TQAMP3 = 1;

        #region Dev-Strings

        public const string DEV_TEXT_TQAMP2_TQAMP3 = "TQ-Amp3";

        #endregion Dev-Strings

        #endregion TQ-Amp2
        #region Overlay-Strings

        /// <summary>
        /// DEV_TEXT_OVERLAY_ATEX_MRLIE holds the same "SQ-ATEX" as DEV_TEXT_RXEX_SQEX, so equal
        /// text doesn't show which constant it came from.
        /// </summary>
        public const string DEV_TEXT_OVERLAY_ATEX_MRLIE = "SQ-ATEX";
        public const string DEV_TEXT_OVERLAY_PQ_MRLIE = "PQ";

        #endregion Overlay-Strings


        #region Converter-Strings

        /// <summary>
        /// The five converter key strings are distinct and all upper case. C# string equality is
        /// case-sensitive by default, so a key must match exactly, including case.
        /// </summary>
        public const string CONVERTER_SPECTRUM = "SPECTRUM";
        public const string CONVERTER_RADAR = "RADAR";
        public const string CONVERTER_DISCHARGETABLE = "DISCHARGETABLE";
        public const string CONVERTER_TIMESETTING = "TIMESETTING";
        public const string CONVERTER_OVERLAY = "OVERLAY";

        #endregion Converter-Strings
    }
}
