/// <summary>
/// Holds one passive row: text keys, star limit, per-difficulty item flags, and per-level upgrade
/// materials and prices. GetPassiveDesByLevel fills the description from param1.
/// </summary>
public class StaticData_RolePassiveItem
{
    public int passiveId;
    public string _passiveName;
    public string passiveName { get { return StaticDataManager.languageLib.GetLanaguage(_passiveName); } }
    public string _passiveDes;
    public string passiveDes { get { return StaticDataManager.languageLib.GetLanaguage(_passiveDes); } }
    public string _passiveLockDes;
    public string passiveLockDes { get { return StaticDataManager.languageLib.GetLanaguage(_passiveLockDes); } }
    public string passiveDesigner;
    public int passiveResId;
    public int maxStar;
    public bool isItemPassive_Normal;
    public bool isItemPassive_Hard;
    public string[] upgradeMaterialList;
    public int[] upgradePriceList;
    public string passiveType;
    public string param1;
    public string param2;

    /// <summary>
    /// passiveDes with {0} filled by the level's entry of param1 ("[a][b]…", level 1 first).
    /// </summary>
    public string GetPassiveDesByLevel(int level)
    {
        string[] values = DataUtils.SplitStringToStringList(param1);
        // With no param1 values, the description is returned unformatted.
        if (values.Length == 0) return passiveDes;
        // The level is clamped into the list: with values 5, 10 and 15, level 0 uses 5, level 2
        // uses 10 and level 9 uses 15.
        return string.Format(passiveDes, values[UnityEngine.Mathf.Clamp(level - 1, 0, values.Length - 1)]);
    }
}
