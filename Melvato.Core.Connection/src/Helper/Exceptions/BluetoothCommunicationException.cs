/*
 * A Bluetooth failure type that carries only an int HResult, kept in the inherited ErrorCode.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothCommunicationException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothCommunicationException(int error) : base(error)
        {
        }
    }
}
