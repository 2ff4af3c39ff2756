/*
 * Holds a zone's trigger groups. InitTEManager hands the zone to every group once, and
 * LaunchTriggers fires each trigger whose type matches, in group and list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatField_Zone_TEManager : MonoBehaviour
{
	public List<CombatField_Zone_TEGroup> groupList = new List<CombatField_Zone_TEGroup>();

	public void InitTEManager(CombatField_Zones zone)
	{
		for(int i = 0; i < groupList.Count; ++i)
			groupList[i].InitTriggerGroup(zone);
	}

	public void LaunchTriggers(CombatField_Zone_Trigger.ENUM_ZoneTriggerType type)
	{
		for(int i = 0; i < groupList.Count; ++i)
		{
			for(int j = 0; j < groupList[i].triggerList.Count; ++j)
			{
				// Every matching trigger in every group fires, so one launch can call
				// OnTriggerLaunched on the same group several times.
				if(groupList[i].triggerList[j].triggerType == type)
					groupList[i].triggerList[j].TriggerLauncehd();
			}
		}
	}
}
