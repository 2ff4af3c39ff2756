/*
 * Drives the passive-upgrade screen: a grid of passive cards filtered by the current difficulty,
 * and a confirm panel that lists the next level's material and soul cost and performs the upgrade.
 * UI_PassiveUpgradePanel fills a reusable list of UI_PassiveUpgrade_Item cards from the static
 * passive library, and each card draws itself as locked or unlocked from runtime passive data and
 * toggles a can-upgrade marker. Clicking an unlocked card calls ShowItemUpgradePanel through
 * UIManager to preview that passive at its next level. Upgrading deducts soul and materials,
 * raises the level, saves user data, then refreshes the matching card and plays a star animation.
 * The isEnableBTN flag blocks a second confirm panel while one is open or an animation runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// One passive card, used both in the grid and as the confirm panel's preview; curData lets the
/// panel find the card for a passiveId after an upgrade.
/// </summary>
public class UI_PassiveUpgrade_Item : MonoBehaviour
{
    public Image passiveBGIcon;
    public Image passiveIcon;
    public Text passiveNameText;
    public Text passiveDesText;
    public Text passiveLockDesText;
    public GameObject startGO;

    public StaticData_RolePassiveItem curData;

    /// <summary>
    /// After CheckCanUpgrade this holds only whether the passive is unlocked, not whether it is
    /// affordable.
    /// </summary>
    private bool canUpgrade;
    public Image canUpgradeIcon;

    /// <summary>
    /// Star images in order; each star's parent is its slot, hidden for indexes at or beyond
    /// maxStar, while the star itself shows filled for indexes below the displayed level.
    /// </summary>
    public List<Image> passiveStarList = new List<Image>();

    /// <summary>
    /// isForceShow skips the lock lookup and draws the unlocked layout at the current level.
    /// </summary>
    public void Update_PassiveUpgradeItem(StaticData_RolePassiveItem passiveData, bool isForceShow = false)
    {
        curData = passiveData;
        int level = RuntimeDataManager.passiveData.GetPassiveLevel(passiveData.passiveId);

        if (isForceShow)
        {
            SetItemUnlock(passiveData, level);
        }
        else
        {
            bool isLock = RuntimeDataManager.passiveData.GetPassiveLocked(passiveData.passiveId);
            if (!isLock)
            {
                SetItemUnlock(passiveData, level);
            }
            else
            {
                SetItemLock(passiveData);
            }
        }
    }

    private void SetItemLock(StaticData_RolePassiveItem passiveData)
    {
        string lockName = string.Empty;
        // Masks the name with one '?' per character, so a five-character name shows as '?????';
        // the lock text goes into the main description and the separate lock bubble is hidden.
        for (int i = 0; i < passiveData.passiveName.Length; i++)
        {
            lockName += "?";
        }
        passiveNameText.text = lockName;
        passiveDesText.text = passiveData.passiveLockDes;
        passiveLockDesText.transform.parent.gameObject.SetActive(false);

        // Rarity 0 background and the unknown icon keep a locked card from showing the real reward
        // icon.
        passiveBGIcon.sprite = UIUtils.GetItemBGIconSprite(0);
        passiveIcon.sprite = UIUtils.GetItemIconSprite("equipIcon_unkown");

        startGO.SetActive(false);
    }

    /// <summary>
    /// showLevel picks the description text and the filled stars; the confirm panel passes the next
    /// level here to preview it.
    /// </summary>
    public void SetItemUnlock(StaticData_RolePassiveItem passiveData, int showLevel)
    {
        passiveNameText.text = passiveData.passiveName;
        UIUtils. FitText2(passiveNameText, 42);
        passiveDesText.text = passiveData.GetPassiveDesByLevel(showLevel);
        UIUtils.FitText2(passiveDesText, 21);
       

        // The bubble width follows the text's preferred width capped at 350, with the parent 100
        // wider; a preferred width of 420 gives text 350 and bubble 450.
        if (passiveData.passiveLockDes != null && passiveData.passiveLockDes != "")
        {
            passiveLockDesText.transform.parent.gameObject.SetActive(true);
            passiveLockDesText.text = passiveData.passiveLockDes;
            passiveLockDesText.fontSize = 20;
            float sizeX = passiveLockDesText.preferredWidth;
            if (sizeX > 350)
            {
                sizeX = 350;
            }
            Vector2 textSize = passiveLockDesText.GetComponent<RectTransform>().sizeDelta;
            textSize.x = sizeX;
            passiveLockDesText.GetComponent<RectTransform>().sizeDelta = textSize;
            textSize.x = textSize.x + 100;
            passiveLockDesText.transform.parent.GetComponent<RectTransform>().sizeDelta = textSize;

            UIUtils. FitText2(passiveLockDesText, 20);
        }
        else
        {
            passiveLockDesText.transform.parent.gameObject.SetActive(false);
        }


        // Background rarity and icon come from the loot item that passiveResId points to.
        StaticData_LootItem iconData = StaticDataManager.lootItemLib.GetLootItemById(passiveData.passiveResId);
        passiveBGIcon.sprite = UIUtils.GetItemBGIconSprite(iconData.iconRareLv);

        UIUtils.SetImageLootIcon(passiveIcon, iconData, 77f);
        passiveIcon.SetNativeSize();
        startGO.SetActive(true);

        // Star slots fall into three ranges: filled below showLevel, empty up to maxStar, hidden
        // after. With showLevel 2, maxStar 4 and six slots, slots 0-1 are filled, 2-3 empty, 4-5
        // hidden.
        for (int i = 0; i < Mathf.Min(showLevel, passiveStarList.Count); i++)
        {
            passiveStarList[i].transform.parent.gameObject.SetActive(true);
            passiveStarList[i].gameObject.SetActive(true);
        }

        for (int i = showLevel; i < passiveData.maxStar; i++)
        {
            passiveStarList[i].transform.parent.gameObject.SetActive(true);
            passiveStarList[i].gameObject.SetActive(false);
        }

        for (int i = passiveData.maxStar; i < passiveStarList.Count; i++)
        {
            passiveStarList[i].transform.parent.gameObject.SetActive(false);
        }

    }

    public void Dispose_PassiveUpgrade_Item()
    {
        // Clearing curData keeps a hidden or closed card from matching in the panel's post-upgrade
        // refresh, which skips null data.
        curData = null;
    }

    /// <summary>
    /// Opens the confirm panel only when the last CheckCanUpgrade found the passive unlocked;
    /// otherwise plays the error sound.
    /// </summary>
    public void OnBTNCalback_ConfirmUpgrade()
    {

        if (canUpgrade)
        {
            UIManager.instance.passiveUpgradePanel.ShowItemUpgradePanel(curData);
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
        }
        else
        {
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
        }
        
    }

    /// <summary>
    /// Shows the can-upgrade icon only when the passive is unlocked, below maxStar, and the player
    /// holds every listed material and enough soul for the next level.
    /// </summary>
    public void CheckCanUpgrade()
    {
        bool isLocked = RuntimeDataManager.passiveData.GetPassiveLocked(curData.passiveId);

        if (isLocked)
        {
            canUpgrade = false;
        }
        else
        {
            canUpgrade = true;
            int curLevel = RuntimeDataManager.passiveData.GetPassiveLevel(curData.passiveId);
            if (curLevel >= curData.maxStar)
            {
                canUpgrade = false;
            }
            else
            {
                // Cost lists are indexed by the current level, so level 0 reads the cost of
                // reaching level 1. Each entry is 'id:count', so '1001:3' needs three of item
                // 1001.
                string materialStr = curData.upgradeMaterialList[curLevel];
                string[] materialList = DataUtils.SplitStringToStringList(materialStr);

                for (int i = 0; i < materialList.Length; i++)
                {
                    string[] itemIdNum = materialList[i].Split(':');
                    int itemId = Fun.GetInt(itemIdNum[0]);
                    int itemNum = Fun.GetInt(itemIdNum[1]);

                    int curHave = RuntimeDataManager.resouceItemData.GetResourceCount(itemId);
                    if (curHave < itemNum)
                    {
                        canUpgrade = false;
                    }
                }

                if (CombatFieldInfo.instance.mainPlayer.soul < curData.upgradePriceList[curLevel])
                {
                    canUpgrade = false;
                }
            }
        }

        canUpgradeIcon.gameObject.SetActive(canUpgrade);
        // The icon reflects affordability, but the stored flag is reset to the unlock state alone,
        // so an unlocked card still opens the confirm panel, which runs its own cost check.
        canUpgrade = !isLocked;
    }
}


public class UI_PassiveUpgradePanel : MonoBehaviour
{
    public Transform passiveItemRoot;
    public UI_PassiveUpgrade_Item passiveItemPrefab;
    public List<UI_PassiveUpgrade_Item> passiveItemList;

    public GameObject passiveUpgradeConfirmPanel;
    public UI_PassiveUpgrade_Item upgradeConfirmItem;
    public Transform itemIconRoot;
    public Text upgradePriceText;
    public GameObject passiveUpgradeBTN;
    public Text designerText;
    public Text maxLevelText;
    /// <summary>
    /// False while the confirm panel is open or a star animation plays; ShowItemUpgradePanel
    /// ignores card clicks then unless forced.
    /// </summary>
    private bool isEnableBTN;
    public Text hintText;
    private List<UI_LootItemIcon> upgradeItems = new List<UI_LootItemIcon>();

    /// <summary>
    /// Whether the previewed upgrade is below max level and affordable; set by ShowItemUpgradePanel
    /// and read by BTNCallback_OnUpgrade.
    /// </summary>
    private bool canUpgrade;
    public StaticData_RolePassiveItem curPassiveData;

    /// <summary>
    /// True when soul alone falls short, so a refused upgrade opens the store as well as sounding
    /// the error.
    /// </summary>
    bool isShortSoul;
    private void Awake()
    {
        UI_PassiveUpgrade_Item item = null;
        // Prebuilds 30 cards so the first 30 shown passives reuse existing cards instead of
        // instantiating during Update_PassiveUpgradePanel.
        for (int i = 0; i < 30; i++)
        {

            item = GameObject.Instantiate(passiveItemPrefab);
            item.transform.SetParent(passiveItemRoot);
            item.transform.localScale = Vector3.one;
            passiveItemList.Add(item);
        }
    }

    private void OnDisable()
    {
        // Hides every card so the next refresh shows only the cards it fills again.
        for (int i = 0; i < passiveItemList.Count; i++)
        {
            passiveItemList[i].Dispose_PassiveUpgrade_Item();
            passiveItemList[i].gameObject.SetActive(false);
        }
        upgradeConfirmItem.Dispose_PassiveUpgrade_Item();
    }

    public void Update_PassiveUpgradePanel()
    {
        int showItemCount = 0;
        EnumDefine.ENUM_Difficuty curDif = RuntimeDataManager.worldData.curDifficuty;
        // Cards are filled in library order, reusing pooled ones first and instantiating more when
        // the pool runs out; a difficulty other than Normal or Hard matches no passive.
        for (int i = 0; i < StaticDataManager.passiveLib.passiveList.Length; i++)
        {
            StaticData_RolePassiveItem data = StaticDataManager.passiveLib.passiveList[i];

            if (curDif == EnumDefine.ENUM_Difficuty.E_Normal && data.isItemPassive_Normal
                   || curDif == EnumDefine.ENUM_Difficuty.E_Hard && data.isItemPassive_Hard)
            {
                UI_PassiveUpgrade_Item item = null;
                if (showItemCount < passiveItemList.Count)
                {
                    item = passiveItemList[showItemCount];
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item = GameObject.Instantiate(passiveItemPrefab);
                    item.transform.SetParent(passiveItemRoot);
                    item.transform.localScale = Vector3.one;
                    passiveItemList.Add(item);
                }
                showItemCount++;

                item.Update_PassiveUpgradeItem(data);
                item.CheckCanUpgrade();
            }
        }

        // Two cards per row, 230 high each plus 40 padding, never below 842: seven cards give four
        // rows and 960, five cards give three rows, 730, raised to 842.
        passiveItemRoot.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1312, Mathf.Max(842, ((showItemCount % 2 == 0) ? showItemCount / 2 : showItemCount / 2 + 1) * 230 + 40));
        // Re-enables card clicks whatever state a previous confirm panel left behind.
        isEnableBTN = true;
        UIUtils.FitText2(hintText, 48);
    }

    public void BTNCallback_OnClose()
    {
        // Returns to the combat field, restores player input, then refreshes the red dot on the
        // first passive-upgrade object in the current zone.
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
        //关闭时去刷新一下那个点
        for(int i = 0;i<CombatFieldInfo.instance.curZone.activeObjectList.Count;i++)
        {
            if(CombatFieldInfo.instance.curZone.activeObjectList[i] is ActiveObject_PassiveUpgrade)
            {
                CombatFieldInfo.instance.curZone.activeObjectList[i].GetComponent<ActiveObject_PassiveUpgrade>().RecheckRedDot();
                break;
            }
        }
    }

    /// <summary>
    /// Builds the confirm panel for one passive: preview at the next level, designer credit,
    /// material icons, soul cost, and the canUpgrade and isShortSoul flags. isForce bypasses the
    /// isEnableBTN gate.
    /// </summary>
    public void ShowItemUpgradePanel(StaticData_RolePassiveItem passiveData, bool isForce = false)
    {
        if (!isEnableBTN && !isForce)
        {
            return;
        }

        isEnableBTN = false;

        curPassiveData = passiveData;

        // Returns the previous preview's material icons to the pool before building new ones, so
        // icons don't pile up under itemIconRoot.
        for (int i = 0; i < upgradeItems.Count; i++)
        {
            ObjectPool.instance.RecycleObject(upgradeItems[i].transform);
        }
        upgradeItems.Clear();

        passiveUpgradeConfirmPanel.gameObject.SetActive(true);
        int level = RuntimeDataManager.passiveData.GetPassiveLevel(passiveData.passiveId);
        // Previews one level ahead, capped at maxStar: level 1 of 3 previews 2, level 3 of 3 stays
        // at 3.
        int showlevel = Mathf.Min(level + 1, passiveData.maxStar);
        upgradeConfirmItem.SetItemUnlock(passiveData, showlevel);

        if (string.IsNullOrEmpty(passiveData.passiveDesigner))
        {
            designerText.text = string.Empty;
        }
        else
        {
            designerText.text = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_passiveDesigner"), passiveData.passiveDesigner);
        }


        canUpgrade = true;
        // At max level the upgrade button and price are hidden and the max-level label shown; no
        // cost list is read, since there is no entry for this level.
        if (level >= passiveData.maxStar)
        {
            passiveUpgradeBTN.gameObject.SetActive(false);
            upgradePriceText.transform.parent.gameObject.SetActive(false);
            maxLevelText.gameObject.SetActive(true);
            canUpgrade = false;
        }
        else
        {
            passiveUpgradeBTN.gameObject.SetActive(true);
            upgradePriceText.transform.parent.gameObject.SetActive(true);
            maxLevelText.gameObject.SetActive(false);
            string materialStr = passiveData.upgradeMaterialList[level];
            string[] materialList = DataUtils.SplitStringToStringList(materialStr);

            for (int i = 0; i < materialList.Length; i++)
            {
                string[] itemIdNum = materialList[i].Split(':');
                int itemId = Fun.GetInt(itemIdNum[0]);
                int itemNum = Fun.GetInt(itemIdNum[1]);

                UI_LootItemIcon item = UIUtils.GetLootItem();
                item.UpdateLootItem(itemId, true, itemNum);
                upgradeItems.Add(item);
                item.transform.SetParent(itemIconRoot);
                item.transform.localScale = Vector3.one;

                // Every material icon is listed even when short, but any shortage clears
                // canUpgrade.
                int curHave = RuntimeDataManager.resouceItemData.GetResourceCount(itemId);
                if (curHave < itemNum)
                {
                    canUpgrade = false;
                }
            }

            // Shows soul as 'have/cost', colored red when the player has less than the cost.
            upgradePriceText.text = CombatFieldInfo.instance.mainPlayer.soul + "/" + passiveData.upgradePriceList[level].ToString();
            upgradePriceText.color = (CombatFieldInfo.instance.mainPlayer.soul < passiveData.upgradePriceList[level]) ? Color.red : Color.white;
            if (CombatFieldInfo.instance.mainPlayer.soul < passiveData.upgradePriceList[level])
            {
                canUpgrade = false;
            }
            isShortSoul = (CombatFieldInfo.instance.mainPlayer.soul < passiveData.upgradePriceList[level]);
        }
    }

    public void BTNCallback_OnCloseUpgradePanel()
    {
        passiveUpgradeConfirmPanel.gameObject.SetActive(false);
        upgradeConfirmItem.Dispose_PassiveUpgrade_Item();
        isEnableBTN = true;
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }

    /// <summary>
    /// Performs the upgrade previewed by ShowItemUpgradePanel; when refused, a soul shortage also
    /// opens the store.
    /// </summary>
    public void BTNCallback_OnUpgrade()
    {
        if (!canUpgrade)
        {
            if (isShortSoul)
            {
                UIManager.instance.ShowUI_Store();
            }
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
            return;
        }

        // level is read before Passive_LevelUp, so it indexes the cost just paid and the star that
        // becomes lit: going from level 2 to 3 lights star index 2.
        int level = RuntimeDataManager.passiveData.GetPassiveLevel(curPassiveData.passiveId);

        int curSoul = CombatFieldInfo.instance.mainPlayer.soul;
        int costSoul = curPassiveData.upgradePriceList[level];
        // Soul never drops below zero; the new value is written to both the player and world data.
        curSoul = Mathf.Max(0, curSoul - costSoul);
        CombatFieldInfo.instance.mainPlayer.SetSoul(curSoul);
        RuntimeDataManager.worldData.SetCurSoul(curSoul);

        string materialStr = curPassiveData.upgradeMaterialList[level];
        string[] materialList = DataUtils.SplitStringToStringList(materialStr);

        List<Vec2> resourceList = new List<Vec2>();
        for (int i = 0; i < materialList.Length; i++)
        {
            string[] itemIdNum = materialList[i].Split(':');
            int itemId = Fun.GetInt(itemIdNum[0]);
            int itemNum = Fun.GetInt(itemIdNum[1]);
            // Materials are removed by passing negative counts to AddResource.
            resourceList.Add(new Vec2(itemId, -itemNum));
        }
        RuntimeDataManager.resouceItemData.AddResource(resourceList);

        RuntimeDataManager.passiveData.Passive_LevelUp(curPassiveData.passiveId);
        RuntimeDataManager.UpdateUserData(false, true, false, true);

        for (int i = 0; i < passiveItemList.Count; i++)
        {
            // Matches the card by passiveId; cleared cards have null data and are skipped.
            if (passiveItemList[i].curData != null && passiveItemList[i].curData.passiveId == curPassiveData.passiveId)
            {
                passiveItemList[i].passiveStarList[level].gameObject.SetActive(true);
                // The star is lit before the card redraws, and the coroutine runs on this panel,
                // so it animates even after the confirm panel closes.
                StartCoroutine(Do_PlayStarAnimAtIdx(passiveItemList[i].passiveStarList[level].transform, passiveItemList[i].transform));
                passiveItemList[i].Update_PassiveUpgradeItem(curPassiveData);
                passiveItemList[i].CheckCanUpgrade();
            }
        }

        passiveUpgradeConfirmPanel.gameObject.SetActive(false);
        upgradeConfirmItem.Dispose_PassiveUpgrade_Item();

        // Reports the soul spent under a key built from the passive id followed by the new level.
        TalkingDataUtils.SendData_CostSoul("passiveUpgrade_" + curPassiveData.passiveId +  (level +1).ToString(), costSoul,1);
    }

    /// <summary>
    /// Shrinks the star from 10x to 1x, spawns a finish effect once it reaches 2x, then shakes the
    /// card; card clicks stay blocked until the shake ends.
    /// </summary>
    private IEnumerator Do_PlayStarAnimAtIdx(Transform star, Transform starPanel)
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_CraftEquip_success");
        isEnableBTN = false; 

        float scale = 10;
        star.localScale = Vector3.one * scale;
        bool dostarEffect = false;
        while (scale > 1)
        {
            // Scale drops at 10/0.3 per second, so going from 10 to 1 takes about 0.27 seconds.
            scale -= TimeManager.deltaTime * (10 / 0.3f);
            star.transform.localScale = Vector3.one * scale;
            if (scale <= 2 && !dostarEffect)
            {
                Transform effectTrans = ObjectPool.instance.GetObjectByResPath("Effects/UI/Effect_UI_Star_Finish");
                if (effectTrans != null)
                {
                    effectTrans.parent = star;
                    effectTrans.transform.localPosition = Vector3.zero;
                    effectTrans.transform.localScale = Vector3.one;
                }
                dostarEffect = true;
            }
            yield return null;
        }

        star.transform.localScale = Vector3.one;
        float shakingDuration = 0.2f;
        while (shakingDuration > 0)
        {
            // Random tilt within ±5 degrees, scaled down linearly as the 0.2-second shake runs
            // out.
            starPanel.localEulerAngles = new Vector3(0, 0, Random.Range(-5f, 5f) * (shakingDuration / 0.2f));
            shakingDuration -= TimeManager.deltaTime;
            yield return null;
        }
        // Resets the tilt, since the last random angle would otherwise remain.
        starPanel.localEulerAngles = Vector3.zero;


        isEnableBTN = true;
    }

    public void OnBTNCallback_OnCraft()
    {
        // Opens the craft view with the material list for the current level, the same list the
        // confirm panel shows.
        int level = RuntimeDataManager.passiveData.GetPassiveLevel(curPassiveData.passiveId);
        UIManager.instance.ShowUI_ShowItemCraft_Craft(curPassiveData.upgradeMaterialList[level]);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }
}
