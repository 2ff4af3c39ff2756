/*
 * Copies the inspector cooldown onto a spawned emitter, but only when that emitter is a
 * TrapEmitter_MoveInTrigger; any other type is left unchanged.
 */
using UnityEngine;

public class SceneEdit_Trap_MoveInTrigger : SceneEdit_Trap
{
	public float cooldown;

	public override void SetSpawnedTrap(TrapEmitter newTrap)
	{
		base.SetSpawnedTrap(newTrap);

		if(newTrap is TrapEmitter_MoveInTrigger)
		{
			TrapEmitter_MoveInTrigger trap = (TrapEmitter_MoveInTrigger)newTrap;
			trap.cooldown = cooldown;
		}
	}
}
