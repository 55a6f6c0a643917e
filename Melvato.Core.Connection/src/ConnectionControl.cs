/*
 * Maps string identifiers to ControlledConnection objects, and several identifiers may point at
 * the same one. A removed connection whose stream no other identifier uses is disposed at once. If
 * KeepConnected is set, it moves to keptConnections instead. There it waits until it is closed
 * after the timeout, taken up again by AddConnection with the same stream, or disposed with the
 * control. listLock guards both collections, and disposing happens outside the lock. Handlers
 * registered per identifier go onto the stream itself, so on a shared stream they receive that
 * stream's events whichever identifier was used.
 */
namespace Melvato.Core.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Holds connections under identifiers, each in a ControlledConnection; with
    /// AddMultipleConnection several identifiers share one stream. Events are registered per
    /// identifier on its stream. A removed connection is closed, unless KeepConnected is set: then
    /// it stays open until the KeepConnectedTimeout has passed or the control is disposed.
    /// </summary>
    public class ConnectionControl : IConnectionControl, IDisposable
    {
        private readonly object listLock = new object();
        /// <summary>
        /// Values may repeat, because every identifier added by AddMultipleConnection maps to the
        /// same ControlledConnection as the first identifier.
        /// </summary>
        private readonly Dictionary<string, ControlledConnection> connections = new Dictionary<string, ControlledConnection>();
        /// <summary>
        /// Removed, still open connections. Each one leaves this list exactly once: through
        /// AddConnection, the timeout, or Dispose.
        /// </summary>
        private readonly List<ControlledConnection> keptConnections = new List<ControlledConnection>();
        private int keepConnectedTimeout = Timeout.Infinite;

        public bool KeepConnected { get; set; }

        /// <summary>
        /// Removed connections kept open are closed after millisec; Timeout.Infinite keeps them
        /// until Dispose.
        /// </summary>
        public void KeepConnectedTimeout(int millisec)
        {
            keepConnectedTimeout = millisec;
        }

        #region Connections

        /// <summary>
        /// False when the identifier is taken. A stream that was removed and kept open is taken up
        /// again.
        /// </summary>
        public Task<bool> AddConnection(string identifier, IStreamWrapper connection)
        {
            lock (listLock)
            {
                if (connections.ContainsKey(identifier))
                {
                    return Task.FromResult(false);
                }
                // Streams are matched by reference, so re-adding a stream that is still kept
                // reuses its ControlledConnection instead of wrapping it again.
                ControlledConnection controlled = keptConnections.FirstOrDefault(c => c.Connection == connection);
                if (controlled != null)
                {
                    keptConnections.Remove(controlled);
                }
                else
                {
                    controlled = new ControlledConnection(connection);
                }
                connections.Add(identifier, controlled);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Adds an identifier for a stream that other identifiers may use already.
        /// </summary>
        public Task<bool> AddMultipleConnection(string identifier, IStreamWrapper connection)
        {
            lock (listLock)
            {
                // If no identifier uses the stream yet, this falls back to AddConnection, which
                // can also take up a kept stream. Calling it while holding listLock works because
                // lock is reentrant on the same thread.
                ControlledConnection shared = connections.Values.FirstOrDefault(c => c.Connection == connection);
                if (shared == null)
                {
                    return AddConnection(identifier, connection);
                }
                if (connections.ContainsKey(identifier))
                {
                    return Task.FromResult(false);
                }
                connections.Add(identifier, shared);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Removes the identifier and releases its stream, unless other identifiers still use it.
        /// </summary>
        public bool RemoveConnection(string identifier)
        {
            ControlledConnection removed;
            lock (listLock)
            {
                // Unknown identifiers return false. The out overload of Dictionary.Remove hands
                // back the removed value.
                if (!connections.Remove(identifier, out removed))
                {
                    return false;
                }
                // Another identifier still maps to this connection, so it stays open and nothing
                // else is done.
                if (connections.ContainsValue(removed))
                {
                    return true;
                }
                if (KeepConnected)
                {
                    keptConnections.Add(removed);
                }
            }

            if (KeepConnected)
            {
                // Switches off reopening after a disconnect while the connection is kept without
                // an owner.
                removed.KeepAlive = false;
                // With Timeout.Infinite no close is scheduled. The connection stays until Dispose,
                // or until AddConnection takes it back.
                if (keepConnectedTimeout != Timeout.Infinite)
                {
                    CloseKeptConnection(removed);
                }
            }
            else
            {
                removed.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Removes only the identifier; the shared stream stays open.
        /// </summary>
        public bool RemoveMultipleConnection(string identifier)
        {
            lock (listLock)
            {
                // Unlike RemoveConnection, this neither checks other identifiers nor disposes or
                // keeps the ControlledConnection.
                return connections.Remove(identifier);
            }
        }

        private async void CloseKeptConnection(ControlledConnection kept)
        {
            // The timeout is read when the delay starts. Example: with 5000 ms, re-adding the
            // stream after 2000 ms removes it from keptConnections, so the check below finds
            // nothing and the connection stays open.
            await Task.Delay(keepConnectedTimeout);
            lock (listLock)
            {
                // Not in the list any more: it was taken up again or cleared by Dispose, which
                // owns its disposal now.
                if (!keptConnections.Remove(kept))
                {
                    return;
                }
            }
            kept.Dispose();
        }

        public IStreamWrapper GetConnection(string identifier)
        {
            lock (listLock)
            {
                ControlledConnection controlled;
                if (connections.TryGetValue(identifier, out controlled))
                {
                    return controlled.Connection;
                }
            }
            // Unknown identifiers give null, which the Register and Unregister methods below treat
            // as "do nothing".
            return null;
        }

        /// <summary>
        /// Reopens the connection of this identifier after a disconnect while keep is set.
        /// </summary>
        public void SetKeepConnectedConnection(string identifier, bool keep)
        {
            lock (listLock)
            {
                ControlledConnection controlled;
                if (connections.TryGetValue(identifier, out controlled))
                {
                    controlled.KeepAlive = keep;
                }
            }
        }

        /// <summary>
        /// Closes every connection, kept ones included.
        /// </summary>
        public void Dispose()
        {
            List<ControlledConnection> all;
            lock (listLock)
            {
                // Distinct ensures a ControlledConnection that is shared by several identifiers,
                // or that is both mapped and kept, is disposed only once.
                all = connections.Values.Concat(keptConnections).Distinct().ToList();
                connections.Clear();
                keptConnections.Clear();
            }
            // Disposing happens outside listLock, so closing streams and their disconnect handlers
            // do not run while the lock is held.
            foreach (ControlledConnection controlled in all)
            {
                controlled.Dispose();
            }
        }

        #endregion

        #region Events per identifier

        public void RegisterIdentifierNewData(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                // The handler goes onto the stream, not the identifier. It keeps firing after the
                // identifier is removed unless it is unregistered before RemoveConnection.
                connection.OnNewData += registerEvent;
            }
        }

        public void RegisterIdentifierTrigger(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                connection.OnTrigger += registerEvent;
            }
        }

        public void RegisterIdentifierConnected(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                connection.OnConnected += registerEvent;
            }
        }

        public void RegisterIdentifierDisconnected(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                connection.OnDisconnected += registerEvent;
            }
        }

        public void UnregisterIdentifierNewData(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                // Removing needs the same delegate instance that was registered, and has to happen
                // while the identifier still exists.
                connection.OnNewData -= registerEvent;
            }
        }

        public void UnregisterIdentifierTrigger(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                connection.OnTrigger -= registerEvent;
            }
        }

        public void UnregisterIdentifierConnected(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                connection.OnConnected -= registerEvent;
            }
        }

        public void UnregisterIdentifierDisconnected(string identifier, DataEvent registerEvent)
        {
            IStreamWrapper connection = GetConnection(identifier);
            if (connection != null)
            {
                connection.OnDisconnected -= registerEvent;
            }
        }

        #endregion
    }
}
