/// <summary>
/// "OnHit" deals a plain full-strength hit and plays a sound when a role is struck.
/// </summary>
public class ProjectileSkillListener_Dagger : ProjectileSkillListener
{
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("OnHit", OnHit);
	}
	public void OnHit()
	{
		Skill_Hit(1f);
		Skill_PlayAudio("SFX/SFX_WPN_Bow_Hit_01");
	}
}
