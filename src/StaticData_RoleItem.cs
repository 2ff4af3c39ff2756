/// <summary>
/// Holds one role row: name key, model paths, attribute and AI ids, library flags per difficulty,
/// levelCount numbers and boss portrait.
/// </summary>
public class StaticData_RoleItem
{
    public int roleId;
    public string _roleName;
    public string roleName { get { return StaticDataManager.languageLib.GetLanaguage(_roleName); } }
    public string[] modelResPath;
    public int attrId;
    public int aiId;
    public bool isShowInLib;
    public bool isShowInLib_Hard;
    public int[] levelCount;
    public string bossPortraitPath;
    public string param1;
    public string param2;
}
