/*
 * Drives the combat input panel: the action buttons, the pet button, two consumable slot rows, and
 * hint panels that follow a world point. ShowActiveHint, ShowLocker, ShowPickItemBTN and
 * ShowPickEquipmentBTN each set showIdx and lastPosition. Each also switches the main button to
 * pick mode through ShowPickItem and moves the other panels aside, after which Update keeps the
 * chosen panel over that point every frame. HidePickBTN undoes all of it. Key presses arrive from
 * UI_Controller_Input_Key through BTNCallback_OnKeyDown and BTNCallback_OnKeyUp and leave through
 * Event_OnClickActionBTN, while the pet button runs a coroutine cooldown that gates its clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UI_Controller_Input : MonoBehaviour
{
	/// <summary>
	/// Receives each key press and release as the key string plus true for down or false for up; it
	/// stays null until something subscribes.
	/// </summary>
	public Delegate_UIController_Input_OnClickActionBTN Event_OnClickActionBTN;

	public UI_Controller_Input_MovePad movepad;
	public RectTransform rightBottom;
	public GameObject pickBTN;
	public Image mainBTNIcon;
	public Image mainBTNIcon2;
	public UI_Controller_Input_Key mainBTNKey;

	public UI_Controller_Input_Key action2BTNKey;
	public UI_Controller_Input_Key action3BTNKey;
	public UI_Controller_Input_Key moveActionBTNKey;

	public Sprite attackIcon;
	public Sprite activeIcon;

	public Text moveActionCooldown;
	public Text action2Cooldown;
	public Text action3Cooldown;
	public Image action3Icon;

	public Image actionSkillIcon;
	public Text actionSkillName;

	public Image curItem01Icon;
	public Image curItem01SelectedBG;
	public List<Image> starList = new List<Image>();

	public Image[] item01IconList;
	/// <summary>
	/// Item ids copied from the last UpdateUseItem01 call, at most one per shown slot; curItem01Idx
	/// indexes both this list and item01IconList.
	/// </summary>
	private List<int> curItem01List = new List<int>();
	private int curItem01Idx = 0;
	/// <summary>
	/// Number of shown slots; BTNCallback_NextItem01Idx wraps the selection at this count rather
	/// than at the list length.
	/// </summary>
	private int curItem01MaxCount = 0;

	public Image curItem02Icon;
	public Image curItem02SelectedBG;
	public Image[] item02IconList;
	private List<int> curItem02List = new List<int>();
	private int curItem02Idx = 0;
	private int curItem02MaxCount = 0;

	public GameObject lootObjPanel;
	public GameObject secretEye;
	public Image lootObjIcon;
	public Text lootObjName;
	public Text lootObjDes;
	public GameObject starGO;

	public GameObject activeObjectPanel;
	public Text activeObjName;

	public GameObject hpBottleGameobject;
	public Text hpbottleText;

	public UI_Controller_EquipmentCompare equipDetailPanel;

	public GameObject lockerPanel;
	public Text locker_keyCountText;
	public GameObject locker_keyGroup;
	public GameObject locker_adGroup;

	/// <summary>
	/// World point that the current hint panel follows; Update projects it through the combat
	/// camera each frame.
	/// </summary>
	private Vector3 lastPosition;

	private int showIdx = 0;// 1:show active btn, 2: show pick item, 3: show equipment, 4: show locker

	/// <summary>
	/// Re-enables input on the HP bottle key every time this panel is enabled.
	/// </summary>
	private void OnEnable ()
	{
		hpBottleGameobject.gameObject.GetComponent<UI_Controller_Input_Key> ().SetCanControl (true);
	}

	private void Update ()
	{
		// Re-projecting every frame keeps the panel on the world point while the combat camera
		// moves; with showIdx 0 no panel is moved.
		if (showIdx > 0) {
			if (showIdx == 1) {
				Vector3 pos = CameraManager.instance.combatCamera.WorldToScreenPoint (lastPosition);
				pos = UIUtils.InputPosToScreenPos (pos);
				activeObjectPanel.GetComponent<RectTransform> ().anchoredPosition = pos;
			} else if (showIdx == 2) {
				Vector3 pos = CameraManager.instance.combatCamera.WorldToScreenPoint (lastPosition);
				pos = UIUtils.InputPosToScreenPos (pos);
				lootObjPanel.GetComponent<RectTransform> ().anchoredPosition = pos;
			} else if (showIdx == 3) {
				Vector3 pos = CameraManager.instance.combatCamera.WorldToScreenPoint (lastPosition);
				pos = UIUtils.InputPosToScreenPos (pos);

                // Keeps the equipment panel's y at or below -128, so a projected y of 40 becomes
                // -128 while -300 stays as it is.
                pos.y = Mathf.Min(pos.y, -128);

                equipDetailPanel.GetComponent<RectTransform> ().anchoredPosition = pos;
			} else if (showIdx == 4) {
				Vector3 pos = CameraManager.instance.combatCamera.WorldToScreenPoint (lastPosition);
				pos = UIUtils.InputPosToScreenPos (pos);
				lockerPanel.GetComponent<RectTransform> ().anchoredPosition = pos;

			}
		}
	}

	/// <summary>
	/// Even for active objects the main button goes into pick mode through ShowPickItem. With
	/// showHint false the hint is moved aside and tracking stops, but the main button keeps its
	/// pick icon and key.
	/// </summary>
	public void ShowActiveHint (Vector3 position, ActiveObject_Base obj, bool showHint = true)
	{
		ShowPickItem ();
		// Moves the other three panels to (10000, 10000) so that only the active hint is placed by
		// Update.
		lootObjPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		equipDetailPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		lockerPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;

		if (showHint) {
			showIdx = 1;
			lastPosition = position;

			activeObjName.text = StaticDataManager.languageLib.GetLanaguage (obj.activeObjName);
			// Pads the name's background 100 units past the text on each axis, so a 220 by 40 text
			// gives a 320 by 140 frame.
			activeObjName.transform.parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (activeObjName.preferredWidth + 100, activeObjName.preferredHeight + 100);
		} else {
			showIdx = 0;
			activeObjectPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		}
	}

	public void ShowLocker (Vector3 position, int keyCount)
	{
		ShowPickItem ();

		activeObjectPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		lootObjPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		equipDetailPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;

		showIdx = 4;
		lastPosition = position;
		locker_keyGroup.SetActive (true);
		// A keyCount of 3 shows "X3".
		locker_keyCountText.text = "X" + keyCount.ToString ();
	}

	public void ShowPickItemBTN (Vector3 position, StaticData_LootItem data = null, bool showSecret = false)
	{
		ShowPickItem ();

		activeObjectPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		equipDetailPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		lockerPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;

		showIdx = 2;
		lastPosition = position;

		// Skips rebuilding the text and stars when the same item id is shown again with the same
		// secret view; the position still updates through showIdx and lastPosition.
		if (lastLootItem == data.itemId && lastShowSecret == showSecret) {
			return;
		}
		lastLootItem = data.itemId;
		lastShowSecret = showSecret;

        UIUtils.SetImageLootIcon(lootObjIcon, data, 60, 1f);
		if (data.isSecrect && !showSecret) {
			lootObjName.text = "???";
			lootObjDes.text = "??????";
			starGO.SetActive(false);
			secretEye.SetActive (false);
		} else {
			lootObjName.text = data.itemName;
			lootObjDes.text = data.itemDes;

			// Only passive items get stars, and the first ':'-separated field of param1 is read as
			// the passive id.
			if (data.itemType != EnumDefine.ENUM_ItemType.E_Passive) {
				starGO.SetActive (false);
			} else {
				starGO.SetActive (true);
				string[] temp = data.param1.Split (':');
				int id = Fun.GetInt (temp [0]);
				StaticData_RolePassiveItem passive = StaticDataManager.passiveLib.GetPassiveById (id);
				int level = RuntimeDataManager.passiveData.GetPassiveLevel (id);

				// Lights stars up to the player's current level for this passive, capped at the
				// slot count.
				for (int i=0; i<Mathf.Min(level, starList.Count); i++) {
					starList [i].transform.parent.gameObject.SetActive (true);
					starList [i].gameObject.SetActive (true);
				}
				// Slots from the level up to the passive's maxStar show an empty frame, and later
				// slots are hidden. With level 2, maxStar 5 and six slots, slots 0-1 are lit, 2-4
				// are empty frames and 5 is hidden.
				for (int i=level; i<passive.maxStar; i++) {
					starList [i].transform.parent.gameObject.SetActive (true);
					starList [i].gameObject.SetActive (false);
				}
				for (int i=passive.maxStar; i<starList.Count; i++) {
					starList [i].transform.parent.gameObject.SetActive (false);
				}
			}

			// The eye marks a secret item that is being shown uncovered.
			secretEye.SetActive (showSecret && data.isSecrect);
		}
	}

	public void ShowPickEquipmentBTN (Vector3 position, StaticData_LootItem data, string enchant)
	{
		ShowPickItem ();

		activeObjectPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		lootObjPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		lockerPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;

		showIdx = 3;
		lastPosition = position;

		// The panel fills its own content from the item and enchant string; this method only
		// tracks its position through showIdx 3.
		equipDetailPanel.UpdateEquipmentCompare (data, enchant);
	}



	/// <summary>
	/// Cache for the early return in ShowPickItemBTN. HidePickBTN does not reset it, so showing the
	/// same item again keeps the text already on the panel.
	/// </summary>
	private int lastLootItem;
	private bool lastShowSecret;

	/// <summary>
	/// Puts the main button in pick mode: both icons switch to activeIcon, and presses now report
	/// "ACTION_PICK" instead of "ACTION_ACTION1". The true argument lets GetComponentInChildren
	/// find an animator on an inactive child.
	/// </summary>
	public void ShowPickItem ()
	{
		mainBTNIcon.sprite = activeIcon;
		mainBTNIcon.SetNativeSize ();
		mainBTNIcon2.sprite = activeIcon;
		mainBTNIcon2.SetNativeSize ();
		mainBTNKey.keyValue = "ACTION_PICK";
		mainBTNKey.GetComponentInChildren<Animator> (true).enabled = true;
		mainBTNKey.GetComponentInChildren<Animator> (true).Play ("Button_Pop");
	}

	/// <summary>
	/// Returns the main button to attack mode and moves all four panels aside; with showIdx at 0,
	/// Update stops moving them.
	/// </summary>
	public void HidePickBTN ()
	{
		showIdx = 0;

		mainBTNIcon.sprite = attackIcon;
		mainBTNIcon.SetNativeSize ();
		mainBTNIcon2.sprite = attackIcon;
		mainBTNIcon2.SetNativeSize ();
		mainBTNKey.keyValue = "ACTION_ACTION1";
		// Disabling the animator leaves whatever scale and colour the pop animation last set, so
		// the "Button" child is reset by hand below.
		mainBTNKey.GetComponentInChildren<Animator> (true).enabled = false;
		mainBTNKey.transform.Find ("Button").localScale = Vector3.one;
		mainBTNKey.transform.Find ("Button").GetComponent<Image> ().color = new Color (1, 1, 1, 1);

		activeObjectPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		lootObjPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		equipDetailPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
		lockerPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.one * 10000;
	}

	public void UpdateAction3Icon (StaticData_SkillItem skillData)
	{
	}

	public void UpdateActionSkillIcon (StaticData_SkillItem skillData)
	{
	}

	/// <summary>
	/// Rebuilds the first item row. Slots below maxCount are shown, holding an item icon while
	/// itemList has entries and the empty icon after that; slots past maxCount are hidden. With
	/// four slots, maxCount 3 and two items, slots 0-1 show items, slot 2 is empty, slot 3 is
	/// hidden and curItem01List holds two ids.
	/// </summary>
	public void UpdateUseItem01 (ref List<int> itemList, int maxCount)
	{
		curItem01MaxCount = maxCount;

		curItem01List.Clear ();
		for (int i=0; i<item01IconList.Length; i++) {
			if (i < maxCount) {
				item01IconList [i].transform.parent.parent.gameObject.SetActive (true);
				if (i < itemList.Count) {
					curItem01List.Add (itemList [i]);
					StaticData_LootItem lootData = StaticDataManager.lootItemLib.GetLootItemById (itemList [i]);
					item01IconList [i].sprite = UIUtils.GetItemIconSprite (lootData.iconName);
				} else {
					item01IconList [i].sprite = UIUtils.instance.lootIconNull;
				}
				item01IconList [i].SetNativeSize ();
			} else {
				item01IconList [i].transform.parent.parent.gameObject.SetActive (false);
			}
		}

		UpdateCurrentItem01 ();
	}

	/// <summary>
	/// Cycles the selection through every shown slot, empty ones included; with curItem01MaxCount 3
	/// the index goes 0, 1, 2, 0.
	/// </summary>
	public void BTNCallback_NextItem01Idx ()
	{
		curItem01Idx++;
		if (curItem01Idx >= curItem01MaxCount) {
			curItem01Idx = 0;
		}
		UpdateCurrentItem01 ();
	}

	/// <summary>
	/// Shows the selected item's icon, or the empty icon when the index is past the stored ids, and
	/// moves the highlight onto the selected slot's world position.
	/// </summary>
	private void UpdateCurrentItem01 ()
	{
		if (curItem01Idx < curItem01List.Count) {
			StaticData_LootItem lootData = StaticDataManager.lootItemLib.GetLootItemById (curItem01List [curItem01Idx]);
			curItem01Icon.sprite = UIUtils.GetItemIconSprite (lootData.iconName);
		} else {
			curItem01Icon.sprite = UIUtils.instance.lootIconNull;
		}
		curItem01Icon.SetNativeSize ();
		curItem01SelectedBG.transform.position = item01IconList [curItem01Idx].transform.position;
	}

	public void BTNCallback_OnUseItem01 ()
	{
	}

	/// <summary>
	/// Works like UpdateUseItem01 for the second row, with its own list, index and count.
	/// </summary>
	public void UpdateUseItem02 (ref List<int> itemList, int maxCount)
	{
		curItem02MaxCount = maxCount;

		curItem02List.Clear ();
		for (int i=0; i<item02IconList.Length; i++) {
			if (i < maxCount) {
				item02IconList [i].transform.parent.parent.gameObject.SetActive (true);
				if (i < itemList.Count) {
					curItem02List.Add (itemList [i]);
					StaticData_LootItem lootData = StaticDataManager.lootItemLib.GetLootItemById (itemList [i]);
					item02IconList [i].sprite = UIUtils.GetItemIconSprite (lootData.iconName);
				} else {
					item02IconList [i].sprite = UIUtils.instance.lootIconNull;
				}
				item02IconList [i].SetNativeSize ();
			} else {
				item02IconList [i].transform.parent.parent.gameObject.SetActive (false);
			}
		}

		UpdateCurrentItem02 ();
	}

	/// <summary>
	/// Wraps like BTNCallback_NextItem01Idx, but against curItem02MaxCount.
	/// </summary>
	public void BTNCallback_NextItem02Idx ()
	{
		curItem02Idx++;
		if (curItem02Idx >= curItem02MaxCount) {
			curItem02Idx = 0;
		}
		UpdateCurrentItem02 ();
	}

	private void UpdateCurrentItem02 ()
	{
		if (curItem02Idx < curItem02List.Count) {
			StaticData_LootItem lootData = StaticDataManager.lootItemLib.GetLootItemById (curItem02List [curItem02Idx]);
			curItem02Icon.sprite = UIUtils.GetItemIconSprite (lootData.iconName);
		} else {
			curItem02Icon.sprite = UIUtils.instance.lootIconNull;
		}
		curItem02Icon.SetNativeSize ();
		curItem02SelectedBG.transform.position = item02IconList [curItem02Idx].transform.position;
	}

	public void BTNCallback_OnUseItem02 ()
	{
	}

	public void Event_OnPlayerHPBottleValueChanged (CombatRole_Player role, int curValue, int maxValue)
	{
		// Shows the bottle count as current over max, for example "2/5".
		hpbottleText.text = "" + curValue + "/" + maxValue;
	}


	#region "ACTION HANDLER"

	public delegate void Delegate_UIController_Input_OnClickActionBTN (string actioOrder, bool isKeyDown);

	/// <summary>
	/// Keys reach this method through UIManager's input panel, and a press with no subscriber is
	/// dropped.
	/// </summary>
	public void BTNCallback_OnKeyDown (string keyValue)
	{
		if (Event_OnClickActionBTN != null) {
			Event_OnClickActionBTN (keyValue, true);
		}
	}

	public void BTNCallback_OnKeyUp (string keyValue)
	{
		if (Event_OnClickActionBTN != null) {
			Event_OnClickActionBTN (keyValue, false);
		}
	}

	#endregion
    public GameObject petBTN;
    public Image petCooldown;
    /// <summary>
    /// Only the end of DoPetCooldown or a call to CleanPetCooldown sets this; until then
    /// OnBTNCallback_PetClicked ignores clicks.
    /// </summary>
    bool canClickPetBTN = false;

    /// <summary>
    /// In the arena tower the click does nothing. Otherwise, when the main player has a pet id, the
    /// pet is spawned and the button is hidden until the next ShowPetBTN or CleanPetCooldown.
    /// </summary>
    public void OnBTNCallback_PetClicked()
    {
        if (!canClickPetBTN)
            return;

        if (RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_ArenaTower)
            return;

        if (CombatFieldInfo.instance.mainPlayer != null && CombatFieldInfo.instance.mainPlayer.followPetId > 0)
        {
            CombatFieldUtils.SpawnFollowPetForRole(CombatFieldInfo.instance.mainPlayer.followPetId, CombatFieldInfo.instance.mainPlayer, true);
            HidePetBTN();
        }
    }

    /// <summary>
    /// Shows the button with a 10 second cooldown, except in the arena tower; clicks stay blocked
    /// until that cooldown ends.
    /// </summary>
    public void ShowPetBTN()
    {
        if (RuntimeDataManager.combatFieldData.combatFieldType != EnumDefine.ENUM_CombatFieldType.E_ArenaTower)
        {
            petBTN.gameObject.SetActive(true);
            StartCooldown(10f);
        }
    }

    /// <summary>
    /// Ends any running cooldown at once. When the player has no living pet but does have a pet id,
    /// the button is shown full and clickable.
    /// </summary>
    public void CleanPetCooldown()
    {
        if (showPetBTNHandler != null)
            StopCoroutine(showPetBTNHandler);
        // A cooldown stopped in its pulse leaves the button enlarged.
        petBTN.transform.localScale = Vector3.one;
        if (CombatFieldInfo.instance.mainPlayer.followPet == null || CombatFieldInfo.instance.mainPlayer.followPet.isDie)
        {
            if (CombatFieldInfo.instance.mainPlayer.followPetId > 0)
            {
                petBTN.gameObject.SetActive(true);
                canClickPetBTN = true;
                petCooldown.fillAmount = 1;
            }
        }

    }

    public void HidePetBTN()
    {
        petBTN.gameObject.SetActive(false);
        canClickPetBTN = false;
    }

    private void StartCooldown(float cooldown)
    {
        // Unity cannot start a coroutine on an inactive object, so in that case the button stays
        // unclickable until CleanPetCooldown.
        if (gameObject.activeInHierarchy)
        {
            showPetBTNHandler = DoPetCooldown(cooldown);
            StartCoroutine(showPetBTNHandler);
        }
    }

    /// <summary>
    /// Kept so that CleanPetCooldown can stop the running cooldown.
    /// </summary>
    private IEnumerator showPetBTNHandler;

    /// <summary>
    /// Fills the cooldown image from 0 to 1 over cd seconds (half full after 5 of 10). It then
    /// pulses the button from scale 1 to 1.5 and back at 5 per second, about 0.1 seconds each way,
    /// and only then allows clicks.
    /// </summary>
    private IEnumerator DoPetCooldown(float cd)
    {
        float curcd = 0;
        while (curcd < cd)
        {
            curcd += Time.deltaTime;
            petCooldown.fillAmount = curcd / cd;
            yield return null;
        }

        float size = 1f;
        while (size < 1.5f)
        {
            size += Time.deltaTime * 5f;
            petBTN.transform.localScale = Vector3.one * size;
            yield return null;
        }
        size = 1.5f;
        while (size > 1f)
        {
            size -= Time.deltaTime * 5f;
            petBTN.transform.localScale = Vector3.one * size;
            yield return null;
        }
        // The last shrinking frame can leave the scale below 1, so it snaps back before the button
        // becomes clickable.
        petBTN.transform.localScale = Vector3.one;
        canClickPetBTN = true;
    }

    #region Tutorial 

    /// <summary>
    /// Hides the player info, move pad, all action keys and the HP bottle; the Tutorial_ methods
    /// bring them back in stages.
    /// </summary>
    public void PrepareForTutorial_ShowMovePad_Attack()
    {
        UIManager.instance.combatfieldPanel.playerInfoList[0].gameObject.SetActive(false);

        movepad.HideMovepad();
        mainBTNKey.gameObject.SetActive(false);
        action2BTNKey.gameObject.SetActive(false);
        action3BTNKey.gameObject.SetActive(false);
        moveActionBTNKey.gameObject.SetActive(false);
        hpBottleGameobject.SetActive(false);

    }

    public void Tutorial_ShowMovePad_Attack()
    {
        movepad.ResetMovePad();
        mainBTNKey.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the three skill keys until Tutorial_ShowSkill, which also restores the player info
    /// hidden by PrepareForTutorial_ShowMovePad_Attack.
    /// </summary>
    public void PrepareForTutorial_Skill()
    {
        action2BTNKey.gameObject.SetActive(false);
        moveActionBTNKey.gameObject.SetActive(false);
        action3BTNKey.gameObject.SetActive(false);
    }

    public void Tutorial_ShowSkill()
    {
        UIManager.instance.combatfieldPanel.playerInfoList[0].gameObject.SetActive(true);

        action2BTNKey.gameObject.SetActive(true);
        moveActionBTNKey.gameObject.SetActive(true);
        action3BTNKey.gameObject.SetActive(true);
    }

    public void PrepareForTutorial_HPBottle()
    {
        action3BTNKey.gameObject.SetActive(false);
    }

    public void Tutorial_HPBottle()
    {
        action3BTNKey.gameObject.SetActive(true);
    }

    #endregion

}
