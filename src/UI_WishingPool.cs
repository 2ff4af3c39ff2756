/*
 * Wishing-pool dialog for an NPC. Show_WishingPool stores the NPC, shows both costs, and pauses
 * the follow pet's AI. The confirm buttons charge souls up front and start Start_WishingPool. That
 * coroutine flashes random icons, slows down, rolls the loot, then pops the result icon and spawns
 * the loot at the NPC's position. It runs once per roll, and after the last roll it returns to the
 * combat field, re-enables input and restarts the pet AI. spawnList carries the rolled loot from
 * OnSpawnLoots to OnAnimFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_WishingPool : MonoBehaviour
{
	public GameObject confirmGO;
	public GameObject animGO;
	public GameObject closeBTNGO;
	public Image resultIcon;

	public Text soulText;
	public Text soul2Text;

	public List<Sprite> resultIconList = new List<Sprite> ();

	private List<Vector2> spawnList = new List<Vector2> ();

	private ActiveObject_Base wishpoolnpc;

	public void Show_WishingPool (ActiveObject_Base npc)
	{
		wishpoolnpc = npc;
		confirmGO.SetActive (true);
		animGO.SetActive (false);
		closeBTNGO.SetActive (true);

		soulText.text = "X" + Config.WISHINGPOOL_COST.ToString();
		// The cost text turns red when the player's souls are below the cost.
		soulText.color = (CombatFieldInfo.instance.mainPlayer.soul >= Config.WISHINGPOOL_COST) ? Color.white : new Color (0.8745098f, 0.0f, 0.0f, 1.0f);

		// Five rolls cost 90% of five single rolls, rounded to an int. If the single cost were
		// 100, this would be 450.
		int fiveRollCost = Mathf.RoundToInt (Config.WISHINGPOOL_COST * 5.0f * 0.9f);
		soul2Text.text = "X" + fiveRollCost;
		soul2Text.color = (CombatFieldInfo.instance.mainPlayer.soul >= fiveRollCost) ? Color.white : new Color (0.8745098f, 0.0f, 0.0f, 1.0f);

		// The pet is frozen while the dialog is open. Cancel, the insufficient-souls path and the
		// end of the last roll turn its AI back on.
		if (CombatFieldInfo.instance.mainPlayer.followPet != null) {
			CombatFieldInfo.instance.mainPlayer.followPet.aiManager.isAIWorking = false;
			CombatFieldInfo.instance.mainPlayer.followPet.curMoveDir = Vector2.zero;
		}
	}

	/// <summary>
	/// flashTime is in seconds, slowdownCount sets how long the slowdown lasts, popSpeed is scale
	/// change per second, and repeatCount is the number of rolls left including this one.
	/// </summary>
	IEnumerator Start_WishingPool (float flashTime, float slowdownCount, float popSpeed, int repeatCount)
	{
		// Start Flash
		float curLife = flashTime;
		// During the flash phase the icon changes every 0.1 seconds.
		float curChangeLife = 0.1f;
		while (curLife > 0) {
			curLife -= Time.deltaTime;
			curChangeLife -= Time.deltaTime;
			if (curChangeLife < 0) {
				ChangeResultIcon ();
				curChangeLife = 0.1f;
			}
			yield return null;
		}

		// Slow Down
		float interval = 0.2f;
		curChangeLife = interval;
		while(interval < (slowdownCount * 0.2f)){
			curChangeLife -= Time.deltaTime;
			if (curChangeLife < 0) {
				ChangeResultIcon ();
				interval += 0.2f;
				curChangeLife = interval;
			}
			yield return null;
		}

		// Stop
		int finalIconIdx = OnSpawnLoots ();// 获得掉落列表
		resultIcon.sprite = resultIconList [finalIconIdx];
		resultIcon.SetNativeSize ();
		// Scales the sprite so its larger side is 55 units at native size. A 110x50 sprite gets a
		// scale of 0.5.
		resultIcon.transform.localScale = Vector3.one * 55 / Mathf.Max (resultIconList [finalIconIdx].rect.width, resultIconList [finalIconIdx].rect.height);
		float waitTime = 0;
		// Holds the result for one second before the pop.
		while (waitTime < 1) {
			waitTime += Time.deltaTime;
			yield return null;
		}

		// Pop Item, around the fit scale above
		float fitScale = resultIcon.transform.localScale.x;
		float size = 1.0f;
		while (size < 1.5f) {
			size += Time.deltaTime * popSpeed;
			resultIcon.transform.localScale = Vector3.one * size * fitScale;
			yield return null;
		}
		OnAnimFinished ();
		size = 1.5f;
		while (size > 1.0f) {
			size -= Time.deltaTime * popSpeed;
			resultIcon.transform.localScale = Vector3.one * size * fitScale;
			yield return null;
		}
		resultIcon.transform.localScale = Vector3.one * fitScale;

		// repeat
		repeatCount -= 1;
		if (repeatCount <= 0) {
			UIManager.instance.ShowUI_CombatField ();
			PlayerInput.EnableInput ();
			if (CombatFieldInfo.instance.mainPlayer.followPet != null) {
				CombatFieldInfo.instance.mainPlayer.followPet.aiManager.isAIWorking = true;
			}
		} else {
			StartCoroutine (Start_WishingPool (flashTime, slowdownCount, popSpeed, repeatCount));
		}
	}

	/// <summary>
	/// curIdx persists between calls, so each change steps on from the previous icon.
	/// </summary>
	private int curIdx = 0;
	private void ChangeResultIcon ()
	{
		// The integer Random.Range excludes its maximum, so the step is 0 to Count-2, and the same
		// icon can repeat. With 4 icons, a step of 2 from index 3 gives 5, which wraps to 1.
		curIdx += Random.Range (0, resultIconList.Count - 1);
		if (curIdx >= resultIconList.Count) {
			curIdx -= resultIconList.Count;
		}
		resultIcon.sprite = resultIconList [curIdx];
		resultIcon.SetNativeSize ();
		resultIcon.transform.localScale = Vector3.one * 55 / Mathf.Max (resultIconList [curIdx].rect.width, resultIconList [curIdx].rect.height);
	}

	/// <summary>
	/// Players short of souls get the cancel flow plus a speech bubble, and nothing is charged.
	/// </summary>
	public void OnBTNCallback_Confirm ()
	{
		if (CombatFieldInfo.instance.mainPlayer.soul < Config.WISHINGPOOL_COST) {
			OnBTNCallback_Cancel ();
			UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole (CombatFieldInfo.instance.mainPlayer, StaticDataManager.languageLib.GetLanaguage ("uiText_System_NotEnoughSoul"), 500, 2f);
			return;
		}
		int curSoul = CombatFieldInfo.instance.mainPlayer.soul;
		// Souls are charged before the animation. The new value is written to both the player and
		// the world data.
		curSoul = Mathf.Max (0, curSoul - Config.WISHINGPOOL_COST);
		CombatFieldInfo.instance.mainPlayer.SetSoul (curSoul);
		RuntimeDataManager.worldData.SetCurSoul (curSoul, true);

		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
		confirmGO.SetActive (false);
		animGO.SetActive (true);
		closeBTNGO.SetActive (false);

		// One slow roll: 3 s of flashing, slowdownCount 5, pop speed 2.
		StartCoroutine (Start_WishingPool (3, 5, 2, 1));

		// Reports the spend for analytics and adds one to the wish count.
		TalkingDataUtils.SendData_CostSoul ("wishPool_1", Config.WISHINGPOOL_COST, 1);
		RuntimeDataManager.worldData.AddWishPoolCount (1);
	}

	/// <summary>
	/// Same flow as a single roll, charged once at the discounted price. The short-of-souls path
	/// here repeats the cancel steps inline without the close sound.
	/// </summary>
	public void OnBTNCallback_Do5Times ()
	{
		int fiveRollCost = Mathf.RoundToInt (Config.WISHINGPOOL_COST * 5.0f * 0.9f);
		if (CombatFieldInfo.instance.mainPlayer.soul >= fiveRollCost) {
			int curSoul = CombatFieldInfo.instance.mainPlayer.soul;
			Debug.Log (curSoul + " :: " + fiveRollCost);
			curSoul = Mathf.Max (0, curSoul - fiveRollCost);
			CombatFieldInfo.instance.mainPlayer.SetSoul (curSoul);
			RuntimeDataManager.worldData.SetCurSoul (curSoul, true);

			SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Click");
			confirmGO.SetActive (false);
			animGO.SetActive (true);
			closeBTNGO.SetActive (false);

			// Five faster rolls: 1.5 s of flashing, slowdownCount 3, pop speed 4.
			StartCoroutine (Start_WishingPool (1.5f, 3, 4, 5));

			TalkingDataUtils.SendData_CostSoul ("wishPool_5", fiveRollCost, 1);
			RuntimeDataManager.worldData.AddWishPoolCount (5);
		} else {
			UIManager.instance.ShowUI_CombatField ();
			PlayerInput.EnableInput ();
			if (CombatFieldInfo.instance.mainPlayer.followPet != null) {
				CombatFieldInfo.instance.mainPlayer.followPet.aiManager.isAIWorking = true;
			}

			// 魂不够
			UIManager.instance.combatfieldPanel.bubbleConversationManager.AddBubbleForRole (CombatFieldInfo.instance.mainPlayer, StaticDataManager.languageLib.GetLanaguage ("uiText_System_NotEnoughSoul"), 500, 2f);
		}
	}

	/// <summary>
	/// Restores the combat field, input and pet AI that Show_WishingPool paused.
	/// </summary>
	public void OnBTNCallback_Cancel ()
	{
		UIManager.instance.ShowUI_CombatField ();
		PlayerInput.EnableInput ();
		if (CombatFieldInfo.instance.mainPlayer.followPet != null) {
			CombatFieldInfo.instance.mainPlayer.followPet.aiManager.isAIWorking = true;
		}
		SoundCue.PlayPrefabAndDestroy ("SFX/SFX_UI_General_Close");
	}

	/// <summary>
	/// Each brace group in the loot string holds a weight, a drop mode, an icon index, and then
	/// triples of item and count range. randomVal in [0, total) has weights subtracted until it
	/// falls below one. For example, weights 50, 30, 20 with a roll of 65 go 65-50=15, which is
	/// below 30, so the second group wins. If the weights sum to less than the total and no group
	/// matches, the icon is 0 and no loot spawns.
	/// </summary>
	private int OnSpawnLoots ()
	{
		// Get Loot List
		string[] container = DataUtils.SplitStringToStringListBrace (Config.WISHINGPOOL_LOOTSTRING);
		int randomVal = Random.Range (0, Config.WISHINGPOOL_TOTALWEIGHT);
		string[] targetLootItem = null;
		for (int i = 0; i < container.Length; i++) {
			string[] pdata = DataUtils.SplitStringToStringList (container [i]);
			int weight = Fun.GetInt (pdata [0]);
			if (randomVal < weight) {
				targetLootItem = pdata;
				break;
			} else {
				randomVal -= weight;
			}
		}
		spawnList.Clear ();
		int finalIconIdx = 0;
		if (targetLootItem != null) {
			finalIconIdx = Fun.GetInt (targetLootItem [2]);
			int dropMode = Fun.GetInt (targetLootItem [1]);
			// In mode 0, each triple names a loot category, passed to the loot library as
			// "[name:1]". The count comes from Random.Range(min, max), which excludes max.
			if (dropMode == 0) {
				for (int i = 3; i < targetLootItem.Length; i += 3) {
					string itemStr = "[" + targetLootItem [i] + ":1]";
					int minCount = Fun.GetInt (targetLootItem [i + 1]);
					int maxCount = Fun.GetInt (targetLootItem [i + 2]);
					int itemValue = 0;
					// Weapon categories request item value 2; all other categories request 0.
					if (targetLootItem [i].Equals ("E_EquipWPN") || targetLootItem [i].Equals ("E_EquipWPN")) {
						itemValue = 2;
					}
					List<Vector2> items = StaticDataManager.lootItemLib.GetRandomItems (string.Empty, itemStr, Random.Range (minCount, maxCount), itemValue);
					for (int j = 0; j < items.Count; j++) {
						spawnList.Add (items [j]);
					}
				}
			} else if (dropMode == 1) {
				// In mode 1, each triple is an item id with an inclusive count range; the +1
				// allows max itself to be rolled.
				for (int i = 3; i < targetLootItem.Length; i += 3) {
					int val_ItemID = Fun.GetInt (targetLootItem [i]);
					int val_itemMin = Fun.GetInt (targetLootItem [i + 1]);
					int val_itemMax = Fun.GetInt (targetLootItem [i + 2]);
					spawnList.Add (new Vector2 (val_ItemID, Random.Range (val_itemMin, val_itemMax + 1)));
				}
			}
		}
		return finalIconIdx;
	}

	/// <summary>
	/// The loot spawns at the NPC's x/y position. The list is then cleared so a later roll cannot
	/// spawn it twice.
	/// </summary>
	private void OnAnimFinished ()
	{
		CombatFieldUtils.SpawnLootsAtPos (spawnList, new Vector2 (wishpoolnpc.transform.position.x, wishpoolnpc.transform.position.y));
		spawnList.Clear ();
	}
}
