/*
 * A Bluetooth exception that can carry a message, an HResult, or both. The message-only form
 * leaves ErrorCode at zero.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothLibraryException : BluetoothException
    {
        /// <param name="message">Some message.</param>
        public BluetoothLibraryException(string message) : base(message)
        {
        }

        /// <param name="error">HResult</param>
        public BluetoothLibraryException(int error) : base(error)
        {
        }

        /// <param name="message">Some message.</param>
        /// <param name="error">HResult</param>
        public BluetoothLibraryException(string message, int error) : base(message)
        {
            // The base message constructor sets errorCode to zero, so the HResult is written
            // afterward to keep it.
            base.errorCode = error;
        }
    }
}
