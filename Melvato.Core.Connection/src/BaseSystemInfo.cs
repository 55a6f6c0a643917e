/*
 * Gives ISystemInfo defaults: every query returns a new empty array and Dispose does nothing, so
 * subclasses override only what they support.
 */
using System;

namespace Melvato.Core.Connection
{
    public abstract class BaseSystemInfo : ISystemInfo
    {
        public virtual Byte[] GetPortNumbers()
        { return new Byte[0]; }
        public virtual PortObject[] GetPortNamesExt()
        { return new PortObject[0]; }

        public virtual void Dispose()
        { }
        public virtual string[] GetPortNamesExt2()
        { return new String[0]; }

    }



}
