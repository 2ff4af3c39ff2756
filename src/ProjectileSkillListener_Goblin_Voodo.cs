/*
 * Listener for a projectile with fire and frost variants, each driven by its own animation events.
 * Both explosions call Skill_HitFly with E_SideDepart and play an effect at the model's position.
 * Fire adds BUFF_FIRE and creates projectile 90503008, while frost adds BUFF_FROZEN_BOSS. The
 * show-effect events display the target position mark.
 */
using UnityEngine;

public class ProjectileSkillListener_Goblin_Voodo : ProjectileSkillListener
{
    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnExplosion_Fire", OnExplosion_Fire);
        eventDicNoParam.Add("OnExplosion_Frost", OnExplosion_Frost);
        eventDicNoParam.Add("OnHit_Fire", OnHit_Fire);
        eventDicNoParam.Add("OnHit_Frost", OnHit_Frost);
        eventDicNoParam.Add("OnShowEffect_Fire", OnShowEffect_Fire);
        eventDicNoParam.Add("OnShowEffect_Frost", OnShowEffect_Frost);
    }

    public void OnExplosion_Fire()
    {
        Skill_HitFly(1, 3, new Vector2(2, 0), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        Skill_AddBuff(false, Config.BUFF_FIRE);
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Meteor", proOwner.modelManager.transform.position, 0, 1);
        Skill_PlayAudio("SFX/SFX_FireHit_01", false);
        // Only the fire branch creates a follow-up projectile.
        Skill_CreateProjectile(1, 90503008, 1, 0);
    }

    public void OnExplosion_Frost()
    {
        Skill_HitFly(1, 3, new Vector2(2, 0), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        Skill_AddBuff(false, Config.BUFF_FROZEN_BOSS);
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_1_Frost", proOwner.modelManager.transform.position, 0, 1);
        Skill_PlayAudio("SFX/SFX_FrostHit_01", false);
    }
    public void OnHit_Fire()
    {
        
    }

    public void OnHit_Frost()
    {
    }

    public void OnShowEffect_Fire()
    {
        // Both variants pass the same value, 4.2, to the target mark.
        ShowTargetPosMark(4.2f);
    }

    public void OnShowEffect_Frost()
    {
        ShowTargetPosMark(4.2f);
    }
}
