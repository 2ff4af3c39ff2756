/*
 * Drives the gift-code panel. A submitted code goes to MiGuSaveLoadUtils.SubmitGiftCode, a waiting
 * panel is shown, and further submits are blocked until the result comes back through
 * OnSubmitGiftCode_Fail or OnSubmitGiftCode_Suc. The success path turns a reward string into
 * localized lines for the reward panel. The canClick flag is the only state shared between the
 * submit button and the two result callbacks, so one of them must run before the panel accepts
 * another code.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UI_GiftCode : MonoBehaviour
{
	public InputField codeField;
	public GameObject errorPanel;
	public Text errorCodeText;
	public Animator errorAnim;
	public GameObject waitingPanel;
    public GameObject rewardPanel;
    public Text rewardText;

    /// <summary>
    /// True while no submit is pending. Submitting clears it, and either result callback sets it
    /// again.
    /// </summary>
    bool canClick;

    /// <summary>
    /// Resets the panel before showing it: clears the input and error text, hides the error and
    /// waiting panels, and allows submitting again.
    /// </summary>
    public void InitUI_GiftCode()
	{
		codeField.text = string.Empty;
		errorPanel.gameObject.SetActive (false);
        errorCodeText.text = string.Empty;
		canClick = true;
		waitingPanel.gameObject.SetActive (false);
	}

    #region --礼品卡提交--
    public void BTNCallback_SubmitGiftCode()
	{
		// The click sound plays even when the press is then ignored.
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		if (!canClick) 
		{
            return;
        }
		// Surrounding whitespace is trimmed, so an empty or all-space code is dropped without a
		// request, waiting panel or lock.
		string code = codeField.text.Trim();
		if (!string.IsNullOrEmpty(code)) 
		{
			MiGuSaveLoadUtils.SubmitGiftCode (code);
			waitingPanel.gameObject.SetActive (true);
			this.canClick = false;
		}
	}

	/// <summary>
	/// Unlocks submitting and swaps the waiting panel for the error panel with the given text. It
	/// then restarts the error animation from its first frame on layer 0.
	/// </summary>
	public void OnSubmitGiftCode_Fail (string error)
	{
		this.canClick = true;
		this.waitingPanel.gameObject.SetActive (false);
		this.errorPanel.gameObject.SetActive (true);
		this.errorCodeText.text = error;
		this.errorAnim.Play ("error", 0, 0f);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Error");
	}

	/// <summary>
	/// Unlocks submitting and fills the reward panel with one localized line per recognized reward
	/// entry.
	/// </summary>
	public void OnSubmitGiftCode_Suc (string reward)
	{
		this.canClick = true;
		this.waitingPanel.gameObject.SetActive (false);
        this.rewardPanel.gameObject.SetActive(true);
        string str = string.Empty;
        if (!string.IsNullOrEmpty(reward))
        {
            string[] rewarList = DataUtils.SplitStringToStringList(reward);
            for (int i = 0; i < rewarList.Length; i++)
            {
                // Each entry is split on ':' into a type and its values. For example, "soul:100"
                // gives ["soul", "100"] and shows the uiText_Soul text followed by " : 100".
                // Entries without a ':' are skipped.
                string[] singleReward = rewarList[i].Split(':');
                if (singleReward.Length >= 2)
                {
                    // The type is lowercased and trimmed, so "Soul" and " soul " also match.
                    // Unknown types add no line.
                    switch (singleReward[0].ToLower().Trim())
                    {
                        case "soul"://灵魂奖励
                            int soulCount = Fun.GetInt(singleReward[1]);
                            // Every line except the last gets a trailing newline, judged by its
                            // index in the full entry list.
                            str += StaticDataManager.languageLib.GetLanaguage("uiText_Soul")+" : "+soulCount + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            break;
                        case "unlockequiptype"://解锁装备类型
                            // The value is parsed by name as an ENUM_EquipType member. Types not
                            // listed below fall back to the spear name key.
                            EnumDefine.ENUM_EquipType equipType = (EnumDefine.ENUM_EquipType)Enum.Parse(typeof(EnumDefine.ENUM_EquipType), singleReward[1]);
                            string typeNameKey = "weaponTypeName_Spear";
                            if (equipType== EnumDefine.ENUM_EquipType.E_Weapon_Staff)
                            {
                                typeNameKey = "weaponTypeName_Staff";
                            }else if (equipType == EnumDefine.ENUM_EquipType.E_Weapon_Hammer)
                            {
                                typeNameKey = "weaponTypeName_Hammer";
                            }else if (equipType == EnumDefine.ENUM_EquipType.E_Weapon_Dagger)
                            {
                                typeNameKey = "weaponTypeName_Dagger";
                            }
                            else if (equipType == EnumDefine.ENUM_EquipType.E_Weapon_Shield)
                            {
                                typeNameKey = "weaponTypeName_HugeShield";
                            }
                            str += StaticDataManager.languageLib.GetLanaguage("uiText_Unlock_EquipType")+" : "+ StaticDataManager.languageLib.GetLanaguage(typeNameKey) + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            break;
                        case "unlockequipid"://解锁装备ID
                            int equipId = Fun.GetInt(singleReward[1]);
                            string equipName = StaticDataManager.equipmentLib.GetEquipmentById(equipId).equipName;
                            
                            str += StaticDataManager.languageLib.GetLanaguage("uiText_Unlock_EquipId") +" : "+ equipName + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            break;
                        case "unlockpassive"://解锁天赋
                            int passiveId = Fun.GetInt(singleReward[1]);
                            string passiveName = StaticDataManager.passiveLib.GetPassiveById(passiveId).passiveName;
                            str += StaticDataManager.languageLib.GetLanaguage("uiText_Unlock_Passive") + " : " + passiveName + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            break;
                        case "unlockpet"://解锁宠物
                            int petId = Fun.GetInt(singleReward[1]);
                            string petName = StaticDataManager.followpetLib.GetFollowPetDataById(petId).petName;
                            str += StaticDataManager.languageLib.GetLanaguage("uiText_Unlock_Pet") + " : " + petName + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            break;
                        case "unlockachievement"://解锁成就
                            int achievementId = Fun.GetInt(singleReward[1]);
                            string achievementName = StaticDataManager.achievementLib.GetAchievementById(achievementId).achievementName;
                            str += StaticDataManager.languageLib.GetLanaguage("uiText_Unlock_Achievement") + " : " + achievementName + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            break;
                        case "item"://道具奖励
                            int itemId = Fun.GetInt(singleReward[1]);
                            // Item entries carry a third field, the count. For example, "item:7:3"
                            // reads id 7 and count 3.
                            int itemCount = Fun.GetInt(singleReward[2]);
                            StaticData_LootItem staticData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
                            // Only resource items produce a line; other item types are left out of
                            // the text.
                            if (staticData.itemType == EnumDefine.ENUM_ItemType.E_Resource)
                            {
                                str += StaticDataManager.languageLib.GetLanaguage("uiText_Get")+" : "+ staticData.itemName + " X " + itemCount + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            }
                            break;
                        case "unlockhair"://解锁头发
                            // Unlike the other cases, this one also changes state: it calls
                            // UnlockHair on the world data while building the text.
                            RuntimeDataManager.worldData.UnlockHair();
                            str += StaticDataManager.languageLib.GetLanaguage("uiText_Unlock_Hair") + (i == rewarList.Length - 1 ? string.Empty : "\n");
                            break;
                    }
                }
            }
        }
        this.rewardText.text = str;
        // Width is fixed at 924. Height is the text's preferred height plus 100, but never below
        // 504: a preferred height of 300 gives 504, and 600 gives 700.
        this.rewardText.rectTransform.sizeDelta = new Vector2(924, Mathf.Max(rewardText.preferredHeight + 100, 504));
    }

    /// <summary>
    /// Hides only the reward panel; the gift-code panel stays open.
    /// </summary>
    public void OnBTNCallback_CloseReward()
    {
        this.rewardPanel.gameObject.SetActive(false);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    public void OnBTNCallback_Close()
    {
        this.gameObject.SetActive (false);
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}
    #endregion
}
