/*
 * Fills one equipment card in the upgrade screen from static equipment data and the player's
 * runtime state. Update_EquipUpgradeItem first recycles the previous enchant rows, records the
 * item in curData and hides every drop-place marker. It then draws either a masked locked view (no
 * stats, skill or stars) or a full unlocked view. The unlocked view reads stats at a target level
 * and compares them with a source level, so the same card can show a plain item or an upgrade
 * preview with coloured deltas. CheckCanUpgrade and the confirm button read curData, so an update
 * must run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_EquipUpgrade_Item : MonoBehaviour
{
    public Image equipBGIcon;
    public Image equipIcon;
    public Text equipNameText;
    public Text equipDesText;
    public Text comefromDesText;
    public Image[] lootDropPlaceList;
    public Image lockIcon;
    /// <summary>
    /// One star image per level; the first tarLevel entries are shown and the rest are hidden.
    /// </summary>
    public List<Image> levelStarList = new List<Image>();

    public GameObject attrGo;
    public Text speedText;
    public Text hpText;
    public Text atkText;
    public Text defText;
    public Text critText;
    public Text cdText;
    public Text speedAddText;
    public Text hpAddText;
    public Text atkAddText;
    public Text defAddText;
    public Text critAddText;
    public Text cdAddText;
    public GameObject skillGo;
    public Image skillIcon;
    public Text skillNameText;
    public Text skillDesText;
    public GameObject dropPlaceGo;
    public GameObject starsGO;

    /// <summary>
    /// Enchant rows taken from ObjectPool for the item now shown; Dispose_EquipUpgradeItem hands
    /// them back to the pool and empties the list.
    /// </summary>
    List<UI_EquipmentItem_Enchant> enchantList = new List<UI_EquipmentItem_Enchant>();
    public Transform enchantRoot;

    /// <summary>
    /// Item last drawn by Update_EquipUpgradeItem; set to null by Dispose_EquipUpgradeItem.
    /// </summary>
    public StaticData_EquipItem curData;
    /// <summary>
    /// Result of the last CheckCanUpgrade call, mirrored by canUpgradeIcon.
    /// </summary>
    public bool canUpgrade;
    public Image canUpgradeIcon;

    /// <summary>
    /// Colour for a stat whose value is nonzero and does not change between source and target
    /// level.
    /// </summary>
    public static Color valueColor = new Color(77f / 255f, 47f / 255f, 13f / 255f);

    /// <summary>
    /// Fallback font sizes, replaced in Awake by the sizes set on the Text components.
    /// </summary>
    private int nameSize = 48;
    private int skillNameSize = 24;

    /// <summary>
    /// Caches the designed font sizes; each refresh restores them before calling FitText, so
    /// fitting starts from the designed size rather than from whatever size the previous refresh
    /// left.
    /// </summary>
    void Awake()
    {
        if (equipNameText != null)
        {
            nameSize = equipNameText.fontSize;
        }

        if (skillNameText != null)
        {
            skillNameSize = skillNameText.fontSize;
        }
    }

    /// <summary>
    /// Plain display at the player's current level: source and target are the same level, so every
    /// stat delta is zero, no delta label appears and no enchant rows are built.
    /// </summary>
    public void Update_EquipUpgradeItem(StaticData_EquipItem equipData, bool isForceShow = false)
    {
        int curLevel = RuntimeDataManager.equipData.GetEquipLevel(equipData.equipId);
        Update_EquipUpgradeItem(equipData, curLevel, curLevel, string.Empty, isForceShow);
    }

    /// <summary>
    /// srcLevel and tarLevel index the per-level stat arrays and must be within their bounds;
    /// tarLevel also sets the star count and picks the skill entry. A non-empty enchantStr adds one
    /// row per attribute enchantment.
    /// </summary>
    public void Update_EquipUpgradeItem(StaticData_EquipItem equipData, int srcLevel, int tarLevel, string enchantStr = "", bool isForceShow = false)
    {
        // Recycle the previous item's rows first; otherwise pooled rows would pile up under
        // enchantRoot on every refresh.
        Dispose_EquipUpgradeItem();

        curData = equipData;

        // All drop-place markers start hidden; the unlocked view turns on the ones the item spawns
        // at, and the locked view leaves them off.
        for (int i = 0; i < lootDropPlaceList.Length; i++)
        {
            lootDropPlaceList[i].gameObject.SetActive(false);
        }

        // The masked view is used only when the equipment is locked, the combat-field data does
        // not report it unlocked, and the caller did not pass isForceShow = true.
        if (RuntimeDataManager.equipData.GetEquipLocked(equipData.equipId) && !isForceShow)
        {
            if (RuntimeDataManager.combatFieldData.GetEquipUnlocked(equipData.equipId))
            {
                SetItemUnlock(equipData, srcLevel, tarLevel, enchantStr);
            }
            else
            {
                SetItemLock(equipData);
            }
        }
        else
        {
            SetItemUnlock(equipData, srcLevel, tarLevel, enchantStr);
        }
    }

    /// <summary>
    /// Clears curData and returns every enchant row to the pool, leaving the card with no item.
    /// </summary>
    public void Dispose_EquipUpgradeItem()
    {
        curData = null;

        for (int i = 0; i < enchantList.Count; ++i)
        {
            ObjectPool.instance.RecycleObject(enchantList[i].transform);
        }
        enchantList.Clear();
    }

    /// <summary>
    /// Draws an equipment the player does not have: stats, skill, stars, drop places and origin
    /// text are hidden, and only the icon, the masked name and the lock hint remain.
    /// </summary>
    void SetItemLock(StaticData_EquipItem equipData)
    {
        if (attrGo != null)
        {
            attrGo.SetActive(false);
        }
        skillGo.SetActive(false);
        starsGO.SetActive(false);

        if (dropPlaceGo != null)
        {
            dropPlaceGo.SetActive(false);
        }

        string name = string.Empty;

        // One '?' per character of the real name, e.g. a 5-character name becomes "?????", so the
        // length shows but not the text.
        for (int i = 0; i < equipData.equipName.Length; i++)
        {
            name += "?";
        }

        equipNameText.text = name;
        equipNameText.fontSize = nameSize;
        equipDesText.text = equipData.lockDes;

        // Scrolling is switched off in the locked view whatever the hint length.
        if (equipDesText.GetComponentInParent<ScrollRect>() != null)
        {
            equipDesText.GetComponentInParent<ScrollRect>().enabled = false;
        }

        if (comefromDesText != null)
        {
            comefromDesText.gameObject.SetActive(false);
        }

        equipBGIcon.sprite = UIUtils.GetItemBGIconSprite(0);

        // The icon and the rarity background come from the loot item linked by itemId.
        StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(equipData.itemId);

        equipBGIcon.sprite = UIUtils.GetItemBGIconSprite(lootItemData.iconRareLv);
        equipIcon.sprite = UIUtils.GetItemIconSprite(lootItemData.iconName);

        if (lockIcon)
        {
            lockIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Draws full details. Values, stars and skill are read at tarLevel, while the stat deltas
    /// compare tarLevel with srcLevel.
    /// </summary>
    void SetItemUnlock(StaticData_EquipItem equipData, int srcLevel, int tarLevel, string enchantStr)
    {
        int curLevel = tarLevel;

        StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(equipData.itemId);

        equipBGIcon.sprite = UIUtils.GetItemBGIconSprite(lootItemData.iconRareLv);
        equipIcon.sprite = UIUtils.GetItemIconSprite(lootItemData.iconName);

        equipNameText.text = equipData.equipName;
        equipNameText.fontSize = nameSize;
        UIUtils.FitText(equipNameText);

        equipDesText.text = equipData.equipDes;
        // Moves the description content back to the top so a scroll position left by the previous
        // item does not carry over.
        equipDesText.transform.parent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        // Text taller than 75 units gets a scrolling viewport, and its content panel is resized to
        // 1.1 × the preferred height, e.g. 100 becomes 110. Shorter text turns scrolling off and
        // keeps the panel size it already has.
        if (equipDesText.preferredHeight > 75f)
        {
            if (equipDesText.GetComponentInParent<ScrollRect>() != null)
            {
                equipDesText.GetComponentInParent<ScrollRect>().enabled = true;
            }

            Vector2 desTextTransDelta = equipDesText.transform.parent.GetComponent<RectTransform>().sizeDelta;
            desTextTransDelta.y = equipDesText.preferredHeight * 1.1f;
            equipDesText.transform.parent.GetComponent<RectTransform>().sizeDelta = desTextTransDelta;
        }
        else
        {
            if (equipDesText.GetComponentInParent<ScrollRect>() != null)
            {
                equipDesText.GetComponentInParent<ScrollRect>().enabled = false;
            }
        }

        // In the unlocked view the lock hint is shown in the separate origin text instead of the
        // description.
        if (comefromDesText != null)
        {
            comefromDesText.gameObject.SetActive(true);
            comefromDesText.text = equipData.lockDes;
            UIUtils.FitText(comefromDesText);
        }

        if (lockIcon)
        {
            lockIcon.gameObject.SetActive(false);
        }

        if (dropPlaceGo != null)
        {
            dropPlaceGo.gameObject.SetActive(false);
        }
        // equipSpawnLevel holds 1-based positions; each one turns on marker spawnLevel − 1, e.g.
        // level 3 shows lootDropPlaceList[2].
        for (int i = 0; i < equipData.equipSpawnLevel.Length; i++)
        {
            if (i < lootDropPlaceList.Length)
            {
                lootDropPlaceList[(equipData.equipSpawnLevel[i] - 1)].gameObject.SetActive(true);
            }
        }

        // The enchant container is visible only when there is something to list.
        enchantRoot.gameObject.SetActive(!string.IsNullOrEmpty(enchantStr));

        if (!string.IsNullOrEmpty(enchantStr))
        {
            // Each entry has the form KIND:NAME:VALUE separated by ':'. Only ATTR entries produce
            // a row; PASSIVE entries and unknown kinds are skipped.
            string[] enchantStrList = DataUtils.SplitStringToStringList(enchantStr);

            for (int i = 0; i < enchantStrList.Length; i++)
            {
                string[] enchantDataStr = enchantStrList[i].Split(':');

                if (enchantDataStr[0] == "ATTR")
                {
                    // Enum.Parse throws when NAME is not a member of the attribute enum, which
                    // aborts the rest of this refresh.
                    EnumDefine.ENUM_CombatFieldAttrType eType = (EnumDefine.ENUM_CombatFieldAttrType)System.Enum.Parse(typeof(EnumDefine.ENUM_CombatFieldAttrType), enchantDataStr[1]);

                    // SetParent keeps world scale by default, which can change localScale, so the
                    // scale is set back to one after reparenting.
                    UI_EquipmentItem_Enchant enchantItem = ObjectPool.instance.GetObjectByResPath("UI/EquipUpgrade/equipment_Enchant", false).GetComponent<UI_EquipmentItem_Enchant>();//Enchant（附魔） => 属性：内容
                    enchantItem.transform.SetParent(enchantRoot);
                    enchantItem.transform.localScale = Vector3.one;
                    // The sign is dropped, so "ATTR:E_BaseATK:-5" shows as 5.
                    int iValue = Mathf.Abs(Fun.GetInt(enchantDataStr[2]));

                    enchantItem.UpdateEnchantItem(eType, iValue);
                    enchantList.Add(enchantItem);
                }
                else if (enchantDataStr[0] == "PASSIVE")
                {
                    //被动技能的话 暂时只有眩晕的 暂时不做真正的数值 UI直接硬编码就行
                }
            }
        }

        starsGO.SetActive(true);

        // Stars fill by level: at level 3 the first three are on and the others off.
        for (int i = 0; i < levelStarList.Count; i++)
        {
            levelStarList[i].gameObject.SetActive(i < curLevel);
        }

        // Every stat follows one scheme. The value shown is at tarLevel, and diff = value at
        // tarLevel − value at srcLevel. A nonzero diff colours the value green for a rise or red
        // for a drop and shows a signed delta label. A zero diff hides the label and colours the
        // value white when it is 0, otherwise valueColor. E.g. attack 10 at srcLevel and 14 at
        // tarLevel shows 14 in green with "+4"; going from 14 to 10 shows 10 in red with "-4".
        if (attrGo != null)
        {
            attrGo.SetActive(true);

            int diff = equipData.baseSpeed[tarLevel] - equipData.baseSpeed[srcLevel];

            speedText.text = string.Empty+equipData.baseSpeed[curLevel];
            speedText.color = diff == 0 ? (equipData.baseSpeed[tarLevel] == 0 ? Color.white : valueColor) : (diff > 0 ? Color.green : Color.red);
            speedAddText.gameObject.SetActive(diff != 0);
            speedAddText.text = (diff > 0 ? "+" : string.Empty) + diff;
            speedAddText.color = (diff > 0 ? Color.green : Color.red);

            diff = equipData.baseHP[tarLevel] - equipData.baseHP[srcLevel];

            hpText.text = string.Empty + equipData.baseHP[curLevel];
            hpText.color = diff == 0 ? (equipData.baseHP[tarLevel] == 0 ? Color.white : valueColor) : (diff > 0 ? Color.green : Color.red);
            hpAddText.gameObject.SetActive(diff != 0);
            hpAddText.text = (diff > 0 ? "+" : string.Empty) + diff;
            hpAddText.color = (diff > 0 ? Color.green : Color.red);

            diff = equipData.baseAtk[tarLevel] - equipData.baseAtk[srcLevel];
            atkText.text = string.Empty+equipData.baseAtk[curLevel];
            atkText.color = diff == 0 ? (equipData.baseAtk[tarLevel] == 0 ? Color.white : valueColor) : (diff > 0 ? Color.green : Color.red);
            atkAddText.gameObject.SetActive(diff != 0);
            atkAddText.text = (diff > 0 ? "+" : string.Empty) + diff;
            atkAddText.color = (diff > 0 ? Color.green : Color.red);

            diff = equipData.baseDef[tarLevel] - equipData.baseDef[srcLevel];
            defText.text = string.Empty + equipData.baseDef[curLevel];
            defText.color = diff == 0 ? (equipData.baseDef[tarLevel] == 0 ? Color.white : valueColor) : (diff > 0 ? Color.green : Color.red);
            defAddText.gameObject.SetActive(diff != 0);
            defAddText.text = (diff > 0 ? "+" : string.Empty) + diff;
            defAddText.color = (diff > 0 ? Color.green : Color.red);

            diff = equipData.baseCrit[tarLevel] - equipData.baseCrit[srcLevel];
            critText.text = string.Empty + equipData.baseCrit[curLevel];
            critText.color = diff == 0 ? (equipData.baseCrit[tarLevel] == 0 ? Color.white : valueColor) : (diff > 0 ? Color.green : Color.red);
            critAddText.gameObject.SetActive(diff != 0);
            critAddText.text = (diff > 0 ? "+" : string.Empty) + diff;
            critAddText.color = (diff > 0 ? Color.green : Color.red);

            diff = equipData.baseCooldown[tarLevel] - equipData.baseCooldown[srcLevel];
            cdText.text = string.Empty + equipData.baseCooldown[curLevel];
            cdText.color = diff == 0 ? (equipData.baseCooldown[tarLevel] == 0 ? Color.white : valueColor) : (diff > 0 ? Color.green : Color.red);
            cdAddText.gameObject.SetActive(diff != 0);
            cdAddText.text = (diff > 0 ? "+" : string.Empty) + diff;
            cdAddText.color = (diff > 0 ? Color.green : Color.red);
        }

        // Armor has no skill, so the skill panel is hidden and skillDataList is never read for it.
        skillGo.SetActive(equipData.equipType != EnumDefine.ENUM_EquipType.E_Armor);
        if (equipData.equipType != EnumDefine.ENUM_EquipType.E_Armor)
        {
            // skillDataList is indexed by level like the stat arrays. A null entry shows "NONE"
            // with an empty description and leaves the previous icon in place.
            StaticData_SkillItem skillData = equipData.skillDataList[curLevel];
            if (skillData != null)
            {
                skillNameText.text = skillData.skillName;
                skillNameText.fontSize = skillNameSize;
                UIUtils.FitText(skillNameText);

                skillDesText.text = skillData.skillDes;
                skillDesText.transform.parent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

                // Uses the same 75-unit threshold and 1.1× resize as the equipment description.
                if (skillDesText.preferredHeight > 75f)
                {
                    if (skillDesText.GetComponentInParent<ScrollRect>() != null)
                    {
                        skillDesText.GetComponentInParent<ScrollRect>().enabled = true;
                    }

                    Vector2 skillDesTextSizeDelta = skillDesText.transform.parent.GetComponent<RectTransform>().sizeDelta;
                    skillDesTextSizeDelta.y = skillDesText.preferredHeight * 1.1f;
                    skillDesText.transform.parent.GetComponent<RectTransform>().sizeDelta = skillDesTextSizeDelta;
                }
                else
                {
                    if (skillDesText.GetComponentInParent<ScrollRect>() != null)
                    {
                        skillDesText.GetComponentInParent<ScrollRect>().enabled = false;
                    }
                }

                skillIcon.sprite = UIUtils.GetSkillIconSprite(skillData.skillIcon);
            }
            else
            {
                skillNameText.text = "NONE";
                skillDesText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Opens the upgrade confirmation for the item the card last showed, passing curData as it
    /// stands.
    /// </summary>
    public void BTNCallback_ShowUpgradeConfirm()
    {
        UIManager.instance.equipUpgradepanel.ShowEquipUpgradeConfirm(curData);

        // play sound effect.
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
    }

    /// <summary>
    /// Reads curData, so an update must have run first. The item can upgrade only when it is not
    /// locked, its level is below the level cap − 1, and the bag holds enough of every material
    /// needed at the current level.
    /// </summary>
    public void CheckCanUpgrade()
    {
        bool isLocked = RuntimeDataManager.equipData.GetEquipLocked(curData.equipId);
        if (isLocked)
        {
            canUpgrade = false;
        }
        else
        {
            canUpgrade = true;
            int curLevel = RuntimeDataManager.equipData.GetEquipLevel(curData.equipId);
            if (curLevel >= Config.EQUIPMENT_UPGRADELEVEL_CAP - 1)
            {
                canUpgrade = false;
            }
            else
            {
                // upgradeMaterialList[curLevel] lists id:count entries for the step up from
                // curLevel. E.g. an entry asking for 3 of an item when the bag holds 2 sets
                // canUpgrade to false. The loop does not stop early, but any shortfall leaves the
                // result false.
                string material = curData.upgradeMaterialList[curLevel];
                string[] materialArray = DataUtils.SplitStringToStringList(material);

                for (int j = 0; j < materialArray.Length; j++)
                {
                    string[] resourceItemStr = materialArray[j].Split(':');

                    int resourceItemId = Fun.GetInt(resourceItemStr[0]);
                    int resourceItemCount = Fun.GetInt(resourceItemStr[1]);

                    int bagCount = RuntimeDataManager.resouceItemData.GetResourceCount(resourceItemId);
                    if (bagCount < resourceItemCount)
                    {
                        canUpgrade = false;
                    }
                }
            }
        }

        canUpgradeIcon.gameObject.SetActive(canUpgrade);
    }
}
