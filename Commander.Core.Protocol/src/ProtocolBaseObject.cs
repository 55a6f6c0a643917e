/*
 * Sends text commands over a shared stream connection and, for triggered requests, waits for a
 * framed reply with a timeout and retries. ProtocolBaseObject holds the error, protocol type,
 * stream wrapper and receive buffer, and Init resets them.
 * ProtocolBaseTriggerObject.SendStringTriggeredTask subscribes HandleNewData, frames the request
 * and runs SendStringTriggeredRetryTask, which writes the request and then waits in
 * WaitStringTriggeredTask on a TaskCompletionSource. Incoming bytes are appended by HandleNewData
 * and parsed by CheckNewData and CheckResponse, while trigger packets go through HandleTrigger and
 * CheckTrigger; either path can complete the waiter. A non-null completion source marks an active
 * wait, and the buffer is shared between the stream callback and the waiting task under _datalock.
 */
using Commander.Core.Connection;
using Commander.Core.Protocol.Models.Constants;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Progress;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Connection;

namespace Commander.Core.Protocol
{
    /// <summary>
    /// Base state shared by every protocol object; the connection handlers here do nothing until a
    /// derived class overrides them.
    /// </summary>
    public class ProtocolBaseObject
    {
        #region variables / properties

        /// <summary>
        /// Result of the last operation; Init sets it back to None, and the send and parse paths
        /// overwrite it on failure.
        /// </summary>
        internal ProtocolErrors _error;
        public ProtocolErrors Error
        {
            get => _error;
            set => _error = value;
        }

        private ProtocolTypes _protocoltype;
        public ProtocolTypes ProtocolType
        {
            get => _protocoltype;
            set => _protocoltype = value;
        }

        /// <summary>
        /// For TQAmp, Init leaves this field as it is, so the wrapper must be assigned through
        /// StreamWrapper before sending; for other types Init replaces it.
        /// </summary>
        internal IStreamWrapper _streamwrapper;
        public IStreamWrapper StreamWrapper
        {
            get => _streamwrapper;
            set => _streamwrapper = value;
        }

        #endregion
        #region general

        /// <summary>
        /// Bytes received so far that are not yet consumed; the trigger subclass appends to it and
        /// trims it under _datalock.
        /// </summary>
        internal byte[] _dataarray = new byte[] {};

        /// <summary>
        /// ProtocolType must be set before calling Init, because it decides whether the wrapper is
        /// taken from the ConnectionObject singleton.
        /// </summary>
        internal virtual void Init()
        {
            Error = ProtocolErrors.None;

            _dataarray = new byte[] {};

            if (_protocoltype != ProtocolTypes.TQAmp)
            {
                _streamwrapper = Commander.Core.Connection.ConnectionObject.Instance.StreamWrapper;
            }
        }

        /// <summary>
        /// Clamps the wait to the range 0.1 to 1000; the result is used as seconds by
        /// WaitStringTriggeredTask. Example: 5000 becomes 1000, 0.05 becomes 0.1, and 2.5 stays
        /// 2.5.
        /// </summary>
        internal double AdjustWaitTime(double waittime)
        {
            if (waittime > 1000)
            {
                waittime = 1000;
            }
            else if (waittime < 0.1)
            {
                waittime = 0.1;
            }

            return waittime;
        }

        #endregion
        #region connection

        /// <summary>
        /// Default is a no-op; the trigger subclass overrides it to queue trigger packets.
        /// </summary>
        internal virtual void HandleTrigger(Object o, DataEventArgs a)
        {
           
        }

        /// <summary>
        /// Default is a no-op; the trigger subclass overrides it to buffer and parse incoming
        /// bytes.
        /// </summary>
        public virtual void HandleNewData(Object o, DataEventArgs a)
        {

        }

        #endregion
    }

    /// <summary>
    /// Adds request/response handling: it sends framed requests and completes a pending wait when a
    /// matching reply arrives in the byte stream or as a trigger packet.
    /// </summary>
    public class ProtocolBaseTriggerObject : ProtocolBaseObject
    {
        #region variables / properties

        #region blackmanager

        private ProtocolMessages _message;

        #endregion
        #region trigger/cancellationtoken

        /// <summary>
        /// Non-null only while WaitStringTriggeredTask is running; the data and trigger handlers
        /// check it so that they parse only when someone is waiting.
        /// </summary>
        private TaskCompletionSource<string> _responsetaskcompletionsource;

        /// <summary>
        /// Guards _dataarray against concurrent use by HandleNewData on the stream side and by the
        /// waiting task.
        /// </summary>
        private readonly object _datalock = new object();

        #endregion
        private string _request = "";

        public string Request
        {
            get => _request;
            set => _request = value;
        }

        private string _response = "";

        public string Response
        {
            get => _response;
            set => _response = value;
        }

        #endregion
        #region general

        /// <summary>
        /// None completes the wait on the first parsed reply; Stream hands each parsed frame to
        /// DoStreamingResponse and keeps parsing.
        /// </summary>
        internal ProtocolDelayModes DelayMode { get; set; }

        /// <summary>
        /// Request and Response become null rather than empty, and the pending trigger packets and
        /// data trigger are discarded so nothing from a previous request is matched.
        /// </summary>
        internal override void Init()
        {
            base.Init();

            Request = null;
            Response = null;

            _triggerlist.Clear();
            _datatrigger = "";
        }

        #endregion
        #region string

        /// <summary>
        /// Writes once and does not wait for a reply. It returns false with Error set when the
        /// wrapper is missing, when it is disconnected, when Write reports false, or when Write
        /// throws. Framing is applied before the connection checks.
        /// </summary>
        public bool SendString(string command, bool frame, ProtocolTypes protocoltype, ProtocolMessages message)
        {
            ProtocolType = protocoltype;
            Init();

            _message = message;

            if (frame)
            {
                command = AddFrame(command, message);
            }

            if (_streamwrapper == null)
            {
                Error = ProtocolErrors.ConnectionStreamWrapper;
                return false;
            }

            if (!_streamwrapper.isConnected)
            {
                Error = ProtocolErrors.ConnectionLost;
                return false;
            }

            try
            {
                if (!_streamwrapper.Write(command))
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
        #region string triggered

        /// <summary>
        /// Returns true only when a reply arrived and Error is still None; Response may be filled
        /// even when the result is false.
        /// </summary>
        public async Task<bool> SendStringTriggeredTask(string request, string trigger, ProtocolTypes protocoltype,
            ProtocolMessages message, double waittime, int retries, CancellationToken cancellationToken,
            IProgress<ProtocolProgress> progress)
        {
            ProtocolType = protocoltype;
            Init();

            _message = message;
            Response = null;

            if (_streamwrapper != null)
            {
                // Subscribing before the write ensures that reply bytes arriving during the write
                // are buffered; the finally block always removes the handler again.
                _streamwrapper.OnNewData += HandleNewData;
            }

            try
            {
                request = AddFrame(request, message);
                // AddFrame returns null for an unsupported protocol type, or for TQAmp on an
                // object that is not a ProtocolTQObject; Error is left unchanged in that case.
                if (request == null)
                {
                    return false;
                }

                Request = request;

                waittime = AdjustWaitTime(waittime);

                //Send and Wait
                string response = await SendStringTriggeredRetryTask(request, trigger, waittime, retries,
                    cancellationToken, progress);

                // A non-null response with an error still sets Response, so callers can inspect
                // the raw reply after a failure.
                if (response != null)
                {
                    Response = response.TrimStart();
                    if (_error == ProtocolErrors.None)
                    {
                        return true;
                    }
                }

                return false;
            }
            finally
            {
                if (_streamwrapper != null)
                {
                    _streamwrapper.OnNewData -= HandleNewData;
                    // Clears the trigger on the wrapper so later traffic is not matched against
                    // this request.
                    _streamwrapper.SetTrigger(null);
                }
            }
        }

        /// <summary>
        /// None passes the text unchanged, TQAmp wraps it using the TQ helper, and any other type
        /// yields null.
        /// </summary>
        private string AddFrame(string request, ProtocolMessages message)
        {
            switch (ProtocolType)
            {
                case ProtocolTypes.None:
                    break;
                case ProtocolTypes.TQAmp:
                    //TQ Frame
                    if (this is ProtocolTQObject tqobject)
                    {
                        request = Models.TQ.TQProtocolHelpers.AddFrame(request);
                    }
                    else
                    {
                        return null;
                    }

                    break;
                default:
                    return null;
            }

            return request;
        }

        #region response

        /// <summary>
        /// For None, it decodes the whole buffer with the custom encoding and consumes nothing. For
        /// TQAmp, it validates a frame, drops buffered bytes up to the end of that frame, then
        /// checks the content against the request. Any other type returns null.
        /// </summary>
        public string CheckResponse(byte[] data, string request)
        {
            switch (ProtocolType)
            {
                case ProtocolTypes.None:
                    return Melvato.Core.Common.Helpers.CustomEncoding.CustomEncoding.melvatoEncoding.GetString(data, 0, data.Length);
                case ProtocolTypes.TQAmp:
                    //TQ Framing
                    if (this is ProtocolTQObject tqobject)
                    {
                        string frame = Models.TQ.TQProtocolHelpers.CheckResponseFrame(tqobject, data);
                        if (frame != null)
                        {
                            //Remove from array
                            lock (_datalock)
                            {
                                // IndexOf is called only after Contains succeeds, so the removal
                                // count is never built from a missing index. Example: a
                                // 10-character frame found at index 3 removes 13 bytes, which
                                // drops 3 leading stray bytes along with the frame.
                                if (ArrayOperation.Contains(_dataarray, frame))
                                {
                                    _dataarray = ArrayOperation.Remove(ref _dataarray, 0, ArrayOperation.IndexOf(ref _dataarray, frame) + frame.Length);
                                }
                            }

                            frame = Models.TQ.TQProtocolHelpers.CheckResponseContent(tqobject, frame, request);
                        }

                        return frame;
                    }
                    else
                    {
                        return null;
                    }
            }

            return null;
        }


        /// <summary>
        /// Callers hold _datalock. It parses only while a waiter exists and the buffer contains
        /// _datatrigger, then chooses either to complete the waiter with a reply or null, or to
        /// leave it pending so more data can arrive.
        /// </summary>
        private void CheckNewData()
        {
            if (_responsetaskcompletionsource != null)
            {
                //Have Data?
                if (_dataarray.Length > 0 && ArrayOperation.Contains(_dataarray, _datatrigger))
                {
                    string response;

                    bool open = true;
                    // In Stream mode each parsed frame is handed to DoStreamingResponse and
                    // parsing repeats until no further frame is found, so the last loop value is
                    // null in that mode unless the protocol type is None, where the single decoded
                    // buffer ends the loop. In None mode the first frame ends the loop.
                    do
                    {
                        response = CheckResponse(_dataarray, _request);
                        if (response == null)
                        {
                            open = false;
                        }
                        else
                        {
                            switch (DelayMode)
                            {
                                // The continue inside do-while jumps to the condition, and since
                                // open is false, the loop ends with the first response.
                                case ProtocolDelayModes.None:
                                    open = false;
                                    continue;
                                case ProtocolDelayModes.Stream:
                                    DoStreamingResponse(response);
                                    if (ProtocolType == ProtocolTypes.None)
                                    {
                                        open = false;
                                    }
                                    break;
                            }
                        }
                    } while (open);

                    // In Stream mode a null result is normal after the last frame, so a
                    // ResponseNoFraming error is cleared and the wait stays open for more data. A
                    // CRC error or any other error completes the wait with null.
                    if (DelayMode == ProtocolDelayModes.Stream)
                    {
                        if (response != null)
                        {
                            _responsetaskcompletionsource?.TrySetResult(response);
                        }
                        else
                        {
                            switch (Error)
                            {
                                case ProtocolErrors.None:
                                    break;
                                case ProtocolErrors.ResponseCRC16Invalid:
                                    _responsetaskcompletionsource?.TrySetResult(null);
                                    break;

                                case ProtocolErrors.ResponseNoFraming:
                                    //Streaming
                                    Error = ProtocolErrors.None;
                                    break;
                                default:
                                    _responsetaskcompletionsource?.TrySetResult(null);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // A push-style reply still counts as the answer, so its marker error is
                        // cleared before completing.
                        if (response != null)
                        {
                            if (Error == ProtocolErrors.ResponseFromPushing)
                            {
                                Error = ProtocolErrors.None;
                            }
                            _responsetaskcompletionsource?.TrySetResult(response);
                        }
                        else
                        {
                            switch (Error)
                            {
                                case ProtocolErrors.DeviceError:
                                    _responsetaskcompletionsource?.TrySetResult(null);
                                    break;
                                // These errors leave the waiter pending with Error cleared, so a
                                // non-matching reply is skipped and the wait continues until a
                                // matching one arrives or the timeout expires.
                                case ProtocolErrors.ResponseContentWrong:
                                case ProtocolErrors.ResponseCommandNotAvailable:
                                    Error = ProtocolErrors.None;
                                    break;
                                default:
                                    _responsetaskcompletionsource?.TrySetResult(null);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses only the oldest queued trigger packet and does not remove it;
        /// WaitStringTriggeredTask removes index 0 once the response task wins. Only the listed
        /// errors end the wait with null, and other errors leave it pending.
        /// </summary>
        private void CheckTrigger()
        {
            if (_responsetaskcompletionsource != null)
            {
                if (_triggerlist.Count > 0)
                {
                    //Have Trigger Response
                    if (_responsetaskcompletionsource != null)
                    {
                        string response = CheckResponse(_triggerlist[0], _request);
                        if (response != null)
                        {
                            _responsetaskcompletionsource.TrySetResult(response);
                        }
                        else
                        {
                            switch (Error)
                            {
                                case ProtocolErrors.ResponseCRC16Invalid:
                                case ProtocolErrors.ResponseContentWrong:
                                case ProtocolErrors.ResponseContentCommandCountWrong:
                                case ProtocolErrors.ResponseCommandNotAvailable:
                                case ProtocolErrors.ResponseUnknownError:
                                    _responsetaskcompletionsource.TrySetResult(null);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Trigger packets in arrival order, so the oldest is always checked first.
        /// </summary>
        private readonly ObservableCollection<byte[]> _triggerlist = new ObservableCollection<byte[]>();

        /// <summary>
        /// Runs retries + 1 attempts. Example: retries = 2 gives up to 3 writes, with progress
        /// reporting Retry 0, 1, 2 and MaxRetry 2. progress is used without a null check, so it
        /// must be supplied. It returns null on a connection or write failure, on cancellation, or
        /// after the last attempt times out.
        /// </summary>
        internal virtual async Task<string> SendStringTriggeredRetryTask(string request, string trigger,
            double waittime, int retries, CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            if (request != null)
            {
                _datatrigger = trigger;

                // The wrapper and connection are checked again on every attempt, because the link
                // can drop between retries.
                for (int i = 0; i < retries + 1; i++)
                {
                    progress.Report(new ProtocolProgress() { Retry = i, MaxRetry = retries });

                    //Wrapper available?
                    if (_streamwrapper == null)
                    {
                        Error = ProtocolErrors.ConnectionStreamWrapper;
                        return null;
                    }

                    //Connected?
                    if (!_streamwrapper.isConnected)
                    {
                        Error = ProtocolErrors.ConnectionLost;
                        return null;
                    }

                    //Send Command
                    try
                    {
                        if (!_streamwrapper.Write(request))
                        {
                            Error = ProtocolErrors.RequestTimedOut;
                            return null;
                        }
                    }
                    catch (TimeoutException)
                    {
                        Error = ProtocolErrors.RequestTimedOut;
                        return null;
                    }
                    catch
                    {
                        Error = ProtocolErrors.RequestUnknownException;
                        return null;
                    }

                    //Wait For Trigger
                    string response = await WaitStringTriggeredTask(waittime, cancellationtoken, progress);
                    if (response != null)
                    {
                        return response;
                    }

                    //Cancelled?
                    if (cancellationtoken.IsCancellationRequested)
                    {
                        return null;
                    }

                    //Retry?
                    if (i < retries)
                    {
                        Error = ProtocolErrors.None;
                        Response = null;
                        _triggerlist.Clear();
                        _dataarray = new byte[] { }; //Remove all data
                        _datatrigger = trigger;
                    }
                }
            }

            // A wait that ended with no reply and no specific error is reported as a timeout.
            if (Error == ProtocolErrors.None)
            {
                Error = ProtocolErrors.RequestTimedOut;
            }

            return null;
        }

        /// <summary>
        /// Links the caller's token with a timeout of waittime seconds and races the response task
        /// against TaskProgress.TimeOutTask. It returns null when the timeout or cancellation wins.
        /// </summary>
        private async Task<string> WaitStringTriggeredTask(double waittime, CancellationToken cancellationtoken,
            IProgress<ProtocolProgress> progress)
        {
            string response = null;

            //Task CancelationToken
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationtoken))
            {
                try
                {
                    // canceling this after timeout
                    cts.CancelAfter(TimeSpan.FromSeconds(waittime));

                    //Response Task
                    _responsetaskcompletionsource = new TaskCompletionSource<string>();
                    Task<string> responsetask = _responsetaskcompletionsource.Task;

                    //Wait/TimeOut
                    Task<Task<string>> timeouttask =
                        Task.WhenAny(responsetask,
                            TaskProgress.TimeOutTask(waittime, cts.Token, progress));

                    //Alreay Have Data
                    lock (_datalock)
                    {
                        CheckNewData();
                    }
                    CheckTrigger();

                    // The response task may itself complete with null after a parse error; that
                    // null is returned as no response.
                    if (await timeouttask == responsetask)
                    {
                        //Remove First Item
                        if (_triggerlist.Count > 0)
                        {
                            _triggerlist.RemoveAt(0);
                        }

                        //Wait
                        await responsetask;
                        response = responsetask.Result;
                    }
                }
                finally
                {
                    //Cancel
                    cts.Cancel();

                    _responsetaskcompletionsource = null;
                }
            }

            return response;
        }

        #endregion
        #region connection events

        /// <summary>
        /// Only foundTrigger events are queued; the packet is checked immediately when a wait is
        /// active.
        /// </summary>
        internal override void HandleTrigger(Object o, DataEventArgs a)
        {
            if (a.eventType != EventType.foundTrigger)
            {
                return;
            }

            lock (_triggerlist)
            {
                _triggerlist.Add(a.data);
            }

            if (_responsetaskcompletionsource != null)
            {
                CheckTrigger();
            }
        }

        /// <summary>
        /// Appending and parsing happen inside one lock, so CheckResponse's trimming of the buffer
        /// cannot interleave with a new append.
        /// </summary>
        public override void HandleNewData(Object o, DataEventArgs a)
        {
            lock (_datalock)
            {
                _dataarray = ArrayOperation.Merge(_dataarray, a.data);

                if (_responsetaskcompletionsource != null)
                {
                    CheckNewData();
                }
            }
        }

        #endregion
        #region streaming

        /// <summary>
        /// Hook called for each frame parsed in Stream mode; the default ignores it.
        /// </summary>
        internal virtual void DoStreamingResponse(string response)
        {

        }

        #endregion
        
        /// <summary>
        /// Text that must occur in the received bytes before CheckNewData attempts a parse; it is
        /// set for each request by SendStringTriggeredRetryTask.
        /// </summary>
        private string _datatrigger = "";
    }
}
