// Stand-in for Prime31's Etcetera (Android): records and logs the e-mail composers and review prompts asked for.
using System.Collections.Generic;
using UnityEngine;

public record EtceteraEmail(string To, string Subject, string Text, bool IsHtml);

public record EtceteraReview(string Title, string Message, bool Now);

public static class EtceteraAndroid
{
    public static readonly List<EtceteraEmail> Emails = new List<EtceteraEmail>();
    public static readonly List<EtceteraReview> Reviews = new List<EtceteraReview>();

    static EtceteraAndroid() { EngineHost.Resetting += () => { Emails.Clear(); Reviews.Clear(); }; }

    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        Emails.Add(new EtceteraEmail(toAddress, subject, text, isHTML));
        Debug.Log("EtceteraAndroid: e-mail composer \"" + subject + "\" to \"" + toAddress + "\"");
    }

    public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
    {
        // The prompt is recorded at once, whereas in Etcetera the launch and hour counts decide
        // when it appears; here those counts are only logged or ignored.
        Reviews.Add(new EtceteraReview(title, message, false));
        Debug.Log("EtceteraAndroid: review prompt after " + launchesUntilPrompt + " launches: " + title);
    }

    public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
    {
        Reviews.Add(new EtceteraReview(title, message, true));
        Debug.Log("EtceteraAndroid: review prompt now: " + title);
    }

    public static void resetAskForReview() { Debug.Log("EtceteraAndroid: review prompt counters reset"); }
}
