/*
 * Sets up two local named-pipe loopbacks for one unique name, each pairing an inbound server with
 * an outbound client held in this same object, keyed by the prefixes 'w' and 'r'. PipeOpen must
 * run first: it starts both servers waiting asynchronously, then connects a client to each. Bytes
 * written to WriteInputStream or through ReceiveData are read from InputStream, and bytes written
 * to OutputStream are read from ReadOutputStream. Caught errors while opening or closing leave
 * fields null or unconnected instead of propagating.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace Melvato.Core.Connection
{
    public class BaseReadWritePipe : IReadWritePipe
    {
        /// <summary>
        /// All four are set only by PipeOpen; 'r' names the reading pair and 'w' the writing pair.
        /// </summary>
        private NamedPipeServerStream readingServer;
        private NamedPipeServerStream writingServer;
        private NamedPipeClientStream readingClient;
        private NamedPipeClientStream writingClient;


        public BaseReadWritePipe()
        {

        }
        /// <summary>
        /// The first character of pipeName picks the client field. Connect waits at most 1000 ms
        /// for the server, so PipeListen must have created it first; a timeout leaves the field
        /// holding an unconnected client.
        /// </summary>
        private void PipeClientConnect(string pipeName)
        {
            try
            {
                if (pipeName[0] == 'w')
                {
                    writingClient = new NamedPipeClientStream(".", pipeName,
                            PipeDirection.Out, PipeOptions.Asynchronous);
                    writingClient.Connect(1000);
                }
                else if (pipeName[0] == 'r')
                {
                    readingClient = new NamedPipeClientStream(".", pipeName,
                            PipeDirection.Out, PipeOptions.Asynchronous);
                    readingClient.Connect(1000);
                }
            }
            catch (TimeoutException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// AsyncState is the server passed to BeginWaitForConnection, so one callback serves both
        /// servers; any exception from ending the wait is discarded.
        /// </summary>
        protected void WaitForConnectionCallback(IAsyncResult iar)
        {
            try
            {
                // Get the pipe
                NamedPipeServerStream pipeServer = (NamedPipeServerStream)iar.AsyncState;

                // End waiting for the connection
                pipeServer.EndWaitForConnection(iar);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Creates a single-instance inbound byte-mode server and returns at once; the connection
        /// completes later in WaitForConnectionCallback.
        /// </summary>
        private void PipeListen(string pipeName)
        {
            try
            {
                if (pipeName[0] == 'w')
                {
                    writingServer = new NamedPipeServerStream(pipeName,
                            PipeDirection.In, 1, PipeTransmissionMode.Byte,
                            PipeOptions.Asynchronous);

                    // Begin waiting for a connection (server mode)
                    writingServer.BeginWaitForConnection(WaitForConnectionCallback, writingServer);
                }
                else if (pipeName[0] == 'r')
                {

                    readingServer = new NamedPipeServerStream(pipeName,
                            PipeDirection.In, 1, PipeTransmissionMode.Byte,
                            PipeOptions.Asynchronous);

                    // Begin waiting for a connection (server mode)
                    readingServer.BeginWaitForConnection(WaitForConnectionCallback, readingServer);
                }
            }
            catch (Exception)
            {
            }
        }

        private void CloseNamedPipe(string pipeName)
        {
            try
            {
                if (pipeName[0] == 'w')
                {
                    if (writingClient != null)
                    {
                        // Flush and WaitForPipeDrain let bytes already written reach the server
                        // before the client closes.
                        if (writingClient.IsConnected)
                        {
                            writingClient.Flush();
                            writingClient.WaitForPipeDrain();
                        }
                        writingClient.Close();
                    }
                    if (writingServer != null)
                    {
                        if (writingServer.IsConnected)
                        {
                            writingServer.Disconnect();
                        }
                        writingServer.Close();
                    }

                }
                else if (pipeName[0] == 'r')
                {
                    if (readingClient != null)
                    {
                        if (readingClient.IsConnected)
                        {
                            readingClient.Flush();
                            readingClient.WaitForPipeDrain();
                        }
                        readingClient.Close();
                    }
                    if (readingServer != null)
                    {
                        if (readingServer.IsConnected)
                        {
                            readingServer.Disconnect();
                        }
                        readingServer.Close();
                    }

                }
            }
            catch
            {
            }
        }
        public void PipeClose(string uniqueName)
        {
            CloseNamedPipe("r" + uniqueName);
            CloseNamedPipe("w" + uniqueName);
        }
        /// <summary>
        /// Servers come first because Connect only finds a pipe whose server already exists; in the
        /// other order each Connect would wait out its 1000 ms timeout.
        /// </summary>
        public void PipeOpen(string uniqueName)
        {
            PipeListen("w" + uniqueName);
            PipeListen("r" + uniqueName);
            PipeClientConnect("w" + uniqueName);
            PipeClientConnect("r" + uniqueName);
        }

        /// <summary>
        /// CloseNamedPipe reads only the first character, so PipeClose("w") and PipeClose("r")
        /// together close both pairs before the streams are disposed.
        /// </summary>
        public void Dispose()
        {
            PipeClose("w");
            PipeClose("r");
            readingClient?.Dispose();
            writingClient?.Dispose();
            readingServer?.Dispose();
            writingServer?.Dispose();
        }
        public Stream InputStream
        {
            get { return readingServer; }
        }

        public Stream OutputStream
        {
            get { return writingClient; }
        }
        public Stream ReadOutputStream
        {
            get { return writingServer; }
        }

        public Stream WriteInputStream
        {
            get { return readingClient; }
        }
        /// <summary>
        /// The write task is not awaited, so this returns before the write finishes; null data or a
        /// missing client is ignored.
        /// </summary>
        public void ReceiveData(byte[] data)
        {
            if (data != null)
            {
                if (readingClient != null)
                {
                    readingClient.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
                }
            }
        }


        /// <summary>
        /// Reads the 'w' client, which PipeOpen sets; OutputConnected likewise reads the 'r'
        /// client.
        /// </summary>
        public bool InputConnected
        {
            get { return writingClient.IsConnected; }
        }

        public bool OutputConnected
        {
            get { return readingClient.IsConnected; }
        }
    }
}
