using UnityEngine;

// An item placed in the scene for one player; param holds the enchant of equipment.
public class ActiveObject_SingleItem : ActiveObject_Base
{
	public StaticData_LootItem itemData;
	public string param = string.Empty;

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

	public void OnVundleAdFinished(bool isSuc)
	{
		throw new System.NotImplementedException();
	}
}
