using UnityEngine;

public class CombatField_Zone_Event_SetBlocker : CombatField_Zone_Event
{
    public enum ENUM_BlockerActionType
    {
        E_Open,
        E_Close,
        E_Lock,
    }

    public ENUM_BlockerActionType actionType;
    public int blockerId;

    public override void InitSceneEvent(CombatField_Zones zone)
    {
        base.InitSceneEvent(zone);
        eventName = "Set Blocker";
        eventType = ENUM_ZoneEventType.E_SetBlocker;
    }

    /// <summary>
    /// Opens, closes or locks only the first blocker of the zone whose uniqueId matches blockerId.
    /// A locked blocker stays shut until its locker is opened with a key.
    /// </summary>
    public override void ExecuteEvent()
    {
        base.ExecuteEvent();
        SceneObject_Blocker[] blockers = zoneOwner.GetComponentsInChildren<SceneObject_Blocker>();
        for (int i = 0; i < blockers.Length; i++)
        {
            if (blockers[i].uniqueId == blockerId)
            {
                switch (actionType)
                {
                    case ENUM_BlockerActionType.E_Open:
                        blockers[i].SetBlockerActive(false, true);
                        break;
                    case ENUM_BlockerActionType.E_Close:
                        blockers[i].SetBlockerActive(true, true);
                        break;
                    case ENUM_BlockerActionType.E_Lock:
                        blockers[i].SetLocked();
                        break;
                }
                break;
            }
        }
    }
}
