using UnityEngine;

/// <summary>
/// Hair salon screen (opened by ActiveObject_HairStyle).
/// </summary>
public class UI_HairSaloon : MonoBehaviour
{
    public void Init_HairSaloon()
    {
        throw new System.NotImplementedException();
    }

    public void OnBuyHairSuccess()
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
