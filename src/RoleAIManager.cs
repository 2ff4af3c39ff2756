/*
 * Drives a non-player role every update. It refreshes the target; then, while the role is idle, it
 * either fires a weighted random skill that is off cooldown and in range, or steers toward the
 * target or a combat-distance spot. Movement is requested only through owner.curMoveDir. Actions
 * go through ExecuteAction, which stamps the cooldown and issues an action order. Subclasses
 * change what happens when there is no target.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleAIManager
{
	public CombatRole owner;
	public StaticData_RoleAIItem aiData;
	public List<RoleAIItem> aiItemList = new List<RoleAIItem>();
	public bool isAIWorking;
	/// <summary>
	/// The target search radius, where infinity allows any distance; it also bounds how far a kept
	/// target may move away before it is dropped.
	/// </summary>
	public float recheckRange = float.PositiveInfinity;
	public float nextCombatTime;
	CombatRole _targetRole;

	public CombatRole targetRole
	{
		get { return _targetRole; }
		set { _targetRole = value; }
	}

	public RoleAIManager(CombatRole o, StaticData_RoleAIItem data)
	{
		owner = o;
		aiData = data;
		if (data != null && data.aiActionList != null)
		{
			for (int i = 0; i < data.aiActionList.Length; i++)
			{
				if (data.aiActionList[i] != null)
					aiItemList.Add(new RoleAIItem(data.aiActionList[i]));
			}
		}
	}

	public void SetTarget(CombatRole role)
	{
		targetRole = role;
	}

	public void ResetRecheckRange(float range = float.PositiveInfinity)
	{
		recheckRange = range;
	}

	public void SetExecuteNextCombatTime()
	{
		// Setting it to now lets the next UpdateAI try an action straight away.
		nextCombatTime = Time.time;
	}

	// Keeps a living target in range, else takes the nearest living role of another team.
	protected void RecheckTarget()
	{
		if (targetRole != null && !targetRole.isDie && targetRole.gameObject.activeInHierarchy && Vector2.Distance(targetRole.positionV2, owner.positionV2) <= recheckRange)
			return;
		targetRole = null;
		// The search starts at recheckRange, so only roles within it can be picked; with equal
		// distances the later role in the list wins.
		float best = recheckRange;
		List<CombatRole> list = CombatFieldUtils.GetZoneRoles();
		for (int i = 0; i < list.Count; i++)
		{
			CombatRole r = list[i];
			if (r.teamType == owner.teamType || r.isDie || !r.gameObject.activeInHierarchy)
				continue;
			float d = Vector2.Distance(r.positionV2, owner.positionV2);
			if (d <= best)
			{
				best = d;
				targetRole = r;
			}
		}
	}

	public virtual void UpdateAI(float dt)
	{
		RecheckTarget();
		// Any non-idle state stops movement and skips choosing, so a new action never cuts into a
		// running one.
		if (owner.roleStateMachine.CurrentState != owner.roleStateMachine.idleState)
		{
			owner.curMoveDir = Vector2.zero;
			return;
		}
		if (targetRole == null)
		{
			OnNoTarget();
			return;
		}
		Vector2 toTarget = targetRole.positionV2 - owner.positionV2;
		float dist = toTarget.magnitude;
		// isReady turns true for any action off cooldown, even when the target is out of its
		// range; it decides whether to close in.
		bool isReady = false;
		if (Time.time >= nextCombatTime)
		{
			int total = 0;
			for (int i = 0; i < aiItemList.Count; i++)
			{
				RoleAIItem item = aiItemList[i];
				if (item.skillData == null || Time.time - item.lastActiveTime < item.actionData.cooldown)
					continue;
				isReady = true;
				if (dist >= item.actionData.minRange && dist <= item.actionData.maxRange)
					total += item.actionData.actionWeight;
			}
			// Example: in-range weights 3 and 1 give a total of 4. A roll of 0–2 picks the first;
			// a roll of 3 reaches the second after 3 is subtracted. No action in range gives -1,
			// and the loop is skipped.
			int roll = total > 0 ? Random.Range(0, total) : -1;
			for (int i = 0; i < aiItemList.Count && roll >= 0; i++)
			{
				RoleAIItem item = aiItemList[i];
				// The filter matches the totalling loop, so the roll always lands on an action
				// that was counted in total.
				if (item.skillData == null || Time.time - item.lastActiveTime < item.actionData.cooldown || dist < item.actionData.minRange || dist > item.actionData.maxRange)
					continue;
				if (roll < item.actionData.actionWeight)
				{
					ExecuteAction(item, toTarget);
					return;
				}
				roll -= item.actionData.actionWeight;
			}
		}
		// A ready action closes in on the target; otherwise the role keeps its combat distance.
		Vector2 goal = targetRole.positionV2;
		Vector2 range = new Vector2(0.5f, 0.25f);
		if (!isReady && aiData != null)
		{
			// The spot lies distanceCombat.x to the owner's side of the target (left when x is
			// equal) and distanceCombat.y above, with width and height as the tolerance.
			goal += new Vector2((owner.x > targetRole.x ? 1f : -1f) * aiData.distanceCombat.x, aiData.distanceCombat.y);
			range = new Vector2(aiData.distanceCombat.width, aiData.distanceCombat.height);
		}
		Vector2 toGoal = goal - owner.positionV2;
		// Inside the tolerance box the role stops and faces the target, instead of jittering
		// around the goal.
		if (Mathf.Abs(toGoal.x) <= range.x && Mathf.Abs(toGoal.y) <= range.y)
		{
			owner.curMoveDir = Vector2.zero;
			owner.roleMovement.UpdateFacing(toTarget);
		}
		else
			owner.curMoveDir = toGoal.normalized;
	}

	protected virtual void OnNoTarget()
	{
		owner.curMoveDir = Vector2.zero;
	}

	void ExecuteAction(RoleAIItem item, Vector2 dir)
	{
		owner.curMoveDir = Vector2.zero;
		owner.roleMovement.UpdateFacing(dir);
		// The action state is created on a skill's first use and reused after that.
		if (owner.roleStateMachine.GetActionState(item.skillData.actionName) == null)
			owner.roleStateMachine.SetActionState(item.skillData.actionName, item.skillData, -999f);
		item.lastActiveTime = Time.time;
		owner.OnGetActionOrder(item.skillData.actionName, true);
	}
}
