/*
 * A base trap that looks up a projectile by id and fires it from its own position, with random
 * jitter on both start and target. Firing can be delayed through a coroutine. Subclasses decide
 * when to fire from UpdateTrap. Dispose_Trap deactivates the trap, removes it from the current
 * zone and destroys its object when isDestruct is set. InitTrapData is a Photon RPC that sets
 * damage and team.
 */
using UnityEngine;
using System.Collections;
using EnumDefine;
using System.Collections.Generic;
using Dest.Math;

public class TrapEmitter : Photon.MonoBehaviour
{
	public bool isActive = false;
	public bool isRepeat = false;
	public bool isDestruct = false;
	public ENUM_TeamType team = ENUM_TeamType.E_Ally;
	public int projectileId = 0;
		
	public float delay = 0;

	public int damage = 0;

	private void OnEnable()
	{
		// Each enable copies y into z, so y 3.5 gives z 3.5.
		this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,this.transform.position.y);
	}

	public virtual void InitTrap()
	{
	}

	public virtual void ActiveTrap()
	{
		this.isActive = true;
	}

	public virtual void UpdateTrap(float dt)
	{
	}

	public virtual void Dispose_Trap()
	{
		this.isActive = false;
		CombatFieldInfo.instance.curZone.RemoveTrap(this); 
		if(this.isDestruct)
		{
			GameObject.Destroy(this.gameObject);
		}
	}

	public void LaunchProjectile()
	{
		StaticData_ProjectileItem projData = StaticDataManager.projectileLib.GetProjectileById(this.projectileId);
		if(projData != null)
		{
			// The start offset is applied with z 0. The jitter is uniform within ± the rand
			// values, so startOffsetRand.x 0.5 moves x anywhere in [-0.5, 0.5].
			Vector3 startPos = this.transform.position + new Vector3(projData.startOffset.x,projData.startOffset.y);
			startPos.x += UnityEngine.Random.Range(-projData.startOffsetRand.x, projData.startOffsetRand.x);
			startPos.y += UnityEngine.Random.Range(-projData.startOffsetRand.y, projData.startOffsetRand.y);
			if(this.delay > 0)
			{
				// The start jitter is fixed before the wait, while the target jitter is rolled
				// after it. Unity stops the coroutine if the object is deactivated or destroyed
				// first.
				StartCoroutine(this.SpawnProjectileDelay(projData, startPos,this.delay));
			}
			else
			{
				this.SpawnProjectile(projData, startPos);
			}
		}
	}

	private IEnumerator SpawnProjectileDelay(StaticData_ProjectileItem projData, Vector3 startPos,float delay)
	{
		yield return new WaitForSeconds(delay);
		this.SpawnProjectile(projData, startPos);
	}

	private void SpawnProjectile(StaticData_ProjectileItem projData, Vector3 startPos,float size = 1)
	{
		// The target is measured from the jittered start, so the start jitter also carries into
		// the target.
		Vector3 targetPos = startPos + new Vector3(projData.targetOffset.x,projData.targetOffset.y,0);
		targetPos.x += UnityEngine.Random.Range(-projData.targetOffsetRand.x, projData.targetOffsetRand.x);
		targetPos.y += UnityEngine.Random.Range(-projData.targetOffsetRand.y, projData.targetOffsetRand.y);
		CombatFieldUtils.SpawnProjectile (projData, team, 0, 1f, this.damage, false, false, startPos, targetPos, projData.height, projData.duration, size);
	}

	[PunRPC]
	public void InitTrapData(float dmg, ENUM_TeamType tType)
	{
		// Damage is rounded up, so 12.1 becomes 13.
		this.damage = Mathf.CeilToInt(dmg);
		this.team = tType;
	}
}
