using UnityEngine;

public class CombatField_Zone_Event_ShowTutorial : CombatField_Zone_Event
{
    public int tutorialIdx;

    public override void InitSceneEvent(CombatField_Zones zone)
    {
        base.InitSceneEvent(zone);
        eventName = "Show Tutorial";
        eventType = ENUM_ZoneEventType.E_ShowTutorial;
    }

    /// <summary>
    /// Shows the tutorial text frame idx; its last click returns to the field and input.
    /// </summary>
    public override void ExecuteEvent()
    {
        base.ExecuteEvent();
        PlayerInput.DisableInput();
        UIManager.instance.ShowUI_TutorialTextFrame(tutorialIdx);
    }
}
