using UnityEngine;

public class ActiveObject_Chest : ActiveObject_Base
{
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
