/*
 * Defines the byte codes that tag item attributes, laid out in hex blocks: setup and maintenance
 * actions from 0x02 to 0x35, with two command codes at 0x0A and 0x0B, unit codes at 0x40 and
 * decimal-place codes at 0x50 for each index, access-point codes at 0x60, value kinds from 0x71 to
 * 0xAF, and test-mode flag buttons from 0xD0 to 0xFE. The class holds only constants, so it has no
 * state and needs no call order. Many codes are a fixed base plus an index, and two command names
 * take their values from test-mode constants instead of literals.
 */
using System;

namespace Commander.Core.Schema.Helper.Schema.Constants
{
    /// <summary>
    /// Byte codes for item attributes in the device protocol. Several groups reuse the same values,
    /// so a code only means something in the context of its device or group.
    /// </summary>
    public class AttributeConstants
    {   //Variables
        /// <summary>
        /// All values are bytes. NOT_SET uses 0xFF, the top of the range, to mark a missing
        /// attribute.
        /// </summary>
        public const byte CHANGE_CONFIG = 0x02;
        /// <summary>
        /// Between CHANGE_CONFIG at 0x02 and this code, 0x03 to 0x05 have no name in this class.
        /// </summary>
        public const byte CHANGE_COMPLEXEKEY = 0x06;

        public const byte CHANGE_LANGUAGE = 0x07;
        //Maintenance

        public const byte MAINTENANCE = 0x10;
        /// <summary>
        /// The two tech-menu codes are adjacent at 0x12 and 0x13, and 0x11 between them and
        /// MAINTENANCE has no name.
        /// </summary>
        public const byte TECH_MENU_AG = 0x12;  //18dez        
        public const byte TECH_MENU_SP = 0x13;  //19dez

        /// <summary>
        /// CHANGE_TEXT, CALIBRATION_PARAM and REINIT_SERIALOUT step by two (0x15, 0x17, 0x19). From
        /// CHANGE_DECIMALPLACE at 0x1A, the codes run without a gap up to 0x2B.
        /// </summary>
        public const byte CHANGE_TEXT = 0x15;
        public const byte CALIBRATION_PARAM = 0x17;
        public const byte REINIT_SERIALOUT = 0x19;
        public const byte CHANGE_DECIMALPLACE = 0x1A;

        public const byte SPECIAL_TAB01 = 0x1B;
        public const byte CHANGE_SETUP = 0x1C;
        public const byte SOURCE_REFER = 0x1D;
        public const byte MEASUREMENT_TABLE = 0x1E;
        public const byte MEASUREMENT_TABLE_STATIC = 0x1F;
        public const byte CHECK_DISPLAY = 0x20;
        public const byte CHECK_DISPLAY_SOURCEREF = 0x21;
        public const byte SERIAL_NUMBER = 0x22;
        public const byte CHECK_DISPLAY_SETUP = 0x23;
        public const byte MEASUREMENT_TABLE_LABEL = 0x24;
        public const byte MEASUREMENT_TABLE_UNIT = 0x25;
        public const byte CHANGE_SETUP_DISPLAY = 0x26;
        public const byte SYNC_TIME = 0x27;
        public const byte SYNC_DATE = 0x28;
        public const byte CHANGE_SOMMERID = 0x29;
        public const byte CHANGE_STATIONNUMBER = 0x2A;
        public const byte CHANGE_DEVICENUMBER = 0x2B;
        /// <summary>
        /// 0x2C has no name, so the two admin codes and UPLOAD_COMPLETE_PROHIBITED form their own
        /// run from 0x2D to 0x2F.
        /// </summary>
        public const byte ADMIN_VISIBLE = 0x2D;
        public const byte ADMIN_ENABLED = 0x2E;
        public const byte UPLOAD_COMPLETE_PROHIBITED = 0x2F;
        /// <summary>
        /// The radar settings start at 0x33, after 0x30 to 0x32, which have no name, and end the
        /// block at 0x35.
        /// </summary>
        public const byte RADAR_VIEWINGDIRECTION = 0x33;
        public const byte RADAR_POSSIBLEFLOWDIRECTIONS = 0x34;
        public const byte RADAR_MEASUREMENTDURATION = 0x35;

        //Attribute Units
        public const byte UNIT_CHANGE_00 = 0x40;
        /// <summary>
        /// UNIT_CHANGE_00 to 15 take 0x40 to 0x4F, one code for each index.
        /// </summary>
        public const byte UNIT_CHANGE_01 = 0x41;
        public const byte UNIT_CHANGE_02 = 0x42;
        public const byte UNIT_CHANGE_03 = 0x43;
        public const byte UNIT_CHANGE_04 = 0x44;
        public const byte UNIT_CHANGE_05 = 0x45;
        public const byte UNIT_CHANGE_06 = 0x46;
        public const byte UNIT_CHANGE_07 = 0x47;
        public const byte UNIT_CHANGE_08 = 0x48;
        public const byte UNIT_CHANGE_09 = 0x49;
        public const byte UNIT_CHANGE_10 = 0x4A;
        /// <summary>
        /// From index 10 on, the low hex digit is a letter. For example, UNIT_CHANGE_10 is 0x40 +
        /// 10 = 0x4A.
        /// </summary>
        public const byte UNIT_CHANGE_11 = 0x4B;
        public const byte UNIT_CHANGE_12 = 0x4C;
        public const byte UNIT_CHANGE_13 = 0x4D;
        public const byte UNIT_CHANGE_14 = 0x4E;
        public const byte UNIT_CHANGE_15 = 0x4F;
        /// <summary>
        /// VALUE_UNIT_TEMPERATURE has the same value as UNIT_CHANGE_14, so a switch cannot list
        /// both as cases.
        /// </summary>
        public const byte VALUE_UNIT_TEMPERATURE = 0x4E;

        /// <summary>
        /// Radar unit codes overlap UNIT_CHANGE_00 to 04 (0x40 to 0x44). Which name applies depends
        /// on the device type.
        /// </summary>
        public const byte RADAR_VALUE_UNIT_VELOCITY = 0x40;
        public const byte RADAR_VALUE_UNIT_AUX = 0x41;
        public const byte RADAR_VALUE_UNIT_WATERLEVEL = 0x42;
        public const byte RADAR_VALUE_UNIT_DISCHARGE = 0x43;
        public const byte RADAR_VALUE_UNIT_AREA = 0x44;

        //Attribute Decimal place                    
        public const byte OUTP_KOMMA00 = 0x50;
        /// <summary>
        /// OUTP_KOMMA00 to 15 take 0x50 to 0x5F, one code for each index.
        /// </summary>
        public const byte OUTP_KOMMA01 = 0x51;
        /// <summary>
        /// Each OUTP_KOMMA code is the UNIT_CHANGE code of the same index plus 0x10. For index 2,
        /// 0x42 + 0x10 = 0x52, so the two codes differ only in the high nibble.
        /// </summary>
        public const byte OUTP_KOMMA02 = 0x52;
        public const byte OUTP_KOMMA03 = 0x53;
        public const byte OUTP_KOMMA04 = 0x54;
        public const byte OUTP_KOMMA05 = 0x55;
        public const byte OUTP_KOMMA06 = 0x56;
        public const byte OUTP_KOMMA07 = 0x57;
        public const byte OUTP_KOMMA08 = 0x58;
        public const byte OUTP_KOMMA09 = 0x59;
        public const byte OUTP_KOMMA10 = 0x5A;
        public const byte OUTP_KOMMA11 = 0x5B;
        public const byte OUTP_KOMMA12 = 0x5C;
        public const byte OUTP_KOMMA13 = 0x5D;
        public const byte OUTP_KOMMA14 = 0x5E;
        public const byte OUTP_KOMMA15 = 0x5F;

        /// <summary>
        /// Radar decimal-place codes overlap OUTP_KOMMA00 to 04 (0x50 to 0x54).
        /// </summary>
        public const byte RADAR_VALUE_DECIMALPLACE_VELOCITY = 0x50;
        /// <summary>
        /// The radar decimal-place codes keep the same +0x10 step from the radar unit codes. For
        /// example, AUX goes from 0x41 to 0x51.
        /// </summary>
        public const byte RADAR_VALUE_DECIMALPLACE_AUX = 0x51;
        public const byte RADAR_VALUE_DECIMALPLACE_WATERLEVEL = 0x52;
        public const byte RADAR_VALUE_DECIMALPLACE_DISCHARGE = 0x53;
        public const byte RADAR_VALUE_DECIMALPLACE_AREA = 0x54;

        /// <summary>
        /// The three access-point codes start right after the decimal-place block, which ends at
        /// 0x5F.
        /// </summary>
        public const byte APN_CONNECTION = 0x60;
        public const byte APN_USER = 0x61;
        public const byte APN_PASSWORD = 0x62;

        /// <summary>
        /// This code falls outside the 0x10 to 0x35 block and is handled together with
        /// REINIT_SERIALOUT in event wiring.
        /// </summary>
        public const byte REINIT_SERIALOUT_INDEX = 0x70;

        //Flag-Buttons - Attribute Testmode        
        public const byte TESTMODE_D0 = 0xD0;
        /// <summary>
        /// Test-mode flag buttons use 0xD0 to 0xFE. There are gaps after 0xEA and after 0xF7, and
        /// 0xFF is kept for NOT_SET.
        /// </summary>
        public const byte TESTMODE_D1 = 0xD1;
        public const byte TESTMODE_D2 = 0xD2;
        public const byte TESTMODE_D3 = 0xD3;
        public const byte TESTMODE_D4 = 0xD4;
        public const byte TESTMODE_D5 = 0xD5;
        public const byte TESTMODE_D6 = 0xD6;
        public const byte TESTMODE_D7 = 0xD7;
        public const byte TESTMODE_D8 = 0xD8;
        public const byte TESTMODE_D9 = 0xD9;
        /// <summary>
        /// The suffix of each TESTMODE_ name is its own hex value, so TESTMODE_DA is 0xDA.
        /// </summary>
        public const byte TESTMODE_DA = 0xDA;
        public const byte TESTMODE_DB = 0xDB;
        public const byte TESTMODE_DC = 0xDC;
        public const byte TESTMODE_DD = 0xDD;
        public const byte TESTMODE_DE = 0xDE;
        public const byte TESTMODE_DF = 0xDF;

        /// <summary>
        /// Both the E row and the F row split into a run of eight codes (E0 to E7, F0 to F7) and a
        /// shorter run after it.
        /// </summary>
        public const byte TESTMODE_E0 = 0xE0;
        public const byte TESTMODE_E1 = 0xE1;
        public const byte TESTMODE_E2 = 0xE2;
        public const byte TESTMODE_E3 = 0xE3;
        public const byte TESTMODE_E4 = 0xE4;
        public const byte TESTMODE_E5 = 0xE5;
        public const byte TESTMODE_E6 = 0xE6;
        public const byte TESTMODE_E7 = 0xE7;

        public const byte TESTMODE_E8 = 0xE8;
        public const byte TESTMODE_E9 = 0xE9;
        public const byte TESTMODE_EA = 0xEA;

        public const byte TESTMODE_F0 = 0xF0;
        public const byte TESTMODE_F1 = 0xF1;
        public const byte TESTMODE_F2 = 0xF2;
        public const byte TESTMODE_F3 = 0xF3;
        public const byte TESTMODE_F4 = 0xF4;
        public const byte TESTMODE_F5 = 0xF5;
        public const byte TESTMODE_F6 = 0xF6;
        public const byte TESTMODE_F7 = 0xF7;

        public const byte TESTMODE_F8 = 0xF8;
        public const byte TESTMODE_F9 = 0xF9;
        public const byte TESTMODE_FA = 0xFA;
        public const byte TESTMODE_FB = 0xFB;
        public const byte TESTMODE_FC = 0xFC;
        public const byte TESTMODE_FD = 0xFD;
        public const byte TESTMODE_FE = 0xFE;

        //Testmode RadarDevice
        public const byte TESTMODE_RADAR_ADJUST_AUX = 0xE0;
        /// <summary>
        /// The radar and measurement-table test modes reuse codes from the TESTMODE_ range, for
        /// example 0xE0 is shared by three names.
        /// </summary>
        public const byte TESTMODE_RADAR_ADJUST_WATERLEVEL = 0xE1;
        /// <summary>
        /// The discharge-sum adjust code uses 0xD1 from the D row, while the other two radar adjust
        /// codes sit in the E row at 0xE0 and 0xE1.
        /// </summary>
        public const byte TESTMODE_RADAR_ADJUST_DISCHARGESUM = 0xD1;

        /// <summary>
        /// Each radar test code is its adjust code one row higher. AUX goes from 0xE0 to 0xF0, and
        /// waterlevel from 0xE1 to 0xF1.
        /// </summary>
        public const byte TESTMODE_RADAR_TEST_AUX = 0xF0;
        public const byte TESTMODE_RADAR_TEST_WATERLEVEL = 0xF1;

        //Testmode MeasurementTable
        public const byte TESTMODE_MEASUREMENTTABLE_ADJUST = 0xE0;
        /// <summary>
        /// The measurement-table pair keeps the same E-to-F step, 0xE0 to 0xF0, so it shares both
        /// of its values with the radar AUX pair.
        /// </summary>
        public const byte TESTMODE_MEASUREMENTTABLE_TEST = 0xF0;

        /// <summary>
        /// A byte cannot go above 0xFF, so no attribute code is larger than NOT_SET, and the
        /// test-mode range stops one below it at 0xFE.
        /// </summary>
        public const byte NOT_SET = 0xFF;

        /// <summary>
        /// The value-kind codes run from 0x71 to 0x7B, directly after REINIT_SERIALOUT_INDEX at
        /// 0x70.
        /// </summary>
        public const byte VALUE_READONLY = 0x71;
        public const byte VALUE_CLOCK = 0x72;
        public const byte VALUE_PERCENT = 0x73;
        public const byte VALUE_RELFLOAT = 0x74;
        public const byte VALUE_DIAGNOSE = 0x75;
        public const byte VALUE_DIAGNOSEN = 0x76;
        public const byte VALUE_LOGINPASSWORD = 0x77;
        public const byte VALUE_PROTOCOLADDRESS = 0x78;
        public const byte VALUE_INTERPROTOCOLADDRESS = 0x79;
        public const byte VALUE_MODE = 0x7A;
        public const byte VALUE_PRESSURE = 0x7B;

        /// <summary>
        /// VALUE_LIVEn is 0x7F + n for n from 1 to 11. For n = 11, 0x7F + 11 = 0x8A, and 0x8B to
        /// 0x8F have no name.
        /// </summary>
        public const byte VALUE_LIVE1 = 0x80;
        public const byte VALUE_LIVE2 = 0x81;
        public const byte VALUE_LIVE3 = 0x82;
        public const byte VALUE_LIVE4 = 0x83;
        public const byte VALUE_LIVE5 = 0x84;
        public const byte VALUE_LIVE6 = 0x85;
        public const byte VALUE_LIVE7 = 0x86;
        public const byte VALUE_LIVE8 = 0x87;
        public const byte VALUE_LIVE9 = 0x88;
        public const byte VALUE_LIVE10 = 0x89;
        public const byte VALUE_LIVE11 = 0x8A;

        /// <summary>
        /// VALUE_MULTIPURPOSEn is 0x8F + n for n from 1 to 32. For n = 17, 0x8F + 17 = 0xA0. The
        /// block ends at 0xAF, and 0xB0 to 0xCF have no name before the test-mode codes begin.
        /// </summary>
        public const byte VALUE_MULTIPURPOSE1 = 0x90;
        public const byte VALUE_MULTIPURPOSE2 = 0x91;
        public const byte VALUE_MULTIPURPOSE3 = 0x92;
        public const byte VALUE_MULTIPURPOSE4 = 0x93;
        public const byte VALUE_MULTIPURPOSE5 = 0x94;
        public const byte VALUE_MULTIPURPOSE6 = 0x95;
        public const byte VALUE_MULTIPURPOSE7 = 0x96;
        public const byte VALUE_MULTIPURPOSE8 = 0x97;
        public const byte VALUE_MULTIPURPOSE9 = 0x98;
        public const byte VALUE_MULTIPURPOSE10 = 0x99;
        public const byte VALUE_MULTIPURPOSE11 = 0x9A;
        public const byte VALUE_MULTIPURPOSE12 = 0x9B;
        public const byte VALUE_MULTIPURPOSE13 = 0x9C;
        public const byte VALUE_MULTIPURPOSE14 = 0x9D;
        public const byte VALUE_MULTIPURPOSE15 = 0x9E;
        public const byte VALUE_MULTIPURPOSE16 = 0x9F;
        public const byte VALUE_MULTIPURPOSE17 = 0xA0;
        public const byte VALUE_MULTIPURPOSE18 = 0xA1;
        public const byte VALUE_MULTIPURPOSE19 = 0xA2;
        public const byte VALUE_MULTIPURPOSE20 = 0xA3;
        public const byte VALUE_MULTIPURPOSE21 = 0xA4;
        public const byte VALUE_MULTIPURPOSE22 = 0xA5;
        public const byte VALUE_MULTIPURPOSE23 = 0xA6;
        public const byte VALUE_MULTIPURPOSE24 = 0xA7;
        public const byte VALUE_MULTIPURPOSE25 = 0xA8;
        public const byte VALUE_MULTIPURPOSE26 = 0xA9;
        public const byte VALUE_MULTIPURPOSE27 = 0xAA;
        public const byte VALUE_MULTIPURPOSE28 = 0xAB;
        public const byte VALUE_MULTIPURPOSE29 = 0xAC;
        public const byte VALUE_MULTIPURPOSE30 = 0xAD;
        public const byte VALUE_MULTIPURPOSE31 = 0xAE;
        public const byte VALUE_MULTIPURPOSE32 = 0xAF;

        /// <summary>
        /// These two codes take part of the gap between CHANGE_LANGUAGE at 0x07 and MAINTENANCE at
        /// 0x10.
        /// </summary>
        public const byte COMMAND_LO_PARAM_SETSTAT = 0x0A;
        public const byte COMMAND_LO_PARAM_SETPROT = 0x0B;
        /// <summary>
        /// This name takes its value from TESTMODE_D0 instead of a literal, so the two stay equal
        /// if that constant changes. Because they are equal, a switch cannot list both as separate
        /// cases.
        /// </summary>
        public const byte COMMAND_TM_CLEARGASVARIABLES = TESTMODE_D0;
        /// <summary>
        /// This name takes the top test-mode code, 0xFE, which is one below NOT_SET.
        /// </summary>
        public const byte COMMAND_TM_INFRAREDOFF = TESTMODE_FE;
    }
}
