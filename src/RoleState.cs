/*
 * Base role state. OnEnter plays animName on track 0 and keeps the track entry. A non-looping
 * state switches the owner back to idle once that entry completes or is null, while looping states
 * stay until something changes them.
 */
using UnityEngine;

public class RoleState
{
	public CombatRole owner;
	public string stateName;
	public string animName;
	public bool isLoop;
	protected Spine.TrackEntry curEntry;

	public RoleState(CombatRole o, string name, string anim, bool loop)
	{
		owner = o;
		stateName = name;
		animName = anim;
		isLoop = loop;
	}

	public virtual void OnEnter()
	{
		curEntry = owner.modelManager.aniManager.PlayAnimationByName(0, animName, isLoop, true);
	}

	public virtual void OnUpdate(float dt)
	{
		if (!isLoop && (curEntry == null || curEntry.IsComplete))
			OnAnimFinished();
	}

	protected virtual void OnAnimFinished()
	{
		owner.roleStateMachine.ChangeState(owner.roleStateMachine.idleState);
	}

	public virtual void OnExit()
	{
	}
}
