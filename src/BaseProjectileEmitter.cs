/*
 * Spawns projectiles from a Spine animation on behalf of a combat role. SetOwner copies the
 * owner's team, scaled attack, summed crit chance, crit bonus and facing. LaunchEmitter then
 * subscribes to the skeleton's events and queues the given animations. Each "OnLaunchProjectile"
 * event looks up a projectile record and spawns it, with its offsets mirrored by the stored
 * facing. Dispose removes the same two handlers and returns the object to the pool, so it should
 * be paired with LaunchEmitter.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System;

public class BaseProjectileEmitter : Photon.MonoBehaviour
{
    public CombatRole roleOwner;
    public EnumDefine.ENUM_TeamType teamType;
    [HideInInspector]
    public float baseATK;
    [HideInInspector]
    public float crit;
    [HideInInspector]
    public bool isCritEffect;
    [HideInInspector]
    public float critBonus;
    bool curCrit = false;
    int critFrame = 0;
    [HideInInspector]
    public bool isCrit
    {
        get
        {
            if (Time.frameCount != critFrame)
            {
                critFrame = Time.frameCount;
                curCrit = UnityEngine.Random.Range(0, 100) < crit;
            }
            return curCrit;
        }
    }

    public SkeletonAnimation aniController;

    bool facingRight = false;

    /// <summary>
    /// Must run before LaunchEmitter, because the spawn handler reads roleOwner, baseATK and
    /// facingRight.
    /// </summary>
    public void SetOwner(CombatRole o, float skillAdjust, bool isCE)
    {
        roleOwner = o;
        teamType = roleOwner.teamType;
        baseATK = roleOwner.atk * skillAdjust;
        // Crit is the role's current crit plus the weapon's and armour's baseCrit at their levels,
        // and a missing item adds 0; for example 10 + 5 with no armour gives 15.
        crit = roleOwner.roleAttr.crit.current + (roleOwner.equipManager.weaponData == null ? 0 : roleOwner.equipManager.weaponData.baseCrit[roleOwner.equipManager.wpnLevel]) + (roleOwner.equipManager.armorData == null ? 0 : roleOwner.equipManager.armorData.baseCrit[roleOwner.equipManager.armorLevel]);
        critBonus = roleOwner.roleAttr.critBonus.current;
        isCritEffect = isCE;
        // Facing is captured only here, so turning the role later does not change where its
        // projectiles appear.
        facingRight = o.roleMovement.facingRight;
    }

    /// <summary>
    /// animList needs at least one entry: the first replaces track 0 and the rest are queued after
    /// it with no delay.
    /// </summary>
    public void LaunchEmitter(string[] animList)
    {
        aniController.state.Event += BaseProjectile_roleAniManager_aniController_state_Event;
        aniController.state.Complete += BaseProjectile_roleAniManager_aniController_state_Complete;
        aniController.state.SetAnimation(0, animList[0], false);
        for (int i = 1; i < animList.Length; i++)
        {
            aniController.state.AddAnimation(0, animList[i], false, 0);
        }
    }

    void BaseProjectile_roleAniManager_aniController_state_Event(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.name == "OnLaunchProjectile")
        {
            int projectileId = Fun.GetInt(e.String);
            StaticData_ProjectileItem tempItem = StaticDataManager.projectileLib.GetProjectileById(projectileId);
            // The offset is mirrored on x when facing left, so a startOffset of (1.5, 2) becomes
            // (-1.5, 2).
            Vector2 startPoint = new Vector2(transform.position.x, transform.position.y) + new Vector2(facingRight ? tempItem.startOffset.x : -tempItem.startOffset.x, tempItem.startOffset.y);
            startPoint.x += UnityEngine.Random.Range(-tempItem.startOffsetRand.x, tempItem.startOffsetRand.x);
            startPoint.y += UnityEngine.Random.Range(-tempItem.startOffsetRand.y, tempItem.startOffsetRand.y);
            // The target is measured from the already jittered start, so the start randomness also
            // shifts the target.
            Vector2 targetPoint = startPoint + new Vector2(facingRight ? tempItem.targetOffset.x : -tempItem.targetOffset.x, tempItem.targetOffset.y);
            targetPoint.x += UnityEngine.Random.Range(-tempItem.targetOffsetRand.x, tempItem.targetOffsetRand.x);
            targetPoint.y += UnityEngine.Random.Range(-tempItem.targetOffsetRand.y, tempItem.targetOffsetRand.y);
            CombatFieldUtils.SpawnProjectile(tempItem, roleOwner.teamType, roleOwner.photonView.viewID, 1, baseATK, isCrit, isCritEffect, startPoint, targetPoint, tempItem.height, tempItem.duration);
            
        }
    }

    void BaseProjectile_roleAniManager_aniController_state_Complete(TrackEntry trackEntry)
    {

    }


    public void Dispose()
    {
        aniController.state.Event -= BaseProjectile_roleAniManager_aniController_state_Event;
        aniController.state.Complete -= BaseProjectile_roleAniManager_aniController_state_Complete;
        roleOwner = null;
        ObjectPool.instance.RecycleObject(transform);
    }

}
