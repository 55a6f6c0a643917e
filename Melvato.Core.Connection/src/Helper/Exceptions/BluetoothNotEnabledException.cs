/*
 * A BluetoothException subtype with no members of its own; the given HResult becomes ErrorCode.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothNotEnabledException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothNotEnabledException(int error) : base(error)
        {
        }
    }
}
