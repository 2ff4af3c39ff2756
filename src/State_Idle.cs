/*
 * While curMoveDir is nonzero and canMove holds, each update turns and moves the role along it and
 * plays the run loop; otherwise it plays the idle loop. OnEnter calls this with dt 0 so the right
 * loop starts at once.
 */
using UnityEngine;

public class State_Idle : RoleState
{
	public State_Idle(CombatRole o) : base(o, "Idle", string.Empty, true)
	{
	}

	public override void OnEnter()
	{
		UpdateMove(0f);
	}

	public override void OnUpdate(float dt)
	{
		UpdateMove(dt);
	}

	void UpdateMove(float dt)
	{
		CombatRole_AnimationManager ani = owner.modelManager.aniManager;
		if (owner.curMoveDir.sqrMagnitude > 0.0001f && owner.roleStatus.canMove.curStatus)
		{
			owner.roleMovement.UpdateFacing(owner.curMoveDir);
			owner.roleMovement.Move(owner.curMoveDir, dt);
			ani.PlayAnimationByName(0, ani.animRun, true, false);
		}
		else
		{
			ani.PlayAnimationByName(0, ani.animIdle, true, false);
		}
	}
}
