/*
 * When executed, reports either victory or failure for the owning zone, as chosen by finishType.
 */
using UnityEngine;

public class CombatField_Zone_Event_ZoneFinish : CombatField_Zone_Event
{
    public enum ENUM_ZoneFinishType
    {
        E_Victory,
        E_Failed,
    }

    public ENUM_ZoneFinishType finishType;

    public override void InitSceneEvent(CombatField_Zones zone)
    {
        base.InitSceneEvent(zone);
        eventName = "Set Zone Finish";
        eventType = ENUM_ZoneEventType.E_SetZoneFinish;
    }

    public override void ExecuteEvent()
    {
        base.ExecuteEvent();
        // zoneOwner is used here without a null check, so InitSceneEvent must have run before
        // ExecuteEvent.
        switch (finishType)
        {
            case ENUM_ZoneFinishType.E_Victory:
                zoneOwner.OnZoneVictory();
                break;
            case ENUM_ZoneFinishType.E_Failed:
                zoneOwner.OnZoneFailed();
                break;
        }
    }
}
