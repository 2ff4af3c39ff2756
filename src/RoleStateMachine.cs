/*
 * Moves a role between fixed shared states and per-action State_Action objects. It always calls
 * OnExit on the old state before OnEnter on the new one, and it passes frame updates to the
 * current state. Action states are made on the first SetActionState and are found by name.
 */
using System.Collections.Generic;

public class RoleStateMachine
{
	public CombatRole owner;
	public RoleState CurrentState;
	public RoleState idleState;
	public RoleState jumpState;
	public RoleState evadeState;
	public RoleState beHitState;
	public RoleState dieState;
	public State_Action anyAnimActionState;
	public List<State_Action> actionStates = new List<State_Action>();

	public RoleStateMachine(CombatRole o)
	{
		owner = o;
		idleState = new State_Idle(o);
		jumpState = new RoleState(o, "Jump", "jump", false);
		evadeState = new State_Evade(o);
		beHitState = new RoleState(o, "BeHit", "behit", false);
		dieState = new State_Die(o);
		anyAnimActionState = new State_Action(o, Config.ACTION_ANYANIMACTION, null, -999f);
	}

	/// <summary>
	/// A null state is allowed; it leaves no current state, so updates then do nothing.
	/// </summary>
	public void ChangeState(RoleState state)
	{
		if (CurrentState != null)
			CurrentState.OnExit();
		CurrentState = state;
		if (state != null)
			state.OnEnter();
	}

	public void UpdateStateMachine(float dt)
	{
		if (CurrentState != null)
			CurrentState.OnUpdate(dt);
	}

	public State_Action GetActionState(string actionName)
	{
		for (int i = 0; i < actionStates.Count; i++)
		{
			if (actionStates[i].actionName == actionName)
				return actionStates[i];
		}
		return null;
	}

	public void SetActionState(string actionName, StaticData_SkillItem skillData, float lastSkillTime)
	{
		State_Action state = GetActionState(actionName);
		if (state == null)
		{
			state = new State_Action(owner, actionName, skillData, lastSkillTime);
			actionStates.Add(state);
		}
		else
		{
			// Reusing the existing state keeps one entry per action name.
			state.skillData = skillData;
			state.lastActiveTime = lastSkillTime;
		}
	}

	public void ExecuteActionState(string actionName, bool isKeyDown)
	{
		// The any-anim state is a State_Action too, so it also blocks new actions until it ends.
		if (!isKeyDown || CurrentState is State_Action || CurrentState == dieState)
			return;
		// The HP bottle is used directly, only by a player with bottles left, and it never changes
		// state.
		if (actionName == Config.ACTION_USEHPBOTTLE)
		{
			CombatRole_Player player = owner as CombatRole_Player;
			if (player != null && player.curHPBottle > 0)
				player.OnUseHPBottle();
			return;
		}
		State_Action state = GetActionState(actionName);
		if (state != null && state.CanExecute())
			ChangeState(state);
	}

	public void ExecuteAnyAnimActionState(string anim, string param = "")
	{
		anyAnimActionState.actionName = anim;
		ChangeState(anyAnimActionState);
	}
}
