/*
 * An HResult-only BluetoothException subtype, kept distinct so callers can catch this case by
 * type.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothProtocolNotSupportedException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothProtocolNotSupportedException(int error) : base(error)
        {
        }
    }
}
