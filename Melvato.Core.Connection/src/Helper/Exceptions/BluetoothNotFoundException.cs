/*
 * Adds nothing beyond its base; the constructor only forwards the HResult to ErrorCode.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothNotFoundException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothNotFoundException(int error) : base(error)
        {
        }
    }
}
