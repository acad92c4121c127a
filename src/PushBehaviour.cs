using Parse;
using UnityEngine;
using System;

public class PushBehaviour : MonoBehaviour
{
    static EventHandler<ParsePushNotificationEventArgs> vm;

    /// <summary>
    /// Hands each Parse push payload to the Android helper class so the native side can show it;
    /// this uses AndroidJavaClass and so works only on Android.
    /// </summary>
    void Awake()
    {
        // The handler is kept in vm so a Map loaded again replaces it instead of adding another.
        ParsePush.ParsePushNotificationReceived -= vm;
        ParsePush.ParsePushNotificationReceived += vm = delegate(object sender, ParsePushNotificationEventArgs args)
        {
            var ParsePushUnityHelper = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
            var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");


            ParsePushUnityHelper.CallStatic("handleParsePushNotificationReceived", currentActivity, args.StringPayload);
            
        };
    }

   


}
