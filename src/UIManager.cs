/*
 * Keeps one UIManager, reached through the static instance set in Awake, that survives scene loads
 * and holds every panel reference. Page methods go through ShowPage, which hides panels with
 * HideAll and then activates the requested one before calling that panel's own refresh; overlay
 * methods only activate their panel and refresh it. Every panel starts hidden because Awake ends
 * with HideAll(false).
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Switches the visible UI. A page (ShowUI_*) hides every other panel, the combat HUD stays under
/// in-game pages; an overlay (promotion, purchase, cloud save, Google sign-in, save hint, test-play
/// reward) opens over the current page.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last UIManager to wake replaces any earlier one, and it is null until one
    /// has woken.
    /// </summary>
    public static UIManager instance;

    public UI_HotUpdate hotUpdatePanel;
    public UI_Loading loadingPanel;
    public UI_Title titlePanel;
    public UI_CombatField combatfieldPanel;
    public UI_Finished finishedPanel;
    public UI_Pause pausePanel;
    public UI_AchievementManager achievementPanel;
    public UI_ArenaTowerManager arenaTowerPanel;
    public UI_Difficulty difficultyPanel;
    public UI_Language languagePanel;
    public UI_Store storePanel;
    public UI_EquipUpgradePanel equipUpgradepanel;
    public UI_RentPetManager rentPetPanel;
    public UI_HairSaloon hairSaloonPanel;
    public UI_MonsterLib monsterLibPanel;
    public UI_ItemCrafter itemCrafterPanel;
    public UI_TalentPanel talentPanel;
    public UI_PassiveUpgradePanel passiveUpgradePanel;
    public UI_Tutotrials tutorialPanel;
    public UI_Tutorial_TextFrame tutorialTextFramePanel;
    public UI_PromotionPack promotionPackPanel;
    public UI_PurchasePanel purchasePanel;
    public UI_UploadSaveData dataPanel;
    public UIPanel_SaveDataHint saveDataHintPanel;
    public UI_TestPlayReward testPlayRewardPanel;
    public UI_AdLoading adLoadingPanel;
    public UI_ShowBoss showBossPanel;
    public UI_WishingPool wishingPoolPanel;
    public UIPage_AdSoul adSoulPanel;
    public UI_LoginGoogle loginGooglePanel;
    /// <summary>
    /// notificationManager is not in allPanels, so page switches never hide it.
    /// </summary>
    public UI_NotificationManager notificationManager;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        // The canvas is 1080 high and as wide as the screen aspect gives (1920 at 16:9).
        Transform canvas = transform.Find("Canvas");
        // A missing Canvas child, or one without a RectTransform, leads to a new empty Canvas
        // object being made and parented here, so the size below always has a target.
        RectTransform canvasRect = canvas != null ? canvas.GetComponent<RectTransform>() : null;
        if (canvasRect == null)
        {
            canvasRect = new GameObject("Canvas").AddComponent<RectTransform>();
            canvasRect.SetParent(transform);
        }
        // On a 4:3 screen of 2048x1536 this gives 1080 * 2048 / 1536 = 1440 wide; the height is
        // 1080 whatever the resolution.
        canvasRect.sizeDelta = new Vector2(1080f * Screen.width / Screen.height, 1080f);

        HideAll(false);
    }

    /// <summary>
    /// Built anew on each read, so a panel reference assigned after Awake is still picked up;
    /// unassigned slots stay null in the array.
    /// </summary>
    Component[] allPanels
    {
        get
        {
            return new Component[] { hotUpdatePanel, loadingPanel, titlePanel, combatfieldPanel, finishedPanel, pausePanel,
                achievementPanel, arenaTowerPanel, difficultyPanel, languagePanel, storePanel, equipUpgradepanel, rentPetPanel,
                hairSaloonPanel, monsterLibPanel, itemCrafterPanel, talentPanel, passiveUpgradePanel, tutorialPanel,
                tutorialTextFramePanel, promotionPackPanel, purchasePanel, dataPanel, saveDataHintPanel, testPlayRewardPanel, adLoadingPanel,
                showBossPanel, wishingPoolPanel, adSoulPanel, loginGooglePanel };
        }
    }

    void HideAll(bool isKeepCombatField)
    {
        Component[] panels = allPanels;
        for (int i = 0; i < panels.Length; i++)
        {
            // Null slots are skipped; with isKeepCombatField true the combat HUD keeps whatever
            // state it had and is not forced on.
            if (panels[i] != null && !(isKeepCombatField && panels[i] == combatfieldPanel))
            {
                panels[i].gameObject.SetActive(false);
            }
        }
    }

    void ShowPage(Component page, bool isKeepCombatField)
    {
        // Hiding must come first, or HideAll would switch off the page just shown.
        HideAll(isKeepCombatField);
        // A null page throws here, after every other panel is already hidden.
        page.gameObject.SetActive(true);
    }

    /// <summary>
    /// Awake does not call this, so startup code must call it to prepare the combat HUD and talent
    /// panel.
    /// </summary>
    public void InitUI()
    {
        combatfieldPanel.InitUI();
        talentPanel.Init_TalentPanel();
    }

    /// <summary>
    /// Hides every listed panel, the combat HUD included.
    /// </summary>
    public void ShowUI_NULL()
    {
        HideAll(false);
    }

    /// <summary>
    /// isTest is set after activation but before InitUI_HotUpdate, so initialisation runs with the
    /// new flag.
    /// </summary>
    public void ShowUI_Hotupdate(bool isTest)
    {
        ShowPage(hotUpdatePanel, false);
        hotUpdatePanel.isTest = isTest;
        hotUpdatePanel.InitUI_HotUpdate();
    }

    public void ShowUI_Loading()
    {
        ShowPage(loadingPanel, false);
        loadingPanel.InitLoading();
    }

    public void ShowUI_Title()
    {
        ShowPage(titlePanel, false);
        titlePanel.InitUI_Title();
    }

    /// <summary>
    /// Passing false hides the combat HUD too before re-showing it, so every other page and overlay
    /// closes.
    /// </summary>
    public void ShowUI_CombatField()
    {
        ShowPage(combatfieldPanel, false);
    }

    public void ShowUI_CombatField_NewZone()
    {
        ShowUI_CombatField();
        // The wave panel stays visible only on arena tower fields; every other field type hides
        // it.
        combatfieldPanel.wavePanel.gameObject.SetActive(RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_ArenaTower);
    }

    public void ShowUI_Finish(bool isWin)
    {
        // Result, pause and menu pages pass true so the combat HUD stays visible beneath them.
        ShowPage(finishedPanel, true);
        finishedPanel.Update_FinishedPanel(isWin);
    }

    public void ShowUI_Pause()
    {
        ShowPage(pausePanel, true);
    }

    public void ShowUI_Achievement(bool isShowAchievement)
    {
        ShowPage(achievementPanel, true);
        achievementPanel.UpdateUI_Achievement(isShowAchievement);
    }

    public void ShowUI_ArenaTowerPanel()
    {
        ShowPage(arenaTowerPanel, true);
        arenaTowerPanel.UpdateUI_ArenaTowerManager();
    }

    public void ShowUI_Difficulty()
    {
        ShowPage(difficultyPanel, true);
        difficultyPanel.Init_UI_Difficulty();
    }

    public void ShowUI_Language()
    {
        ShowPage(languagePanel, true);
    }

    public void ShowUI_Store()
    {
        ShowPage(storePanel, true);
        storePanel.Update_Store();
    }

    public void ShowUI_EquipUpgrade()
    {
        ShowPage(equipUpgradepanel, true);
        equipUpgradepanel.Init_EquipUpgradePanel();
    }

    public void ShowUI_HairSaloon()
    {
        ShowPage(hairSaloonPanel, true);
        hairSaloonPanel.Init_HairSaloon();
    }

    public void ShowUI_MonsterLib()
    {
        ShowPage(monsterLibPanel, true);
        monsterLibPanel.Init_MonsterLib();
    }

    public void ShowUI_ItemCrafter()
    {
        ShowPage(itemCrafterPanel, true);
        itemCrafterPanel.Init_ItemCrafter();
    }

    // Opened over the page that asks for it (an item icon, the passive upgrade materials).
    public void ShowUI_ShowItemCraft_Craft(int itemId)
    {
        // Unlike ShowUI_ItemCrafter this skips Init_ItemCrafter and only opens the craft view for
        // one item id.
        itemCrafterPanel.gameObject.SetActive(true);
        itemCrafterPanel.ShowItemCraft_Craft(itemId);
    }

    /// <summary>
    /// Same overlay for a material list string, which is passed on to the crafter unparsed.
    /// </summary>
    public void ShowUI_ShowItemCraft_Craft(string materialListStr)
    {
        itemCrafterPanel.gameObject.SetActive(true);
        itemCrafterPanel.ShowItemCraft_Craft(materialListStr);
    }

    public void ShowUI_Talent()
    {
        ShowPage(talentPanel, true);
        talentPanel.Update_TalentPanel();
    }

    public void ShowUI_RentPet()
    {
        ShowPage(rentPetPanel, true);
        rentPetPanel.Init_UIRentPet();
    }

    public void ShowUI_WishingPool(ActiveObject_Base npc)
    {
        ShowPage(wishingPoolPanel, true);
        wishingPoolPanel.Show_WishingPool(npc);
    }

    public void ShowUI_AdSoul()
    {
        ShowPage(adSoulPanel, true);
        adSoulPanel.UpdateUI_AD_Soul();
    }

    public void ShowUI_PassiveUpgrade()
    {
        ShowPage(passiveUpgradePanel, true);
        passiveUpgradePanel.Update_PassiveUpgradePanel();
    }

    /// <summary>
    /// The callback is handed to the tutorial panel, which decides when to run it.
    /// </summary>
    public void ShowUI_Tutorial(Action callback)
    {
        ShowPage(tutorialPanel, true);
        tutorialPanel.StartTutorial(callback);
    }

    public void ShowUI_TutorialTextFrame(int idx)
    {
        ShowPage(tutorialTextFramePanel, true);
        // Indices 0 to 4 pick texts one to five; any other value, negative ones included, falls to
        // the sixth.
        switch (idx)
        {
            case 0: tutorialTextFramePanel.UpdateUI_TextFrame_Tutorial01(); break;
            case 1: tutorialTextFramePanel.UpdateUI_TextFrame_Tutorial02(); break;
            case 2: tutorialTextFramePanel.UpdateUI_TextFrame_Tutorial03(); break;
            case 3: tutorialTextFramePanel.UpdateUI_TextFrame_Tutorial04(); break;
            case 4: tutorialTextFramePanel.UpdateUI_TextFrame_Tutorial05(); break;
            default: tutorialTextFramePanel.UpdateUI_TextFrame_Tutorial06(); break;
        }
    }

    // The boss intro of a zone event; its animation's end returns to the field.
    public void ShowUI_ShowBoss(StaticData_RoleItem roleData)
    {
        ShowPage(showBossPanel, true);
        showBossPanel.UpdateShowBoss(roleData);
    }

    public void ShowUI_PromotionPack(int showIdx)
    {
        // Shown without HideAll, so the page beneath stays active.
        promotionPackPanel.gameObject.SetActive(true);
        promotionPackPanel.UI_ShowPromotionPack(showIdx);
    }

    /// <summary>
    /// Named unlike the ShowUI_ methods but works as an overlay: activate the panel, then pass it
    /// the product through OnBuyItem.
    /// </summary>
    public void PurchaseItem(StaticData_ProductItem product)
    {
        purchasePanel.gameObject.SetActive(true);
        purchasePanel.OnBuyItem(product);
    }

    public void ShowUI_DataManager()
    {
        dataPanel.gameObject.SetActive(true);
        dataPanel.ShowUploadSaveData();
    }

    // Opened over the cloud save panel that asks for it.
    public void ShowUI_LoginGoogle()
    {
        loginGooglePanel.gameObject.SetActive(true);
        loginGooglePanel.UpdateUI_LoginGoogle();
    }

    /// <summary>
    /// Only activates the hint; no refresh call follows, unlike the other overlays.
    /// </summary>
    public void ShowUI_ShowSaveDataHint()
    {
        saveDataHintPanel.gameObject.SetActive(true);
    }

    public void ShowUI_TestPlayReward()
    {
        testPlayRewardPanel.gameObject.SetActive(true);
        testPlayRewardPanel.ShowTestPlayReward();
    }

    // The wait shown while an ad chest's or item's video plays; it reports a failure after its time-out.
    public void ShowUI_ADLoading(ActiveObject_Base owner)
    {
        adLoadingPanel.gameObject.SetActive(true);
        adLoadingPanel.Init_ADLoading(owner);
    }
}
