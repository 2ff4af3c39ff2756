/*
 * Drives a two-tab panel that shows either achievements or daily missions, plus a shared reward
 * popup and short-lived hint popups. UpdateUI_Achievement picks a tab. Each tab method deactivates
 * and disposes the other tab's rows, restyles both tab buttons, and refills its own list. It
 * reuses idle pooled rows through GetAchievementItem or GetDailyMissionItem and instantiates only
 * when none is idle. The daily mission tab runs a one-second countdown coroutine that redraws the
 * tab when it runs out. isRewardForAchievement decides which tab is redrawn when the popup closes,
 * and closing the panel hands control back to the combat field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_AchievementManager : MonoBehaviour
{
    public Text titleText;

    /// <summary>
    /// Pool of achievement rows. An inactive entry counts as free and GetAchievementItem may reuse
    /// it, so deactivating a row is how it is handed back.
    /// </summary>
    public List<UI_AchievementItem> achievementItemList = new List<UI_AchievementItem>();
    public GameObject achivementRootGO;
    public Text achievementPointText;
    public Text finishLevelCount_Normal;
    public Text finishLevelCount_Hard;
    public Button achivementBTN;
    public UI_AchievementItem achievementItemPrefab;
    public Transform achievementRoot;

    /// <summary>
    /// Pool of daily mission rows, managed the same way as achievementItemList: inactive means free
    /// for GetDailyMissionItem.
    /// </summary>
    public List<UI_DailyMissionItem> dailyMissionItemList = new List<UI_DailyMissionItem>();
    public GameObject dailyMissionRootGO;
    public Button dailyMissionBTN;
    public UI_DailyMissionItem dailyMissionItemPrefab;
    public Transform dailyMissionItemRoot;
    public Text nextMissionText;
    public GameObject getMissionBTNGO;

    #region Achievement Reward Page
    public GameObject achievementRewardPage;
    public Text achievementRewardText;
    /// <summary>
    /// Set by whichever reward method opened the popup last. BTNCallback_CloseAchievementReward
    /// reads it to choose which tab to redraw.
    /// </summary>
    private bool isRewardForAchievement = false;
    #endregion

    public UI_AchievementHint achievementHintPrefab;
    public Transform hintRoot;

    public UI_AchievementHint dailyMissionHintPrefab;

    

    void OnDisable()
    {
        StopAllCoroutines();
    }


    /// <summary>
    /// true selects the achievement tab, false the daily mission tab.
    /// </summary>
    public void UpdateUI_Achievement(bool isShowAchievement)
    {
        if(isShowAchievement)
        {
            ShowUI_Achievement();
        }else
        {
            ShowUI_DailyMission();
        }
    }

    /// <summary>
    /// Hides both tabs and returns every pooled row to the idle state. Rows are kept for reuse, not
    /// destroyed.
    /// </summary>
    public void DisposeUI_Achievement()
    {
        achivementRootGO.SetActive(false);
        for (int i = 0; i < achievementItemList.Count; i++)
        {
            achievementItemList[i].DisposeUI_AchievementItem();
            achievementItemList[i].gameObject.SetActive(false);
        }

        dailyMissionRootGO.SetActive(false);
        for (int i = 0; i < dailyMissionItemList.Count; i++)
        {
            dailyMissionItemList[i].DisposeUI_DailyMissionItem();
            dailyMissionItemList[i].gameObject.SetActive(false);
        }
    }


    public void ShowUI_Achievement()
    {
        // The daily mission countdown belongs to the other tab; ShowUI_DailyMission starts it again.
        StopAllCoroutines();

        achivementRootGO.SetActive(true);

        //dispose old items
        for (int i = 0; i < achievementItemList.Count; i++)
        {
            achievementItemList[i].DisposeUI_AchievementItem();
            achievementItemList[i].gameObject.SetActive(false);
        }

        //highlight
        achivementBTN.GetComponent<Image>().color = Color.white;
        // The selected tab button sits 30 units further left (-694 against -664) than the
        // unselected one. ShowUI_DailyMission applies the mirrored positions.
        achivementBTN.GetComponent<RectTransform>().anchoredPosition = new Vector2(-694, 228);
        achivementBTN.interactable = false;

        //titlename
        titleText.text = StaticDataManager.languageLib.GetLanaguage("uiText_TitleName_Achievement");

        //dailymission
        dailyMissionRootGO.SetActive(false);
        for (int i = 0; i < dailyMissionItemList.Count; i++)
        {
            dailyMissionItemList[i].DisposeUI_DailyMissionItem();
            dailyMissionItemList[i].gameObject.SetActive(false);
        }

        //darkness
        dailyMissionBTN.GetComponent<Image>().color = Color.grey;
        dailyMissionBTN.GetComponent<RectTransform>().anchoredPosition = new Vector2(-664, -228);
        // Moving the unselected button to the first sibling draws it beneath its siblings.
        dailyMissionBTN.transform.SetAsFirstSibling();
        dailyMissionBTN.interactable = true;


        //isfinished
        List<RuntimeData_AchievementItem> finishedList = new List<RuntimeData_AchievementItem>();
        List<RuntimeData_AchievementItem> unfinishedList = new List<RuntimeData_AchievementItem>();

        // count includes every finished achievement, taken or not, and is shown over the total.
        // For example, 12 finished out of 30 shows "12/30".
        int count = 0;
        for (int i = 0; i < RuntimeDataManager.achievementData.achievementItemList.Count; i++)
        {
            if (RuntimeDataManager.achievementData.achievementItemList[i].isFinished)
            {
                count++;
                if (!RuntimeDataManager.achievementData.achievementItemList[i].isGetReward)
                {
                    finishedList.Add(RuntimeDataManager.achievementData.achievementItemList[i]);
                    continue;
                }
            }
            // Reached by unfinished achievements and by finished ones whose reward has been taken,
            // since only the untaken case hits continue.
            unfinishedList.Add(RuntimeDataManager.achievementData.achievementItemList[i]);
        }
        achievementPointText.text = count + "/" + RuntimeDataManager.achievementData.achievementItemList.Count;

        finishLevelCount_Normal.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_Achievement_finishCount_Normal"), RuntimeDataManager.worldData.finishCount_Normal);
        UIUtils.FitText2(finishLevelCount_Normal, 32);
        finishLevelCount_Hard.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_Achievement_finishCount_Hard"), RuntimeDataManager.worldData.finishCount_Hard);
        UIUtils.FitText2(finishLevelCount_Hard, 32);

        //sizeDelta
        Vector2 sizeDelta = achievementRoot.transform.parent.GetComponent<RectTransform>().sizeDelta;
        // halfPlus is the achievement count halved and rounded up: 7 items give 3 + 1 = 4. The
        // parent height becomes 250 per unit beyond the first two, so 7 items give (4 - 2) * 250 =
        // 500. Four or fewer items give zero or a negative height.
        int halfPlus = (RuntimeDataManager.achievementData.achievementItemList.Count/ 2) + (RuntimeDataManager.achievementData.achievementItemList.Count % 2);
        sizeDelta.y = (halfPlus - 2) * 250;
        achievementRoot.transform.parent.GetComponent<RectTransform>().sizeDelta = sizeDelta;


        //update precise achievement data
        for (int i = 0; i < finishedList.Count; i++)
        {
            UI_AchievementItem item = GetAchievementItem();
            // A reactivated pooled row keeps its old sibling slot, so each row is moved to the end
            // to follow the fill order.
            item.transform.SetAsLastSibling();
            item.UpdateUI_AchievementItem(finishedList[i]);
        }

        for (int i = 0; i < unfinishedList.Count; i++)
        {
            UI_AchievementItem item = GetAchievementItem();
            item.transform.SetAsLastSibling();
            item.UpdateUI_AchievementItem(unfinishedList[i]);
        }

        // Any reward popup left open is cleared and hidden whenever this tab is redrawn.
        achievementRewardText.text = string.Empty;
        achievementRewardPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Activates and returns the first inactive pooled row, or instantiates a new one under
    /// achievementRoot and adds it to the pool. Rows are matched by activeSelf, so callers must
    /// deactivate rows they no longer show, or the pool keeps growing.
    /// </summary>
    public UI_AchievementItem GetAchievementItem()
    {
        for (int i = 0; i < achievementItemList.Count; i++)
        {
            if(!achievementItemList[i].gameObject.activeSelf)
            {
                achievementItemList[i].gameObject.SetActive(true);
                return achievementItemList[i];
            }
        }

        UI_AchievementItem item = Instantiate(achievementItemPrefab, achievementRoot);
        item.gameObject.SetActive(true);
        // The scale is reset to one after the row is parented under the root.
        item.transform.localScale = Vector3.one;

        achievementItemList.Add(item);

        return item;
    }

    public void ShowUI_DailyMission()
    {
        // A redraw replaces the running countdown instead of starting a second one beside it.
        StopAllCoroutines();

        // Runs before the mission array is read, so the rows reflect its result.
        // BTNCallback_GetMission calls it with true instead.
        TimeManager.instance.RecalculateDailyMission(false);

        achivementRootGO.SetActive(false);
        for (int i = 0; i < achievementItemList.Count; i++)
        {
            achievementItemList[i].DisposeUI_AchievementItem();
            achievementItemList[i].gameObject.SetActive(false);
        }

        //darkness
        achivementBTN.GetComponent<Image>().color = Color.grey;
        achivementBTN.GetComponent<RectTransform>().anchoredPosition = new Vector2(-664, 228);
        achivementBTN.interactable = true;
        achivementBTN.transform.SetAsFirstSibling();

        //dailymission
        dailyMissionRootGO.SetActive(true);
        for (int i = 0; i < dailyMissionItemList.Count; i++)
        {
            dailyMissionItemList[i].DisposeUI_DailyMissionItem();
            dailyMissionItemList[i].gameObject.SetActive(false);
        }

        //highlight
        dailyMissionBTN.GetComponent<Image>().color = Color.white;
        dailyMissionBTN.GetComponent<RectTransform>().anchoredPosition = new Vector2(-694, -228);
        dailyMissionBTN.interactable = false;

        //titlename
        titleText.text = StaticDataManager.languageLib.GetLanaguage("uiText_DailyMission_Title");

        // Becomes true when any slot of the mission array is null. Only then, once the countdown
        // is over, is the get-mission button shown.
        bool hasNullMission = false;
        // One row is built for every array slot, null or not. A null slot gets the empty-slot
        // view.
        for (int i = 0; i < RuntimeDataManager.dailyMissionData.dailyMissionList.Length; i++)
        {
            UI_DailyMissionItem item = GetDailyMissionItem();
            item.transform.SetAsLastSibling();
            if (RuntimeDataManager.dailyMissionData.dailyMissionList[i] == null)
            {
                hasNullMission = true;
                item.UpdateUI_DailyMissionNull();
            }else
            {
                item.UpdateUI_DailyMissionItem(RuntimeDataManager.dailyMissionData.dailyMissionList[i]);
            }
        }

        // While disconnected, no countdown is started and the get-mission button stays hidden.
        if (TimeManager.isDisconnet)
        {
            nextMissionText.text = StaticDataManager.languageLib.GetLanaguage("uiText_DailyMission_Disconnect");
            getMissionBTNGO.gameObject.SetActive(false);
        }
        else
        {
            double curCountdownTimer = TimeManager.GetDailyMissionTimeDif();
            // A positive difference means the next mission is not yet due. Zero or less means it
            // is ready now.
            if (curCountdownTimer > 0)
            {
                // One second is added, presumably so that the first tick shows the full remaining
                // time rounded upward. The coroutine stops when the component is disabled, the
                // screen is closed, the tab is redrawn or the achievement tab is shown.
                StartCoroutine(UpdateEverySec(curCountdownTimer + 1));

                getMissionBTNGO.gameObject.SetActive(false);
            }
            else
            {
                nextMissionText.text = StaticDataManager.languageLib.GetLanaguage("uiText_DailyMission_Ready");
                if (hasNullMission)
                {
                    getMissionBTNGO.gameObject.SetActive(true);
                }
                else
                {
                    getMissionBTNGO.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each run shows the remaining time, waits one real-time second, then starts a new copy of
    /// itself with one second less. Real-time waiting keeps counting even when Time.timeScale is
    /// zero. Started with 3.4, the formatter receives 3.4, 2.4, 1.4 and 0.4, and then the tab is
    /// redrawn.
    /// </summary>
    IEnumerator UpdateEverySec(double curCountdownTimer)
    {
        nextMissionText.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_DailyMission_NextMission"), TimeManager.FormatTimeBySec(curCountdownTimer));

        yield return new WaitForSecondsRealtime(1.0f);

        if(curCountdownTimer > 1)
        {
            curCountdownTimer--;

            StartCoroutine(UpdateEverySec(curCountdownTimer));
        }else
        {
            // Redrawing reads the time difference again. If the mission is still not due, a new
            // countdown starts; otherwise the ready state is shown.
            ShowUI_DailyMission();
        }
    }

    /// <summary>
    /// Same pooling rule as GetAchievementItem: the first inactive row is reactivated, else a new
    /// one is instantiated under dailyMissionItemRoot and pooled.
    /// </summary>
    public UI_DailyMissionItem GetDailyMissionItem()
    {
        for (int i = 0; i < dailyMissionItemList.Count; i++)
        {
            if (!dailyMissionItemList[i].gameObject.activeSelf)
            {
                dailyMissionItemList[i].gameObject.SetActive(true);
                return dailyMissionItemList[i];
            }
        }

        UI_DailyMissionItem item = Instantiate(dailyMissionItemPrefab, dailyMissionItemRoot);
        item.gameObject.SetActive(true);
        item.transform.localScale = Vector3.one;
        dailyMissionItemList.Add(item);

        return item;
    }

    /// <summary>
    /// Opens the shared reward popup for a daily mission. Only the Soul and Item reward types write
    /// text; any other type leaves the popup text empty.
    /// </summary>
    public void ShowUI_DailyMissionReward(StaticData_DailyMissionItem staticDailyMissionData)
    {
        isRewardForAchievement = false;
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");

        achievementRewardPage.gameObject.SetActive(true);
        string str = string.Empty;

        switch (staticDailyMissionData.dailyMissionRewardType)
        {
            case "Soul":
                {
                    str = StaticDataManager.languageLib.GetLanaguage("uiText_Soul") + " " + Fun.GetInt(staticDailyMissionData.dailyMissionRewardValue);
                }
                break;
            case "Item":
                {
                    // Each entry is read as an id and count pair: x is looked up as a loot item id
                    // and y is shown as the count. Entries whose id finds no loot item are left
                    // out.
                    string[] itemList = DataUtils.SplitStringToStringList(staticDailyMissionData.dailyMissionRewardValue);
                    for (int i = 0; i < itemList.Length; i++)
                    {
                        Vec2 idAndCount = Fun.GetVec2(itemList[i]);
                        StaticData_LootItem staticLootItem = StaticDataManager.lootItemLib.GetLootItemById(idAndCount.x);
                        if (staticLootItem != null)
                        {
                            // A newline follows every entry except the one at the last index.
                            str += staticLootItem.itemName + " X " + idAndCount.y + ((i == itemList.Length - 1) ? string.Empty : "\n");
                        }
                    }
                }
                break;
        }

        achievementRewardText.text = str;
    }

    /// <summary>
    /// Opens the same popup for an achievement reward. Besides Soul and Item, it handles EquipType
    /// and Attr rewards.
    /// </summary>
    public void ShowUI_AchievementReward(StaticData_AchievementItem staticAchievementData)
    {
        isRewardForAchievement = true;
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_TalentUpgrade_success");

        achievementRewardPage.gameObject.SetActive(true);
        string str = string.Empty;

        switch (staticAchievementData.achievementRewardType)
        {
            case "EquipType":
                // The reward value is read as an integer and cast to the equip type. Only
                // E_Weapon_Shield sets a language key; other types keep getLanguakeStr as
                // string.Empty.
                EnumDefine.ENUM_EquipType equipType = (EnumDefine.ENUM_EquipType)Fun.GetInt(staticAchievementData.achievementRewardValue);
                string getLanguakeStr = string.Empty;
                switch (equipType)
                {
                    case EnumDefine.ENUM_EquipType.E_Weapon_Shield:
                        {
                            getLanguakeStr = "weaponTypeName_HugeShield";
                        }
                        break;
                }
                str = StaticDataManager.languageLib.GetLanaguage(getLanguakeStr);
                break;
            case "Attr":
                {
                    string[] arrValue = DataUtils.SplitStringToStringList(staticAchievementData.achievementRewardValue);
                    for (int i = 0; i < arrValue.Length; i++)
                    {
                        // Each entry is expected as Name:value. The name goes through Enum.Parse,
                        // which throws on a name it does not recognise, and an entry without a
                        // colon fails at cutStr[1].
                        string[] cutStr = arrValue[i].Split(':');
                        EnumDefine.ENUM_CombatFieldAttrType attrType = (EnumDefine.ENUM_CombatFieldAttrType)System.Enum.Parse(typeof(EnumDefine.ENUM_CombatFieldAttrType), cutStr[0]);
                        float attrValue = Fun.GetFloat(cutStr[1]);

                        string getLanguakeAttrName = string.Empty;
                        switch (attrType)
                        {
                            case EnumDefine.ENUM_CombatFieldAttrType.E_MoveSpeed:
                                {
                                    getLanguakeAttrName = "uiText_Attr_SPD";
                                }
                                break;
                            case EnumDefine.ENUM_CombatFieldAttrType.E_MaxHPValue:
                                {
                                    getLanguakeAttrName = "uiText_Attr_HP";
                                }
                                break;
                            case EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK:
                                {
                                    getLanguakeAttrName = "uiText_Attr_ATK";
                                }
                                break;
                            case EnumDefine.ENUM_CombatFieldAttrType.E_BaseDEF:
                                {
                                    getLanguakeAttrName = "uiText_Attr_DEF";
                                }
                                break;
                            case EnumDefine.ENUM_CombatFieldAttrType.E_Crit:
                                {
                                    getLanguakeAttrName = "uiText_Attr_CRT";
                                }
                                break;
                            case EnumDefine.ENUM_CombatFieldAttrType.E_CritBonus:
                                {
                                    getLanguakeAttrName = "uiText_Attr_CB";
                                }
                                break;
                            case EnumDefine.ENUM_CombatFieldAttrType.E_Cooldown:
                                {
                                    getLanguakeAttrName = "uiText_Attr_CD";
                                }
                                break;
                        }
                        getLanguakeAttrName = StaticDataManager.languageLib.GetLanaguage(getLanguakeAttrName);
                        // The sign is written apart from the magnitude: -0.5 becomes name - 0.5,
                        // and 10 becomes name + 10.
                        getLanguakeAttrName += attrValue>0 ? " + " : " - ";
                        getLanguakeAttrName += Mathf.Abs(attrValue);
                        str += getLanguakeAttrName;
                        str += i == arrValue.Length - 1 ? string.Empty : "\n";
                    }
                }
                break;
            case "Soul":
                {
                    str = StaticDataManager.languageLib.GetLanaguage("uiText_Soul") + " " + Fun.GetInt(staticAchievementData.achievementRewardValue);
                }
                break;
            case "Item":
                {
                    string[] itemList = DataUtils.SplitStringToStringList(staticAchievementData.achievementRewardValue);
                    for (int i = 0; i < itemList.Length; i++)
                    {
                        Vec2 idAndCount = Fun.GetVec2(itemList[i]);
                        StaticData_LootItem staticLootItem = StaticDataManager.lootItemLib.GetLootItemById(idAndCount.x);
                        if (staticLootItem != null)
                        {
                            str += staticLootItem.itemName + " X " + idAndCount.y + ((i == itemList.Length - 1) ? string.Empty : "\n");
                        }
                    }
                }
                break;
        }

        achievementRewardText.text = str;
    }

    /// <summary>
    /// Calls RecalculateDailyMission with true, unlike the false used on every redraw, then redraws
    /// the tab to show the outcome.
    /// </summary>
    public void BTNCallback_GetMission()
    {
        TimeManager.instance.RecalculateDailyMission(true);

        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");

        ShowUI_DailyMission();
    }

    /// <summary>
    /// Closing the popup redraws the tab that opened it, which rebuilds that tab's rows from the
    /// runtime data.
    /// </summary>
    public void BTNCallback_CloseAchievementReward()
    {
        achievementRewardText.text = string.Empty;
        achievementRewardPage.gameObject.SetActive(false);

        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");

        if (isRewardForAchievement)
        {
            ShowUI_Achievement();
        }else
        {
            ShowUI_DailyMission();
        }

    }

    public void BTNCallback_Close()
    {
        // Stopping coroutines before disposal keeps the countdown from redrawing the daily mission
        // tab after the panel is hidden.
        StopAllCoroutines();

        DisposeUI_Achievement();
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();

        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");

        // Only the first ActiveObject_Achievement in the current zone has its red dot rechecked;
        // the loop stops there.
        for (int i = 0; i < CombatFieldInfo.instance.curZone.activeObjectList.Count; i++)
        {
            if(CombatFieldInfo.instance.curZone.activeObjectList[i] is ActiveObject_Achievement)
            {
                CombatFieldInfo.instance.curZone.activeObjectList[i].GetComponent<ActiveObject_Achievement>().RecheckRedDot();
                break;
            }
        }
    }

    /// <summary>
    /// Each hint is a new instance under hintRoot, and this component keeps no reference to it.
    /// </summary>
    public void ShowUI_AchievementHint(RuntimeData_AchievementItem runtimeAchievementData)
    {
        UI_AchievementHint hint = GameObject.Instantiate(achievementHintPrefab, hintRoot);
        hint.gameObject.SetActive(true);
        hint.UpdateUI_AchievementHint(runtimeAchievementData);
    }

    public void ShowUI_DailyMissionHint(RuntimeData_DailyMissionItem runtimeDailyMissionData)
    {
        // Daily mission hints use the same hint type as achievements but a separate prefab.
        UI_AchievementHint hint = GameObject.Instantiate(dailyMissionHintPrefab, hintRoot);
        hint.gameObject.SetActive(true);
        hint.UpdateUI_DailyMissionHint(runtimeDailyMissionData);
    }
}
