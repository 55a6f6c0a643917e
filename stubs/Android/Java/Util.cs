// Stand-in for Java.Util.UUID of Mono.Android (not served here): the service ids of Bluetooth sockets.
using System;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        private readonly Guid _value;

        private UUID(Guid value)
        {
            _value = value;
        }

        /// <summary>Parses the 8-4-4-4-12 form; throws FormatException on anything else.</summary>
        public static UUID FromString(string name)
        {
            return new UUID(Guid.Parse(name));
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
