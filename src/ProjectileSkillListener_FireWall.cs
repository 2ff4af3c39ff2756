/*
 * Damages and pushes the roles touched by a fire wall projectile, and lets each role through at
 * most once every 4.6 s. OnHit is bound to the "OnHit" animation event. It filters the owner's
 * hitRoles by their last hit time in a static table. Do_OnHit then sends damage over the network
 * and records each role in hasHitRoles.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileSkillListener_FireWall : ProjectileSkillListener
{
    /// <summary>
    /// This table is static, so a role's last hit time is shared by every fire wall instance and
    /// lasts across projectiles.
    /// </summary>
    public static Dictionary<CombatRole, float> hitRoleTimeDic = new Dictionary<CombatRole, float>();

    //每4.6s对范围内的单位判定一次
    public int buffId;
    public float yOffset;

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnHit", OnHit);
    }

    public void OnHit()
    {
        GetHitRoles();

        // 移除hit时间不到4.6s的role
        if (proOwner.hitRoles.Count > 0)
        {
            // The loop walks backwards so that RemoveAt does not skip the next entry.
            for (int i = proOwner.hitRoles.Count - 1; i >= 0; i--)
            {
                if (hitRoleTimeDic.ContainsKey(proOwner.hitRoles[i]))
                {
                    // For example, with the last hit at 10 s and the time now 13 s, 10 > 8.4
                    // holds, so the role is dropped. At 15 s, 10 > 10.4 is false, so the timestamp
                    // moves to 15 and the role stays.
                    if (hitRoleTimeDic[proOwner.hitRoles[i]] > UnityEngine.Time.time - 4.6f)
                    {
                        proOwner.hitRoles.RemoveAt(i);
                    }
                    else
                    {
                        hitRoleTimeDic[proOwner.hitRoles[i]] = UnityEngine.Time.time;
                    }
                }
                else
                {
                    hitRoleTimeDic.Add(proOwner.hitRoles[i], UnityEngine.Time.time);
                }
            }
            // The push uses an x of 10 and the configured yOffset; E_SideDepart later replaces the
            // sign of x by the role's side.
            Do_OnHit(1, 3, new Vector2(10, yOffset), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        }
    }

    private void Do_OnHit(float skillAdjust, float startSpeed, Vector2 moveDir, EnumDefine.ENUM_HitMovementType moveType, BodyPart ignorePart = null)
    {
        GetHitRoles();
        // x is mirrored when the projectile moves left, but E_SideDepart and E_SideGather then
        // keep only its size.
        moveDir.Set(proOwner.isMovingRight ? moveDir.x : -moveDir.x, moveDir.y);//根据朝向调整位移方向
        //对加入列表的角色造成伤害以及扰动
        for (int i = proOwner.hitRoles.Count - 1; i >= 0; i--)
        {
            //移除重复加入的role
            if (proOwner.hasHitRoles.Contains(proOwner.hitRoles[i]))
            {
                proOwner.hitRoles.RemoveAt(i);
            }
            else
            {
                Vector2 moveDir_temp = AdjustMoveDir(proOwner.hitRoles[i], moveDir, moveType);
                DMGResult dmgResult = DamageCalculator.CalculateDMG(proOwner, proOwner.hitRoles[i], skillAdjust, proOwner.isCrit, true);
                proOwner.hitRoles[i].photonView.RPC("ProjectileTakeDamageHitFlyNetwork", PhotonTargets.All, proOwner.photonView.viewID, dmgResult.damageValue, dmgResult.hitType, dmgResult.damageType, startSpeed, moveDir_temp);
                // The damage result is recycled right after the RPC, so it must not be kept beyond
                // this iteration.
                DamageCalculator.RecycleDamageResult(dmgResult);
                proOwner.hasHitRoles.Add(proOwner.hitRoles[i]);//加入伤害列表，同一次alive仅允许对一个role造成一次伤害
            }
        }
        //接触到角色时 显示碰撞特效，震动相机
        if (proOwner.hitRoles.Count > 0)
        {
            // Hit effects and camera shake run only if at least one role remains after filtering.
            // The shake also needs both isCrit and isCritEffect.
            proOwner.OnProjectileHitRoles(skillAdjust);
            if (proOwner.isCrit && proOwner.isCritEffect)
            {
                Skill_CameraEffect_ShakeNormal(true);
            }
        }
        // The owner is told about the hit even when the list is empty.
        if (proOwner.roleOwner != null)
        {
            proOwner.roleOwner.OnHitRoles(proOwner.hitRoles, skillAdjust);
        }
    }

    /// <summary>
    /// E_BothNegative flips x. E_SideDepart pushes each role away from the attack area's x, and
    /// E_SideGather pulls it toward that x. Any other type keeps the vector as it is. For example,
    /// with the area at x 5 and the role at 3, E_SideDepart gives x = -|10|.
    /// </summary>
    private Vector2 AdjustMoveDir(CombatRole role, Vector2 moveDir, EnumDefine.ENUM_HitMovementType moveType)
    {
        Vector2 moveDir_Result = moveDir;
        switch (moveType)
        {
            case EnumDefine.ENUM_HitMovementType.E_BothNegative:
                moveDir_Result = new Vector2(-moveDir.x, moveDir.y);
                break;
            case EnumDefine.ENUM_HitMovementType.E_SideDepart:
                int sign_depart = 1;
                if (proOwner.modelManager.atkSize.transform.position.x > role.x)
                {
                    sign_depart = -1;
                }
                moveDir_Result = new Vector2(Mathf.Abs(moveDir.x) * sign_depart, moveDir.y);
                break;
            case EnumDefine.ENUM_HitMovementType.E_SideGather:
                int sign_gather = 1;
                if (proOwner.modelManager.atkSize.transform.position.x < role.x)
                {
                    sign_gather = -1;
                }
                moveDir_Result = new Vector2(Mathf.Abs(moveDir.x) * sign_gather, moveDir.y);
                break;
        }
        return moveDir_Result;
    }
}
