/*
 * On the "OnHit" animation event, calls Skill_HitFly with a fixed start speed of 3 and a push of
 * (6, 0), then plays a swing sound and a bow hit sound.
 */
using UnityEngine;

public class ProjectileSkillListener_FlyAxe_Hitfly : ProjectileSkillListener
{

    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnHit", OnHit);
    }

    public void OnHit()
    {
        Skill_HitFly(1, 3, new Vector2(6, 0), EnumDefine.ENUM_HitMovementType.E_BothPositive);
        Skill_PlayAudio("SFX/SFX_WPN_Swing_Short", false);
        Skill_PlayAudio("SFX/SFX_WPN_Bow_Hit_01", true);
    }
}
