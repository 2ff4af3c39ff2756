/// <summary>
/// Holds one AI action: skillId with its resolved skillData, weight, range band and cooldown.
/// </summary>
public class StaticData_RoleAIActionItem
{
    public int aiActionId;
    public int skillId;
    public StaticData_SkillItem skillData;
    public int actionWeight;
    public float minRange;
    public float maxRange;
    public float cooldown;
    public string param1;
    public string param2;
}
