/*
 * InitTriggerGroup must run first: it binds each trigger to this group and each event to the zone,
 * so that triggers can later call OnTriggerLaunched. ActiveTriggerGroup re-arms the group after it
 * has fired.
 */
using UnityEngine;
using System.Collections.Generic;

// A trigger/event group: any of its triggers runs all its events once, then the group turns off.
[System.Serializable]
public class CombatField_Zone_TEGroup
{
	public int uniqueId;
	public bool isActive = true;
	public List<CombatField_Zone_Trigger> triggerList = new List<CombatField_Zone_Trigger>();
	public List<CombatField_Zone_Event> eventList = new List<CombatField_Zone_Event>();

	public void InitTriggerGroup(CombatField_Zones zone)
	{
		for(int i = 0; i < triggerList.Count; ++i)
			triggerList[i].InitTrigger(this);
		for(int i = 0; i < eventList.Count; ++i)
			eventList[i].InitSceneEvent(zone);
	}

	public void ActiveTriggerGroup()
	{
		isActive = true;
	}

	public void EnactiveTriggerGroup()
	{
		isActive = false;
	}

	public void OnTriggerLaunched()
	{
		if(!isActive)
			return;
		// The flag is cleared before the events run, so a trigger that fires again during
		// ExecuteEvent returns early instead of repeating the list.
		isActive = false;
		for(int i = 0; i < eventList.Count; ++i)
			eventList[i].ExecuteEvent();
	}
}
