/*
 * Runs the in-combat HUD: it pools floating damage, heal, gold, soul, resist and loot texts,
 * places player and boss panels, keeps floating HP bars above their roles, and handles the pause,
 * finish and free-gift buttons. Spawn methods project a world position through Camera.main, map
 * the screen point into a centred 1920x1080 space, and take a text from the matching pool, where
 * any inactive instance counts as free. A text goes back to its pool when OnRecycleDamageTxt or
 * OnRecycleLootTxt deactivates it. Each frame Update refreshes the player panels and moves the HP
 * bars. ResetUI tears down the boss and player panels between fights.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_CombatField : MonoBehaviour
{
	public UI_CombatField_Wave wavePanel;
	public UI_Controller_Input inputPanel;
	public UI_DamageTxt dmgTxtPrefab;
	public UI_DamageTxt critdmgTxtPrefab;
	public UI_DamageTxt healTxtPrefab;
	public UI_DamageTxt firedmgTxtPrefab;
	public UI_DamageTxt poisondmgTxtPrefab;
	public UI_DamageTxt icedmgTxtPrefab;
	public UI_DamageTxt goldTxtPrefab;
	public UI_DamageTxt soulTxtPrefab;
	public UI_DamageTxt resistTxtPrefab;
	public UI_LootTxt lootTxtPrefab;
	/// <summary>
	/// Resource path passed to ObjectPool.GetObjectByResPath in SpawnResouceGatherAtPos; those
	/// instances come from the shared pool rather than from a list here.
	/// </summary>
	public string resourceGatherPrefabPath = "UI/UI_ResourceGather";
	public Transform dmgTxtRoot;
	public UI_PlayerInfo playerInfoPrefab;
	public UI_BossInfo bossInfoPrefab;
	public UI_UnlockEquipment unlockEquipmentPanel;
	public UI_PlayerDetailInfoPanel playerDetailPanel;
	public UI_Conversation_BubbleManager bubbleConversationManager;
	public UI_FloatingHPBar floatingHPPrefab;
	public Transform floatingHPRoot;
	public Transform localHintRoot;
	public GameObject bloodFrameGO;
	public GameObject blackFrameGO;
	public GameObject missionGO;
	public GameObject missionFinishIcon;
	public Font dmgFont;
	public Font noDmgFont;
	public GameObject freeGiftBTNGO;

	/// <summary>
	/// One panel per AddPlayerInfo call, in the order they were added. A panel's horizontal slot is
	/// derived from the list count at the moment it is added.
	/// </summary>
	public List<UI_PlayerInfo> playerInfoList = new List<UI_PlayerInfo>();

	/// <summary>
	/// Boss panels that SubmitBossInfo can reuse once they are inactive. ResetUI disposes, destroys
	/// and clears all of them.
	/// </summary>
	List<UI_BossInfo> bossInfoList = new List<UI_BossInfo>();

	/// <summary>
	/// Each text pool below holds every instance ever created for its prefab. An entry is free when
	/// its GameObject is inactive, and the matching Get method hands it out again.
	/// </summary>
	List<UI_DamageTxt> dmgTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> critdmgTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> healTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> fireTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> poisonTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> iceTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> goldTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> soulTxtList = new List<UI_DamageTxt>();
	List<UI_DamageTxt> resistTxtList = new List<UI_DamageTxt>();
	List<UI_LootTxt> lootTxtList = new List<UI_LootTxt>();

	/// <summary>
	/// Holds at most one bar per role, because SubmitFloatingHPBar returns early for a role that
	/// already has one. Update repositions every bar in this list each frame.
	/// </summary>
	public List<UI_FloatingHPBar> floatingHPList = new List<UI_FloatingHPBar>();
	List<UI_LocalHintItem> localHintList = new List<UI_LocalHintItem>();
	
	private void Awake()
	{
		// Each getter creates a new instance when its list has no inactive entry. Calling the
		// getters ten times here, before any text is recycled, grows each pool up front.
		for (int i = 0; i < 10; i++)
		{
			GetHealDamageGO();
			GetDamageGO();
			GetCritDamageGO();
			GetFireDamageGO();
			GetIceDamageGO();
			GetPoisonDamageGO();
			GetGoldTxtGO();
			GetSoulTxtGO();
			GetResistTxtGO();
			GetLootTxtGO();
		}

		// Indexes 0 to 9, so this loop relies on the first loop having left ten entries in each
		// list. Deactivating them marks them free, so the first real spawns reuse these instead of
		// instantiating during combat.
		for (int i = 0; i < 10; i++)
		{
			OnRecycleDamageTxt(healTxtList[i]);
			OnRecycleDamageTxt(dmgTxtList[i]);
			OnRecycleDamageTxt(critdmgTxtList[i]);
			OnRecycleDamageTxt(fireTxtList[i]);
			OnRecycleDamageTxt(iceTxtList[i]);
			OnRecycleDamageTxt(poisonTxtList[i]);
			OnRecycleDamageTxt(goldTxtList[i]);
			OnRecycleDamageTxt(soulTxtList[i]);
			OnRecycleDamageTxt(resistTxtList[i]);
			OnRecycleLootTxt(lootTxtList[i]);
		}
	}

	void Start()
	{
		// Hidden at start and snapped to the canvas centre, so it only appears when something
		// later activates it.
		playerDetailPanel.gameObject.SetActive(false);
		playerDetailPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
	}

	public void InitUI()
	{
	}

	public void ResetUI()
	{
		List<int> enterIDList = new List<int>();
		// Refreshes both use-item slots on the input panel with an empty ID list before the panels
		// are torn down.
		inputPanel.UpdateUseItem01(ref enterIDList, 4);
		inputPanel.UpdateUseItem02(ref enterIDList, 4);

		for (int i = 0; i < bossInfoList.Count; i++)
		{
			// Dispose runs before Destroy on each panel. Destroy only takes effect at the end of
			// the frame, so clearing the list right after removes all the references now.
			bossInfoList[i].Dispose();
			Destroy(bossInfoList[i].gameObject);
		}
		bossInfoList.Clear();

		if (CombatFieldInfo.instance.mainPlayer != null)
		{
			// The main player's HP-bottle event handlers are cleaned between disposing the boss
			// panels and the player panels.
			CombatFieldInfo.instance.mainPlayer.CleanHPBottleEvent();
		}

		for (int i = 0; i < playerInfoList.Count; i++)
		{
			playerInfoList[i].Dispose();
			Destroy(playerInfoList[i].gameObject);
		}
		playerInfoList.Clear();
		bloodFrameGO.gameObject.SetActive(false);
	}

	void Update()
	{
		// Player panels refresh before the CombatFieldInfo check, so they still update when no
		// combat field instance exists.
		for (int i = 0; i < playerInfoList.Count; i++)
		{
			playerInfoList[i].UpdatePlayerInfo();
		}

		if (CombatFieldInfo.instance == null)
		{
			return;
		}

		// Walks backwards because entries are removed inside the loop. Null entries, meaning
		// destroyed bars, are dropped without Dispose. Bars whose role is gone go through
		// RemoveFloatingHPBar, which disposes and destroys them.
		for (int i = floatingHPList.Count - 1; i >= 0; i--)
		{
			if (floatingHPList[i] == null)
			{
				floatingHPList.RemoveAt(i);
				continue;
			}

			if (floatingHPList[i].ownerRole == null)
			{
				RemoveFloatingHPBar(floatingHPList[i]);
				continue;
			}
				
			// Uses the combat camera, not Camera.main as the spawn methods do. It projects the
			// role's top point and subtracts half the screen, so that (0,0) is the screen centre,
			// before UIUtils converts the result into the anchored position.
			Vector3 pos = CameraManager.instance.combatCamera.WorldToScreenPoint(floatingHPList[i].ownerRole.modelManager.topPoint.position);
			pos.x -= Screen.width / 2f;
			pos.y -= Screen.height / 2f;
			Vector2 tarPos = UIUtils.DeviceScreenPosToScreenPos(new Vector2(pos.x, pos.y));
			floatingHPList[i].GetComponent<RectTransform>().anchoredPosition = tarPos;
		}
	}

	public void SpawnDamageTxtAtPos(string str, bool isCrit, DMGResult.ENUM_DMG_Type dmgType, Vector3 pos, bool isDmgStr)
	{
		// Melee and heal always use pop animation 0. Every other type picks 1 or 2 at random,
		// because the integer Random.Range excludes its upper bound of 3; UI_DamageTxt plays those
		// as left or right element pops.
		int animIdx = 0;
		if (dmgType != DMGResult.ENUM_DMG_Type.E_Melee && dmgType != DMGResult.ENUM_DMG_Type.E_Heal)
		{
			animIdx = UnityEngine.Random.Range(1, 3);
		}
		SpawnTxtAtPos(str, dmgType, isCrit, pos, animIdx, isDmgStr);
	}

	public void SpawnGoldTxtAtPos(string str, Vector3 pos)
	{
		UI_DamageTxt dmgTxt = GetGoldTxtGO();
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		pos = InputPosToScreenPos(screenPos);
		dmgTxt.GetComponent<RectTransform>().anchoredPosition = pos;
		dmgTxt.Update_DamageTxt(str, 0);
	}

	public void SpawnSoulTxtAtPos(string str, Vector3 pos)
	{
		UI_DamageTxt dmgTxt = GetSoulTxtGO();
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		pos = InputPosToScreenPos(screenPos);
		dmgTxt.GetComponent<RectTransform>().anchoredPosition = pos;
		dmgTxt.Update_DamageTxt(str, 0);
	}

	public void SpawnResistTxtAtPos(Vector3 pos)
	{
		UI_DamageTxt dmgTxt = GetResistTxtGO();
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		pos = InputPosToScreenPos(screenPos);
		dmgTxt.GetComponent<RectTransform>().anchoredPosition = pos;
		// Resist text is a localized string and always uses pop animation 1.
		dmgTxt.Update_DamageTxt(StaticDataManager.languageLib.GetLanaguage("uiText_Resist"), 1);
	}

	public void SpawnLootTxtAtPos(StaticData_LootItem lootData, Vector3 pos)
	{
		UI_LootTxt lootTxt = GetLootTxtGO();
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		pos = InputPosToScreenPos(screenPos);
		lootTxt.GetComponent<RectTransform>().anchoredPosition = pos;
		lootTxt.UpdateLootData(lootData);
	}

	public void SpawnResouceGatherAtPos(StaticData_LootItem lootData, Vector3 pos, CombatRole role)
	{
		// Skips the spawn while the HUD is inactive in the hierarchy, so no pooled object gets
		// pulled and parented under a hidden panel.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		pos = InputPosToScreenPos(screenPos);
		Transform resT = ObjectPool.instance.GetObjectByResPath(resourceGatherPrefabPath, false);
		UI_ResourceGather tarT = resT.GetComponent<UI_ResourceGather>();
		// SetParent keeps the world scale by default, so the local scale is reset to one
		// afterwards to undo any scale inherited from the pool.
		tarT.transform.SetParent(transform);
		tarT.GetComponent<RectTransform>().anchoredPosition = pos;
		tarT.transform.localScale = Vector3.one;
		tarT.Update_ResourceGather(lootData, role);
	}

	void SpawnTxtAtPos(string str, DMGResult.ENUM_DMG_Type dmgType, bool isCrit, Vector3 pos, int animIdx, bool isDmgStr)
	{
		UI_DamageTxt dmgTxt = null;
		// Selects the pool by damage type. For melee, isCrit chooses between the crit pool and the
		// normal pool.
		switch (dmgType)
		{
			case DMGResult.ENUM_DMG_Type.E_Fire:
				{
					dmgTxt = GetFireDamageGO();
				}
				break;
			case DMGResult.ENUM_DMG_Type.E_Heal:
				{
					dmgTxt = GetHealDamageGO();
				}
				break;
			case DMGResult.ENUM_DMG_Type.E_Poison:
				{
					dmgTxt = GetPoisonDamageGO();
				}
				break;
			case DMGResult.ENUM_DMG_Type.E_Ice:
				{
					dmgTxt = GetIceDamageGO();
				}
				break;
			case DMGResult.ENUM_DMG_Type.E_Melee:
				{
					dmgTxt = isCrit ? GetCritDamageGO() : GetDamageGO();
				}
				break;
		}
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		pos = InputPosToScreenPos(screenPos);
		dmgTxt.GetComponent<RectTransform>().anchoredPosition = pos;
		dmgTxt.Update_DamageTxt(str, animIdx);

		// The font is set after the text and animation, so reused instances never keep the
		// previous caller's font.
		dmgTxt.dmgStr.font = isDmgStr ? dmgFont : noDmgFont;
	}

	public void OnRecycleDamageTxt(UI_DamageTxt dmgTxt)
	{
		// Deactivating is all it takes to free a text: the Get methods treat any inactive entry as
		// available.
		dmgTxt.gameObject.SetActive(false);
	}

	public void OnRecycleLootTxt(UI_LootTxt lootTxt)
	{
		lootTxt.gameObject.SetActive(false);
	}

	public void AddPlayerInfo(CombatRole_Player player)
	{
		UI_PlayerInfo playerInfo = null;

		// playerInfo is always null at this point, so each call instantiates a new panel under
		// playerGroupRoot and adds it to the list.
		if (playerInfo == null)
		{
			playerInfo = Instantiate<UI_PlayerInfo>(playerInfoPrefab);
			playerInfo.transform.SetParent(transform.Find("playerGroupRoot"));
			playerInfo.transform.localScale = Vector3.one;
			playerInfoList.Add(playerInfo);
		}
		playerInfo.gameObject.SetActive(true);
		// Uses the count after the add, so the first panel sits at x=0, the second at 450, the
		// third at 900.
		playerInfo.GetComponent<RectTransform>().anchoredPosition = new Vector2((playerInfoList.Count - 1) * 450, 0);
		playerInfo.InitPlayerInfo(player);
	}

	public void ShowLootHint(CombatRole role, StaticData_LootItem lootData)
	{
		for (int i = 0; i < playerInfoList.Count; i++)
		{
			// Matches by role reference and stops at the first matching panel. If no panel
			// matches, the hint is dropped.
			if (playerInfoList[i].ownerPlayer == role)
			{
				playerInfoList[i].AddLootHint(lootData);
				break;
			}
		}
	}

	public void SubmitBossInfo(CombatRole role)
	{
		UI_BossInfo bossInfo = null;
		// The loop does not break, so when several panels are inactive the last one found is
		// reused. A new one is instantiated only when none is inactive.
		for (int i = 0; i < bossInfoList.Count; i++)
		{
			if (!bossInfoList[i].gameObject.activeSelf)
			{
				bossInfo = bossInfoList[i];
			}
		}

		if (bossInfo == null)
		{
			bossInfo = Instantiate<UI_BossInfo>(bossInfoPrefab);
			bossInfo.transform.SetParent(transform.Find("bossGroupRoot"));
			bossInfo.transform.localScale = Vector3.one;
			bossInfoList.Add(bossInfo);
		}
		bossInfo.gameObject.SetActive(true);
		// Moving the panel to the last sibling draws it above the other boss panels under the same
		// root.
		bossInfo.transform.SetAsLastSibling();
		bossInfo.InitBossInfo(role);
	}

	public void ShowUnlockEquipment(StaticData_EquipItem equipData)
	{
		if(gameObject.activeInHierarchy)
		{
			unlockEquipmentPanel.gameObject.SetActive(true);
			unlockEquipmentPanel.ShowUnlockEquipment(equipData);
		}
	}

	public void ShowUnlockPassive(StaticData_RolePassiveItem passiveData)
	{
		if(gameObject.activeInHierarchy)
		{
			unlockEquipmentPanel.gameObject.SetActive(true);
			unlockEquipmentPanel.ShowUnlockPassive(passiveData);
		}
	}

	public void ShowFailedPanel()
	{
		// The failed result is saved before the analytics call and before the finish UI opens.
		MultiPlay_Logic.instance.OnSaveAllCombatResult(false);

		if (RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_Normal)
		{
			// Reads themeList at curScenePrefixIdx - 1, so the index must be at least 1 in normal
			// fields.
			TalkingDataUtils.SendData_CombatFailed(RuntimeDataManager.combatFieldData.themeList[RuntimeDataManager.combatFieldData.curScenePrefixIdx - 1].ToString(), GameStarter.levelName);
		}
		else if(RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_ArenaTower)
		{
			// Sends the arena layer 1-based: curLayer 0 is reported as "1". Other field types send
			// no failure event.
			TalkingDataUtils.SendData_CombatFailed("Arena", (RuntimeDataManager.arenaTowerData.curLayer + 1).ToString());
		}

		inputPanel.gameObject.SetActive(false);
		UIManager.instance.ShowUI_Finish(false);
	}

	public void ShowVictoryPanel()
	{
		inputPanel.gameObject.SetActive(false);
		UIManager.instance.ShowUI_Finish(true);
	}

	/// <summary>
	/// All ten getters share this pattern. The first inactive entry is reactivated and returned.
	/// Otherwise a new instance is created under dmgTxtRoot, with local z zeroed and scale reset
	/// after reparenting, and it stays in the list for reuse.
	/// </summary>
	UI_DamageTxt GetDamageGO()
	{
		for (int i = 0; i < dmgTxtList.Count; i++)
		{
			if (!dmgTxtList[i].gameObject.activeInHierarchy)
			{
				dmgTxtList[i].gameObject.SetActive(true);
				return dmgTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(dmgTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		dmgTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetCritDamageGO()
	{
		for (int i = 0; i < critdmgTxtList.Count; i++)
		{
			if (!critdmgTxtList[i].gameObject.activeInHierarchy)
			{
				critdmgTxtList[i].gameObject.SetActive(true);
				return critdmgTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(critdmgTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		critdmgTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetHealDamageGO()
	{
		for (int i = 0; i < healTxtList.Count; i++)
		{
			if (!healTxtList[i].gameObject.activeInHierarchy)
			{
				healTxtList[i].gameObject.SetActive(true);
				return healTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(healTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		healTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetFireDamageGO()
	{
		for (int i = 0; i < fireTxtList.Count; i++)
		{
			if (!fireTxtList[i].gameObject.activeInHierarchy)
			{
				fireTxtList[i].gameObject.SetActive(true);
				return fireTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(firedmgTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		fireTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetPoisonDamageGO()
	{
		for (int i = 0; i < poisonTxtList.Count; i++)
		{
			if (!poisonTxtList[i].gameObject.activeInHierarchy)
			{
				poisonTxtList[i].gameObject.SetActive(true);
				return poisonTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(poisondmgTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		poisonTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetIceDamageGO()
	{
		for (int i = 0; i < iceTxtList.Count; i++)
		{
			if (!iceTxtList[i].gameObject.activeInHierarchy)
			{
				iceTxtList[i].gameObject.SetActive(true);
				return iceTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(icedmgTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		iceTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetGoldTxtGO()
	{
		for (int i = 0; i < goldTxtList.Count; i++)
		{
			if (!goldTxtList[i].gameObject.activeInHierarchy)
			{
				goldTxtList[i].gameObject.SetActive(true);
				return goldTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(goldTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		goldTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetSoulTxtGO()
	{
		for (int i = 0; i < soulTxtList.Count; i++)
		{
			if (!soulTxtList[i].gameObject.activeInHierarchy)
			{
				soulTxtList[i].gameObject.SetActive(true);
				return soulTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(soulTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		soulTxtList.Add(tar);
		return tar;
	}

	UI_DamageTxt GetResistTxtGO()
	{
		for (int i = 0; i < resistTxtList.Count; i++)
		{
			if (!resistTxtList[i].gameObject.activeInHierarchy)
			{
				resistTxtList[i].gameObject.SetActive(true);
				return resistTxtList[i];
			}
		}

		UI_DamageTxt tar = Instantiate<UI_DamageTxt>(resistTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		resistTxtList.Add(tar);
		return tar;
	}

	UI_LootTxt GetLootTxtGO()
	{
		for (int i = 0; i < lootTxtList.Count; i++)
		{
			if (!lootTxtList[i].gameObject.activeInHierarchy)
			{
				lootTxtList[i].gameObject.SetActive(true);
				return lootTxtList[i];
			}
		}

		UI_LootTxt tar = Instantiate<UI_LootTxt>(lootTxtPrefab);
		tar.transform.SetParent(dmgTxtRoot);
		tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y, 0);
		tar.transform.localScale = Vector3.one;
		lootTxtList.Add(tar);
		return tar;
	}

	/// <summary>
	/// Maps screen pixels to a centred 1920x1080 space. For example, on a 1280x720 screen the point
	/// (960,540) becomes ((960-640)*1920/1280, (540-360)*1080/720) = (480,270), and the screen
	/// centre becomes (0,0).
	/// </summary>
	Vector2 InputPosToScreenPos(Vector2 inputPos)
	{
		float ax = (inputPos.x - Screen.width / 2f) * 1920f / Screen.width;
		float ay = (inputPos.y - Screen.height / 2f) * 1080f / Screen.height;
		return new Vector2(ax, ay);
	}

	public void SubmitFloatingHPBar(CombatRole role)
	{
		for (int i = 0; i < floatingHPList.Count; i++)
		{
			// Roles are compared by reference, so a second submit for the same role adds nothing.
			if (floatingHPList[i].ownerRole == role)
			{
				return;
			}
		}

		UI_FloatingHPBar tar = Instantiate<UI_FloatingHPBar>(floatingHPPrefab);
		tar.transform.SetParent(floatingHPRoot);
		tar.transform.localScale = Vector3.one;
		tar.InitFloatingHPBar(role);
		floatingHPList.Add(tar);
	}

	public void RemoveFloatingHPBar( UI_FloatingHPBar hpbar )
	{
		// Stops after the first match. If the bar is not in the list, it is neither disposed nor
		// destroyed.
		for (int i = floatingHPList.Count - 1; i >= 0; i--)
		{
			if (floatingHPList[i] == hpbar)
			{
				floatingHPList[i].Dispose_FloatingHPBar();
				Destroy(floatingHPList[i].gameObject);
				floatingHPList.RemoveAt(i);
				break;
			}
		}
	}

	public void OnBTNCallback_Pause()
	{
		SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
		UIManager.instance.ShowUI_Pause();
		// The pause UI opens before the time scale is set to zero. Time-scaled updates and
		// animations stay frozen until something restores the scale.
		Time.timeScale = 0;
	}

	public void OnBTNCallback_DailyMission()
	{
		SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
		UIManager.instance.ShowUI_Achievement(false);
	}

	public void ShowUI_CombatField_FreeGift()
	{
		freeGiftBTNGO.gameObject.SetActive(true);
	}

	public void HideUI_CombatField_FreeGift()
	{
		freeGiftBTNGO.gameObject.SetActive(false);
	}

	public void OnBTNCallback_ShowFreeGiftAdvertizement()
	{
		SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
		// Picks between two advertisement IDs depending on whether the current level name contains
		// "shop".
		if (GameStarter.levelName.Contains("shop"))
		{
			MiGuSaveLoadUtils.SubmitVideoAdvertizement(5);
		}
		else
		{
			MiGuSaveLoadUtils.SubmitVideoAdvertizement(6);
		}
	}
}
