using UnityEngine;

public class SocialUserUtils_GooglePlay : MonoBehaviour
{
    /// <summary>
    /// The automatic sign-in at the start, on Google Play only.
    /// </summary>
    public static void InitSocial_GooglePlay()
    {
        if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY)
        {
            Authorize();
        }
    }
    
    /// <summary>
    /// The outcome goes to the open Google login screen, or else binds the save to the account.
    /// </summary>
    public static void Authorize()
    {
        Social.localUser.Authenticate(
            (bool success) =>
            {
                UIManager.instance.saveDataHintPanel.socialWaitingPanel.SetActive(false);
                UI_LoginGoogle loginPanel = FindObjectOfType<UI_LoginGoogle>();
                if (loginPanel != null && success) loginPanel.OnGoogleLoginSuc(Social.localUser.userName, Social.localUser.id);
                else if (loginPanel != null) loginPanel.OnGoogleLoginFail();
                else if (success) RuntimeDataManager.worldData.SetBundleID_GooglePlay(Social.localUser.id, Social.localUser.userName);
            });
    }
}
