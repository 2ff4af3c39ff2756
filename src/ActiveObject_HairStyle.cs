/*
 * An NPC that becomes active on initialization. When the local main player uses it, player input
 * is disabled and the hair salon panel opens.
 */
using UnityEngine;

public class ActiveObject_HairStyle : ActiveObject_NPC
{
	// Use this for initialization
	[PunRPC]
	public override void InitObject()
	{
		base.InitObject();

		SetActive(true);
	}


	public override void OnRoleActive(CombatRole role)
	{
		base.OnRoleActive(role);


		if (role == CombatFieldInfo.instance.mainPlayer)
		{
			PlayerInput.DisableInput();

			UIManager.instance.ShowUI_HairSaloon();
		}
	}
}
