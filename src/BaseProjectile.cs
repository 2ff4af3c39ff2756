/*
 * Runs one pooled, networked projectile from a start point to a target point over a fixed life,
 * then returns it to the pool. InitProjectile must be called after the object is taken from the
 * pool. It resets all per-flight state, turns and scales the projectile, and hooks the model's
 * Spine animation events into its skill listener. Update counts life down in game time, and
 * Dispose undoes the setup once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseProjectile : Photon.MonoBehaviour
{
	public BaseProjectile_ModelManager modelManager;
	[System.NonSerialized]
	public CombatRole roleOwner;
	public StaticData_ProjectileItem projData;
	public EnumDefine.ENUM_TeamType teamType;
	public float baseATK;
	public float critBonus;
	public bool isCrit;
	public bool isCritEffect;
	public bool isMovingRight;
	public Vector2 targetPos;
	public float curLife;
	public string param = string.Empty;
	public List<CombatRole> hitRoles = new List<CombatRole>();
	public List<CombatRole> hasHitRoles = new List<CombatRole>();

	Vector2 startPos;
	float duration;
	float height;
	bool isFlying;
	Transform targetPosMark;
	ProjectileSkillListener listener;

	public void InitProjectile(StaticData_ProjectileItem data, EnumDefine.ENUM_TeamType team, CombatRole owner, float atk, bool crit, bool critEffect, Vector2 start, Vector2 target, float h, float dur, float size, string p)
	{
		projData = data;
		teamType = team;
		roleOwner = owner;
		baseATK = atk;
		// With no owner, the crit multiplier is plain 1.
		critBonus = owner != null ? owner.roleAttr.critBonus.current : 1f;
		isCrit = crit;
		isCritEffect = critEffect;
		startPos = start;
		targetPos = target;
		height = h;
		// Flight time and remaining life start equal, and UpdateFlight turns their ratio into
		// progress.
		duration = curLife = dur;
		param = p ?? string.Empty;
		isMovingRight = target.x >= start.x;
		hitRoles.Clear();
		hasHitRoles.Clear();
		// Turned 180 degrees about Y when travelling left.
		transform.localEulerAngles = new Vector3(0f, isMovingRight ? 0 : 180, 0f);
		transform.localScale = Vector3.one * size;
		isFlying = true;
		UpdateFlight();
		if (modelManager.atkSize != null)
			modelManager.atkSize.ResetBodyBox();
		listener = modelManager.GetComponent<ProjectileSkillListener>();
		if (listener != null)
			listener.SetOwner(this);
		// Unsubscribing first keeps a reused pooled object from getting the handler twice.
		modelManager.aniController.state.Event -= OnAnimEvent;
		modelManager.aniController.state.Event += OnAnimEvent;
	}

	void OnAnimEvent(Spine.TrackEntry entry, Spine.Event e)
	{
		// Animation events that arrive after Dispose are ignored.
		if (isFlying && listener != null)
			listener.GetEventData(e);
	}

	void Update()
	{
		if (!isFlying)
			return;
		curLife -= TimeManager.deltaTime;
		UpdateFlight();
		if (curLife <= 0f)
			OnProjectileEnd();
	}

	// Ground position goes linearly from start to target; a separate model rises on an arc of the given height.
	void UpdateFlight()
	{
		// Progress t runs from 0 to 1, and a zero duration lands at once. Arc height is
		// 4h·t·(1−t); for example h 2 at t 0.5 gives 2.
		float t = duration > 0f ? Mathf.Clamp01(1f - curLife / duration) : 1f;
		Vector2 p = startPos + (targetPos - startPos) * t;
		// z is set to y, as for every object placed in the field.
		transform.position = new Vector3(p.x, p.y, p.y);
		if (modelManager.transform != transform)
			modelManager.transform.localPosition = new Vector3(0f, height * 4f * t * (1f - t), 0f);
	}

	public void ShowTargetPosMark(float size)
	{
		ShowTargetPosMark(size, size * 0.5f);
	}
	public void ShowTargetPosMark(float width, float height)
	{
		if (targetPosMark == null)
			targetPosMark = ObjectPool.instance.GetObjectByResPath("Utils/ProjectileTargetPosMark");
		targetPosMark.position = new Vector3(targetPos.x, targetPos.y, targetPos.y);
		targetPosMark.localScale = new Vector3(width, height, 1f);
	}
	public void HideTargetPosMark()
	{
		ObjectPool.instance.RecycleObject(targetPosMark);
		targetPosMark = null;
	}
	// A hook for projectiles that end on impact; the base one flies on through its hits (a fire wall hits again and again).
	public virtual void OnProjectileHitRoles(float skillAdjust)
	{
	}
	public void OnProjectileEnd()
	{
		Dispose();
	}
	public void Dispose()
	{
		// isFlying stops a second Dispose from recycling the object twice.
		if (!isFlying)
			return;
		isFlying = false;
		modelManager.aniController.state.Event -= OnAnimEvent;
		HideTargetPosMark();
		if (CombatFieldInfo.instance != null && modelManager.atkSize != null)
			CombatFieldInfo.instance.RemoveBlocker(modelManager.atkSize);
		StopAllCoroutines();
		if (listener != null)
			listener.StopAllCoroutines();
		roleOwner = null;
		hitRoles.Clear();
		hasHitRoles.Clear();
		// Owner and hit lists are cleared before recycling, so the pooled object holds on to no
		// role.
		ObjectPool.instance.RecycleObject(transform);
	}
}
