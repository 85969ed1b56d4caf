// Stand-in for Prime31's Social Networking (Facebook) plugin: no session on this device, so login and requests fail, a frame later.
using System;
using Prime31;
using UnityEngine;

public class Facebook
{
    public static Facebook instance { get; } = new Facebook();

    public void graphRequest(string graphPath, Action<string, object> completionHandler) { Fail("graph request " + graphPath, completionHandler); }

    public void postMessage(string message, Action<string, object> completionHandler) { Fail("post", completionHandler); }

    static void Fail(string what, Action<string, object> handler)
    {
        Debug.Log("Facebook: " + what + " refused, no session");
        EngineHost.Post(() => handler?.Invoke("No active Facebook session", null));
    }
}

public static class FacebookCombo
{
    public static bool isSessionValid() { return false; }

    public static void loginWithReadPermissions(string[] permissions) { FacebookManager.LoginFailed(); }
}

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    public static event Action<P31Error> loginFailedEvent;

    static FacebookManager() { EngineHost.Resetting += () => { sessionOpenedEvent = null; loginFailedEvent = null; }; }

    internal static void LoginFailed()
    {
        Debug.Log("Facebook: login failed, no account on this device");
        EngineHost.Post(() => loginFailedEvent?.Invoke(new P31Error { message = "Facebook login failed" }));
    }
}
