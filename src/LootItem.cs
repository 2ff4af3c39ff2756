/*
 * Covers field drops and the shared item-granting path. InitObject chooses step-on or button
 * pickup, and OnRoleActive lets only a player take an active drop before destroying it over the
 * network. GiveItem turns each item type into RPCs on the player's PhotonView sent to all clients,
 * then does the unlock bookkeeping and shows a loot hint.
 */
using UnityEngine;

// A drop on the field: resources are taken by stepping on them, the rest with the pick button.
public class LootItem : ActiveObject_Base
{
	public StaticData_LootItem itemData;
	public int count = 1;

	[PunRPC]
	public override void InitObject()
	{
		EnumDefine.ENUM_ItemType t = itemData.itemType;
		// The pickup type is chosen before base.InitObject runs.
		actionType = t == EnumDefine.ENUM_ItemType.E_Gold || t == EnumDefine.ENUM_ItemType.E_Soul || t == EnumDefine.ENUM_ItemType.E_Key || t == EnumDefine.ENUM_ItemType.E_HPBottle ? Enum_ActiveActionType.E_StepOn : Enum_ActiveActionType.E_BtnClick;
		base.InitObject();
		SetActive(true);
	}

	public override void OnRoleActive(CombatRole role)
	{
		CombatRole_Player player = role as CombatRole_Player;
		if (player == null || !isActive)
			return;
		base.OnRoleActive(role);
		// The drop is deactivated before the item is given, so a second contact finds isActive
		// false; only LootItem_Equipment carries an enchant.
		SetActive(false);
		GiveItem(player, itemData, count, this is LootItem_Equipment ? (this as LootItem_Equipment).enchant : string.Empty, transform.position);
		PhotonNetwork.Destroy(gameObject);
	}

	// Hands an item to the player; equipment is worn and the worn piece is dropped in its place.
	public static void GiveItem(CombatRole_Player player, StaticData_LootItem data, int count, string enchant, Vector3 pos)
	{
		PhotonView view = player.photonView;
		switch (data.itemType)
		{
		case EnumDefine.ENUM_ItemType.E_Gold:
			// Gold and soul return here and get no loot hint; every other type ends at
			// ShowLootHint.
			view.RPC("AddGoldNetwork", PhotonTargets.All, data.itemId, count);
			return;
		case EnumDefine.ENUM_ItemType.E_Soul:
			view.RPC("AddSoulNetwork", PhotonTargets.All, data.itemId, count);
			return;
		case EnumDefine.ENUM_ItemType.E_Key:
			view.RPC("AdjustKeyNetwork", PhotonTargets.All, count);
			break;
		case EnumDefine.ENUM_ItemType.E_HPBottle:
			view.RPC("OnGetHPBottleNetwork", PhotonTargets.All, count);
			break;
		case EnumDefine.ENUM_ItemType.E_AttrPassive:
			// Each unit reapplies every attribute in param1, so count 2 with two attributes sends
			// four RPCs.
			for (int n = 0; n < count; n++)
			{
				var attrs = RoleEquipmentManager.ParseAttr(data.param1);
				for (int i = 0; i < attrs.Count; i++)
					view.RPC("AdjustAttrNetwork", PhotonTargets.All, attrs[i].Key, attrs[i].Value, EnumDefine.ENUM_AttrChangeSource.E_Talent);
			}
			break;
		case EnumDefine.ENUM_ItemType.E_Passive:
			// param1 is 'id' or 'id:amount', and the amount is multiplied by count: '12:3' with
			// count 2 adds 6 of passive 12, while '12' adds 2.
			string[] p = data.param1.Split(':');
			int passiveId = Fun.GetInt(p[0]);
			player.passiveManager.AddPassiveById(passiveId, p.Length > 1 ? Fun.GetInt(p[1]) * count : count, true);
			// A locked passive found in a run is unlocked when the run's results are saved.
			if (RuntimeDataManager.passiveData.GetPassiveLocked(passiveId) && !RuntimeDataManager.combatFieldData.unlockedPassiveList.Contains(passiveId))
			{
				RuntimeDataManager.combatFieldData.UnlockPassive(passiveId);
				UIManager.instance.combatfieldPanel.ShowUnlockPassive(StaticDataManager.passiveLib.GetPassiveById(passiveId));
			}
			break;
		case EnumDefine.ENUM_ItemType.E_EquipWPN:
		case EnumDefine.ENUM_ItemType.E_EquipArmor:
			bool isWpn = data.itemType == EnumDefine.ENUM_ItemType.E_EquipWPN;
			// The worn piece and its enchant are read before the equip RPC replaces them.
			StaticData_EquipItem old = isWpn ? player.equipManager.weaponData : player.equipManager.armorData;
			string oldEnchant = isWpn ? player.equipManager.weaponEnchant : player.equipManager.armorEnchant;
			view.RPC(isWpn ? "OnEquipWpnNetwork" : "OnEquipArmorNetwork", PhotonTargets.All, data.itemId, enchant, -999f);
			if (RuntimeDataManager.equipData.GetEquipLocked(data.itemId) && !RuntimeDataManager.combatFieldData.GetEquipUnlocked(data.itemId))
			{
				RuntimeDataManager.combatFieldData.UnlockEquip(data.itemId);
				UIManager.instance.combatfieldPanel.ShowUnlockEquipment(StaticDataManager.equipmentLib.GetEquipmentById(data.itemId));
			}
			// The old piece is dropped at the pickup position with its own enchant.
			if (old != null)
				CombatFieldInfo.instance.AddLootEquipment(StaticDataManager.lootItemLib.GetLootItemById(old.itemId), pos, oldEnchant, 0);
			break;
		default:
			// Sends one inventory RPC per unit.
			for (int n = 0; n < count; n++)
				view.RPC("AddInventoryItemNetwork", PhotonTargets.All, data.itemId);
			break;
		}
		UIManager.instance.combatfieldPanel.ShowLootHint(player, data);
	}
}
