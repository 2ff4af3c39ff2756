/*
 * While active, the trap counts down from cooldown and fires a projectile each time the count
 * reaches zero. Without isRepeat it disposes after the first shot.
 */
using UnityEngine;

public class TrapEmitter_DelayTrigger : TrapEmitter {
	public float cooldown = 0;
	private float curCooldown = 0;

	public override void ActiveTrap()
	{
		base.ActiveTrap();
		this.curCooldown = this.cooldown;
	}

	public override void UpdateTrap(float dt)
	{
		base.UpdateTrap (dt);
		
		if(!this.isActive)	return;
		
		// A cooldown of 0 or less leaves curCooldown non-positive, so the trap never fires.
		if(this.curCooldown > 0)
		{
			this.curCooldown -= dt;
			if(this.curCooldown <= 0)
			{
				this.curCooldown = this.cooldown;
				
				this.LaunchProjectile();

				if(!this.isRepeat)
				{
					this.Dispose_Trap();
				}
			}
		}
	}
}
