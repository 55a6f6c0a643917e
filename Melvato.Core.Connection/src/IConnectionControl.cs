using System.Threading.Tasks;

namespace Melvato.Core.Connection {
    /// <summary>
    /// Connection control interface.
    /// </summary>
    public interface IConnectionControl {
        /// <summary>
        /// Registers a stream under an identifier; the result reports whether it was added.
        /// </summary>
        Task<bool> AddConnection(string identifier, IStreamWrapper connection);

        /// <summary>
        /// Returns whether a connection was removed; whether it is closed depends on KeepConnected.
        /// </summary>
        bool RemoveConnection(string identifier);

        /// <summary>
        /// Sets or gets the property keep connected. False: all connections will be closed, by removal. True: connections remain connected even by removal.
        /// </summary>
        /// <value><c>true</c> if keep connected; otherwise, <c>false</c>.</value>
        bool KeepConnected { get; set; }

        /// <summary>
        /// Keep connected timeout. False: all connections will be closed after the given millisec, by removal. True: connections remain connected even by removal.
        /// </summary>
        /// <param name="millisec"></param>
        void KeepConnectedTimeout(int millisec);

        /// <summary>
        /// Registers new data event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be registered.</param>
        void RegisterIdentifierNewData(string identifier, DataEvent registerEvent);

        /// <summary>
        /// Registers trigger event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be registered.</param>
        void RegisterIdentifierTrigger(string identifier, DataEvent registerEvent);

        /// <summary>
        /// Registers connected event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be registered.</param>
        void RegisterIdentifierConnected(string identifier, DataEvent registerEvent);

        /// <summary>
        /// Registers disconnected event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be registered.</param>
        void RegisterIdentifierDisconnected(string identifier, DataEvent registerEvent);

        /// <summary>
        /// UnRegisters new data event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be unregistered.</param>
        void UnregisterIdentifierNewData(string identifier, DataEvent registerEvent);

        /// <summary>
        /// UnRegisters trigger event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be unregistered.</param>
        void UnregisterIdentifierTrigger(string identifier, DataEvent registerEvent);

        /// <summary>
        /// UnRegisters connected event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be unregistered.</param>
        void UnregisterIdentifierConnected(string identifier, DataEvent registerEvent);

        /// <summary>
        /// UnRegisters disconnected event for identifier.
        /// </summary>
        /// <param name="identifier">Identifier.</param>
        /// <param name="registerEvent">Event to be unregistered.</param>
        void UnregisterIdentifierDisconnected(string identifier, DataEvent registerEvent);
    }

}
