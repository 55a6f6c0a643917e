using System;

namespace Melvato.Core.Connection.Helper.Exceptions
{
    /// <summary>
    /// Base for all Bluetooth failures; ErrorCode carries the native HResult, or 0 when only a
    /// message was given.
    /// </summary>
    public abstract class BluetoothException : Exception
    {
        protected int errorCode;

        /// <summary>
        /// ErrorCode contains the native HResult.
        /// </summary>
        public int ErrorCode { get { return errorCode; } }

        /// <param name="error">HResult</param>
        public BluetoothException(int error) : base()
        {
            this.errorCode = error;
        }

        /// <param name="message">Some message.</param>
        public BluetoothException(string message) : base(message)
        {
            // Message-only errors have no HResult, so the code is 0.
            this.errorCode = 0;
        }
    }
}
