/*
 * Turns this NPC into the player's door to passive upgrades and keeps its red dot in step with
 * whether anything can be bought. InitObject runs over the network as an RPC, activates the object
 * and does a first check. RecheckRedDot compares the static passive table against the runtime
 * passive levels, souls and resources.
 */
using UnityEngine;

// Passive upgrade NPC: red dot while any passive of the current difficulty can be upgraded.
public class ActiveObject_PassiveUpgrade : ActiveObject_NPC
{
	[PunRPC]
	public override void InitObject()
	{
		base.InitObject();
		SetActive(true);
		RecheckRedDot();
	}

	public override void OnRoleActive(CombatRole role)
	{
		base.OnRoleActive(role);
		if (role == CombatFieldInfo.instance.mainPlayer)
		{
			PlayerInput.DisableInput();
			UIManager.instance.ShowUI_PassiveUpgrade();
		}
	}

	public override void RecheckRedDot()
	{
		base.RecheckRedDot();
		// Cleared first so the dot only shows when the loop below finds one affordable passive; an
		// empty table leaves it off.
		ShowRedDot(false);

		EnumDefine.ENUM_Difficuty curDif = RuntimeDataManager.worldData.curDifficuty;
		for (int i = 0; i < StaticDataManager.passiveLib.passiveList.Length; i++)
		{
			StaticData_RolePassiveItem data = StaticDataManager.passiveLib.passiveList[i];
			if (!(curDif == EnumDefine.ENUM_Difficuty.E_Normal && data.isItemPassive_Normal
				|| curDif == EnumDefine.ENUM_Difficuty.E_Hard && data.isItemPassive_Hard))
			{
				continue;
			}
			if (RuntimeDataManager.passiveData.GetPassiveLocked(data.passiveId))
			{
				continue;
			}
			int level = RuntimeDataManager.passiveData.GetPassiveLevel(data.passiveId);
			if (level >= data.maxStar || CombatFieldInfo.instance.mainPlayer.soul < data.upgradePriceList[level])
			{
				continue;
			}

			bool canUpgrade = true;
			string[] matList = DataUtils.SplitStringToStringList(data.upgradeMaterialList[level]);
			for (int a = 0; a < matList.Length; a++)
			{
				// Each material entry is id:count; for example 3:5 needs at least five of resource
				// 3, and any shortfall rules the passive out.
				string[] nd = matList[a].Split(':');
				if (RuntimeDataManager.resouceItemData.GetResourceCount(Fun.GetInt(nd[0])) < Fun.GetInt(nd[1]))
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
