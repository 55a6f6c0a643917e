using System;

namespace Melvato.Core.Connection {
    /// <summary>
    /// IStreamWrapper file logging output format.
    /// </summary>
    public enum StreamLoggingFormat { plain, hex, ascii, unicode };

    /// <summary>
    /// IStreamWrapper string encoding.
    /// </summary>
    public enum TextEncoding { none, unicode, utf8, melvato };

    /// <summary>
    /// IStreamWrapper event types.
    /// </summary>
    public enum EventType { newData, foundTrigger, elapsedTimer };

    /// <summary>
    /// The event delegator (handler) for data stuff of IStreamWrapper.
    /// </summary>
    public delegate void DataEvent(Object o, DataEventArgs a);

}
