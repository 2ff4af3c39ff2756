using UnityEngine;

/// <summary>
/// Monster library screen (opened by ActiveObject_MonsterLib), one UI_RoleItem per role.
/// </summary>
public class UI_MonsterLib : MonoBehaviour
{
    public void Init_MonsterLib()
    {
        throw new System.NotImplementedException();
    }

    public void BTNCallback_Close()
    {
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }
}
