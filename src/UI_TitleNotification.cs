/*
 * Decides whether the title notice should appear and records that it has been seen. The configured
 * id and text are static fields, while the id last shown is kept in titleNotificationId.bytes
 * under the persistent path. Showing a notice writes the current id to that file, so the notice
 * only reappears once a larger id is configured.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class UI_TitleNotification : MonoBehaviour {

    public static string titleNotificationId = string.Empty;
    public static string titleNotificationStr = string.Empty;

    public static string lastTitleNotificationId = string.Empty;

    public Text notificationText;

    public static void GetLastTitleNotificationId()
    {
        // If the file is missing, the previously loaded value is kept.
        if (File.Exists(Config.PersistentPath + "/titleNotificationId.bytes"))
        {
            byte[] data = File.ReadAllBytes(Config.PersistentPath + "/titleNotificationId.bytes");
            lastTitleNotificationId = DataUtils.GetString(data).Trim();
        }
    }

    public static bool HasTitleNotification()
    {
        if (string.IsNullOrEmpty(titleNotificationStr))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Rereads the stored id on each call. For example, a configured "5" against a stored "3"
    /// returns true, and "3" against "3" returns false.
    /// </summary>
    public static bool IsShowTitleNotification()
    {
        GetLastTitleNotificationId();
        if (string.IsNullOrEmpty(titleNotificationId) || string.IsNullOrEmpty(titleNotificationStr))//这个是配数据表时候添加的内容
        {
            return false;
        }
        if (string.IsNullOrEmpty(lastTitleNotificationId))//这个是本地存储的数据
        {
            return true;
        }
        int configuredId = Fun.GetInt(titleNotificationId.Trim());
        int lastId = Fun.GetInt(lastTitleNotificationId);
        return configuredId > lastId;
    }

    public static void SaveLastTitleNotificationId(string id)
    {
        lastTitleNotificationId = id;
        DataUtils.SaveStringToPath(lastTitleNotificationId, Config.PersistentPath+ "/titleNotificationId.bytes");
    }

	public void ShowTitleNotification()
    {
        // The split entries are joined back with newlines, with none after the last.
        string[] values = DataUtils.SplitStringToStringList(titleNotificationStr);
        string showStr = string.Empty;
        for (int i = 0; i < values.Length; i++)
        {
            showStr += values[i]+ (i < (values.Length -1)? "\n":string.Empty);
        }
        ShowTitleNotificationByString(showStr);
    }

    public void ShowTitleNotificationByString(string value)
    {
        notificationText.text = value;
        // Text width is fixed at 854 and its height follows the content plus 100. The parent keeps
        // its width and grows to that height, never below 752.
        notificationText.rectTransform.sizeDelta = new Vector2(854, notificationText.preferredHeight + 100);
        Vector2 size = this.notificationText.transform.parent.GetComponent<RectTransform>().sizeDelta;
        this.notificationText.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, Mathf.Max(this.notificationText.rectTransform.sizeDelta.y, 752));
        SaveLastTitleNotificationId(titleNotificationId);
    }

    public void OnBTNCallback_OnClose()
    {
        this.gameObject.SetActive(false);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

}
