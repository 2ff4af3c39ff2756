/*
 * Turns Spine animation events on a combat role into skill actions: hit checks, damage, buffs,
 * sounds, effects, spawned roles and projectiles, and camera shake. SetOwner must run first,
 * because it binds the role and builds the map from event name to action that GetEventData looks
 * up. Only the client that owns the role acts on events, and most results the other clients must
 * see go out as RPCs to all of them. Damage and buffs read roleOwner.hitRoles, which GetHitRoles
 * refills from the role's attack box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseSkillListener : MonoBehaviour
{
	protected CombatRole roleOwner;
	protected CombatRole_ModelManager ownerModel;
	protected Dictionary<string, Action> eventDicNoParam;

	public virtual void SetOwner(CombatRole_ModelManager o)
	{
		ownerModel = o;
		roleOwner = o.roleOwner;
		// A fresh map is built on each call, so binding to a new owner drops any actions added
		// before.
		eventDicNoParam = new Dictionary<string, Action>();
		// The plain melee hit of a role's attack animation.
		eventDicNoParam.Add("OnHit", () => Skill_HitFly(1f, 0f, Vector2.zero, EnumDefine.ENUM_HitMovementType.E_BothPositive));
	}
	public virtual void DiposeSkillListener()
	{
		StopAllCoroutines();
	}
	public void GetEventData(Spine.Event e)
	{
		// Clients that don't own the role stop here; they learn the results through the RPCs the
		// owner sends.
		if (!roleOwner.photonView.isMine)
		{
			return;
		}
		Action action;
		if (eventDicNoParam.TryGetValue(e.Data.Name, out action))
		{
			action();
			return;
		}
		Debug.LogWarning("Role Listener : There is no action for : " + e.Data.Name);
	}
	public void GetHitRoles()
	{
		CombatFieldUtils.GetHitRoles(roleOwner);
	}
	public void SetAnimation(string value)
	{
		string[] paramList = DataUtils.SplitStringToStringList(value);
		// The first list entry names the animation on track 0, which loops only when a second
		// entry is exactly "true".
		ownerModel.aniController.state.SetAnimation(0, paramList[0], paramList.Length > 1 && paramList[1].Equals("true"));
	}
	// The master works out each hit and every copy of the role takes it and flies; moveDir is given for a right-facing owner.
	public void Skill_HitFly(float skillAdjust, float startSpeed, Vector2 moveDir, EnumDefine.ENUM_HitMovementType moveType)
	{
		GetHitRoles();
		if (!roleOwner.roleMovement.facingRight)
			moveDir.x = -moveDir.x;
		// One crit roll covers every role this swing hits. crit is a percent, so 25 means rolls
		// 0..24 crit.
		bool isCrit = UnityEngine.Random.Range(0, 100) < roleOwner.roleAttr.crit.current;
		for (int i = 0; i < roleOwner.hitRoles.Count; i++)
		{
			CombatRole role = roleOwner.hitRoles[i];
			Vector2 dir = moveDir;
			// BothPositive keeps the given push and BothNegative flips it. SideDepart pushes each
			// target away from the owner by x position, and SideGather pulls it toward the owner.
			if (moveType == EnumDefine.ENUM_HitMovementType.E_BothNegative)
				dir.x = -dir.x;
			else if (moveType == EnumDefine.ENUM_HitMovementType.E_SideDepart)
				dir.x = Mathf.Abs(dir.x) * (roleOwner.x > role.x ? -1 : 1);
			else if (moveType == EnumDefine.ENUM_HitMovementType.E_SideGather)
				dir.x = Mathf.Abs(dir.x) * (roleOwner.x < role.x ? -1 : 1);
			DMGResult result = DamageCalculator.CalculateDMG(roleOwner, role, skillAdjust, isCrit);
			role.photonView.RPC("ProjectileTakeDamageHitFlyNetwork", PhotonTargets.All, roleOwner.photonView.viewID, result.damageValue, result.hitType, result.damageType, startSpeed, dir);
			// The result goes back to its pool once the RPC has been sent.
			DamageCalculator.RecycleDamageResult(result);
		}
		// Called even when nothing was hit.
		roleOwner.OnHitRoles(roleOwner.hitRoles, skillAdjust);
	}
	public void Skill_AddBuff(bool isSelf, int buffId, int buffStack = 1)
	{
		StaticData_BuffItem buff = StaticDataManager.buffLib.GetBuffById(buffId);
		if (isSelf)
		{
			// A debuff on self is skipped while the owner is in hit-count state, blocking or
			// missing; other buffs always apply.
			if (!buff.isDebuff || (!roleOwner.isBeHitCount() && !roleOwner.isBlockState && !roleOwner.roleAttr.isMiss))
			{
				CombatFieldUtils.AddBuff(roleOwner, roleOwner, buffId, buffStack);
			}
			return;
		}
		for (int i = 0; i < roleOwner.hitRoles.Count; i++)
		{
			CombatRole role = roleOwner.hitRoles[i];
			// Targets that are gone or dead are skipped; debuffs also skip targets in hit-count,
			// block, miss or clean-damage state.
			if (role == null || role.isDie || (buff.isDebuff && (role.isBeHitCount() || role.isBlockState || role.roleAttr.isMiss || role.isCleanDamage)))
			{
				continue;
			}
			CombatFieldUtils.AddBuff(roleOwner, role, buffId, buffStack);
		}
	}
	public void Skill_DoPlayAudio(string resPath)
	{
		SoundCue.PlayPrefabAndDestroy(resPath);
	}
	public void Skill_PlayAudio(string resPath, bool isHitPlay = false)
	{
		// With isHitPlay set, the sound only plays when the last hit check found someone; it then
		// plays on every client.
		if (!isHitPlay || roleOwner.hitRoles.Count > 0)
		{
			MultiPlay_Logic.instance.photonView.RPC("OnNetwork_PlayAudio", PhotonTargets.All, resPath);
		}
	}
	public void Skill_PlayHitEffect(string resPath)
	{
		GetHitRoles();
		for (int i = 0; i < roleOwner.hitRoles.Count; i++)
		{
			roleOwner.hitRoles[i].photonView.RPC("AddModelHitImpactEffect", PhotonTargets.All, resPath);
		}
	}
	public void Skill_PlayerSceneEffect(string resPath, Vector2 pos, float height = 0f, float size = 1f)
	{
		// Scene effects are spawned only on this client from the pool, with z set to y and the
		// owner's facing mirrored.
		Transform effect = ObjectPool.instance.GetObjectByResPath(resPath);
		effect.position = new Vector3(pos.x, pos.y + height, pos.y);
		effect.localEulerAngles = new Vector3(0f, roleOwner.roleMovement.facingRight ? 0 : 180, 0f);
		effect.localScale = Vector3.one * size;
	}
	public CombatRole Skill_SpawnRole(int roleId, int attrId, int aiId, int missionId, Vector3 pos, EnumDefine.ENUM_TeamType team)
	{
		CombatRole role = CombatFieldUtils.SpawnRole(roleId, attrId, aiId, pos, team);
		role.missionId = missionId;
		// Spawned roles start with their AI already running.
		role.aiManager.isAIWorking = true;
		return role;
	}
	// Hashtable "StartOffset"/"TargetOffset" ("x:y") replace the table's offsets; "Speed" (units a second) sets the flight time.
	public void Skill_CreateProjectile(float skillAdjust, int projId, bool isCritEffect, Hashtable param = null, float size = 1f, float delay = 0f)
	{
		StaticData_ProjectileItem data = StaticDataManager.projectileLib.GetProjectileById(projId);
		if (data == null)
		{
			Debug.Log("[Skill Listener][Create Projectile][No Data][" + projId + "]");
			return;
		}
		Vector2 startOffset = param != null && param.ContainsKey("StartOffset") ? ParseOffset(param["StartOffset"]) : data.startOffset;
		Vector2 targetOffset = param != null && param.ContainsKey("TargetOffset") ? ParseOffset(param["TargetOffset"]) : data.targetOffset;
		Vector2 start = Jitter(roleOwner.positionV2 + Mirror(startOffset), data.startOffsetRand);
		Vector2 target = Jitter(start + Mirror(targetOffset), data.targetOffsetRand);
		// Speed turns distance into time; for example 6 units at speed 3 flies for 2 seconds.
		// Without it, the table duration is used.
		float duration = param != null && param.ContainsKey("Speed") ? Vector2.Distance(start, target) / Fun.GetFloat(param["Speed"].ToString()) : data.duration;
		StartCoroutine(SpawnProjectileDelay(data, skillAdjust, isCritEffect, start, target, duration, size, delay));
	}
	public void Skill_CreateProjectileTrackingTarget(float skillAdjust, int projId, bool isCritEffect)
	{
		StaticData_ProjectileItem data = StaticDataManager.projectileLib.GetProjectileById(projId);
		if (data == null)
			return;
		Vector2 start = Jitter(roleOwner.positionV2 + Mirror(data.startOffset), data.startOffsetRand);
		// Aims at the AI target when there is one, and otherwise at the usual offset point.
		Vector2 target = roleOwner.aiTargetRole != null ? Jitter(roleOwner.aiTargetRole.positionV2, data.targetOffsetRand) : Jitter(start + Mirror(data.targetOffset), data.targetOffsetRand);
		StartCoroutine(SpawnProjectileDelay(data, skillAdjust, isCritEffect, start, target, data.duration, 1f, 0f));
	}
	IEnumerator SpawnProjectileDelay(StaticData_ProjectileItem data, float skillAdjust, bool isCritEffect, Vector2 start, Vector2 target, float duration, float size, float delay)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		// Crit is rolled when the projectile actually spawns, after any delay.
		bool isCrit = UnityEngine.Random.Range(0, 100) < roleOwner.roleAttr.crit.current;
		// Spawned locally with the owner's view id; SpawnProjectile multiplies the attack by
		// skillAdjust.
		CombatFieldUtils.SpawnProjectile(data, roleOwner.teamType, roleOwner.photonView.viewID, skillAdjust, roleOwner.atk, isCrit, isCritEffect, start, target, data.height, duration, size);
	}
	Vector2 ParseOffset(object value)
	{
		string[] xy = value.ToString().Split(':');
		return new Vector2(Fun.GetFloat(xy[0]), Fun.GetFloat(xy[1]));
	}
	Vector2 Mirror(Vector2 offset)
	{
		// Offsets are written for a right-facing owner, so facing left flips x.
		return new Vector2(roleOwner.roleMovement.facingRight ? offset.x : -offset.x, offset.y);
	}
	static Vector2 Jitter(Vector2 pos, Vector2 rand)
	{
		// Adds a uniform offset within ±rand on each axis; a zero rand leaves the point unchanged.
		return pos + new Vector2(UnityEngine.Random.Range(-rand.x, rand.x), UnityEngine.Random.Range(-rand.y, rand.y));
	}
	public void Skill_CameraEffect_ShakeSmall(bool enableAtHit = true)
	{
		Skill_CameraEffect_Shake(0.025f, 0.025f, 0.07f, enableAtHit);
	}
	public void Skill_CameraEffect_ShakeNormal(bool enableAtHit = true)
	{
		Skill_CameraEffect_Shake(0.05f, 0.05f, 0.1f, enableAtHit);
	}
	public void Skill_CameraEffect_ShakeHuge(bool enableAtHit = true)
	{
		Skill_CameraEffect_Shake(0.075f, 0.075f, 0.13f, enableAtHit);
	}
	public void Skill_CameraEffect_Shake(float x = 0.05f, float y = 0.05f, float duration = 0.1f, bool enableAtHit = true)
	{
		if (!enableAtHit || roleOwner.hitRoles.Count > 0)
		{
			CameraManager.instance.effectControl.StartCameraShake(x, y, duration);
		}
	}
	public void Skill_ShowBoneEffect(int idx, float duration)
	{
		// The search includes inactive children, so hidden bone effects can be found and switched
		// on; every one with the index is used.
		SkillParticleIdenitfier[] list = GetComponentsInChildren<SkillParticleIdenitfier>(true);
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].idx == idx)
			{
				list[i].gameObject.SetActive(true);
				list[i].StartParticle(duration);
			}
		}
	}
	public void Skill_HideBoneEffect(int idx)
	{
		SkillParticleIdenitfier[] list = GetComponentsInChildren<SkillParticleIdenitfier>(true);
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].idx == idx)
			{
				list[i].gameObject.SetActive(false);
				list[i].StopParticle();
			}
		}
	}
}
