/*
 * Owns screen and window switching and the back key. Awake publishes the static Instance and can
 * gather screens and windows from children; Start initialises and hides them all, then shows
 * StartScreen. Showing a screen records the previous one in its FromScreen, and BackFromScreen
 * follows that chain, skipping screens marked IgnorBackScreen. OnBack, run on Escape, closes the
 * first active window; failing that it asks the screen, then goes back in history, then sends the
 * hard-back message or quits.
 */
using System;
using System.Linq;
using UnityEngine;

public class UISystem : MonoBehaviour
{
	public static UISystem Instance;

	public GameObject HardBackEventObject;
	public string HardBackEventFunc;

	public BaseScreen[] Screens;
	public BaseWindow[] Windows;
    public GameObject[] Elements;

	public bool UpdateScreensOnAwake;
	public bool UpdateWindowsOnAwake;

	public BaseScreen StartScreen;
	public BaseScreen ExitGameScreen;

	public BaseScreen CurrentScreen;

	private bool _isQuit;

    public BaseWindow FirstWindow
	{
        get
        {
            // Uses activeSelf in Windows array order, so the earliest listed open window is closed
            // first.
            return Windows.FirstOrDefault(w => w.gameObject.activeSelf);
        }
    }
    

    public void Awake()
	{
		// The last UISystem to wake replaces any earlier one.
		Instance = this;

		if (UpdateScreensOnAwake)
            Screens = GetComponentsInChildren<BaseScreen>(true);
        
		if (UpdateWindowsOnAwake)
            Windows = GetComponentsInChildren<BaseWindow>(true);
	}
    
	public void Start()
	{
        foreach (var baseScreen in Screens)
        {
	        baseScreen.Init();
            baseScreen.Hide();
        }

		foreach (var baseWindow in Windows)
        {
	        baseWindow.Init();
			baseWindow.Hide();
        }

        foreach (var element in Elements)
        {
            // Activating each element once lets Unity run its components' Awake and OnEnable
            // before the element is left inactive.
            element.SetActive(true);
            element.SetActive(false);
        }

		ShowScreen(StartScreen);
	}

    public static event Action<BaseScreen> ShowScreenEvent;

    public BaseScreen ShowScreen(string screen)
	{
		return ShowScreen(GetScreen(screen));
	}

	public BaseScreen ShowScreen(BaseScreen screen)
	{
	    Debug.Log("Screen show: " + screen);
        
        if (screen == null)
			return null;
        
		// Re-showing the current screen neither hides it nor rewrites its FromScreen, but Show and
		// the event still run.
		if (CurrentScreen != null && CurrentScreen != screen)
			CurrentScreen.Hide();
        
		// Opening A, B and C in turn leaves C.FromScreen as B and B.FromScreen as A.
		if (screen != CurrentScreen)
			screen.FromScreen = CurrentScreen;
                
		CurrentScreen = screen;
        
		screen.Show();

        if(ShowScreenEvent != null)
            ShowScreenEvent(screen);

		return screen;
	}

	public BaseScreen BackFromScreen()
	{
		if (CurrentScreen == null || CurrentScreen.FromScreen == null)
			return null;
        
		var screen = CurrentScreen.FromScreen;
		// If B ignores back, going back from C lands on A. FromScreen links are left unchanged, so
		// the history survives going back.
		while (screen != null && screen.IgnorBackScreen)
		{
			screen = screen.FromScreen;
		}

		if (screen == null)
			return null;

		CurrentScreen.Hide();
		CurrentScreen = screen;
		CurrentScreen.Show();

        if (ShowScreenEvent != null)
            ShowScreenEvent(CurrentScreen);

		return CurrentScreen;
	}

	public BaseWindow ShowWindow(string window, bool closeOther = false)
	{
		foreach (var baseWindow in Windows)
		{
			if (baseWindow.Name == window)
				return ShowWindow(baseWindow, false);
		}

		// GameObject.Find only finds active objects, and a match without a BaseWindow gives null.
		var windowObject = GameObject.Find(window);
		if (windowObject != null)
		{
			return ShowWindow(windowObject.GetComponent<BaseWindow>(), false);
		}

		return null;
	}

	public BaseWindow ShowWindow(BaseWindow window, bool closeOther = false)
	{
		if (closeOther)
		{
			foreach (var baseWindow in Windows)
				baseWindow.Hide();
		}

		if (window != null)
		    window.Show();

		return window;
	}

	public BaseScreen GetScreen(string screen)
	{
		foreach (var baseScreen in Screens)
		{
			if (baseScreen.Name == screen)
				return baseScreen;
		}

		var screenObject = GameObject.Find(screen);
		if (screenObject != null)
		{
			return screenObject.GetComponent<BaseScreen>();
		}

		return null;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
		}
	}

	public void OnBack()
	{
		if (FirstWindow != null) 
		{
		    FirstWindow.Hide();
		} 
		else
		{
			if(CurrentScreen != null)
			{
				// The exit screen skips its own handler and the history, so back there goes
				// straight to the hard-back message or Quit.
				if(ExitGameScreen != CurrentScreen && CurrentScreen.OnBack())
				{
					Debug.LogWarning("Screen::OnBack");
					return;
				}
			}

			if(ExitGameScreen != CurrentScreen)
			{
				if(BackFromScreen() != null)
				{
					return;
				}
			}

			if(HardBackEventObject != null && !string.IsNullOrEmpty(HardBackEventFunc))
			{
				HardBackEventObject.SendMessage(HardBackEventFunc);
			}
			else
			{
				Quit();
			}
		}
	}

	public void Quit()
	{
		Debug.LogWarning("Exit Game");

		Application.Quit();
	}

	private void OnApplicationQuit()
	{
	}
}
