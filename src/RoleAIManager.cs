using System.Collections.Generic;
using UnityEngine;

public class RoleAIManager
{
	public CombatRole owner;
	public StaticData_RoleAIItem aiData;
	public List<RoleAIItem> aiItemList = new List<RoleAIItem>();
	public bool isAIWorking;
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
		nextCombatTime = Time.time;
	}

	public virtual void UpdateAI(float dt)
	{
		throw new System.NotImplementedException();
	}
}
