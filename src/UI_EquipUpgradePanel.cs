using UnityEngine;
using EnumDefine;

/// <summary>
/// Equipment upgrade screen: one tab per equipment type listing UI_EquipUpgrade_Item cards, and the
/// upgrade confirm of a card.
/// </summary>
public class UI_EquipUpgradePanel : MonoBehaviour
{
    public void Init_EquipUpgradePanel()
    {
        BTNCallback_OnSelectedSword(true);
    }

    public void BTNCallback_OnSelectedSword(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Sword, isForce); }
    public void BTNCallback_OnSelectedTwoHand(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_TwoHand, isForce); }
    public void BTNCallback_OnSelectedBow(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Bow, isForce); }
    public void BTNCallback_OnSelectedSpear(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Spear, isForce); }
    public void BTNCallback_OnSelectedStaff(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Staff, isForce); }
    public void BTNCallback_OnSelectedHammer(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Hammer, isForce); }
    public void BTNCallback_OnSelectedDagger(bool isForce) { ShowEquipType(ENUM_EquipType.E_Weapon_Dagger, isForce); }
    public void BTNCallback_OnSelectedArmor(bool isForce) { ShowEquipType(ENUM_EquipType.E_Armor, isForce); }

    void ShowEquipType(ENUM_EquipType type, bool isForce)
    {
        throw new System.NotImplementedException();
    }

    public void ShowEquipUpgradeConfirm(StaticData_EquipItem equipData)
    {
        throw new System.NotImplementedException();
    }

    public void BTNCallback_Close()
    {
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }
}
