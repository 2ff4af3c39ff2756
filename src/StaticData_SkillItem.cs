/// <summary>
/// One row of the skill table: costs, cooldown, icon, action and two free params as loaded, with
/// name and description resolved through languageLib on every property read.
/// </summary>
public class StaticData_SkillItem
{
    public int skillId;
    public string _skillName;
    public string skillName { get { return StaticDataManager.languageLib.GetLanaguage(_skillName); } }
    public string _skillDes;
    public string skillDes { get { return StaticDataManager.languageLib.GetLanaguage(_skillDes); } }
    public string skillIcon;
    public string actionName;
    public int skillMP;
    public int skillRage;
    public float skillCooldown;
    public string param1;
    public string param2;
}
