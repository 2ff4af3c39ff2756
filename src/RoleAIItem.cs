/// <summary>
/// Pairs an AI action with its skill; lastActiveTime starts far back, so it is ready at once.
/// </summary>
public class RoleAIItem
{
	public StaticData_RoleAIActionItem actionData;
	public StaticData_SkillItem skillData;
	public float lastActiveTime = -999f;

	public RoleAIItem(StaticData_RoleAIActionItem data)
	{
		actionData = data;
		skillData = data.skillData;
	}
}
