/*
 * Sets up push notifications when the object starts and reacts to them. A received notification is
 * logged with its body, its display type and any extra data, and opening the app from a
 * notification records an analytics design event. The handlers are static, so they write to the
 * static text field rather than to an instance.
 */
using GameAnalyticsSDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NotificationHandler : MonoBehaviour
{
    static string extraMessage;

    void Start()
    {
        extraMessage = null;

        // OneSignal
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID","YOUR_GOOGLE_PROJECT_NUMBER")
            .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
            .HandleNotificationReceived(HandleNotificationReceived)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();
    }

    private static void HandleNotificationReceived(OSNotification notification)
    {
        OSNotificationPayload payload = notification.payload;
        string message = payload.body;

        print("GameControllerExample:HandleNotificationReceived: " + message);
        print("displayType: " + notification.displayType.ToString());

        extraMessage = "Notification received with text: " + message;

        Dictionary<string, object> additionalData = payload.additionalData;

        // A notification without extra data stops here after its body is logged; otherwise the
        // dictionary is logged as JSON.
        if (additionalData == null)
        {
            Debug.Log("[HandleNotificationReceived] Additional Data == null");
            return;
        }

        Debug.Log("[HandleNotificationReceived] message " + message + ", additionalData: " + OneSignalPush.MiniJSON.Json.Serialize(additionalData));
    }

    public static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        GameAnalytics.NewDesignEvent("ApplicationOpenedWithNotification");
    }
}
