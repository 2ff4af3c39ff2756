/*
 * Runs one combat zone. Awake registers it with GameStarter, and the first OnPlayerEnterZone
 * builds its contents once before placing the main player: blockers, active objects, network
 * traps, enemies and trigger groups. While isActive is set, Update ticks the traps and, until
 * victory, launches AllEnemyDie triggers whenever no enemy role is left in allRoleList.
 * IsActiveAtPos reports whether a point lies inside the zone's ranges and outside every active
 * blocker. Victory lifts the blockers, failure stops the zone and input, and leaving hands control
 * to the treasure zone or a new level.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatField_Zones : MonoBehaviour
{
	public ZoneData zoneData = new ZoneData();
	public BaseSceneScript sceneScript;
	public CombatField_Zone_TEManager teManager;

	public bool isActive;
	public bool isVictory;
	public List<ActiveObject_Base> activeObjectList = new List<ActiveObject_Base>();
	public List<RoleObject> allRoleList = new List<RoleObject>();

	List<TrapEmitter> trapList = new List<TrapEmitter>();
	SceneObject_Blocker[] blockerList = new SceneObject_Blocker[0];
	bool isInited;

	void Awake()
	{
		GameStarter.instance.OnCombatFieldZoneLoaded(this);
	}

	void InitZone()
	{
		// This is called only from OnPlayerEnterZone behind isInited, so the zone is built once
		// however often the player enters.
		isInited = true;
		// The blocker array is kept for IsActiveAtPos and OnZoneVictory; only blockers already
		// flagged active are switched on here.
		blockerList = GetComponentsInChildren<SceneObject_Blocker>();
		for(int i = 0; i < blockerList.Length; ++i)
		{
			if(blockerList[i].isActive)
				blockerList[i].SetBlockerActive(true, false);
		}

		ActiveObject_Base[] objList = GetComponentsInChildren<ActiveObject_Base>();
		for(int i = 0; i < objList.Length; ++i)
		{
			objList[i].InitObject();
		}

		SceneEdit_Trap[] trapEditList = GetComponentsInChildren<SceneEdit_Trap>();
		for(int i = 0; i < trapEditList.Length; ++i)
		{
			// Each edit marker becomes a networked trap at the marker's position. The trap is
			// linked back to the marker, started, and then ticked from Update through trapList.
			GameObject go = PhotonNetwork.Instantiate(trapEditList[i].resPath, trapEditList[i].transform.position, Quaternion.identity, 0);
			TrapEmitter trap = go.GetComponent<TrapEmitter>();
			trapEditList[i].SetSpawnedTrap(trap);
			trap.InitTrap();
			trap.ActiveTrap();
			trapList.Add(trap);
		}

		// Enemies are spawned only when the zone has at least one spawner of either kind.
		if(GetComponentsInChildren<SceneEdit_Spawner>().Length > 0 || GetComponentsInChildren<SceneEdit_Spawner_ArenaTower>().Length > 0)
		{
			SpawnZoneRoles();
		}

		// Trigger groups are bound last, after the zone's contents exist.
		if(teManager != null)
			teManager.InitTEManager(this);
	}

	// Each spawner puts out as many enemies as the difficulty's count range says, inside its range; arena waves wait hidden.
	void SpawnZoneRoles()
	{
		EnumDefine.ENUM_Difficuty difficuty = RuntimeDataManager.worldData.curDifficuty;
		SceneEdit_Spawner[] spawners = GetComponentsInChildren<SceneEdit_Spawner>();
		for(int i = 0; i < spawners.Length; ++i)
		{
			// Hard uses hardCount, Onelife uses onelifeCount, and any other difficulty uses
			// normalCount.
			Vec2 countRange = difficuty == EnumDefine.ENUM_Difficuty.E_Hard ? spawners[i].hardCount : difficuty == EnumDefine.ENUM_Difficuty.E_Onelife ? spawners[i].onelifeCount : spawners[i].normalCount;
			// The int Random.Range excludes its max, so the +1 makes y inclusive: a range of (2,4)
			// gives 2, 3 or 4 enemies.
			int count = Random.Range(countRange.x, countRange.y + 1);
			for(int j = 0; j < count; ++j)
			{
				CombatRole role = SpawnZoneRole(spawners[i].GetSpawnRole(), spawners[i].transform.position, spawners[i].spawnRange);
				if(role != null)
					role.aiManager.isAIWorking = true;
			}
		}
		SceneEdit_Spawner_ArenaTower[] arenaSpawners = GetComponentsInChildren<SceneEdit_Spawner_ArenaTower>();
		for(int i = 0; i < arenaSpawners.Length; ++i)
		{
			SceneEdit_Spawner_ArenaTower spawner = arenaSpawners[i];
			// Arena towers ignore difficulty and use normalCount for every wave, and their wave
			// lists are rebuilt from empty.
			spawner.waveRoleList.Clear();
			for(int w = 0; w < spawner.wave; ++w)
			{
				List<CombatRole> list = new List<CombatRole>();
				int count = Random.Range(spawner.normalCount.x, spawner.normalCount.y + 1);
				for(int j = 0; j < count; ++j)
				{
					CombatRole role = SpawnZoneRole(spawner.GetSpawnRole(), spawner.transform.position, spawner.spawnRange);
					if(role != null)
					{
						// Wave roles are spawned hidden and with AI left off, unlike the roles
						// from plain spawners.
						role.gameObject.SetActive(false);
						list.Add(role);
					}
				}
				spawner.waveRoleList.Add(list);
			}
			spawner.InitSpawner();
			spawner.StartWave();
		}
	}

	CombatRole SpawnZoneRole(SceneEdit_Role refRole, Vector3 center, Rect range)
	{
		if(refRole == null)
			return null;
		StaticData_RoleItem data = StaticDataManager.roleLib.GetRoleItemById(refRole.roleId);
		// The spawn point is offset from center by a random x and y inside range, so range is
		// relative to the spawner.
		Vector3 pos = center + new Vector3(Random.Range(range.xMin, range.xMax), Random.Range(range.yMin, range.yMax), 0f);
		CombatRole role = CombatFieldUtils.SpawnRole(data.roleId, data.attrId, data.aiId, pos, EnumDefine.ENUM_TeamType.E_Enemy);
		role.Event_OnDie += CombatFieldUtils.OnZoneRoleDie;
		// Roles with a boss portrait path get the boss info bar; all others get a floating HP bar.
		if(string.IsNullOrEmpty(data.bossPortraitPath))
			UIManager.instance.combatfieldPanel.SubmitFloatingHPBar(role);
		else
			UIManager.instance.combatfieldPanel.SubmitBossInfo(role);
		return role;
	}

	// Called by CombatFieldInfo.SetCurZone once curZone is this zone.
	public void OnPlayerEnterZone(int entranceIdx, System.Action onFinished)
	{
		if(!isInited)
			InitZone();

		// An entrance index past the end of entranceList puts the player at the zone's own
		// position.
		Vector3 pos = entranceIdx < zoneData.entranceList.Count ? zoneData.entranceList[entranceIdx].position : transform.position;
		CombatRole_Player player = CombatFieldInfo.instance.mainPlayer;
		player.position = new Vector3(pos.x, pos.y, pos.y);
		CombatFieldInfo.instance.AddRole(player);
		player.OnPlayerMoveInFinished();
		// Setting isActive lets Update start ticking traps and checking for enemies.
		isActive = true;

		if(onFinished != null)
			onFinished();
		// After the field is shown again, so the pages its events open stay up.
		if(teManager != null)
			teManager.LaunchTriggers(CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_EnterZone);
	}

	void Update()
	{
		if(!isActive)
			return;

		// The loop runs backwards with a bounds check, so if traps leave trapList during the loop,
		// no other trap is skipped and no index runs past the end.
		for(int i = trapList.Count - 1; i >= 0; --i)
		{
			if(i < trapList.Count)
				trapList[i].UpdateTrap(TimeManager.deltaTime);
		}

		if(!isVictory && teManager != null)
		{
			// Any live enemy ends this frame's check. Otherwise the AllEnemyDie triggers launch,
			// and they launch again each frame until isVictory is set.
			for(int i = 0; i < allRoleList.Count; ++i)
			{
				if(allRoleList[i] != null && allRoleList[i].teamType == EnumDefine.ENUM_TeamType.E_Enemy)
					return;
			}
			teManager.LaunchTriggers(CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_AllEnemyDie);
		}
	}

	public bool IsActiveAtPos(Vector2 pos, bool isCheckBlocker = true)
	{
		if(isCheckBlocker)
		{
			// A point inside any active blocker's box is never active, whatever the ranges say.
			for(int i = 0; i < blockerList.Length; ++i)
			{
				if(blockerList[i].isActive)
				{
					blockerList[i].blockSize.ReCalculateBox();
					Dest.Math.Box2 box = blockerList[i].blockSize.bodyBox;
					Vector2 d = pos - box.Center;
					// The offset is projected onto the box's two axes and compared with its
					// half-extents. With center (0,0), axes along x and y and extents (1,2), the
					// point (0.5,1.5) gives 0.5 ≤ 1 and 1.5 ≤ 2, so it is blocked.
					if(Mathf.Abs(d.x * box.Axis0.x + d.y * box.Axis0.y) <= box.Extents.x && Mathf.Abs(d.x * box.Axis1.x + d.y * box.Axis1.y) <= box.Extents.y)
						return false;
				}
			}
		}

		// With no ranges, the whole zone counts as active.
		if(zoneData.activeRangeList.Count == 0)
			return true;

		// Ranges are relative to the zone's position: a zone at (10,0) with a range of x 0..5 and
		// y 0..5 accepts (12,1), since p is (2,1).
		Vector2 p = pos - new Vector2(transform.position.x, transform.position.y);
		for(int i = 0; i < zoneData.activeRangeList.Count; ++i)
		{
			Rect r = zoneData.activeRangeList[i];
			if(p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax)
				return true;
		}
		return false;
	}

	public void RemoveTrap(TrapEmitter trap)
	{
		trapList.Remove(trap);
	}

	public void OnPlayerMoveOut(CombatField_ZoneItem_Leave leaveZone)
	{
		isActive = false;
		// E_NextZone moves the player on to the treasure zone; every other leave type loads a new
		// level.
		if(leaveZone.leaveType == CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextZone)
		{
			CombatFieldInfo.instance.mainPlayer.OnMoveInTreausreZone();
		}
		else
		{
			MultiPlay_Logic.instance.OnLoadNewLevel();
		}
	}

	public void OnZoneVictory()
	{
		// Repeated calls do nothing, and setting isVictory also stops the AllEnemyDie checks in
		// Update.
		if(isVictory)
			return;
		isVictory = true;
		CombatFieldInfo.instance.isVictory = true;
		for(int i = 0; i < blockerList.Length; ++i)
		{
			if(blockerList[i].isActive)
				blockerList[i].SetBlockerActive(false, true);
		}
	}

	public void OnZoneFailed()
	{
		// Clearing isActive stops Update from ticking traps or launching triggers for this zone.
		isActive = false;
		PlayerInput.DisableInput();
		UIManager.instance.combatfieldPanel.ShowFailedPanel();
	}
}
