/*
 * A configurable projectile listener whose hit buff, effects and sounds come from serialized
 * fields, each skipped when left empty. OnHit calls Skill_Hit first. OnExplosion plays the
 * explosion effect at the projectile. OnExplosion_Spawn4LittleBalls ignores the fields and creates
 * four follow-up projectiles with fixed ids.
 */
using UnityEngine;

public class ProjectileSkillListener_FollowDot_Fire : ProjectileSkillListener
{

    //加载资源路径改为prefab上面直接配置进去
    public string buffId;
    public string hitEffectPath;
    public string explosionEffectPath;
    public string hitsfxPath;//采集命中时音效
    public string explosionsfxPath;//采集爆炸时候音效

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);
        eventDicNoParam.Add("OnExplosion", OnExplosion);//该特效可以爆炸
        eventDicNoParam.Add("OnHit", OnHit);//该特效碰撞到某单位时触发
        eventDicNoParam.Add("OnExplosion_Spawn4LittleBalls", OnExplosion_Spawn4LittleBalls);
    }

    public void OnHit()
    {
        Skill_Hit();
        if(!string.IsNullOrEmpty(buffId))
            Skill_AddBuff(false, Fun.GetInt(buffId));
        if(!string.IsNullOrEmpty(hitEffectPath))
            Skill_PlayHitEffect(hitEffectPath);
        if (!string.IsNullOrEmpty(hitsfxPath))
            Skill_PlayAudio(hitsfxPath, true);
    }
    public void OnExplosion()
    {
        if (!string.IsNullOrEmpty(explosionEffectPath))
            Skill_PlayerSceneEffect(explosionEffectPath, proOwner.transform.position, 0.926f, 1);
        if (!string.IsNullOrEmpty(explosionsfxPath))
            Skill_PlayAudio(explosionsfxPath, true);
    }

    public void OnExplosion_Spawn4LittleBalls()
    {
        // This path uses a hardcoded poison effect and sound and fixed projectile ids, so the
        // fields above do not affect it.
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Posion_Big", proOwner.transform.position, transform.localPosition.y, 1);
        Skill_CreateProjectile(1, 90502002, 1, 0);
        Skill_CreateProjectile(1, 90502003, 1, 0);
        Skill_CreateProjectile(1, 90502004, 1, 0);
        Skill_CreateProjectile(1, 90502005, 1, 0);
        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);
    }
}
