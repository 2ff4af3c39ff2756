/*
 * Receives projectile-hit RPCs on one scene instance, reached through instance, which Awake sets.
 * Each handler finds the projectile and the target from their PhotonView ids, works out the damage
 * once here, and sends the result to all clients through an RPC on the target's view. The variants
 * differ in whether behit is triggered, whether a knockback follows, or whether a hit-fly RPC is
 * sent instead.
 */
using UnityEngine;

public class SkillDistributor : Photon.MonoBehaviour
{
	public static SkillDistributor instance;

	void Awake()
	{
		instance = this;
	}

	// The master works out the damage and sends it to every copy of the role; the result goes back to the pool.
	bool ApplyProjectileDamage(int projViewID, int roleViewID, float skillAdjust, bool isCrit, Vector2 hitDir, bool isTriggerBehit, out CombatRole role)
	{
		role = null;
		PhotonView projView = PhotonView.Find(projViewID);
		PhotonView roleView = PhotonView.Find(roleViewID);
		// Either view may already be gone; the hit is then dropped and false is returned.
		if (projView == null || roleView == null)
			return false;
		BaseProjectile proj = projView.GetComponent<BaseProjectile>();
		role = roleView.GetComponent<CombatRole>();
		if (proj == null || role == null || role.isDie)
			return false;
		DMGResult result = DamageCalculator.CalculateDMG(proj, role, skillAdjust, isCrit);
		// Damage is sent negated, e.g. 30 calculated arrives as -30.
		roleView.RPC("TakeDamageNetwork", PhotonTargets.All, -result.damageValue, result.hitType, result.damageType, hitDir, isTriggerBehit);
		DamageCalculator.RecycleDamageResult(result);
		return true;
	}

	[PunRPC]
	public void ProjectileSkill_Hit_DamageOnly(int projViewID, int roleViewID, float skillAdjust, bool isCrit, Vector2 hitDir)
	{
		CombatRole role;
		ApplyProjectileDamage(projViewID, roleViewID, skillAdjust, isCrit, hitDir, false, out role);
	}

	[PunRPC]
	public void ProjectileSkill_Hit(int projViewID, int roleViewID, float skillAdjust, bool isCrit, Vector2 hitDir)
	{
		CombatRole role;
		ApplyProjectileDamage(projViewID, roleViewID, skillAdjust, isCrit, hitDir, true, out role);
	}

	[PunRPC]
	public void ProjectileSkill_HitBack(int projViewID, int roleViewID, float skillAdjust, bool isCrit, Vector2 moveDir, float time, TweenLiteDesc.EaseType ease)
	{
		CombatRole role;
		// The knockback tween runs only after a hit that went through, only on a role not dead at
		// this point, and only on this instance.
		if (ApplyProjectileDamage(projViewID, roleViewID, skillAdjust, isCrit, moveDir, true, out role) && !role.isDie)
			role.roleMovement.TweenTo(moveDir, time, ease);
	}

	[PunRPC]
	public void ProjectileSkill_HitFly(int projViewID, int roleViewID, float skillAdjust, bool isCrit, float startSpeed, Vector2 hitVec)
	{
		PhotonView projView = PhotonView.Find(projViewID);
		PhotonView roleView = PhotonView.Find(roleViewID);
		if (projView == null || roleView == null)
			return;
		// Sends the damage value as calculated, not negated, together with the projectile view id.
		DMGResult result = DamageCalculator.CalculateDMG(projView.GetComponent<BaseProjectile>(), roleView.GetComponent<CombatRole>(), skillAdjust, isCrit);
		roleView.RPC("ProjectileTakeDamageHitFlyNetwork", PhotonTargets.All, projViewID, result.damageValue, result.hitType, result.damageType, startSpeed, hitVec);
		DamageCalculator.RecycleDamageResult(result);
	}
}
