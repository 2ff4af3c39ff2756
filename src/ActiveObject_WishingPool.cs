using UnityEngine;

/// <summary>
/// Wishing pool NPC: opens the wishing pool, whose loot drops at this NPC.
/// </summary>
public class ActiveObject_WishingPool : ActiveObject_NPC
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

            UIManager.instance.ShowUI_WishingPool(this);
        }
    }
}
