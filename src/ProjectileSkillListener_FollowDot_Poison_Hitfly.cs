/*
 * Poison listener built around Skill_HitFly, with five events bound in SetOwner. OnHit and
 * OnExplosion_ForMushroom both push roles and add BUFF_POISON. The plain explosion only plays an
 * effect and a sound. The four-ball variant creates fixed follow-up projectiles. The hammer
 * variant scales its push by the projectile's param.
 */
using UnityEngine;

public class ProjectileSkillListener_FollowDot_Poison_Hitfly : ProjectileSkillListener
{
    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);
        eventDicNoParam.Add("OnExplosion", OnExplosion);
        eventDicNoParam.Add("OnHit", OnHit);//该特效碰撞到某单位时触发
        eventDicNoParam.Add("OnExplosion_Spawn4LittleBalls", OnExplosion_Spawn4LittleBalls);
        eventDicNoParam.Add("OnExplosion_ForMushroom", OnExplosion_ForMushroom);
        eventDicNoParam.Add("OnExplosion_ForHammerAttack", OnExplosion_ForHammerAttack);
    }

    public void OnHit()
    {
        Skill_HitFly(1, 3, new Vector2(6, 0), EnumDefine.ENUM_HitMovementType.E_BothPositive);
        Skill_AddBuff(false, Config.BUFF_POISON);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Poison_01");
        Skill_PlayAudio("SFX/SFX_PoisonHit_01", true);
    }

    public void OnExplosion()
    {
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Posion", proOwner.transform.position, transform.localPosition.y, 1);
        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);
    }

    public void OnExplosion_Spawn4LittleBalls()
    {
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Posion_Big", proOwner.transform.position, transform.localPosition.y, 1);
        Skill_CreateProjectile(1, 90502002, 1, 0);
        Skill_CreateProjectile(1, 90502003, 1, 0);
        Skill_CreateProjectile(1, 90502004, 1, 0);
        Skill_CreateProjectile(1, 90502005, 1, 0);
        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);
    }
    /// <summary>
    /// Same push and buff as OnHit, but plays the explosion scene effect in place of the hit
    /// impact.
    /// </summary>
    public void OnExplosion_ForMushroom()
    {
        Skill_HitFly(1, 3, new Vector2(6, 0), EnumDefine.ENUM_HitMovementType.E_BothPositive);
        Skill_AddBuff(false, Config.BUFF_POISON);
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Posion", proOwner.transform.position, transform.localPosition.y, 1);
        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);
    }

    public void OnExplosion_ForHammerAttack()
    {
        // param is read as a ratio. For example, "0.5" gives a start speed of 3 + 3.5 = 6.5 and a
        // push x of 3 + 2 = 5, used with E_SideDepart.
        float outlookIncRatio = Fun.GetFloat(proOwner.param);
        Skill_HitFly(1, 3 + 7 * outlookIncRatio, new Vector2(3 + 4 * outlookIncRatio, 0), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        // The blast effect's scale is the model's x scale times 0.8, so a model at scale 2 gives
        // 1.6.
        Skill_PlayerSceneEffect("Effects/SphereBlast/SphereBlast_Wind", proOwner.transform.position, transform.localPosition.y, proOwner.modelManager.transform.localScale.x * 0.8f);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_01");
        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);
    }
}
