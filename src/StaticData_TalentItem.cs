/// <summary>
/// One row of the talent table: icon, ENUM_TalentType, max stack and two params, with name and
/// description resolved through languageLib on every read.
/// </summary>
public class StaticData_TalentItem
{
    public int talentId;
    public string _talentName;
    public string talentName { get { return StaticDataManager.languageLib.GetLanaguage(_talentName); } }
    public string _talentDes;
    public string talentDes { get { return StaticDataManager.languageLib.GetLanaguage(_talentDes); } }
    public string talentIcon;
    public EnumDefine.ENUM_TalentType talentType;
    public int talentMaxStack;
    public string param1;
    public string param2;
}
