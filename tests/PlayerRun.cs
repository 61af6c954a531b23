using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Runs the start program in a child process with its own data folder and a typed script, and
/// reads the screens it prints.
/// </summary>
public class PlayerRun
{
    public readonly string DataDir;
    public string Output { get; private set; }

    public PlayerRun()
    {
        DataDir = Path.Combine(Path.GetTempPath(), "game-runs", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
    }

    static string PlayerDll
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "player", "Player.csproj"))) dir = dir.Parent;
            var config = AppContext.BaseDirectory.Contains("Release") ? "Release" : "Debug";
            return Path.Combine(dir.FullName, "player", "bin", config, "net10.0", "Player.dll");
        }
    }

    /// <summary>A returning player: past the first start, today, with this progress.</summary>
    public PlayerRun Seed(Action<GameProgressModel> edit = null)
    {
        var model = new GameProgressModel();
        model.Progress.GameStarts = 1;
        model.Progress.InitialTimestamp = DateTime.Now.ToUnixTimestamp();
        if (edit != null) edit(model);
        var prefs = Prefs();
        ((JObject)prefs["Strings"])["GameProgress_0"] = JsonConvert.SerializeObject(model);
        File.WriteAllText(PrefsPath, prefs.ToString());
        return this;
    }

    string PrefsPath { get { return Path.Combine(DataDir, "PlayerPrefs.json"); } }

    public JObject Prefs()
    {
        return File.Exists(PrefsPath) ? JObject.Parse(File.ReadAllText(PrefsPath))
            : new JObject { ["Ints"] = new JObject(), ["Floats"] = new JObject(), ["Strings"] = new JObject() };
    }

    /// <summary>The saved progress of the player's account (the highest sid).</summary>
    public GameProgressModel Progress()
    {
        var strings = (JObject)Prefs()["Strings"];
        var key = strings.Properties().Select(p => p.Name).Where(n => n.StartsWith("GameProgress_"))
            .OrderBy(n => int.Parse(n.Substring(13))).Last();
        return JsonConvert.DeserializeObject<GameProgressModel>((string)strings[key]);
    }

    Process _process;
    readonly List<string> _log = new List<string>();
    int _screens, _loggedScreens;

    /// <summary>What the program has logged (standard error) up to the last screen read; the
    /// start also logs each screen's header line.</summary>
    public string Log { get { lock (_log) return string.Join("\n", _log); } }

    /// <summary>Starts the program and returns its first screen.</summary>
    public string Start()
    {
        var info = new ProcessStartInfo("dotnet", "\"" + PlayerDll + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        info.Environment["GAME_DATA_DIR"] = DataDir;
        _process = Process.Start(info);
        _log.Clear();
        _screens = _loggedScreens = 0;
        _process.ErrorDataReceived += (sender, e) =>
        {
            if (e.Data == null) return;
            lock (_log)
            {
                _log.Add(e.Data);
                if (e.Data.StartsWith("=== ")) _loggedScreens++;
                System.Threading.Monitor.PulseAll(_log);
            }
        };
        _process.BeginErrorReadLine();
        Output = "";
        return ReadScreen();
    }

    /// <summary>Types one command and returns the screen printed after it ("! ..." when refused).</summary>
    public string Send(string command)
    {
        _process.StandardInput.WriteLine(command);
        _process.StandardInput.Flush();
        return ReadScreen();
    }

    string ReadScreen()
    {
        var lines = new List<string>();
        string line;
        while ((line = _process.StandardOutput.ReadLine()) != null && line != "") lines.Add(line);
        var screen = string.Join("\n", lines);
        if (screen.StartsWith("=== "))
        {
            _screens++;
            lock (_log)
                while (_loggedScreens < _screens && System.Threading.Monitor.Wait(_log, 10000)) { }
        }
        Output += screen + "\n\n";
        File.WriteAllText(Path.Combine(DataDir, "screens.txt"), Output);
        return screen;
    }

    /// <summary>Ends the input, as a player closing the program; the log goes to log.txt.</summary>
    public void Quit()
    {
        _process.StandardInput.Close();
        _process.StandardOutput.ReadToEnd();
        if (_process.WaitForExit(60000)) _process.WaitForExit();
        else _process.Kill();
        File.WriteAllText(Path.Combine(DataDir, "log.txt"), Log);
        _process.Dispose();
    }

    /// <summary>Starts the program, types the commands, quits, and returns every screen printed.</summary>
    public List<string> Run(params string[] commands)
    {
        var screens = new List<string> { Start() };
        foreach (var command in commands) screens.Add(Send(command));
        Quit();
        return screens;
    }

    /// <summary>The path of the first line of the screen that contains the text.</summary>
    public static string PathOf(string screen, string text)
    {
        var line = screen.Split('\n').FirstOrDefault(l => l.Contains(text));
        if (line == null) throw new ArgumentException("\"" + text + "\" is not on the screen:\n" + screen);
        return line.Substring(0, line.IndexOf("  ", StringComparison.Ordinal));
    }
}
