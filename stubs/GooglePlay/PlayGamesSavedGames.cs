// Stand-in for Google Play Games saved games: one named snapshot per signed-in player, kept in a folder on this machine; answers arrive on a later frame.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class PlayGamesSavedGames
{
    public static string folder;

    static string SnapshotPath(string name)
    {
        string root = folder ?? Path.Combine(Path.GetDirectoryName(Application.persistentDataPath.TrimEnd('/', '\\')), "googleplay_cloud");
        return Path.Combine(root, Regex.Replace(Social.localUser.id + "_" + name, "[^A-Za-z0-9_.-]", "_") + ".json");
    }

    public static void Save(string name, string data, Action<bool> callback)
    {
        bool ok = Social.localUser.authenticated;
        if (ok)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SnapshotPath(name)));
            File.WriteAllText(SnapshotPath(name), data);
        }
        ServiceAnswers.Later(() => { if (callback != null) callback(ok); });
    }

    // Answers the snapshot's data, or null when the player is not signed in or has none.
    public static void Load(string name, Action<string> callback)
    {
        string path = SnapshotPath(name);
        string data = Social.localUser.authenticated && File.Exists(path) ? File.ReadAllText(path) : null;
        ServiceAnswers.Later(() => { if (callback != null) callback(data); });
    }
}
