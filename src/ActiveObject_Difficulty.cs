/*
 * An NPC that opens the difficulty panel for the local main player. Like the arena tower, it is
 * usable only after the normal levels are finished.
 */
using UnityEngine;

public class ActiveObject_Difficulty : ActiveObject_NPC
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
            // When locked, the object is inactive, its model is hidden and it is moved far away to
            // (10000, 10000, 10000).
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


            UIManager.instance.ShowUI_Difficulty();
        }
    }
}
