/*
 * A connect failure exception that holds the given native HResult, readable through ErrorCode.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothConnectException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothConnectException(int error) : base(error)
        {
        }
    }
}
