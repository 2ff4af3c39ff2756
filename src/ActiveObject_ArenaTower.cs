/*
 * An NPC that opens the arena tower panel for the local main player, but only after the world data
 * records that the normal levels are finished.
 */
using UnityEngine;

public class ActiveObject_ArenaTower : ActiveObject_NPC
{
    [PunRPC]
    public override void InitObject()
    {
        base.InitObject();

        if (RuntimeDataManager.worldData.isFinishNormalLevels)
        {
            SetActive(true);
        }
        else
        {
            // When locked, the object stays inactive, its model is hidden and it is moved to
            // (10000, 10000, 10000), away from the playfield.
            SetActive(false);
            modelManager.gameObject.SetActive(false);
            transform.position = Vector3.one * 10000;//这样不会完全不可见

        }
    }


    public override void OnRoleActive(CombatRole role)
    {
        base.OnRoleActive(role);


        if (role == CombatFieldInfo.instance.mainPlayer)
        {
            PlayerInput.DisableInput();


            UIManager.instance.ShowUI_ArenaTowerPanel();
        }
    }
}
