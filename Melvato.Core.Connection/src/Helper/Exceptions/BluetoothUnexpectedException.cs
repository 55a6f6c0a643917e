/*
 * A catchable subtype whose constructor only passes the HResult on to the base.
 */
namespace Melvato.Core.Connection.Helper.Exceptions
{
    public class BluetoothUnexpectedException : BluetoothException
    {
        /// <param name="error">HResult</param>
        public BluetoothUnexpectedException(int error) : base(error)
        {
        }
    }
}
