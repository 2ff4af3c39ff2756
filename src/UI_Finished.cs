/*
 * Runs the end-of-field result screen. Update_FinishedPanel picks a route: the story page for a
 * win off Normal difficulty, the revive countdown for a fallen player, or filling the panel at
 * once. Every route ends in DoShowFinishPanel: the countdown expiring, the skip button or the
 * story callback calls it, unless a successful revive ad returns the player to combat.
 * DoShowFinishPanel reads arena-tower, inventory and passive data, then resets the combat field
 * runtime data, so every read must come before that reset. Dispose_FinishedPanel returns pooled
 * loot icons and is called before restarting or resuming combat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Finished : MonoBehaviour
{
    public GameObject victoryEffect = null;
    public GameObject failEffect = null;
    public Text finishText = null;
    public Text soulText = null;
    public Text arenaTowerText = null;
    public Text inventoryCountText = null;
    /// <summary>
    /// Parent of the pooled loot icons; its height is recomputed from the item count each time the
    /// panel fills.
    /// </summary>
    public Transform lootItemRoot = null;
    public Text passiveCountText = null;
    public Transform detail_PassiveRoot = null;
    /// <summary>
    /// Template cloned only when more passive rows are needed than detail_PassiveItemList already
    /// holds.
    /// </summary>
    public UI_PlayerInfo_Detail_PassiveItem detail_PassiveItemPrefab = null;

    public UI_StoryBoard startStoryBoard = null;

    /// <summary>
    /// 整个画面的背景图
    /// </summary>
    public Image blackBG = null;
    /// <summary>
    /// Countdown view; DoShowFinishPanel and StartCountingDown keep it and generalGO opposite, so
    /// only one of the two views is active.
    /// </summary>
    public GameObject countingDownGO = null;
    public GameObject generalGO = null;
    public Text text_countingDown = null;
    public GameObject inventoryDetailPanelGO = null;
    public GameObject passivePanelGO = null;

    /// <summary>
    /// Pooled icons on display; they go back to ObjectPool only through Dispose_FinishedPanel.
    /// </summary>
    List<UI_LootItemIcon> lootItemList = new List<UI_LootItemIcon>();
    /// <summary>
    /// Instantiated passive widgets, kept across calls and trimmed to the number shown.
    /// </summary>
    List<UI_PlayerInfo_Detail_PassiveItem> detail_PassiveItemList = new List<UI_PlayerInfo_Detail_PassiveItem>();

    /// <summary>
    /// On a win outside Normal difficulty, the story page plays first and the panel is filled from
    /// its callback. A fallen player who has not used the ad revive on this field gets the revive
    /// countdown first; otherwise the panel is filled at once.
    /// </summary>
    public void Update_FinishedPanel(bool isWin)
    {
        if (isWin)
        {
            if (RuntimeDataManager.worldData.curDifficuty != EnumDefine.ENUM_Difficuty.E_Normal)
            {
                // The story board takes over the screen; OnStoryPageFinished reactivates this
                // panel.
                gameObject.SetActive(false);
                startStoryBoard.gameObject.SetActive(true);
                startStoryBoard.ShowPage2(OnStoryPageFinished);
            }
            else
            {
                DoShowFinishPanel(isWin);
            }
        }
        else if (CombatFieldInfo.instance.mainPlayer.isDie && !RuntimeDataManager.combatFieldData.isADRevived)
        {
            StartCountingDown();
        }
        else
        {
            DoShowFinishPanel(isWin);
        }
        // On the countdown route this is the music heard until DoShowFinishPanel starts it again.
        BGMManager.instance.StartBGM("Audio/BGM/" + (isWin?"BGM_Win_01":"BGM_Lose_01"));
        if(HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU)
        {
            MiGuSaveLoadUtils.SubmitAdvertizement(3);
        }
    }

    void OnStoryPageFinished()
    {
        gameObject.SetActive(true);
        DoShowFinishPanel(true);
    }

    void StartCountingDown()
    {
        // Switch to the countdown view and preload a video ad so the revive button can show it.
        countingDownGO.SetActive(true);
        generalGO.SetActive(false);
        ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Video);
        // Stops any earlier countdown chain so two chains cannot tick and both finish the panel.
        StopAllCoroutines();
        
        // Starting at 9 shows 9, 8, ... 0, each for one second, so the player has about ten
        // seconds before the loss panel.
        StartCoroutine(ShowCountingDown(9));
    }

    /// <summary>
    /// Each call shows the number, waits one second, then either finishes with a loss at 0 or
    /// starts a new coroutine with one less; StopAllCoroutines on this component ends the chain.
    /// </summary>
    IEnumerator ShowCountingDown(int cooldown)
    {
        // Half-transparent so the battlefield stays visible behind the countdown.
        blackBG.color = new Color(0f, 0f, 0f, 0.5f);
        text_countingDown.text = string.Empty + cooldown;
        yield return new WaitForSeconds(1f);
        if(cooldown <= 0)
        {
            DoShowFinishPanel(false);
        }
        else
        {
            cooldown--;
            StartCoroutine(ShowCountingDown(cooldown));
        }
    }

    void DoShowFinishPanel(bool isWin)
    {
        // Leave the countdown view; this also serves the skip and expiry paths.
        countingDownGO.SetActive(false);
        generalGO.SetActive(true);
        // Fully opaque backdrop on a win, half-transparent on a loss.
        blackBG.color = new Color(0f, 0f, 0f, isWin? 1f : 0.5f);
        failEffect.gameObject.SetActive(!isWin);
        victoryEffect.gameObject.SetActive(isWin);

        finishText.text = isWin ? StaticDataManager.languageLib.GetLanaguage("uiText_Finish_victory") : StaticDataManager.languageLib.GetLanaguage("uiText_Finish_failed");
        

        if (RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_ArenaTower)
        {
            arenaTowerText.gameObject.SetActive(true);
            // Total kills over all kdData entries; entries with 3 and 5 kills give 8.
            int enemyCount = 0;
            for(int i = 0; i < RuntimeDataManager.combatFieldData.kdData.Count; i++)
            {
                enemyCount += RuntimeDataManager.combatFieldData.kdData[i].killCount;
            }
            if (RuntimeDataManager.worldData.curDifficuty == EnumDefine.ENUM_Difficuty.E_Normal)
            {
                // Arguments in order: the layer shown as curLayer + 1 (curLayer 0 shows 1), a
                // new-record tag when curLayer beats the stored max, the kill total, and a
                // new-record tag for kills.
                arenaTowerText.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_arenaTowerFinishText"),
               (RuntimeDataManager.arenaTowerData.curLayer + 1).ToString(),
               RuntimeDataManager.arenaTowerData.curLayer > RuntimeDataManager.arenaTowerData.maxLayer ? StaticDataManager.languageLib.GetLanaguage("uiText_NewRecord") : string.Empty,
               enemyCount,
               enemyCount > RuntimeDataManager.arenaTowerData.maxEnemyCount ? StaticDataManager.languageLib.GetLanaguage("uiText_NewRecord") : string.Empty);

                // 记录最高层数
                if (RuntimeDataManager.arenaTowerData.curLayer > RuntimeDataManager.arenaTowerData.maxLayer)
                {
                    // Records are raised only after the text is built, so the tags compare against
                    // the old record.
                    RuntimeDataManager.arenaTowerData.maxLayer = RuntimeDataManager.arenaTowerData.curLayer;
                }

                if (enemyCount > RuntimeDataManager.arenaTowerData.maxEnemyCount)
                {
                    RuntimeDataManager.arenaTowerData.maxEnemyCount = enemyCount;
                }
            }
            else
            {
                // Difficulties other than Normal keep separate records in the _Hard fields.
                arenaTowerText.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_arenaTowerFinishText"),
                (RuntimeDataManager.arenaTowerData.curLayer + 1).ToString(),
                RuntimeDataManager.arenaTowerData.curLayer > RuntimeDataManager.arenaTowerData.maxLayer_Hard ? StaticDataManager.languageLib.GetLanaguage("uiText_NewRecord") : string.Empty,
                enemyCount,
                enemyCount > RuntimeDataManager.arenaTowerData.maxEnemyCount_Hard ? StaticDataManager.languageLib.GetLanaguage("uiText_NewRecord") : string.Empty);


                // 记录最高层数
                if (RuntimeDataManager.arenaTowerData.curLayer > RuntimeDataManager.arenaTowerData.maxLayer_Hard)
                {
                    RuntimeDataManager.arenaTowerData.maxLayer_Hard = RuntimeDataManager.arenaTowerData.curLayer;
                }

                if (enemyCount > RuntimeDataManager.arenaTowerData.maxEnemyCount_Hard)
                {
                    RuntimeDataManager.arenaTowerData.maxEnemyCount_Hard = enemyCount;
                }
            }
            
            // Tower progress resets only after the records have been saved.
            RuntimeDataManager.arenaTowerData.ResetArenaTower();
        }
        else
        {
            arenaTowerText.gameObject.SetActive(false);
        }

        // Lists the pooled icons for this fill before refilling.
        lootItemList.Clear();
        // 初始化 战利品
        int itemCount = 0;
        int inventoryCount = 0;
        CombatRole_Player player = CombatFieldInfo.instance.mainPlayer;
        // One icon per inventory entry: itemCount counts entries and inventoryCount sums
        // quantities, so {a:2, b:3} gives 2 icons and a count of 5.
        foreach (var kv in CombatFieldInfo.instance.mainPlayer.inventory.inventoryDic)
        {
            UI_LootItemIcon item = UIUtils.GetLootItem();
            item.transform.SetParent(lootItemRoot);
            item.transform.localScale = Vector3.one;
            item.UpdateLootItemHas(kv.Key, true, kv.Value);
            lootItemList.Add(item);
            itemCount++;
            inventoryCount += kv.Value;
        }
        inventoryCountText.text = string.Empty + inventoryCount;

        // Rows of 7 at 150 each, at least 535 tall: 14 items give 14/7+1 = 3 rows, 450, so 535; 28
        // items give 5 rows, 750.
        lootItemRoot.GetComponent<RectTransform>().sizeDelta = new Vector2(966, Mathf.Max(150 * (itemCount / 7 + 1), 535));
        // 初始化 灵魂数目
        soulText.text = string.Empty + RuntimeDataManager.combatFieldData.mainPlayerGetSoul;


        // 初始化 被动技能列表
        int passiveCount = 0;
        for (int i = 0; i < player.passiveManager.passiveList.Count; i++)
        {
            StaticData_RolePassiveItem sd = player.passiveManager.passiveList[i].passiveData;
            // The starting passives listed here get no widget and are not counted.
            if (sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_BloodMagic
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_GiantForce
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_TailwindSpeed
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_InstinctResponse
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_PassiveContainer_RuleBreaker
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_HighQuality_BloodMagic
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_HighQuality_GiantForce
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_HighQuality_TailwindSpeed
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_HighQuality_InstinctResponse
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_HighQuality_PassiveContainer_RuleBreaker
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_Legend_BloodMagic
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_Legend_GiantForce
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_Legend_TailwindSpeed
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_Legend_InstinctResponse
                && sd.passiveId != (int)EnumDefine.ENUM_RoleIniPassive.E_Legend_PassiveContainer_RuleBreaker)
            {
                UI_PlayerInfo_Detail_PassiveItem item = null;
                // Item widgets are reused by shown position and created only when the list is too short.
                if (passiveCount >= detail_PassiveItemList.Count)
                {
                    item = Instantiate(detail_PassiveItemPrefab);
                    item.transform.SetParent(detail_PassiveRoot);
                    item.transform.localScale = Vector3.one;
                    detail_PassiveItemList.Add(item);

                }
                else
                {
                    item = detail_PassiveItemList[passiveCount];
                }
                string passiveName = player.passiveManager.passiveList[i].passiveData.passiveName;
                string passiveDes = player.passiveManager.passiveList[i].passiveData.passiveDes;

                // A revive passive that has already fired gets the localized used tag appended to
                // its description.
                if (player.passiveManager.passiveList[i] is RolePassiveItem_Revive)
                {
                    RolePassiveItem_Revive revivePassive = (RolePassiveItem_Revive)player.passiveManager.passiveList[i];
                    if (revivePassive.isUsedRevive)
                    {
                        passiveDes = passiveDes + "(" + StaticDataManager.languageLib.GetLanaguage("isUsed") + ")";
                    }
                }


                item.UpdatePassiveItem(passiveName, passiveDes);
                passiveCount++;

            }
        }
        // Uses the full passive count, skipped ones included: two per row at 200 each, at least
        // 584; 7 passives give 3+1 = 4 rows, 800.
        detail_PassiveRoot.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, Mathf.Max(584, 200 * (player.passiveManager.passiveList.Count / 2 + player.passiveManager.passiveList.Count % 2)));

        // 移除多余的Item
        for (int i = detail_PassiveItemList.Count - 1; i >= passiveCount; i--)
        {
            // Widgets beyond the shown passives are destroyed so a run with fewer passives shows no
            // stale entries.
            Destroy(detail_PassiveItemList[i].gameObject);
            detail_PassiveItemList.RemoveAt(i);
        }

        passiveCountText.text = passiveCount.ToString();

        // Runs after every read of combat field data above; the field type then falls back to
        // E_Normal for the next field.
        RuntimeDataManager.combatFieldData.ResetRuntimeData_CombatField();
        RuntimeDataManager.combatFieldData.combatFieldType = EnumDefine.ENUM_CombatFieldType.E_Normal;


        // Sub-panels are closed so the screen opens on the main result view.
        inventoryDetailPanelGO.gameObject.SetActive(false);
        passivePanelGO.gameObject.SetActive(false);

        // 音乐
        SoundCue.PlayPrefabAndDestroy("BGM/" + (isWin?"BGM_Win_Start":"BGM_Lose_Start"));
        BGMManager.instance.StartBGM("Audio/BGM/" + (isWin ? "BGM_Win_01" : "BGM_Lose_01"));
    }


    /// <summary>
    /// Only loot icons are pooled; passive widgets stay for reuse on the next fill.
    /// </summary>
    public void Dispose_FinishedPanel()
    {
        for (int i = 0; i < lootItemList.Count; i++)
        {
            ObjectPool.instance.RecycleObject(lootItemList[i].transform);
        }
        lootItemList.Clear();

    }

    public void OnBTNCallback_Restart()
    {
        // Icons go back to the pool before the panel hides and the game restarts.
        Dispose_FinishedPanel();
        UIManager.instance.combatfieldPanel.inputPanel.gameObject.SetActive(true);
        gameObject.SetActive(false);
        GameStarter.instance.RestartGame(true);

        // 音乐
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void OnBTNCallback_OpenInventory()
    {
        inventoryDetailPanelGO.gameObject.SetActive(true);

        // 音乐
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void OnBTNCallback_CloseInventory()
    {
        inventoryDetailPanelGO.gameObject.SetActive(false);

        // 音乐
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    public void OnBTNCallback_OpenPassiveList()
    {
        passivePanelGO.gameObject.SetActive(true);
        
        // 音乐
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    public void OnBTNCallback_ClosePassiveList()
    {
        passivePanelGO.gameObject.SetActive(false);

        // 音乐
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    public void OnBTNCallback_Revive()
    {
        // Subscribes before ShowAD so the result is caught; OnAdFinished unsubscribes itself.
        ADUtils.Event_OnVideoPlayResult += OnAdFinished;
        ADUtils.ShowAD(EnumDefine.ENUM_ADType.E_Video);
    }

    public void OnBTNCallback_SkipRevive()
    {
        // Ends the countdown chain so it cannot call DoShowFinishPanel a second time later.
        StopAllCoroutines();
        DoShowFinishPanel(false);

        // 音乐
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    void OnAdFinished(EnumDefine.ENUM_VideoAD_Result result)
    {
        // Unsubscribing first means each press handles one result; on any result other than
        // success nothing is done here and a running countdown carries on.
        ADUtils.Event_OnVideoPlayResult -= OnAdFinished;

        if (result == EnumDefine.ENUM_VideoAD_Result.E_Suc)
        {
            // 复原玩家状态
            CombatFieldInfo.instance.mainPlayer.Player_AD_Revive();
            // With this set, a second death in this field skips the countdown in
            // Update_FinishedPanel.
            RuntimeDataManager.combatFieldData.isADRevived = true;
            Dispose_FinishedPanel();

            UIManager.instance.combatfieldPanel.inputPanel.gameObject.SetActive(true);
            // Deactivating the GameObject also halts its coroutines, so the countdown stops here.
            gameObject.SetActive(false);
            UIManager.instance.ShowUI_CombatField();

            // 音乐
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        }
    }

    
}
