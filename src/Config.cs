/*
 * Holds game-wide tuning values, id constants, runtime data names and settings kept in
 * PlayerPrefs. The difficulty properties read RuntimeDataManager.worldData.curDifficuty on every
 * access and pick the Hard or Onelife factor. They return 1 when world data is missing or the
 * difficulty is neither of those. Each audio setter writes PlayerPrefs and then pushes the change
 * to every object with the matching tag that has a SoundCue. The first read of a pad or button
 * position stores a computed default. Helpers compare underscore-separated version strings and
 * build device and account ids.
 */
using UnityEngine;
using EnumDefine;
using System.Collections.Generic;

public class Config 
{
	public static string curAPKVer = string.Empty;
	public static string curExcelVer = string.Empty;
    public static string curLevelVer = string.Empty;

	/// <summary>
	/// 197/255 gives a red channel of about 0.773, with green and blue at zero.
	/// </summary>
	public static Color COLOR_DARKRED = new Color(197f/255f,0,0);

	public static bool isOffline = false;
	public static ENUM_Lanaguage USERLANGUAGE = ENUM_Lanaguage.E_ZHCN;
	/// <summary>
	/// This folder name is inserted into RuntimeData_PersistentPath, so changing it points runtime
	/// data at another directory.
	/// </summary>
	public static string USERFOLDERNAME = "localData";
    public static int OPENFRAMECHANCE_FIRSTHALL = 100;
    public static int OPENFRAMECHANCE_HALL = 25;
	public static int OPENFRAMECHANCE_PET = 50;
	public static int OPENFRAMECHANCE_WPN = 50;
	public static int OPENFRAMECHANCE_SOUL = 0;

	public static bool CANDONATE = true;
	/// <summary>
	/// These multipliers are 0.7 on Hard and 0.6 on Onelife with the default fields, and 1
	/// otherwise. Because they are worked out on each read, a change of difficulty or of the factor
	/// fields takes effect at once.
	/// </summary>
	public static float AIADJUST_SUTPIDCD{get{ if(RuntimeDataManager.worldData == null) return 1.0f;  float value = 1.0f; if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Hard) value = AI_FACTOR_STUPIDCD_HARD; else if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Onelife) value = AI_FACTOR_STUPIDCD_OL ;return value;}}
	public static float AIADJUST_COMBATCD{get{if(RuntimeDataManager.worldData == null) return 1.0f;  float value = 1.0f; if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Hard) value = AI_FACTOR_COMBATCD_HARD; else if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Onelife) value = AI_FACTOR_COMBATCD_OL ;return value;}}
	public static float AIADJUST_MOVECD{get{ if(RuntimeDataManager.worldData == null) return 1.0f; float value = 1.0f; if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Hard) value = AI_FACTOR_MOVECD_HARD; else if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Onelife) value = AI_FACTOR_MOVECD_OL ;return value;}}
	
	public static float PLAYER_MOVESPEED = 2.2f;
	public static int STARTCOIN = 0;
    public static int SHOWTREASUREEXITCHANCE = 100;
    public static Vec2 LOOT_ATTRPASSIVECOUNTRANGE = new Vec2(10,20);

    /// <summary>
    /// With the default fields, Hard gives speed 1.2, HP 1.75 and attack 1.2, and Onelife gives
    /// 1.2, 2.25 and 1.2. Anything else, including missing world data, gives 1.
    /// </summary>
    public static float ATTRADJUST_SPD{get{if(RuntimeDataManager.worldData == null) return 1.0f; float value = 1.0f; if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Hard) value = ATTR_ADJUST_SPD_HARD; else if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Onelife) value = ATTR_ADJUST_SPD_OL ;return value;}}
	public static float ATTRADJUST_HP{get{ if(RuntimeDataManager.worldData == null) return 1.0f;  float value = 1.0f; if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Hard) value = ATTR_ADJUST_HP_HARD; else if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Onelife) value = ATTR_ADJUST_HP_OL ;return value;}}
	public static float ATTRADJUST_ATK{get{ if(RuntimeDataManager.worldData == null) return 1.0f;  float value = 1.0f; if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Hard) value = ATTR_ADJUST_ATK_HARD; else if(RuntimeDataManager.worldData.curDifficuty == ENUM_Difficuty.E_Onelife) value = ATTR_ADJUST_ATK_OL ;return value;}}

	public static int BASE_MAXHPBOTTLE = 200;
	public static int CHEST_LOOTID_NORMAL_01 = 9001;
	public static int CHEST_LOOTID_NORMAL_02 = 9002;
	public static int CHEST_LOOTID_NORMAL_03 = 9003;
	public static int CHEST_LOOTID_ARENA_01 = 9801;
	public static int CHEST_LOOTID_BOSS = 9101;
	public static float ROLE_ATTR_ADJUST_HP = 0.1f;
	public static float ROLE_ATTR_ADJUST_ATK = 0.1f;
	public static float ROLE_ATTR_ADJUST_DEF = 0.1f;
	/// <summary>
	/// These arrays and this dictionary start empty, so iterating them does nothing and dictionary
	/// lookups find no key until they are assigned.
	/// </summary>
	public static int[] INITWEAPONLIST = new int[]{};
	public static int[] INITARMORLIST = new int[]{};
	public static ENUM_EquipType[] EQUIPMENTTYPE_INITUNLOCK = new ENUM_EquipType[]{};
	public static Dictionary<ENUM_EquipType,string> EQUIPMENT_UNLOCKPRICE = new Dictionary<ENUM_EquipType, string>(){};
	public static int[] EQUIPMENT_INITUNLOCK = new int[] {};
	public static int[] PASSIVE_INITUNLOCK = new int[] {};

	public static int EQUIPMENT_UPGRADELEVEL_CAP = 5;
	public static int PASSIVE_UPGRADELEVEL_CAP = 5;

	public static bool isInited = false;
	/// <summary>
	/// 24*60*60*1000 = 86,400,000, one day in milliseconds, which fits well inside int.
	/// </summary>
	public static int DAILYREWARD_TIMEOFFSET = 24*60*60*1000;
	public static int DAILYMISSION_TIMEOFFSET = 24*60*60*1000;
	/// <summary>
	/// 3*60*60*1000 = 10,800,000 milliseconds, or three hours.
	/// </summary>
	public static int ARENATOWER_TIMEOFFSET = 3*60*60*1000;
	public static int ARENATOWER_TICKET_MAX = 3;
	/// <summary>
	/// 1*60*60*1000 = 3,600,000 milliseconds, or one hour.
	/// </summary>
	public static int DAILYREWARD_TIMEOFFSET_SINGLE = 1*60*60*1000;
	public static int DAILYREWARD_COUNT = 300;
	public static int WISHINGPOOL_COST = 40;
	public static int WISHINGPOOL_TOTALWEIGHT = 9;
	public static string WISHINGPOOL_LOOTSTRING = string.Empty;
	
	public const string RUNTIMEDATAFILENAME_RUNTIMEVER = "runtimeVer";
	public const string RUNTIMEDATAFILENAME_WORLDDATA = "worldData";
	public const string RUNTIMEDATAFILENAME_COMBATFIELDSAVEDATA = "combatFieldSaveData";		
	public const string RUNTIMEDATAFILENAME_TALENTDATA = "talentData";
	public const string RUNTIMEDATAFILENAME_EQUIPMENTDATA = "equipmentData";
	public const string RUNTIMEDATAFILENAME_RESOURCEDATA = "resourceData";
	public const string RUNTIMEDATAFILENAME_PLAYERLIFEDATA = "playerLifeData";

	public const string RUNTIMEDATAFILENAME_PASSIVEDATA = "passiveData";
	public const string RUNTIMEDATAFILENAME_PETDATA = "petData";
	public const string RUNTIMEDATAFILENAME_ATTRPASSIVE = "attrPassive";
	public const string RUNTIMEDATAFILENAME_TITLENOTIFICATIONID = "titleNotification";
	public const string RUNTIMEDATAFILENAME_ACHIEVEMENT = "achievementData";
	public const string RUNTIMEDATAFILENAME_DailyMission = "dailyMissionData";
	public const string RUNTIMEDATAFILENAME_ARENATOWER = "arenaTowerData";
	public const string RUNTIMEDATAFILENAME_DAILYREWARD = "dailyReward";

	public const float SPAWNLOOT_INTERVALE = 0f;//interval between 2 spawn loot chance
	public const float GRAVITY = -19.8f;//gravity for running man
	public const float CAMERA_DEFAULTFOV = 4.8f;
	public const float CAMERA_HITROLESCALE_MIN = 3.8f;
	public const float CAMERA_HITROLESCALE_INTERVALE = 0.075f;
	public const float CAMERA_HITROLESCALE_DELAY = 2f;
	public const int STARTWPN = 1;
	public const int STARTCHEST = 1;
	public const int PLAYER_ITEM01_MAXCOUNT = 4;
	public const int PLYAER_ITEM02_MAXCOUNT = 4;
	//Action name
	public const string ACTION_JUMP = "ACTION_JUMP";
	public const string ACTION_EVADE = "ACTION_EVADE";
	public const string ACTION_ACTION1 = "ACTION_ACTION1";
	public const string ACTION_ACTION_RUN = "ACTION_ACTION_RUN";
	public const string ACTION_ACTION_JUMP = "ACTION_ACTION_JUMP";
	public const string ACTION_MOVEACTION = "ACTION_MOVEACTION";
	public const string ACTION_ACTION2 = "ACTION_ACTION2";
	public const string ACTION_ACTION3 = "ACTION_ACTION3";
	public const string ACTION_ANYANIMACTION = "ACTION_ANYANIM";
	public const string ACTION_USEITEM = "ACTION_USEITEM";
	public const string ACTION_USEITEM1 = "ACTION_USEITEM1";
	public const string ACTION_USEITEM2 = "ACTION_USEITEM2";
	public const string ACTION_USEITEM3 = "ACTION_USEITEM3";
	public const string ACTION_USEHPBOTTLE = "ACTION_USEHPBOTTLE";
	public const string ACTION_SKILL = "ACTION_SKILL";
	public const string ACTION_PICK = "ACTION_PICK";
	
	
	//BuffData ID
	public const int BUFF_UNHITABLE = 2001001;
	public const int BUFF_FIRE = 2011001;
	public const int BUFF_POISON = 2911201;
	public const int BUFF_FROZEN = 2011002;
	public const int BUFF_FROZEN_BOSS = 2011003;
	public const int BUFF_SHOCK = 1001;
	public const int BUFF_REVIVEDEBUFF = 2001003;
	public const int BUFF_STARBUFF = 2091101;
	public const int BUFF_FURY = 2091001;
	public const int BUFF_FLOORBUFF = 2999998;
	public const int BUFF_FROZENZONE= 2061007;
	
	//PassiveData ID
	public const int PASSIVEID_FIRE = 3063001;
	public const int PASSIVEID_POISON = 3063002;
	public const int PASSIVEID_FROZON = 3063003;

	public const int PASSIVEID_ATK_LV1 = 3012000;
	public const int PASSIVEID_ATK_LV2 = 3012100;
	public const int PASSIVEID_ATK_LV3 = 3012200;
	public const int PASSIVEID_DEF_LV1 = 3012001;
	public const int PASSIVEID_DEF_LV2 = 3012101;
	public const int PASSIVEID_DEF_LV3 = 3012201;
	public const int PASSIVEID_HP_LV1 = 3012002;
	public const int PASSIVEID_HP_LV2 = 3012102;
	public const int PASSIVEID_HP_LV3 = 3012202;
	public const int PASSIVEID_CRIT_LV1 = 3012003;
	public const int PASSIVEID_CRIT_LV2 = 3012103;
	public const int PASSIVEID_CRIT_LV3 = 3012203;
	public const int PASSIVEID_HEART_LV1 = 3990001;
	public const int PASSIVEID_HEART_LV2 = 3990001;
	public const int PASSIVEID_HEART_LV3 = 3990002;
    
	//Item
	public const int LOOTID_GOLD = 1011001;
	public const int LOOTID_SOUL = 1012001;
	public const int ITEMID_HPBOTTLE = 1032000;
	public const int PASSIVEITEMID_HEART = 1069901;	
	
	public const int ITEMID_FIRESCROLL = 1063001;	
	public const int ITEMID_POISONSCROLL = 1063002;	
	public const int ITEMID_FROZONSCROLL = 1063003;	

    public const int ITEMID_KEY = 1991001;
    public const int PETID_1003 = 1003;
    public const int PETID_1004 = 1004;
    public const string PREFS_DONTSHOWPROMOTION = "DONTSHOWPROMOTION";
    public const string PREFAB_UIGENERALCLICK = "SFX/SFX_UI_General_Click";
    public const string PREFAB_UIGENERALERROR = "SFX/SFX_UI_General_Error";
    public const string PREFAB_UIGENERALWINDOWCLOSE = "SFX/SFX_UI_General_Close";

	//REFER TO PLATFORM SDK SPREADSHEET ID
	public static string PLATFORM_OFFICAL = "001";
	public static string PLATFORM_TAPTAP = "002";
	public static string PLATFORM_MIGU = "003";
	public static string PLATFORM_GOOGLEPLAY = "004";
	public static string PLATFORM_IOS = "999";

	public static int POTIONUPGRADE_LEVEL1 = 1000;
	public static int POTIONUPGRADE_LEVEL2 = 3000;

    public static int ARENATOWER_COMMONLEVELID = 800001;
    public static int ARENATOWER_BOSSLEVELID = 899001;

    /// <summary>
    /// The ATTRADJUST properties read these fields on each access. Since the fields are static and
    /// not const, assigning new values at runtime changes later results.
    /// </summary>
    public static float ATTR_ADJUST_SPD_HARD = 1.2f;
    public static float ATTR_ADJUST_HP_HARD = 1.75f;
    public static float ATTR_ADJUST_ATK_HARD = 1.2f;
    
    public static float ATTR_ADJUST_SPD_OL = 1.2f;
    public static float ATTR_ADJUST_HP_OL = 2.25f;
    public static float ATTR_ADJUST_ATK_OL = 1.2f;

    /// <summary>
    /// The AIADJUST properties read these factors in the same way, so they too can be retuned at
    /// runtime.
    /// </summary>
    public static float AI_FACTOR_STUPIDCD_HARD = 0.7f;
    public static float AI_FACTOR_COMBATCD_HARD = 0.7f;
    public static float AI_FACTOR_MOVECD_HARD = 0.7f;

    public static float AI_FACTOR_STUPIDCD_OL = 0.6f;
    public static float AI_FACTOR_COMBATCD_OL = 0.6f;
    public static float AI_FACTOR_MOVECD_OL = 0.6f;
    
	/// <summary>
	/// These are PlayerPrefs keys. The audio flags and volumes are stored inverted, so a missing
	/// key reads as 0 and means on and at full volume.
	/// </summary>
	private const string _isStaticMovePad = "ISSTATICMOVEPAD";
	private const string _isMusic = "ISMUSIC";
	private const string _isSFX = "ISSFX";
	private const string _isAMB = "ISAMB";
	private const string _musicVolumn = "MUSICVOLUME";
	private const string _sfxVolumn = "SFXVOLUME";
	private const string _ambVolumn = "AMBVOLUME";
	
	/// <summary>
	/// This value is not persisted. It scales only MusicVolumn and starts at 1 each session.
	/// </summary>
	private static float _runtimeMusicVolumn = 1.0f;
	
	public static bool IsStaticMovePad
	{
		// The flag is stored as 1 for true. A missing key reads 0, so the default is false.
		get{return PlayerPrefs.GetInt(_isStaticMovePad) == 0? false:true;}
		set{PlayerPrefs.SetInt(_isStaticMovePad,value? 1: 0);}
	}
	public static float MovePad_Reset_X
	{
		// On wide canvases the default shifts right by half the extra width. For example, a width
		// of 2400 gives (2400-1920)/2+320 = 560, and any width up to 1920 gives 320. This requires
		// UIManager.instance to have a child named "Canvas" with a RectTransform.
		get{float sizeDeltaX = UIManager.instance.transform.Find("Canvas").GetComponent<RectTransform>().sizeDelta.x; if(sizeDeltaX > 1920) return ((sizeDeltaX - 1920)/2 + 320); return 320;}
	}
	public static float MovePad_Reset_Y
	{
		get{return 280;}
	}
	public static float MovePad_X
	{
		// The first read saves the computed default. Later reads return the stored value even if
		// the canvas width has changed since.
		get{if(!PlayerPrefs.HasKey("MOVEPAD_RESET_POS_X")){PlayerPrefs.SetFloat("MOVEPAD_RESET_POS_X",Config.MovePad_Reset_X);}return PlayerPrefs.GetFloat("MOVEPAD_RESET_POS_X");}
		set{PlayerPrefs.SetFloat("MOVEPAD_RESET_POS_X",value);}
	}
	public static float MovePad_Y
	{
		get{if(!PlayerPrefs.HasKey("MOVEPAD_RESET_POS_Y")){PlayerPrefs.SetFloat("MOVEPAD_RESET_POS_Y",Config.MovePad_Reset_Y);}return PlayerPrefs.GetFloat("MOVEPAD_RESET_POS_Y");}
		set{PlayerPrefs.SetFloat("MOVEPAD_RESET_POS_Y",value);}
	}

	public static float Input_Button_Reset_X
	{
		// Wide canvases give a negative offset of half the extra width. For example, a width of
		// 2400 gives (1920-2400)/2 = -240, and any width up to 1920 gives 0.
		get{float sizeDeltaX = UIManager.instance.transform.Find("Canvas").GetComponent<RectTransform>().sizeDelta.x; if(sizeDeltaX > 1920) return ((1920-sizeDeltaX)/2); return 0;}
	}
	public static float Input_Button_Reset_Y
	{
		get{return 0;}
	}
	public static float Input_Buttons_X
	{
		get{if(!PlayerPrefs.HasKey("INPUT_RESET_POS_X")){PlayerPrefs.SetFloat("INPUT_RESET_POS_X",Config.Input_Button_Reset_X);}return PlayerPrefs.GetFloat("INPUT_RESET_POS_X");}
		set{PlayerPrefs.SetFloat("INPUT_RESET_POS_X",value);}
	}
	public static float Input_Buttons_Y
	{
		// The seed is 0, the same value that Input_Button_Reset_Y returns.
		get{if(!PlayerPrefs.HasKey("INPUT_RESET_POS_Y")){PlayerPrefs.SetFloat("INPUT_RESET_POS_Y",0);}return PlayerPrefs.GetFloat("INPUT_RESET_POS_Y");}
		set{PlayerPrefs.SetFloat("INPUT_RESET_POS_Y",value);}
	}
	public static bool IsMusic
	{
		// The flag is inverted: a stored 0, or no key at all, means music is on, and setting true
		// writes 0.
		get{return PlayerPrefs.GetInt(_isMusic) == 0? true:false;}
		set{PlayerPrefs.SetInt(_isMusic,value?0:1);
			// Only active objects tagged MUSIC are found. Any of them without a SoundCue is
			// skipped, and the others re-read their volume.
			GameObject[] musicInWorldList = GameObject.FindGameObjectsWithTag("MUSIC");
			for(int i = 0; i < musicInWorldList.Length; i++)
			{
				if(musicInWorldList[i].GetComponent<SoundCue>())
				{
					musicInWorldList[i].GetComponent<SoundCue>().UpdateVolumn();
				}
			}
		}
	}
	public static bool IsSFX
	{
		get{return PlayerPrefs.GetInt(_isSFX) == 0? true:false;}
		set{PlayerPrefs.SetInt(_isSFX,value?0:1);
			GameObject[] soundInWorldList = GameObject.FindGameObjectsWithTag("SFX");
			for(int i = 0; i < soundInWorldList.Length; i++)
			{
				if(soundInWorldList[i].GetComponent<SoundCue>())
				{
					soundInWorldList[i].GetComponent<SoundCue>().UpdateVolumn();
				}
			}
		}
	}
	public static bool IsAMB
	{
		// Ambient sound uses the same inverted 0-means-on scheme and refreshes the objects tagged
		// AMB.
		get{return PlayerPrefs.GetInt(_isAMB) == 0? true:false;}
		set{PlayerPrefs.SetInt(_isAMB,value?0:1);
			GameObject[] soundInWorldList = GameObject.FindGameObjectsWithTag("AMB");
			for(int i = 0; i < soundInWorldList.Length; i++)
			{
				if(soundInWorldList[i].GetComponent<SoundCue>())
				{
					soundInWorldList[i].GetComponent<SoundCue>().UpdateVolumn();
				}
			}
		}
	}
	public static float RuntimeMusicVolumn
	{
		get{return _runtimeMusicVolumn;}
		// Changing the session scale also refreshes music objects, even though nothing is written
		// to PlayerPrefs.
		set{_runtimeMusicVolumn = value; GameObject[] musicInWorldList = GameObject.FindGameObjectsWithTag("MUSIC");
			for(int i = 0; i < musicInWorldList.Length; i++)
			{
				if(musicInWorldList[i].GetComponent<SoundCue>())
				{
					musicInWorldList[i].GetComponent<SoundCue>().UpdateVolumn();
				}
			}
		}
	}
	public static float MusicVolumn
	{
		// The stored value is 1 minus the volume, so a missing key gives 1. For example, a stored
		// 0.3 gives a base of 0.7, and a runtime scale of 0.5 then gives 0.35.
		get{return ((1 - PlayerPrefs.GetFloat(_musicVolumn)) * RuntimeMusicVolumn);}
		// The setter stores 1-value without clamping, so an input of 1.2 is saved as -0.2 and read
		// back as 1.2.
		set{PlayerPrefs.SetFloat(_musicVolumn,1-value);
			GameObject[] musicInWorldList = GameObject.FindGameObjectsWithTag("MUSIC");
			for(int i = 0; i < musicInWorldList.Length; i++)
			{
				if(musicInWorldList[i].GetComponent<SoundCue>())
				{
					musicInWorldList[i].GetComponent<SoundCue>().UpdateVolumn();
				}
			}
		}
	}
	public static float SFXVolumn
	{
		// Unlike music, the SFX volume has no runtime scale applied.
		get{return 1 - PlayerPrefs.GetFloat(_sfxVolumn);}
		set{PlayerPrefs.SetFloat(_sfxVolumn,1-value);
			GameObject[] soundInWorldList = GameObject.FindGameObjectsWithTag("SFX");
			for(int i = 0; i < soundInWorldList.Length; i++)
			{
				if(soundInWorldList[i].GetComponent<SoundCue>())
				{
					soundInWorldList[i].GetComponent<SoundCue>().UpdateVolumn();
				}
			}
		}
	}
	public static float AMBVolumn
	{
		get{return 1 - PlayerPrefs.GetFloat(_ambVolumn);}
		set{PlayerPrefs.SetFloat(_ambVolumn,1-value);
			GameObject[] soundInWorldList = GameObject.FindGameObjectsWithTag("AMB");
			for(int i = 0; i < soundInWorldList.Length; i++)
			{
				if(soundInWorldList[i].GetComponent<SoundCue>())
				{
					soundInWorldList[i].GetComponent<SoundCue>().UpdateVolumn();
				}
			}
		}
	}
	
	public static bool GetIsMusic()
	{
		return IsMusic;
	}
	
	public static void SetIsMusic(bool bValue)
	{
		IsMusic = bValue;
	}
	
	public static bool GetIsSFX()
	{
		// This reports true if either SFX or ambient sound is on. The setter below switches both
		// together.
		return IsSFX || IsAMB;
	}
	public static void SetIsSFX(bool bValue)
	{
		IsSFX = bValue;
		IsAMB = bValue;
	}
	
	public static string RuntimeData_PersistentPath
	{
		// With the default folder this yields persistentDataPath + "/RuntimeDataTxt/localData/".
		// The trailing slash lets callers append file names directly.
		get{return PersistentPath+"/RuntimeDataTxt/" + USERFOLDERNAME + "/";}
	}
	
	public static string PersistentPath
	{
		get{return Application.persistentDataPath;
		}
	}
	
	public static string StreamingAssetsPath
	{
		get{return Application.streamingAssetsPath;
		}
	}
	
	public static string StreamingAssetsPathPublish
	{
		get{
            return Application.streamingAssetsPath;
		}
	}
	
	public static string SavePath
	{
		get{return Application.persistentDataPath;}
	}
	
	/// <summary>
	/// Versions are compared as three numbers split on '_'. For "1_2_10" against "1_3_0", the heads
	/// are equal and mid 3 &gt; 2, so the result is true. Compared as numbers, 10 counts above 9.
	/// Equal versions give false. v2 needs at least three parts, or the indexing below throws.
	/// </summary>
	public static bool Ver1SmallerVer2(string v1,string v2)
	{
		string[] v1List = v1.Split(new char[]{'_'});
		if(v1List.Length < 3) 
		{
			// A v1 with fewer than three parts counts as older than any v2, and v2 is not examined
			// at all.
			return true;
		}
		else
		{
			int v1head = Fun.GetInt(v1List[0]);
			int v1mid = Fun.GetInt(v1List[1]);
			int v1tail = Fun.GetInt(v1List[2]);
            
			v1List = v2.Split(new char[]{'_'});
			int v2head = Fun.GetInt(v1List[0]);
			int v2mid = Fun.GetInt(v1List[1]);
			int v2tail = Fun.GetInt(v1List[2]);

            bool bResult = false;
            // The first field that differs decides the result, from head to mid to tail.
            if(v2head != v1head) bResult = v2head > v1head;
            else if(v2mid != v1mid) bResult = v2mid > v1mid;
            else bResult = v2tail > v1tail;
			
			return bResult;
		}
	}
	
	public static string GetUniqueID()
	{
		string value = string.Empty;
		// The result is "and_" followed by SystemInfo.deviceUniqueIdentifier.
		value += "and_";
		value += SystemInfo.deviceUniqueIdentifier;
		return value;
	}
	
	public static string GetBundleID()
	{
		string value = string.Empty;
		// The prefix depends on worldData.userType. For example, a Facebook user with uId 123
		// gives "FB_123", and a type outside the listed groups gives just the uId. Unlike the
		// difficulty properties, this needs worldData to be non-null.
		if(RuntimeDataManager.worldData.userType == cn.sharesdk.unity3d.PlatformType.WeChat
			|| RuntimeDataManager.worldData.userType == cn.sharesdk.unity3d.PlatformType.WeChatFavorites
			|| RuntimeDataManager.worldData.userType == cn.sharesdk.unity3d.PlatformType.WeChatMoments)
		{
			value += "WX_";
		}
		else if(RuntimeDataManager.worldData.userType == cn.sharesdk.unity3d.PlatformType.Facebook
			|| RuntimeDataManager.worldData.userType == cn.sharesdk.unity3d.PlatformType.FacebookMessenger)
		{
			value += "FB_";
		}
		else if(RuntimeDataManager.worldData.userType == cn.sharesdk.unity3d.PlatformType.Line)
		{
			value += "LINE_";
		}
		else if(RuntimeDataManager.worldData.userType == cn.sharesdk.unity3d.PlatformType.GooglePlus)
		{
			value += "GP_";
		}
		value += RuntimeDataManager.worldData.uId;
		
		return value;
	}

	public static string GetUniqueID_IOS()
	{		
		// This always returns the fixed string "0".
		return "0";
	}
}
