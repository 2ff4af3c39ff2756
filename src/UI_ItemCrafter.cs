/*
 * Lists craftable items as pooled icons and shows the recipe of one chosen item: its soul price
 * against the player's soul, and each material with its needed count. As a page it lists every
 * resource item that has a recipe. The material-list call lists the given ids and opens the first
 * of them that has a recipe. Crafting checks the recipe again, takes the soul and materials and
 * adds one item in a single AddResource change, then redraws. Every icon comes from ObjectPool and
 * goes back through Recycle, and OnDisable returns them all and clears the page flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item crafter: opened as a page by ActiveObject_Discraft, or over another page for one item id
/// or a material list ("[id:n][id:n]"). A recipe is the "C,soul,id:n,..." group of the item's
/// param2; crafting spends the soul and materials for one item.
/// </summary>
public class UI_ItemCrafter : MonoBehaviour
{
    public Transform itemIconRoot;
    public GameObject craftPanel;
    public Transform materialIconRoot;
    public Text soulPriceText;
    public GameObject craftBTN;

    public int curItemId;
    /// <summary>
    /// True only when opened by Init_ItemCrafter; OnDisable resets it, so a later open by item id
    /// closes as an overlay.
    /// </summary>
    bool isPage;
    /// <summary>
    /// Pooled icons of the listed items and of the current recipe's materials; Recycle must empty
    /// each list before it is refilled.
    /// </summary>
    List<UI_LootItemIcon> itemIcons = new List<UI_LootItemIcon>();
    List<UI_LootItemIcon> materialIcons = new List<UI_LootItemIcon>();

    public void Init_ItemCrafter()
    {
        isPage = true;
        List<int> ids = new List<int>();
        foreach (StaticData_LootItem item in StaticDataManager.lootItemLib.itemList_resource)
        {
            // Only resource items whose param2 holds a "C" group are listed.
            if (GetRecipe(item.itemId) != null)
            {
                ids.Add(item.itemId);
            }
        }
        ShowList(ids);
    }

    public void ShowItemCraft_Craft(int itemId)
    {
        string[] recipe = GetRecipe(itemId);
        // Old material icons go back first, so an item without a recipe leaves the panel empty and
        // hidden.
        Recycle(materialIcons);
        craftPanel.SetActive(recipe != null);
        if (recipe == null)
        {
            return;
        }
        curItemId = itemId;
        // recipe[0] is "C", recipe[1] the soul price and recipe[2..] the materials; for example
        // "C,50,301:2" costs 50 soul and two of item 301.
        int soul = Fun.GetInt(recipe[1]);
        // Shows own soul over price, in red when short; for example 30/50.
        soulPriceText.text = CombatFieldInfo.instance.mainPlayer.soul + "/" + soul;
        soulPriceText.color = CombatFieldInfo.instance.mainPlayer.soul < soul ? Color.red : Color.white;
        for (int i = 2; i < recipe.Length; i++)
        {
            Vec2 mat = ParseMaterial(recipe[i]);
            materialIcons.Add(GetIcon(materialIconRoot));
            materialIcons[materialIcons.Count - 1].UpdateLootItem(mat.x, true, mat.y);
        }
        // The craft button shows only when the soul and every material suffice.
        craftBTN.SetActive(CanCraft(recipe));
    }

    public void ShowItemCraft_Craft(string materialListStr)
    {
        List<int> ids = new List<int>();
        // Only the id of each material entry is kept; counts play no part in the list.
        foreach (string mat in DataUtils.SplitStringToStringList(materialListStr))
        {
            ids.Add(ParseMaterial(mat).x);
        }
        ShowList(ids);
        // Opens the first listed item that has a recipe; when none has one, only the list shows
        // and the craft panel stays hidden.
        int first = ids.FindIndex(id => GetRecipe(id) != null);
        if (first >= 0)
        {
            ShowItemCraft_Craft(ids[first]);
        }
    }

    public void BTNCallback_Craft()
    {
        string[] recipe = GetRecipe(curItemId);
        if (recipe == null || !CanCraft(recipe))
        {
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Error");
            return;
        }
        int cost = Fun.GetInt(recipe[1]);
        // Max keeps the soul from going below zero, although CanCraft has already required soul >=
        // cost.
        int soul = Mathf.Max(0, CombatFieldInfo.instance.mainPlayer.soul - cost);
        CombatFieldInfo.instance.mainPlayer.SetSoul(soul);
        RuntimeDataManager.worldData.SetCurSoul(soul, true);
        List<Vec2> change = new List<Vec2>();
        for (int i = 2; i < recipe.Length; i++)
        {
            Vec2 mat = ParseMaterial(recipe[i]);
            // Materials go in as negative counts and the crafted item as +1; for example 301:2
            // gives (301,-2), and then (curItemId,1) is added.
            change.Add(new Vec2(mat.x, -mat.y));
        }
        change.Add(new Vec2(curItemId, 1));
        RuntimeDataManager.resouceItemData.AddResource(change);
        RuntimeDataManager.UpdateUserData(false, true, false, true);
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_CraftEquip_success");
        TalkingDataUtils.SendData_CostSoul("craft_" + curItemId, cost, 1);

        for (int i = 0; i < itemIcons.Count; i++)
        {
            // Redraws every listed icon with its own id so it reflects the new resource counts.
            itemIcons[i].UpdateLootItem(itemIcons[i].curItemId, true, true);
        }
        // Redraws the recipe so the price colour and the craft button follow what is left.
        ShowItemCraft_Craft(curItemId);
    }

    // A page returns to the field; over another page only the crafter closes and that page redraws.
    public void BTNCallback_Close()
    {
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
        if (isPage)
        {
            UIManager.instance.ShowUI_CombatField();
            PlayerInput.EnableInput();
            return;
        }
        gameObject.SetActive(false);
        UI_PassiveUpgradePanel passivePanel = UIManager.instance.passiveUpgradePanel;
        // The passive upgrade panel is redrawn only when its confirm panel was open beneath, so
        // new materials show there.
        if (passivePanel.gameObject.activeSelf && passivePanel.passiveUpgradeConfirmPanel.activeSelf)
        {
            passivePanel.ShowItemUpgradePanel(passivePanel.curPassiveData, true);
        }
    }

    /// <summary>
    /// Pooled icons are returned whenever the crafter hides, whichever close path ran.
    /// </summary>
    void OnDisable()
    {
        isPage = false;
        Recycle(itemIcons);
        Recycle(materialIcons);
    }

    void ShowList(List<int> ids)
    {
        Recycle(itemIcons);
        Recycle(materialIcons);
        craftPanel.SetActive(false);
        foreach (int id in ids)
        {
            itemIcons.Add(GetIcon(itemIconRoot));
            itemIcons[itemIcons.Count - 1].UpdateLootItem(id, true, true);
        }
    }

    /// <summary>
    /// SetParent keeps world scale by default, so the local scale is reset to 1 afterwards.
    /// </summary>
    static UI_LootItemIcon GetIcon(Transform root)
    {
        UI_LootItemIcon icon = UIUtils.GetLootItem();
        icon.transform.SetParent(root);
        icon.transform.localScale = Vector3.one;
        return icon;
    }

    static void Recycle(List<UI_LootItemIcon> icons)
    {
        for (int i = 0; i < icons.Count; i++)
        {
            ObjectPool.instance.RecycleObject(icons[i].transform);
        }
        icons.Clear();
    }

    static Vec2 ParseMaterial(string str)
    {
        // "id:n" gives (id, n), and a bare "id" gives count 0.
        string[] parts = str.Split(':');
        return new Vec2(Fun.GetInt(parts[0]), parts.Length > 1 ? Fun.GetInt(parts[1]) : 0);
    }

    /// <summary>
    /// Returns the parts of the first param2 group that starts with "C" and has at least a price;
    /// null for an unknown item or when no such group exists.
    /// </summary>
    static string[] GetRecipe(int itemId)
    {
        StaticData_LootItem item = StaticDataManager.lootItemLib.GetLootItemById(itemId);
        if (item == null)
        {
            return null;
        }
        foreach (string group in DataUtils.SplitStringToStringListBrace(item.param2))
        {
            string[] param = DataUtils.SplitStringToStringList(group);
            if (param.Length > 1 && param[0].Equals("C"))
            {
                return param;
            }
        }
        return null;
    }

    static bool CanCraft(string[] recipe)
    {
        if (CombatFieldInfo.instance.mainPlayer.soul < Fun.GetInt(recipe[1]))
        {
            return false;
        }
        // A material is short when the owned count is below the need, so a count of 0 always
        // passes.
        for (int i = 2; i < recipe.Length; i++)
        {
            Vec2 mat = ParseMaterial(recipe[i]);
            if (RuntimeDataManager.resouceItemData.GetResourceCount(mat.x) < mat.y)
            {
                return false;
            }
        }
        return true;
    }
}
