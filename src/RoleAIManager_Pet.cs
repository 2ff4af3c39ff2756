public class RoleAIManager_Pet : RoleAIManager
{
	public CombatRole ownerRole;

	public RoleAIManager_Pet(CombatRole o, StaticData_RoleAIItem data, CombatRole master) : base(o, data)
	{
		ownerRole = master;
	}

	public void DiposePetAI()
	{
		isAIWorking = false;
		targetRole = null;
		ownerRole = null;
	}
}
