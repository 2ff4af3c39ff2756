/*
 * A serializable trigger tagged with a zone event type; once InitTrigger binds it to its group,
 * each launch is reported to that group.
 */
using UnityEngine;

[System.Serializable]
public class CombatField_Zone_Trigger
{
	public enum ENUM_ZoneTriggerType
	{
		E_None,
		E_EnterZone,
		E_AllEnemyDie,
		E_WaveSpawnerFinished,
	}
	public ENUM_ZoneTriggerType triggerType;

	CombatField_Zone_TEGroup groupOwner;

	public void InitTrigger(CombatField_Zone_TEGroup group)
	{
		groupOwner = group;
	}

	public void TriggerLauncehd()
	{
		// Before InitTrigger the owner is null and a launch does nothing.
		if(groupOwner != null)
			groupOwner.OnTriggerLaunched();
	}
}
