/// <summary>
/// Five on/off role permissions, each built with default true; RestoreAllStatus resets every one to
/// its default after temporary changes.
/// </summary>
public class RoleStatus
{
	public RoleStatusItem canBeHit = new RoleStatusItem();
	public RoleStatusItem canAttack = new RoleStatusItem();
	public RoleStatusItem canJump = new RoleStatusItem();
	public RoleStatusItem canTakeDamage = new RoleStatusItem();
	public RoleStatusItem canMove = new RoleStatusItem();

	public void RestoreAllStatus()
	{
		canBeHit.RestoreStatus();
		canAttack.RestoreStatus();
		canJump.RestoreStatus();
		canTakeDamage.RestoreStatus();
		canMove.RestoreStatus();
	}
}
