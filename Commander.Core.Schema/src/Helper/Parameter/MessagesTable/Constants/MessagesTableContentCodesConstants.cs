/*
 * Holds the percent-wrapped placeholder tokens for message content. MessagesTableContentCodesList
 * repeats these same literals as its keys rather than referring to these constants, so a change
 * here is not picked up there.
 */
namespace Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants
{
    public class MessagesTableContentCodesConstants
    {
        public const string STATIONID = "%sid%";
        public const string STATIONNAME = "%sname%";
        public const string CHANNELNAME = "%cname%";
        public const string CHANNELUNIT = "%cunit%";
        public const string CHANNELVALUE = "%cval%";
        public const string CHANNELLIMIT = "%tval%";
        public const string MESSAGETIME = "%time%";
        public const string MESSAGEDATA = "%date%";
        public const string MESSAGENUMBER = "%wnum%";
        public const string VIOLATIONVALUE = "%rval%";
        public const string CHANNELVALUEPOSITION = "%cpXX%";
    }
}
