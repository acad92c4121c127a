// Stands in for the Parse push notification service.
using System;

namespace Parse
{
    public class ParsePushNotificationEventArgs : EventArgs
    {
        public ParsePushNotificationEventArgs(string payload)
        {
            StringPayload = payload;
        }

        public string StringPayload { get; }
    }

    public static class ParsePush
    {
        public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

        /// <summary>
        /// No service delivers pushes here; the event fires only through Receive.
        /// </summary>
        public static void Receive(string payload)
        {
            ParsePushNotificationReceived?.Invoke(null, new ParsePushNotificationEventArgs(payload));
        }

        internal static void Reset()
        {
            ParsePushNotificationReceived = null;
        }
    }
}
