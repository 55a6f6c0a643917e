/*
 * Drives a modem over a stream wrapper: preInit sends an init string and then the dial text, and
 * postOp, after a transparent session, sends a command-mode escape and a hangup. Each step writes
 * to the stream and then waits on a fresh triggerTask. Triggered completes that task when a modem
 * reply such as CONNECT, NO_CARRIER, BUSY or OK is matched, unless a timeout or cancellation wins
 * first. The state field moves from none to waiting to transparent or declined, and postOp resets
 * it to none. SetCredentials has to store a ModemInformation before preInit or postOp run, because
 * both read its fields.
 */
using System;
using System.Threading;
using System.Threading.Tasks;


namespace Melvato.Core.Connection
{
    /// <summary>
    /// deal with the modeminit.
    /// needs credentials.
    /// </summary>
    public class DealWithModem : IInitPrePostDevice
    {
        /// <summary>
        /// Set only through SetCredentials, which stores it only after validating the dial fields.
        /// </summary>
        ModemInformation preInitInformation;
        IStreamWrapper streamToInit;

        public event InitPrePostVoidEvent OnTransparent;
        public event InitPrePostVoidEvent OnDecline;

        /// <summary>
        /// Milliseconds to wait for a reply to the init, command-mode or hangup command before
        /// treating the step as timed out.
        /// </summary>
        public const int normalCommandTimeout = 10000;
        /// <summary>
        /// Milliseconds postOp pauses before sending the command-mode escape.
        /// </summary>
        public const int commandModeTimeout = 2000;

        InitPrePostState state;

        /// <summary>
        /// Throws on a null stream, so every constructed instance has a stream to work with.
        /// </summary>
        private void init(IStreamWrapper streamWrapper)
        {
            state = InitPrePostState.none;
            if (streamWrapper != null)
            {
                streamToInit = streamWrapper;
                return;
            }
            throw new NotSupportedException("no stream not supported");
        }

        public DealWithModem(IStreamWrapper streamWrapper)
        {
            init(streamWrapper);
        }

        public DealWithModem(IStreamWrapper streamWrapper, ModemInformation initInfo)
        {
            init(streamWrapper);
            // The return value is ignored: a null or differently typed initInfo leaves credentials
            // unset, while invalid dial fields throw out of the constructor.
            this.SetCredentials(initInfo);
        }

        public InitPrePostState State
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// Returns 0 until credentials are set.
        /// </summary>
        public int GenerousOverallTimeoutSeconds
        {
            get 
            {
                if (preInitInformation != null)
                {
                    return preInitInformation.GenerousOverallTimeoutSeconds;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The type check is exact, so a subclass of ModemInformation is rejected with false.
        /// Validation throws when DialNumber is blank, or when HangupCommand and DialPrefix are
        /// both blank. For example, a DialNumber of "123" with a blank HangupCommand and a
        /// DialPrefix of "0" is accepted.
        /// </summary>
        public bool SetCredentials(IInitPrePostParams init)
        {
            if (init == null)
            {
                return false;
            }
            if (init.GetType() != typeof(ModemInformation))
            {
                return false;
            }
            ModemInformation m = (ModemInformation)init;
            if ((String.IsNullOrWhiteSpace(m.DialNumber))
                || (String.IsNullOrWhiteSpace(m.HangupCommand)
                    && String.IsNullOrWhiteSpace(m.DialPrefix))) 
            {
                throw new ArgumentOutOfRangeException("invalid credentials");
            }
            preInitInformation = m;
            return true;
        }

        /// <summary>
        /// Linked to the caller's token. Cancelling it makes the pending Task.Delay finish first in
        /// WhenAny, which the waits treat the same as a timeout.
        /// </summary>
        CancellationTokenSource preInitCancel;
        public void CancelOperation()
        {
            if (preInitCancel != null) preInitCancel.Cancel();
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
        /// Replaced before every wait, so a completed task from an earlier step cannot satisfy a
        /// later one.
        /// </summary>
        TaskCompletionSource<bool> triggerTask;
        /// <summary>
        /// CONNECT marks the session transparent. NO_CARRIER or BUSY clears the triggers, detaches
        /// this handler and marks the line declined. TrySetResult keeps a second match on the same
        /// wait from throwing.
        /// </summary>
        private void Triggered(object o, DataEventArgs a)
        {
            if (a.GetType() == typeof(TriggerDataEventArgs))
            {
                TriggerDataEventArgs t = (TriggerDataEventArgs)a;
                if (t.TriggerString() == ModemAnswer.CONNECT.ToString())
                {
                    state = InitPrePostState.transparent;
                    DoOnTransparent();
                }
                else if ((t.TriggerString() == ModemAnswer.NO_CARRIER.ToString()) || (t.TriggerString() == ModemAnswer.BUSY.ToString()))
                {
                    streamToInit.SetTrigger(null);
                    streamToInit.OnTrigger -= Triggered;
                    state = InitPrePostState.declined;
                    DoOnDecline();
                }

                // Any matched trigger completes the pending wait, OK included; a decline gives false.
                triggerTask.TrySetResult(state != InitPrePostState.declined);
            }
        }


        /// <summary>
        /// Returns false straight away, without subscribing, when the stream is not connected.
        /// </summary>
        public async Task<bool> preInit(CancellationToken token)
        {
            bool preInitOk = false;
            bool stopProceeding = false;

            ///
            /// return if there´s nobody to stream with

            if (!streamToInit.isConnected) return preInitOk;


            ///
            /// initialize, set cancellation token

            this.preInitCancel = CancellationTokenSource.CreateLinkedTokenSource(token);
            // OK is armed alongside the call results so that the init command's plain
            // acknowledgement can end its wait.
            streamToInit.OnTrigger += Triggered;
            streamToInit.SetTrigger(ModemAnswer.CONNECT.ToString());
            streamToInit.AddTrigger(ModemAnswer.NO_CARRIER.ToString());
            streamToInit.AddTrigger(ModemAnswer.BUSY.ToString());
            streamToInit.AddTrigger(ModemAnswer.OK.ToString());
            state = InitPrePostState.waiting;
            
            ///
            /// wait for the "ready to receive" state
            
            await Task.Delay(preInitInformation.PreInitWait);


            ///
            /// send init command and wait for response

            if (!String.IsNullOrWhiteSpace(preInitInformation.InitString))
            {
                // A reply of any kind lets dialing go ahead. Only a timeout or cancellation stops
                // here, and then preInit returns false.
                streamToInit.WriteEncoded(preInitInformation.InitString, TextEncoding.utf8);
                triggerTask = new TaskCompletionSource<bool>();

                if ((await Task.WhenAny(triggerTask.Task,
                                        Task.Delay(DealWithModem.normalCommandTimeout,
                                                   preInitCancel.Token))) == triggerTask.Task)
                {
                    preInitOk = await triggerTask.Task;
                }
                else
                {
                    stopProceeding = true;
                }
            }
            // The handler is detached and the triggers are cleared so that no later reply touches
            // this instance.
            if (stopProceeding)
            {
                streamToInit.OnTrigger -= Triggered;
                streamToInit.SetTrigger("");
                return preInitOk;
            }


            ///
            /// send dial command and wait for a few seconds for a connection

            preInitOk = false;
            // No dial command text is added here, so DialPrefix followed by DialNumber is exactly
            // what the modem receives.
            streamToInit.WriteEncoded(preInitInformation.DialPrefix, TextEncoding.utf8);
            streamToInit.WriteEncoded(preInitInformation.DialNumber, TextEncoding.utf8);
            triggerTask = new TaskCompletionSource<bool>();

            // Waits up to DialInWait milliseconds. CONNECT gives true, BUSY or NO_CARRIER gives
            // false, and OK gives true because state is still waiting.
            if ((await Task.WhenAny(triggerTask.Task,
                                    Task.Delay(preInitInformation.DialInWait,
                                               preInitCancel.Token))) == triggerTask.Task)
            {
                preInitOk = await triggerTask.Task;
            }
            else
            {
                stopProceeding = true;
            }

            ///
            /// end
            
            if (stopProceeding)
            {
                streamToInit.OnTrigger -= Triggered;
                streamToInit.SetTrigger("");
                return preInitOk;
            }
            // Only NO_CARRIER stays armed and the handler stays attached, so a later carrier loss
            // still marks the line declined.
            streamToInit.SetTrigger(ModemAnswer.NO_CARRIER.ToString());
            return preInitOk;
        }



        /// <summary>
        /// Returns true when the stream is not connected. When WaitForHangup is off or the state is
        /// not transparent, it only resets state and returns false.
        /// </summary>
        public async Task<bool> postOp(CancellationToken token)
        {
            bool stopProceeding = false;
            bool postOpOk = false;

            ///
            /// return if there´s nobody to stream with

            if (!streamToInit.isConnected) return true;


            ///
            /// wait here for hang-up signal from the device

            if (preInitInformation.WaitForHangup && state == InitPrePostState.transparent)
            {
                preInitCancel = CancellationTokenSource.CreateLinkedTokenSource(token);
                // Detaching first keeps the handler from being attached twice, since preInit may
                // have left it subscribed.
                streamToInit.OnTrigger -= Triggered;
                streamToInit.OnTrigger += Triggered;
                streamToInit.SetTrigger(ModemAnswer.NO_CARRIER.ToString());
                streamToInit.AddTrigger(ModemAnswer.OK.ToString());

                ///
                /// wait a few moments for the modem to recover from the data session

                await Task.Delay(commandModeTimeout);


                ///
                /// send command mode command and wait for successful answer

                if (!String.IsNullOrWhiteSpace(preInitInformation.CommandModeCommand))
                {
                    // The reply to the escape is awaited but its value is not used. A timeout sets
                    // stopProceeding, yet the hangup command is still sent.
                    streamToInit.WriteEncoded(preInitInformation.CommandModeCommand, TextEncoding.utf8);
                    triggerTask = new TaskCompletionSource<bool>();
                    
                    if ((await Task.WhenAny(triggerTask.Task, 
                                            Task.Delay(DealWithModem.normalCommandTimeout, 
                                                       preInitCancel.Token))) == triggerTask.Task)
                    {
                        await triggerTask.Task;
                    }
                    else
                    {
                        stopProceeding = true;
                    }
                }


                ///
                /// send hangup command and wait for successful answer

                streamToInit.WriteEncoded(preInitInformation.HangupCommand, TextEncoding.utf8);
                // An OK reply gives true, while NO_CARRIER marks the line declined, fires
                // OnDecline and gives false.
                triggerTask = new TaskCompletionSource<bool>();
                
                if ((await Task.WhenAny(triggerTask.Task,
                                        Task.Delay(DealWithModem.normalCommandTimeout,
                                                   preInitCancel.Token))) == triggerTask.Task)
                {
                    postOpOk = await triggerTask.Task;
                }
                else
                {
                    stopProceeding = true;
                }



                ///
                /// end

                streamToInit.OnTrigger -= Triggered;
                // On a timeout or cancellation, postOp returns before the state is reset, so the
                // state keeps its last value.
                streamToInit.SetTrigger("");
                if (stopProceeding)
                {
                    return postOpOk;
                }

                // Gives the modem PostHangupWait milliseconds to settle after the hangup.
                await Task.Delay(preInitInformation.PostHangupWait);
            }


            ///
            /// reset state

            state = InitPrePostState.none;

            // Reaching this point leaves the instance in state none, ready for another preInit.
            return postOpOk;
        }


    }
}
