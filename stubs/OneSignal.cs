// Stand-in for the OneSignal push service SDK: StartInit builds the set-up, EndInit registers the
// handlers, and the host can deliver or open a notification, which reaches them. No network.
using System.Collections.Generic;
using System.Text.Json;

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public OSNotificationPayload payload;
    public OneSignal.OSInFocusDisplayOption displayType;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    static NotificationReceived received;
    static NotificationOpened opened;
    static OSInFocusDisplayOption inFocus;
    static OSNotification last;

    /// <summary>
    /// Both arguments are ignored in this stub, while the OneSignal SDK uses the app id to start up
    /// with its service.
    /// </summary>
    public static UnityBuilder StartInit(string appId, string googleProjectNumber) => new UnityBuilder();

    public class UnityBuilder
    {
        OSInFocusDisplayOption display = OSInFocusDisplayOption.InAppAlert;
        NotificationReceived onReceived;
        NotificationOpened onOpened;

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            this.display = display;
            return this;
        }

        public UnityBuilder HandleNotificationReceived(NotificationReceived handler)
        {
            onReceived = handler;
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            onOpened = handler;
            return this;
        }

        public void EndInit()
        {
            inFocus = display;
            received = onReceived;
            opened = onOpened;
        }
    }

    /// <summary>Host side: a notification arrives while the game is in focus.</summary>
    public static void Deliver(string body, Dictionary<string, object> additionalData = null)
    {
        last = new OSNotification { payload = new OSNotificationPayload { body = body, additionalData = additionalData }, displayType = inFocus };
        received?.Invoke(last);
    }

    /// <summary>Host side: the player opens the last notification.</summary>
    public static void Open()
    {
        opened?.Invoke(new OSNotificationOpenedResult { notification = last });
    }
}

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) => JsonSerializer.Serialize(obj);
    }
}
