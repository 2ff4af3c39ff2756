/*
 * Sets up the title screen and handles its buttons. The share button is hidden once the world data
 * marks the game as shared, and ShowUI_ShareReward hides it as well while it shows the reward. The
 * waiting panel opened by sharing stays up until HideSocialWaitingPanel is called. Starting reads
 * the combat field save from the persistent path and resumes it when it parses; otherwise a new
 * run starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using cn.sharesdk.unity3d;

/// <summary>
/// Title screen: start (resumes the saved run when there is one), gift code, share reward and the
/// title notification.
/// </summary>
public class UI_Title : MonoBehaviour
{
    public UI_GiftCode giftCodePanel;
    public UI_TitleNotification titleNotificationPanel;
    public Button btn_share;
    public GameObject shareRewardPanel;
    public GameObject socialWaitingPanel;
    public Text versionText;

    public void InitUI_Title()
    {
        giftCodePanel.gameObject.SetActive(false);
        shareRewardPanel.SetActive(false);
        socialWaitingPanel.SetActive(false);
        // The share button is offered only while no share has been recorded.
        btn_share.gameObject.SetActive(!RuntimeDataManager.worldData.isShared);
        versionText.text = Config.curAPKVer;

        bool isShowNotification = UI_TitleNotification.IsShowTitleNotification();
        titleNotificationPanel.gameObject.SetActive(isShowNotification);
        if (isShowNotification)
        {
            titleNotificationPanel.ShowTitleNotification();
        }
    }

    public void BTNCallback_OnStartGame()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        // The save lives under the persistent runtime path as the configured name plus ".bytes".
        string path = Config.RuntimeData_PersistentPath + Config.RUNTIMEDATAFILENAME_COMBATFIELDSAVEDATA + ".bytes";
        if (File.Exists(path))
        {
            Runtime_PlayerCombatFieldData playerData = JsonUtility.FromJson<Runtime_PlayerCombatFieldData>(DataUtils.GetString(File.ReadAllBytes(path)));
            // When the file parses to null, a new run starts as if no save existed.
            if (playerData != null)
            {
                GameStarter.instance.StartGame(playerData);
                return;
            }
        }
        // A save whose first loading screen has not run yet has never started a game: it plays the tutorial level.
        GameStarter.instance.RestartGame(true, !RuntimeDataManager.worldData.isCheckedTestPlay);
    }

    public void BTNCallback_ShowGiftCode()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        giftCodePanel.gameObject.SetActive(true);
        giftCodePanel.InitUI_GiftCode();
    }

    public void BTNCallback_ShowDataManager()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        UIManager.instance.ShowUI_DataManager();
    }

    public void BTNCallback_Share()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        socialWaitingPanel.SetActive(true);
        // Simplified Chinese users share to WeChat Moments, and everyone else to Facebook.
        SocialUserUtils.ShareContent(Config.USERLANGUAGE == EnumDefine.ENUM_Lanaguage.E_ZHCN ? PlatformType.WeChatMoments : PlatformType.Facebook);
    }

    public void ShowUI_ShareReward()
    {
        btn_share.gameObject.SetActive(false);
        shareRewardPanel.SetActive(true);
    }

    public void BTNCallback_CloseShareReward()
    {
        shareRewardPanel.SetActive(false);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    public void HideSocialWaitingPanel()
    {
        socialWaitingPanel.SetActive(false);
    }
}
