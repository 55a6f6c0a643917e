namespace Melvato.Core.Connection
{
    /// <summary>
    /// A port of the system as ISystemInfo lists it: its number and its type.
    /// </summary>
    public class PortObject
    {
        public int PortNumber { get; set; }
        public Port_Type PortType { get; set; }
    }
}
