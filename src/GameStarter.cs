/*
 * Boots the game once and then runs each play session: the first GameStarter to reach Start
 * becomes the static instance and survives scene loads, and PreloadGameAsset parses the
 * tab-separated config before two chained coroutines load static data and warm the object pool,
 * ending on the title UI. StartGame restores a saved run, RestartGame begins a fresh one and
 * RestartGameForArenaTower enters arena mode. All three reset the main player and call
 * ResetLevelList, then load a scene. LoadNewZone and EnterNewZone load that scene and collect its
 * zones through OnCombatFieldZoneLoaded, then assign exit types and may additively load a treasure
 * scene. When the loading panel finishes, the master client is notified; OnAllPlayerLoadedLevel
 * activates the zone and OnPlayerEnterZoneFinished shows tutorials or the combat UI, all working
 * off the shared levelList, curlevelIdx and treasure lists.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;

using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class GameStarter : MonoBehaviour
{
    /// <summary>
    /// Set by the first Start call only; every static method and coroutine in this class reaches
    /// the shared level state through it.
    /// </summary>
    public static GameStarter instance;

    /// <summary>
    /// When true, Start shows the hot-update UI in test mode, the title auto-starts a run,
    /// RestartGame keeps the last levelName instead of the main home, and every exit of a loaded
    /// zone leads to the next level.
    /// </summary>
    public static bool isStartInTestMode;

    /// <summary>
    /// Index into levelList. StartGame reads the current scene at this index and then increments
    /// it, so afterwards curlevelIdx - 1 is the level being played, which is what OnFoundTreasure
    /// and the two-exit branch of EnterNewZone rely on.
    /// </summary>
    public int curlevelIdx;
    /// <summary>
    /// Cleared when a scene load starts and refilled by OnCombatFieldZoneLoaded. Index 0 is the
    /// main scene's zone; index 1 is the zone from an additively loaded treasure scene.
    /// </summary>
    private List<CombatField_Zones> zoneList = new List<CombatField_Zones>();
    /// <summary>
    /// Zone taken from zoneList[0] after a load. SetCurZone enters it, and the treasure zone's exit
    /// is linked back to it.
    /// </summary>
    private CombatField_Zones mainZone;

    /// <summary>
    /// In normal mode this holds one entry per levelList entry, all false at first; it becomes true
    /// for a level whose zone had two exits.
    /// </summary>
    public List<bool> hasTreasureList = new List<bool>();
    /// <summary>
    /// Parallel to hasTreasureList; OnFoundTreasure marks the current level's entry.
    /// </summary>
    public List<bool> foundTreasureList = new List<bool>();
    /// <summary>
    /// Scene ids for this run, generated by ResetLevelList or replaced wholesale from save data in
    /// StartGame.
    /// </summary>
    public List<int> levelList = new List<int>();
    /// <summary>
    /// Pool of treasure scene ids, not parallel to levelList. StartGame removes one id each time it
    /// picks a treasure scene, so the same one is not picked twice.
    /// </summary>
    public List<int> levelTreasureList = new List<int>();
    /// <summary>
    /// One random position per level, built in alternating ranges by ResetLevelList; it stays empty
    /// in arena mode.
    /// </summary>
    public List<Vector2> levelLoadingPosList = new List<Vector2>();

    private static Dictionary<string, int> lookupDic;
    /// <summary>
    /// Static, so it keeps its value across restarts. LoadNewZone overwrites it on every load, and
    /// RestartGame resets it to the main home unless test mode is on.
    /// </summary>
    public static string levelName = "Scenes/MainHome";
    /// <summary>
    /// Config text applied after the local Config.bytes, so any key it names overrides the file's
    /// value.
    /// </summary>
    public static string networkConfig = string.Empty;

    /// <summary>
    /// Recorded by EnterNewZone for each scene it loads, together with the treasure scene name
    /// below.
    /// </summary>
    public string currentLevelName;
    public string currentTreasureName;

    #region Event
    /// <summary>
    /// Raised by OnPlayerEnterZoneFinished before the main player's own zone-entry hook and before
    /// any tutorial or UI is shown.
    /// </summary>
    public delegate void Delegate_GameStarter_OnPlayerEnterAreaFinished();
    public event Delegate_GameStarter_OnPlayerEnterAreaFinished Event_OnPlayerEnterAreaFinished;
    #endregion

    #region Unity
    // Use this for initialization
    void Start()
    {
        // Only the first GameStarter does the one-time setup. A later one skips it and instead
        // starts preloading, with the coroutines running on that later object.
        if (instance == null)
        {
            instance = this;
            // Keeps this object, and with it the level lists and zone references, alive across
            // every LoadSceneAsync call made below.
            DontDestroyOnLoad(this.gameObject);

            Config.MusicVolumn = 1.0f;
            Config.SFXVolumn = 1.0f;

            // The hot-update UI is shown with the test-mode flag; this path does not call
            // PreloadGameAsset itself.
            UIManager.instance.ShowUI_Hotupdate(GameStarter.isStartInTestMode);

            ADUtils.InitADUtils();          
        }
        else
        {
            PreloadGameAsset();
        } 
    }

    // Update is called once per frame
    void Update()
    {
        // Ticked every frame from this persistent object, so it keeps running across scene
        // changes.
        TimeScaleUtils.Update();
    }

    #endregion


    #region Public

    /// <summary>
    /// Entry point of the preload chain: config first, then PreloadAsset_Data, which in turn starts
    /// PreloadAsset_ObjectPool.
    /// </summary>
    public void PreloadGameAsset()
    {
        if (TweenLiteUtils.instance == null)
        {
            Debug.Log("TweenLit Utils Init Finished!");
        }

        // The local file is parsed first and the network text second, so network values win for
        // any key that appears in both; keys absent from the network text keep their file values.
        if (!Config.isInited)
        {
            // ReadAllBytes throws if the file is missing, so the persistent copy must exist before
            // this runs.
            byte[] textBuffer = File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/Config.bytes");
            string txt = DataUtils.GetString(textBuffer);
            ResetConfig(txt);

            if (!string.IsNullOrEmpty(networkConfig))
            {
                ResetConfig(networkConfig);
            }
            else
            {
                networkConfig = "set";
            }
        }

        // Runs as a coroutine so the loading panel can redraw between data tables.
        StartCoroutine( PreloadAsset_Data() );
    }

    /// <summary>
    /// Parses lines of the form KEY&lt;tab&gt;VALUE split on '\n' and writes each recognised key
    /// into the static Config fields. A known key with no tab throws on contentStrArr[1]; unknown
    /// keys and empty lines fall through the switch untouched.
    /// </summary>
    public void ResetConfig(string content)
    {
        string[] txtLines = content.Split('\n');
        string[] contentStrArr = null;
        for (int i = 0; i < txtLines.Length; ++i)
        {
            contentStrArr = txtLines[i].Split('\t');
            // Matching uses the first field exactly as written, so a key with trailing spaces or a
            // different case is silently ignored.
            switch (contentStrArr[0])
            {
                case "CANDONATE":
                    Config.CANDONATE = Fun.GetBool(contentStrArr[1]);
                    break;
                case "STARTCOIN":
                    Config.STARTCOIN = Fun.GetInt(contentStrArr[1]);
                    break;
                case "BASE_MOVESPEED":
                    // The file key BASE_MOVESPEED feeds Config.PLAYER_MOVESPEED, which StartGame
                    // and RestartGame pass to SetPlayerData.
                    Config.PLAYER_MOVESPEED = Fun.GetFloat(contentStrArr[1]);
                    break;
                case "BASE_MAXHPBOTTLE":
                    Config.BASE_MAXHPBOTTLE = Fun.GetInt(contentStrArr[1]);
                    break;
                case "SHOWTREASUREEXITCHANCE":
                    Config.SHOWTREASUREEXITCHANCE = Fun.GetInt(contentStrArr[1]);
                    break;
                case "CHEST_LOOTID_NORMAL_01":
                    Config.CHEST_LOOTID_NORMAL_01 = Fun.GetInt(contentStrArr[1]);
                    break;
                case "CHEST_LOOTID_NORMAL_02":
                    Config.CHEST_LOOTID_NORMAL_02 = Fun.GetInt(contentStrArr[1]);
                    break;
                case "CHEST_LOOTID_NORMAL_03":
                    Config.CHEST_LOOTID_NORMAL_03 = Fun.GetInt(contentStrArr[1]);
                    break;
                case "CHEST_LOOTID_BOSS":
                    Config.CHEST_LOOTID_BOSS = Fun.GetInt(contentStrArr[1]);
                    break;
                case "EQUIPMENT_UPGRADELEVEL_CAP":
                    Config.EQUIPMENT_UPGRADELEVEL_CAP = Fun.GetInt(contentStrArr[1]);
                    break;
                case "ROLE_ATTR_ADJUST_HP":
                    Config.ROLE_ATTR_ADJUST_HP = Fun.GetFloat(contentStrArr[1]);
                    break;
                case "ROLE_ATTR_ADJUST_ATK":
                    Config.ROLE_ATTR_ADJUST_ATK = Fun.GetFloat(contentStrArr[1]);
                    break;
                case "ROLE_ATTR_ADJUST_DEF":
                    Config.ROLE_ATTR_ADJUST_DEF = Fun.GetFloat(contentStrArr[1]);
                    break;
                case "LOOT_ATTRPASSIVECOUNTRANGE":
                    Config.LOOT_ATTRPASSIVECOUNTRANGE = Fun.GetVec2(contentStrArr[1]);
                    break;
                case "EQUIPMENT_INITUNLOCK":
                    string[] equipmentInitUnlock = DataUtils.SplitStringToStringList(contentStrArr[1]);
                    // The array is replaced, not appended, so a later config text that names this
                    // key discards the earlier list entirely.
                    Config.EQUIPMENT_INITUNLOCK = new int[equipmentInitUnlock.Length];
                    for (int j = 0; j < equipmentInitUnlock.Length; ++j)
                    {
                        Config.EQUIPMENT_INITUNLOCK[j] = Fun.GetInt(equipmentInitUnlock[j]);
                    }
                    break;
                case "EQUIPMENTTYPE_INITUNLOCK":
                    string[] equipmentTypeInitUnLock = DataUtils.SplitStringToStringList(contentStrArr[1]);
                    Config.EQUIPMENTTYPE_INITUNLOCK = new EnumDefine.ENUM_EquipType[equipmentTypeInitUnLock.Length];
                    for (int j = 0; j < equipmentTypeInitUnLock.Length; ++j)
                    {
                        // Enum.Parse takes the enum member name and is case-sensitive; a name not
                        // in ENUM_EquipType throws ArgumentException.
                        Config.EQUIPMENTTYPE_INITUNLOCK[j] = (EnumDefine.ENUM_EquipType)Enum.Parse(typeof(EnumDefine.ENUM_EquipType), equipmentTypeInitUnLock[j]);
                    }
                    break;
                case "PASSIVE_INITUNLOCK":
                    string[] passiveInitUnlock = DataUtils.SplitStringToStringList(contentStrArr[1]);
                    Config.PASSIVE_INITUNLOCK = new int[passiveInitUnlock.Length];
                    for (int j = 0; j < passiveInitUnlock.Length; ++j)
                    {
                        Config.PASSIVE_INITUNLOCK[j] = Fun.GetInt(passiveInitUnlock[j]);
                    }
                    break;
                case "EQUIPMENT_UNLOCKPRICE":
                    // The value is split into brace groups, each holding an equipment type and its
                    // price string; the price stays an unparsed string in the dictionary.
                    string[] equipmentPriceArr = DataUtils.SplitStringToStringListBrace(contentStrArr[1]);
                    Config.EQUIPMENT_UNLOCKPRICE = new Dictionary<EnumDefine.ENUM_EquipType, string>();
                    for (int j = 0; j < equipmentPriceArr.Length; ++j)
                    {
                        string[] contentArr = DataUtils.SplitStringToStringList(equipmentPriceArr[j]);
                        EnumDefine.ENUM_EquipType equipmentType = (EnumDefine.ENUM_EquipType)Enum.Parse(typeof(EnumDefine.ENUM_EquipType), contentArr[0]);

                        // Dictionary.Add throws if the same equipment type appears twice in one
                        // value.
                        Config.EQUIPMENT_UNLOCKPRICE.Add(equipmentType, contentArr[1]);
                    }
                    break;
                case "INITWEAPONLIST":
                    string[] weaponInitList = DataUtils.SplitStringToStringList(contentStrArr[1]);
                    Config.INITWEAPONLIST = new int[weaponInitList.Length];
                    for (int j = 0; j < weaponInitList.Length; ++j)
                    {
                        Config.INITWEAPONLIST[j] = Fun.GetInt(weaponInitList[j]);
                    }
                    break;
                case "INITARMORLIST":
                    string[] armorInitList = DataUtils.SplitStringToStringList(contentStrArr[1]);
                    Config.INITARMORLIST = new int[armorInitList.Length];
                    for (int j = 0; j < armorInitList.Length; ++j)
                    {
                        Config.INITARMORLIST[j] = Fun.GetInt(armorInitList[j]);
                    }
                    break;
                case "DAILYREWARD_TIMEOFFSET":
                    Config.DAILYREWARD_TIMEOFFSET = Fun.GetInt(contentStrArr[1]);
                    break;
                case "DAILYMISSION_TIMEOFFSET":
                    Config.DAILYMISSION_TIMEOFFSET = Fun.GetInt(contentStrArr[1]);
                    break;
                case "DAILYREWARD_COUNT":
                    Config.DAILYREWARD_COUNT = Fun.GetInt(contentStrArr[1]);
                    break;
                case "WISHINGPOOL_COST":
                    Config.WISHINGPOOL_COST = Fun.GetInt(contentStrArr[1]);
                    break;
                case "WISHINGPOOL_LOOTSTRING":
                    Config.WISHINGPOOL_LOOTSTRING = contentStrArr[1];
                    break;
                case "ATTRPASSIVE_PRICE":
                    // This key supplies two values, the first to POTIONUPGRADE_LEVEL1 and the
                    // second to POTIONUPGRADE_LEVEL2, so the list needs at least two entries.
                    string[] arr = DataUtils.SplitStringToStringList(contentStrArr[1]);
                    Config.POTIONUPGRADE_LEVEL1 = Fun.GetInt(arr[0]);
                    Config.POTIONUPGRADE_LEVEL2 = Fun.GetInt(arr[1]);
                    break;
            }
        }

        // The total is recomputed after every call from whichever WISHINGPOOL_LOOTSTRING is
        // current, including one set by an earlier call. The first field of each brace group is
        // its weight: groups weighted 10, 30 and 60 give a total of 100.
        string[] wishingPoolArr = DataUtils.SplitStringToStringListBrace(Config.WISHINGPOOL_LOOTSTRING);
        int totalWeight = 0;
        for (int i = 0; i < wishingPoolArr.Length; ++i)
        {
            string[] arr = DataUtils.SplitStringToStringList(wishingPoolArr[i]);
            totalWeight += Fun.GetInt(arr[0]);
        }

        Config.WISHINGPOOL_TOTALWEIGHT = totalWeight;
    }

    #endregion

    #region Data
    /// <summary>
    /// Initialisation order matters: the language library is loaded first because the progress text
    /// below is looked up in it, and runtime data is created only after every static table has
    /// loaded.
    /// </summary>
    private IEnumerator PreloadAsset_Data()
    {
        UIManager.instance.ShowUI_Loading();

        StaticDataManager.InitLanguage();
        DataManager.InitDataManager();
        SetSkin.InitSkinData();

        StaticDataManager.InitStaticData();
        // Yields once per table so the loading panel repaints. Progress is i / count, so with 4
        // tables the bar reads 0, 0.25, 0.5 and 0.75 while the label counts 1 to 4 of 4.
        for (int i = 0; i < StaticDataManager.gameDataList.Count; ++i)
        {
            float progress = (float)i / (float)StaticDataManager.gameDataList.Count;
            UIManager.instance.loadingPanel.UpdateProcess(progress, string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_loading_data"), i + 1, StaticDataManager.gameDataList.Count), false);

            float sTime = Time.realtimeSinceStartup;

            StaticDataManager.gameDataList[i].InitGameData();

            float eTime = Time.realtimeSinceStartup;

            yield return null;
        }
        RuntimeDataManager.InitRuntimeData();
        // Flags data as ready once every static table and the runtime data exist.
        DataManager.isInit = true;

        // 初始化基础信息界面
        if (CombatFieldInfo.instance == null)
        {
            // Guarded by CombatFieldInfo.instance, so the kit prefab is instantiated only while
            // none exists; it is kept across scene loads and given PlayerInput.
            GameObject go = Resources.Load("PlayerKit") as GameObject;
            go = Instantiate(go) as GameObject;
            DontDestroyOnLoad(go);

            go.AddComponent<PlayerInput>();

            // 初始化UI
            UIManager.instance.InitUI();

            // The combat field UI and its runtime data are reset right after InitUI, only on the
            // branch that created the kit.
            UIManager.instance.combatfieldPanel.ResetUI();

            RuntimeDataManager.combatFieldData.ResetRuntimeData_CombatField();
         }

        // 初始化IAP功能
        if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY || HotUpdate.instance.platformIdx == Config.PLATFORM_IOS)
        {
            Purchaser.instance.InitializePurchasing();
        }

        SocialUserUtils.InitSocial();
        SocialUserUtils_GooglePlay.InitSocial_GooglePlay();

        // Chained instead of awaited, so this coroutine ends as soon as the pool coroutine starts.
        StartCoroutine( PreloadAsset_ObjectPool() );
    }
    #endregion

    #region ObjectPool
    private IEnumerator PreloadAsset_ObjectPool()
    {
        ObjectPool pool = ObjectPool.instance;

        List<string> resPathList = new List<string>();
        // Keys are copied out first so the loop can index them and show "n of count" progress.
        foreach (KeyValuePair<string, int> kp in pool.staticRemainDic)
        {
            resPathList.Add(kp.Key);
        }

        for (int i = 0; i < resPathList.Count; ++i)
        {
            float progress = (float)i / (float)resPathList.Count;
            UIManager.instance.loadingPanel.UpdateProcess(progress, string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_loading_res"), i + 1, resPathList.Count), false);

            // Each resource path is created as many times as its staticRemainDic value says, one
            // path per frame.
            pool.CreateResMultiple(resPathList[i], pool.staticRemainDic[resPathList[i]], true);
            yield return null;
        }

        // Reached only after every pooled resource has been created; the title UI is shown last.
        UIManager.instance.ShowUI_Title();
        TalkingDataUtils.SendData_StatisticsInit();

        if (isStartInTestMode)
        {
            // In test mode the title is skipped by invoking its start button callback directly.
            UIManager.instance.titlePanel.BTNCallback_OnStartGame();
        }
    }
    #endregion


    #region Core
    /// <summary>
    /// Rebuilds a run from saved player data. The player is reset to a blank state, the saved
    /// runtime fields, equipment, passives, inventory and stats are restored in that order, and
    /// then the saved next level is loaded; in arena mode the work is handed to
    /// RestartGameForArenaTower.
    /// </summary>
    public void StartGame(Runtime_PlayerCombatFieldData playerData)
    {
        UIManager.instance.combatfieldPanel.ResetUI();

        if (CombatFieldInfo.instance.mainPlayer == null)
        {
            // The player is network-instantiated, so Photon creates it on every client, and is
            // parked offscreen at (-100, -100) until a zone positions it.
            GameObject go = PhotonNetwork.Instantiate("Player", new Vector3(-100f, -100f, 0), Quaternion.identity, 0);
            CombatFieldInfo.instance.mainPlayer = go.GetComponent<CombatRole_Player>();
            CombatFieldInfo.instance.mainPlayer.transform.parent = CombatFieldInfo.instance.transform;

            CombatFieldInfo.instance.mainPlayer.InitRole(1001, 1000000, 1001, EnumDefine.ENUM_TeamType.E_Ally, 1);
            CombatFieldInfo.instance.mainPlayer.SetPlayerData(Config.PLAYER_MOVESPEED, "Player");


            CombatRole_Player mainPlayerInstance = CombatFieldInfo.instance.mainPlayer;
            mainPlayerInstance.actorId = PhotonNetwork.player.ID;
            // Sent only to other clients so they can set up their copy with the same role data;
            // the argument order must match the parameters of the InitRoleNetwork RPC method.
            mainPlayerInstance.photonView.RPC("InitRoleNetwork", PhotonTargets.Others,
                                                mainPlayerInstance.roleName,
                                                PhotonNetwork.player.ID,
                                                mainPlayerInstance.roleId,
                                                mainPlayerInstance.aiId,
                                                mainPlayerInstance.attrId,
                                                1,
                                                mainPlayerInstance.missionId,
                                                mainPlayerInstance.roleAttr.curHP,
                                                mainPlayerInstance.roleAttr.curHPCount,
                                                mainPlayerInstance.roleAttr.curMP,
                                                mainPlayerInstance.roleAttr.curRage);
        }

        int hairId = playerData.hairId;
        // The saved hair colour is stored as a Vector3 whose x, y and z map to r, g and b; the
        // three-argument Color constructor sets alpha to 1.
        Color hairColor = new Color(playerData.hairColor.x, playerData.hairColor.y, playerData.hairColor.z);
        CombatFieldInfo.instance.mainPlayer.SetPlayerHair(hairId, hairColor);

        UIManager.instance.combatfieldPanel.AddPlayerInfo(CombatFieldInfo.instance.mainPlayer);
        // Removing before adding keeps exactly one subscription, however many times a run is
        // started or restarted.
        CombatFieldInfo.instance.mainPlayer.Event_CombatRolePlayer_OnAdjustHPBottle -= UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged;
        CombatFieldInfo.instance.mainPlayer.Event_CombatRolePlayer_OnAdjustHPBottle += UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged;
        // Called directly once so the bottle display shows the current values before any change
        // event fires.
        UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged(CombatFieldInfo.instance.mainPlayer, CombatFieldInfo.instance.mainPlayer.curHPBottle, CombatFieldInfo.instance.mainPlayer.maxHPBottle);

        // Reset PetData
        for (int i = 0; i < CombatFieldInfo.instance.mainPlayer.petList.Count; ++i)
        {
            // Null entries are skipped, and each pet's AI is disposed by its concrete manager type
            // before the role itself is disposed.
            if (CombatFieldInfo.instance.mainPlayer.petList[i] != null)
            {
                if (CombatFieldInfo.instance.mainPlayer.petList[i].aiManager is RoleAIManager_Pet)
                {
                    ((RoleAIManager_Pet)CombatFieldInfo.instance.mainPlayer.petList[i].aiManager).DiposePetAI();
                }

                if (CombatFieldInfo.instance.mainPlayer.petList[i].aiManager is RoleAIManager_FollowRole)
                {
                    ((RoleAIManager_FollowRole)CombatFieldInfo.instance.mainPlayer.petList[i].aiManager).DiposePetAI();
                }

                CombatFieldInfo.instance.mainPlayer.petList[i].DisposeRole();
            }
        }
        // The list is cleared only after every pet has been disposed.
        CombatFieldInfo.instance.mainPlayer.petList.Clear();

        // The follow pet's AI manager is cast directly, so it must be a RoleAIManager_FollowPet or
        // the cast throws.
        if (CombatFieldInfo.instance.mainPlayer.followPet != null)
        {
            ((RoleAIManager_FollowPet)CombatFieldInfo.instance.mainPlayer.followPet.aiManager).DiposePetAI();

            CombatFieldInfo.instance.mainPlayer.followPet.DisposeRole();
            CombatFieldInfo.instance.mainPlayer.followPet = null;
        }

        CombatFieldInfo.instance.mainPlayer.inventory.ResetInventory();
        CombatFieldInfo.instance.mainPlayer.buffManager.RemoveAllBuff();
        CombatFieldInfo.instance.mainPlayer.passiveManager.RemoveAllPassive();
        CombatFieldInfo.instance.mainPlayer.roleStatus.RestoreAllStatus();

        // ResetLevelList runs on the just-reset runtime data and also advances curScenePrefixIdx.
        // Both the lists it generates and that index are overwritten further down by the saved
        // values.
        RuntimeDataManager.combatFieldData.ResetRuntimeData_CombatField();
        instance.ResetLevelList();

        #region 恢复流程
        // Everything below replaces the reset defaults with the saved run, beginning with the
        // fields that decide the run's mode, theme and depth.
        RuntimeDataManager.combatFieldData.combatFieldType = playerData.combatFieldType;
        RuntimeDataManager.combatFieldData.themeList = playerData.themeList;
        RuntimeDataManager.combatFieldData.curScenePrefixIdx = playerData.curScenePrefixIdx;
        RuntimeDataManager.combatFieldData.curLevel = playerData.curLevel;
        RuntimeDataManager.combatFieldData.curAttrPassiveCount = playerData.curAttrPassiveCount;
        RuntimeDataManager.combatFieldData.mainPlayerGetSoul = playerData.mainPlayerGetSoul;
        RuntimeDataManager.combatFieldData.isRevived = playerData.isRevived;
        RuntimeDataManager.combatFieldData.isADRevived = playerData.isADRevived;
        RuntimeDataManager.combatFieldData.reviveDebuffCount = playerData.reviveDebuffCount;
        RuntimeDataManager.combatFieldData.followPetId = playerData.followPetId;

        RuntimeDataManager.combatFieldData.okWeaponList.Clear();
        for (int i = 0; i < playerData.okWeaponList.Count; ++i)
        {
            // Saved lists hold ids only; each one is resolved back into its loot item object
            // through lootItemLib.
            RuntimeDataManager.combatFieldData.okWeaponList.Add(StaticDataManager.lootItemLib.GetLootItemById(playerData.okWeaponList[i]));
        }

        RuntimeDataManager.combatFieldData.okArmorList.Clear();
        for (int i = 0; i < playerData.okArmorList.Count; ++i)
        {
            RuntimeDataManager.combatFieldData.okArmorList.Add(StaticDataManager.lootItemLib.GetLootItemById(playerData.okArmorList[i]));
        }

        RuntimeDataManager.combatFieldData.okSkillList.Clear();
        for (int i = 0; i < playerData.okSkillList.Count; ++i)
        {
            RuntimeDataManager.combatFieldData.okSkillList.Add(StaticDataManager.lootItemLib.GetLootItemById(playerData.okSkillList[i]));
        }

        RuntimeDataManager.combatFieldData.okPassiveList.Clear();
        for (int i = 0; i < playerData.okPassiveList.Count; ++i)
        {
            RuntimeDataManager.combatFieldData.okPassiveList.Add(StaticDataManager.lootItemLib.GetLootItemById(playerData.okPassiveList[i]));
        }



        // secretDic is static on RuntimeData_CombatField. Each saved pair's x is the key and its y
        // is turned into a bool, and Add throws on a duplicate key.
        RuntimeData_CombatField.secretDic.Clear();
        for (int i = 0; i < playerData.secretList.Count; ++i)
        {
            RuntimeData_CombatField.secretDic.Add(playerData.secretList[i].x, Fun.GetBool(playerData.secretList[i].y));
        }
        



        RuntimeDataManager.combatFieldData.unlockedEquipList.Clear();
        for (int i = 0; i < playerData.unlockedEquipList.Count; ++i)
        {
            RuntimeDataManager.combatFieldData.unlockedEquipList.Add(playerData.unlockedEquipList[i]);
        }

        RuntimeDataManager.combatFieldData.unlockedPassiveList.Clear();
        // A saved passive is kept only if it exists and is flagged for the current difficulty. For
        // example, on Hard an id whose item has only isItemPassive_Normal set is dropped, and on
        // any other difficulty nothing is kept.
        EnumDefine.ENUM_Difficuty curDifficuty = RuntimeDataManager.worldData.curDifficuty;
        for (int i = 0; i < playerData.unlockedPassiveList.Count; ++i)
        {
            StaticData_RolePassiveItem pItem = StaticDataManager.passiveLib.GetPassiveById(playerData.unlockedPassiveList[i]);
            if (pItem != null &&
                ((curDifficuty == EnumDefine.ENUM_Difficuty.E_Normal && pItem.isItemPassive_Normal) ||
                 (curDifficuty == EnumDefine.ENUM_Difficuty.E_Hard && pItem.isItemPassive_Hard)))
            {
                RuntimeDataManager.combatFieldData.unlockedPassiveList.Add(playerData.unlockedPassiveList[i]);
            }
        }

        // The kill and death entries are copied field by field into new objects, so the runtime
        // list shares no entry objects with playerData.
        RuntimeDataManager.combatFieldData.kdData = new List<RuntimeData_WorldData_KDData>();
        for (int i = 0; i < playerData.kdData.Count; ++i)
        {
            RuntimeData_WorldData_KDData kdData = new RuntimeData_WorldData_KDData();
            kdData.roleId = playerData.kdData[i].roleId;
            kdData.killCount = playerData.kdData[i].killCount;
            kdData.bekilledCount = playerData.kdData[i].bekilledCount;

            RuntimeDataManager.combatFieldData.kdData.Add(kdData);
        }

        // Reset Main Player
        CombatFieldInfo.instance.mainPlayer.OnSetHPBottle(0);
        // The maximum is set before the saved bottle value is applied further down, so that value
        // is set against the base maximum.
        CombatFieldInfo.instance.mainPlayer.OnSetMaxHPBottle(Config.BASE_MAXHPBOTTLE);
        // Sent to all clients including this one, so the local player equips through the same RPC
        // path as remote copies.
        CombatFieldInfo.instance.mainPlayer.photonView.RPC("OnEquipWpnNetwork", PhotonTargets.All, playerData.curWeaponId, playerData.curWeaponEnchant, -999f);
        CombatFieldInfo.instance.mainPlayer.photonView.RPC("OnEquipArmorNetwork", PhotonTargets.All, playerData.curArmorId, playerData.curArmorEnchant, 0f);
        CombatFieldInfo.instance.mainPlayer.AdjustByTalentData(RuntimeDataManager.talentData);
        CombatFieldInfo.instance.mainPlayer.ResetAchievementAttr();
        // 恢复玩家持有的所有Passive
        for (int k = 0; k < playerData.passiveIdList.Count; ++k)
        {
            // Each saved pair supplies a passive id (x) and a second value (y), with false passed
            // for the third argument.
            CombatFieldInfo.instance.mainPlayer.passiveManager.AddPassiveById(playerData.passiveIdList[k].x, playerData.passiveIdList[k].y, false);
        }

        // 恢复玩家拥有的装备、战利品
        for (int k = 0; k < playerData.curLootedResourceList.Count; ++k)
        {
            // Restores looted items as pairs of x and y values through the inventory.
            CombatFieldInfo.instance.mainPlayer.inventory.AddItem(playerData.curLootedResourceList[k].x, playerData.curLootedResourceList[k].y);
        }

        // The current HP, MP, shield and rage are set only after equipment, talents and passives
        // have been re-added, so they land on the restored attributes rather than the defaults.
        CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurHP(playerData.curHP);
        CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurMP(playerData.curMP);
        CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurShield(playerData.curShield);
        CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurRage(playerData.curRage);
        // Protection is cleared before adding, so the player ends with exactly the saved amount.
        CombatFieldInfo.instance.mainPlayer.CleanProtection();
        CombatFieldInfo.instance.mainPlayer.AddProtection(playerData.curProtection);
        CombatFieldInfo.instance.mainPlayer.SetKey(playerData.curKey);
        CombatFieldInfo.instance.mainPlayer.SetGold(playerData.curGold);
        // The displayed soul is the account's world soul plus the run's gain. With 500 world soul,
        // a run that has soul uses mainPlayerGetSoul (30 gives 530); otherwise adjustSoul is used
        // (20 gives 520).
        if (playerData.curSoul > 0)
        {
            CombatFieldInfo.instance.mainPlayer.SetSoul(RuntimeDataManager.worldData.curMainPlayerSoul + playerData.mainPlayerGetSoul);
        }
        else
        {
            CombatFieldInfo.instance.mainPlayer.SetSoul(RuntimeDataManager.worldData.curMainPlayerSoul + playerData.adjustSoul);
        }
        CombatFieldInfo.instance.mainPlayer.OnSetHPBottle(playerData.curHPBottleValue);

        // These lists are assigned by reference, so later changes such as removing a treasure id
        // or marking a treasure also change the lists inside playerData.
        curlevelIdx = playerData.levelIdx;
        levelList = playerData.levelList;
        levelTreasureList = playerData.levelTreasureList;
        hasTreasureList = playerData.hasTreasureList;
        foundTreasureList = playerData.foundTreasureList;
        levelLoadingPosList = playerData.levelLoadingPosList;

        // 切换Role的状态
        CombatFieldInfo.instance.mainPlayer.roleStateMachine.ChangeState(CombatFieldInfo.instance.mainPlayer.roleStateMachine.idleState);

        #region 出战状态
        // A revived run re-marks its first Revive passive as used. If no debuff count was saved,
        // it is derived as ceil(maxHP × (100 − reviveHPPer) / 100): maxHP 333 with reviveHPPer 50
        // gives ceil(166.5) = 167.
        if (playerData.isRevived)
        {
            int reviveDebuffCount = playerData.reviveDebuffCount;

            for (int i = 0; i < CombatFieldInfo.instance.mainPlayer.passiveManager.passiveList.Count; ++i)
            {
                if (CombatFieldInfo.instance.mainPlayer.passiveManager.passiveList[i] is RolePassiveItem_Revive)
                {
                    ((RolePassiveItem_Revive)CombatFieldInfo.instance.mainPlayer.passiveManager.passiveList[i]).SetIsUsed();
                    if (reviveDebuffCount <= 0)
                    {
                        int reviveHPPer = ((RolePassiveItem_Revive)CombatFieldInfo.instance.mainPlayer.passiveManager.passiveList[i]).reviveHPPer;
                        reviveDebuffCount = Mathf.CeilToInt(CombatFieldInfo.instance.mainPlayer.roleAttr.maxHP.current * (100 - reviveHPPer) / 100f);
                    }
                    break;
                }
            }

            CombatFieldInfo.instance.mainPlayer.OnSetReviveDebuff(reviveDebuffCount);
            // The saved HP is applied again once the debuff is in place.
            CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurHP(playerData.curHP);
        }

        // The follow pet is spawned only for a positive saved id.
        if (playerData.followPetId > 0)
        {
            CombatFieldUtils.SpawnFollowPetForRole(playerData.followPetId, CombatFieldInfo.instance.mainPlayer, false);
        }
        #endregion

        // Reads the scene at the saved index before incrementing, so curlevelIdx afterwards points
        // at the following level.
        StaticData_SceneItem curScene = StaticDataManager.sceneLib.GetSceneDataById(instance.levelList[instance.curlevelIdx]);

        instance.curlevelIdx++;

        string treasureLevelName = string.Empty;

        // A treasure scene is drawn only for scenes with more than one exit. Range(0, Count) never
        // returns Count, but on an empty pool Range(0, 0) returns 0, which the check rejects,
        // leaving no treasure scene.
        if (curScene.exitCount > 1)
        {
            int idx = UnityEngine.Random.Range(0, instance.levelTreasureList.Count);
            if (idx < instance.levelTreasureList.Count)
            {
                treasureLevelName = StaticDataManager.sceneLib.GetSceneDataById(instance.levelTreasureList[idx]).scenePath;
                instance.levelTreasureList.RemoveAt(idx);
            }
        }
        #endregion

        // A restored run never replays the tutorial.
        RuntimeDataManager.combatFieldData.isshowtutorial = false;

        if (RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_ArenaTower)
        {
            // OnLoadNewLevel loads levelList[curlevelIdx] itself.
            curlevelIdx = playerData.levelIdx;
            RestartGameForArenaTower(false);
        }
        else
        {
            // treasureLevelName is empty when no treasure scene was chosen, which EnterNewZone
            // treats as having no treasure.
            LoadNewZone(curScene.scenePath, treasureLevelName);
        }

        TimeManager.ResetIsNewGift();
    }

    /// <summary>
    /// Starts a fresh normal-mode run. isDeleteFile removes the saved run, and isShowTutorial fixes
    /// hair, key count and weapon and sends the player to the tutorial level instead of the main
    /// home.
    /// </summary>
    public void RestartGame(bool isDeleteFile = true, bool isShowTutorial = false)
    {
        // Set first because ResetLevelList, called further down, branches on this type.
        RuntimeDataManager.combatFieldData.combatFieldType = EnumDefine.ENUM_CombatFieldType.E_Normal;

        UIManager.instance.combatfieldPanel.ResetUI();

        // The camera is detached and moved to a fixed position so it does not follow the offscreen
        // player.
        CameraManager.instance.target = null;
        CameraManager.instance.transform.position = new Vector3(8.1f, 5.5f, -10);

        

        if (CombatFieldInfo.instance.mainPlayer == null)
        {
            GameObject go = PhotonNetwork.Instantiate("Player", new Vector3(-100f, -100f, 0), Quaternion.identity, 0);
            CombatFieldInfo.instance.mainPlayer = go.GetComponent<CombatRole_Player>();
            CombatFieldInfo.instance.mainPlayer.transform.parent = CombatFieldInfo.instance.transform;

            CombatFieldInfo.instance.mainPlayer.InitRole(1001, 1000000, 1001, EnumDefine.ENUM_TeamType.E_Ally, 1);
            CombatFieldInfo.instance.mainPlayer.SetPlayerData(Config.PLAYER_MOVESPEED, "Player");

            CombatRole_Player mainPlayerInstance = CombatFieldInfo.instance.mainPlayer;
            mainPlayerInstance.actorId = PhotonNetwork.player.ID;
            // Only this path names the role after the Photon user id before broadcasting it.
            mainPlayerInstance.roleName = "RoleName : " + PhotonNetwork.player.UserId;
            mainPlayerInstance.photonView.RPC("InitRoleNetwork", PhotonTargets.Others, 
                                                mainPlayerInstance.roleName,
                                                PhotonNetwork.player.ID,
                                                mainPlayerInstance.roleId,
                                                mainPlayerInstance.aiId,
                                                mainPlayerInstance.attrId,
                                                1,
                                                mainPlayerInstance.missionId,
                                                mainPlayerInstance.roleAttr.curHP,
                                                mainPlayerInstance.roleAttr.curHPCount,
                                                mainPlayerInstance.roleAttr.curMP,
                                                mainPlayerInstance.roleAttr.curRage);
        }

        int hairId = 101001;
        // Range with integer bounds excludes the maximum, so this yields one of four consecutive
        // ids from 101001 to 101004.
        hairId += UnityEngine.Random.Range(0, 4);


        // Each channel is an integer from 0 to 255 divided by 255, so the colour is opaque and
        // each component lies between 0 and 1.
        Color hairColor = new Color((float)UnityEngine.Random.Range(0, 256) / 255f, (float)UnityEngine.Random.Range(0, 256) / 255f, (float)UnityEngine.Random.Range(0, 256) / 255f);

        // Later checks override earlier ones: the tutorial fixes id and colour, unlocked hair then
        // re-rolls only the id from the hair library, and a static hair choice replaces both the
        // id and the colour.
        if (isShowTutorial)
        {
            hairId = 101001;
            hairColor = Color.red;
        }

        if (RuntimeDataManager.worldData.isHairUnlocked)
        {
            // An empty hairStyleList makes Range(0, 0) return 0, and indexing it then throws.
            hairId = UnityEngine.Random.Range(0, StaticDataManager.hairStyleLib.hairStyleList.Length);
            hairId = StaticDataManager.hairStyleLib.hairStyleList[hairId].hairStyleId;
        }

        if (RuntimeDataManager.worldData.isStaticHair)
        {
            hairId = RuntimeDataManager.worldData.currentHair;
            // The stored colour is in 0 to 255 and is scaled to 0 to 1; alpha keeps its earlier
            // value.
            hairColor.r = RuntimeDataManager.worldData.hairColor_r / 255f;
            hairColor.g = RuntimeDataManager.worldData.hairColor_g / 255f;
            hairColor.b = RuntimeDataManager.worldData.hairColor_b / 255f;
        }
        CombatFieldInfo.instance.mainPlayer.SetPlayerHair(hairId, hairColor);
        // Parked offscreen even when the player already existed, so it is out of view until the
        // new zone places it.
        CombatFieldInfo.instance.mainPlayer.transform.position = new Vector3(-100f, -100f, 0f);

        UIManager.instance.combatfieldPanel.AddPlayerInfo(CombatFieldInfo.instance.mainPlayer);
        CombatFieldInfo.instance.mainPlayer.Event_CombatRolePlayer_OnAdjustHPBottle -= UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged;
        CombatFieldInfo.instance.mainPlayer.Event_CombatRolePlayer_OnAdjustHPBottle += UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged;
        UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged(CombatFieldInfo.instance.mainPlayer, CombatFieldInfo.instance.mainPlayer.curHPBottle, CombatFieldInfo.instance.mainPlayer.maxHPBottle);

        // If new game started, delete last save instantly.
        if (isDeleteFile && File.Exists(Config.RuntimeData_PersistentPath + "combatFieldSaveData.bytes"))
        {
            File.Delete(Config.RuntimeData_PersistentPath + "combatFieldSaveData.bytes");
        }
        // Pet cleanup mirrors StartGame, but here the follow pet is disposed before the pet list
        // is cleared.
        for (int i = 0; i < CombatFieldInfo.instance.mainPlayer.petList.Count; ++i )
        {
            if (CombatFieldInfo.instance.mainPlayer.petList[i] != null)
            {
                if (CombatFieldInfo.instance.mainPlayer.petList[i].aiManager is RoleAIManager_Pet)
                {
                    ((RoleAIManager_Pet)CombatFieldInfo.instance.mainPlayer.petList[i].aiManager).DiposePetAI();
                }

                if (CombatFieldInfo.instance.mainPlayer.petList[i].aiManager is RoleAIManager_FollowRole)
                {
                    ((RoleAIManager_FollowRole)CombatFieldInfo.instance.mainPlayer.petList[i].aiManager).DiposePetAI();
                }

                CombatFieldInfo.instance.mainPlayer.petList[i].DisposeRole();
            }
        }

        if (CombatFieldInfo.instance.mainPlayer.followPet != null)
        {
            ((RoleAIManager_FollowPet)CombatFieldInfo.instance.mainPlayer.followPet.aiManager).DiposePetAI();

            CombatFieldInfo.instance.mainPlayer.followPet.DisposeRole();
            CombatFieldInfo.instance.mainPlayer.followPet = null;
        }
        CombatFieldInfo.instance.mainPlayer.petList.Clear();
        CombatFieldInfo.instance.mainPlayer.inventory.ResetInventory();
        CombatFieldInfo.instance.mainPlayer.buffManager.RemoveAllBuff();
        CombatFieldInfo.instance.mainPlayer.passiveManager.RemoveAllPassive();
        CombatFieldInfo.instance.mainPlayer.roleStatus.RestoreAllStatus();

        // Reset runs after combatFieldType was set to normal above, so ResetLevelList below
        // generates a normal-mode level list.
        RuntimeDataManager.combatFieldData.ResetRuntimeData_CombatField();
        instance.ResetLevelList();

        // HP, MP and HP count are refilled to their maxima, and shield and rage are cleared.
        CombatFieldInfo.instance.mainPlayer.roleAttr.AdjustHP(CombatFieldInfo.instance.mainPlayer.roleAttr.curMaxHP, true);
        CombatFieldInfo.instance.mainPlayer.roleAttr.AdjustMP(CombatFieldInfo.instance.mainPlayer.roleAttr.maxMP);
        CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurShield(0);
        CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurRage(0);
        CombatFieldInfo.instance.mainPlayer.roleAttr.AdjustHPCount(CombatFieldInfo.instance.mainPlayer.roleAttr.maxHPCount);
        // The follow pet comes from the account's pet data rather than from a saved run.
        CombatFieldInfo.instance.mainPlayer.followPetId = RuntimeDataManager.petData.curFollowPetId;
        // A tutorial run starts with one key, and any other run with none.
        CombatFieldInfo.instance.mainPlayer.SetKey(isShowTutorial ? 1 : 0);
        // Starting gold is the config value plus the player's own bonus: STARTCOIN 100 with
        // startCoin 50 gives 150.
        CombatFieldInfo.instance.mainPlayer.SetGold(Config.STARTCOIN + CombatFieldInfo.instance.mainPlayer.startCoin);
        CombatFieldInfo.instance.mainPlayer.SetSoul(RuntimeDataManager.worldData.curMainPlayerSoul);
        CombatFieldInfo.instance.mainPlayer.OnSetHPBottle(0);
        CombatFieldInfo.instance.mainPlayer.OnSetMaxHPBottle(Config.BASE_MAXHPBOTTLE);
        CombatFieldInfo.instance.mainPlayer.CleanProtection();

        // Range excludes the list length, so any entry can be picked; an empty INITWEAPONLIST
        // makes the index 0 throw.
        int weaponId = Config.INITWEAPONLIST[UnityEngine.Random.Range(0, Config.INITWEAPONLIST.Length)];
        if (isShowTutorial)
        {
            weaponId = 50101001;
        }
        // Weapon and armour each get their own random enchant, sent to all clients with the item
        // id.
        string enchant = StaticDataManager.equipmentEnchantLib.GetRandomEnchant();
        CombatFieldInfo.instance.mainPlayer.photonView.RPC("OnEquipWpnNetwork", PhotonTargets.All, weaponId, enchant, -999f);
        int armorId = Config.INITARMORLIST[UnityEngine.Random.Range(0, Config.INITARMORLIST.Length)];
        enchant = StaticDataManager.equipmentEnchantLib.GetRandomEnchant();
        CombatFieldInfo.instance.mainPlayer.photonView.RPC("OnEquipArmorNetwork", PhotonTargets.All, armorId, enchant, 0f);
        CombatFieldInfo.instance.mainPlayer.AdjustByTalentData(RuntimeDataManager.talentData);
        CombatFieldInfo.instance.mainPlayer.ResetAchievementAttr();

        CombatFieldInfo.instance.mainPlayer.roleStateMachine.ChangeState(CombatFieldInfo.instance.mainPlayer.roleStateMachine.idleState);

        if (CombatFieldInfo.instance.mainPlayer.followPetId > 0)
        {
            CombatFieldUtils.SpawnFollowPetForRole(CombatFieldInfo.instance.mainPlayer.followPetId, CombatFieldInfo.instance.mainPlayer, false);
        }

        // The level counter is advanced after the runtime reset.
        RuntimeDataManager.combatFieldData.curLevel++;

        RuntimeDataManager.combatFieldData.isshowtutorial = isShowTutorial;
        if (isShowTutorial)
        {
            // The tutorial level id is moved to slot 0 by swapping. With [100007, 100003, 100002],
            // the slot holding 100002 takes 100007 and slot 0 becomes 100002, giving [100002,
            // 100003, 100007]; if the id is absent, slot 0 is simply overwritten.
            if (levelList.Contains(100002))
            {
                int scenId = levelList[0];

                for (int i = 0; i < levelList.Count; ++i)
                {
                    if (levelList[i] == 100002)
                    {
                        levelList[i] = scenId;
                        break;
                    }
                }
            }
            levelList[0] = 100002;
            // The tutorial skips the main home and goes straight into the level load.
            MultiPlay_Logic.instance.OnLoadNewLevel();
        }
        else
        {
            // Test mode keeps the last scene passed to LoadNewZone, so a restart reloads the same
            // scene.
            if (!isStartInTestMode)
            {
                levelName = "Scenes/MainHome";
            }
            instance.LoadNewZone(levelName, null);
        }

        TimeManager.ResetIsNewGift();
    }

    /// <summary>
    /// Enters arena mode. isReset true wipes arena progress, pets, buffs, passives and stats and
    /// grants 2 protection; false, as used by StartGame, keeps the restored state. Either way the
    /// save file is deleted, the follow pet is disposed and buff 2999999 is reapplied before the
    /// level loads.
    /// </summary>
    public void RestartGameForArenaTower(bool isReset)
    {
        RuntimeDataManager.combatFieldData.combatFieldType = EnumDefine.ENUM_CombatFieldType.E_ArenaTower;
        if (isReset)
        {
            RuntimeDataManager.arenaTowerData.ResetArenaTower();
        }

        UIManager.instance.combatfieldPanel.ResetUI();

        CameraManager.instance.target = null;
        CameraManager.instance.transform.position = new Vector3(8.1f, 5.5f, -10);
        // The player is parked offscreen here as in the other entry paths, but this path does not
        // create it, so mainPlayer must already exist.
        CombatFieldInfo.instance.mainPlayer.transform.position = new Vector3(-100f, -100f, 0f);
        UIManager.instance.combatfieldPanel.AddPlayerInfo(CombatFieldInfo.instance.mainPlayer);
        
        CombatFieldInfo.instance.mainPlayer.Event_CombatRolePlayer_OnAdjustHPBottle -= UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged;
        CombatFieldInfo.instance.mainPlayer.Event_CombatRolePlayer_OnAdjustHPBottle += UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged;
        UIManager.instance.combatfieldPanel.inputPanel.Event_OnPlayerHPBottleValueChanged(CombatFieldInfo.instance.mainPlayer, CombatFieldInfo.instance.mainPlayer.curHPBottle, CombatFieldInfo.instance.mainPlayer.maxHPBottle);

        // The save file is deleted whether or not isReset is set, including when resuming a saved
        // arena run through StartGame.
        if (File.Exists(Config.RuntimeData_PersistentPath + "combatFieldSaveData.bytes"))
        {
            File.Delete(Config.RuntimeData_PersistentPath + "combatFieldSaveData.bytes");
        }

        // The follow pet is disposed in both modes, while the pet list is cleared only on a full
        // reset.
        if (CombatFieldInfo.instance.mainPlayer.followPet != null)
        {
            ((RoleAIManager_FollowPet)CombatFieldInfo.instance.mainPlayer.followPet.aiManager).DiposePetAI();

            CombatFieldInfo.instance.mainPlayer.followPet.DisposeRole();
            CombatFieldInfo.instance.mainPlayer.followPet = null;
        }
        if (isReset)
        {
            for (int i = 0; i < CombatFieldInfo.instance.mainPlayer.petList.Count; ++i)
            {
                if (CombatFieldInfo.instance.mainPlayer.petList[i] != null)
                {
                    if (CombatFieldInfo.instance.mainPlayer.petList[i].aiManager is RoleAIManager_Pet)
                    {
                        ((RoleAIManager_Pet)CombatFieldInfo.instance.mainPlayer.petList[i].aiManager).DiposePetAI();
                    }

                    if (CombatFieldInfo.instance.mainPlayer.petList[i].aiManager is RoleAIManager_FollowRole)
                    {
                        ((RoleAIManager_FollowRole)CombatFieldInfo.instance.mainPlayer.petList[i].aiManager).DiposePetAI();
                    }

                    CombatFieldInfo.instance.mainPlayer.petList[i].DisposeRole();
                }
            }
            CombatFieldInfo.instance.mainPlayer.petList.Clear();

            CombatFieldInfo.instance.mainPlayer.buffManager.RemoveAllBuff();
            CombatFieldInfo.instance.mainPlayer.passiveManager.RemoveAllPassive();
            CombatFieldInfo.instance.mainPlayer.roleStatus.RestoreAllStatus();

            RuntimeDataManager.combatFieldData.ResetRuntimeData_CombatField();
            // Runs while combatFieldType is set to arena, so ResetLevelList builds the
            // single-level arena list.
            instance.ResetLevelList();

            CombatFieldInfo.instance.mainPlayer.roleAttr.AdjustHP(CombatFieldInfo.instance.mainPlayer.roleAttr.curMaxHP, true);
            CombatFieldInfo.instance.mainPlayer.roleAttr.AdjustMP(CombatFieldInfo.instance.mainPlayer.roleAttr.maxMP);
            CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurShield(0);
            CombatFieldInfo.instance.mainPlayer.roleAttr.SetCurRage(0);
            CombatFieldInfo.instance.mainPlayer.roleAttr.AdjustHPCount(CombatFieldInfo.instance.mainPlayer.roleAttr.maxHPCount);
            CombatFieldInfo.instance.mainPlayer.CleanProtection();
            CombatFieldInfo.instance.mainPlayer.AddProtection(2);
            CombatFieldInfo.instance.mainPlayer.AdjustByTalentData(RuntimeDataManager.talentData);
            CombatFieldInfo.instance.mainPlayer.ResetAchievementAttr();
        }

        // Removing before adding keeps exactly one copy of this buff. Its value is taken from max
        // HP with the integer cast applied before subtracting: a max HP of 120.7 gives 119.
        CombatFieldInfo.instance.mainPlayer.RemoveBuffByIdNetwork(2999999);
        CombatFieldInfo.instance.mainPlayer.AddBuffNetwork(2999999, (int)CombatFieldInfo.instance.mainPlayer.roleAttr.curMaxHP - 1);
        // HP is refilled after the buff is applied.
        CombatFieldInfo.instance.mainPlayer.roleAttr.AdjustHP(CombatFieldInfo.instance.mainPlayer.roleAttr.curMaxHP, true);

        CombatFieldInfo.instance.mainPlayer.roleStateMachine.ChangeState(CombatFieldInfo.instance.mainPlayer.roleStateMachine.idleState);

        // Loads the level through the multiplayer logic rather than through LoadNewZone.
        MultiPlay_Logic.instance.OnLoadNewLevel();
    }

    /// <summary>
    /// Clears all level lists and curlevelIdx, then rebuilds them for the current mode: a random
    /// themed list with loading positions in normal mode, or a single boss or common level in arena
    /// mode.
    /// </summary>
    public void ResetLevelList()
    {
        hasTreasureList.Clear();
        foundTreasureList.Clear();
        levelList.Clear();
        levelTreasureList.Clear();
        levelLoadingPosList.Clear();
        curlevelIdx = 0;

        if (RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_Normal)
        {
            // The theme comes from themeList at curScenePrefixIdx, and the index is advanced
            // below, so each call moves to the next theme. Once the theme list is exhausted, the
            // index throws.
            EnumDefine.ENUM_SceneThemeType sceneTheme = RuntimeDataManager.combatFieldData.themeList[RuntimeDataManager.combatFieldData.curScenePrefixIdx];
            // Requests 3 or 4 scenes, since the integer Range excludes 5, and passes whether this
            // is past the first theme; both lists are filled by reference.
            StaticDataManager.sceneLib.GetRandomSceneList(ref levelList, ref levelTreasureList, sceneTheme, RuntimeDataManager.combatFieldData.curScenePrefixIdx > 0, UnityEngine.Random.Range(3, 5));

            // Decides which range the first position uses; the choice then flips for every level.
            bool pos = Fun.GetBool( UnityEngine.Random.Range(0, 2) );
            for (int i = 0; i < levelList.Count; ++i)
            {
                hasTreasureList.Add(false);
                foundTreasureList.Add(false);

                // Integer ranges exclude the maximum: one layout draws x from -159..-37 and y from
                // -36..85, the other swaps the two ranges. Starting with true, level 0 uses the
                // first layout and level 1 the swapped one.
                float x = UnityEngine.Random.Range(-159, -36);
                float y = UnityEngine.Random.Range(-36, 86);
                if (!pos)
                {
                    x = UnityEngine.Random.Range(-36, 86);
                    y = UnityEngine.Random.Range(-159, -36);
                }
                levelLoadingPosList.Add(new Vector2(x, y));
                pos = !pos;
            }

            RuntimeDataManager.combatFieldData.curScenePrefixIdx++;
        }
        else
        {
            levelList.Clear();
            hasTreasureList.Clear();
            foundTreasureList.Clear();

            // Every third layer is a boss level: layers 2, 5, 8 and so on take the boss scene, and
            // all others take the common level id from Config.
            if (RuntimeDataManager.arenaTowerData.curLayer % 3 == 2)
            {
                StaticData_SceneItem bossScene = StaticDataManager.sceneLib.GetBossSceneData(EnumDefine.ENUM_SceneThemeType.E_ArenaTower);

                levelList.Add(bossScene.sceneId);
            }
            else
            {
                StaticData_SceneItem commonScene = StaticDataManager.sceneLib.GetCommonSceneData(EnumDefine.ENUM_SceneThemeType.E_ArenaTower);

                levelList.Add(Config.ARENATOWER_COMMONLEVELID);
            }

            // Arena mode gets one treasure flag pair for its single level, and no loading
            // positions.
            hasTreasureList.Add(false);
            foundTreasureList.Add(false);
        }
    }

    /// <summary>
    /// Optionally shows a page ad, then records the scene name and starts the loading coroutine.
    /// </summary>
    public void LoadNewZone(string sceneName, string treasureName)
    {
        // A page ad is shown only on the Google Play platform, only when one is already prepared,
        // and only for scenes whose lowercased name contains common, shop or boss.
        if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY &&
            ADUtils.IsADPrepared(EnumDefine.ENUM_ADType.E_Page))
        {
            Debug.Log(sceneName.ToLower());
            if (sceneName.ToLower().Contains("common") ||
                sceneName.ToLower().Contains("shop") ||
                sceneName.ToLower().Contains("boss"))
            {
                ADUtils.ShowAD(EnumDefine.ENUM_ADType.E_Page);
            }
        }

        // Sets the static levelName before loading, which RestartGame reuses in test mode.
        levelName = sceneName;

        StartCoroutine(EnterNewZone(levelName, treasureName));
    }

    /// <summary>
    /// Uses curlevelIdx - 1 because StartGame increments the index after picking the current scene;
    /// with curlevelIdx at 0 the index is -1 and the indexer throws.
    /// </summary>
    public void OnFoundTreasure()
    {
        foundTreasureList[curlevelIdx - 1] = true;
    }

    /// <summary>
    /// The levelName parameter hides the static field of the same name. Loads the scene, collects
    /// its zones and assigns exit types; the loading panel's finish event then starts the network
    /// handshake handled in OnLoadLevelFinished.
    /// </summary>
    public IEnumerator EnterNewZone(string levelName, string treasureName)
    {
        Debug.Log("[Enter New Zone] Level : " + levelName + " :: " + treasureName);
        currentLevelName = levelName;
        currentTreasureName = treasureName;

        UIManager.instance.ShowUI_Loading();
        // Game time stays frozen for the whole load and is restored to 1 in
        // OnAllPlayerLoadedLevel.
        TimeManager.SetTimeScale(0);
        // Every live projectile is disposed before the scene changes, since none should carry over
        // to the new scene.
        BaseProjectile[] allProjectiles = FindObjectsOfType<BaseProjectile>();
        for (int i = 0; i < allProjectiles.Length; ++i)
        {
            allProjectiles[i].Dispose();
        }
        if (levelName == "Scenes/MainHome")
        {
            UIManager.instance.loadingPanel.ShowMainHomeIcon();
        }
        // The handler is removed again in OnAllPlayerLoadedLevel.
        UIManager.instance.loadingPanel.Event_OnLoadingFinished += OnLoadLevelFinished;

        AsyncOperation loadProcess = SceneManager.LoadSceneAsync(levelName);
        // The list is cleared before the coroutine first yields, so the zones present after the
        // loop come from the new scene's registrations.
        zoneList.Clear();
        while (!loadProcess.isDone)
        {
            // Unity's load progress stops at 0.9 until activation, so dividing by 0.9 maps it to
            // 0..1 and halving gives the first half of the bar: a progress of 0.45 shows 0.25. The
            // treasure load fills the second half.
            UIManager.instance.loadingPanel.UpdateProcess((loadProcess.progress / 0.9f) * 0.5f, StaticDataManager.languageLib.GetLanaguage("uiText_Loading_loadingMainScene"), true);
            yield return null;
        }

        // With no registered zone the load only logs, and the loading panel is never told that
        // progress reached 1.
        if (zoneList.Count > 0)
        {
            // Range(0, 100) gives 0 to 99, so a base chance of 30 plus an extra 10 shows the
            // treasure exit 40% of the time, and a total of 100 or more shows it always.
            CombatFieldInfo.instance.isShowTreasure = UnityEngine.Random.Range(0, 100) < (Config.SHOWTREASUREEXITCHANCE + CombatFieldInfo.instance.mainPlayer.showTreasureExitExtraChance);

            mainZone = zoneList[0];

            // Test mode turns every exit into a next-level exit and shows direction hints, so no
            // treasure scene is loaded.
            if (isStartInTestMode)
            {
                for (int i = 0; i < mainZone.zoneData.leaveZoneList.Count; ++i)
                {
                    mainZone.zoneData.leaveZoneList[i].leaveType = CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextLevel;

                    if (mainZone.zoneData.leaveZoneList[i].treasureExitHint != null)
                    {
                        mainZone.zoneData.leaveZoneList[i].treasureExitHint.GetComponent<CombatField_LeaveHintItem>().
                            ShowDirectionIcon(mainZone.zoneData.leaveZoneList[i].leaveDir);
                    }
                }

                UIManager.instance.loadingPanel.UpdateProcess(1f, StaticDataManager.languageLib.GetLanaguage("uiText_Loading_loadingMainScene"), true);
            }
            else if (mainZone.zoneData.leaveZoneList.Count == 0)
            {
                UIManager.instance.loadingPanel.UpdateProcess(1f, StaticDataManager.languageLib.GetLanaguage("uiText_Loading_loadingMainScene"), true);
            }
            else if (mainZone.zoneData.leaveZoneList.Count == 1)
            {
                // A single exit always leads to the next level.
                mainZone.zoneData.leaveZoneList[0].leaveType = CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextLevel;
                if (mainZone.zoneData.leaveZoneList[0].treasureExitHint != null)
                {
                    mainZone.zoneData.leaveZoneList[0].treasureExitHint.GetComponent<CombatField_LeaveHintItem>().
                        ShowDirectionIcon(mainZone.zoneData.leaveZoneList[0].leaveDir);
                }

                UIManager.instance.loadingPanel.UpdateProcess(1f, StaticDataManager.languageLib.GetLanaguage("uiText_Loading_loadingMainScene"), true);
            }
            else if (mainZone.zoneData.leaveZoneList.Count == 2)
            {
                // With two exits, one random exit leads to the next level and the other is made
                // the treasure exit; 1 - randomIdx picks the other of indexes 0 and 1.
                int randomIdx = UnityEngine.Random.Range(0, 2);
                mainZone.zoneData.leaveZoneList[randomIdx].leaveType = CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextLevel;

                randomIdx = (1 - randomIdx);
                mainZone.zoneData.leaveZoneList[randomIdx].leaveType = CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextZone;
                // Marks the level being played (curlevelIdx - 1) as having a treasure exit; the
                // guard keeps index 0 from producing -1.
                if (curlevelIdx > 0)
                    hasTreasureList[curlevelIdx - 1] = true;

                if (!string.IsNullOrEmpty(treasureName))
                {
                    // The loading bar is completed by LoadTreasureLevel instead of here.
                    StartCoroutine(LoadTreasureLevel(mainZone.zoneData.leaveZoneList[randomIdx], treasureName));
                }
                else
                {
                    // Without a treasure scene, the second exit is turned back into a next-level
                    // exit, so both exits lead onward.
                    mainZone.zoneData.leaveZoneList[randomIdx].leaveType = CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextLevel;
                    if (mainZone.zoneData.leaveZoneList[randomIdx].treasureExitHint != null)
                    {
                        mainZone.zoneData.leaveZoneList[randomIdx].treasureExitHint.GetComponent<CombatField_LeaveHintItem>().ShowDirectionIcon(mainZone.zoneData.leaveZoneList[randomIdx].leaveDir);
                    }
                    UIManager.instance.loadingPanel.UpdateProcess(1f, StaticDataManager.languageLib.GetLanaguage("uiText_Loading_loadingMainScene"), true);
                }
                
            }
        }
        else
        {
            Debug.Log("Cant enter zone, because zonelist is empty");
        }
    }

    /// <summary>
    /// Additively loads the treasure scene, then links both ways: the chosen main-zone exit leads
    /// into zoneList[1], and the treasure zone's first exit leads back to the main zone at the
    /// chosen exit's entrance. The treasure scene must therefore register a zone with at least one
    /// exit.
    /// </summary>
    private IEnumerator LoadTreasureLevel(CombatField_ZoneItem_Leave leaveZone, string treasureName)
    {
        AsyncOperation loadProcess = Application.LoadLevelAdditiveAsync(treasureName);
        while (!loadProcess.isDone)
        {
            // Fills the second half of the bar: a progress of 0.9 maps to 0.5 + 1 × 0.5 = 1.
            UIManager.instance.loadingPanel.UpdateProcess(0.5f + (loadProcess.progress / 0.9f) * 0.5f, StaticDataManager.languageLib.GetLanaguage("uiText_Loading_loadingTreasureScene"), true);
            yield return null;
        }

        leaveZone.nextZone = zoneList[1];
        // Entering the treasure zone uses the entrance index of that zone's own first exit.
        leaveZone.entranceIdx = zoneList[1].zoneData.leaveZoneList[0].selfEntranceIdx;

        
        for (int i = 0; i < mainZone.zoneData.leaveZoneList.Count; ++i)
        {
            // Only the treasure exit shows the treasure icon, and only when isShowTreasure was
            // rolled true; all other exits, including the treasure exit when it was not, show a
            // direction icon.
            if (mainZone.zoneData.leaveZoneList[i].leaveType == CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextZone &&
                CombatFieldInfo.instance.isShowTreasure)
            {
                if (mainZone.zoneData.leaveZoneList[i].treasureExitHint != null)
                {
                    mainZone.zoneData.leaveZoneList[i].treasureExitHint.GetComponent<CombatField_LeaveHintItem>().ShowTreasureIcon();
                }
            }
            else
            {
                if (mainZone.zoneData.leaveZoneList[i].treasureExitHint != null)
                {
                    mainZone.zoneData.leaveZoneList[i].treasureExitHint.GetComponent<CombatField_LeaveHintItem>().
                        ShowDirectionIcon(mainZone.zoneData.leaveZoneList[i].leaveDir);
                }
            }
            
        }
            

        // The treasure zone's exit returns to the main zone, arriving at the entrance belonging to
        // the exit the player used.
        zoneList[1].zoneData.leaveZoneList[0].leaveType = CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextZone;
        zoneList[1].zoneData.leaveZoneList[0].nextZone = mainZone;
        zoneList[1].zoneData.leaveZoneList[0].entranceIdx = leaveZone.selfEntranceIdx;
    }

    /// <summary>
    /// Runs when the loading panel finishes and sends the loaded scene's name to the master client
    /// only.
    /// </summary>
    private void OnLoadLevelFinished()
    {
        PhotonView view = MultiPlay_Logic.instance.photonView;
        view.RPC("Master_OnLoadedMap", PhotonTargets.MasterClient, new object[] { Application.loadedLevelName });
    }

    /// <summary>
    /// Unsubscribes from the loading panel, resets per-level state and enters the main zone at
    /// entrance 0, with OnPlayerEnterZoneFinished as the completion callback.
    /// </summary>
    public void OnAllPlayerLoadedLevel()
    {
        UIManager.instance.loadingPanel.Event_OnLoadingFinished -= OnLoadLevelFinished;

        RuntimeDataManager.combatFieldData.ResetSpawnedEquipmentList();

        CombatFieldInfo.instance.isActive = false;
        CombatFieldInfo.instance.isVictory = false;
        

        CombatFieldInfo.instance.SetCurZone(mainZone, 0, true, this.OnPlayerEnterZoneFinished);

        // Time is unfrozen only after the zone is set, ending the freeze that began in
        // EnterNewZone.
        TimeManager.SetTimeScale(1);
    }

    /// <summary>
    /// Runs after the player enters a zone. It raises the event, then picks one branch by tutorial
    /// flag or scene name (tutorial, shop, main home, or any other scene), and finally starts the
    /// zone's scene script and, on Google Play, prepares the next page ad.
    /// </summary>
    public void OnPlayerEnterZoneFinished()
    {
        if (Event_OnPlayerEnterAreaFinished != null)
        {
            Event_OnPlayerEnterAreaFinished();
        }

        CombatFieldInfo.instance.mainPlayer.OnMainPlayerEnterNewZone();

        if (RuntimeDataManager.combatFieldData.isshowtutorial)
        {
            StartCoroutine(WaitForShowTutorial());
        }
        else if (Application.loadedLevelName.ToLower().Contains("shop"))
        {
            // An empty stored value means the shop tutorial was never shown; it is shown once, and
            // input is not enabled on that branch here.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_03_Shop")))
            {
                UIManager.instance.ShowUI_TutorialTextFrame(2);
                PlayerPrefs.SetString("Tutorial_03_Shop", "true");
            }
            else
            {
                UIManager.instance.ShowUI_CombatField_NewZone();
                PlayerInput.EnableInput();

                if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU)
                {
                    UIManager.instance.combatfieldPanel.HideUI_CombatField_FreeGift();
                    MiGuSaveLoadUtils.GetIsShowFreeGiftAdvertizement(7);

                    if (Application.loadedLevelName.ToLower().Contains("shop"))
                    {
                        MiGuSaveLoadUtils.SubmitAdvertizement(1);
                    }

                }

            }
        }
        else if (Application.loadedLevelName.ToLower().Contains("mainhome"))
        {
            if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU)
            {
                TalkingDataUtils.SendData_EnterHall();
                AndroidPlatformPaydemo.TryRepairPay();
            }
            // One tutorial is shown per entry, in order: 0 on the first visit and 1 on the second,
            // then 4 once on the first visit while the difficulty is Hard.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_01_MainHall")))
            {
                UIManager.instance.ShowUI_TutorialTextFrame(0);
                PlayerPrefs.SetString("Tutorial_01_MainHall", "true");
            }
            else if (string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_02_MainHall")))
            {
                UIManager.instance.ShowUI_TutorialTextFrame(1);
                PlayerPrefs.SetString("Tutorial_02_MainHall", "true");
            }
            else if (string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_04_MainHall_HardMode")) && RuntimeDataManager.worldData.curDifficuty == EnumDefine.ENUM_Difficuty.E_Hard)
            {
                UIManager.instance.ShowUI_TutorialTextFrame(4);
                PlayerPrefs.SetString("Tutorial_04_MainHall_HardMode", "true");
            }
            else
            {
                UIManager.instance.ShowUI_CombatField_NewZone();
                PlayerInput.EnableInput();
                if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU)
                {
                    UIManager.instance.combatfieldPanel.HideUI_CombatField_FreeGift();
                    MiGuSaveLoadUtils.GetIsShowFreeGiftAdvertizement(0);

                    MiGuSaveLoadUtils.SubmitAdvertizement(2);
                }

                

                if (UIManager.instance.promotionPackPanel.isShowPromotionPack)
                {
                    UIManager.instance.ShowUI_PromotionPack(-1);
                }
            }

            // Test-play rewards take priority over purchase delivery in the same visit. The second
            // field of each entry is summed: entries worth 50 and 30 add 80 soul.
            if (RuntimeDataManager.worldData.testplayRewardList.Count > 0)
            {
                int rewardSoul = 0;
                for (int i = 0; i < RuntimeDataManager.worldData.testplayRewardList.Count; ++i)
                {
                    string[] arr = DataUtils.SplitStringToStringList(RuntimeDataManager.worldData.testplayRewardList[i]);
                    rewardSoul += (Fun.GetInt(arr[1]));
                }

                if (rewardSoul > 0)
                {
                    int curSoul = CombatFieldInfo.instance.mainPlayer.soul;
                    curSoul += rewardSoul;
                    CombatFieldInfo.instance.mainPlayer.SetSoul(curSoul);
                    // The new total is written to the player, to the world data and to user data
                    // in that order before the reward UI is shown.
                    RuntimeDataManager.worldData.SetCurSoul(curSoul, true);
                    RuntimeDataManager.UpdateUserData(false, true, false, false, false, false, false, false);
                    UIManager.instance.ShowUI_TestPlayReward();
                }
            }
            else if (RuntimeDataManager.worldData.purchasedIdList.Count > 0)
            {
                IAPUtils.instance.DeliverPurchasedSoul(RuntimeDataManager.worldData.purchasedIdList[0]);
                RuntimeDataManager.worldData.purchasedIdList.RemoveAt(0);
                RuntimeDataManager.worldData.SaveRuntimeData();
                RuntimeDataManager.UpdateUserData(false, true, false, false, false, false, false, false);
            }
        }
        else
        {
            // Any other scene goes straight to the combat UI with input enabled.
            UIManager.instance.ShowUI_CombatField_NewZone();
            PlayerInput.EnableInput();
            UIManager.instance.combatfieldPanel.HideUI_CombatField_FreeGift();
        }

        // Each zone may carry an optional scene script, started after the entry UI is chosen.
        if (CombatFieldInfo.instance.curZone.sceneScript != null)
        {
            CombatFieldInfo.instance.curZone.sceneScript.OnStartSceneScript();
        }
        if (HotUpdate.instance.platformIdx == Config.PLATFORM_GOOGLEPLAY)
        {
            // Prepares the page ad that LoadNewZone checks with IsADPrepared on the next load.
            ADUtils.PrepareAD(EnumDefine.ENUM_ADType.E_Page);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so this relies on the time scale having been set back to 1
    /// before the wait; the game is then frozen until OnShowTutorialFinished runs.
    /// </summary>
    private IEnumerator WaitForShowTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0f;
        UIManager.instance.ShowUI_Tutorial(OnShowTutorialFinished);
    }

    /// <summary>
    /// Callback from the tutorial UI: it unfreezes time, shows the combat UI and enables input.
    /// </summary>
    public void OnShowTutorialFinished()
    {
        Time.timeScale = 1f;
        UIManager.instance.ShowUI_CombatField();
        PlayerInput.EnableInput();
    }

    /// <summary>
    /// Registration order sets each zone's index: the main scene's zone is added first and a
    /// treasure scene's zone second.
    /// </summary>
    public void OnCombatFieldZoneLoaded(CombatField_Zones zone)
    {
        zoneList.Add(zone);
    }
    #endregion

    #region Zip
    /// <summary>
    /// A trailing '/' marks a directory entry; an empty string would throw on the index.
    /// </summary>
    static bool IsDirectory(string path)
    {
        if (path[path.Length - 1] == '/')
            return true;
        return false;
    }
    /// <summary>
    /// Writes the current entry of an open ZipInputStream under dirPath, creating directories as
    /// needed and replacing an existing file. Entries with an empty name are ignored.
    /// </summary>
    static void UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string dirPath)
    {
        if (!string.IsNullOrEmpty(zip.Name))
        {
            string tempPath = dirPath;

            tempPath += "/" + zip.Name;
            // Backslashes in entry names become '/', so the directory check and the
            // parent-directory split below see a single separator.
            tempPath = tempPath.Replace("\\", "/");

            string basePath = Path.GetFullPath(dirPath + "/");
            string fullPath = Path.GetFullPath(tempPath);
            // Both paths are made absolute, and entries that resolve outside dirPath are skipped:
            // with dirPath /data/res, the entry ../x.txt resolves to /data/x.txt, which lacks the
            // /data/res/ prefix.
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                Debug.Log("skip : " + zip.Name);
                return;
            }

            if (IsDirectory(tempPath))
            {
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
            }
            else
            {
                FileStream fs = null;

                // An existing file is deleted first, so File.Create below always writes a new
                // file.
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                    Debug.Log("delete : " + tempPath);
                }

                // The parent directory is everything before the last '/', and it is created if
                // missing.
                string dir = tempPath.Remove(tempPath.LastIndexOf('/'));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                fs = File.Create(tempPath);
                Debug.Log("create : " + tempPath);
                int len = 2048;
                byte[] data = new byte[2048];
                try
                {
                    while (true)
                    {
                        // Reads the entry in 2048-byte chunks, and a Read result of 0 marks the
                        // end of this entry's data.
                        len = zipInStream.Read(data, 0, data.Length);

                        

                        if (len > 0)
                        {
                            fs.Write(data, 0, len);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // The file stream is closed even if a read or write throws.
                    fs.Close();
                }
            }
        }
    }
    #endregion
}
