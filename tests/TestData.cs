using System;
using System.IO;
using System.Reflection;
using Game.ParamSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// A fresh data folder for the game (GAME_DATA_DIR) and an empty scene, for tests in process; and
/// the real Main prefab started in it.
/// </summary>
public static class TestData
{
    public static string Fresh()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Host.Reset();
        // The game's static saved params keep what they read; a new folder must be read again.
        foreach (var type in new[] { typeof(User), typeof(Game.Characters.UserCharacter) })
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var param = field.GetValue(null);
                var loaded = param == null ? null : param.GetType().BaseType.GetField("_loaded", BindingFlags.NonPublic | BindingFlags.Instance);
                if (loaded != null) loaded.SetValue(param, false);
            }
        User.News.Clear();
        User.data = null;
        User.SocialId = null;
        return dir;
    }

    /// <summary>Stores a guest's progress, as a previous launch would have.</summary>
    public static void SeedProgress(Action<GameProgressModel> edit)
    {
        var model = new GameProgressModel();
        model.Progress.GameStarts = 1;
        model.Progress.InitialTimestamp = DateTime.Now.ToUnixTimestamp();
        edit(model);
        PlayerPrefs.SetString("GameProgress_0", JsonConvert.SerializeObject(model));
    }

    /// <summary>Puts player records in the server stand-in's file.</summary>
    public static void SeedServer(params Game.Remote.ExtendedPlayerData[] records)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "server.json"), JsonConvert.SerializeObject(records));
    }

    public static Game.Remote.ExtendedPlayerData ServerRecord(int sid)
    {
        var records = JArray.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "server.json")));
        foreach (var r in records)
            if ((int)r["sid"] == sid) return r.ToObject<Game.Remote.ExtendedPlayerData>();
        return null;
    }

    /// <summary>Loads a prefab written for a test, in the prefab format Resources reads.</summary>
    public static GameObject Prefab(string name, string json)
    {
        var dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Test");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, name + ".json"), json);
        return Resources.Load<GameObject>("Test/" + name);
    }

    /// <summary>Instantiates the Main prefab and runs a second of frames.</summary>
    public static GameObject StartMain()
    {
        var main = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Main"));
        Host.Advance(1f);
        return main;
    }
}
