/*
 * Runs an arena as a fixed number of waves of prebuilt roles. StartWave either launches the
 * SpawnWave coroutine for the next wave or, once curWave reaches wave, launches every zone trigger
 * of type E_WaveSpawnerFinished. SpawnWave activates the wave's roles one by one and hooks their
 * death event, and OnRoleDie counts deaths down and calls StartWave again at zero, so after the
 * first call the waves chain by themselves. GetSpawnRole and the gizmo work as in the plain
 * spawner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneEdit_Spawner_ArenaTower : MonoBehaviour 
{
	public Vec2 normalCount;
	public Rect spawnRange;
	public int wave;
	private int curWave;
	/// <summary>
	/// Number of roles of the current wave not yet counted as dead; set per wave in SpawnWave and
	/// decremented in OnRoleDie.
	/// </summary>
	private int nextWaveCount;

	public List<SceneEdit_Spawner_RoleInfo> roleList = new List<SceneEdit_Spawner_RoleInfo>();
	/// <summary>
	/// One inner list per wave, indexed by curWave; it must hold at least wave entries, since
	/// SpawnWave reads waveRoleList[curWave] for every curWave below wave.
	/// </summary>
	public List<List<CombatRole>> waveRoleList = new List<List<CombatRole>>();

	/// <summary>
	/// Resets the wave counter so that the next StartWave begins again at the first wave.
	/// </summary>
	public void InitSpawner()
	{
		curWave = 0;
	}

	public void StartWave()
	{
		if(curWave < wave)
		{
			StartCoroutine(SpawnWave());
		}
		else
		{
			// Scans every trigger group of the current zone and launches each trigger of the
			// wave-finished type; triggers of other types are left alone.
			for(int i=0; i<CombatFieldInfo.instance.curZone.teManager.groupList.Count; ++i)
			{
				for(int j=0; j<CombatFieldInfo.instance.curZone.teManager.groupList[i].triggerList.Count; ++j)
				{
					if(CombatFieldInfo.instance.curZone.teManager.groupList[i].triggerList[j].triggerType == CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_WaveSpawnerFinished)
					{
						CombatFieldInfo.instance.curZone.teManager.groupList[i].triggerList[j].TriggerLauncehd();
					}
				}
			}
		}
	}

	private IEnumerator SpawnWave()
	{
		// The banner gets a 1-based wave number (curWave 0 with wave 3 shows 1 of 3), while the
		// counter update below gets the 0-based index.
		UIManager.instance.combatfieldPanel.wavePanel.ShowUI_CombatField_CurrentWave(curWave + 1, wave);
		yield return new WaitForSeconds(1.2f);
		UIManager.instance.combatfieldPanel.wavePanel.UpdateUI_CombatField_Wave(curWave, wave);

		List<CombatRole> curWaveRoleList = waveRoleList[curWave];
		// Set before any role is activated, so the count covers the whole wave even though roles
		// appear 0.2 seconds apart.
		nextWaveCount = curWaveRoleList.Count;
		// Advanced before the staggered spawn, so a wave that dies within it starts the next one.
		curWave++;
		int i = 0;
		while(i < curWaveRoleList.Count)
		{
			curWaveRoleList[i].gameObject.SetActive(true);
			CombatFieldInfo.instance.AddRole(curWaveRoleList[i]);

			// Subscribed per role, and OnRoleDie removes the subscription again, so each activated
			// role counts down nextWaveCount once.
			curWaveRoleList[i].Event_OnDie += OnRoleDie;
			curWaveRoleList[i].aiManager.isAIWorking = true;
			i++;
			yield return new WaitForSeconds(0.2f);
		}
	}

	private void OnRoleDie(CombatRole role, Vector2 hitDir)
	{
		// Unsubscribing first keeps this role from decrementing the count again if it raises
		// Event_OnDie a second time.
		role.Event_OnDie -= OnRoleDie;
		nextWaveCount--;
		// When the last role of the wave dies, StartWave either spawns the next wave or, after the
		// final one, launches the finish triggers.
		if(nextWaveCount <= 0)
		{
			StartWave();
		}
	}

	/// <summary>
	/// Same weighted pick as the plain spawner: weights summed, an integer drawn in [0, total),
	/// weights subtracted in order until the draw lands in one; an empty list or a zero total
	/// returns null.
	/// </summary>
	public SceneEdit_Role GetSpawnRole()
	{
		int totalWeight = 0;
		for(int i=0; i<roleList.Count; ++i)
		{
			totalWeight += roleList[i].weight;
		}
		int randomNum = Random.Range(0, totalWeight);
		for(int i=0; i<roleList.Count; ++i)
		{
			if(randomNum < roleList[i].weight)
			{
				return roleList[i].refRole;
			}
			else
			{
				randomNum -= roleList[i].weight;
			}
		}
		return null;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMin, spawnRange.yMin, 0), transform.position + new Vector3(spawnRange.xMax, spawnRange.yMin, 0));
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMax, spawnRange.yMin, 0), transform.position + new Vector3(spawnRange.xMax, spawnRange.yMax, 0));
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMax, spawnRange.yMax, 0), transform.position + new Vector3(spawnRange.xMin, spawnRange.yMax, 0));
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMin, spawnRange.yMax, 0), transform.position + new Vector3(spawnRange.xMin, spawnRange.yMin, 0));
	}
}
