/*
 * Handles a dropped projectile. "OnHit" launches roles away from the attack box, and always shakes
 * the camera and plays a sound. "OnPlayExpolsionEffect" scatters debris and spawns an explosion,
 * and "OnDeleteProjectile" disposes the projectile.
 */
using UnityEngine;

public class ProjectileSkillListener_DropAxe : ProjectileSkillListener
{
	/// <summary>
	/// Debris prefab path; if empty or null the debris is skipped, but the explosion still spawns.
	/// </summary>
	public string effectResPath;
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("OnHit", OnHit);
		eventDicNoParam.Add("OnPlayExpolsionEffect", OnPlayExpolsionEffect);
		eventDicNoParam.Add("OnDeleteProjectile", OnDeleteProjectile);
	}
	public void OnHit()
	{
		Skill_HitFly(1f, 5f, new Vector2(5f, 0f), EnumDefine.ENUM_HitMovementType.E_SideDepart, proOwner.modelManager.atkSize);
		Skill_CameraEffect_ShakeNormal(false);
		Skill_PlayAudio("SFX/SFX_Trap_hitGround_01", false);
	}
	public void OnPlayExpolsionEffect()
	{
		if (!string.IsNullOrEmpty(effectResPath))
		{
			// Ten pieces in all, five thrown right and five left, each with a random vertical
			// drift within ±0.5. A piece is skipped if the pool returns none.
			for (int i = 0; i < 5; i++)
			{
				Transform debris = ObjectPool.instance.GetObjectByResPath(effectResPath);
				if (debris != null)
				{
					debris.transform.position = proOwner.transform.position;
					debris.GetComponent<MovingBrokenObj>().StartMove(new Vector2(5f, Random.Range(-0.5f, 0.5f)), 0.5f, Random.Range(1f, 2f));
				}
				debris = ObjectPool.instance.GetObjectByResPath(effectResPath);
				if (debris != null)
				{
					debris.transform.position = proOwner.transform.position;
					debris.GetComponent<MovingBrokenObj>().StartMove(new Vector2(-5f, Random.Range(-0.5f, 0.5f)), 0.5f, Random.Range(1f, 2f));
				}
			}
		}
		Skill_PlayerSceneEffect("Effects/Explosion/Effect_Explosion_Drill", proOwner.transform.position, 0f);
		Debug.Log("Drop Effect");
	}
	public void OnDeleteProjectile()
	{
		proOwner.Dispose();
	}
}
