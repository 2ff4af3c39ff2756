/*
 * An NPC that opens the store for the local main player. The payment result comes back through
 * OnCallback_PayFinished, which restores input and the combat field view. It then either pays a
 * soul reward or shows a failure bubble.
 */
using UnityEngine;

public class ActiveObject_Donate : ActiveObject_NPC
{
	public ActiveObject_PlayerSkin npcSkin;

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

			UIManager.instance.ShowUI_Store();
		}
	}

	public void OnCallback_PayFinished(bool suc)
	{
		// Input is restored whatever the result, undoing the DisableInput call from OnRoleActive.
		PlayerInput.EnableInput();
		UIManager.instance.ShowUI_CombatField();
		if(suc){
			UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(this, StaticDataManager.languageLib.GetLanaguage("uiText_npc_donate_suc"), 500, 2f);
			string rewardStr = StaticDataManager.languageLib.GetLanaguage("uiText_donate_reward");
			// The reward amount comes from the language entry uiText_donate_reward, converted with
			// Fun.GetInt.
			int getSoul = Fun.GetInt(rewardStr);
			// The total is computed before the RPC adds the amount on all clients. SetCurSoul
			// stores it locally, and UpdateUserData saves it.
			int newSoul = (CombatFieldInfo.instance.mainPlayer.soul + getSoul);
			CombatFieldInfo.instance.mainPlayer.photonView.photonView.RPC("AdjustSoulNetwork", PhotonTargets.All, new object[] { getSoul });
			RuntimeDataManager.worldData.SetCurSoul(newSoul, true);

			RuntimeDataManager.UpdateUserData(false, true, false, false, false, false, false,false);


			// Spawns the collect effect for this loot id above the player; a missing entry only
			// logs a message.
			StaticData_LootItem lootItem = StaticDataManager.lootItemLib.GetLootItemById(1012002);
			if (lootItem != null)
			{
				UIManager.instance.combatfieldPanel.SpawnResouceGatherAtPos(lootItem, CombatFieldInfo.instance.mainPlayer.modelManager.topPoint.position, CombatFieldInfo.instance.mainPlayer);
			}
			else
			{
				//数据库中没有该数据报错
				Debug.Log("There is no data for : 1012002");
			}
		}else{
			UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole(this, StaticDataManager.languageLib.GetLanaguage("uiText_npc_donate_fail"), 500, 2f);
		}
	}

}
