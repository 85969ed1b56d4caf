// Stand-in for Prime31's Social Networking (Facebook) plugin: no session on this device, so login and requests fail, a frame later, with the Facebook SDK's error for a request without a token.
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
        EngineHost.Post(() => handler?.Invoke("{HttpStatus: 400, errorCode: 2500, errorType: OAuthException, errorMessage: An active access token must be used to query information about the current user.}", null));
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
