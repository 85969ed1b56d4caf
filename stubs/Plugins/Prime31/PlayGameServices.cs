// Stand-in for Prime31's Play Game Services plugin: sign-in fails, a frame later; achievement calls do nothing signed out.
using System;
using UnityEngine;

public static class PlayGameServices
{
    public static bool isSignedIn() { return false; }
    public static void authenticate() { GPGManager.AuthenticationFailed(); }
    public static void showAchievements() { }
    public static void unlockAchievement(string achId, bool showsCompletionNotification) { }
}

public static class GPGManager
{
    public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent;

    static GPGManager() { EngineHost.Resetting += () => { authenticationSucceededEvent = null; authenticationFailedEvent = null; }; }

    internal static void AuthenticationFailed()
    {
        Debug.Log("PlayGameServices: sign-in failed, no account on this device");
        EngineHost.Post(() => authenticationFailedEvent?.Invoke("Sign-in failed"));
    }
}
