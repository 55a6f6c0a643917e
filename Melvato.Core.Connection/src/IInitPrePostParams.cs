namespace Melvato.Core.Connection {
    /// <summary>
    /// Credentials of an IInitPrePostDevice, handed over with SetCredentials (RegisterInformation for
    /// a dial switch, ModemInformation for a modem).
    /// </summary>
    public interface IInitPrePostParams {
    }
}
