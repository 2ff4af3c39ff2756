public class ProjectileSkillListener_ExplosionAtPoint : ProjectileSkillListener
{
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("SpawnExplosion", SpawnExplosion);
		eventDicNoParam.Add("OnExplosion", OnExplosion);
	}
	public void SpawnExplosion()
	{
		Skill_PlayerSceneEffect("Effects/Explosion/Explosion_7", proOwner.transform.position, 0f);
	}
	public void OnExplosion()
	{
		// Hits, burns and sounds on every call, even with no targets for the sound.
		Skill_HitFly(1f, 5f, new UnityEngine.Vector2(4f, 0f), EnumDefine.ENUM_HitMovementType.E_SideDepart);
		Skill_AddBuff(false, Config.BUFF_FIRE);
		Skill_PlayAudio("SFX/SFX_FireHit_01", false);
	}
}
