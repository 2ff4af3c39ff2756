/*
 * An NPC that hands out a soul reward when TimeManager reports a new daily gift. While a gift is
 * waiting, the gift model shows and the object is active. Otherwise a notice model shows, and a
 * text board displays either a disconnect message or a countdown to the next gift. Claiming the
 * gift records the claim time, pays the soul to all clients and to saved data, and then switches
 * to the countdown state.
 */
using UnityEngine;
using System.Collections;

public class ActiveObject_DailyGift : ActiveObject_NPC
{
    public GameObject modelGO;
     public GameObject noticeGO;
    public TextMesh board;

    // Use this for initialization
    [PunRPC]
    public override void InitObject()
    {
        base.InitObject();

        modelGO.SetActive(TimeManager.isNewGift);
        noticeGO.SetActive(!TimeManager.isNewGift);
        // The object is set active first and turned off again below when no gift is waiting.
        SetActive(true);


        if (!TimeManager.isNewGift)
        {
            SetActive(false);


            if (TimeManager.isDisconnet)
            {
                board.text = StaticDataManager.languageLib.GetLanaguage("uiText_dailyReward_disconnect");
            }
            else
            {
                // The countdown starts only for a positive time difference; otherwise the board
                // keeps its current text.
                double cur = TimeManager.GetTimeDif();

                if (cur > 0)
                {
                      StartCoroutine(UpdateEverySec(cur));
                }
            }
        }
    }



    public override void OnRoleActive(CombatRole role)
    {
        base.OnRoleActive(role);

 

        if (role == CombatFieldInfo.instance.mainPlayer)
        {
            if (TimeManager.isNewGift)
            {
                TimeManager.SetLastNewGiftTime();

                int getSoul = Config.DAILYREWARD_COUNT;

                // The new total is computed from the current soul before the RPC adds getSoul on
                // every client. SetCurSoul then stores that total in the local world data, and
                // UpdateUserData saves it with only its second flag set.
                int newSoul = (CombatFieldInfo.instance.mainPlayer.soul + getSoul);
                CombatFieldInfo.instance.mainPlayer.photonView.photonView.RPC("AdjustSoulNetwork", PhotonTargets.All, new object[] { getSoul });

                RuntimeDataManager.worldData.SetCurSoul(newSoul, true);


                RuntimeDataManager.UpdateUserData(false, true, false, false, false, false, false,false);

                TalkingDataUtils.SendData_AddSoul_DailyGift(getSoul);


                // Spawns the collect effect for the loot item with this id above the player's
                // head; a missing entry only logs a message.
                StaticData_LootItem lootItem = StaticDataManager.lootItemLib.GetLootItemById(1012002);
                if (lootItem != null)
                {
                    UIManager.instance.combatfieldPanel.SpawnResouceGatherAtPos(lootItem, CombatFieldInfo.instance.mainPlayer.modelManager.topPoint.position, CombatFieldInfo.instance.mainPlayer);
                }
                else
                {
                    //数据库中没有该数据报错
                    Debug.Log("There is no data for : 1012002");
                }

                // DAILYREWARD_TIMEOFFSET is in milliseconds, so dividing by 1000 gives the seconds
                // FormatTimeBySec takes; for example 86400000 becomes 86400.
                string timeStr = TimeManager.FormatTimeBySec(Config.DAILYREWARD_TIMEOFFSET/1000);

                // The success text is filled with the soul amount and the formatted wait time.
                string showStr = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_npc_newgift_suc"), getSoul.ToString(), timeStr);



                UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(this, showStr, 500, 2f);

                // Switches to the waiting state: the gift model turns off, the notice turns on,
                // the object becomes inactive and the countdown starts from the time left.
                modelGO.SetActive(false);
                noticeGO.SetActive(true);
                SetActive(false);
                StartCoroutine(UpdateEverySec(TimeManager.GetTimeDif()));
            }
            else
            {
                // Using the NPC while no gift is waiting only shows a failure bubble.
                UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(this, StaticDataManager.languageLib.GetLanaguage("uiText_npc_newgift_fail"), 500, 2f);
            }
        }
    }


    IEnumerator UpdateEverySec(double curCountdownTimer)
    {
        // Each run writes the formatted remaining time to the board and waits one real-time
        // second, which is unaffected by time scale. If time is left, it starts a new copy with
        // one second less. With 2 seconds left, the board shows 2, 1 and 0, and then the chain
        // stops.
        string timeStr = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_dailyReward_waiting"),
            TimeManager.FormatTimeBySec(curCountdownTimer));

        board.text = timeStr;

        yield return new WaitForSecondsRealtime(1);

        if (curCountdownTimer > 0)
        {
            curCountdownTimer -= 1;
            StartCoroutine(UpdateEverySec(curCountdownTimer));
        }
    }








}
