/*
 * Packs eight save sections and the device id into one object, serializes it with JsonUtility and
 * writes it to Google Play saved games under the key "saveData". Download reads that same key
 * back. The data panel is told when an upload starts and how each call ends.
 */
using UnityEngine;

/// <summary>
/// Google Play cloud save: every runtime save section as one JSON snapshot in the player's saved games.
/// </summary>
public class CloudSaveLoad_Googleplay : MonoBehaviour 
{
	public static void UploadSaveData()
	{
        UIManager.instance.dataPanel.ShowUI_Uploading();
		MiGuSaveData_Upload saveData = new MiGuSaveData_Upload();
		saveData.deviceUniqueId = Config.GetUniqueID();
		saveData.saveData_world = RuntimeDataManager.worldData.GetSaveDataString();
		saveData.saveData_equip = RuntimeDataManager.equipData.GetSaveDataText();
		saveData.saveData_pet = RuntimeDataManager.petData.GetSaveDataText();
		saveData.saveData_resource = RuntimeDataManager.resouceItemData.GetSaveDataText();
		saveData.saveData_talent = RuntimeDataManager.talentData.GetSaveDataText();
		saveData.saveData_passive = RuntimeDataManager.passiveData.GetSaveDataText();
		saveData.saveData_achievement = RuntimeDataManager.achievementData.GetSaveDataText();
		saveData.saveData_attrPassive = RuntimeDataManager.attrPassiveData.GetSaveDataText();
		string saveValue = JsonUtility.ToJson(saveData);
	    Debug.Log("Upload savedata : " + saveValue);
		// The outcome arrives only in this callback; a failure shows the localized text stored
		// under the key uiText_Login_Fail.
		PlayGamesSavedGames.Save("saveData", saveValue, isSuc => {
			if (isSuc) UIManager.instance.dataPanel.OnUploadSuc(true);
			else UIManager.instance.dataPanel.OnUploadFailed(StaticDataManager.languageLib.GetLanaguage("uiText_Login_Fail"));
		});
    }
	
	public static void DownloadSaveData()
	{
		PlayGamesSavedGames.Load("saveData", json => {
			// A null result is reported as no data; any other text goes on to
			// BmobUtils.ApplyServerSave as it is.
			if (json == null) UIManager.instance.dataPanel.OnDownload_Failed_NoData();
			else BmobUtils.ApplyServerSave(json);
		});
	}
}
