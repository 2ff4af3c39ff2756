/*
 * Static text helpers: UTF-8 conversion, saving a string to a file path, and splitting bracketed
 * or comma-separated lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class DataUtils
{
    public static int encryptKey;

    public static string GetString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public static void SaveStringToPath(string content, string path)
    {
        string dir = Path.GetDirectoryName(path);
        // Missing folders are created first, and an existing file is overwritten.
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, Encoding.UTF8.GetBytes(content));
    }

    // "[a][b]" gives a, b; otherwise a comma list. Blank entries are dropped.
    public static string[] SplitStringToStringList(string str)
    {
        str = (str ?? "").Trim();
        List<string> list = new List<string>();
        // Any '[' switches to group mode, which drops text outside the brackets: '[a][ b ][]'
        // gives a and b, and 'a, ,b' gives a and b.
        if (str.IndexOf('[') >= 0)
            list.AddRange(Groups(str, '[', ']'));
        else
            list.AddRange(str.Split(','));
        return list.ConvertAll(s => s.Trim()).FindAll(s => s.Length > 0).ToArray();
    }

    // "{a}{b}" gives a, b; an empty group gives "".
    public static string[] SplitStringToStringListBrace(string str)
    {
        return Groups(str ?? "", '{', '}').ConvertAll(s => s.Trim()).ToArray();
    }

    static List<string> Groups(string str, char open, char close)
    {
        List<string> list = new List<string>();
        int start = -1;
        for (int i = 0; i < str.Length; i++)
        {
            // A new opener restarts the group and a closer without an opener is skipped, so
            // '[a[b]' gives only b.
            if (str[i] == open) start = i + 1;
            else if (str[i] == close && start >= 0) { list.Add(str.Substring(start, i - start)); start = -1; }
        }
        return list;
    }
}
