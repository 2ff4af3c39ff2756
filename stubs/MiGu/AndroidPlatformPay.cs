// Stand-in for the MiGu (Metoo) Android Java bridge: billing answers unpaid unless a test sets testPaysNext; cloud saves live in a folder on this machine; gift codes come from a table file (code TAB rewards, a line each) beside them, and the promotion chances from openframechance.json there (absent: answered as an unknown request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class AndroidPlatformPay
{
    public const int BILLING_SUCCESS = 1, BILLING_FAILED = 2, BILLING_CANCELLED = 3;
    // Tests only: the next billing this bridge answers is paid, then the flag clears.
    public static bool testPaysNext;
    public static string cloudFolder;
    public static string giftCodeTablePath;
    public static readonly List<string> sentMessages = new List<string>();
    static readonly Dictionary<string, int> billingResults = new Dictionary<string, int>();
    const string Unknown = "{\"status\":\"404\"}";

    static string CloudFolder
    {
        get { return cloudFolder ?? Path.Combine(Path.GetDirectoryName(Application.persistentDataPath.TrimEnd('/', '\\')), "migu_cloud"); }
    }

    public static void SendMsgToJava(string method, string param)
    {
        sentMessages.Add(method + ":" + param);
        Debug.Log("MiGu bridge <- " + method + " " + param);
    }

    public static void requestUrlFromJava(string method, string param, Action<string> callback)
    {
        string response;
        switch (method)
        {
            case "UploadSaveData": response = Upload(param); break;
            case "DownloadSaveData": response = Download(param); break;
            case "SubmitGiftCode": response = GiftCode(param); break;
            case "GetOpenFrameChance": response = OpenFrameChance(); break;
            default: response = Unknown; break;
        }
        ServiceAnswers.Later(() => { if (callback != null) callback(response); });
    }

    public static void StartBilling(string payCode, string orderTag, Action<int, string> callback)
    {
        int result = testPaysNext ? BILLING_SUCCESS : BILLING_CANCELLED;
        testPaysNext = false;
        billingResults[orderTag] = result;
        ServiceAnswers.Later(() => { if (callback != null) callback(result, orderTag); });
    }

    public static void QueryBilling(string orderTag, Action<int, string> callback)
    {
        int result;
        if (!billingResults.TryGetValue(orderTag, out result)) result = BILLING_FAILED;
        ServiceAnswers.Later(() => { if (callback != null) callback(result, orderTag); });
    }

    static string SaveFile(string id)
    {
        return Path.Combine(CloudFolder, Regex.Replace(id ?? "", "[^A-Za-z0-9_.-]", "_") + ".json");
    }

    static string Upload(string json)
    {
        Match m = Regex.Match(json ?? "", "\"deviceUniqueId\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
        if (!m.Success) return "{\"status\":\"9\"}";
        Directory.CreateDirectory(CloudFolder);
        File.WriteAllText(SaveFile(Regex.Unescape(m.Groups[1].Value)), json);
        return "{\"status\":\"1\"}";
    }

    static string Download(string id)
    {
        string path = SaveFile(id);
        if (!File.Exists(path)) return "{\"status\":\"0\"}";
        string json = File.ReadAllText(path).Trim();
        return "{\"status\":\"1\"," + json.Substring(1);
    }

    static string OpenFrameChance()
    {
        string path = Path.Combine(CloudFolder, "openframechance.json");
        return File.Exists(path) ? File.ReadAllText(path) : Unknown;
    }

    static string GiftCode(string code)
    {
        string path = giftCodeTablePath ?? Path.Combine(CloudFolder, "giftcodes.txt");
        if (File.Exists(path) && !string.IsNullOrEmpty(code))
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] cols = line.Split('\t');
                if (cols.Length < 2 || cols[0].Trim() != code.Trim()) continue;
                string used = Path.Combine(CloudFolder, "giftcodes_used.txt");
                if (File.Exists(used) && Array.IndexOf(File.ReadAllLines(used), code.Trim()) >= 0) return "{\"status\":\"3\"}";
                Directory.CreateDirectory(CloudFolder);
                File.AppendAllText(used, code.Trim() + "\n");
                return "{\"status\":\"0\",\"data\":" + System.Text.Json.JsonSerializer.Serialize(cols[1].Trim()) + "}";
            }
        }
        return "{\"status\":\"2\"}";
    }
}
