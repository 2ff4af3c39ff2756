/*
 * Poison projectile listener with three animation events. OnHit calls Skill_Hit and adds
 * BUFF_POISON. OnExplosion only plays an effect and a sound. OnExplosion_Spawn4LittleBalls also
 * creates four follow-up projectiles with fixed ids.
 */
using UnityEngine;

public class ProjectileSkillListener_FollowDot_Poison : ProjectileSkillListener
{
    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);
        eventDicNoParam.Add("OnExplosion", OnExplosion);
        eventDicNoParam.Add("OnHit", OnHit);//该特效碰撞到某单位时触发
        eventDicNoParam.Add("OnExplosion_Spawn4LittleBalls", OnExplosion_Spawn4LittleBalls);
    }

    public void OnHit()
    {
        Skill_Hit();
        Skill_AddBuff(false, Config.BUFF_POISON);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Poison_01");
        Skill_PlayAudio("SFX/SFX_PoisonHit_01", true);
    }

    public void OnExplosion()
    {
        // Unlike the fire variant, this passes the listener's local y as the third argument rather
        // than a constant.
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
}
