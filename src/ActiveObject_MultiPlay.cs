/*
 * An NPC that is active from initialization. When used, it only runs the base behaviour, which
 * plays its configured sound.
 */
using UnityEngine;

public class ActiveObject_MultiPlay : ActiveObject_NPC {
    public ActiveObject_PlayerSkin npcSkin;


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
        }
    }

    void Update()
    {
    }
}
