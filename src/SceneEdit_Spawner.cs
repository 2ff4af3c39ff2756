/*
 * Holds the settings of a spawn point placed in a scene: a weighted list of roles, a rectangle
 * relative to the object, and Vec2 count fields read by callers. GetSpawnRole draws one role with
 * probability proportional to its weight, and OnDrawGizmos outlines the rectangle in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so Unity can show and save the entries of roleList in the inspector.
/// </summary>
[System.Serializable]
public class SceneEdit_Spawner_RoleInfo
{
	public SceneEdit_Role refRole;
	public int weight;
}

public class SceneEdit_Spawner : MonoBehaviour 
{
	public Vec2 normalCount;
	public Vec2 hardCount;
	public Vec2 onelifeCount;
	public Rect spawnRange;

	public List<SceneEdit_Spawner_RoleInfo> roleList = new List<SceneEdit_Spawner_RoleInfo>();

	/// <summary>
	/// Sums all weights, draws an integer in [0, total), then walks the list subtracting each
	/// weight until the draw falls inside one. With weights 3 and 1 the total is 4: draws 0 to 2
	/// return the first role, and draw 3 becomes 0 after subtracting 3 and returns the second.
	/// </summary>
	public SceneEdit_Role GetSpawnRole()
	{
		int totalWeight = 0;
		for(int i=0; i<roleList.Count; ++i)
		{
			totalWeight += roleList[i].weight;
		}
		// The int overload excludes the upper bound. With an empty list or all weights zero it
		// returns 0, no entry satisfies 0 < weight, and the method returns null.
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
		// spawnRange is an offset from the object's position, so the four lines trace the
		// rectangle's edges around the spawner in the XY plane.
		Gizmos.color = Color.white;
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMin, spawnRange.yMin, 0), transform.position + new Vector3(spawnRange.xMax, spawnRange.yMin, 0));
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMax, spawnRange.yMin, 0), transform.position + new Vector3(spawnRange.xMax, spawnRange.yMax, 0));
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMax, spawnRange.yMax, 0), transform.position + new Vector3(spawnRange.xMin, spawnRange.yMax, 0));
		Gizmos.DrawLine(transform.position + new Vector3(spawnRange.xMin, spawnRange.yMax, 0), transform.position + new Vector3(spawnRange.xMin, spawnRange.yMin, 0));
	}
}
