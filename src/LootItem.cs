using UnityEngine;

// A drop on the field, picked up with the pick button.
public class LootItem : ActiveObject_Base
{
	public StaticData_LootItem itemData;

	[PunRPC]
	public override void InitObject()
	{
		base.InitObject();
		SetActive(true);
	}

	public override void OnRoleActive(CombatRole role)
	{
		base.OnRoleActive(role);
		throw new System.NotImplementedException();
	}
}
