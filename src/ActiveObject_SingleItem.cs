using UnityEngine;

// An item placed in the scene for one player; param holds the enchant of equipment. An ad item is given after a watched video.
public class ActiveObject_SingleItem : ActiveObject_Base
{
	public StaticData_LootItem itemData;
	public string param = string.Empty;
	public bool isNeedAD;

	[PunRPC]
	public override void InitObject()
	{
		base.InitObject();
		SetActive(true);
	}

	public override void OnRoleActive(CombatRole role)
	{
		CombatRole_Player player = role as CombatRole_Player;
		if (player == null || !isActive)
			return;
		if (isNeedAD)
		{
			ADUtils.Event_OnVideoPlayResult += OnVideoFinished;
			UIManager.instance.ShowUI_ADLoading(this);
			ADUtils.ShowAD(EnumDefine.ENUM_ADType.E_Video);
			return;
		}
		Give(player);
	}

	void OnVideoFinished(EnumDefine.ENUM_VideoAD_Result result)
	{
		OnVundleAdFinished(result == EnumDefine.ENUM_VideoAD_Result.E_Suc);
	}

	public void OnVundleAdFinished(bool isSuc)
	{
		ADUtils.Event_OnVideoPlayResult -= OnVideoFinished;
		UIManager.instance.adLoadingPanel.gameObject.SetActive(false);
		// The next ad object's video is requested after every result, as the other ad users do.
		ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Video);
		if (isSuc && isActive)
			Give(CombatFieldInfo.instance.mainPlayer);
	}

	void Give(CombatRole_Player player)
	{
		base.OnRoleActive(player);
		SetActive(false);
		LootItem.GiveItem(player, itemData, 1, param, transform.position);
		gameObject.SetActive(false);
	}
}
