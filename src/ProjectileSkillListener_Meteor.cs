/*
 * Meteor listener. ShowMeteor turns on bone effect 0. OnExplosion hides that effect and the target
 * mark, calls Skill_HitFly with E_SideDepart, adds BUFF_FIRE, and plays an explosion at the
 * projectile.
 */
using UnityEngine;

public class ProjectileSkillListener_Meteor : ProjectileSkillListener
{

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("ShowMeteor", ShowMeteor);
        eventDicNoParam.Add("OnExplosion", OnExplosion);
    }

    public void ShowMeteor()
    {
        Skill_ShowBoneEffect(0, 99);
    }

    public void OnExplosion()
    {
        Skill_HideBoneEffect(0);
        HideTargetPosMark();
        Skill_HitFly(1, 5, new Vector2(4, 0), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        Skill_AddBuff(false, Config.BUFF_FIRE);
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Meteor", proOwner.transform.position, 0, 1);
        Skill_PlayAudio("SFX/SFX_FireHit_01", false);
    }
}
