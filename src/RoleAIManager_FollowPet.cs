/// <summary>
/// Pet AI variant that adds nothing to RoleAIManager_Pet's behaviour.
/// </summary>
public class RoleAIManager_FollowPet : RoleAIManager_Pet
{
	public RoleAIManager_FollowPet(CombatRole o, StaticData_RoleAIItem data, CombatRole master) : base(o, data, master)
	{
	}
}
