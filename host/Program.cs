using System;
using System.IO;
using UnityEngine;

// The start: builds the first scene's objects as the scene holds them, then runs the player loop
// and prints what the game logs.
// Settings: --data DIR (persistent folder), --streaming DIR, --server URL (the update/time server),
// --serve DIR (start the update/time server stand-in on 127.0.0.1 serving DIR and use it),
// --platform ID (HotUpdate.platformIdx), --frames N.
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.CurrentDirectory, "persistent");
        string streaming = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        string server = null, platform = null;
        int frames = 600;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = Path.GetFullPath(args[i + 1]); break;
                case "--streaming": streaming = Path.GetFullPath(args[i + 1]); break;
                case "--server": server = args[i + 1]; break;
                case "--serve": server = new UpdateServer(args[i + 1]).AddressPrefix; break;
                case "--platform": platform = args[i + 1]; break;
                case "--frames": frames = int.Parse(args[i + 1]); break;
                default: Console.Error.WriteLine("unknown setting " + args[i]); return 2;
            }
        }
        Directory.CreateDirectory(data);
        Start(data, streaming, server, platform);
        Engine.Run(frames);
        return 0;
    }

    /// <summary>Lays out the first scene: the objects Unity would load with it.</summary>
    public static GameStarter Start(string data, string streaming, string server, string platform)
    {
        Application.persistentDataPath = data;
        Application.streamingAssetsPath = streaming;
        if (server != null)
        {
            HotUpdate_AliYun.addressPrefix = server.EndsWith("/") ? server : server + "/";
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        new GameObject("UIUtils").AddComponent<UIUtils>();
        new GameObject("UIManager").AddComponent<UIManager>();
        HotUpdate hotUpdate = new GameObject("HotUpdate").AddComponent<HotUpdate>();
        if (platform != null) hotUpdate.platformIdx = platform;
        new GameObject("TimeManager").AddComponent<TimeManager>();
        new GameObject("IAPUtils").AddComponent<IAPUtils>();
        GameObject starter = new GameObject("GameStarter");
        starter.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
        GameStarter gameStarter = starter.AddComponent<GameStarter>();
        new GameObject("HotUpdate_AliYun").AddComponent<HotUpdate_AliYun>();
        return gameStarter;
    }
}
