using UnityEngine;

/// <summary>
/// Talent NPC: opens the talent map for the local player.
/// </summary>
public class ActiveObject_Talent : ActiveObject_NPC
{
    [PunRPC]
    public override void InitObject()
    {
        base.InitObject();

        SetActive(true);
    }


    public override void OnRoleActive(CombatRole role)
    {
        base.OnRoleActive(role);


        if (role == CombatFieldInfo.instance.mainPlayer)
        {
            PlayerInput.DisableInput();

            UIManager.instance.ShowUI_Talent();
        }
    }
}
