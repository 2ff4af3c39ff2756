using UnityEngine;

/// <summary>
/// Compares the equipment on the ground (with its enchant) with the one worn, above the pick button.
/// </summary>
public class UI_Controller_EquipmentCompare : MonoBehaviour
{
    public void UpdateEquipmentCompare(StaticData_LootItem lootData, string enchant)
    {
        throw new System.NotImplementedException();
    }
}
