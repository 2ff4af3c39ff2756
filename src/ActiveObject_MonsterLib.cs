/*
 * An NPC that is active from initialization. When the local main player uses it, player input is
 * disabled and the monster library panel opens.
 */
using UnityEngine;

public class ActiveObject_MonsterLib : ActiveObject_NPC
{
    public ActiveObject_PlayerSkin npcSkin;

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

            UIManager.instance.ShowUI_MonsterLib();
        }
    }
}
