/*
 * Handlers for a save-data hint panel that play UI sounds and start social-account authorization.
 * Each login button first activates socialWaitingPanel to cover the request, and nothing in this
 * class hides it again. Closing only deactivates this panel's own GameObject.
 */
using UnityEngine;
using cn.sharesdk.unity3d;

public class UIPanel_SaveDataHint : MonoBehaviour
{
	public GameObject socialWaitingPanel;

	/// <summary>
	/// Only plays the click sound; it changes no panel state.
	/// </summary>
	public void ShowUI_Title_AuthHintPanel ()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
	}

	public void OnBTNCallback_CloseAuthHintPanel ()
	{
		gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}

	// Authorize Btn
	public void OnBTNCallback_LoginFacebook ()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		socialWaitingPanel.gameObject.SetActive (true);
		SocialUserUtils.Authorize (PlatformType.Facebook);
	}

	// Authorize Btn
	public void OnBTNCallback_LoginWechat ()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		socialWaitingPanel.gameObject.SetActive (true);
		SocialUserUtils.Authorize (PlatformType.WeChat);
	}

	public void OnBTNCallback_LoginLine ()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		socialWaitingPanel.gameObject.SetActive (true);
		SocialUserUtils.Authorize (PlatformType.Line);
	}

	public void OnBTNCallback_LoginGooglePlay ()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		socialWaitingPanel.gameObject.SetActive (true);
		// Google Play goes through its own utility class, which takes no platform argument.
		SocialUserUtils_GooglePlay.Authorize ();
	}
}
