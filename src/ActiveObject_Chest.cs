using UnityEngine;

// A chest opens into the loots of its loot table (a watched video first when it is an ad chest).
public class ActiveObject_Chest : ActiveObject_Base
{
	public int lootId;
	public bool isNeedAD;

	[PunRPC]
	public override void InitObject()
	{
		base.InitObject();
		SetActive(true);
	}

	public override void OnRoleActive(CombatRole role)
	{
		if (!(role is CombatRole_Player) || !isActive)
			return;
		if (isNeedAD)
		{
			ADUtils.Event_OnVideoPlayResult += OnVideoFinished;
			UIManager.instance.ShowUI_ADLoading(this);
			ADUtils.ShowAD(EnumDefine.ENUM_ADType.E_Video);
			return;
		}
		Open();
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
			Open();
	}

	void Open()
	{
		base.OnRoleActive(CombatFieldInfo.instance.mainPlayer);
		SetActive(false);
		if (modelManager.aniController != null)
			modelManager.aniController.state.SetAnimation(0, "Open", false);
		CombatFieldUtils.SpawnLootsAtPos(StaticDataManager.lootWeightLib.GetRandomLoots(lootId > 0 ? lootId : Config.CHEST_LOOTID_NORMAL_01), positionV2);
	}
}
