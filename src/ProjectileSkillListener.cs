/*
 * Turns Spine animation events on a projectile into combat actions. On the owning client, the
 * event name is looked up in one of four handler tables, chosen by the parameter the event
 * carries, and the matching method runs. Hit methods refresh the projectile's hit list at most
 * once per frame and drop roles already struck. They then ask the master client by RPC to apply
 * damage and movement, and record each role as struck. Buff, audio and shake methods read the same
 * hit list without refreshing it, so they are meant to follow a hit call on the same event.
 * SetOwner must run before any event arrives, and subclasses extend the tables after calling the
 * base.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileSkillListener : MonoBehaviour
{
	/// <summary>
	/// Projectile this listener acts for; every handler reads or changes its hit lists, flags or
	/// model.
	/// </summary>
	protected BaseProjectile proOwner;
	/// <summary>
	/// Handler tables keyed by Spine event name, one per parameter type; GetEventData picks the
	/// table from the event's payload. One name may sit in several tables, as ShowTargetPosMark
	/// does.
	/// </summary>
	protected Dictionary<string, Action> eventDicNoParam;
	protected Dictionary<string, Action<int>> eventDicWithInt;
	protected Dictionary<string, Action<float>> eventDicWithFloat;
	protected Dictionary<string, Action<string>> eventDicWithString;
	/// <summary>
	/// Set once the hit query has run this frame and cleared at end of frame, so the query runs at
	/// most once per frame.
	/// </summary>
	private bool isGetHitRoles;
	/// <summary>
	/// Rebuilds all four tables, so earlier registrations are lost. Overrides must call this first
	/// and then add names, and adding a name already in the same table throws.
	/// </summary>
	public virtual void SetOwner(BaseProjectile o)
	{
		proOwner = o;
		isGetHitRoles = false;
		eventDicNoParam = new Dictionary<string, Action>();
		eventDicWithInt = new Dictionary<string, Action<int>>();
		eventDicWithFloat = new Dictionary<string, Action<float>>();
		eventDicWithString = new Dictionary<string, Action<string>>();
		eventDicNoParam.Add("GetHitRoles", GetHitRoles);
		eventDicNoParam.Add("OnCleanHasHitRoles", OnCleanHasHitRoles);
		eventDicWithFloat.Add("ShowTargetPosMark", ShowTargetPosMark);
		eventDicWithString.Add("ShowTargetPosMark", ShowTargetPosMark);
		eventDicNoParam.Add("HideTargetPosMark", HideTargetPosMark);
		eventDicNoParam.Add("OnProjectileFlyFinished", OnProjectileFlyFinished);
		eventDicNoParam.Add("AddCombatFieldBlocker", AddCombatFieldBlocker);
		eventDicWithString.Add("SetAnimation", SetAnimation);
	}
	/// <summary>
	/// Only the client that owns the projectile's photon view acts, so hit RPCs are sent once. The
	/// first non-empty payload picks the table: a nonzero Int, else a nonzero Float, else a
	/// non-empty String, else the no-parameter table. A name missing from the chosen table goes
	/// straight to the warning without trying the others. An event whose intended value is 0 is
	/// treated as having no parameter.
	/// </summary>
	public void GetEventData(Spine.Event e)
	{
		if (!proOwner.photonView.isMine)
		{
			return;
		}
		if (e.Int != 0)
		{
			if (eventDicWithInt.ContainsKey(e.Data.Name))
			{
				eventDicWithInt[e.Data.Name](e.Int);
				return;
			}
		}
		else if (e.Float != 0f)
		{
			if (eventDicWithFloat.ContainsKey(e.Data.Name))
			{
				eventDicWithFloat[e.Data.Name](e.Float);
				return;
			}
		}
		else if (!string.IsNullOrEmpty(e.String))
		{
			if (eventDicWithString.ContainsKey(e.Data.Name))
			{
				eventDicWithString[e.Data.Name](e.String);
				return;
			}
		}
		else if (eventDicNoParam.ContainsKey(e.Data.Name))
		{
			eventDicNoParam[e.Data.Name]();
			return;
		}
		Debug.LogWarning("Role Listener : There is no action for : " + e.Data.Name);
	}
	/// <summary>
	/// Later calls in the same frame skip the query and reuse proOwner.hitRoles as it stands,
	/// including any removals the hit loops made.
	/// </summary>
	public void GetHitRoles()
	{
		if (!isGetHitRoles)
		{
			CombatFieldUtils.GetHitRoles(proOwner);
			isGetHitRoles = true;
			StartCoroutine(ResetIsGetHitRoles());
		}
	}
	private IEnumerator ResetIsGetHitRoles()
	{
		yield return new WaitForEndOfFrame();
		isGetHitRoles = false;
	}
	public void ShowTargetPosMark(float size)
	{
		proOwner.ShowTargetPosMark(size);
	}
	/// <summary>
	/// Accepts "size" or "width:height": "2:1" gives width 2 and height 1, while "1.5" is a single
	/// size of 1.5. Parts past the second are ignored.
	/// </summary>
	public void ShowTargetPosMark(string sizeStr)
	{
		string[] sizeList = sizeStr.Split(':');
		if (sizeList.Length == 1)
		{
			float size = Fun.GetFloat(sizeList[0]);
			proOwner.ShowTargetPosMark(size);
		}
		else
		{
			float width = Fun.GetFloat(sizeList[0]);
			float height = Fun.GetFloat(sizeList[1]);
			proOwner.ShowTargetPosMark(width, height);
		}
	}
	public void HideTargetPosMark()
	{
		proOwner.HideTargetPosMark();
	}
	public void OnProjectileFlyFinished()
	{
		proOwner.OnProjectileEnd();
	}
	public void OnCleanHasHitRoles()
	{
		proOwner.hasHitRoles.Clear();
	}
	public void AddCombatFieldBlocker()
	{
		CombatFieldInfo.instance.AddBlocker(proOwner.modelManager.atkSize);
	}
	public void SetAnimation(string value)
	{
		// The value splits into an animation name and an optional loop flag, which is true only
		// for the exact text "true".
		string[] paramList = DataUtils.SplitStringToStringList(value);
		PlayAnimation(paramList[0], (paramList.Length > 1) ? paramList[1].Equals("true") : false);
	}
	public void PlayAnimation(string value, bool isLoop = false)
	{
		// Plays on track 0, replacing whatever that track was playing.
		proOwner.modelManager.aniController.state.SetAnimation(0, value, isLoop);
	}
	/// <summary>
	/// Walks backwards because entries are removed during the loop. A role already in hasHitRoles
	/// is dropped from hitRoles, so afterwards hitRoles holds only the roles newly struck. Each
	/// role is damaged once until OnCleanHasHitRoles clears the set. The owner role is told of the
	/// hits even when the list is empty.
	/// </summary>
	public void Skill_Hit_DamageOnly(float skillAdjust)
	{
		GetHitRoles();
		for (int i = proOwner.hitRoles.Count - 1; i >= 0; i--)
		{
			if (proOwner.hasHitRoles.Contains(proOwner.hitRoles[i]))
			{
				proOwner.hitRoles.RemoveAt(i);
				continue;
			}
			SkillDistributor.instance.photonView.RPC("ProjectileSkill_Hit_DamageOnly", PhotonNetwork.masterClient, proOwner.photonView.viewID, proOwner.hitRoles[i].photonView.viewID, skillAdjust, proOwner.isCrit, proOwner.isMovingRight ? new Vector2(1f, 0f) : new Vector2(-1f, 0f));
			proOwner.hasHitRoles.Add(proOwner.hitRoles[i]);
		}
		if (proOwner.hitRoles.Count > 0)
		{
			proOwner.OnProjectileHitRoles(skillAdjust);
			if (proOwner.isCrit && proOwner.isCritEffect)
			{
				Skill_CameraEffect_ShakeNormal();
			}
		}
		if (proOwner.roleOwner != null)
		{
			proOwner.roleOwner.OnHitRoles(proOwner.hitRoles, skillAdjust);
		}
	}
	/// <summary>
	/// Same flow as Skill_Hit_DamageOnly, sending the ProjectileSkill_Hit RPC instead.
	/// </summary>
	public void Skill_Hit(float skillAdjust = 1f)
	{
		GetHitRoles();
		for (int i = proOwner.hitRoles.Count - 1; i >= 0; i--)
		{
			if (proOwner.hasHitRoles.Contains(proOwner.hitRoles[i]))
			{
				proOwner.hitRoles.RemoveAt(i);
				continue;
			}
			SkillDistributor.instance.photonView.RPC("ProjectileSkill_Hit", PhotonNetwork.masterClient, proOwner.photonView.viewID, proOwner.hitRoles[i].photonView.viewID, skillAdjust, proOwner.isCrit, proOwner.isMovingRight ? new Vector2(1f, 0f) : new Vector2(-1f, 0f));
			proOwner.hasHitRoles.Add(proOwner.hitRoles[i]);
		}
		if (proOwner.hitRoles.Count > 0)
		{
			proOwner.OnProjectileHitRoles(skillAdjust);
			if (proOwner.isCrit && proOwner.isCritEffect)
			{
				Skill_CameraEffect_ShakeNormal();
			}
		}
		if (proOwner.roleOwner != null)
		{
			proOwner.roleOwner.OnHitRoles(proOwner.hitRoles, skillAdjust);
		}
	}
	/// <summary>
	/// moveDir is given for a right-moving projectile, and its x is negated when moving left, so
	/// (0.5, 0) becomes (-0.5, 0). AdjustMoveDir then shapes it per role before the RPC, which also
	/// carries the tween time and ease.
	/// </summary>
	public void Skill_HitBack(float skillAdjust, Vector2 moveDir, float time, EnumDefine.ENUM_HitMovementType moveType, TweenLiteDesc.EaseType ease)
	{
		GetHitRoles();
		moveDir.Set(proOwner.isMovingRight ? moveDir.x : -moveDir.x, moveDir.y);
		for (int i = proOwner.hitRoles.Count - 1; i >= 0; i--)
		{
			if (proOwner.hasHitRoles.Contains(proOwner.hitRoles[i]))
			{
				proOwner.hitRoles.RemoveAt(i);
				continue;
			}
			Vector2 hitVec = AdjustMoveDir(proOwner.hitRoles[i], moveDir, moveType);
			SkillDistributor.instance.photonView.RPC("ProjectileSkill_HitBack", PhotonNetwork.masterClient, proOwner.photonView.viewID, proOwner.hitRoles[i].photonView.viewID, skillAdjust, proOwner.isCrit, hitVec, time, ease);
			proOwner.hasHitRoles.Add(proOwner.hitRoles[i]);
		}
		if (proOwner.hitRoles.Count > 0)
		{
			proOwner.OnProjectileHitRoles(skillAdjust);
			if (proOwner.isCrit && proOwner.isCritEffect)
			{
				Skill_CameraEffect_ShakeNormal();
			}
		}
		if (proOwner.roleOwner != null)
		{
			proOwner.roleOwner.OnHitRoles(proOwner.hitRoles, skillAdjust);
		}
	}
	/// <summary>
	/// Like Skill_HitBack, but the RPC carries a launch speed and the adjusted direction instead of
	/// a time and ease.
	/// </summary>
	public void Skill_HitFly(float skillAdjust, float startSpeed, Vector2 moveDir, EnumDefine.ENUM_HitMovementType moveType, BodyPart ignorePart = null)
	{
		GetHitRoles();
		moveDir.Set(proOwner.isMovingRight ? moveDir.x : -moveDir.x, moveDir.y);
		for (int i = proOwner.hitRoles.Count - 1; i >= 0; i--)
		{
			if (proOwner.hasHitRoles.Contains(proOwner.hitRoles[i]))
			{
				proOwner.hitRoles.RemoveAt(i);
				continue;
			}
			Vector2 hitVec = AdjustMoveDir(proOwner.hitRoles[i], moveDir, moveType);
			SkillDistributor.instance.photonView.RPC("ProjectileSkill_HitFly", PhotonNetwork.masterClient, proOwner.photonView.viewID, proOwner.hitRoles[i].photonView.viewID, skillAdjust, proOwner.isCrit, startSpeed, hitVec);
			proOwner.hasHitRoles.Add(proOwner.hitRoles[i]);
		}
		if (proOwner.hitRoles.Count > 0)
		{
			proOwner.OnProjectileHitRoles(skillAdjust);
			if (proOwner.isCrit && proOwner.isCritEffect)
			{
				Skill_CameraEffect_ShakeNormal();
			}
		}
		if (proOwner.roleOwner != null)
		{
			proOwner.roleOwner.OnHitRoles(proOwner.hitRoles, skillAdjust);
		}
	}
	/// <summary>
	/// A self buff goes to the owner role, and a debuff is skipped while that role is hit-counting,
	/// blocking or missing. The return ends the call even with no owner role. Otherwise it walks
	/// hitRoles without refreshing them, so it acts on the roles left by the last hit call. Null
	/// and dead roles are skipped, and debuffs also skip roles hit-counting, blocking, missing or
	/// with isCleanDamage set.
	/// </summary>
	public void Skill_AddBuff(bool isSelf, int buffId, int buffStack = 1)
	{
		StaticData_BuffItem buffData = StaticDataManager.buffLib.GetBuffById(buffId);
		if (isSelf)
		{
			if (proOwner.roleOwner != null && (!buffData.isDebuff || (buffData.isDebuff && !proOwner.roleOwner.isBeHitCount() && !proOwner.roleOwner.isBlockState && !proOwner.roleOwner.roleAttr.isMiss)))
			{
				CombatFieldUtils.AddBuff(proOwner, proOwner.roleOwner, buffId, buffStack);
			}
			return;
		}
		for (int i = 0; i < proOwner.hitRoles.Count; i++)
		{
			if (proOwner.hitRoles[i] == null || proOwner.hitRoles[i].isDie || (buffData.isDebuff && proOwner.hitRoles[i].isBeHitCount()) || (buffData.isDebuff && proOwner.hitRoles[i].isBlockState) || (buffData.isDebuff && proOwner.hitRoles[i].roleAttr.isMiss) || (buffData.isDebuff && proOwner.hitRoles[i].isCleanDamage))
			{
				continue;
			}
			CombatFieldUtils.AddBuff(proOwner, proOwner.hitRoles[i], buffId, buffStack);
		}
	}
	/// <summary>
	/// With isHitPlay true, the sound plays only if the last hit call left at least one role. It is
	/// sent to all clients.
	/// </summary>
	public void Skill_PlayAudio(string resPath, bool isHitPlay = true)
	{
		if (!isHitPlay || proOwner.hitRoles.Count > 0)
		{
			MultiPlay_Logic.instance.photonView.RPC("OnNetwork_PlayAudio", PhotonTargets.All, resPath);
		}
	}
	/// <summary>
	/// If a hit call ran earlier this frame, the query is skipped and only the roles just struck
	/// get the effect.
	/// </summary>
	public void Skill_PlayHitEffect(string resPath)
	{
		GetHitRoles();
		for (int i = 0; i < proOwner.hitRoles.Count; i++)
		{
			proOwner.hitRoles[i].photonView.RPC("AddModelHitImpactEffect", PhotonTargets.All, resPath);
		}
	}
	/// <summary>
	/// Places a pooled effect at the ground point raised by height, with z copying the ground y. It
	/// turns 180 degrees around y when the projectile moves left.
	/// </summary>
	public void Skill_PlayerSceneEffect(string resPath, Vector2 pos, float height, float size = 1f)
	{
		Transform effect = ObjectPool.instance.GetObjectByResPath(resPath);
		effect.transform.position = new Vector3(pos.x, pos.y + height, pos.y);
		effect.transform.localEulerAngles = new Vector3(0f, proOwner.isMovingRight ? 0 : 180, 0f);
		effect.transform.localScale = Vector3.one * size;
	}
	/// <summary>
	/// Same placement, then a coroutine carries the effect to tarPos over life seconds.
	/// </summary>
	public void Skill_PlayerSceneEffect(string resPath, Vector2 pos, Vector2 tarPos, float life, float height = 0f, float size = 1f)
	{
		Transform effect = ObjectPool.instance.GetObjectByResPath(resPath);
		effect.transform.position = new Vector3(pos.x, pos.y + height, pos.y);
		effect.transform.localEulerAngles = new Vector3(0f, proOwner.isMovingRight ? 0 : 180, 0f);
		effect.transform.localScale = Vector3.one * size;
		StartCoroutine(StartMoveEffect(effect, pos, tarPos, life, height));
	}
	/// <summary>
	/// Moves linearly by elapsed fraction: with life 0.5, after 0.25 seconds the effect sits
	/// halfway. The final position snaps to tarPos, so a life of zero or less places it there at
	/// once.
	/// </summary>
	private IEnumerator StartMoveEffect(Transform go, Vector2 startPos, Vector2 tarPos, float life, float height)
	{
		Vector2 vel = tarPos - startPos;
		float curLife = 0f;
		while (curLife < life)
		{
			Vector2 v = startPos + vel * (curLife / life);
			go.transform.position = new Vector3(v.x, v.y + height, v.y);
			curLife += TimeManager.deltaTime;
			yield return null;
		}
		curLife = life;
		go.transform.position = new Vector3(tarPos.x, tarPos.y + height, tarPos.y);
	}
	/// <summary>
	/// Only the three listed types change the direction; any other returns it unchanged.
	/// E_BothNegative flips x. E_SideDepart pushes away from the attack box's x, and E_SideGather
	/// pulls toward it; both keep only the magnitude of x. With the box at x 3 and a role at x 1, a
	/// moveDir of (5, 0) gives (-5, 0) for SideDepart and (5, 0) for SideGather. At equal x, both
	/// give positive x.
	/// </summary>
	private Vector2 AdjustMoveDir(CombatRole role, Vector2 moveDir, EnumDefine.ENUM_HitMovementType moveType)
	{
		Vector2 result = moveDir;
		switch (moveType)
		{
		case EnumDefine.ENUM_HitMovementType.E_BothNegative:
			result = new Vector2(-moveDir.x, moveDir.y);
			break;
		case EnumDefine.ENUM_HitMovementType.E_SideDepart:
		{
			int sign = 1;
			if (proOwner.modelManager.atkSize.transform.position.x > role.x)
			{
				sign = -1;
			}
			result = new Vector2(Mathf.Abs(moveDir.x) * sign, moveDir.y);
			break;
		}
		case EnumDefine.ENUM_HitMovementType.E_SideGather:
		{
			int sign = 1;
			if (proOwner.modelManager.atkSize.transform.position.x < role.x)
			{
				sign = -1;
			}
			result = new Vector2(Mathf.Abs(moveDir.x) * sign, moveDir.y);
			break;
		}
		}
		return result;
	}
	/// <summary>
	/// The start is the projectile position plus the table offset, mirrored on x when moving left,
	/// plus random jitter within ±startOffsetRand on each axis; z copies y. With a delay, the start
	/// is fixed now but the target is rolled at spawn time. Unknown ids only log.
	/// </summary>
	public void Skill_CreateProjectile(float skillAdjust, int projId, float size = 1f, float delay = 0f)
	{
		StaticData_ProjectileItem projData = StaticDataManager.projectileLib.GetProjectileById(projId);
		if (projData != null)
		{
			Vector3 startPos = proOwner.transform.position + new Vector3(proOwner.isMovingRight ? projData.startOffset.x : -projData.startOffset.x, projData.startOffset.y, 0f);
			startPos.x += UnityEngine.Random.Range(-projData.startOffsetRand.x, projData.startOffsetRand.x);
			startPos.y += UnityEngine.Random.Range(-projData.startOffsetRand.y, projData.startOffsetRand.y);
			startPos.z = startPos.y;
			if (delay > 0f)
			{
				StartCoroutine(SpawnProjectileDelay(skillAdjust, projData, startPos, size, delay));
			}
			else
			{
				SpawnProjectile(skillAdjust, projData, startPos, size);
			}
		}
		else
		{
			Debug.Log("[Proj Skill Listener][Create Projectile][No Data][" + projId + "]");
		}
	}
	/// <summary>
	/// The target is measured from the start, mirrored and jittered the same way. senderRoleId
	/// stays -1 when the projectile has no owner role.
	/// </summary>
	private void SpawnProjectile(float skillAdjust, StaticData_ProjectileItem projData, Vector3 startPos, float size)
	{
		Vector3 tarPos = startPos + new Vector3(proOwner.isMovingRight ? projData.targetOffset.x : -projData.targetOffset.x, projData.targetOffset.y, 0f);
		tarPos.x += UnityEngine.Random.Range(-projData.targetOffsetRand.x, projData.targetOffsetRand.x);
		tarPos.y += UnityEngine.Random.Range(-projData.targetOffsetRand.y, projData.targetOffsetRand.y);
		tarPos.z = tarPos.y;
		int senderRoleId = -1;
		if (proOwner.roleOwner)
		{
			senderRoleId = proOwner.roleOwner.photonView.viewID;
		}
		CombatFieldUtils.SpawnProjectile(projData, proOwner.teamType, senderRoleId, skillAdjust, proOwner.baseATK, proOwner.isCrit, proOwner.isCritEffect, new Vector2(startPos.x, startPos.y), new Vector2(tarPos.x, tarPos.y), projData.height, projData.duration, size);
	}
	private IEnumerator SpawnProjectileDelay(float skillAdjust, StaticData_ProjectileItem projData, Vector3 startPos, float size, float delay)
	{
		yield return new WaitForSeconds(delay);
		SpawnProjectile(skillAdjust, projData, startPos, size);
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
	/// <summary>
	/// With enableAtHit true, the last hit call must have left at least one role; with false it
	/// shakes regardless. The three presets above grow in amplitude and duration from small to
	/// huge.
	/// </summary>
	public void Skill_CameraEffect_Shake(float x, float y, float duration, bool enableAtHit = true)
	{
		if (!enableAtHit || (enableAtHit && proOwner.hitRoles.Count > 0))
		{
			CameraManager.instance.effectControl.StartCameraShake(x, y, duration);
		}
	}
	/// <summary>
	/// Searches inactive children too, and starts every particle whose idx matches, not just the
	/// first.
	/// </summary>
	public void Skill_ShowBoneEffect(int idx, float duration)
	{
		SkillParticleIdenitfier[] particles = gameObject.GetComponentsInChildren<SkillParticleIdenitfier>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			if (particles[i].idx == idx)
			{
				particles[i].gameObject.SetActive(true);
				particles[i].StartParticle(duration);
			}
		}
	}
	public void Skill_HideBoneEffect(int idx)
	{
		SkillParticleIdenitfier[] particles = gameObject.GetComponentsInChildren<SkillParticleIdenitfier>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			if (particles[i].idx == idx)
			{
				particles[i].gameObject.SetActive(false);
				particles[i].StopParticle();
			}
		}
	}
}
