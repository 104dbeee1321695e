// Stand-in for FormsToolkit's MessagingService (not served by any registry here): hands each call
// on to Xamarin.Forms' MessagingCenter.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FormsToolkit
{
    public class MessagingService
    {
        private readonly Dictionary<string, Action> _unsubscribers = new Dictionary<string, Action>();

        public static MessagingService Current { get; } = new MessagingService();

        public void Subscribe(string message, Action<MessagingService> callback)
        {
            MessagingCenter.Subscribe(this, message, callback);
            _unsubscribers[message] = () => MessagingCenter.Unsubscribe<MessagingService>(this, message);
        }

        public void Subscribe<TArgs>(string message, Action<MessagingService, TArgs> callback)
        {
            MessagingCenter.Subscribe(this, message, callback);
            _unsubscribers[message] = () => MessagingCenter.Unsubscribe<MessagingService, TArgs>(this, message);
        }

        public void Unsubscribe(string message)
        {
            if (_unsubscribers.TryGetValue(message, out var unsubscribe))
            {
                unsubscribe();
                _unsubscribers.Remove(message);
            }
        }

        public void SendMessage(string message)
        {
            MessagingCenter.Send(this, message);
        }

        public void SendMessage<TArgs>(string message, TArgs args)
        {
            MessagingCenter.Send(this, message, args);
        }
    }
}
