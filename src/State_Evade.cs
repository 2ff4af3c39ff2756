/*
 * Moves the role along its facing at evadeSpeed on every update, with canBeHit switched off from
 * entry until OnExit restores it.
 */
using UnityEngine;

public class State_Evade : RoleState
{
	public float evadeSpeed = 6f;

	public State_Evade(CombatRole o) : base(o, "Evade", "evade", false)
	{
	}

	public override void OnEnter()
	{
		base.OnEnter();
		owner.roleStatus.canBeHit.curStatus = false;
	}

	public override void OnUpdate(float dt)
	{
		owner.roleMovement.Move(owner.roleMovement.facingRight ? Vector2.right : Vector2.left, dt, evadeSpeed);
		base.OnUpdate(dt);
	}

	public override void OnExit()
	{
		owner.roleStatus.canBeHit.RestoreStatus();
	}
}
