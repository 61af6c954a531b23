using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads the Main prefab on the engine stand-in, then takes typed commands, one a line,
/// and prints the screen after each. Logs go to standard error.
/// </summary>
public static class Program
{
    /// <summary>How long the screen is left to settle after a tap, a drag or back.</summary>
    const float SettleSeconds = 1f;

    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var main = Resources.Load<GameObject>("Main");
        if (main == null)
        {
            Console.WriteLine("Resources/Main.json is missing");
            return;
        }
        UnityEngine.Object.Instantiate(main).name = "Main";
        Host.Advance(SettleSeconds);
        Show("start");

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            string error = null;
            switch (parts[0])
            {
                case "tap" when parts.Length == 2:
                    error = Host.Tap(parts[1]);
                    if (error == null) Host.Advance(SettleSeconds);
                    break;
                case "drag" when parts.Length == 4:
                    error = Host.Drag(parts[1], float.Parse(parts[2]), float.Parse(parts[3]));
                    if (error == null) Host.Advance(SettleSeconds);
                    break;
                case "back":
                    Host.PressKey(KeyCode.Escape);
                    Host.Advance(SettleSeconds);
                    break;
                case "wait" when parts.Length == 2:
                    Host.Advance(float.Parse(parts[1]));
                    break;
                case "show":
                    break;
                case "quit":
                    Host.QuitRequested = true;
                    break;
                default:
                    error = "commands: tap <path> | drag <path> <dx> <dy> | back | wait <seconds> | show | quit";
                    break;
            }
            if (error != null) Console.WriteLine("! " + error + "\n");
            else if (!Host.QuitRequested) Show(line.Trim());
        }
        Host.Shutdown();
    }

    static void Show(string after)
    {
        // The header also goes to the log, which tells what each log line came after.
        var header = string.Format("=== {0} (t={1:0.0}s)", after, Time.time);
        Console.Error.WriteLine(header);
        Console.WriteLine(header);
        Console.WriteLine(Host.View());
        Console.Out.Flush();
    }
}
