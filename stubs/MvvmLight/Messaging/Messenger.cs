// Replacement for the MVVM Light Toolkit (not served here): the Messenger members LandaTia calls.
using System;
using System.Collections.Generic;

namespace GalaSoft.MvvmLight.Messaging
{
    /// <summary>
    ///     Delivers each message sent to the actions registered for its type.
    /// </summary>
    public class Messenger
    {
        private readonly Dictionary<Type, List<Delegate>> _actions = new Dictionary<Type, List<Delegate>>();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            lock (_actions)
            {
                if (!_actions.TryGetValue(typeof(TMessage), out var list))
                    _actions[typeof(TMessage)] = list = new List<Delegate>();
                list.Add(action);
            }
        }

        public void Send<TMessage>(TMessage message)
        {
            Delegate[] actions;
            lock (_actions)
            {
                if (!_actions.TryGetValue(typeof(TMessage), out var list))
                    return;
                actions = list.ToArray();
            }
            foreach (Action<TMessage> action in actions)
                action(message);
        }
    }

    /// <summary>
    ///     Message carrying a notification text.
    /// </summary>
    public class NotificationMessage
    {
        public NotificationMessage(string notification)
        {
            Notification = notification;
        }

        public string Notification { get; }
    }
}
