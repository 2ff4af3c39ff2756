/*
 * Save-sync panel that compares the local save with a server copy and moves saves either way.
 * ShowUploadSaveData fills the local summary and hides every server-side control. It then shows a
 * no-internet hint, shows the cached server copy, or starts a download through a backend chosen by
 * the platform index: MiGu, Google Play, or Bmob for every other value. The download and upload
 * calls return nothing here; the public outcome methods further down update the hint, buttons and
 * result overlay when they are invoked. Downloading and uploading each go through a confirmation
 * panel first.
 */
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;

public class UI_UploadSaveData : MonoBehaviour
{
	/// <summary>
	/// Two summary widgets of the same type: one bound to ServerRuntimeDataManager data, one to
	/// RuntimeDataManager data.
	/// </summary>
	public UI_UploadSaveData_DataItem serverDataItem;
	public UI_UploadSaveData_DataItem localDataItem;
	public GameObject serverDataGO;

	public GameObject hintGO;
	public Text hintText;

	public GameObject refreshBTNGO;
	public GameObject updownloadBTNGroup;
	public GameObject uploadBTNGO;
	public GameObject downloadBTNGO;

	public Text lastUploadTimeText;
	public Text serverObjectIdText;
	public Text deviceIdText;

	/// <summary>
	/// Opened by the Download and Upload buttons; the actual transfer only runs from the matching
	/// Confirm handler.
	/// </summary>
	public GameObject confirmUploadPanel;
	public GameObject confirmDownloadPanel;

	public Text waitingText;

	/// <summary>
	/// resultPanel and waitingText sit inside uploadPanel and swap: waiting while a transfer runs,
	/// result once an outcome arrives.
	/// </summary>
	public GameObject resultPanel;
	public Text resultText;

	public Image facebookImage;
	public Image wechatImage;
	public Image lineImage;
	public Image googleplayImage;

	public Text accountText;

	public GameObject uploadPanel;

	/// <summary>
	/// Entry point for opening the panel; it can be called again to reset all server-side controls
	/// to hidden.
	/// </summary>
	public void ShowUploadSaveData ()
	{
		// The device id line actually shows the bundle id from Config.
		deviceIdText.text = Config.GetBundleID ();
		localDataItem.UpdateUI_UploadSaveData_DataItem (RuntimeDataManager.worldData,
			RuntimeDataManager.equipData,
			RuntimeDataManager.petData,
			RuntimeDataManager.passiveData,
			RuntimeDataManager.talentData,
			RuntimeDataManager.resouceItemData);
		// Server controls start hidden and are revealed only by RefreshServerDataItem or the
		// failure callbacks.
		serverDataGO.gameObject.SetActive (false);
		refreshBTNGO.gameObject.SetActive (false);
		updownloadBTNGroup.gameObject.SetActive (false);
		uploadBTNGO.gameObject.SetActive (false);
		downloadBTNGO.gameObject.SetActive (false);
		confirmUploadPanel.gameObject.SetActive (false);
		confirmDownloadPanel.gameObject.SetActive (false);
		// Reachability is checked first, so no download is attempted offline and the hint stays up
		// with no retry button.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			hintGO.gameObject.SetActive (true);
			hintText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_CantReachInternet");
		} else if (ServerRuntimeDataManager.isGetFromServer) {
			RefreshServerDataItem ();
		} else {
			hintGO.gameObject.SetActive (true);
			hintText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_downloadSaveData_loading");
			// The same three-way backend choice is repeated in OnBTNCallback_RefreshDownload and
			// OnBTNCallback_ConfirmUpload.
			if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU) {
				MiGuSaveLoadUtils.DownloadSaveData ();
			} else if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY) {
				CloudSaveLoad_Googleplay.DownloadSaveData ();
			} else {
				BmobUtils.DownloadSaveData ();
			}
		}
		accountText.text = RuntimeDataManager.worldData.userName;
		// One icon per login platform: Facebook also covers Messenger, WeChat also covers Moments
		// and Favorites, and the Google Play icon is shown for the GooglePlus user type.
		facebookImage.gameObject.SetActive (RuntimeDataManager.worldData.userType == PlatformType.Facebook || RuntimeDataManager.worldData.userType == PlatformType.FacebookMessenger);
		wechatImage.gameObject.SetActive (RuntimeDataManager.worldData.userType == PlatformType.WeChat || RuntimeDataManager.worldData.userType == PlatformType.WeChatMoments || RuntimeDataManager.worldData.userType == PlatformType.WeChatFavorites || RuntimeDataManager.worldData.userType == PlatformType.WeChat);
		lineImage.gameObject.SetActive (RuntimeDataManager.worldData.userType == PlatformType.Line);
		googleplayImage.gameObject.SetActive (RuntimeDataManager.worldData.userType == PlatformType.GooglePlus);
	}

	/// <summary>
	/// Reads ServerRuntimeDataManager directly, so its data sets must already be filled. It
	/// replaces the hint with the server summary and both transfer buttons.
	/// </summary>
	public void RefreshServerDataItem ()
	{
		hintGO.gameObject.SetActive (false);
		serverDataGO.gameObject.SetActive (true);
		updownloadBTNGroup.gameObject.SetActive (true);
		uploadBTNGO.gameObject.SetActive (true);
		downloadBTNGO.gameObject.SetActive (true);
		serverDataItem.UpdateUI_UploadSaveData_DataItem (ServerRuntimeDataManager.worldData,
			ServerRuntimeDataManager.equipData,
			ServerRuntimeDataManager.petData,
			ServerRuntimeDataManager.passiveData,
			ServerRuntimeDataManager.talentData,
			ServerRuntimeDataManager.resouceItemData);
	}

	/// <summary>
	/// The hint stays visible with the failure text, and the refresh button lets the user retry
	/// through OnBTNCallback_RefreshDownload.
	/// </summary>
	public void OnDownload_Failed_Any ()
	{
		refreshBTNGO.gameObject.SetActive (true);
		hintText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_downloadSaveData_failed");
	}

	/// <summary>
	/// No server record exists, so retrying is hidden. Only the upload button is offered, which
	/// lets a first upload create the record; the download button stays hidden.
	/// </summary>
	public void OnDownload_Failed_NoData ()
	{
		refreshBTNGO.gameObject.SetActive (false);
		hintText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_downloadSaveData_norecord");
		uploadBTNGO.gameObject.SetActive (true);
	}

	/// <summary>
	/// Re-shows the loading hint and hides the retry button until the next outcome callback
	/// arrives.
	/// </summary>
	public void OnBTNCallback_RefreshDownload ()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		hintGO.gameObject.SetActive (true);
		hintText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_downloadSaveData_loading");
		refreshBTNGO.gameObject.SetActive (false);
		if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU) {
			MiGuSaveLoadUtils.DownloadSaveData ();
		} else if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY) {
			CloudSaveLoad_Googleplay.DownloadSaveData ();
		} else {
			BmobUtils.DownloadSaveData ();
		}
	}

	public void OnBTNCallback_Download ()
	{
		confirmDownloadPanel.gameObject.SetActive (true);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
	}

	public void OnBTNCallback_CloseDownload ()
	{
		confirmDownloadPanel.gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}

	/// <summary>
	/// Overwrites local data with the server copy. Each of the eight data sets is serialized from
	/// the server object, parsed into the local object and saved to disk before the next one.
	/// Achievement and attribute-passive data are restored here but never shown in either summary.
	/// </summary>
	public void OnBTNCallback_ConfirmDownload ()
	{
		confirmDownloadPanel.gameObject.SetActive (false);
		RuntimeDataManager.worldData.ResetData (ServerRuntimeDataManager.worldData.GetSaveDataString ());
		RuntimeDataManager.worldData.SaveRuntimeData ();
		// Runs right after the restored world data is saved, before the remaining sets are
		// replaced.
		TimeManager.ResetIsNewGift ();
		RuntimeDataManager.equipData.ResetDataByText (ServerRuntimeDataManager.equipData.GetSaveDataText ());
		RuntimeDataManager.equipData.SaveData ();
		RuntimeDataManager.passiveData.ResetDataByText (ServerRuntimeDataManager.passiveData.GetSaveDataText ());
		RuntimeDataManager.passiveData.SaveData ();
		RuntimeDataManager.petData.ResetDataByText (ServerRuntimeDataManager.petData.GetSaveDataText ());
		RuntimeDataManager.petData.SaveData ();
		RuntimeDataManager.resouceItemData.ResetDataByText (ServerRuntimeDataManager.resouceItemData.GetSaveDataText ());
		RuntimeDataManager.resouceItemData.SaveData ();
		RuntimeDataManager.talentData.ResetDataByText (ServerRuntimeDataManager.talentData.GetSaveDataText ());
		RuntimeDataManager.talentData.SaveData ();
		RuntimeDataManager.achievementData.ResetDataByText (ServerRuntimeDataManager.achievementData.GetSaveDataText ());
		RuntimeDataManager.achievementData.SaveData ();
		RuntimeDataManager.attrPassiveData.ResetDataByText (ServerRuntimeDataManager.attrPassiveData.GetSaveDataText ());
		RuntimeDataManager.attrPassiveData.SaveData ();
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		// The upload overlay is reused to show the download result; waitingText is hidden because
		// nothing is pending.
		uploadPanel.gameObject.SetActive (true);
		resultPanel.gameObject.SetActive (true);
		resultText.text = string.Format (StaticDataManager.languageLib.GetLanaguage ("uiText_downloadSaveData_Suc"));
		waitingText.gameObject.SetActive (false);
		localDataItem.UpdateUI_UploadSaveData_DataItem (RuntimeDataManager.worldData,
			RuntimeDataManager.equipData,
			RuntimeDataManager.petData,
			RuntimeDataManager.passiveData,
			RuntimeDataManager.talentData,
			RuntimeDataManager.resouceItemData);
		// The share button on the title panel is updated from the restored isShared flag, but only
		// while that panel is active.
		if (UIManager.instance.titlePanel.gameObject.activeSelf) {
			UIManager.instance.titlePanel.btn_share.gameObject.SetActive (!RuntimeDataManager.worldData.isShared);
		}
	}

	public void OnBTNCallback_Upload ()
	{
		confirmUploadPanel.gameObject.SetActive (true);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
	}

	public void OnBTNCallback_CloseUpload ()
	{
		confirmUploadPanel.gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}

	public void OnBTNCallback_ShowGoogleplayUI ()
	{
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		UIManager.instance.ShowUI_LoginGoogle ();
	}

	/// <summary>
	/// Dispatches the upload with the same platform choice as downloading. Progress and results
	/// arrive later through ShowUI_Uploading, OnUploadFailed and OnUploadSuc.
	/// </summary>
	public void OnBTNCallback_ConfirmUpload ()
	{
		confirmUploadPanel.gameObject.SetActive (false);
		if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU) {
			MiGuSaveLoadUtils.UploadSaveData ();
		} else if(HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY){
			CloudSaveLoad_Googleplay.UploadSaveData();
		}else {
			BmobUtils.UploadSaveData ();
		}
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
	}

	public void OnBTNCallback_Close ()
	{
		gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}

	/// <summary>
	/// Opens the overlay in its waiting state and hides any earlier result.
	/// </summary>
	public void ShowUI_Uploading ()
	{
		uploadPanel.gameObject.SetActive (true);
		waitingText.gameObject.SetActive (true);
		waitingText.text = StaticDataManager.languageLib.GetLanaguage ("uiText_uploadSaveData_loading");
		resultPanel.gameObject.SetActive (false);
	}

	public void OnUploadFailed (string reason)
	{
		resultPanel.gameObject.SetActive (true);
		// The reason string fills the {0} slot of the localized failure text.
		resultText.text = string.Format (StaticDataManager.languageLib.GetLanaguage ("uiText_uploadSaveData_Fail"), reason);
		waitingText.gameObject.SetActive (false);
	}

	/// <summary>
	/// When isResetServerData is true, the cached server copy is rebuilt from local data by
	/// round-tripping each set's save text. It is then marked as fetched, so the server summary
	/// matches the upload and the next ShowUploadSaveData skips downloading. When it is false, only
	/// the success message changes.
	/// </summary>
	public void OnUploadSuc (bool isResetServerData)
	{
		if (isResetServerData) {
			ServerRuntimeDataManager.ResetServerRuntimeDataManager ();
			ServerRuntimeDataManager.worldData.ResetData (RuntimeDataManager.worldData.GetSaveDataString ());
			ServerRuntimeDataManager.equipData.ResetDataByText (RuntimeDataManager.equipData.GetSaveDataText ());
			ServerRuntimeDataManager.petData.ResetDataByText (RuntimeDataManager.petData.GetSaveDataText ());
			ServerRuntimeDataManager.resouceItemData.ResetDataByText (RuntimeDataManager.resouceItemData.GetSaveDataText ());
			ServerRuntimeDataManager.talentData.ResetDataByText (RuntimeDataManager.talentData.GetSaveDataText ());
			ServerRuntimeDataManager.passiveData.ResetDataByText (RuntimeDataManager.passiveData.GetSaveDataText ());
			ServerRuntimeDataManager.achievementData.ResetDataByText (RuntimeDataManager.achievementData.GetSaveDataText ());
			ServerRuntimeDataManager.attrPassiveData.ResetDataByText (RuntimeDataManager.attrPassiveData.GetSaveDataText ());
			ServerRuntimeDataManager.isGetFromServer = true;
			RefreshServerDataItem ();
		}
		resultPanel.gameObject.SetActive (true);
		resultText.text = string.Format (StaticDataManager.languageLib.GetLanaguage ("uiText_uploadSaveData_Suc"));
		waitingText.gameObject.SetActive (false);
	}

	public void OnBTNCallback_CloseUploadPanel ()
	{
		uploadPanel.gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}
}
