using UnityEngine;

public class CombatField_Zone_Event_ShowBoss : CombatField_Zone_Event
{
    public int roleId;

    public override void InitSceneEvent(CombatField_Zones zone)
    {
        base.InitSceneEvent(zone);
        eventName = "Show Boss";
        eventType = ENUM_ZoneEventType.E_ShowBoss;
    }

    /// <summary>
    /// Plays the boss intro of the role's table row; the intro returns to the field when its
    /// animation ends.
    /// </summary>
    public override void ExecuteEvent()
    {
        base.ExecuteEvent();
        UIManager.instance.ShowUI_ShowBoss(StaticDataManager.roleLib.GetRoleItemById(roleId));
    }
}
