/*
 * Scene marker for a trap: resPath and the overridable SetSpawnedTrap hook let subclasses
 * configure a spawned TrapEmitter, and a yellow cube marks it.
 */
using UnityEngine;

public class SceneEdit_Trap : MonoBehaviour 
{
	public string resPath = string.Empty;

	public virtual void SetSpawnedTrap(TrapEmitter newTrap)
	{
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position, Vector3.one * 0.5f);
	}
}
