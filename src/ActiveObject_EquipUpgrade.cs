/*
 * An NPC that opens the equipment upgrade panel for the local main player. It shows a red dot when
 * at least one unlocked piece of equipment can be upgraded with the resources on hand.
 */
using UnityEngine;

public class ActiveObject_EquipUpgrade : ActiveObject_NPC
{
	public ActiveObject_PlayerSkin npcSkin;


	// Use this for initialization
	[PunRPC]
	public override void InitObject()
	{
		base.InitObject();

		SetActive(true);

		//检查红点
		RecheckRedDot();
	}


	public override void OnRoleActive(CombatRole role)
	{
		base.OnRoleActive(role);


		if (role == CombatFieldInfo.instance.mainPlayer)
		{
			PlayerInput.DisableInput();

			UIManager.instance.ShowUI_EquipUpgrade();
		}
	}

	//红点
	public override void RecheckRedDot()
	{
		base.RecheckRedDot();

		ShowRedDot(false);

		// Scans every equipment entry, skipping locked types or items. The dot turns on at the
		// first item whose next upgrade is affordable.
		for (int i = 0; i < StaticDataManager.equipmentLib.equipList.Length; i++)
		{
			StaticData_EquipItem sed = StaticDataManager.equipmentLib.equipList[i];

			//锁上了
			if (RuntimeDataManager.equipData.GetEquipTypeLocked(sed.equipType) || RuntimeDataManager.equipData.GetEquipLocked(sed.equipId))
			{
				continue;
			}


			int curEquipLevel = RuntimeDataManager.equipData.GetEquipLevel(sed.equipId);

			if (curEquipLevel < Config.EQUIPMENT_UPGRADELEVEL_CAP - 1)//注意这里-1！！！因为当level是5时，index是4
			{
				// The material string for the current level is a list of id:amount pairs. For
				// example, an entry 101:3 needs at least 3 of resource 101, and a single shortfall
				// rules the item out.
				string str = sed.upgradeMaterialList[curEquipLevel];

				string[] matList = DataUtils.SplitStringToStringList(str);

				bool canUpgrade = true;
				for (int a = 0; a < matList.Length; a++)
				{
					string[] nd = matList[a].Split(':');

					int id = Fun.GetInt(nd[0]);
					int amount = Fun.GetInt(nd[1]);

					int curAmount = RuntimeDataManager.resouceItemData.GetResourceCount(id);

					if (curAmount < amount)
					{
						canUpgrade = false;
						break;
					}
				}


				if (canUpgrade)
				{
					ShowRedDot(true);
					break;
				}
			}
		}


	}
}
