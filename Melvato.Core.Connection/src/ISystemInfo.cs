/*
 * A disposable source of the system's port list, given as byte numbers, PortObject entries or
 * strings.
 */
using System;

namespace Melvato.Core.Connection {
    /// <summary>
    /// System info interface.
    /// </summary>
    public interface ISystemInfo : IDisposable {
        byte[] GetPortNumbers();
        PortObject[] GetPortNamesExt();
        string[] GetPortNamesExt2();
    }
}
