using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: a fresh engine and data folder, and the host's first scene.</summary>
public static class Play
{
    public static string Fresh()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.internetReachability = NetworkReachability.NotReachable;
        Config.curAPKVer = Config.curExcelVer = Config.curLevelVer = string.Empty;
        DataManager.isInit = false;
        AndroidPlatformPay.cloudFolder = BmobCloud.folder = PlayGamesSavedGames.folder = dir + "_cloud";
        return dir;
    }

    /// <summary>Installs the bundled tables in the fresh folder and loads them as the preload does.</summary>
    public static GameStarter Tables()
    {
        string dir = Fresh();
        System.IO.Compression.ZipFile.ExtractToDirectory(Directory.GetFiles(Application.streamingAssetsPath, "excelData_*.zip")[0], dir);
        GameStarter starter = new GameObject("starter").AddComponent<GameStarter>();
        starter.ResetConfig(File.ReadAllText(Path.Combine(dir, "StaticDataTXT", "Config.bytes")));
        StaticDataManager.InitLanguage();
        StaticDataManager.InitStaticData();
        foreach (GameData data in StaticDataManager.gameDataList) data.InitGameData();
        return starter;
    }

    /// <summary>Starts the host's first scene on the current folders and runs it until cond holds.</summary>
    public static void StartUntil(Func<bool> cond, int maxFrames = 600)
    {
        Program.Start(Application.persistentDataPath, Application.streamingAssetsPath, null, null);
        Assert.True(Engine.RunUntil(cond, maxFrames), "the start did not get there; exceptions: " + string.Join("\n", Engine.exceptions));
    }

    /// <summary>A fresh folder, the host's first scene, run until the title panel is shown.</summary>
    public static GameStarter Title()
    {
        Fresh();
        StartUntil(() => UIManager.instance != null && UIManager.instance.titlePanel.gameObject.activeSelf, 900);
        return GameStarter.instance;
    }

    /// <summary>A new start on the same folder (a restart of the program), run until the title panel is shown.</summary>
    public static GameStarter Restart()
    {
        string dir = Application.persistentDataPath;
        Engine.Reset();
        DataManager.isInit = false;
        Application.persistentDataPath = dir;
        StartUntil(() => UIManager.instance.titlePanel.gameObject.activeSelf, 900);
        return GameStarter.instance;
    }
}
