// Stand-in for the Bmob cloud (BaaS) table store: rows are JSON files in a folder on this machine; answers arrive on a later frame.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class BmobCloud
{
    public static string folder;

    static string Folder
    {
        get { return folder ?? Path.Combine(Path.GetDirectoryName(Application.persistentDataPath.TrimEnd('/', '\\')), "bmob_cloud"); }
    }

    static string RowPath(string table, string objectKey)
    {
        return Path.Combine(Folder, table, Regex.Replace(objectKey ?? "", "[^A-Za-z0-9_.-]", "_") + ".json");
    }

    public static void Save(string table, string objectKey, string json, Action<bool, string> callback)
    {
        string error = null;
        if (string.IsNullOrEmpty(objectKey)) error = "objectKey is empty";
        else
        {
            string path = RowPath(table, objectKey);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, json);
        }
        ServiceAnswers.Later(() => { if (callback != null) callback(error == null, error); });
    }

    public static void Load(string table, string objectKey, Action<string, string> callback)
    {
        string path = RowPath(table, objectKey);
        string json = File.Exists(path) ? File.ReadAllText(path) : null;
        string error = json == null ? "101: object not found for " + objectKey : null;
        ServiceAnswers.Later(() => { if (callback != null) callback(json, error); });
    }
}
