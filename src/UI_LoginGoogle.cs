/*
 * Manages the Google Play login panel. It starts SocialUserUtils_GooglePlay.Authorize either
 * automatically or from a button, then handles the outcome through OnGoogleLoginSuc or
 * OnGoogleLoginFail, closing the panel in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LoginGoogle : MonoBehaviour {

	public GameObject login_hint;
	public GameObject loadingAnimGO;

	/// <summary>
	/// When a bundle ID is already stored, login starts at once behind the loading animation.
	/// Otherwise the hint is shown and the player must press the login button.
	/// </summary>
	public void UpdateUI_LoginGoogle()
	{
        if (RuntimeDataManager.worldData.isSetBundleID)//一旦设置了Bundleid 那么就进登录界面 也可以手动重新登录
        {
            login_hint.SetActive(false);
            loadingAnimGO.SetActive(true);
            SocialUserUtils_GooglePlay.Authorize();
        }
        else//一旦没有设置Bundleid 就不能自行登录  只能自动登录
        {
            login_hint.SetActive(true);
            loadingAnimGO.SetActive(false);
        }
    }

	public void OnBTNCallback_LoginGooglePlay()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		loadingAnimGO.gameObject.SetActive (true);
		SocialUserUtils_GooglePlay.Authorize ();
	}

	public void OnBTNCallback_Close()
	{
		this.gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}

	/// <summary>
	/// A successful login closes the panel and opens the data manager UI. The returned uId and
	/// userName are saved first only when no bundle ID is stored yet.
	/// </summary>
	public void OnGoogleLoginSuc(string userName,string uId)
	{
        if (RuntimeDataManager.worldData.isSetBundleID)
        {
            if (uId == RuntimeDataManager.worldData.uId)
            {
                this.gameObject.SetActive(false);
                UIManager.instance.ShowUI_DataManager();
            }
            else
            {
                this.gameObject.SetActive(false);
                UIManager.instance.ShowUI_DataManager();
            }
        }
        else
        {
            RuntimeDataManager.worldData.SetBundleID_GooglePlay(uId, userName);
            this.gameObject.SetActive(false);
            UIManager.instance.ShowUI_DataManager();
        }
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    /// <summary>
    /// On failure the panel closes and a localized uiText_Login_Fail notification is shown.
    /// </summary>
    public void OnGoogleLoginFail()
    {
        this.loadingAnimGO.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        UIManager.instance.notificationManager.ShowUI_Notification(StaticDataManager.languageLib.GetLanaguage("uiText_Login_Fail"));
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
    }

}
