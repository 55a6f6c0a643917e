using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Progress;
using Commander.Core.Connection;
using Commander.Core.Protocol.Models.BatchMode;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.Parameter;
using Commander.Core.Protocol.Models.MelvatoProtocol;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Connection;

namespace Commander.Core.Protocol
{
    /// <summary>
    /// Builds one request frame in BatchMode, MelvatoProtocol or raw form, sends it with retries,
    /// and turns the received bytes into a response string. One instance holds the state of one
    /// request at a time, because Init clears everything at the start of each send.
    /// </summary>
    public class ProtocolObject
    {
        /// <summary>
        /// Raised for each data frame that arrives while a Stream delay is still running. The
        /// pointer is read from the response text, and crcerrors is the count gathered so far.
        /// </summary>
        public delegate void DataStreamingEvent(object o, int pointer, int crcerrors);

        public event DataStreamingEvent OnStreamingResponse;
        protected void DoOnStreamingResponse(string response)
        {
            // The pointer is parsed from the DataPointer parameter of this frame, not taken from
            // _streamingpointer.
            OnStreamingResponse?.Invoke(this, ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, response), _crcerrors);
        }

        #region private variables
        private string _request = "";
        private string _response = "";
        private string _data = "";
        /// <summary>
        /// 99 is the largest value that fits into two address digits. ProtocolAddress writes "99"
        /// for any byte above 99.
        /// </summary>
        private byte _complexekey = ProtocolConstants.COMPLEXEKEY_WILDCARD;
        private byte _devicenumber = ProtocolConstants.DEVICENUMBER_WILDCARD;

        private bool _broadcast = false;
        private bool _switchprotocoladdress = false;
        private ProtocolErrors _error;
        private ProtocolTypes _protocoltype;
        private ProtocolMessages _message;
        private ProtocolDelayModes _delaymode;
        private int _streamingpointer = -1;
        private int _crcerrors = 0;

        /// <summary>
        /// Holds the chunks received after a trigger match in the echoed path. CheckTrigger only
        /// looks at element 0, and it is removed once the pending wait completes.
        /// </summary>
        private readonly ObservableCollection<byte[]> _triggerlist = new ObservableCollection<byte[]>();
        /// <summary>
        /// Raw bytes gathered across receive events in the triggered path. HandleNewData and
        /// CheckResponse replace this reference, so a separate lock object guards it.
        /// </summary>
        private byte[] _dataarray = new byte[0];
        private readonly object _datalock = new object();

        private IStreamWrapper streamwrapper;

        // save pending response
        private TaskCompletionSource<string> responsetaskcompletionsource;

        private string _datatrigger = "";

        #endregion

        #region properties

        public string Request
        {
            get => _request;
            set
            {
                _request = value;
                // Broadcast is worked out again on every assignment. It depends on ProtocolType,
                // so the protocol type must be set before Request.
                _broadcast = GetBroadcast(_request);
            }
        }
        public string Response
        {
            get => _response;
            set => _response = value;
        }
        public string Data { get => _data; set => _data = value; } // for DataStream response
        public byte ComplexeKey { get => _complexekey; set => _complexekey = value; }
        public byte DeviceNumber { get => _devicenumber; set => _devicenumber = value; }

        public bool Broadcast => _broadcast;

        /// <summary>
        /// Four digits, key then device number, for example key 5 and device 12 give "0512". Values
        /// above 99 are capped at "99".
        /// </summary>
        public string ProtocolAddress
        {
            get
            {
                var addr = "";
                if (_complexekey > 99) addr += "99"; else addr += _complexekey.ToString("D2");
                if (_devicenumber > 99) addr += "99"; else addr += _devicenumber.ToString("D2");
                return addr;
            }
        }
        public bool SwitchProtocolAddress
        {
            get => _switchprotocoladdress;
            set => _switchprotocoladdress = value;
        }
        public ProtocolErrors Error { get => _error; set => _error = value; }
        public ProtocolTypes ProtocolType { get => _protocoltype; set => _protocoltype = value; }
        internal ProtocolDelayModes DelayMode { get => _delaymode; set => _delaymode = value; }

        #endregion

        public ProtocolObject()
        {
            // do init while sending new request
        }

        /// <summary>
        /// Resets all per-request state and takes the current stream wrapper. Each public send
        /// calls this first, so results from an earlier request never leak into the next one.
        /// </summary>
        private void Init()
        {
            Error = ProtocolErrors.None;
            DelayMode = ProtocolDelayModes.None;
            Response = null;
            Request = null;
            Data = null; // responses from a data stream in MelvatoProtocol

            // in an error occurred
            _triggerlist.Clear();
            _dataarray = new byte[0];
            _datatrigger = "";

            _streamingpointer = -1;
            _crcerrors = 0;

            // The wrapper is fetched again on every send, so a reconnect that swaps the wrapper is
            // picked up. It may be null; the send paths test for that.
            streamwrapper = ConnectionObject.Instance.StreamWrapper;
        }

        #region Send-Task without response

        /// <summary>
        /// Sends once without waiting for an answer. It returns false and sets Error on a bad
        /// wrapper, a lost connection, a failed write or an exception.
        /// </summary>
        public bool SendString(string command, ProtocolTypes protocoltype, ProtocolMessages message)
        {
            Init();
            ProtocolType = protocoltype;
            _message = message;

            // The frame is built before the wrapper is checked. A null from AddFrame for an
            // unknown protocol type is passed straight to Write.
            command = AddFrame(command, message);
            if (streamwrapper == null)
            {
                Error = ProtocolErrors.ConnectionStreamWrapper;
                return false;
            }
            if (!ConnectionObject.Instance.IsConnected)
            {
                Error = ProtocolErrors.ConnectionLost;
                return false;
            }

            try
            {
                if (!streamwrapper.Write(command))
                {
                    Error = ProtocolErrors.RequestTimedOut;
                    return false;
                }
            }
            catch
            {
                Error = ProtocolErrors.RequestUnknownException;
                return false;
            }

            return true;
        }

        #endregion

        #region Triggered with response

        /// <summary>
        /// Sends a framed request and waits until the received bytes contain trigger. It handles
        /// device-requested delays and retries.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string request, string trigger, ProtocolTypes protocoltype, ProtocolMessages message, double waittime, int retries, bool bqrecovery, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            Init();
            ProtocolType = protocoltype;
            _message = message;

            // save current response (while connection is still running)
            var _response = Response;

            // assign to the handler so we can read the current stream
            if (streamwrapper != null)
                streamwrapper.OnNewData += HandleNewData;
            try
            {
                // Prepare End
                // Add and check protocol frame
                request = AddFrame(request, message);
                if (request == null)
                {
                    switch (Error)
                    {
                        case ProtocolErrors.RequestComplexeKeyInvalid: break;
                        case ProtocolErrors.RequestDeviceNumberInvalid: break;
                        case ProtocolErrors.RequestTooLong: break;
                    }
                    return false;
                }

                // Request is set after framing, so Broadcast is judged on the framed text.
                Request = request;

                // Check waittime for min and max
                waittime = AdjustWaitTime(waittime);

                // send request
                _response = await SendStringTriggeredRetryTask(request, trigger, waittime, retries, bqrecovery, cancellationToken, progress);
            }
            finally
            {
                // don't forget to remove the handler
                if (streamwrapper != null)
                {
                    streamwrapper.OnNewData -= HandleNewData;
                    streamwrapper.SetTrigger(null);
                }
            }

            // A response can be present even when Error is set, for example DeviceError. Response
            // is still stored, but the call returns false.
            if (_response != null)
            {
                _response = _response.TrimStart(Array.Empty<char>());

                Response = _response;

                if (Error == ProtocolErrors.None)
                    return true;

                return false;
            }

            return false;
        }



        #endregion

        #region Echoed with response

        /// <summary>
        /// Sends the request one character at a time and waits for each character to be echoed back
        /// before sending the next.
        /// </summary>
        public async Task<bool> SendStringEchoedTask(string request, ProtocolTypes protocoltype, ProtocolMessages message, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            Init();

            ProtocolType = protocoltype;
            _message = message;

            // save current response (while connection is still running)
            var _response = Response;

            // assign to the handler so we can read the current stream
            if (streamwrapper != null)
                streamwrapper.OnTrigger += HandleTrigger;
            try
            {
                // Prepare End
                // Add and check protocol frame
                request = AddFrame(request, message);
                if (request == null)
                {
                    switch (Error)
                    {
                        case ProtocolErrors.RequestComplexeKeyInvalid: break;
                        case ProtocolErrors.RequestDeviceNumberInvalid: break;
                        case ProtocolErrors.RequestTooLong: break;
                    }
                    return false;
                }

                Request = request;

                // Check waittime for min and max
                waittime = AdjustWaitTime(waittime);

                // send request
                _response = await SendStringEchoedRetryTask(request, waittime, retries, cancellationToken, progress);

            }
            finally
            {
                // don't forget to remove the handler
                if (streamwrapper != null)
                {
                    streamwrapper.OnTrigger -= HandleTrigger;
                    streamwrapper.SetTrigger(null);
                }
            }

            if (_response != null)
            {
                // set response
                Response = _response.Trim();

                if (Error == ProtocolErrors.None)
                    return true;

                return false;
            }
            else
            {
                Response = null;
                Data = null;
            }

            // no response
            return false;
        }
        #endregion

        /// <summary>
        /// Returns null for an unknown protocol type. Protocol helpers may also return null and set
        /// Error, for example for an invalid key, an invalid device number or a request that is too
        /// long.
        /// </summary>
        private string AddFrame(string request, ProtocolMessages message)
        {
            switch (ProtocolType)
            {
                case ProtocolTypes.None:
                    { return request; }
                case ProtocolTypes.BatchMode:
                    {
                        request = BatchMode.AddFrame(request);
                        return request;
                    }
                case ProtocolTypes.MelvatoProtocol:
                    {
                        request = MelvatoProtocol.AddFrame(this, request, message);
                        return request;
                    }
                default:
                    { return null; }
            }
        }

        /// <summary>
        /// Turns the received bytes into a response for the current ProtocolType and DelayMode. It
        /// returns null when the data is incomplete or invalid, with the reason left in Error.
        /// </summary>
        public string CheckResponse(byte[] data, string request)
        {
            // to hold our response
            string response = null;

            switch (ProtocolType)
            {
                case ProtocolTypes.None:
                    {
                        response = CustomEncoding.melvatoEncoding.GetString(data, 0, data.Length);
                        return response;
                    }
                case ProtocolTypes.BatchMode:
                    {
                        response = CustomEncoding.melvatoEncoding.GetString(data, 0, data.Length);
                        response = BatchMode.CheckResponse(response);
                        return response;
                    }
                case ProtocolTypes.MelvatoProtocol:
                    {

                        // DelayMode can be changed by the MelvatoProtocol checks, so the branch
                        // taken depends on earlier responses within the same request.
                        switch (DelayMode)
                        {
                            case ProtocolDelayModes.None:
                            case ProtocolDelayModes.Wait:
                                {
                                    response = MelvatoProtocol.CheckResponseFrame(this, data, _message);
                                    if (response != null)
                                    {
                                        lock (_datalock)
                                        {
                                            // Consumed bytes, everything up to and including the
                                            // matched frame, are dropped so the next frame can be
                                            // parsed. For example, a frame of 10 bytes at index 4
                                            // removes the first 14 bytes.
                                            if (ArrayOperation.Contains(_dataarray, response))
                                                // maybe prepend some data after delay
                                                _dataarray = ArrayOperation.Remove(ref _dataarray, 0, ArrayOperation.IndexOf(ref _dataarray, response) + response.Length);
                                        }
                                        response = MelvatoProtocol.CheckResponseContent(this, response, request);
                                    }
                                    break;
                                }
                            case ProtocolDelayModes.Part:
                                {
                                    response = MelvatoProtocol.CheckDataPart(this, data, _dataarray, _message);
                                    break;
                                }
                            case ProtocolDelayModes.Stream:
                                {
                                    response = MelvatoProtocol.CheckDataStreaming(this, data, ref _dataarray, ref _streamingpointer, ref _crcerrors, _message);
                                    break;
                                }
                        }

                        return response;
                    }
                default:
                    { return null; }
            }
        }

        private double AdjustWaitTime(double waittime)
        {
            // check waittime
            if (waittime > 1000.0)
                waittime = 1000.0;
            else if (waittime < 0.1)
                waittime = 0.1;
            return waittime;
        }

        /// <summary>
        /// Runs whenever new data arrives and once directly before the wait starts. It completes
        /// the pending wait with a response, or with null to force an early retry.
        /// </summary>
        private void CheckNewData()
        {
            // no pending task and nothing to do here
            if (responsetaskcompletionsource == null || _dataarray.Length == 0)
                return;

            // check to process the data
            string response = null;
            switch (DelayMode)
            {
                case ProtocolDelayModes.None:
                case ProtocolDelayModes.Wait:
                    // look for the trigger in array
                    if (ArrayOperation.Contains(_dataarray, _datatrigger))
                    {
                        // check response frame
                        // if streaming in progress => no result
                        do
                        {
                            // Parsing repeats while the device reports a streaming frame, so stale
                            // stream frames in the buffer are skipped.
                            response = CheckResponse(_dataarray, _request);
                        } while (Error == ProtocolErrors.ResponseFromStreaming);

                        if (response != null)
                        {
                            // signal the pending task
                            if (responsetaskcompletionsource != null)
                                responsetaskcompletionsource.TrySetResult(response);
                        }
                        else
                        {
                            // wrong in checksum, device number, complexekey, etc 
                            switch (Error)
                            {
                                // in these cases, wait more time for response
                                case ProtocolErrors.ResponseComplexeKeyWrong:
                                case ProtocolErrors.ResponseDeviceNumberWrong:
                                case ProtocolErrors.ResponseMessageIDWrong:
                                    {
                                        break;
                                    }
                                // in these cases, retry without more wait
                                case ProtocolErrors.ResponseCRC16Invalid:
                                case ProtocolErrors.ResponseContentWrong:
                                case ProtocolErrors.ResponseContentCommandCountWrong:
                                case ProtocolErrors.ResponseCommandNotAvailable:
                                case ProtocolErrors.ResponseUnknownError:
                                    {
                                        // signal the pending task
                                        // it skips the waiting process - for retry
                                        if (responsetaskcompletionsource != null)
                                            responsetaskcompletionsource.TrySetResult(null);
                                        break;
                                    }
                            }
                        }
                    }
                    break;
                case ProtocolDelayModes.Part:
                    {
                        // Part and Stream frames are only parsed once a "#" has arrived in the
                        // buffer.
                        if (ArrayOperation.Contains(_dataarray, "#"))
                        {
                            response = CheckResponse(_dataarray, _request);
                            if (response != null)
                            {
                                // signal the pending task
                                if (responsetaskcompletionsource != null)
                                    responsetaskcompletionsource.TrySetResult(response);
                            }
                        }
                        break;
                    }
                case ProtocolDelayModes.Stream:
                    {
                        // check folder data frames to be complete
                        if (ArrayOperation.Contains(_dataarray, "#"))
                        {
                            // Every complete frame in the buffer is drained. The loop stops when
                            // no frame is complete or when the final frame has switched DelayMode
                            // back to None.
                            do
                            {
                                string r = CheckResponse(_dataarray, _request);
                                if (r == null)
                                    break;
                                response = r;
                            } while (response != null && DelayMode != ProtocolDelayModes.None);

                            if (response != null)
                            {
                                // check if Delaymode has chanced to None after last data frame
                                // then signal the pending task
                                Response = response;
                                if (DelayMode == ProtocolDelayModes.None)
                                {
                                    if (responsetaskcompletionsource != null)
                                        responsetaskcompletionsource.TrySetResult(response);
                                }
                                else
                                {
                                    // send result via event
                                    DoOnStreamingResponse(response);
                                }
                            }
                            else
                            {
                                // check for "RetriggerCRC16Invalid" when folder is in request                                
                                switch (Error)
                                {
                                    case ProtocolErrors.None:
                                        {
                                            break;
                                        }
                                    case ProtocolErrors.RetriggerCRC16Invalid:
                                        {
                                            // signal the pending task
                                            // it skips the waiting process - for retry
                                            if (responsetaskcompletionsource != null)
                                                responsetaskcompletionsource.TrySetResult(null);
                                            break;
                                        }
                                    default:
                                        {
                                            // signal the pending task
                                            // signal is no result now
                                            // because it is done with "startstream"
                                            if (responsetaskcompletionsource != null)
                                                responsetaskcompletionsource.TrySetResult(null);

                                            break;
                                        }
                                }
                            }
                        }
                        break;
                    }
            }

        }

        /// <summary>
        /// Echoed path: checks the oldest trigger chunk. Chunks are only processed while DelayMode
        /// is None.
        /// </summary>
        private void CheckTrigger()
        {
            // no pending task and nothing to do here
            if (responsetaskcompletionsource == null || _triggerlist.Count == 0)
                return;

            if (responsetaskcompletionsource != null && DelayMode == ProtocolDelayModes.None)
            {
                string response = CheckResponse(_triggerlist[0], _request);
                if (response != null)
                {
                    // trigger response is string
                    // always one delay mode
                    responsetaskcompletionsource.TrySetResult(response);
                }
                else
                {
                    // wrong in checksum, device number, complexekey, etc
                    switch (Error)
                    {
                        // in these cases, wait more time for response
                        case ProtocolErrors.ResponseComplexeKeyWrong:
                        case ProtocolErrors.ResponseDeviceNumberWrong:
                        case ProtocolErrors.ResponseMessageIDWrong:
                            {
                                break;
                            }
                        // in these cases, retry without more wait
                        case ProtocolErrors.ResponseCRC16Invalid:
                        case ProtocolErrors.ResponseContentWrong:
                        case ProtocolErrors.ResponseContentCommandCountWrong:
                        case ProtocolErrors.ResponseCommandNotAvailable:
                        case ProtocolErrors.ResponseUnknownError:
                            {
                                // signal the pending task
                                // it skips the waiting process - for retry
                                responsetaskcompletionsource.TrySetResult(null);
                                break;
                            }
                    }
                }
            }
        }

        #region Send Triggered Functions

        /// <summary>
        /// Makes the first attempt plus retries further attempts. When bqrecovery is set, each
        /// retry is preceded by a bq command and a growing pause of 1 s, then 2 s, and so on.
        /// </summary>
        private async Task<string> SendStringTriggeredRetryTask(string request, string trigger, double waittime, int retries, bool bqrecovery, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // no request => no response
            if (request == null)
            {
                if (Error == ProtocolErrors.None)
                    Error = ProtocolErrors.RequestTimedOut;
                return null;
            }

            _datatrigger = trigger;

            double bequietwait = 1.0;
            // first attempt + <retries>
            for (int i = 0; i <= retries; i++)
            {
                // report progress for user
                progress.Report(new ProtocolProgress { Retry = i, MaxRetry = retries });


                if (!ConnectionObject.Instance.IsConnected)
                {
                    Error = ProtocolErrors.ConnectionLost;
                    return null;
                }


                // check streamingwrapper
                if (streamwrapper == null)
                {
                    Error = ProtocolErrors.ConnectionStreamWrapper;
                    return null;
                }

                // Send string
                try
                {
                    if (bqrecovery && i > 0)
                    {
                        streamwrapper.Write("#S9999_bq90|FF79;");
                        await Task.Delay(TimeSpan.FromSeconds(bequietwait));
                        bequietwait++;
                    }

                    if (!streamwrapper.Write(request))
                    {
                        Error = ProtocolErrors.RequestTimedOut;
                        return null;
                    }

                }
                catch
                {
                    Error = ProtocolErrors.RequestUnknownException;
                    return null;
                }

                string response = await WaitStringTriggeredTask(waittime, cancellationToken, progress);
                if (response != null)
                {
                    double delay = double.NaN;
                    // delay before progress again with response
                    switch (DelayMode)
                    {
                        case ProtocolDelayModes.None:
                            return response;
                        case ProtocolDelayModes.Wait:
                        case ProtocolDelayModes.Part:
                        case ProtocolDelayModes.Stream:
                            // The device answers with a delay code. Codes above 90 mean whole
                            // seconds, so 93 gives (93-90)*1000 = 3000. Other codes are multiplied
                            // by 10 and scaled by waittime/5 when waittime is over 5, so 20 with
                            // waittime 10 gives 20*10*2 = 400. A non-numeric answer gives 10.
                            try
                            {
                                // response is the delay as a number
                                delay = Convert.ToByte(response);
                                if (delay > 90)
                                {
                                    delay = (delay - 90.0) * 1000.0;
                                }
                                else
                                {
                                    delay *= 10.0;
                                    if (waittime > 5.0)
                                    {
                                        // faktor to wait time is than delay
                                        double faktor = waittime / 5;
                                        delay *= faktor;
                                    }
                                }
                            }
                            catch
                            {
                                // generate a basic delay
                                delay = 10;
                            }
                            // Because data is streaming during this process, the device
                            // does not respond to commands.
                            // => The application responds with a command after the waittime,
                            //    in case that the device doesn't respond.
                            // This commands interrupts the data stream.
                            // => The application then stops the waittime just before an
                            //    expected response and waits for the response without commands.

                            // subtract a lag for the security
                            double stoplag = double.NaN;

                            // Only Stream delays above 900 get an early stop, 120 below the delay,
                            // or 300 below it above 3000. stoplag is passed to FromSeconds, the
                            // same unit as delay.
                            if (DelayMode == ProtocolDelayModes.Stream)
                            {
                                if (delay > 3000)
                                    stoplag = delay - 300;
                                else if (delay > 900)
                                    stoplag = delay - 120;
                            }

                            if (double.IsNaN(stoplag))
                            {
                                response = await WaitStringTriggeredTask(delay, cancellationToken, progress);
                            }
                            else
                            {
                                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                                {
                                    cts.CancelAfter(TimeSpan.FromSeconds(stoplag));
                                    response = await WaitStringTriggeredTask(delay, cts.Token, progress);
                                    // An early stop caused by the inner timer, not by the caller,
                                    // is recorded as its own error.
                                    if (cts.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
                                    {
                                        Error = ProtocolErrors.DelayCancelBeforeWaitTimedOut;
                                    }
                                    cts.Cancel();
                                }
                            }
                            if (response != null)
                            {
                                return response;

                            }
                            break;
                    }
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                // Between attempts the state is reset to what Init leaves, except for the wrapper
                // and the trigger, so the next attempt starts from an empty buffer.
                if (i < retries) // there is another attempt
                {
                    // clear errors
                    Error = ProtocolErrors.None;
                    Response = null;
                    Data = null; // for DataStream response
                    _triggerlist.Clear();
                    _dataarray = new byte[0];
                    DelayMode = ProtocolDelayModes.None;
                    _datatrigger = trigger;

                    // wake sender up if sleeping
                    if (waittime > 1.0)
                    {
                        // check streamwrapper
                        if (streamwrapper == null)
                        {
                            Error = ProtocolErrors.ConnectionStreamWrapper;
                            return null;
                        }

                        // Send string
                        try
                        {
                            if (!streamwrapper.Write(ProtocolConstants.COMMAND_ID_WAKEUP))
                            {
                                Error = ProtocolErrors.RequestTimedOut;
                                return null;
                            }
                        }
                        catch
                        {
                            Error = ProtocolErrors.RequestUnknownException;
                            return null;
                        }

                        // wait before the next attempt
                        // a longer wait is needed for bequiet protection
                        if (bqrecovery)
                            await Task.Delay(TimeSpan.FromSeconds(1.0));
                        else
                            await Task.Delay(TimeSpan.FromSeconds(0.5));
                    }
                }
            }

            if (Error == ProtocolErrors.None)
            {
                // no error assigned, but no result
                Error = ProtocolErrors.RequestTimedOut;
            }

            // no result
            return null;
        }

        #endregion

        #region Send Echoed Functions

        /// <summary>
        /// There are no retries here; retries is only used for progress reports. Any character that
        /// is not echoed ends the loop, and the call then returns null.
        /// </summary>
        private async Task<string> SendStringEchoedRetryTask(string request, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // Device receives first character
            // send xon --wait waittime-- first character xoff

            // Currently retry is not available

            // text to collect each character
            var response = "";

            for (int i = 0; i < request.Length; i++)
            {
                char c = request[i];
                // report progress for user
                progress.Report(new ProtocolProgress { Retry = 0, MaxRetry = retries });

                // data character to compare with response
                var character = c.ToString(); // charcter for search
                // check streamingwrapper
                if (streamwrapper == null)
                {
                    Error = ProtocolErrors.ConnectionStreamWrapper;
                    return null;
                }
                // trigger event can be handled now
                streamwrapper.SetTrigger(character);

                // send our char
                try
                {
                    if (!streamwrapper.Write(character))
                    {
                        Error = ProtocolErrors.RequestTimedOut;
                        return null;
                    }
                }
                catch
                {
                    Error = ProtocolErrors.RequestUnknownException;
                    return null;
                }

                // wait for response
                string r = await WaitStringTriggeredTask(waittime, cancellationToken, progress);

                // if no response, break
                if (r == null)
                    break;

                // if xon/xof, remove it
                r = r.TrimStart(Array.Empty<char>());

                // response is not our character, 
                if (r != character)
                {
                    // Remove Xon/Xoff from receive, otherwise each character is added
                    r = r.Replace(ProtocolConstants.HANDSHAKE_XON, "");
                    r = r.Replace(ProtocolConstants.HANDSHAKE_XOFF, "");

                    // if still not equal our character, do nothing
                    if (r != character)
                        break;
                }

                response += r;
            }

            // did we get the correct response
            if (response == request)
            {
                // Batchmode needs info received with ":=" terminator
                if (ProtocolType == ProtocolTypes.BatchMode)
                {
                    // check streamingwrapper
                    if (streamwrapper == null)
                    {
                        Error = ProtocolErrors.ConnectionStreamWrapper;
                        return null;
                    }
                    // trigger receive event to replace trigger for ":="
                    streamwrapper.SetTrigger(":=");

                    // send command separater and request response
                    try
                    {
                        if (!streamwrapper.Write(ProtocolConstants.COMMAND_ID_CARRIAGERETURN))
                        {
                            Error = ProtocolErrors.RequestTimedOut;
                            return null;
                        }
                    }
                    catch
                    {
                        Error = ProtocolErrors.RequestUnknownException;
                        return null;
                    }

                    // wait for device response then
                    response = await WaitStringTriggeredTask(waittime, cancellationToken, progress);

                    // response received and ends with ":="
                    if (response != null)
                    {
                        if (response.EndsWith(":="))
                        {
                            response = response.Remove(response.LastIndexOf(":="), ":=".Length);
                        }
                        if (response.Contains("&0x"))
                        {
                            Error = ProtocolErrors.DeviceError;
                            if (response.StartsWith(":0x"))
                            {
                                response = response.Remove(0, ":".Length + 6);
                            }
                            return response;
                        }
                        return response;
                    }
                }
                else
                {
                    return response;
                }

            }

            if (Error == ProtocolErrors.None)
            {
                // no error assigned, but no result
                Error = ProtocolErrors.RequestTimedOut;
            }

            // no result
            return null;
        }

        #endregion

        #region Wait Task for received response

        /// <summary>
        /// Wait for specific triggered time. During that time the data is waiting in the receive slot for trigger
        /// </summary>
        /// <param name="waittime">Max waittime in seconds until we get a response</param>
        /// <param name="cancellationtoken">Cancel token for a break</param>
        /// <returns>Returns the received response or null</returns>
        private async Task<string> WaitStringTriggeredTask(double waittime, CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            // define result
            string response = null;

            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationtoken))
            {
                try
                {
                    // reset CancellationTokenSource
                    cts.CancelAfter(TimeSpan.FromSeconds(waittime));

                    // create taskopen
                    responsetaskcompletionsource = new TaskCompletionSource<string>();
                    Task<string> responsetask = responsetaskcompletionsource.Task;

                    // wait for timeout or response
                    Task<Task<string>> resultTask = Task.WhenAny(responsetask, TaskProgress.TimeOutTask(waittime, cts.Token, progress));

                    // check received data
                    // for some fast responses we have already the data
                    lock (_datalock)
                    {
                        CheckNewData();
                    }
                    CheckTrigger(); // for echoed string

                    var first = await resultTask;
                    // if result is the response task => completed, else it is the timeout task
                    if (first == responsetask)
                    {
                        // check to remove the trigger
                        if (_triggerlist.Count > 0)
                        {
                            _triggerlist.RemoveAt(0);
                        }
                        await responsetask;
                        response = responsetask.Result;
                    }
                }
                finally
                {
                    // cancel and remove taskresponse
                    cts.Cancel();
                    responsetaskcompletionsource = null;
                }
            }
            return response;

        }

        #endregion

        #region Handle new Data

        void HandleTrigger(object o, DataEventArgs a)
        {
            if (a.eventType != EventType.foundTrigger)
                return;

            // lock collection and add the new data
            lock (_triggerlist)
            {
                _triggerlist.Add(a.data);
            }
            // check if Task is pending
            if (responsetaskcompletionsource != null)
            {
                CheckTrigger();
            }
        }

        /// <summary>
        /// Public so it can be attached as a handler. The merge and the check run under the same
        /// lock, so two receive events cannot parse the buffer at the same time.
        /// </summary>
        public void HandleNewData(object o, DataEventArgs a)
        {
            // lock collection and add the new data
            lock (_datalock)
            {
                // add new data
                _dataarray = ArrayOperation.Merge(_dataarray, a.data);
                // check if Task is pending
                if (responsetaskcompletionsource != null)
                {
                    CheckNewData();
                }
            }
        }





        #endregion

        #region helpers

        /// <summary>
        /// Only MelvatoProtocol requests can be broadcasts.
        /// </summary>
        private bool GetBroadcast(string request)
        {
            if (ProtocolType != ProtocolTypes.MelvatoProtocol)
                return false;

            return MelvatoProtocol.GetBroadcast(request);
        }

        #endregion
    }
}
