/// <summary>
/// Facts about the device the game runs on.
/// </summary>
public static class AApplication
{
    /// <summary>
    /// The game is played by taps, so its input is a touch screen.
    /// </summary>
    public static bool IsTouch()
    {
        return true;
    }
}
