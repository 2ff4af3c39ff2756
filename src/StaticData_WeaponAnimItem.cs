/// <summary>
/// One row pairing an equipment type and action name with an animation.
/// </summary>
public class StaticData_WeaponAnimItem
{
    public int weaponAnimId;
    public EnumDefine.ENUM_EquipType equipType;
    public string actionName;
    public string animName;
    public string param1;
    public string param2;
}
