using UnityEngine;

/// <summary>
/// Daily video reward NPC: opens the ad soul page for the local player.
/// </summary>
public class ActiveObject_AdSoul : ActiveObject_NPC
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

            UIManager.instance.ShowUI_AdSoul();
        }
    }
}
