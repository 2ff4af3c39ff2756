/*
 * Spawns a new notification under notificationRoot for each message, activating the copy even if
 * the prefab is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_NotificationManager : MonoBehaviour
{
    public UI_AnyNotification notificationPrefab; // 演示提示                       
    public Transform notificationRoot;

    public void ShowUI_Notification(string content)
    {
        UI_AnyNotification ntf = Instantiate(notificationPrefab, notificationRoot);
        ntf.gameObject.SetActive(true);
        ntf.UpdataUI_AnyNotification(content);
    }
}
