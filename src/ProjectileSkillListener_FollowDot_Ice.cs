/*
 * On hit, calls Skill_Hit, adds BUFF_FROZEN, and plays an ice impact effect and a frost hit sound.
 */
using UnityEngine;

public class ProjectileSkillListener_FollowDot_Ice : ProjectileSkillListener
{
    public override void SetOwner(BaseProjectile o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnHit", OnHit);
    }

    public void OnHit()
    {
        Skill_Hit();
        Skill_AddBuff(false, Config.BUFF_FROZEN);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Ice_01");
        Skill_PlayAudio("SFX/SFX_FrostHit_01", true);
    }
}
