/*
 * Fills the popup's title from a language key and sets the name and the loot icon of the given
 * item id, restarting a two-second timer. Update then deactivates the object once that time has
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup over the HUD when an equipment or passive is unlocked; it hides itself after two seconds.
/// </summary>
public class UI_UnlockEquipment : MonoBehaviour
{
    public Text titleText;
    public Text nameText;
    public Image icon;

    float hideTime;

    public void ShowUnlockEquipment(StaticData_EquipItem equipData)
    {
        Show("uiText_Unlock_EquipId", equipData.equipName, equipData.itemId);
    }

    public void ShowUnlockPassive(StaticData_RolePassiveItem passiveData)
    {
        Show("uiText_Unlock_Passive", passiveData.passiveName, passiveData.passiveResId);
    }

    void Show(string titleKey, string itemName, int iconItemId)
    {
        titleText.text = StaticDataManager.languageLib.GetLanaguage(titleKey);
        nameText.text = itemName;
        StaticData_LootItem lootData = StaticDataManager.lootItemLib.GetLootItemById(iconItemId);
        // An id with no loot item keeps whatever icon was shown before.
        if (lootData != null)
        {
            UIUtils.SetImageLootIcon(icon, lootData, 128f);
        }
        // Each call restarts the timer, so a second unlock within two seconds keeps the popup up.
        hideTime = Time.time + 2f;
    }

    void Update()
    {
        if (Time.time > hideTime)
        {
            gameObject.SetActive(false);
        }
    }
}
