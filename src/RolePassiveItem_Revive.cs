/// <summary>
/// Revive passive: reviveHPPer comes from the level param, and isUsedRevive stays true once
/// SetIsUsed runs.
/// </summary>
public class RolePassiveItem_Revive : RolePassiveItem
{
	public bool isUsedRevive;
	public int reviveHPPer;

	public RolePassiveItem_Revive(CombatRole o, StaticData_RolePassiveItem data) : base(o, data)
	{
		reviveHPPer = GetLevelParam();
	}

	public void SetIsUsed()
	{
		isUsedRevive = true;
	}
}
