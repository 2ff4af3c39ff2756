/*
 * Adds fire-thruster events to the base listener. "OnCreateEffect" sends one effect from the
 * projectile to its target position over the projectile's curLife and hides the mark.
 * "Show3TargetPosMark" and "OnCreate3Effect" work as a pair. The first places three marks, at the
 * target and 2 units to either side. The second spawns three effects at the same spacing around
 * the projectile and destroys those marks. Both hit events launch roles forward and add the buff.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileSkillListener_FireThruster : ProjectileSkillListener
{
	public string effectResPath = "Effects/Thruster/Effect_Thruster_Fire01";
	/// <summary>
	/// Zero or below disables the buff on both hit events.
	/// </summary>
	public int buffId = Config.BUFF_FIRE;
	/// <summary>
	/// Marks made by Show3TargetPosMark, kept until OnCreate3Effect destroys them.
	/// </summary>
	private List<GameObject> targetPosList = new List<GameObject>();
	public override void SetOwner(BaseProjectile o)
	{
		base.SetOwner(o);
		eventDicNoParam.Add("OnCreateEffect", OnCreateEffect);
		eventDicNoParam.Add("OnCreate3Effect", OnCreate3Effect);
		eventDicNoParam.Add("Show3TargetPosMark", Show3TargetPosMark);
		eventDicNoParam.Add("OnHit", OnHit);
		eventDicNoParam.Add("OnHitWithoutCleanRole", OnHitWithoutCleanRole);
	}
	public void OnCreateEffect()
	{
		Skill_PlayerSceneEffect(effectResPath, proOwner.transform.position, proOwner.targetPos, proOwner.curLife, 0f);
		HideTargetPosMark();
		// The sound plays whether or not anything was hit.
		Skill_PlayAudio("SFX/SFX_FireHit_01", false);
	}
	public void OnCreate3Effect()
	{
		Skill_PlayerSceneEffect(effectResPath, proOwner.transform.position, 0f);
		Skill_PlayerSceneEffect(effectResPath, new Vector2(proOwner.transform.position.x, proOwner.transform.position.y) + new Vector2(-2f, 0f), 0f);
		Skill_PlayerSceneEffect(effectResPath, new Vector2(proOwner.transform.position.x, proOwner.transform.position.y) + new Vector2(2f, 0f), 0f);
		for (int i = 0; i < targetPosList.Count; i++)
		{
			// The marks are destroyed, not returned to the pool.
			Object.Destroy(targetPosList[i]);
		}
		targetPosList.Clear();
		Skill_PlayAudio("SFX/SFX_FireHit_01", false);
	}
	public void Show3TargetPosMark()
	{
		Vector3 targetPos = proOwner.targetPos;
		targetPosList.Clear();
		GameObject mark = ObjectPool.instance.GetObjectByResPath("Utils/ProjectileTargetPosMark").gameObject;
		mark.RemoveFromDontDestroyOnLoad();
		mark.transform.position = targetPos;
		mark.transform.localScale = new Vector3(1.2f, 0.6f, 1f);
		targetPosList.Add(mark);
		mark = ObjectPool.instance.GetObjectByResPath("Utils/ProjectileTargetPosMark").gameObject;
		mark.RemoveFromDontDestroyOnLoad();
		mark.transform.position = targetPos + new Vector3(-2f, 0f, 0f);
		mark.transform.localScale = new Vector3(1.2f, 0.6f, 1f);
		targetPosList.Add(mark);
		mark = ObjectPool.instance.GetObjectByResPath("Utils/ProjectileTargetPosMark").gameObject;
		mark.RemoveFromDontDestroyOnLoad();
		mark.transform.position = targetPos + new Vector3(2f, 0f, 0f);
		mark.transform.localScale = new Vector3(1.2f, 0.6f, 1f);
		targetPosList.Add(mark);
	}
	public void OnHit()
	{
		// Clearing the struck set lets this event hit roles that earlier events already struck.
		OnCleanHasHitRoles();
		Skill_HitFly(1f, 3f, new Vector2(10f, 0f), EnumDefine.ENUM_HitMovementType.E_BothPositive);
		if (buffId > 0)
		{
			Skill_AddBuff(false, buffId);
		}
		Skill_PlayAudio("SFX/SFX_FireHit_01");
	}
	/// <summary>
	/// Same as OnHit but keeps hasHitRoles, so roles already struck are skipped.
	/// </summary>
	public void OnHitWithoutCleanRole()
	{
		Skill_HitFly(1f, 3f, new Vector2(10f, 0f), EnumDefine.ENUM_HitMovementType.E_BothPositive);
		if (buffId > 0)
		{
			Skill_AddBuff(false, buffId);
		}
		Skill_PlayAudio("SFX/SFX_FireHit_01");
	}
}
