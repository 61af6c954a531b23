// Stand-in for the Google Analytics v4 plug-in: the session, screens and events are logged.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake() { instance = this; }

    public void StartSession() { Debug.Log("Analytics: session started"); }
    public void StopSession() { Debug.Log("Analytics: session stopped"); }
    public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + " " + value);
    }
}
