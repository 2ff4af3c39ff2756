/*
 * Handles two events. "OnCreateEffect" spawns the configured effect at the projectile and hides
 * its target mark. "OnExplosion" strikes roles afresh and launches them away from the attack box.
 */
using UnityEngine;

public class ProjectileSkillListener_Blast : ProjectileSkillListener
{
	public string effectResPath = "Effects/Thruster/Effect_Thruster_Fire01";
	/// <summary>
	/// Zero or below skips the buff on explosion.
	/// </summary>
	public int buffId = Config.BUFF_FIRE;
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("OnCreateEffect", OnCreateEffect);
		eventDicNoParam.Add("OnExplosion", OnExplosion);
	}
	public void OnCreateEffect()
	{
		Skill_PlayerSceneEffect(effectResPath, proOwner.transform.position, 0f);
		HideTargetPosMark();
	}
	public void OnExplosion()
	{
		OnCleanHasHitRoles();
		Skill_HitFly(1f, 3f, new Vector2(10f, 0f), EnumDefine.ENUM_HitMovementType.E_SideDepart);
		if (buffId > 0)
		{
			Skill_AddBuff(false, buffId);
		}
	}
}
