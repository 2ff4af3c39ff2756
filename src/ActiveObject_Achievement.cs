/*
 * An NPC that is active from the start. When the local main player uses it, player input is
 * disabled and the achievement panel opens. Its red dot is refreshed on initialization and marks
 * achievements that are finished but still unclaimed.
 */
using UnityEngine;

public class ActiveObject_Achievement : ActiveObject_NPC
{
    // Use this for initialization
    [PunRPC]
    public override void InitObject()
    {
        base.InitObject();

        SetActive(true);

        RecheckRedDot();
    }


    public override void OnRoleActive(CombatRole role)
    {
        base.OnRoleActive(role);


        if (role == CombatFieldInfo.instance.mainPlayer)
        {
            PlayerInput.DisableInput();

            UIManager.instance.ShowUI_Achievement(true);
        }
    }



    //红点
    public override void RecheckRedDot()
    {
        base.RecheckRedDot();

        // The dot is cleared first, so it shows only when the scan below finds an achievement that
        // is finished but whose reward has not been taken. The loop stops at the first such item,
        // and an empty list leaves the dot hidden.
        ShowRedDot(false);

        for (int i = 0; i < RuntimeDataManager.achievementData.achievementItemList.Count; i++)
        {
            if (RuntimeDataManager.achievementData.achievementItemList[i].isFinished
                && (!RuntimeDataManager.achievementData.achievementItemList[i].isGetReward))
            {
                ShowRedDot(true);
                break;
            }
        }
    }
}
