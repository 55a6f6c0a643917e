/*
 * Reports adapter availability and LE or classic support; implementations are disposable, so
 * callers should dispose them.
 */
using System;

namespace Melvato.Core.Connection {
    /// <summary>
    /// ICoreBluetoothAdapter interface.
    /// </summary>
    public interface ICoreBluetoothAdapter : IDisposable {
        bool Available();
        bool IsLeSupported();
        bool IsClassicSupported();
    }
}
