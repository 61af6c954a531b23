using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh data folder for the game (GAME_DATA_DIR) and an empty scene, for tests in process.
/// </summary>
public static class TestData
{
    public static string Fresh()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Host.Reset();
        return dir;
    }
}
