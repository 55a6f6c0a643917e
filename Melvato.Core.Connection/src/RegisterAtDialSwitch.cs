/*
 * Registers a station at a dial switch. preInit writes one identification line, then waits for
 * "<->", which makes the line transparent and returns true, or ">x<", which declines it and
 * returns false. The wait lasts up to the timeout in RegisterInformation and can be cut short
 * through CancelOperation. Triggered and preInit both clear the triggers and detach the handler.
 * postOp has nothing to undo and reports success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Core.Connection
{
    /// <summary>
    /// device to deal with the registration process at a dial switch
    /// </summary>
    public class RegisterAtDialSwitch : IInitPrePostDevice
    {
        RegisterInformation registerInformation;
        IStreamWrapper streamToRegister;

        TaskCompletionSource<bool> taskCompleted;
        CancellationTokenSource preInitCancel;

        InitPrePostState state;
        public event InitPrePostVoidEvent OnTransparent;
        public event InitPrePostVoidEvent OnDecline;

        private void init(IStreamWrapper streamWrapper)
        {
            state = InitPrePostState.none;
            if (streamWrapper != null)
            {
                streamToRegister = streamWrapper;
                return;
            }
            throw new NotSupportedException("no stream not supported");
        }
        public RegisterAtDialSwitch(IStreamWrapper streamWrapper)
        {
            init(streamWrapper);
        }
        public RegisterAtDialSwitch(IStreamWrapper streamWrapper, RegisterInformation regInfo)
        {
            init(streamWrapper);
            this.SetCredentials(regInfo);
        }

        public InitPrePostState State
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// Integer division turns the millisecond timeout into seconds, so 2500 ms gives 2.
        /// </summary>
        public int GenerousOverallTimeoutSeconds
        {
            get 
            {
                if (registerInformation != null)
                {
                    return (registerInformation.timeout / 1000);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Rejects bad input by returning false rather than throwing. It needs an exactly typed
        /// RegisterInformation with a non-blank IMSI and at least one of SerialNr or StationID. For
        /// example, an IMSI with only a StationID is accepted, but a blank IMSI is refused.
        /// </summary>
        public bool SetCredentials(IInitPrePostParams init)
        {
            bool resultOk = false;
            if (init != null)
            {
                if (init.GetType() == typeof(RegisterInformation))
                {
                    RegisterInformation r = (RegisterInformation)init;
                    if (!(  String.IsNullOrWhiteSpace(r.IMSI) 
                            || (    String.IsNullOrWhiteSpace(r.SerialNr) 
                                 && String.IsNullOrWhiteSpace(r.StationID))))
                    {
                        registerInformation = r;
                        resultOk = true;
                    }
                }
            }
            return resultOk;
        }

        protected void DoOnTransparent()
        {
            if (OnTransparent != null)
            {
                OnTransparent(this);
            }
        }
        protected void DoOnDecline()
        {
            if (OnDecline != null)
            {
                OnDecline(this);
            }
        }
        /// <summary>
        /// Any matched trigger, even one other than the two handled here, clears the triggers and
        /// detaches the handler, so only the first match counts.
        /// </summary>
        private void Triggered(object o, DataEventArgs a)
        {
            if (a.GetType() == typeof(TriggerDataEventArgs))
            {
                if (((TriggerDataEventArgs)a).TriggerString() == "<->")
                {
                    state = InitPrePostState.transparent;
                    DoOnTransparent();
                    taskCompleted.TrySetResult(true);
                }
                if (((TriggerDataEventArgs)a).TriggerString() == ">x<")
                {
                    state = InitPrePostState.declined;
                    DoOnDecline();
                    taskCompleted.TrySetResult(false);
                }
                streamToRegister.SetTrigger(null);
                streamToRegister.OnTrigger -= Triggered;
            }
        }

        public void CancelOperation()
        {
            if (preInitCancel != null)
                preInitCancel.Cancel();
        }



        public async Task<bool> preInit(CancellationToken cancel)
        {
            bool preInitOk = false;

            // Without stored credentials there is nothing to send, so this returns false.
            if (!streamToRegister.isConnected || registerInformation == null) return preInitOk;

            this.taskCompleted = new TaskCompletionSource<bool>();
            this.preInitCancel = CancellationTokenSource.CreateLinkedTokenSource(cancel);
            this.streamToRegister.OnTrigger += Triggered;
            this.streamToRegister.SetTrigger("<->");
            this.streamToRegister.AddTrigger(">x<");

            // Builds SerialNr;StationID:IMSI followed by "!" and CRLF. A SerialNr of "S1", a blank
            // StationID and an IMSI of "I" give "S1;:I!\r\n".
            string name = this.registerInformation.SerialNr + ";" + this.registerInformation.StationID + ":" + this.registerInformation.IMSI + "!\r\n";
            this.streamToRegister.WriteEncoded(name, TextEncoding.utf8);
            this.state = InitPrePostState.waiting;

            // A timeout of 0, the RegisterInformation default, ends the wait at once, so the
            // result is false unless the reply has already arrived.
            if ((await Task.WhenAny(taskCompleted.Task, Task.Delay(registerInformation.timeout, preInitCancel.Token))) == taskCompleted.Task)
            {
                preInitOk = await taskCompleted.Task;
            }
            // Cleanup runs on every path, including a timeout or cancellation, where Triggered
            // never ran.
            this.streamToRegister.SetTrigger(null);
            this.streamToRegister.OnTrigger -= Triggered;

            return preInitOk;
        }

        public async Task<bool> postOp(CancellationToken cancel)
        {
            // Completes at once, since registration needs no teardown.
            await Task.Delay(0);
            return true;
        }
    }
}
