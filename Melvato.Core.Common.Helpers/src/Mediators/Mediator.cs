using System;
using System.Collections.Generic;
using Melvato.Core.Logging;

namespace Melvato.Core.Common.Helpers.Mediators
{
	/// <summary>
	/// Message hub between the colleagues (models and view models): a callback is registered for a
	/// message name, and NotifyColleagues calls every callback registered for that name.
	/// </summary>
	public static class Mediator
	{
		private static readonly object _lock = new object();
		private static readonly Dictionary<string, List<Action<object>>> _colleagues = new Dictionary<string, List<Action<object>>>();

		/// <summary>
		/// The same callback is registered only once per message.
		/// </summary>
		public static void Register(string message, Action<object> callback)
		{
			if (string.IsNullOrEmpty(message) || callback == null)
			{
				return;
			}
			lock (_lock)
			{
				if (!_colleagues.TryGetValue(message, out List<Action<object>> callbacks))
				{
					callbacks = new List<Action<object>>();
					_colleagues.Add(message, callbacks);
				}
				if (!callbacks.Contains(callback))
				{
					callbacks.Add(callback);
				}
			}
		}

		public static void Unregister(string message, Action<object> callback)
		{
			if (string.IsNullOrEmpty(message) || callback == null)
			{
				return;
			}
			lock (_lock)
			{
				if (_colleagues.TryGetValue(message, out List<Action<object>> callbacks))
				{
					callbacks.Remove(callback);
					if (callbacks.Count == 0)
					{
						_colleagues.Remove(message);
					}
				}
			}
		}

		/// <summary>
		/// Calls the callbacks of the message in the order they were registered. A callback may
		/// register or unregister while it runs; an exception in one callback is logged and does
		/// not stop the others.
		/// </summary>
		public static void NotifyColleagues(string message, object args)
		{
			if (string.IsNullOrEmpty(message))
			{
				return;
			}
			List<Action<object>> callbacks;
			lock (_lock)
			{
				if (!_colleagues.TryGetValue(message, out List<Action<object>> registered))
				{
					return;
				}
				callbacks = new List<Action<object>>(registered);
			}
			foreach (var callback in callbacks)
			{
				try
				{
					callback(args);
				}
				catch (Exception exception)
				{
					Logger.ClassedError("Mediator", message + ": " + exception.Message);
				}
			}
		}

		public static void NotifyColleagues(string message)
		{
			NotifyColleagues(message, null);
		}
	}
}
