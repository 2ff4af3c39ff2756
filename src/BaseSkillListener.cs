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
		roleOwner = o.GetComponentInParent<CombatRole>();
		eventDicNoParam = new Dictionary<string, Action>();
	}
	public virtual void DiposeSkillListener()
	{
		StopAllCoroutines();
	}
	public void GetEventData(Spine.Event e)
	{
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
		throw new NotImplementedException();
	}
	public void SetAnimation(string value)
	{
		throw new NotImplementedException();
	}
	public void Skill_HitFly(float skillAdjust, float startSpeed, Vector2 moveDir, EnumDefine.ENUM_HitMovementType moveType)
	{
		throw new NotImplementedException();
	}
	public void Skill_AddBuff(bool isSelf, int buffId, int buffStack = 1)
	{
		StaticData_BuffItem buff = StaticDataManager.buffLib.GetBuffById(buffId);
		if (isSelf)
		{
			if (!buff.isDebuff || (!roleOwner.isBeHitCount() && !roleOwner.isBlockState && !roleOwner.roleAttr.isMiss))
			{
				CombatFieldUtils.AddBuff(roleOwner, roleOwner, buffId, buffStack);
			}
			return;
		}
		for (int i = 0; i < roleOwner.hitRoles.Count; i++)
		{
			CombatRole role = roleOwner.hitRoles[i];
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
		Transform effect = ObjectPool.instance.GetObjectByResPath(resPath);
		effect.position = new Vector3(pos.x, pos.y + height, pos.y);
		effect.localEulerAngles = new Vector3(0f, roleOwner.roleMovement.facingRight ? 0 : 180, 0f);
		effect.localScale = Vector3.one * size;
	}
	public CombatRole Skill_SpawnRole(int roleId, int attrId, int aiId, int level, Vector3 pos, EnumDefine.ENUM_TeamType team)
	{
		throw new NotImplementedException();
	}
	public void Skill_CreateProjectile(float skillAdjust, int projId, bool isCritEffect, Hashtable param = null, float size = 1f, float delay = 0f)
	{
		throw new NotImplementedException();
	}
	public void Skill_CreateProjectileTrackingTarget(float skillAdjust, int projId, bool isCritEffect)
	{
		throw new NotImplementedException();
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
