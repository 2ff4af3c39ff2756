/// <summary>
/// Plays the die animation and calls owner.OnRoleDieFinished once per entry, ignoring repeated
/// finish callbacks.
/// </summary>
public class State_Die : RoleState
{
	bool isFinished;

	public State_Die(CombatRole o) : base(o, "Die", "die", false)
	{
	}

	public override void OnEnter()
	{
		isFinished = false;
		base.OnEnter();
	}

	protected override void OnAnimFinished()
	{
		if (isFinished)
			return;
		isFinished = true;
		owner.OnRoleDieFinished();
	}
}
