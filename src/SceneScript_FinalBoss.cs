/*
 * At scene start it fires six enemy projectiles from fixed anchors: projectile 99001001 from the
 * top and bottom fire-wall transforms, each given an opposite yOffset on its fire-wall listener,
 * and projectile 99001005 from the four corner transforms. Each spawn uses the same placement:
 * anchor plus startOffset with random jitter, then a target at targetOffset from that jittered
 * spawn with its own jitter. Each data lookup is null-checked separately, so a missing entry skips
 * only its own projectiles. The projectiles are not stored, and each call admitted by the base
 * loop budget fires a fresh set.
 */
using UnityEngine;

public class SceneScript_FinalBoss : BaseSceneScript
{
	public Transform topFireWall;
	public Transform bottomFireWall;
	public Transform leftTopFireWall;
	public Transform leftBottomFireWall;
	public Transform rightTopFireWall;
	public Transform rightBottomFireWall;

	protected override void OnDoStartSceneScript()
	{
		base.OnDoStartSceneScript();
		
		// Lookup for the top and bottom pair; if it returns null neither is spawned, while the
		// four corner projectiles below still are.
		StaticData_ProjectileItem projData = StaticDataManager.projectileLib.GetProjectileById(99001001);
		if(projData != null)
		{
			// startOffsetRand is a half-width: with startOffsetRand.y of 1 the spawn y lands
			// anywhere within 1 unit either side of the anchor's y plus startOffset.y.
			Vector3 spawnPosition = topFireWall.position + new Vector3(projData.startOffset.x, projData.startOffset.y);
			spawnPosition.x += Random.Range(-projData.startOffsetRand.x, projData.startOffsetRand.x);
			spawnPosition.y += Random.Range(-projData.startOffsetRand.y, projData.startOffsetRand.y);
			
			// The target is offset from the jittered spawn point, not from the anchor, so the
			// spawn jitter carries into the target before the target's own jitter is added.
			Vector3 targetPosition = spawnPosition + new Vector3(projData.targetOffset.x, projData.targetOffset.y, 0);
			targetPosition.x += Random.Range(-projData.targetOffsetRand.x, projData.targetOffsetRand.x);
			targetPosition.y += Random.Range(-projData.targetOffsetRand.y, projData.targetOffsetRand.y);
			
			// Spawned for the enemy team; the fifth argument is 30 when curDifficuty converts to 0
			// and 40 otherwise, and height and duration come from the projectile data.
			BaseProjectile newProj = CombatFieldUtils.SpawnProjectile(projData, EnumDefine.ENUM_TeamType.E_Enemy, 
			                                                 0, 1f, 
			                                                 (int)RuntimeDataManager.worldData.curDifficuty == 0?30:40, 
			                                                 false, false, 
			                                                 spawnPosition, 
			                                                 targetPosition, 
			                                                 projData.height, projData.duration, 1f, string.Empty);
			// Requires the spawned model to carry a ProjectileSkillListener_FireWall, otherwise
			// GetComponent gives null and this assignment throws; the top wall gets -5.
			newProj.modelManager.GetComponent<ProjectileSkillListener_FireWall>().yOffset = -5f;

			// The bottom wall reuses the same data with fresh random draws, so the two walls do
			// not share jitter.
			spawnPosition = bottomFireWall.position + new Vector3(projData.startOffset.x, projData.startOffset.y);
			spawnPosition.x += Random.Range(-projData.startOffsetRand.x, projData.startOffsetRand.x);
			spawnPosition.y += Random.Range(-projData.startOffsetRand.y, projData.startOffsetRand.y);
			
			targetPosition = spawnPosition + new Vector3(projData.targetOffset.x, projData.targetOffset.y, 0);
			targetPosition.x += Random.Range(-projData.targetOffsetRand.x, projData.targetOffsetRand.x);
			targetPosition.y += Random.Range(-projData.targetOffsetRand.y, projData.targetOffsetRand.y);
			
			BaseProjectile newProj2 = CombatFieldUtils.SpawnProjectile(projData, EnumDefine.ENUM_TeamType.E_Enemy, 
			                                                           0, 1f, 
			                                                           (int)RuntimeDataManager.worldData.curDifficuty == 0?30:40, 
			                                                           false, false, 
			                                                           spawnPosition, 
			                                                           targetPosition, 
			                                                           projData.height, projData.duration, 1f, string.Empty);

			// Opposite sign to the top wall's -5.
			newProj2.modelManager.GetComponent<ProjectileSkillListener_FireWall>().yOffset = 5f;
		}

		{
			// Each corner block looks the data up again and checks it separately; newProj3 is
			// scoped to its block and dropped after spawning.
			StaticData_ProjectileItem projData2 = StaticDataManager.projectileLib.GetProjectileById(99001005);
			if(projData2 != null)
			{
				// Left-top anchor; the next three blocks differ from this one only in their anchor
				// transform.
				Vector3 spawnPosition2 = leftTopFireWall.position + new Vector3(projData2.startOffset.x, projData2.startOffset.y);
				spawnPosition2.x += Random.Range(-projData2.startOffsetRand.x, projData2.startOffsetRand.x);
				spawnPosition2.y += Random.Range(-projData2.startOffsetRand.y, projData2.startOffsetRand.y);
				
				Vector3 targetPosition2 = spawnPosition2 + new Vector3(projData2.targetOffset.x, projData2.targetOffset.y, 0);
				targetPosition2.x += Random.Range(-projData2.targetOffsetRand.x, projData2.targetOffsetRand.x);
				targetPosition2.y += Random.Range(-projData2.targetOffsetRand.y, projData2.targetOffsetRand.y);
				
				BaseProjectile newProj3 = CombatFieldUtils.SpawnProjectile(projData2, EnumDefine.ENUM_TeamType.E_Enemy, 
				                                                           0, 1f, 
				                                                           (int)RuntimeDataManager.worldData.curDifficuty == 0?30:40, 
				                                                           false, false, 
				                                                           spawnPosition2, 
				                                                           targetPosition2, 
				                                                           projData2.height, projData2.duration, 1f, string.Empty);
			}
		}

		{
			StaticData_ProjectileItem projData2 = StaticDataManager.projectileLib.GetProjectileById(99001005);
			if(projData2 != null)
			{
				// Left-bottom anchor; unlike the top and bottom walls, no yOffset is set on any
				// corner projectile.
				Vector3 spawnPosition2 = leftBottomFireWall.position + new Vector3(projData2.startOffset.x, projData2.startOffset.y);
				spawnPosition2.x += Random.Range(-projData2.startOffsetRand.x, projData2.startOffsetRand.x);
				spawnPosition2.y += Random.Range(-projData2.startOffsetRand.y, projData2.startOffsetRand.y);
				
				Vector3 targetPosition2 = spawnPosition2 + new Vector3(projData2.targetOffset.x, projData2.targetOffset.y, 0);
				targetPosition2.x += Random.Range(-projData2.targetOffsetRand.x, projData2.targetOffsetRand.x);
				targetPosition2.y += Random.Range(-projData2.targetOffsetRand.y, projData2.targetOffsetRand.y);
				
				BaseProjectile newProj3 = CombatFieldUtils.SpawnProjectile(projData2, EnumDefine.ENUM_TeamType.E_Enemy, 
				                                                           0, 1f, 
				                                                           (int)RuntimeDataManager.worldData.curDifficuty == 0?30:40, 
				                                                           false, false, 
				                                                           spawnPosition2, 
				                                                           targetPosition2, 
				                                                           projData2.height, projData2.duration, 1f, string.Empty);
			}
		}

		{
			StaticData_ProjectileItem projData2 = StaticDataManager.projectileLib.GetProjectileById(99001005);
			if(projData2 != null)
			{
				// Right-top anchor, using the same jittered spawn and target placement.
				Vector3 spawnPosition2 = rightTopFireWall.position + new Vector3(projData2.startOffset.x, projData2.startOffset.y);
				spawnPosition2.x += Random.Range(-projData2.startOffsetRand.x, projData2.startOffsetRand.x);
				spawnPosition2.y += Random.Range(-projData2.startOffsetRand.y, projData2.startOffsetRand.y);
				
				Vector3 targetPosition2 = spawnPosition2 + new Vector3(projData2.targetOffset.x, projData2.targetOffset.y, 0);
				targetPosition2.x += Random.Range(-projData2.targetOffsetRand.x, projData2.targetOffsetRand.x);
				targetPosition2.y += Random.Range(-projData2.targetOffsetRand.y, projData2.targetOffsetRand.y);
				
				BaseProjectile newProj3 = CombatFieldUtils.SpawnProjectile(projData2, EnumDefine.ENUM_TeamType.E_Enemy, 
				                                                           0, 1f, 
				                                                           (int)RuntimeDataManager.worldData.curDifficuty == 0?30:40, 
				                                                           false, false, 
				                                                           spawnPosition2, 
				                                                           targetPosition2, 
				                                                           projData2.height, projData2.duration, 1f, string.Empty);
			}
		}

		{
			StaticData_ProjectileItem projData2 = StaticDataManager.projectileLib.GetProjectileById(99001005);
			if(projData2 != null)
			{
				// Right-bottom anchor, the last of the six projectiles.
				Vector3 spawnPosition2 = rightBottomFireWall.position + new Vector3(projData2.startOffset.x, projData2.startOffset.y);
				spawnPosition2.x += Random.Range(-projData2.startOffsetRand.x, projData2.startOffsetRand.x);
				spawnPosition2.y += Random.Range(-projData2.startOffsetRand.y, projData2.startOffsetRand.y);
				
				Vector3 targetPosition2 = spawnPosition2 + new Vector3(projData2.targetOffset.x, projData2.targetOffset.y, 0);
				targetPosition2.x += Random.Range(-projData2.targetOffsetRand.x, projData2.targetOffsetRand.x);
				targetPosition2.y += Random.Range(-projData2.targetOffsetRand.y, projData2.targetOffsetRand.y);
				
				BaseProjectile newProj3 = CombatFieldUtils.SpawnProjectile(projData2, EnumDefine.ENUM_TeamType.E_Enemy, 
				                                                           0, 1f, 
				                                                           (int)RuntimeDataManager.worldData.curDifficuty == 0?30:40, 
				                                                           false, false, 
				                                                           spawnPosition2, 
				                                                           targetPosition2, 
				                                                           projData2.height, projData2.duration, 1f, string.Empty);
			}
		}
	}
}
