/*
 * An NPC that is active from initialization. When the local main player uses it, player input is
 * disabled and the item crafter panel opens.
 */
using UnityEngine;

public class ActiveObject_Discraft : ActiveObject_NPC
{
    // Use this for initialization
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


            UIManager.instance.ShowUI_ItemCrafter();
        }
    }
}
