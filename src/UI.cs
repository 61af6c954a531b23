/// <summary>
/// A static front for the UISystem singleton, so every call needs a UISystem that has already run
/// Awake. The generic ShowWindow returns null when the window is missing or is not a T.
/// HideCurrentScreen hides the screen without clearing UISystem.CurrentScreen.
/// </summary>
public class UI
{
    protected static UISystem Sys { get { return UISystem.Instance; } }
    public static BaseScreen CurrentScreen { get { return UISystem.Instance.CurrentScreen; } }

    public static BaseScreen ShowScreen(string screen)
    {
        return Sys.ShowScreen(screen);
    }

    public static BaseScreen ShowScreen(BaseScreen screen)
    {
        return Sys.ShowScreen(screen);
    }

    public static BaseWindow ShowWindow(string window, bool closeOther = false)
    {
        return Sys.ShowWindow(window, closeOther);
    }

    public static BaseWindow ShowWindow(BaseWindow window, bool closeOther = false)
    {
        return Sys.ShowWindow(window, closeOther);
    }

    public static T ShowWindow<T>(string window, bool closeOther = false) where T : BaseWindow
    {
        return Sys.ShowWindow(window, closeOther) as T;
    }

    public static void HideCurrentScreen()
    {
        if (CurrentScreen != null)
        {
            CurrentScreen.Hide();
        }
    }

    public static BaseScreen BackFromScreen()
    {
        return Sys.BackFromScreen();
    }
}
