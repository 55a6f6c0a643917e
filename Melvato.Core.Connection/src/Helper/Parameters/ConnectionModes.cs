namespace Melvato.Core.Connection.Helper.Parameters
{
    /// <summary>
    /// Connection modes as an enumeration.
    /// </summary>
    public enum ConnectionModes { RS232 };
}
