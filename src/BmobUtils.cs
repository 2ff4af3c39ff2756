/*
 * Uploads and downloads the player's save to a cloud table keyed by this device's unique id.
 * Upload packs the save text of every runtime data section into one object and sends it as JSON,
 * then reports success or failure to the data panel. Download parses the returned JSON into the
 * server-side data managers, leaving the live runtime data untouched.
 */
using UnityEngine;

/// <summary>
/// Cloud save through Bmob for the official/TapTap builds: one row per device id in the
/// "SaveData" table, holding the same sections as the MiGu cloud save.
/// </summary>
public static class BmobUtils {
    const string TABLE = "SaveData";

    public static void UploadSaveData() {
        // Progress UI is shown before the request goes out, and OnUploadFinished reports the
        // outcome.
        UIManager.instance.dataPanel.ShowUI_Uploading();
        MiGuSaveData_Upload data = new MiGuSaveData_Upload();
        data.deviceUniqueId = Config.GetUniqueID();
        data.saveData_world = RuntimeDataManager.worldData.GetSaveDataString();
        data.saveData_equip = RuntimeDataManager.equipData.GetSaveDataText();
        data.saveData_pet = RuntimeDataManager.petData.GetSaveDataText();
        data.saveData_resource = RuntimeDataManager.resouceItemData.GetSaveDataText();
        data.saveData_talent = RuntimeDataManager.talentData.GetSaveDataText();
        data.saveData_passive = RuntimeDataManager.passiveData.GetSaveDataText();
        data.saveData_achievement = RuntimeDataManager.achievementData.GetSaveDataText();
        data.saveData_attrPassive = RuntimeDataManager.attrPassiveData.GetSaveDataText();
        // The device id is both the row key and a field inside the JSON.
        BmobCloud.Save(TABLE, data.deviceUniqueId, JsonUtility.ToJson(data), OnUploadFinished);
    }

    static void OnUploadFinished(bool isSuc, string error) {
        if (isSuc) {
            UIManager.instance.dataPanel.OnUploadSuc(true);
        } else {
            UIManager.instance.dataPanel.OnUploadFailed(error);
        }
    }

    public static void DownloadSaveData() {
        BmobCloud.Load(TABLE, Config.GetUniqueID(), OnDownloadFinished);
    }

    static void OnDownloadFinished(string json, string error) {
        // A null body means failure. An error starting with 101 is treated as "no save stored",
        // and any other error as a general failure.
        if (json == null) {
            if (error != null && error.StartsWith("101")) {
                UIManager.instance.dataPanel.OnDownload_Failed_NoData();
            } else {
                UIManager.instance.dataPanel.OnDownload_Failed_Any();
            }
            return;
        }
        ApplyServerSave(json);
    }

    // Puts a downloaded save into the server copy and shows it beside the local one.
    public static void ApplyServerSave(string json) {
        MiGuSaveData_Download rep = JsonUtility.FromJson<MiGuSaveData_Download>(json);
        // The server copy is cleared first, so sections missing from this download stay at their
        // reset state instead of keeping an earlier download.
        ServerRuntimeDataManager.ResetServerRuntimeDataManager();
        // Empty or missing sections are skipped rather than parsed.
        if (!string.IsNullOrEmpty(rep.saveData_world)) ServerRuntimeDataManager.worldData.ResetData(rep.saveData_world);
        if (!string.IsNullOrEmpty(rep.saveData_equip)) ServerRuntimeDataManager.equipData.ResetDataByText(rep.saveData_equip);
        if (!string.IsNullOrEmpty(rep.saveData_pet)) ServerRuntimeDataManager.petData.ResetDataByText(rep.saveData_pet);
        if (!string.IsNullOrEmpty(rep.saveData_resource)) ServerRuntimeDataManager.resouceItemData.ResetDataByText(rep.saveData_resource);
        if (!string.IsNullOrEmpty(rep.saveData_talent)) ServerRuntimeDataManager.talentData.ResetDataByText(rep.saveData_talent);
        if (!string.IsNullOrEmpty(rep.saveData_passive)) ServerRuntimeDataManager.passiveData.ResetDataByText(rep.saveData_passive);
        if (!string.IsNullOrEmpty(rep.saveData_achievement)) ServerRuntimeDataManager.achievementData.ResetDataByText(rep.saveData_achievement);
        if (!string.IsNullOrEmpty(rep.saveData_attrPassive)) ServerRuntimeDataManager.attrPassiveData.ResetDataByText(rep.saveData_attrPassive);
        // The flag marks the server copy as filled before the panel refreshes from it.
        ServerRuntimeDataManager.isGetFromServer = true;
        UIManager.instance.dataPanel.RefreshServerDataItem();
    }
}
