/*
 * Moves save data, gift codes and frame-chance settings between the game and a native request
 * layer reached through AndroidPlatformPay. Each request method raises its "waiting" flag, clears
 * its "got" flag and hands a callback to requestUrlFromJava. The callback only stores the raw JSON
 * reply and raises "got". Update must be called regularly: it acts on a reply only when both flags
 * of a pair are set, parses it with JsonUtility, and only then touches UI and game data. The
 * serializable classes are the JSON shapes sent and received.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Upload payload: the device id plus one save text per subsystem, each read from
/// RuntimeDataManager in UploadSaveData.
/// </summary>
[Serializable]
public class MiGuSaveData_Upload
{
    public string deviceUniqueId;
    public string saveData_world;
    public string saveData_equip;
    public string saveData_pet;
    public string saveData_resource;
    public string saveData_talent;
    public string saveData_passive;
    public string saveData_achievement;
    public string saveData_attrPassive;
}

[Serializable]
public class MiGuSaveData_Upload_Resp
{
    public string status;
}

/// <summary>
/// Same parts as the upload, returned with a status; Update treats only status "0" as a failed
/// download.
/// </summary>
[Serializable]
public class MiGuSaveData_Download
{
    public string status;
    public string saveData_world;
    public string saveData_equip;
    public string saveData_pet;
    public string saveData_resource;
    public string saveData_talent;
    public string saveData_passive;
    public string saveData_achievement;
    public string saveData_attrPassive;
}

/// <summary>
/// For gift codes, status "0" means success, and data then carries the reward list that Update
/// applies.
/// </summary>
[Serializable]
public class MiGuGiftCodeData
{
    public string status;
    public string data;
}

/// <summary>
/// Chances arrive as strings with "0" defaults and are turned into ints by Fun.GetInt when Update
/// copies them into Config.
/// </summary>
[Serializable]
public class MiGuOpenFrameChance
{
    public string firstHallChance="0";
    public string hallChance="0";
    public string petPageChance="0";
    public string weaponPageChance="0";
    public string soulPageChange="0";

}

public class MiGuSaveLoadUtils
{
    /// <summary>
    /// A reply that arrives while its waiting flag is false is stored but never acted on, and the
    /// next request of the same kind clears its got flag again.
    /// </summary>
    private static bool isWaitingForUploadResult;
    private static bool isGotUploadResult;
    private static bool isWaitingForDownloadResult;
    private static bool isGotDownloadResult;
    private static bool isWaitintForGiftCode;
    private static bool isGotGiftCodeResult;
    private static bool isWaitingForOpenFrameChance;
    private static bool isGotOpenFrameChance;
    /// <summary>
    /// Each result keeps the text of the most recent reply of its kind until the next callback
    /// overwrites it.
    /// </summary>
    private static string uploadResult = string.Empty;
    private static string downloadResult = string.Empty;
    private static string giftcodeResult = string.Empty;
    private static string openFrameChanceResult = string.Empty;

    public static void Update()
    {
        if (isWaitingForUploadResult && isGotUploadResult)
        {
            MiGuSaveData_Upload_Resp rep = JsonUtility.FromJson<MiGuSaveData_Upload_Resp>(uploadResult);
            Debug.Log(rep.status);
            Debug.Log(JsonUtility.ToJson(rep));
            // Upload succeeds only on status "1"; every other status shows the text stored under
            // "uiText_GiftCode_ErrorCode_9".
            if (rep.status == "1")
            {
                UIManager.instance.dataPanel.OnUploadSuc(true);
            }
            else
            {
				UIManager.instance.dataPanel.OnUploadFailed (StaticDataManager.languageLib.GetLanaguage ("uiText_GiftCode_ErrorCode_9"));
            }

            // Both flags are cleared after handling, so one reply is handled on one frame only.
            isWaitingForUploadResult = false;
            isGotUploadResult = false;
        }
        if (isWaitingForDownloadResult && isGotDownloadResult)
        {
            MiGuSaveData_Download rep = JsonUtility.FromJson<MiGuSaveData_Download>(downloadResult);
            // Every status other than "0" is treated as a successful download.
            if (rep.status != "0")
            {
                // The server copy is reset first, so a part that comes back empty keeps its reset
                // state instead of values from an earlier download.
                ServerRuntimeDataManager.ResetServerRuntimeDataManager();
                if(!string.IsNullOrEmpty(rep.saveData_world))
                {
                    ServerRuntimeDataManager.worldData.ResetData(rep.saveData_world);
                }
                if(!string.IsNullOrEmpty(rep.saveData_equip))
                {
                    ServerRuntimeDataManager.equipData.ResetDataByText(rep.saveData_equip);
                }
                if(!string.IsNullOrEmpty(rep.saveData_pet))
                {
                    ServerRuntimeDataManager.petData.ResetDataByText(rep.saveData_pet);
                }
                if(!string.IsNullOrEmpty(rep.saveData_resource))
                {
                    ServerRuntimeDataManager.resouceItemData.ResetDataByText(rep.saveData_resource);
                }
                if(!string.IsNullOrEmpty(rep.saveData_talent))
                {
                    ServerRuntimeDataManager.talentData.ResetDataByText(rep.saveData_talent);
                }
                if(!string.IsNullOrEmpty(rep.saveData_passive))
                {
                    ServerRuntimeDataManager.passiveData.ResetDataByText(rep.saveData_passive);
                }
                if(!string.IsNullOrEmpty(rep.saveData_achievement))
                {
                    ServerRuntimeDataManager.achievementData.ResetDataByText(rep.saveData_achievement);
                }
                if(!string.IsNullOrEmpty(rep.saveData_attrPassive))
                {
                    ServerRuntimeDataManager.attrPassiveData.ResetDataByText(rep.saveData_attrPassive);
                }
                // The downloaded parts land only in ServerRuntimeDataManager; RuntimeDataManager
                // is left untouched here, and the data panel is refreshed to show them.
                ServerRuntimeDataManager.isGetFromServer = true;
                UIManager.instance.dataPanel.RefreshServerDataItem();
            }
            else
            {
                UIManager.instance.dataPanel.OnDownload_Failed_Any();
            }
			isWaitingForDownloadResult = false;
			isGotDownloadResult = false;
        }

        if (isWaitintForGiftCode && isGotGiftCodeResult)
        {
            // Unlike the other handlers, both flags are cleared before the answer is handled, so a
            // reward entry that throws is not handled, and granted, again on every later frame.
            isGotGiftCodeResult = false;
            isWaitintForGiftCode = false;
			MiGuGiftCodeData rep = JsonUtility.FromJson<MiGuGiftCodeData> (giftcodeResult);
            // Gift codes use "0" for success, the opposite of the upload's "1".
            if (rep.status == "0")
            {
                // The success UI gets the raw reward string before any reward below is applied.
                UIManager.instance.titlePanel.giftCodePanel.OnSubmitGiftCode_Suc(rep.data);

                if(!string.IsNullOrEmpty(rep.data))
                {
                    // Each entry is split on ':' into a key and a value. Entries with fewer than
                    // two parts, and keys not matched below, are skipped. The key is lowercased
                    // and trimmed, but the value is passed on as received.
                    string[] datalist = DataUtils.SplitStringToStringList(rep.data);
                    for(int i=0;i<datalist.Length;i++)
                    {
                        string[] keyValue = datalist[i].Split(':');
                        if(keyValue.Length>=2)
                        {
                            switch(keyValue[0].ToLower().Trim())
                            {
                                // Soul is added to the current amount, e.g. "soul:50" with 120
                                // current soul calls SetCurSoul(170, true).
                                case "soul":
                                    int soul = Fun.GetInt(keyValue[1]);
                                    int cursoul = RuntimeDataManager.worldData.curMainPlayerSoul;
                                    cursoul += soul;
                                    RuntimeDataManager.worldData.SetCurSoul(cursoul,true);
                                    break;
                                case "unlockequiptype":
                                    // Enum.Parse throws if the value does not name an equip type,
                                    // which stops the remaining entries from being granted.
                                    EnumDefine.ENUM_EquipType equipType = (EnumDefine.ENUM_EquipType)Enum.Parse(typeof(EnumDefine.ENUM_EquipType), keyValue[1]);
                                    RuntimeDataManager.equipData.UnlockEquipType(equipType);
                                    break;
                                case "unlockequipid":
                                    int equipId = Fun.GetInt(keyValue[1]);
                                    RuntimeDataManager.equipData.UnlockEquip(equipId);
                                    break;
                                case "unlockpassive":
                                    int passiveId = Fun.GetInt(keyValue[1]);
                                    RuntimeDataManager.passiveData.UnlockPassive(passiveId);
                                    break;
                                case "unlockpet":
                                    int petId = Fun.GetInt(keyValue[1]);
                                    RuntimeDataManager.petData.UnlockPet(petId);
                                    break;
                                case "unlockachievement":
                                    int achiId = Fun.GetInt(keyValue[1]);
                                    RuntimeDataManager.achievementData.UnlockAchievement(achiId,true);
                                    break;
                                case "item":
                                    int itemId = Fun.GetInt(keyValue[1]);
                                    // Item entries need three parts, "item:id:count"; with only
                                    // two parts keyValue[2] throws, which stops the remaining
                                    // entries from being granted.
                                    int count = Fun.GetInt(keyValue[2]);
                                    StaticData_LootItem item = StaticDataManager.lootItemLib.GetLootItemById(itemId);
                                    // Only resource-type items are granted; e.g. "item:7:3" adds
                                    // Vec2(7,3) when item 7 is a resource, and any other item type
                                    // is passed over without a message.
                                    if(item.itemType == EnumDefine.ENUM_ItemType.E_Resource)
                                    {
                                        List<Vec2> itemList = new List<Vec2>();
                                        itemList.Add(new Vec2(itemId,count));
                                        RuntimeData_ResourceItem resItemData = RuntimeDataManager.resouceItemData;
                                        resItemData.AddResource(itemList);
                                    }
                                    break;
                                case "unlockhair":
                                    RuntimeDataManager.worldData.UnlockHair();
                                    break;
                            }
                        }               
                    }
                }
            }
            else
            {
                // The error text key is built from the status, e.g. status "4" looks up
                // "uiText_GiftCode_ErrorCode_4".
                string errorString = StaticDataManager.languageLib.GetLanaguage("uiText_GiftCode_ErrorCode_"+rep.status);
                UIManager.instance.titlePanel.giftCodePanel.OnSubmitGiftCode_Fail(errorString);
            }
        }
        if (isWaitingForOpenFrameChance && isGotOpenFrameChance)
        {
            // These values replace the zeros written by GetOpenFrameChance while the request was
            // pending.
            MiGuOpenFrameChance rep = JsonUtility.FromJson<MiGuOpenFrameChance>(openFrameChanceResult);
            //初始化Frame数据
            Config.OPENFRAMECHANCE_FIRSTHALL = Fun.GetInt(rep.firstHallChance);
            Config.OPENFRAMECHANCE_HALL = Fun.GetInt(rep.hallChance);
            Config.OPENFRAMECHANCE_PET = Fun.GetInt(rep.petPageChance);
            Config.OPENFRAMECHANCE_WPN = Fun.GetInt(rep.weaponPageChance);
            Config.OPENFRAMECHANCE_SOUL = Fun.GetInt(rep.soulPageChange);

            isWaitingForOpenFrameChance = false;
            isGotOpenFrameChance = false;
        }
    }


    public static void UploadSaveData()
    {
		// The uploading UI is shown before the save texts are collected; Update later ends it
		// through OnUploadSuc or OnUploadFailed.
		UIManager.instance.dataPanel.ShowUI_Uploading ();
        MiGuSaveData_Upload dataForUpload = new MiGuSaveData_Upload();
        // This is the same Config.GetUniqueID value that DownloadSaveData sends as its request
        // payload.
        dataForUpload.deviceUniqueId = Config.GetUniqueID();
        dataForUpload.saveData_world = RuntimeDataManager.worldData.GetSaveDataString();
        dataForUpload.saveData_equip = RuntimeDataManager.equipData.GetSaveDataText();
        dataForUpload.saveData_pet = RuntimeDataManager.petData.GetSaveDataText();
        dataForUpload.saveData_resource = RuntimeDataManager.resouceItemData.GetSaveDataText();
        dataForUpload.saveData_talent = RuntimeDataManager.talentData.GetSaveDataText();
        dataForUpload.saveData_passive =  RuntimeDataManager.passiveData.GetSaveDataText();
        dataForUpload.saveData_achievement = RuntimeDataManager.achievementData.GetSaveDataText();
        dataForUpload.saveData_attrPassive = RuntimeDataManager.attrPassiveData.GetSaveDataText();
        string uploadString = JsonUtility.ToJson(dataForUpload);
        Debug.Log("Upload savedata : "+uploadString);
        // Flags are set before the request is made, so a callback that fires during
        // requestUrlFromJava still finds waiting set and its got flag is not cleared afterwards.
        isWaitingForUploadResult = true;
        isGotUploadResult = false;
        AndroidPlatformPay.requestUrlFromJava("UploadSaveData", uploadString, OnUploadSaveDataFinished);
    }

    static void OnUploadSaveDataFinished(string respone)
    {
        // Only stores the reply; parsing and UI work wait for Update.
        uploadResult = respone;
        isGotUploadResult = true;
    }

    public static void DownloadSaveData()
    {
		// Unlike the upload, no progress UI is shown here; Update reports the result through
		// RefreshServerDataItem or OnDownload_Failed_Any.
		isWaitingForDownloadResult = true;
		isGotDownloadResult = false;
		AndroidPlatformPay.requestUrlFromJava("DownloadSaveData", Config.GetUniqueID(), OnDownloadSaveDataFinished);
    }

    static void OnDownloadSaveDataFinished(string respone)
    {
        downloadResult = respone;
        isGotDownloadResult = true;
    }

    public static void SubmitGiftCode(string code)
    {
        // The code is passed on as given, with no trimming or empty check.
        isWaitintForGiftCode = true;
        isGotGiftCodeResult = false;
        AndroidPlatformPay.requestUrlFromJava("SubmitGiftCode",code,OnSubmitGiftCodeFinished);
    }

    static void OnSubmitGiftCodeFinished(string respone)
    {
        giftcodeResult = respone;
        isGotGiftCodeResult = true;
    }

    public static void GetOpenFrameChance()
    {
        isWaitingForOpenFrameChance = true;
        isGotOpenFrameChance = false;
        // Chances are zeroed while the request is pending, so no frame opens from stale values.
        Config.OPENFRAMECHANCE_FIRSTHALL = 0;
        Config.OPENFRAMECHANCE_HALL = 0;
        Config.OPENFRAMECHANCE_PET = 0;
        Config.OPENFRAMECHANCE_WPN = 0;
        Config.OPENFRAMECHANCE_SOUL = 0;
        // The request carries an empty payload; only the request name selects what is fetched.
        AndroidPlatformPay.requestUrlFromJava("GetOpenFrameChance",string.Empty,OnGetOpenFrameChanceFinished);
    }

    static void OnGetOpenFrameChanceFinished(string respone)
    {
        openFrameChanceResult = respone;
        isGotOpenFrameChance = true;
    }

    /// <summary>
    /// Sent without a callback, so no reply is handled; the type goes out as decimal text, e.g. 2
    /// becomes "2".
    /// </summary>
    public static void SubmitAdvertizement(int type)
    {
        Debug.Log("[Zenbevik] Submit Advertizement "+type);
        AndroidPlatformPay.SendMsgToJava("SubmitAdvertizement",string.Empty+type);
    }

    /// <summary>
    /// Same one-way message as SubmitAdvertizement, under a separate request name.
    /// </summary>
    public static void SubmitVideoAdvertizement(int type)
    {
        Debug.Log("[Zenbevik] Submit Video Advertizement : "+type);
        AndroidPlatformPay.SendMsgToJava("SubmitVideoAdvertizement",string.Empty+type);
    }

    /// <summary>
    /// Only the index is sent; any answer is not read back in this class.
    /// </summary>
    public static void GetIsShowFreeGiftAdvertizement(int idx)
    {
        AndroidPlatformPay.SendMsgToJava("GetIsShowFreeGiftAdvertizement",string.Empty+idx);
    }
}
