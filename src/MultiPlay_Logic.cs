/*
 * Runs the shared flow of a networked run: it steps through the level list and loads each scene,
 * writes run results into the saves, and relays Photon RPCs through the master. For loading a map
 * and for stepping into the exit zone, the master raises a counter once per report and compares it
 * with the room's player count. When the count is reached, it resets the counter and broadcasts to
 * all clients. Both counters are also zeroed whenever a new level loads, so a report left over
 * from the last scene cannot count toward the next one.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class MultiPlay_Logic : Photon.MonoBehaviour
{
	public static MultiPlay_Logic instance;

	int loadedPlayerCount;
	int leaveZonePlayerCount;
	// A defeat is saved before its revive offer; after an ad revive the field's next save adds only
	// the kills and loot that came since.
	Dictionary<int, RuntimeData_WorldData_KDData> savedKD = new Dictionary<int, RuntimeData_WorldData_KDData>();
	Dictionary<int, int> savedLoot = new Dictionary<int, int>();

	void Awake()
	{
		instance = this;
	}

	// Loads the next scene of the level list; past its end the list is rebuilt for the next theme or layer.
	public void OnLoadNewLevel()
	{
		GameStarter gs = GameStarter.instance;
		loadedPlayerCount = 0;
		leaveZonePlayerCount = 0;
		if (gs.curlevelIdx >= gs.levelList.Count)
		{
			// A cleared arena layer leads to the next one.
			if (RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_ArenaTower)
			{
				RuntimeDataManager.arenaTowerData.AddLayer();
				RuntimeDataManager.arenaTowerData.RecheckArenaAchievement();
			}
			gs.ResetLevelList();
		}
		RuntimeDataManager.combatFieldData.curLevel++;
		// The run is saved with the index before it is advanced, so the save names the level that
		// is about to load.
		Runtime_PlayerCombatFieldData.SaveRun(gs.curlevelIdx);
		StaticData_SceneItem curScene = StaticDataManager.sceneLib.GetSceneDataById(gs.levelList[gs.curlevelIdx]);
		// The index moves only after it is read, so the next call takes the following entry.
		gs.curlevelIdx++;

		string treasureLevelName = string.Empty;
		// Only a scene with more than one exit gets a treasure level. It is drawn at random and
		// removed from the list so it is never offered twice; otherwise the empty name is passed.
		if (curScene.exitCount > 1 && gs.levelTreasureList.Count > 0)
		{
			int idx = Random.Range(0, gs.levelTreasureList.Count);
			treasureLevelName = StaticDataManager.sceneLib.GetSceneDataById(gs.levelTreasureList[idx]).scenePath;
			gs.levelTreasureList.RemoveAt(idx);
		}
		gs.LoadNewZone(curScene.scenePath, treasureLevelName);
	}

	// The run is over: its results go into the saves and the saved run is dropped.
	public void OnSaveAllCombatResult(bool isWin)
	{
		RuntimeData_CombatField cf = RuntimeDataManager.combatFieldData;
		RuntimeData_WorldData world = RuntimeDataManager.worldData;
		// Without an ad revive the baselines are cleared, so full totals are saved; after one, the
		// earlier save's baselines stay and only the difference is added.
		if (!cf.isADRevived)
		{
			savedKD.Clear();
			savedLoot.Clear();
		}
		if (isWin)
			world.SetIsFinished();
		List<RuntimeData_WorldData_KDData> kd = new List<RuntimeData_WorldData_KDData>();
		foreach (RuntimeData_WorldData_KDData d in cf.kdData)
		{
			RuntimeData_WorldData_KDData saved;
			if (!savedKD.TryGetValue(d.roleId, out saved))
				saved = new RuntimeData_WorldData_KDData();
			// Example: 5 kills were saved at the defeat and 8 stand at the end after a revive, so
			// 3 are added now.
			kd.Add(new RuntimeData_WorldData_KDData { roleId = d.roleId, killCount = d.killCount - saved.killCount, bekilledCount = d.bekilledCount - saved.bekilledCount });
			// The baseline keeps full totals, not the difference, so a later save subtracts
			// everything already counted.
			savedKD[d.roleId] = new RuntimeData_WorldData_KDData { roleId = d.roleId, killCount = d.killCount, bekilledCount = d.bekilledCount };
		}
		world.UpdateKDData(kd);
		world.SetCurSoul(CombatFieldInfo.instance.mainPlayer.soul, true);
		List<Vec2> loot = new List<Vec2>();
		foreach (var kv in CombatFieldInfo.instance.mainPlayer.inventory.inventoryDic)
		{
			int saved;
			// TryGetValue leaves saved at 0 for an item not saved before, so its whole count is
			// added.
			savedLoot.TryGetValue(kv.Key, out saved);
			loot.Add(new Vec2(kv.Key, kv.Value - saved));
			savedLoot[kv.Key] = kv.Value;
		}
		RuntimeDataManager.resouceItemData.AddResource(loot);
		foreach (int id in cf.unlockedEquipList)
			RuntimeDataManager.equipData.UnlockEquip(id);
		foreach (int id in cf.unlockedPassiveList)
			RuntimeDataManager.passiveData.UnlockPassive(id);
		if (File.Exists(Runtime_PlayerCombatFieldData.path))
			File.Delete(Runtime_PlayerCombatFieldData.path);
		RuntimeDataManager.UpdateUserData(false, true, false, true);
	}

	[PunRPC]
	public void Master_OnLoadedMap(string sceneName)
	{
		loadedPlayerCount++;
		// Every report counts, including repeats from one player, so reaching the count means that
		// many reports arrived.
		if (loadedPlayerCount >= PhotonNetwork.playerList.Length)
		{
			loadedPlayerCount = 0;
			photonView.RPC("OnAllPlayerLoadedMap", PhotonTargets.All);
		}
	}

	[PunRPC]
	public void OnAllPlayerLoadedMap()
	{
		GameStarter.instance.OnAllPlayerLoadedLevel();
	}

	[PunRPC]
	public void Master_OnPlayerMoveIntoLeaveZone(int entranceIdx)
	{
		leaveZonePlayerCount++;
		if (leaveZonePlayerCount >= PhotonNetwork.playerList.Length)
		{
			leaveZonePlayerCount = 0;
			photonView.RPC("OnAllPlayerMoveOut", PhotonTargets.All);
		}
	}

	[PunRPC]
	public void Master_OnPlayerLeaveLeaveZone(int entranceIdx)
	{
		// Clamped at zero so a leave with no matching entry cannot make the count negative.
		leaveZonePlayerCount = Mathf.Max(0, leaveZonePlayerCount - 1);
	}

	[PunRPC]
	public void OnAllPlayerMoveOut()
	{
		CombatFieldInfo.instance.mainPlayer.OnPlayerMoveOut();
	}

	[PunRPC]
	public void OnGameFinished()
	{
		OnSaveAllCombatResult(true);
		UIManager.instance.combatfieldPanel.ShowVictoryPanel();
	}

	[PunRPC]
	public void OnNetwork_PlayAudio(string resPath)
	{
		SoundCue.PlayPrefabAndDestroy(resPath);
	}
}
