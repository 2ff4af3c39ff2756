using UnityEngine;

// Editor marker on a role prefab that spawners pick from.
public class SceneEdit_Role : MonoBehaviour
{
	public int roleId;
}
