/*
 * Runs one named action or skill as a role state. Entering it stamps the cooldown start, spends
 * the skill's MP and rage, and picks a weapon-specific animation. Exiting restores canAttack if
 * this is the machine's anyAnimActionState, then fires Event_OnExitAction.
 */
using UnityEngine;

public class State_Action : RoleState
{
	public delegate void Delegate_State_Action_OnExitAction();
	public event Delegate_State_Action_OnExitAction Event_OnExitAction;

	public string actionName;
	public StaticData_SkillItem skillData;
	public float lastActiveTime;

	public State_Action(CombatRole o, string aName, StaticData_SkillItem data, float lastTime) : base(o, aName, aName, false)
	{
		actionName = aName;
		skillData = data;
		lastActiveTime = lastTime;
	}

	public float cooldown
	{
		// The role's cooldown attribute shrinks the cooldown, floored at zero: skillCooldown 10
		// with current 0.3 gives 7, and a current of 1.2 or more gives 0.
		get { return skillData == null ? 0f : skillData.skillCooldown * Mathf.Max(0f, 1f - owner.roleAttr.cooldown.current); }
	}

	public float GetCurrentCooldownPercent()
	{
		if (cooldown <= 0f)
			return 0f;
		// This is the remaining fraction: a 7s cooldown with 3.5s since lastActiveTime gives 0.5,
		// and CanExecute needs it to be exactly 0.
		return Mathf.Clamp01(1f - (Time.time - lastActiveTime) / cooldown);
	}

	public bool CanExecute()
	{
		if (GetCurrentCooldownPercent() > 0f)
			return false;
		return skillData == null || (owner.roleAttr.curMP >= skillData.skillMP && owner.roleAttr.curRage >= skillData.skillRage);
	}

	public override void OnEnter()
	{
		lastActiveTime = Time.time;
		if (skillData != null)
		{
			owner.roleAttr.AdjustMP(-skillData.skillMP);
			owner.roleAttr.AdjustRage(-skillData.skillRage);
		}
		animName = actionName;
		if (owner.equipManager.weaponData != null)
		{
			StaticData_WeaponAnimItem animItem = StaticDataManager.weaponAnimLib.GetWeaponAnim(owner.equipManager.weaponData.equipType, actionName);
			if (animItem != null)
				animName = animItem.animName;
		}
		base.OnEnter();
	}

	public override void OnExit()
	{
		if (this == owner.roleStateMachine.anyAnimActionState)
			owner.roleStatus.canAttack.RestoreStatus();
		if (Event_OnExitAction != null)
			Event_OnExitAction();
	}
}
