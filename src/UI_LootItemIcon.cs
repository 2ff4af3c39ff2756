/*
 * Fills a pooled loot-item icon. Three update variants load the item's static data, set the icon
 * and name, and grow the name box to fit. They differ only in the count text: the stored amount,
 * stored over needed (red when short), or a given number. When crafting is allowed, a red dot
 * shows whether the player's soul and stored items meet the item's C entries, and the icon's
 * button then opens the craft view for curItemId.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LootItemIcon : MonoBehaviour
{
    public Image icon;
    public Text nameText;
    public Text storageCountText;
    public Image redDot;

    public int curItemId;
    /// <summary>
    /// Set by each update, and gates OnBTNCallback_ShowCraft.
    /// </summary>
    bool canShowCraft = false;
    /// <summary>
    /// Virtual, unlike the other two variants, so a subclass can replace this one.
    /// </summary>
    public virtual void UpdateLootItem(int itemId, bool showCount, bool showCraft = false)
    {
        curItemId = itemId;
        StaticData_LootItem itemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
        UIUtils.SetImageLootIcon(icon, itemData, 80, 1.0f);
        nameText.text = itemData.itemName;
        Vector2 vec = nameText.rectTransform.sizeDelta;
        // The name box is at least 40 high, and its parent is 15 taller with a floor of 60:
        // preferred height 70 gives 70 and 85, while 30 gives 40 and 60.
        vec.y = Mathf.Max(40, nameText.preferredHeight);
        Debug.Log(nameText.text + " :: " + nameText.preferredHeight);
        nameText.rectTransform.sizeDelta = vec;

        vec = nameText.transform.parent.GetComponent<RectTransform>().sizeDelta;
        vec.y = Mathf.Max(60, nameText.preferredHeight + 15);
        nameText.transform.parent.GetComponent<RectTransform>().sizeDelta = vec;

        storageCountText.gameObject.SetActive(showCount);
        // Reset to white, since the needed-count variant may have turned this pooled text red.
        storageCountText.color = Color.white;

        storageCountText.text = string.Empty + RuntimeDataManager.resouceItemData.GetResourceCount(itemId);

        redDot.gameObject.SetActive(false);

        canShowCraft = showCraft;

        if (showCraft)
        {
            CheckShowRedDot(itemData);
        }
        else
        {
            if (redDot != null)
            {
                redDot.gameObject.SetActive(false);

            }
        }

    }

    public void UpdateLootItem(int itemId, bool showCount, int needCount, bool showCraft = false)
    {
        curItemId = itemId;
        StaticData_LootItem itemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
        UIUtils.SetImageLootIcon(icon, itemData, 80, 1.0f);
        nameText.text = itemData.itemName;
        Vector2 vec = nameText.rectTransform.sizeDelta;
        vec.y = Mathf.Max(40, nameText.preferredHeight);
        Debug.Log(nameText.text + " :: " + nameText.preferredHeight);
        nameText.rectTransform.sizeDelta = vec;

        vec = nameText.transform.parent.GetComponent<RectTransform>().sizeDelta;
        vec.y = Mathf.Max(60, nameText.preferredHeight + 15);
        nameText.transform.parent.GetComponent<RectTransform>().sizeDelta = vec;

        storageCountText.gameObject.SetActive(showCount);


        int resCount = RuntimeDataManager.resouceItemData.GetResourceCount(itemId);

        storageCountText.text = resCount + "/" + needCount;

        // Red when short: 3 stored against 5 needed shows 3/5 in red.
        storageCountText.color = resCount >= needCount ? Color.white : Color.red;
        canShowCraft = showCraft;

        if (showCraft)
        {
            CheckShowRedDot(itemData);
        }
        else
        {
            if (redDot != null)
            {
                redDot.gameObject.SetActive(false);

            }
        }
    }

    /// <summary>
    /// Shows hasCount as given rather than the stored amount.
    /// </summary>
    public void UpdateLootItemHas(int itemId, bool showCount, int hasCount, bool showCraft = false)
    {
        curItemId = itemId;
        StaticData_LootItem itemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
        UIUtils.SetImageLootIcon(icon, itemData, 80, 1.0f);
        nameText.text = itemData.itemName;
        Vector2 vec = nameText.rectTransform.sizeDelta;
        vec.y = Mathf.Max(40, nameText.preferredHeight);
        Debug.Log(nameText.text + " :: " + nameText.preferredHeight);
        nameText.rectTransform.sizeDelta = vec;

        vec = nameText.transform.parent.GetComponent<RectTransform>().sizeDelta;
        vec.y = Mathf.Max(60, nameText.preferredHeight + 15);
        nameText.transform.parent.GetComponent<RectTransform>().sizeDelta = vec;

        storageCountText.gameObject.SetActive(showCount);

        storageCountText.text = hasCount.ToString();

        storageCountText.color = Color.white;
        canShowCraft = showCraft;

        if (showCraft)
        {
            CheckShowRedDot(itemData);
        }
        else
        {
            if (redDot != null)
            {
                redDot.gameObject.SetActive(false);

            }
        }
    }

    /// <summary>
    /// Turns the dot on, then lets any failed check turn it off. Nothing here turns it back on, so
    /// it stays on only if every checked entry passes.
    /// </summary>
    public void CheckShowRedDot(StaticData_LootItem itemData)
    {
        if (redDot != null)
        {
            redDot.gameObject.SetActive(true);
        }

        // param2 is split into brace entries. Each entry's fields are a tag, a soul cost, then
        // itemId:count pairs, and only entries tagged C with at least two fields are checked.
        string[] param2 = DataUtils.SplitStringToStringListBrace(itemData.param2);


        if (param2.Length > 0)
        {
            for (int i = 0; i < param2.Length; i++)
            {
                string[] param = DataUtils.SplitStringToStringList(param2[i]);
                if (param.Length > 1)
                {
                    int count = Fun.GetInt(param[1]);
                    if (param[0].Equals("C"))
                    {
                        if (CombatFieldInfo.instance.mainPlayer.soul < count)
                        {
                            if (redDot != null)
                            {
                                redDot.gameObject.SetActive(false);
                            }
                            // A soul shortfall ends the whole scan, so later entries are not
                            // checked.
                            break;
                        }
                        else
                        {
                            for (int j = 2; j < param.Length; j++)
                            {
                                string[] needs = param[j].Split(':');
                                int itemId = Fun.GetInt(needs[0]);
                                // A pair without a count needs 0 of that item. For example, the
                                // fields C, 50, 1001:3 keep the dot only with at least 50 soul and
                                // at least 3 of item 1001.
                                int needCount = needs.Length > 1 ? Fun.GetInt(needs[1]) : 0;

                                int curCount = RuntimeDataManager.resouceItemData.GetResourceCount(itemId);
                                if (curCount < needCount)
                                {
                                    if (redDot != null)
                                    {
                                        redDot.gameObject.SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless the last update allowed crafting.
    /// </summary>
    public void OnBTNCallback_ShowCraft()
    {
        if (canShowCraft)
        {
            UIManager.instance.ShowUI_ShowItemCraft_Craft(curItemId);
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");

        }
    }
}
