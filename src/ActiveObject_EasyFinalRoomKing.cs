/*
 * A plain active object rather than an NPC: it turns active on initialization and, when used, only
 * plays its configured sound.
 */
using UnityEngine;

public class ActiveObject_EasyFinalRoomKing: ActiveObject_Base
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
    }
}
