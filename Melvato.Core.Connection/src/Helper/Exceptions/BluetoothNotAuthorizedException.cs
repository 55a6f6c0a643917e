/*
 * An authorization failure exception whose only data is the HResult exposed through ErrorCode.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothNotAuthorizedException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothNotAuthorizedException(int error) : base(error)
        {
        }
    }
}
