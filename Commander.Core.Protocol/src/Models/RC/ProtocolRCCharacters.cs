    namespace Commander.Core.Protocol.Models.RC {
        /// <summary>
        /// Single characters of the RC modules, cast to byte as triggers: Configmode is the '>'
        /// prompt a module sends when it is in, or has finished a command in, configuration mode.
        /// </summary>
        public enum ProtocolRCCharacters : byte {
            Configmode = RCProtocolConstants.TRIGGER_PROMT
        }
    }
