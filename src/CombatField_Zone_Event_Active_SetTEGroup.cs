/*
 * Opens or closes one trigger group in the owning zone's teManager, chosen by groupId.
 */
using UnityEngine;

public class CombatField_Zone_Event_Active_SetTEGroup : CombatField_Zone_Event
{
    public bool isOpen;
    public int groupId;

    public override void InitSceneEvent(CombatField_Zones zone)
    {
        base.InitSceneEvent(zone);
        eventName = "Set TE Group";
        eventType = ENUM_ZoneEventType.E_SetTEGroup;
    }

    public override void ExecuteEvent()
    {
        base.ExecuteEvent();
        // If any link in this chain is missing, the event does nothing.
        if (zoneOwner != null && zoneOwner.teManager != null && zoneOwner.teManager.groupList != null)
        {
            for (int i = 0; i < zoneOwner.teManager.groupList.Count; i++)
            {
                // Only the first group with a matching uniqueId is changed. The break leaves any
                // later duplicates untouched, and if nothing matches, nothing changes.
                if (zoneOwner.teManager.groupList[i].uniqueId == groupId)
                {
                    if (isOpen)
                    {
                        zoneOwner.teManager.groupList[i].ActiveTriggerGroup();
                    }
                    else
                    {
                        zoneOwner.teManager.groupList[i].EnactiveTriggerGroup();
                    }
                    break;
                }
            }
        }
    }
}
