/*
 * Fights like the base AI, but with no target it follows the master role; DiposePetAI switches the
 * AI off and drops both references.
 */
using UnityEngine;

public class RoleAIManager_Pet : RoleAIManager
{
	public CombatRole ownerRole;

	public RoleAIManager_Pet(CombatRole o, StaticData_RoleAIItem data, CombatRole master) : base(o, data)
	{
		ownerRole = master;
	}

	// Without a target the pet walks back beside its owner.
	protected override void OnNoTarget()
	{
		if (ownerRole == null || ownerRole.isDie)
		{
			base.OnNoTarget();
			return;
		}
		// The goal is one unit behind the master's facing and 0.3 up; within 0.5 of it the pet
		// stops.
		Vector2 toGoal = ownerRole.positionV2 + new Vector2(ownerRole.roleMovement.facingRight ? -1f : 1f, 0.3f) - owner.positionV2;
		owner.curMoveDir = toGoal.magnitude > 0.5f ? toGoal.normalized : Vector2.zero;
	}

	public void DiposePetAI()
	{
		isAIWorking = false;
		targetRole = null;
		ownerRole = null;
	}
}
