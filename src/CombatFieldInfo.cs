/*
 * Scene-wide state of the combat field: the main player, the active zone, all roles and the boxes
 * that block movement. Roles are tracked both here and in the current zone's list. Blockers are
 * tested by IsMovablePos, which loot spawning also uses to pick a landing spot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatFieldInfo : MonoBehaviour
{
	public static CombatFieldInfo instance;

	[System.NonSerialized]
	public CombatRole_Player mainPlayer;
	[System.NonSerialized]
	public CombatField_Zones curZone;
	public bool isShowTreasure;
	public bool isActive;
	public bool isVictory;
	public List<CombatRole> roleList = new List<CombatRole>();
	public List<BodyPart> blockerList = new List<BodyPart>();
	// The kit's camera, a child object of its own.
	public CameraManager cameraManager;

	void Awake()
	{
		instance = this;
	}

	public void SetCurZone(CombatField_Zones zone, int entranceIdx, bool isNewLevel, System.Action onFinished)
	{
		// A new level drops all blockers and any roles already destroyed.
		if (isNewLevel)
		{
			blockerList.Clear();
			roleList.RemoveAll(r => r == null);
		}
		// The zone being left is switched off; re-entering the same zone keeps it on.
		if (curZone != null && curZone != zone)
			curZone.isActive = false;
		curZone = zone;
		isActive = true;
		if (mainPlayer != null && CameraManager.instance != null)
			CameraManager.instance.target = mainPlayer.transform;
		zone.OnPlayerEnterZone(entranceIdx, onFinished);
	}

	public void AddRole(CombatRole role)
	{
		if (!roleList.Contains(role))
			roleList.Add(role);
		if (curZone != null && !curZone.allRoleList.Contains(role))
			curZone.allRoleList.Add(role);
	}

	public void RemoveRole(CombatRole role)
	{
		roleList.Remove(role);
		if (curZone != null)
			curZone.allRoleList.Remove(role);
	}

	public void AddActiveObject(ActiveObject_Base obj)
	{
		if (curZone != null && !curZone.activeObjectList.Contains(obj))
			curZone.activeObjectList.Add(obj);
	}

	public void AddBlocker(BodyPart blocker)
	{
		if (!blockerList.Contains(blocker))
			blockerList.Add(blocker);
	}

	public void RemoveBlocker(BodyPart blocker)
	{
		blockerList.Remove(blocker);
	}

	public bool IsMovablePos(Vector2 pos)
	{
		// Walks backward so destroyed blockers can be removed during the loop; each box is rebuilt
		// per test to match its blocker's current transform.
		for (int i = blockerList.Count - 1; i >= 0; i--)
		{
			if (blockerList[i] == null)
			{
				blockerList.RemoveAt(i);
				continue;
			}
			blockerList[i].ReCalculateBox();
			if (blockerList[i].Contains(pos))
				return false;
		}
		// A point clear of blockers must also be active in the zone; with no zone, any point
		// passes.
		return curZone == null || curZone.IsActiveAtPos(pos);
	}

	public void AddLoot(StaticData_LootItem lootData, int count, Vector3 pos)
	{
		LootItem loot = SpawnLoot("LootItem", pos).GetComponent<LootItem>();
		loot.itemData = lootData;
		loot.count = count;
		loot.InitObject();
	}

	public void AddLootEquipment(StaticData_LootItem lootData, Vector3 pos, string enchant, int level)
	{
		LootItem_Equipment loot = SpawnLoot("LootItem_Equipment", pos).GetComponent<LootItem_Equipment>();
		loot.itemData = lootData;
		loot.enchant = enchant;
		loot.InitObject();
	}

	// Loot lands a little apart from where it drops, on walkable ground.
	GameObject SpawnLoot(string resPath, Vector3 pos)
	{
		Vector2 p = new Vector2(pos.x + Random.Range(-0.8f, 0.8f), pos.y + Random.Range(-0.4f, 0.4f));
		if (!IsMovablePos(p))
			p = pos;
		// Instantiated over the network and parented under the field.
		GameObject go = PhotonNetwork.Instantiate(resPath, new Vector3(p.x, p.y, p.y), Quaternion.identity, 0);
		go.transform.SetParent(transform);
		return go;
	}
}
