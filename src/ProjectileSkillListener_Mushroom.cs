/*
 * Explosion listener with two variants that share the same Skill_HitFly push with E_SideDepart.
 * The mushroom variant adds BUFF_POISON with poison effects. The dragon master variant adds
 * BUFF_FIRE with fire effects and also creates projectile 90503008.
 */
using UnityEngine;

public class ProjectileSkillListener_Mushroom : ProjectileSkillListener
{
    

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnExplosion_ForMushroom", OnExplosion_ForMushroom);
        eventDicNoParam.Add("OnExplosion_ForDragonMaster", OnExplosion_ForDragonMaster);
    }

    public void OnExplosion_ForMushroom()
    {
        Skill_HitFly(1, 3, new Vector2(6, 0), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        Skill_AddBuff(false, Config.BUFF_POISON);
        // Adds 0.5 to this listener's local y to form the effect's third argument.
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Posion_Skull", proOwner.transform.position, transform.localPosition.y + 0.5f, 1);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Poison_01");
        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);
    }

    public void OnExplosion_ForDragonMaster()
    {
        Skill_HitFly(1, 3, new Vector2(6, 0), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        Skill_AddBuff(false, Config.BUFF_FIRE);
        // Only the buff, the effects, the sound and the created projectile differ from the
        // mushroom variant.
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_5", proOwner.transform.position, transform.localPosition.y + 0.5f, 1);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Fire_01");
        Skill_PlayAudio("SFX/SFX_FireExplosion_01", false);
        Debug.Log("Create projectile");
        Skill_CreateProjectile(1, 90503008, 1, 0);
    }
}
