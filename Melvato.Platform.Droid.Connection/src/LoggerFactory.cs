/*
 * Returns the given stream unchanged, so no logging wrapper is added.
 */
using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	public class LoggerFactory : ILoggerFactory
	{
		public IStreamWrapper Create(IStreamWrapper stream)
		{
			return stream;
		}
	}
}
