/*
 * Checks Firebase dependencies asynchronously at start. When they are available, it keeps the
 * default app and subscribes to messaging events. Each received message is shown in a message box
 * with its notification title and body.
 */
using Firebase;
using Firebase.Messaging;
using UnityEngine;

public class CFireBaseManager : MonoBehaviour
{
    private static CFireBaseManager instance;
    private FirebaseApp app;

    /// <summary>
    /// Returns the instance assigned in Awake, constructing one only if none was assigned yet.
    /// </summary>
    public static CFireBaseManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new CFireBaseManager();
            }

            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
        Global.FireBaseMgr = this;
    }

    private void Start()
    {
        // Subscriptions happen in the continuation, so only after the dependency check has
        // finished.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {

            var dependencyStatus = task.Result;

            if (dependencyStatus == DependencyStatus.Available)
            {
                app = FirebaseApp.DefaultInstance;

                FirebaseMessaging.TokenReceived += OnTokenReceived;
                FirebaseMessaging.MessageReceived += OnMessageReceived;
            }
            else
            {
                // Any status other than Available leaves messaging unsubscribed and only logs the
                // status.
                Debug.LogWarningFormat("Could not resolve all Firebase dependencies: {0}", dependencyStatus);
            }
        });
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {

    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        string message;
        // Data-only messages have no Notification, so they get a generic text.
        if (e.Message.Notification != null)
            message = $"Received a new message: {e.Message.Notification.Title}\n{e.Message.Notification.Body}";
        else
            message = "Received a new message";

        Global.WindowMgr.CreateMsgBox(message, EMSG_BOX_STYLE.OK);
    }
}
