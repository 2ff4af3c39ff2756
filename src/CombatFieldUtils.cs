/*
 * Static helpers for the combat field: sending buffs, finding who an attack box hits, and spawning
 * projectiles, loot, pets and roles. Hit tests use the zone's roles plus the main player and pet.
 * They skip allies, the dead and roles that can't be hit, then test box against box after
 * rebuilding both boxes. Spawning a role instantiates it over the network, sets it up locally,
 * sends the same setup to the other clients and registers it with the field.
 */
using UnityEngine;
using System.Collections.Generic;
using Dest.Math;

public static class CombatFieldUtils
{
	public static void AddBuff(CombatRole caster, CombatRole target, int buffId, int value)
	{
		// Sent to every client; a null target is ignored.
		if (target != null)
			target.photonView.RPC("AddBuffNetwork", PhotonTargets.All, buffId, value);
	}

	public static void AddBuff(BaseProjectile caster, CombatRole target, int buffId, int value)
	{
		if (target != null)
			target.photonView.RPC("AddBuffNetwork", PhotonTargets.All, buffId, value);
	}

	/// <summary>
	/// One shared list is refilled on each GetZoneRoles call, so a caller's list changes on the
	/// next call.
	/// </summary>
	static List<CombatRole> zoneRoles = new List<CombatRole>();

	// The roles of the current zone with the main player and its pet.
	public static List<CombatRole> GetZoneRoles()
	{
		zoneRoles.Clear();
		CombatFieldInfo info = CombatFieldInfo.instance;
		if (info.curZone != null)
		{
			for (int i = 0; i < info.curZone.allRoleList.Count; i++)
			{
				// Entries of the zone list that are not CombatRoles are left out.
				CombatRole role = info.curZone.allRoleList[i] as CombatRole;
				if (role != null)
					zoneRoles.Add(role);
			}
		}
		if (info.mainPlayer != null && !zoneRoles.Contains(info.mainPlayer))
			zoneRoles.Add(info.mainPlayer);
		if (info.mainPlayer != null && info.mainPlayer.followPet != null && !zoneRoles.Contains(info.mainPlayer.followPet))
			zoneRoles.Add(info.mainPlayer.followPet);
		return zoneRoles;
	}

	// Fills hitRoles with the living roles of other teams whose body box meets the attack box.
	static void GetHitRoles(BodyPart atkSize, EnumDefine.ENUM_TeamType team, List<CombatRole> hitRoles)
	{
		hitRoles.Clear();
		if (atkSize == null)
			return;
		atkSize.ReCalculateBox();
		List<CombatRole> list = GetZoneRoles();
		for (int i = 0; i < list.Count; i++)
		{
			CombatRole role = list[i];
			if (role == null || role.isDie || role.teamType == team || !role.roleStatus.canBeHit.curStatus)
				continue;
			role.modelManager.bodyBox.ReCalculateBox();
			if (Intersection.TestBox2Box2(ref atkSize.bodyBox, ref role.modelManager.bodyBox.bodyBox))
				hitRoles.Add(role);
		}
	}

	public static void GetHitRoles(BaseProjectile proj)
	{
		GetHitRoles(proj.modelManager.atkSize, proj.teamType, proj.hitRoles);
	}

	public static void GetHitRoles(CombatRole role)
	{
		GetHitRoles(role.modelManager.atkSize, role.teamType, role.hitRoles);
	}

	public static BaseProjectile SpawnProjectile(StaticData_ProjectileItem projData, EnumDefine.ENUM_TeamType team, int senderViewId, float skillAdjust, float baseATK, bool isCrit, bool isCritEffect, Vector2 startPos, Vector2 targetPos, float height, float duration, float size = 1f, string param = "")
	{
		Transform t = ObjectPool.instance.GetObjectByResPath(projData.resPath);
		// Returns null when the pool has nothing or the object has no projectile component.
		BaseProjectile proj = t == null ? null : t.GetComponent<BaseProjectile>();
		if (proj == null)
			return null;
		// A zero or negative view id means no owner, and the projectile then uses crit multiplier
		// 1.
		PhotonView sender = senderViewId > 0 ? PhotonView.Find(senderViewId) : null;
		// Damage already includes skillAdjust; for example atk 40 at 1.5 gives 60.
		proj.InitProjectile(projData, team, sender == null ? null : sender.GetComponent<CombatRole>(), baseATK * skillAdjust, isCrit, isCritEffect, startPos, targetPos, height, duration, size, param);
		return proj;
	}

	public static void SpawnLootsAtPos(List<Vector2> lootList, Vector2 pos)
	{
		GameObject go = new GameObject("SpawnLootHelper");
		go.transform.position = new Vector3(pos.x, pos.y, pos.y);
		go.AddComponent<SpawnLootHelper>().loots.AddRange(lootList);
	}

	public static void SpawnFollowPetForRole(int petId, CombatRole_Player owner, bool isNew)
	{
		StaticData_FollowPetItem petData = StaticDataManager.followpetLib.GetFollowPetDataById(petId);
		if (petData == null)
			return;
		if (owner.followPet != null)
		{
			((RoleAIManager_FollowPet)owner.followPet.aiManager).DiposePetAI();
			owner.followPet.DisposeRole();
		}
		// Pet level indexes its attribute list and is clamped to it; for example level 5 with 3
		// entries uses the last one.
		int level = Mathf.Clamp(RuntimeDataManager.petData.GetPetLevel(petId), 0, petData.attrIdList.Length - 1);
		CombatRole pet = SpawnRole(petData.roleId, petData.attrIdList[level], petData.aiId, owner.position, owner.teamType);
		// The spawned role's AI is replaced by a follow-pet AI that keeps the same AI data and
		// follows the owner.
		pet.aiManager = new RoleAIManager_FollowPet(pet, pet.aiManager.aiData, owner);
		pet.aiManager.isAIWorking = true;
		owner.followPetId = petId;
		owner.followPet = pet;
	}

	// Spawns a role from its table row's prefab, tells the other clients, and puts it in the field.
	public static CombatRole SpawnRole(int roleId, int attrId, int aiId, Vector3 pos, EnumDefine.ENUM_TeamType team)
	{
		StaticData_RoleItem data = StaticDataManager.roleLib.GetRoleItemById(roleId);
		GameObject go = PhotonNetwork.Instantiate(data.modelResPath[0], new Vector3(pos.x, pos.y, pos.y), Quaternion.identity, 0);
		go.transform.SetParent(CombatFieldInfo.instance.transform);
		CombatRole role = go.GetComponent<CombatRole>();
		// Local setup gets the same values that are sent to others below, current pools included,
		// so every client starts in step.
		role.InitRole(roleId, aiId, attrId, team, 0);
		role.photonView.RPC("InitRoleNetwork", PhotonTargets.Others, role.roleName, PhotonNetwork.player.ID, roleId, aiId, attrId, (int)team, 0, role.roleAttr.curHP, role.roleAttr.curHPCount, role.roleAttr.curMP, role.roleAttr.curRage);
		CombatFieldInfo.instance.AddRole(role);
		return role;
	}

	// A zone's monster drops the loot of the loot-weight row named in its role row's param1.
	public static void OnZoneRoleDie(CombatRole role, Vector2 hitDir)
	{
		// Unsubscribed first so the handler runs once per role; only the master client spawns
		// loot.
		role.Event_OnDie -= OnZoneRoleDie;
		if (!PhotonNetwork.isMasterClient || role.roleData == null)
			return;
		SpawnLootsAtPos(StaticDataManager.lootWeightLib.GetRandomLoots(Fun.GetInt(role.roleData.param1)), role.positionV2);
	}
}
