/*
 * Like its siblings, it stores just the supplied HResult, read back through ErrorCode.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothTypeNotSupportedException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothTypeNotSupportedException(int error) : base(error)
        {
        }
    }
}
