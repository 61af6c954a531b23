/*
 * Opens a screen on click, preferring the direct ScreenObject reference over a lookup by
 * ScreenName, and only logs a warning when neither is set.
 */
using UnityEngine;

public class UIScreenActiveButton : MonoBehaviour
{
	public BaseScreen ScreenObject;
    public string ScreenName;

	private void OnClick()
	{
		if (ScreenObject != null)
        {
            UI.ShowScreen(ScreenObject);
        }
        else if(!string.IsNullOrEmpty(ScreenName))
        {
            UI.ShowScreen(ScreenName);
        }
        else 
        {
            Debug.LogWarning("Screen (" + ScreenName + ") not set");
        }

	}

	public void OnOpenScreen()
	{
		OnClick ();
	}
}
