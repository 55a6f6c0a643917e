using System;
using System.Threading.Tasks;

namespace Melvato.Core.Connection {
    /// <summary>
    /// Wrapper for IO.
    /// </summary>
	public interface IStreamWrapper : IDisposable
	{
		/// <summary>
		/// Returns an Int32 status code; what each value means is set by the implementation.
		/// </summary>
		Task<Int32> Open ();
		Task<Boolean> Close ();
		bool isConnected { get; }
		/// <summary>
		/// True while Open is still running and before isConnected is set.
		/// </summary>
		bool Opening { get; }
		bool Write (string content);
		bool WriteEncoded (string content, TextEncoding encoding);
		/// <summary>
		/// Writes only the first length bytes of the array.
		/// </summary>
		bool Write (byte[] content, int length);
        bool WriteEncoded(byte[] content, int length, TextEncoding encoding);
		string Read ();
		/// <summary>
		/// Returns a status code; the byte read comes back through the out parameter.
		/// </summary>
		Int32 ReadByte (out byte read);

		/// <summary>
		/// SetTrigger replaces the trigger, while AddTrigger and RemoveTrigger change the set of
		/// triggers.
		/// </summary>
		void SetTrigger (string trigger);
        void AddTrigger(string trigger);
        void RemoveTrigger(string trigger);

        /// <summary>
        /// Timer period in milliseconds, which matches EventType.elapsedTimer.
        /// </summary>
        void SetTimer(Int64 millisec);
        /// <summary>
        /// Turns on event based reading, in which data arrives through OnNewData and OnTrigger
        /// rather than Read.
        /// </summary>
        void StartEventBasedRead();
        void StopEventBasedRead();

        Task<Boolean> WriteAsync (string content);
        Task<Boolean> WriteAsync (byte[] content, int length);
     
        /// <summary>
        /// Delegate called when new data is available to be read (on returned event.NewData == true or always on non-event-based endless-read mode).
        /// </summary>
        event DataEvent OnNewData;

        /// <summary>
        /// Delegate called when trigger sequence was found (on returned event.NewData == false) on reading.
        /// </summary>
        event DataEvent OnTrigger;

        /// <summary>
        /// Delegate called on connection (works on IStreamWrapper, but equal on IPrePostDevice).
        /// </summary>
        event DataEvent OnConnected;

        /// <summary>
        /// Delegate called on disconnection (works on IStreamWrapper, but equal on IPrePostDevice).
        /// </summary>
        event DataEvent OnDisconnected;
    }
}
