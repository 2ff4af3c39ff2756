/// <summary>
/// Handles an "OnHit" event that launches newly hit roles along the projectile's direction at speed
/// 3 and plays a bow hit sound.
/// </summary>
public class ProjectileSkillListener_Arrow_Hitfly : ProjectileSkillListener
{
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("OnHit", OnHit);
	}
	public void OnHit()
	{
		Skill_HitFly(1f, 3f, new UnityEngine.Vector2(6f, 0f), EnumDefine.ENUM_HitMovementType.E_BothPositive);
		Skill_PlayAudio("SFX/SFX_WPN_Bow_Hit_01");
	}
}
