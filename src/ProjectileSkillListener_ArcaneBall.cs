/*
 * Handles an "OnHit" event that first clears the struck set, so each event can strike the same
 * roles again. It then knocks them back lightly, adds a hit effect and plays a sound.
 */
using UnityEngine;

public class ProjectileSkillListener_ArcaneBall : ProjectileSkillListener
{
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("OnHit", OnHit);
	}
	public void OnHit()
	{
		OnCleanHasHitRoles();
		Skill_HitBack(0.2f, new Vector2(0.5f, 0f), 0.2f, EnumDefine.ENUM_HitMovementType.E_BothPositive, TweenLiteDesc.EaseType.easeOutCirc);
		Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Dark_01");
		Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword");
	}
}
