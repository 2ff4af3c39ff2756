using UnityEngine;

/// <summary>
/// Fires after a countdown, then every cooldown seconds while isRepeat is set.
/// </summary>
public class TrapEmitter_DelayTrigger : TrapEmitter {
	public float cooldown = 0;
	private float curCooldown = 0;

	public override void UpdateTrap(float dt)
	{
		base.UpdateTrap (dt);
		
		if(!this.isActive)	return;
		
		// Nothing fires while curCooldown is zero, so something outside this class must set it
		// above zero first; setting cooldown alone never starts the countdown.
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
