/*
 * Forwards the open, close, read, write, trigger, timer and event-read operations of
 * BaseConnection to the stream object held in bluetoothObject. Nothing in this class assigns that
 * field, so a derived class has to set it before these calls do any work. While it is unset, each
 * call returns a fixed fallback instead of throwing: Open gives 99, Close and the writes give
 * false, Read gives null, ReadByte gives 0 with a zero byte, and the void calls do nothing.
 */
namespace Melvato.Core.Connection
{
	using System;
    using System.IO;
	using System.Runtime.ExceptionServices;
    using System.Text.RegularExpressions;
	using System.Threading.Tasks;

    public abstract class BaseBluetoothDispatcherConnection : BaseConnection
    {
        protected BluetoothType bluetoothConnectionType;
        /// <summary>
        /// An auto-property with its own hidden storage; it never reads or writes the
        /// bluetoothConnectionType field above.
        /// </summary>
        protected BluetoothType ConnectionType
        {
            get;
            set;
        }

        protected IStreamWrapper bluetoothObject;

        /// <summary>
        /// Only validates the data source: throws NotSupportedException when the inherited
        /// IsSupported rejects it, and does not store parameters.
        /// </summary>
        public BaseBluetoothDispatcherConnection(DataSource type, IStreamInitParams parameters)
        {
            if (IsSupported(type) == false)
            {
                throw new NotSupportedException();
            }
        }

        public override async Task<int> Open()
        {
            if (bluetoothObject != null)
            {
                return await bluetoothObject.Open();
            }

            // With a stream object set, its Open result is passed through unchanged; 99 is what
            // callers get when none is set.
            return 99;
        }

        public override async Task<bool> Close()
        {

            if (bluetoothObject != null)
            {
                return await bluetoothObject.Close();
            }
            return false;
        }

        public override bool isConnected
        {
            get
            {
                if (bluetoothObject != null)
                {
                    return bluetoothObject.isConnected;
                }
                return false;
            }
        }

        public override void SetTrigger(string trigger)
        {
            if (bluetoothObject != null)
            {
                bluetoothObject.SetTrigger(trigger);
            }
        }

        public override void AddTrigger(string trigger)
        {
            if (bluetoothObject != null)
            {
                bluetoothObject.AddTrigger(trigger);
            }
        }

        public override void RemoveTrigger(string trigger)
        {
            if (bluetoothObject != null)
            {
                bluetoothObject.RemoveTrigger(trigger);
            }
        }

        public override void SetTimer(long millisec)
        {
            if (bluetoothObject != null)
            {
                bluetoothObject.SetTimer(millisec);
            }
        }

        public override string Read()
        {
            if (bluetoothObject != null)
            {
                return bluetoothObject.Read();
            }

            return null;
        }

        public override int ReadByte(out byte read)
        {
            if (bluetoothObject != null)
            {
                return bluetoothObject.ReadByte(out read);
            }

            // C# requires the out parameter to be assigned on every path, so the byte is zeroed
            // alongside the 0 result.
            read = 0;
            return 0;
        }

        public override bool WriteEncoded(string content, TextEncoding encoding)
        {
            if (bluetoothObject != null)
            {
                return bluetoothObject.WriteEncoded(content, encoding);
            }

            return false;
        }

        public override bool Write(string content)
        {
            if (bluetoothObject != null)
            {
                return bluetoothObject.Write(content);
            }
            return false;
        }


        /// <summary>
        /// The field is not cleared here, so later calls on this connection still reach the
        /// disposed stream object.
        /// </summary>
        public override void Dispose()
        {
            if (bluetoothObject != null)
            {
                bluetoothObject.Dispose();
            }
        }

        /// <summary>
        /// The type check uses exact equality, so subclasses of IOException such as
        /// FileNotFoundException skip the first branch and are always rethrown. A plain IOException
        /// is rethrown only while the stream reports connected and is swallowed otherwise.
        /// ExceptionDispatchInfo keeps the original stack trace on rethrow.
        /// </summary>
        protected override void handleAppSerialError(Exception exc)

        {
            if (exc.GetType() == typeof(System.IO.IOException))
            {
                if (bluetoothObject != null && bluetoothObject.isConnected)
                {
                    ExceptionDispatchInfo.Capture(exc).Throw();
                }
            }
            else
            {
                ExceptionDispatchInfo.Capture(exc).Throw();
            }
        }

         /// <summary>
         /// Not async: hands back the stream object's own task, or an already completed false task
         /// when none is set.
         /// </summary>
         public override Task<bool> WriteAsync(string content)
          {
            if (bluetoothObject != null)
            {
                return bluetoothObject.WriteAsync(content);
            }
            return Task.FromResult(false);
          }

        public override void StopEventBasedRead()
        {

             if (bluetoothObject != null)
            {
                bluetoothObject.StopEventBasedRead();
            }
        }

        public override void StartEventBasedRead()
        {
            if (bluetoothObject != null)
            {
                bluetoothObject.StartEventBasedRead();
            }
        }

    }
}
