using System;

namespace Melvato.Core.Common.Helpers.Exceptions
{
	/// <summary>
	/// The log file of a connection cannot be created or written.
	/// </summary>
	public class LogFileException : Exception
	{
		public LogFileException(string message) : base(message)
		{
		}

		public LogFileException(string message, Exception innerexception) : base(message, innerexception)
		{
		}
	}
}
