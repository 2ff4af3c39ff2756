using UnityEngine;
using System.Collections.Generic;
using Dest.Math;

public static class CombatFieldUtils
{
	public static void AddBuff(CombatRole caster, CombatRole target, int buffId, int value)
	{
		if (target != null)
			target.photonView.RPC("AddBuffNetwork", PhotonTargets.All, buffId, value);
	}

	public static void AddBuff(BaseProjectile caster, CombatRole target, int buffId, int value)
	{
		if (target != null)
			target.photonView.RPC("AddBuffNetwork", PhotonTargets.All, buffId, value);
	}

	// Fills proj.hitRoles with the living roles of other teams whose body box meets its attack box.
	public static void GetHitRoles(BaseProjectile proj)
	{
		proj.hitRoles.Clear();
		if (CombatFieldInfo.instance.curZone == null)
			return;
		proj.modelManager.atkSize.ReCalculateBox();
		List<RoleObject> list = CombatFieldInfo.instance.curZone.allRoleList;
		for (int i = 0; i < list.Count; i++)
		{
			CombatRole role = list[i] as CombatRole;
			if (role == null || role.isDie || role.teamType == proj.teamType || !role.roleStatus.canBeHit.curStatus)
				continue;
			role.modelManager.bodyBox.ReCalculateBox();
			if (Intersection.TestBox2Box2(ref proj.modelManager.atkSize.bodyBox, ref role.modelManager.bodyBox.bodyBox))
				proj.hitRoles.Add(role);
		}
	}

	public static BaseProjectile SpawnProjectile(StaticData_ProjectileItem projData, EnumDefine.ENUM_TeamType team, int senderViewId, float skillAdjust, float baseATK, bool isCrit, bool isCritEffect, Vector2 startPos, Vector2 targetPos, float height, float duration, float size = 1f, string param = "")
	{
		throw new System.NotImplementedException();
	}

	public static void SpawnLootsAtPos(List<Vector2> lootList, Vector2 pos)
	{
		GameObject go = new GameObject("SpawnLootHelper");
		go.transform.position = new Vector3(pos.x, pos.y, pos.y);
		go.AddComponent<SpawnLootHelper>().loots.AddRange(lootList);
	}

	public static void SpawnFollowPetForRole(int petId, CombatRole_Player owner, bool isNew)
	{
		throw new System.NotImplementedException();
	}
}
