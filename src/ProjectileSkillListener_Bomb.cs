/// <summary>
/// "OnHit" only refreshes the hit list. "OnExplosion" launches roles away from the attack box, adds
/// the fire buff to them, spawns an explosion at the model and plays its sound even when nothing is
/// hit.
/// </summary>
public class ProjectileSkillListener_Bomb : ProjectileSkillListener
{
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("OnHit", OnHit);
		eventDicNoParam.Add("OnExplosion", OnExplosion);
	}
	public void OnHit()
	{
		GetHitRoles();
	}
	public void OnExplosion()
	{
		Skill_HitFly(1f, 10f, new UnityEngine.Vector2(2f, 0f), EnumDefine.ENUM_HitMovementType.E_SideDepart);
		Skill_AddBuff(false, Config.BUFF_FIRE);
		Skill_PlayerSceneEffect("Effects/Explosion/Explosion_5", proOwner.modelManager.transform.position, 0f);
		Skill_PlayAudio("SFX/SFX_FireHit_01", false);
	}
}
