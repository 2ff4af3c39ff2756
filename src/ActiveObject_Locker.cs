/*
 * A locked door that a player opens by spending a key. It stays inactive until SetBlocker links it
 * to its scene blocker. A player with at least one key loses one key on all clients; the door then
 * plays its Open animation, turns inactive and releases the blocker. A successful video ad result
 * also opens the door, and on Google Play a video ad is prepared at initialization.
 */
using UnityEngine;

public class ActiveObject_Locker : ActiveObject_Base
{
    SceneObject_Blocker blocker;


    // Use this for initialization
    [PunRPC]
    public override void InitObject()
    {
        base.InitObject();

        if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY)
        {
            ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Video);
        }
    }




    public override void OnRoleActive(CombatRole role)
    {
        // Only player roles can use the door. base.OnRoleActive is called only after a successful
        // unlock, so the configured sound plays just then.
        if (role is CombatRole_Player)
        {
            int curKey = role.GetComponent<CombatRole_Player>().key;
            if (curKey > 0)
            {
                // Decrements the key count by one on every client.
                role.photonView.RPC("AdjustKeyNetwork", PhotonTargets.All, -1);

                //特效播放
                modelManager.aniController.state.SetAnimation(0, "Open", false);

                SetActive(false);
                blocker.SetIsLock(false);
                blocker.SetBlockerActive(false, true, true);
                SoundCue.PlayPrefabAndDestroy("SFX/SFX_ActiveObject_Unlock_01");


                base.OnRoleActive(role);
            }
            else
            {
                // Without a key, the player gets a bubble and the locked sound, and the door stays
                // as it is.
                UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(role,
                       StaticDataManager.languageLib.GetLanaguage("uiText_System_NoKey"), 500, 2);
                SoundCue.PlayPrefabAndDestroy("SFX/SFX_ActiveObject_Locked_01");
            }
        }
    }




    void OnVideoFinished(EnumDefine.ENUM_VideoAD_Result result)
    {
        // The handler removes itself first, so it reacts to only one result.
        ADUtils.Event_OnVideoPlayResult -= OnVideoFinished;
        if (result == EnumDefine.ENUM_VideoAD_Result.E_Suc)
        {
            //特效播放
            modelManager.aniController.state.SetAnimation(0, "Open", false);

            SetActive(false);
            blocker.SetBlockerActive(false, true, true);
            SoundCue.PlayPrefabAndDestroy("SFX/SFX_ActiveObject_Unlock_01");
        }
    }

    public void SetBlocker(SceneObject_Blocker value)
    {
        blocker = value;

        // Linking a blocker is what makes the lock usable.
        SetActive(true);

    }
}
