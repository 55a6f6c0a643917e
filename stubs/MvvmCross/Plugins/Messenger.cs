// Stand-in for MvvmCross (not served here): only the members the core calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    /// <summary>Handed out by Subscribe; Unsubscribe takes it back.</summary>
    public sealed class MvxSubscriptionToken
    {
        internal MvxSubscriptionToken(Type messageType, Action<MvxMessage> deliver)
        {
            MessageType = messageType;
            Deliver = deliver;
        }

        internal Type MessageType { get; }
        internal Action<MvxMessage> Deliver { get; }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;

        /// <summary>
        /// Delivers the message to the subscribers of its type, on the calling thread. A sticky message
        /// is kept and also delivered to those who subscribe to its type later.
        /// </summary>
        void Publish<TMessage>(TMessage message, bool isSticky = false) where TMessage : MvxMessage;
    }

    /// <summary>In-process messenger.</summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly List<MvxSubscriptionToken> _subscriptions = new List<MvxSubscriptionToken>();
        private readonly Dictionary<Type, MvxMessage> _sticky = new Dictionary<Type, MvxMessage>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            // The hub keeps a strong reference to deliveryAction until Unsubscribe, whereas
            // MvvmCross subscribes through a weak reference by default, so an unreferenced
            // subscriber can still be collected there.
            MvxSubscriptionToken token = new MvxSubscriptionToken(typeof(TMessage), message => deliveryAction((TMessage)message));
            MvxMessage sticky;
            lock (_subscriptions)
            {
                _subscriptions.Add(token);
                _sticky.TryGetValue(typeof(TMessage), out sticky);
            }
            if (sticky != null)
            {
                token.Deliver(sticky);
            }
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            lock (_subscriptions)
            {
                _subscriptions.Remove(token);
            }
        }

        public void Publish<TMessage>(TMessage message, bool isSticky = false) where TMessage : MvxMessage
        {
            MvxSubscriptionToken[] receivers;
            lock (_subscriptions)
            {
                if (isSticky)
                {
                    _sticky[typeof(TMessage)] = message;
                }
                receivers = _subscriptions.Where(s => s.MessageType == typeof(TMessage)).ToArray();
            }
            foreach (MvxSubscriptionToken receiver in receivers)
            {
                receiver.Deliver(message);
            }
        }
    }
}
