using UnityEngine;

/// <summary>
/// Pause page. The HUD pause button sets Time.timeScale to 0; resuming restores it.
/// </summary>
public class UI_Pause : MonoBehaviour
{
    public void BTNCallback_Resume()
    {
        Time.timeScale = 1;
        UIManager.instance.ShowUI_CombatField();
        SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Close");
    }
}
