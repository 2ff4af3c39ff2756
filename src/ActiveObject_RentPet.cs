using UnityEngine;

/// <summary>
/// Pet NPC: opens the pet rental page for the local player.
/// </summary>
public class ActiveObject_RentPet : ActiveObject_NPC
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

            UIManager.instance.ShowUI_RentPet();
        }
    }
}
