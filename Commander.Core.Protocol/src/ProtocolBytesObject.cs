/*
 * Sends byte or string commands over a shared stream wrapper and, for the triggered variants,
 * waits asynchronously for a matching reply. Each public call begins with Init, which clears the
 * previous request, response, trigger and device type, and then sets ProtocolType so that AddFrame
 * knows how to frame the request. Triggered calls subscribe HandleNewData to the wrapper.
 * HandleNewData appends incoming bytes to the shared buffer and, while a wait is pending, runs
 * CheckNewData, which looks for the trigger, validates the data through CheckResponse and
 * completes the pending TaskCompletionSource. Retry loops resend, may wake the device first, and
 * set a non-None Error when they give up.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.ByteArray;

using Melvato.Core.Connection;
using Commander.Core.Protocol.Models.RC;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Base.Progress;

namespace Commander.Core.Protocol
{
    /// <summary>
    /// Holds one request/response exchange at a time. The fields below are reset by Init and
    /// overwritten by every call, so concurrent calls on one instance would share and overwrite
    /// them.
    /// </summary>
    public class ProtocolBytesObject : ProtocolBaseObject
    {
        #region private properties
        /// <summary>
        /// Byte sequence that must appear in the receive buffer before CheckNewData validates it.
        /// It starts empty and is set by the retry and wait tasks.
        /// </summary>
        private byte[] _trigger = new byte[0];
        /// <summary>
        /// Non-null only while WaitBytesTriggeredTask is waiting. CheckNewData does nothing when it
        /// is null, so bytes that arrive outside a wait are only buffered.
        /// </summary>
        private TaskCompletionSource<byte[]> responsetaskcompletionsource;
        /// <summary>
        /// Makes HandleNewData calls run one at a time, so two data events cannot merge into the
        /// buffer simultaneously.
        /// </summary>
        private readonly object _datalock = new object();
        #endregion

        #region public properties
        /// <summary>
        /// Framed request of the current exchange. CheckNewData passes it to CheckResponse so the
        /// reply can be matched against it.
        /// </summary>
        public byte[] Request { get; set; }
        /// <summary>
        /// Validated reply from the last triggered call, or null when no reply was accepted.
        /// </summary>
        public byte[] Response { get; set; }
        public byte[] Trigger { get { return _trigger; } }
        /// <summary>
        /// -1 means no position is set. Only SendBytesTriggeredPositionTask assigns it, after Init,
        /// and CheckResponse hands this object to RCProtocol.UpdateTriggerPosition.
        /// </summary>
        public int TriggerPosition { get; set; } = -1;
        public byte[] DeviceType { get; set; }
        #endregion

        #region general functions
        /// <summary>
        /// Clears all per-exchange state after the base reset. Every send and triggered task calls
        /// it first, so values set before the call, such as TriggerPosition, are lost and must be
        /// assigned after it.
        /// </summary>
        internal override void Init()
        {
            base.Init();
            Response = null;
            Request = null;
            _trigger = new byte[0];
            TriggerPosition = -1;
            DeviceType = null;
        }

        /// <summary>
        /// Writes a string command once without waiting for a reply. It returns false with Error
        /// set when the wrapper is missing, the connection is down, Write returns false (reported
        /// as a timeout) or Write throws.
        /// </summary>
        public bool SendString(string command, ProtocolTypes protocoltype)
        {
            Init();

            // AddFrame switches on ProtocolType, so ProtocolType is assigned before framing.
            ProtocolType = protocoltype;
            command = AddFrame(command);

            if (_streamwrapper == null)
            {
                Error = ProtocolErrors.ConnectionStreamWrapper;
                return false;
            }
            if (!Commander.Core.Connection.ConnectionObject.Instance.IsConnected)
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

        /// <summary>
        /// Byte counterpart of SendString, with the same checks and error mapping. The whole framed
        /// array is written in one Write call.
        /// </summary>
        public bool SendBytes(byte[] command, ProtocolTypes protocoltype)
        {
            Init();

            ProtocolType = protocoltype;

            command = AddFrame(command);

            if (_streamwrapper == null)
            {
                Error = ProtocolErrors.ConnectionStreamWrapper;
                return false;
            }
            if (!Commander.Core.Connection.ConnectionObject.Instance.IsConnected)
            {
                Error = ProtocolErrors.ConnectionLost;
                return false;
            }

            try
            {
                if (!_streamwrapper.Write(command, command.Length))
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

        #region Task functions
        /// <summary>
        /// Sends request and waits for a reply that contains trigger, retrying up to retries extra
        /// times. It returns true only when a response was accepted and Error is still None;
        /// otherwise it returns false and Error describes the failure.
        /// </summary>
        public async Task<bool> SendBytesTriggeredTask(byte[] request, byte[] trigger, ProtocolTypes protocoltype, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            Init();

            try
            {
                ProtocolType = protocoltype;
                byte[] tmp_response = Response;

                if (_streamwrapper == null)
                {
                    Error = ProtocolErrors.ConnectionStreamWrapper;
                    return false;
                }

                //register listener for incomming Data
                _streamwrapper.OnNewData += HandleNewData;
                // The handler is subscribed before the request is written, so bytes that arrive
                // right after the write are buffered. The finally block detaches the handler and
                // clears the wrapper trigger on every path, including the early return for an
                // unframed request.
                try
                {
                    request = AddFrame(request);
                    // AddFrame returns null for protocol types other than the enum's zero value
                    // and RC. In that case the exchange ends with false.
                    if (request == null)
                    {
                        switch (Error)
                        {
                            case ProtocolErrors.RequestComplexeKeyInvalid:
                                break;
                            case ProtocolErrors.RequestDeviceNumberInvalid:
                                break;
                            case ProtocolErrors.RequestTooLong:
                                break;
                            default:
                                break;
                        }
                        return false;
                    }
                    Request = request;
                    // AdjustWaitTime is applied once here, and the adjusted number of seconds is
                    // then used for every attempt.
                    waittime = AdjustWaitTime(waittime);
                    Response = await SendBytesTriggeredRetryTask(request, trigger, waittime, retries, cancellationToken, progress);
                }
                finally
                {
                    _streamwrapper.OnNewData -= HandleNewData;
                    _streamwrapper.SetTrigger(null);
                }
                // A null Response from the retry task means it gave up, and Error then carries the
                // reason.
                if (Response != null)
                {
                    if (Error == ProtocolErrors.None) return true;
                    else return false;
                }
                else Response = tmp_response;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Follows the same flow as SendBytesTriggeredTask, but first records triggerposition on
        /// this object, which CheckResponse passes to RCProtocol.
        /// </summary>
        public async Task<bool> SendBytesTriggeredPositionTask(byte[] request, byte[] trigger, int triggerposition, ProtocolTypes protocoltype, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            Init();

            try
            {
                // Assigned after Init, because Init resets TriggerPosition to -1.
                TriggerPosition = triggerposition;
                ProtocolType = protocoltype;
                byte[] tmp_response = Response;

                if (_streamwrapper == null)
                {
                    Error = ProtocolErrors.ConnectionStreamWrapper;
                    return false;
                }

                //register listener for incomming Data
                _streamwrapper.OnNewData += HandleNewData;
                try
                {
                    request = AddFrame(request);
                    if (request == null)
                    {
                        switch (Error)
                        {
                            case ProtocolErrors.RequestComplexeKeyInvalid:
                                break;
                            case ProtocolErrors.RequestDeviceNumberInvalid:
                                break;
                            case ProtocolErrors.RequestTooLong:
                                break;
                            default:
                                break;
                        }
                        return false;
                    }
                    Request = request;
                    waittime = AdjustWaitTime(waittime);
                    Response = await SendBytesTriggeredRetryTask(request, trigger, waittime, retries, cancellationToken, progress);
                }
                finally
                {
                    _streamwrapper.OnNewData -= HandleNewData;
                    _streamwrapper.SetTrigger(null);
                }
                if (Response != null)
                {
                    if (Error == ProtocolErrors.None) return true;
                    else return false;
                }
                else Response = tmp_response;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Instead of writing a request, asks the underlying connection to toggle its interface
        /// mode and then waits for trigger, with retries. Request is set to the toggle-interface
        /// constant so that CheckResponse has a request to match against.
        /// </summary>
        public async Task<bool> ToggleInterfaceModeBytesTriggeredTask(byte[] trigger, ProtocolTypes protocoltype, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            Init();

            try
            {
                ProtocolType = protocoltype;
                byte[] tmp_response = Response;
                Request = RCProtocolConstants.COMMAND_TOGGLEINTERFACE;

                if (_streamwrapper == null)
                {
                    Error = ProtocolErrors.ConnectionStreamWrapper;
                    return false;
                }

                //register listener for incomming Data
                _streamwrapper.OnNewData += HandleNewData;
                try
                {
                    waittime = AdjustWaitTime(waittime);
                    Response = await ToggleInterfaceModeBytesTriggeredRetryTask(trigger, waittime, retries, cancellationToken, progress);
                }
                finally
                {
                    _streamwrapper.OnNewData -= HandleNewData;
                    _streamwrapper.SetTrigger(null);
                }
                if (Response != null)
                {
                    if (Error == ProtocolErrors.None) return true;
                    else return false;
                }
                else Response = tmp_response;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// A single wait for trigger, with no write and no retries. Like the toggle call, it sets
        /// Request to the toggle-interface constant for CheckResponse.
        /// </summary>
        public async Task<bool> WaitBytesTriggeredTask(byte[] trigger, ProtocolTypes protocoltype, double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            Init();

            try
            {
                ProtocolType = protocoltype;
                byte[] tmp_response = Response;
                Request = RCProtocolConstants.COMMAND_TOGGLEINTERFACE;

                if (_streamwrapper == null)
                {
                    Error = ProtocolErrors.ConnectionStreamWrapper;
                    return false;
                }

                //register listener for incomming Data
                _streamwrapper.OnNewData += HandleNewData;
                try
                {
                    waittime = AdjustWaitTime(waittime);
                    Response = await WaitTriggerTask(trigger, waittime, cancellationToken, progress);
                }
                finally
                {
                    _streamwrapper.OnNewData -= HandleNewData;
                    _streamwrapper.SetTrigger(null);
                }
                if (Response != null)
                {
                    if (Error == ProtocolErrors.None) return true;
                    else return false;
                }
                else Response = tmp_response;
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region protocol specific byte functions
        /// <summary>
        /// Returns the request unchanged for the enum's zero value and for RC, and null for any
        /// other protocol type. Callers treat null as a framing failure.
        /// </summary>
        private byte[] AddFrame(byte[] request)
        {
            switch (ProtocolType)
            {
                case default(ProtocolTypes):
                case ProtocolTypes.RC:
                    return request;
                default:
                    return null;
            }
        }
        #endregion

        #region protocol specific string functions
        /// <summary>
        /// String overload that follows the same rule as the byte version.
        /// </summary>
        private string AddFrame(string request)
        {
            switch (ProtocolType)
            {
                case default(ProtocolTypes):
                case ProtocolTypes.RC:
                    return request;
                default:
                    return null;
            }
        }
        #endregion

        #region protocol specific check functions
        /// <summary>
        /// Only RC responses are checked. RCProtocol first updates the trigger position on this
        /// object from data and request, then returns the accepted response or null. For any other
        /// ProtocolType the result is always null, so no response is accepted.
        /// </summary>
        public byte[] CheckResponse(byte[] data, byte[] request)
        {
            byte[] response = null;
            if (ProtocolType == ProtocolTypes.RC)
            {
                RCProtocol.UpdateTriggerPosition(this, data, request);
                response = RCProtocol.CheckResponseContent(this, data, request);
            }
            return response;
        }
        #endregion

        #region task functions
        /// <summary>
        /// Runs only while a wait is pending and the buffer is non-empty and contains _trigger. An
        /// accepted response completes the wait with that array. CRC, content, command-count,
        /// command-not-available and unknown errors complete the wait with null, so the attempt
        /// ends at once. Wrong key, device number or message ID, and any other error, leave the
        /// wait pending so more data can still arrive before the timeout.
        /// </summary>
        private void CheckNewData()
        {
            if (responsetaskcompletionsource != null)
            {
                if (_dataarray.Length > 0)
                {
                    if (ArrayOperation.Contains(_dataarray, _trigger))
                    {
                        byte[] response = CheckResponse(_dataarray, Request);
                        if (response != null)
                        {
                            // TrySetResult is used rather than SetResult, so a second match on the
                            // same pending wait does not throw.
                            if (responsetaskcompletionsource != null) responsetaskcompletionsource.TrySetResult(response);
                        }
                        else
                        {
                            switch (Error)
                            {
                                case ProtocolErrors.ResponseCRC16Invalid:
                                    if (responsetaskcompletionsource != null) responsetaskcompletionsource.TrySetResult(null);
                                    break;
                                case ProtocolErrors.ResponseComplexeKeyWrong:
                                    break;
                                case ProtocolErrors.ResponseDeviceNumberWrong:
                                    break;
                                case ProtocolErrors.ResponseMessageIDWrong:
                                    break;
                                case ProtocolErrors.ResponseContentWrong:
                                    if (responsetaskcompletionsource != null) responsetaskcompletionsource.TrySetResult(null);
                                    break;
                                case ProtocolErrors.ResponseContentCommandCountWrong:
                                    if (responsetaskcompletionsource != null) responsetaskcompletionsource.TrySetResult(null);
                                    break;
                                case ProtocolErrors.ResponseCommandNotAvailable:
                                    if (responsetaskcompletionsource != null) responsetaskcompletionsource.TrySetResult(null);
                                    break;
                                case ProtocolErrors.ResponseUnknownError:
                                    if (responsetaskcompletionsource != null) responsetaskcompletionsource.TrySetResult(null);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes request and waits up to waittime seconds per attempt, making retries + 1 attempts
        /// in total; with retries = 2, progress reports Retry 0, 1 and 2 against MaxRetry 2. A null
        /// result with an uncancelled token moves on to the next attempt, while cancellation
        /// returns null at once. A write failure, a missing wrapper or a lost connection breaks out
        /// of the loop with Error set.
        /// </summary>
        private async Task<byte[]> SendBytesTriggeredRetryTask(byte[] request, byte[] trigger, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (request != null)
            {
                // Set before the first write so that CheckNewData matches against the new trigger.
                _trigger = trigger;

                for (int i = 0; i < retries + 1; i++)
                {
                    progress.Report(new ProtocolProgress() { Retry = i, MaxRetry = retries });
                    if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected)
                    {
                        if (_streamwrapper != null)
                        {
                            try
                            {
                                if (!_streamwrapper.Write(request, request.Length))
                                {
                                    Error = ProtocolErrors.RequestTimedOut;
                                    break;
                                }
                            }
                            catch
                            {
                                Error = ProtocolErrors.RequestUnknownException;
                                break;
                            }

                            // Calls the private overload that takes only a wait time, not the
                            // public WaitBytesTriggeredTask.
                            byte[] response = await WaitBytesTriggeredTask(waittime, cancellationToken, progress);
                            if (response != null) return response;
                            else if (cancellationToken.IsCancellationRequested) return null;
                            else //call again (send command again)
                            {
                                // The state is reset between attempts. Error goes back to None so
                                // a CRC or content error from this attempt does not mark the next
                                // one, and the buffer is emptied so stale bytes cannot satisfy the
                                // next wait. Nothing is reset after the last attempt, so its error
                                // stays in Error.
                                if (i < retries) //don't send after last loop
                                {
                                    Error = ProtocolErrors.None;
                                    Response = null;
                                    _dataarray = new byte[0];
                                    _trigger = trigger;

                                    // When the wait time is over one second, a wakeup command is
                                    // written and 0.5 s is allowed to pass before the request is
                                    // resent.
                                    if (waittime > 1) //possibly wakeup device
                                    {
                                        if (_streamwrapper != null)
                                        {
                                            try
                                            {
                                                if (!_streamwrapper.Write(ProtocolConstants.COMMAND_ID_WAKEUP))
                                                {
                                                    Error = ProtocolErrors.RequestTimedOut;
                                                    break;
                                                }
                                            }
                                            catch
                                            {
                                                Error = ProtocolErrors.RequestUnknownException;
                                                break;
                                            }
                                            await Task.Delay(TimeSpan.FromSeconds(0.5));
                                        }
                                        else
                                        {
                                            Error = ProtocolErrors.ConnectionStreamWrapper;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Error = ProtocolErrors.ConnectionStreamWrapper;
                            break;
                        }
                    }
                    else
                    {
                        Error = ProtocolErrors.ConnectionLost;
                        break;
                    }
                }
            }
            // Makes sure a failed exchange never ends with Error None, while keeping errors
            // already recorded, such as a CRC failure on the last attempt. Cancellation returns
            // earlier and skips this step.
            if (Error == ProtocolErrors.None) Error = ProtocolErrors.RequestTimedOut;
            return null;
        }

        /// <summary>
        /// Races the response completion source against TaskProgress.TimeOutBytesTask. The timeout
        /// task runs on a token linked to the caller's and cancelled after waittime seconds; 2.5,
        /// for example, gives 2.5 s. The method returns the completed response, or null on timeout,
        /// on cancellation or when CheckNewData completes the wait with null.
        /// </summary>
        private async Task<byte[]> WaitBytesTriggeredTask(double waittime, CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            byte[] response = null;
            using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationtoken))
            {
                try
                {
                    cts.CancelAfter(TimeSpan.FromSeconds(waittime));
                    // The source is created before WhenAny so that the race includes it.
                    responsetaskcompletionsource = new TaskCompletionSource<byte[]>();
                    Task<byte[]> responsetask = responsetaskcompletionsource.Task;
                    Task<Task<byte[]>> task = Task.WhenAny(responsetask, TaskProgress.TimeOutBytesTask(waittime, cts.Token, progress));
                    // Checks data buffered before the source existed, which HandleNewData could
                    // not match because no wait was pending then.
                    CheckNewData();
                    if (await task == responsetask)
                    {
                        await responsetask;
                        response = responsetask.Result;
                    }
                }
                finally
                {
                    // Cancelling stops the timeout task when the response wins. Clearing the
                    // source makes HandleNewData and CheckNewData ignore data until the next wait.
                    cts.Cancel();
                    responsetaskcompletionsource = null;
                }
            }
            return response;
        }

        /// <summary>
        /// Uses the same retry scheme as SendBytesTriggeredRetryTask, but each attempt toggles the
        /// connection's interface mode instead of writing a request.
        /// </summary>
        private async Task<byte[]> ToggleInterfaceModeBytesTriggeredRetryTask(byte[] trigger, double waittime, int retries, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            _trigger = trigger;

            for (int i = 0; i < retries + 1; i++)
            {
                progress.Report(new ProtocolProgress() { Retry = i, MaxRetry = retries });
                if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected)
                {
                    if (_streamwrapper != null)
                    {
                        try
                        {
                            // The toggle happens only when the wrapper is a BaseStreamLogger
                            // around a BaseConnection. With any other wrapper nothing is sent, and
                            // the attempt just waits for trigger.
                            BaseStreamLogger baseStreamLogger = _streamwrapper as BaseStreamLogger;
                            if (baseStreamLogger != null)
                            {
                                if (baseStreamLogger.WrappingStream is BaseConnection)
                                {
                                    await (baseStreamLogger.WrappingStream as BaseConnection).ToggleInterfaceMode(SUB9.RtsEnable, 100);
                                }
                            }
                        }
                        catch
                        {
                            Error = ProtocolErrors.RequestUnknownException;
                            break;
                        }

                        byte[] response = await WaitBytesTriggeredTask(waittime, cancellationToken, progress);
                        if (response != null) return response;
                        else if (cancellationToken.IsCancellationRequested) return null;
                        else //call again (send command again)
                        {
                            // State is reset between attempts exactly as in
                            // SendBytesTriggeredRetryTask.
                            if (i < retries) //don't send after last loop
                            {
                                Error = ProtocolErrors.None;
                                Response = null;
                                _dataarray = new byte[0];
                                _trigger = trigger;

                                if (waittime > 1) //possibly wakeup device
                                {
                                    if (_streamwrapper != null)
                                    {
                                        try
                                        {
                                            if (!_streamwrapper.Write(ProtocolConstants.COMMAND_ID_WAKEUP))
                                            {
                                                Error = ProtocolErrors.RequestTimedOut;
                                                break;
                                            }
                                        }
                                        catch
                                        {
                                            Error = ProtocolErrors.RequestUnknownException;
                                            break;
                                        }
                                        await Task.Delay(TimeSpan.FromSeconds(0.5));
                                    }
                                    else
                                    {
                                        Error = ProtocolErrors.ConnectionStreamWrapper;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Error = ProtocolErrors.ConnectionStreamWrapper;
                        break;
                    }
                }
                else
                {
                    Error = ProtocolErrors.ConnectionLost;
                    break;
                }
            }
            if (Error == ProtocolErrors.None) Error = ProtocolErrors.RequestTimedOut;
            return null;
        }

        /// <summary>
        /// A single wait for trigger with connection and wrapper checks, but no write and no retry.
        /// </summary>
        private async Task<byte[]> WaitTriggerTask(byte[] trigger, double waittime, CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            _trigger = trigger;
            if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected)
            {
                if (_streamwrapper != null)
                {
                    byte[] response = await WaitBytesTriggeredTask(waittime, cancellationToken, progress);
                    if (response != null) return response;
                    else if (cancellationToken.IsCancellationRequested) { return null; }
                }
                else
                {
                    Error = ProtocolErrors.ConnectionStreamWrapper;
                }
            }
            else
            {
                Error = ProtocolErrors.ConnectionLost;
            }
            // Makes sure null is reported with a non-None Error unless the token was cancelled.
            if (Error == ProtocolErrors.None) Error = ProtocolErrors.RequestTimedOut;
            return null;
        }
        #endregion

        #region event functions
        /// <summary>
        /// Appends each chunk's unfiltered bytes to the shared buffer and, while a wait is pending,
        /// checks the buffer at once. The wait therefore completes as soon as the trigger and a
        /// valid reply are present.
        /// </summary>
        public override void HandleNewData(object o, DataEventArgs a)
        {
            // The next line replaces the array, so a separate lock object is taken.
            lock (_datalock)
            {
                _dataarray = ArrayOperation.Merge(_dataarray, a.unfiltered_data);
                if (responsetaskcompletionsource != null) CheckNewData();
            }
        }
        #endregion
    }
}
