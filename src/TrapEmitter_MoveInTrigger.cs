/*
 * While active, the trap fires when any ally's body box overlaps activeZone. It then waits out
 * cooldown before testing again, and without isRepeat it disposes after the first hit.
 */
using UnityEngine;
using System.Collections.Generic;
using EnumDefine;
using Dest.Math;

public class TrapEmitter_MoveInTrigger : TrapEmitter {
	public BodyPart activeZone = null;
	public float cooldown = 0;
	private float curCooldown = 0;

	public override void UpdateTrap(float dt)
	{
		base.UpdateTrap (dt);
		
		if(!this.isActive)	return;
		
		if(this.curCooldown > 0)
		{
			// The countdown uses TimeManager.deltaTime, not dt, and returns at once. The frame
			// that finishes the cooldown therefore runs no overlap test.
			this.curCooldown -= TimeManager.deltaTime;
			return;
		}

		// Both boxes are recomputed just before the overlap test.
		this.activeZone.ReCalculateBox();

		List<RoleObject> allLivedRoleList = CombatFieldInfo.instance.curZone.allRoleList;
		for(int i = 0; i < allLivedRoleList.Count ; i++)
		{
			if(allLivedRoleList[i].teamType == ENUM_TeamType.E_Ally)
			{
				allLivedRoleList[i].modelManager.bodySize.ReCalculateBox();
				if(Dest.Math.Intersection.TestBox2Box2(ref this.activeZone.bodyBox,ref allLivedRoleList[i].modelManager.bodySize.bodyBox))
				{
					// One launch a pass, however many allies overlap.
					this.curCooldown = this.cooldown;
					
					this.LaunchProjectile();
					
					if(!this.isRepeat)
					{
						this.Dispose_Trap();
					}
					break;
				}
			}
		}
	}
}
