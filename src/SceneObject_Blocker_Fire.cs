/*
 * Blocker variant whose obstacle is a fire wall: activation plays every particle system in
 * fireWall, spawns an enemy projectile from projPos and adds blockSize at once, while deactivation
 * stops the particles, ends the projectile and removes the area. It replaces the whole base
 * method, so no Spine animation is played and neither the lock flag nor isPlayAnim nor isForce is
 * consulted.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneObject_Blocker_Fire : SceneObject_Blocker 
{
	public List<ParticleSystem> fireWall;

	public int projectileId;
	public Transform projPos;

	/// <summary>
	/// Projectile from the last activation; it is ended before a new one is spawned so repeated
	/// activations do not stack projectiles.
	/// </summary>
	private BaseProjectile proj;

	public override void SetBlockerActive (bool value, bool isPlayAnim, bool isForce = false)
	{
		isActive = value;

		for(int i=0; i<fireWall.Count; ++i)
		{
			if(value)
			{
				fireWall[i].Play();
			}
			else
			{
				fireWall[i].Stop();
			}
		}

		if(value)
		{
			if(proj != null)
			{
				proj.OnProjectileEnd();
			}
			// If no projectile data exists for projectileId, the particles and the blocker area
			// still switch on and only the projectile is skipped.
			StaticData_ProjectileItem projData = StaticDataManager.projectileLib.GetProjectileById(projectileId);
			if(projData != null)
			{
				// The spawn point is projPos plus startOffset with uniform jitter per axis:
				// startOffsetRand.x of 0.5 moves x anywhere in [-0.5, 0.5]. The target is then
				// placed relative to that jittered spawn with its own offset and jitter.
				Vector3 spawnPosition = projPos.position + new Vector3(projData.startOffset.x, projData.startOffset.y);
				spawnPosition.x += Random.Range(-projData.startOffsetRand.x, projData.startOffsetRand.x);
				spawnPosition.y += Random.Range(-projData.startOffsetRand.y, projData.startOffsetRand.y);

				Vector3 targetPosition = spawnPosition + new Vector3(projData.targetOffset.x, projData.targetOffset.y, 0);
				targetPosition.x += Random.Range(-projData.targetOffsetRand.x, projData.targetOffsetRand.x);
				targetPosition.y += Random.Range(-projData.targetOffsetRand.y, projData.targetOffsetRand.y);

				// The fifth argument is 30 when curDifficuty converts to 0 and 40 for any other
				// difficulty.
				proj = CombatFieldUtils.SpawnProjectile(projData, EnumDefine.ENUM_TeamType.E_Enemy, 
				                                                     0, 1f, 
				                                                     (int)RuntimeDataManager.worldData.curDifficuty == 0?30:40, 
				                                                     false, false, 
				                                                     spawnPosition, 
				                                                     targetPosition, 
				                                                     projData.height, projData.duration, 1f, string.Empty);
			}
		}
		else
		{
			if(proj != null)
			{
				proj.OnProjectileEnd();
			}
		}

		if(value)
		{
			CombatFieldInfo.instance.AddBlocker(blockSize);
		}
		else
		{
			CombatFieldInfo.instance.RemoveBlocker(blockSize);
		}
	}
}
