/*
 * Logs one analytics event from the configured category, action and label, with value zero, on
 * each click.
 */
using UnityEngine;

public class AnaliticsButton : MonoBehaviour {
    public string Action;
    public string Label;
    public string Category = "Game";
    public void OnClick() {
        GoogleAnalyticsV4.instance.LogEvent(Category, Action, Label, 0);
    }
}
