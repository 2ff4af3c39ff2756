/*
 * Shows one role entry: its real name only once the world data records a kill count above zero,
 * otherwise "???", plus a pooled model parented under modelRoot. DisposeRoleItem returns that same
 * model to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RoleItem : MonoBehaviour
{
	public Text roleNameText;
	public Transform modelRoot;

	private Transform model;

	public void UpdateRoleItem (StaticData_RoleItem roleData)
	{
		// Data
		RuntimeData_WorldData_KDData kdData = RuntimeDataManager.worldData.GetKDDataByRoleId (roleData.roleId);
		if (kdData.killCount > 0) {
			roleNameText.text = roleData.roleName;
		} else {
			roleNameText.text = "???";
		}

		// Only the first model path is used; the instance is kept in model so DisposeRoleItem can
		// recycle it.
		model = ObjectPool.instance.GetObjectByResPath (roleData.modelResPath [0], true);
		model.SetParent (modelRoot);
	}

	public void DisposeRoleItem ()
	{
		ObjectPool.instance.RecycleObject (model);
	}
}
