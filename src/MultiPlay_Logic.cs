using UnityEngine;

public class MultiPlay_Logic : Photon.MonoBehaviour
{
	public static MultiPlay_Logic instance;

	int loadedPlayerCount;
	int leaveZonePlayerCount;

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
			gs.ResetLevelList();
		StaticData_SceneItem curScene = StaticDataManager.sceneLib.GetSceneDataById(gs.levelList[gs.curlevelIdx]);
		gs.curlevelIdx++;
		RuntimeDataManager.combatFieldData.curLevel++;

		string treasureLevelName = string.Empty;
		if (curScene.exitCount > 1 && gs.levelTreasureList.Count > 0)
		{
			int idx = Random.Range(0, gs.levelTreasureList.Count);
			treasureLevelName = StaticDataManager.sceneLib.GetSceneDataById(gs.levelTreasureList[idx]).scenePath;
			gs.levelTreasureList.RemoveAt(idx);
		}
		gs.LoadNewZone(curScene.scenePath, treasureLevelName);
	}

	public void OnSaveAllCombatResult(bool isWin)
	{
		throw new System.NotImplementedException();
	}

	[PunRPC]
	public void Master_OnLoadedMap(string sceneName)
	{
		loadedPlayerCount++;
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
