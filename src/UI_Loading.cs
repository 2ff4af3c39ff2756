/*
 * Drives a loading screen that eases a fill bar toward a target and shows a row of level nodes for
 * the current run, linked by connector lines. UpdateProcess sets the target and Update moves the
 * bar toward it each frame, raising Event_OnLoadingFinished once the bar reaches 1. InitLoading
 * resets the bar, marks which scene slots are unlocked and lays out pooled nodes and links from
 * GameStarter's level lists. OnDisable returns every pooled object so the next layout starts
 * empty. On the first load it also turns leftover local save files into test-play rewards and
 * deletes those files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PathologicalGames;

using EnumDefine;


public class UI_Loading : MonoBehaviour
{
	public Text processText;

	public Image processbar;

	/// <summary>
	/// Fill value currently shown, moving toward tarPercent at one unit per second of frame time.
	/// </summary>
	Single curPercent;

	Single tarPercent;

	public delegate void OnLoadingFinished();
	public event OnLoadingFinished Event_OnLoadingFinished;


	public GameObject mapRoot;

	public GameObject gameAdviseRoot;

	// Level select
	//---------------------------------------
	public Transform posRoot;
	public Transform linkRoot;
	public GameObject linkPrefab;
	public GameObject posPrefab;

	public Sprite finishSprite;
	public Sprite treasureSprite;
	public Sprite acceptSprite;
	public Sprite crossSprite;
	public Sprite shopSprite;
	public Sprite nullSprite;
	public Sprite homeSprite;
	public Sprite bossSprite;

	List<GameObject> posList = new List<GameObject>();
	List<GameObject> linkList = new List<GameObject>();
	public List<Transform> mapItemList = new List<Transform>();
	public GameObject curPos;
	public GameObject curMapPos;

	public Text arenaTowerText;
	//---------------------------------------


	void Update()
	{
		// The finish event can fire only while the bar is still climbing; once curPercent equals
		// tarPercent the else branch runs, so a target of exactly 1 fires it on one frame.
		if (curPercent < tarPercent)
		{
			curPercent += Time.deltaTime;
			if (curPercent > tarPercent)
				curPercent = tarPercent;

			processbar.fillAmount = curPercent;

			// call finish
			if (curPercent >= 1f)
			{
				if (Event_OnLoadingFinished != null)
					Event_OnLoadingFinished();
			}
		}
		else
		{
			curPercent = tarPercent;
			processbar.fillAmount = curPercent;
		}
	}

	public void InitLoading()
    {
		// Levels before this index count as cleared, and the current-position marker sits on this
		// index.
		int visitedPosNumber = GameStarter.instance.curlevelIdx - 1;
		processbar.fillAmount = 0;
		processText.text = string.Empty;
		
		curPercent = 0;
		tarPercent = 0;

        // Returns after the bar reset but before any map layout if data is not loaded.
        if (!DataManager.isInit)
			return;
        
        if (RuntimeDataManager.combatFieldData.combatFieldType == ENUM_CombatFieldType.E_Normal)
        {
        	curMapPos.SetActive(true);

			// curScenePrefixIdx is 1-based, so it must be at least 1 and no larger than
			// mapItemList.Count.
			curMapPos.transform.SetParent(mapItemList[RuntimeDataManager.combatFieldData.curScenePrefixIdx - 1].transform);

			curMapPos.transform.SetAsFirstSibling();
			curMapPos.transform.localPosition = Vector3.zero;

			for (int i = 0; i < mapItemList.Count; i++)
			{
				// Slots at or after the current scene index show a lock; earlier slots show their
				// icon.
				mapItemList[i].transform.Find("lockIcon").gameObject.SetActive(i >= RuntimeDataManager.combatFieldData.curScenePrefixIdx);
				mapItemList[i].transform.Find("icon").gameObject.SetActive(i < RuntimeDataManager.combatFieldData.curScenePrefixIdx);
			}

			arenaTowerText.gameObject.SetActive(false);
        }
        else
        {
        	curMapPos.SetActive(false);

        	arenaTowerText.gameObject.SetActive(true);
        	string str = string.Format(StaticDataManager.languageLib.GetLanaguage("UIText_ArenaLayer"), (RuntimeDataManager.arenaTowerData.curLayer + 1).ToString());
        	arenaTowerText.text = str;
        }

			// adjust all pos
			float startx = 0f;
			// Nodes are spaced 196 units apart and centred on x = 0. With 5 nodes startx is -392,
			// giving -392 to 392. With 4 nodes startx is -(2 - 1 + 0.5) * 196 = -294, giving -294,
			// -98, 98, 294.
			float interval = 196f;

			int count = GameStarter.instance.levelList.Count;
			// The first scene gets an extra home node in front of the levels, so it is counted in
			// the centring.
			if (RuntimeDataManager.combatFieldData.curScenePrefixIdx == 1)
				count += 1;
			
			if (count % 2 == 1)
			{
				startx = -(count - 1) / 2.0f * interval;
			}
			else
			{
				startx = -(count / 2.0f - 1 + 0.5f) * interval;
			}

			int idxAdd = 0;
			Vector3 lastpos = Vector3.zero;

			// home loc
			if (RuntimeDataManager.combatFieldData.curScenePrefixIdx == 1)
			{
				GameObject homego = GetPosGO();
				homego.transform.SetAsLastSibling(); // set parent first
				homego.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(startx, 0); 
				lastpos = homego.transform.position;
				// Shifts every level node one slot right so the home node keeps slot 0.
				idxAdd = 1;
				homego.transform.Find("Icon").GetComponent<Image>().sprite = homeSprite;
				homego.transform.Find("treasureBackground").gameObject.SetActive(false);
			}


			for (int i = 0; i < GameStarter.instance.levelList.Count; i++)
			{
				GameObject go = GetPosGO();
				go.transform.SetAsLastSibling(); // set parent first

				float yPos = 0f;
				if (i < GameStarter.instance.levelLoadingPosList.Count)
				{
					// The x component of the optional per-level entry is used as the node's
					// vertical offset; levels without an entry sit at y = 0.
					yPos = GameStarter.instance.levelLoadingPosList[i].x;
				}

				go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(startx + (i + idxAdd) * interval, yPos);

				// The boss check comes after the shop check, so a one-level list shows the boss
				// sprite.
				go.transform.Find("Icon").GetComponent<Image>().sprite = i < visitedPosNumber? finishSprite : nullSprite;
				if (i == 0 && RuntimeDataManager.combatFieldData.curScenePrefixIdx > 1)
				{
					go.transform.Find("Icon").GetComponent<Image>().sprite = shopSprite;
				}
				if (i == GameStarter.instance.levelList.Count - 1)
				{
					go.transform.Find("Icon").GetComponent<Image>().sprite = bossSprite;
				}
				go.transform.Find("Icon").GetComponent<Image>().SetNativeSize();

				if (i == visitedPosNumber)
				{
					curPos.SetActive(true);
					curPos.transform.SetParent(go.transform);
					curPos.transform.position = go.transform.position;
					curPos.transform.localScale = Vector3.one;
					curPos.transform.SetAsFirstSibling();
				}

				// hasTreasureList and foundTreasureList are read by level index, so each must be
				// at least as long as levelList.
				go.transform.Find("treasureBackground").gameObject.SetActive(GameStarter.instance.hasTreasureList[i]);
				if (GameStarter.instance.hasTreasureList[i])
				{
					var img = go.transform.Find("treasureBackground/flag").GetComponent<Image>();
					img.sprite = GameStarter.instance.foundTreasureList[i] ? acceptSprite : crossSprite;
					img.color = GameStarter.instance.foundTreasureList[i] ? Color.green : Color.red;
					img.SetNativeSize();
				}

				// Each node after the first gets a link placed at the node. The link is turned to
				// point back at the previous node and scaled to half the distance between them.
				if (i + idxAdd > 0)
				{
					GameObject linkgo = GetLinkGO();
					linkgo.transform.position = go.transform.position;
					linkgo.transform.right = lastpos - go.transform.position;
					linkgo.transform.localScale = Vector3.Distance(lastpos, go.transform.position)/2f * Vector3.one;
				}

				lastpos = go.transform.position;
				++idxAdd;
			}


			// Check test play reward
			if (!RuntimeDataManager.worldData.isCheckedTestPlay)
			{
				// The flag is set right after the check, so the conversion runs once per world
				// data.
				CheckTestPlayReward();
				RuntimeDataManager.worldData.SetIsCheckedTestPlay();
			}

			// set language
			if (!hasSetCombatfieldLan)
			{
				// Language components in the combat field panel are reset only on the first
				// InitLoading of this component.
				var lans = UIManager.instance.combatfieldPanel.GetComponentsInChildren<LanguageInitUtils>();
				for (int i = 0; i < lans.Length; i++)
				{
					lans[i].ResetLanguage();
				}
				hasSetCombatfieldLan = true;
			}
    }
	bool hasSetCombatfieldLan = false;

    public void ShowMainHomeIcon()
    {
		// Calls OnDisable directly so the pools are emptied and curPos is hidden before the single
		// home node is placed at the origin.
		OnDisable();

		GameObject homego = GetPosGO();
		homego.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0); 
		homego.transform.Find("Icon").GetComponent<Image>().sprite = homeSprite;
		homego.transform.Find("Icon").GetComponent<Image>().SetNativeSize();

		curPos.SetActive(true);
		curPos.transform.SetParent(homego.transform);
		curPos.transform.position = homego.transform.position;
		curPos.transform.localScale = Vector3.one;
		curPos.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Only the target is set here; Update moves the visible fill. When the map is hidden the fill
    /// is redrawn at its current value, with the advice panel shown in place of the map.
    /// </summary>
    public void UpdateProcess(Single value, string text, bool isShowMap = true)
	{
		tarPercent = value;
		processText.text = text;

		mapRoot.gameObject.SetActive(isShowMap);
		gameAdviseRoot.gameObject.SetActive(!isShowMap);

		if (!isShowMap)
		{
			processbar.fillAmount = curPercent;
		}
	}

	public void UpdateString(string text)
    {
		processText.text = text;
	}

    /// <summary>
    /// Reuses the first inactive pooled node, or creates one under posRoot. Nodes return to the
    /// pool only in OnDisable, which deactivates them.
    /// </summary>
    GameObject GetPosGO()
    {
		for(int i=0; i<posList.Count; i++)
        {
			if(!posList[i].gameObject.activeSelf)
            {
				posList[i].gameObject.SetActive(true);
				return posList[i];
            }
        }
		GameObject go = Instantiate(posPrefab);
		go.transform.SetParent(posRoot);
		go.transform.localScale = Vector3.one;
		posList.Add(go);
		return go;
    }

	/// <summary>
	/// Same pooling as GetPosGO, for connector lines under linkRoot.
	/// </summary>
	GameObject GetLinkGO()
	{
		for (int i = 0; i < linkList.Count; i++)
		{
			if (!linkList[i].gameObject.activeSelf)
			{
				linkList[i].gameObject.SetActive(true);
				return linkList[i];
			}
		}
		GameObject go = Instantiate(linkPrefab);
		go.transform.SetParent(linkRoot);
		go.transform.localScale = Vector3.one;
		linkList.Add(go);
		return go;
	}

	/// <summary>
	/// Reparents every pooled object to its root before deactivating it. Nodes may have been given
	/// curPos as a child, and this returns the pool to the layout InitLoading expects.
	/// </summary>
	void OnDisable()
    {
		for (int i = 0; i < linkList.Count; i++)
		{
			linkList[i].transform.SetParent(linkRoot);
			linkList[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < posList.Count; i++)
		{
			posList[i].transform.SetParent(posRoot);
			posList[i].gameObject.SetActive(false);
		}

		curMapPos.SetActive(true);
		curPos.SetActive(false);
	}

	/// <summary>
	/// Check test play reward
	/// </summary>
	void CheckTestPlayReward()
    {
		Debug.Log("Check test play reward");
		// localdata version
		if (File.Exists(Config.PersistentPath + "/excelDataVER.txt"))
		{
			string data = File.ReadAllText(Config.PersistentPath + "/excelDataVER.txt");
			if (!string.IsNullOrEmpty(data))
			{
				// Any non-empty content in the version file grants a fixed reward of 500, whatever
				// the content.
				RuntimeDataManager.worldData.AddTestPlayReward("[HAS_TESTPLAY][500]");
			}
			File.Delete(Config.PersistentPath + "/excelDataVER.txt");
		}

		// reset world data
		if (File.Exists(Config.RuntimeData_PersistentPath + "worldData.txt"))
		{
			File.Delete(Config.RuntimeData_PersistentPath + "worldData.txt");
		}

		// check talent
		if (File.Exists(Config.RuntimeData_PersistentPath + "talentData.txt"))
		{
			string data = File.ReadAllText(Config.RuntimeData_PersistentPath + "talentData.txt");
			RuntimeData_Talent_SaveData saveData = JsonUtility.FromJson(data, typeof(RuntimeData_Talent_SaveData)) as RuntimeData_Talent_SaveData;
			if (saveData != null)
			{
				int talentPoints = 0;
				for (int i = 0; i < saveData.talentList.Count; i++)
				{
					int id = saveData.talentList[i].x;
					if (saveData.talentList[i].y > 0)
					{
						// Each talent with y above 0 gives 15 points per derived level. For an x
						// of 20305: 20305 % 10000 = 305, 305 / 100 = 3, 3 / 2 + 1 = 2, so it adds
						// 30 points.
						int level = (saveData.talentList[i].x % (int)Mathf.Pow(10, 4)) / (int)Mathf.Pow(10, 2);
						level = level / 2 + 1;
						talentPoints += 15 * level;
						saveData.talentList[i] = new Vec2(id, 0);
					}
				}

				if (talentPoints > 0)
				{
					// The reward is 30% of the points rounded up, so 30 points give 9.
					RuntimeDataManager.worldData.AddTestPlayReward("[HAS_TALENT][" + Mathf.CeilToInt(talentPoints * 0.3f) + "]");
				}
			}

			File.Delete(Config.RuntimeData_PersistentPath + "talentData.txt");
		}


		// check equipment
		if (File.Exists(Config.RuntimeData_PersistentPath + "equipmentData.txt"))
		{
			string data = File.ReadAllText(Config.RuntimeData_PersistentPath + "equipmentData.txt");
			RuntimeData_Equipments_SaveData saveData = JsonUtility.FromJson(data, typeof(RuntimeData_Equipments_SaveData)) as RuntimeData_Equipments_SaveData;
			if (saveData != null)
			{
				int equipmentPoints = 0;
				// Each equipment type counts as unlocked unless equipTypeLockList holds an entry
				// for it whose y converts to false.
				foreach (int i in System.Enum.GetValues(typeof(ENUM_EquipType)))
				{
					ENUM_EquipType equipType = (ENUM_EquipType)i;

					bool isUnlock = true;
					for (int j = 0; j < saveData.equipTypeLockList.Count; j++)
					{
						if (saveData.equipTypeLockList[j].x == (int)equipType)
						{
							isUnlock = Fun.GetBool(saveData.equipTypeLockList[j].y);
							break;
						}
					}

					if (!isUnlock)
					{
						// Only locked staff, hammer and dagger types add to the reward, each worth
						// 300.
						if (equipType == ENUM_EquipType.E_Weapon_Staff || equipType == ENUM_EquipType.E_Weapon_Hammer
							|| equipType == ENUM_EquipType.E_Weapon_Dagger)
						{
							equipmentPoints += 300;
						}
					}
				}

				if (equipmentPoints > 0)
				{
					RuntimeDataManager.worldData.AddTestPlayReward("[HAS_EQUIPMENT][" + equipmentPoints + "]");
				}
			}

			File.Delete(Config.RuntimeData_PersistentPath + "equipmentData.txt");
		}


		// Set after all checks, even when no reward was added.
		UnityEngine.PlayerPrefs.SetInt("RUNTIMEDATA_TESTPLAYREWARD", 1);
	}

}
