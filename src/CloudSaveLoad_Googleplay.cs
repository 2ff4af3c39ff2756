using UnityEngine;

/// <summary>
/// Builds one JSON string from every runtime save section.
/// </summary>
public class CloudSaveLoad_Googleplay : MonoBehaviour 
{
	public static void UploadSaveData()
	{
        // Shows the uploading panel first; nothing here hides it again.
        UIManager.instance.dataPanel.ShowUI_Uploading();
		MiGuSaveData_Upload saveData = new MiGuSaveData_Upload();
		// The save is keyed by device ID rather than account ID.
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
    }
	
	public static void DownloadSaveData()
	{
		
	}
}
