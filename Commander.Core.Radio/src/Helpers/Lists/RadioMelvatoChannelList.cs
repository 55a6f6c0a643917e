/*
 * Builds two dictionaries of enabled channel numbers, one for TQ and one for RP, from the settings
 * in RadioMelvatoChannelConstants. A channel from "1" to "8" is included only when its constant
 * differs from CHANNEL_OFF. A single shared instance is created on first access to Instance, and
 * its constructor fills both tables through Update. Update can be called again later to rebuild
 * both tables in place.
 */
using Commander.Core.Radio.Helpers.Constants;
using System.Collections.Generic;

namespace Commander.Core.Radio.Helpers.Lists
{
    public sealed class RadioMelvatoChannelList
    {
        private static RadioMelvatoChannelList _instance;
        /// <summary>
        /// Each entry uses the channel number as both key and value, so the table gives callers a
        /// set of labels to pick from.
        /// </summary>
        private readonly Dictionary<string, string> _tqchannellist = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _rpchannellist = new Dictionary<string, string>();

        /// <summary>
        /// Returns the live dictionary rather than a copy, so a later Update call changes what
        /// earlier callers hold.
        /// </summary>
        public Dictionary<string, string> TQChannelList => _tqchannellist;

        public Dictionary<string, string> RPChannelList => _rpchannellist;

        /// <summary>
        /// Creates the instance on the first read and returns that same object on every later read.
        /// </summary>
        public static RadioMelvatoChannelList Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RadioMelvatoChannelList();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object, and the tables are already filled
        /// when it is first returned.
        /// </summary>
        private RadioMelvatoChannelList()
        {
            Update();
        }

        public void Update()
        {
            // Clearing first is required because Dictionary.Add throws on a duplicate key, so a
            // second Update would otherwise fail on "1".
            _tqchannellist.Clear();
            // If only CHANNEL_TQ_3 equals CHANNEL_OFF, this list ends up with the seven keys 1, 2
            // and 4 to 8.
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_1 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("1", "1");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_2 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("2", "2");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_3 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("3", "3");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_4 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("4", "4");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_5 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("5", "5");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_6 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("6", "6");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_7 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("7", "7");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_TQ_8 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _tqchannellist.Add("8", "8");
            }

            // The RP table is rebuilt with the same rule, independently of which TQ channels are
            // on.
            _rpchannellist.Clear();
            if (RadioMelvatoChannelConstants.CHANNEL_RP_1 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("1", "1");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_RP_2 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("2", "2");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_RP_3 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("3", "3");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_RP_4 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("4", "4");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_RP_5 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("5", "5");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_RP_6 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("6", "6");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_RP_7 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("7", "7");
            }
            if (RadioMelvatoChannelConstants.CHANNEL_RP_8 != RadioMelvatoChannelConstants.CHANNEL_OFF)
            {
                _rpchannellist.Add("8", "8");
            }
        }
    }
}
