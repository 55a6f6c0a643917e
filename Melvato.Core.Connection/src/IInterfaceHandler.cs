using System;
using System.Threading.Tasks;

namespace Melvato.Core.Connection {
    /// <summary>
    /// Interface event delegate.
    /// </summary>
    public delegate void InterfaceEvent(Object o, InterfaceEventArgs a);

    /// <summary>
    /// Serial port interface definitions: RS232 signal lines.
    /// </summary>
    [Flags] public enum SUB9 { 
		/// <summary>
		/// Flag values are powers of two, so lines can be combined with a bitwise or.
		/// </summary>
		None = 0, 
		DtrEnable = 1, 
		RtsEnable = 2, 
		CarrierDetectHolding = 4,
		CtsHolding = 8, 
		DsrHolding = 16, 
		Ring = 32,
		Break = 64 }

    /// <summary>
    /// Interface handler interface.
    /// </summary>
    public interface IInterfaceHandler {
        /// <summary>
        /// Sets one or more lines on or off and returns whether it succeeded.
        /// </summary>
        bool SetInterfaceMode(SUB9 sub9, bool mode);
        bool GetInterfaceMode(SUB9 sub9);
        /// <summary>
        /// Flips the given lines for millisec milliseconds.
        /// </summary>
        Task ToggleInterfaceMode(SUB9 sub9, int millisec);
        event InterfaceEvent OnInterfaceChange;
    }

}
