/*
 * Declares a pipe pair with separate input and output streams and connection flags. Having no
 * access modifier, the interface is internal and visible only inside its assembly.
 */
using System.IO;

namespace Melvato.Core.Connection {
    /// <summary>
    /// ReadWritePipe interface.
    /// </summary>
    interface IReadWritePipe {
        void PipeClose(string pipeName);
        void PipeOpen(string uniqueName);
        Stream InputStream { get; }
        Stream OutputStream { get; }
        Stream WriteInputStream { get; }
        void ReceiveData(byte[] data);
        Stream ReadOutputStream { get; }
        bool InputConnected { get; }
        bool OutputConnected { get; }
    }
}
