/// <summary>
/// Same as RoleAIManager_Pet; only the type name differs.
/// </summary>
public class RoleAIManager_FollowRole : RoleAIManager_Pet
{
	public RoleAIManager_FollowRole(CombatRole o, StaticData_RoleAIItem data, CombatRole master) : base(o, data, master)
	{
	}
}
