using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestGame
{
    /// <summary>
    /// Starts the scene as the host does, on a new data folder unless one is given, and runs its
    /// first second; the state a new process would have comes first.
    /// </summary>
    public static void Start(string dataDir = null)
    {
        EngineLoop.Clear();
        Application.persistentDataPath = dataDir ?? Directory.CreateTempSubdirectory().FullName;
        Application.isEditor = true;
        SayKit.gameConfig = new SayKit.GameConfig();
        Var.currentLevel = 1;
        Var.stars = 0;
        LuckyWheel.lastCars.Clear();

        GameScene.Load();
        EngineLoop.Run(1);
    }

    public static T Find<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>(true)[0];
    }
}
