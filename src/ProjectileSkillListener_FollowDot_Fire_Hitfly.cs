/*
 * Fire projectile listener. On hit it calls Skill_HitFly, adds BUFF_FIRE, and plays a fire impact
 * and a fire sound. On explosion it plays only a scene effect and a sound at the projectile.
 */
using UnityEngine;

public class ProjectileSkillListener_FollowDot_Fire_Hitfly : ProjectileSkillListener
{
    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);
        eventDicNoParam.Add("OnHit", OnHit);//该特效碰撞到某单位时触发
        eventDicNoParam.Add("OnExplosion", OnExplosion);
    }

    public void OnHit()
    {
        Skill_HitFly(1, 3, new Vector2(6, 0), EnumDefine.ENUM_HitMovementType.E_BothPositive);
        Skill_AddBuff(false, Config.BUFF_FIRE);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Fire_01");
        Skill_PlayAudio("SFX/SFX_FireHit_01", true);
    }

    public void OnExplosion()
    {
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2", proOwner.transform.position, 0.926f, 1);
        Skill_PlayAudio("SFX/SFX_FireHit_01", false);
    }
}
