/*
 * Goes back on click: first to the current screen's hard-back target, then through screen history,
 * and otherwise to the MainScreen screen.
 */
using UnityEngine;

public class UIScreenBackButton : MonoBehaviour
{
	private void OnClick()
	{
		if (UI.CurrentScreen != null && UI.CurrentScreen.HardBackScreen != null)
		{
            UI.CurrentScreen.OnBack();
		}
		else if (UI.BackFromScreen() != null)
		{
			return;
		}
		else 
		{
			UI.ShowScreen("MainScreen");
		    Debug.LogWarning("Active screen not set");
        }
	}

	public void OnOpenScreen()
	{
		OnClick ();
	}
}
