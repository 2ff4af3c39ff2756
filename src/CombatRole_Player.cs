/*
 * Holds the player's combat role: it adds keys, gold, souls and HP potions to CombatRole, each
 * kept as a byte array that MemHelper builds and reads with AttributeItem._byteXor, plus a
 * protection counter that absorbs hits, talent and achievement bonuses, and interaction with zone
 * objects. InitRole resets the counters and, for the main player only, routes PlayerInput to
 * movement and action handling. Talents are applied locally through AdjustByTalentData and on
 * other clients through AdjustByTalentStringNetwork. Both paths end in AdjustByTalentDataByDic,
 * which undoes the previous talent effects before applying the new ones. Every move of the main
 * player runs SetPosition, which finds touched objects and leave zones, updates the pick buttons
 * and tells the master client. Counter changes raise the Event_CombatRolePlayer_* events so
 * listeners can refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dest.Math;

public class CombatRole_Player : CombatRole
{
	//装备管理
	public PlayerInventoryManager inventory;
	//当前激活物件
	private ActiveObject_Base _curActiveObject;
	/// <summary>
	/// Read-only from outside. It changes only through SetCurActiveObject, so enter and exit
	/// callbacks always fire in pairs.
	/// </summary>
	public ActiveObject_Base curActiveObject
	{
		get
		{
			return _curActiveObject;
		}
	}
	
	/// <summary>
	/// Passed to ShowPickItemBTN whenever a pickable item's button is shown.
	/// </summary>
	public bool canSeeSecret = false;
	//当前玩家发型ID
    public int hairId;
    //当前玩家发色
    public Color hairColor;
	
	//当前玩家钥匙数量
	public byte[] key_bytes;
	/// <summary>
	/// Decodes key_bytes on every read, so key_bytes must already be assigned, which InitRole does.
	/// Writes go through AdjustKey or SetKey, which keep the stored value at zero or above.
	/// </summary>
	public int key
	{
		get
		{
			return MemHelper.GetInt (key_bytes, AttributeItem._byteXor);
		}
	}
	//当前玩家金币数量
	public byte[] gold_bytes;
	public int gold
	{
		get
		{
			return MemHelper.GetInt (gold_bytes, AttributeItem._byteXor);
		}
	}
	//当前玩家魂数量
	public byte[] soul_bytes;
	public int soul
	{
		get
		{
			return MemHelper.GetInt (soul_bytes, AttributeItem._byteXor);
		}
	}
	//当前玩家hp药水数量
	public byte[] curhpBottle_bytes;
	public int curHPBottle
	{
		get
		{
			return MemHelper.GetInt (curhpBottle_bytes, AttributeItem._byteXor);
		}
	}
	/// <summary>
	/// Upper bound used when OnSetHPBottle and OnGetHPBottle clamp the current potion amount.
	/// </summary>
	public byte[] maxhpBottle_bytes;
	public int maxHPBottle
	{
		get
		{
			return MemHelper.GetInt (maxhpBottle_bytes, AttributeItem._byteXor);
		}
	}

	//默认开始附带金币
	public int startCoin = 000;
	//默认开始附带武器数量
	public int startWPN = 001;
	//默认开始附带箱子数量
	public int startChest = 001;
	//默认开始附带生命数量
	public int startHeart = 000;
	//默认开始附带背包数量
	public int startItem = 000;
	//在商店中多出道具概率
	public int extrashopChest = 000;
	//在商店中多出道具概率
	public int extrashopItem = 000;
	//多出寻宝显示门的机率
	public int showTreasureExitExtraChance = 000;
	//寻宝入口额外获得灵魂
	public int extrasoul = 000;
	//寻宝入口额外获得金币
	public int extragold = 000;
	//寻宝入口额外免费
	public int nocost = 000;
	//每层开始恢复血量%
	public int hpWhenEnterNewArea = 000;
	//每层开始回复蓝量
	public int mpWhenEnterNewArea = 000;
	//每层开始恰好持有钥匙数量
	public int startKey = 000;
	//开始药水量
	public int startBottle = 60;
	//是否额外开启一个箱子
	public int doubleChest = 000;
	/// <summary>
	/// killCoin, killSoul and frozenBuffCount are not reset by AdjustByTalentDataByDic, unlike the
	/// start and extra values above.
	/// </summary>
	public int killCoin = 000;
	public int killSoul = 000;
	public int frozenBuffCount = 000;
	//携带宠物ID
    public int followPetId = 000;
    //携带宠物
    public CombatRole followPet = null;
	//护盾力量
	public int curProtection = 0;

	//装备武器来源攻击力调整值
	public int shopDiscount = 100;
	/// <summary>
	/// Weapon attack percentages read by atk: 100 leaves attack unchanged and 150 multiplies it by
	/// 1.5. Talents add to them after each reset to 100.
	/// </summary>
	public int wpnadjust_sword = 100;
	public int wpnadjust_twohand = 100;
	public int wpnadjust_bow = 100;
	/// <summary>
	/// Reset to 100 and raised by E_FoodRestore talents; it is not read anywhere in this class.
	/// </summary>
	public int foodrestoreadjust = 100;

	//成就加成属性字典
	public Dictionary<EnumDefine.ENUM_CombatFieldAttrType,float> achievementAttrDic = new Dictionary<EnumDefine.ENUM_CombatFieldAttrType, float>();
	//当前天赋组合字符串
	public string curTalentStr = string.Empty;

	/// <summary>
	/// Net attribute deltas the talents applied, kept so they can be subtracted exactly before the
	/// talents are recomputed.
	/// </summary>
	private Dictionary<EnumDefine.ENUM_CombatFieldAttrType,float> talentAttrDic = new Dictionary<EnumDefine.ENUM_CombatFieldAttrType, float>();
	/// <summary>
	/// Passive id mapped to the total amount added by talents, kept so the same amounts can be
	/// removed on the next recompute.
	/// </summary>
	private Dictionary<int,int> talentPassiveDic = new Dictionary<int, int>();
	// Keys and max potions the talents added since the last SetKey / OnSetMaxHPBottle.
	private int talentKey = 0;
	private int talentHPBottle = 0;
	/// <summary>
	/// Leave zone the player currently stands in. The master client is notified only when this
	/// changes to a different zone or back to null.
	/// </summary>
	CombatField_ZoneItem_Leave curLeaveZone = null;
    
	public event Delegate_CombatRolePlayer_OnAdjustKey Event_CombatRolePlayer_OnAdjustKey;
	public event Delegate_CombatRolePlayer_OnAdjustGold Event_CombatRolePlayer_OnAdjustGold;
	public event Delegate_CombatRolePlayer_OnAdjustSoul Event_CombatRolePlayer_OnAdjustSoul;
	public event Delegate_CombatRolePlayer_OnAdjustHPBottle Event_CombatRolePlayer_OnAdjustHPBottle;
	public event Delegate_CombatRolePlayer_OnAdjustProtection Event_CombatRolePlayer_OnAdjustProtection;

	/// <summary>
	/// Attack is (base + equipment base) × (1 + percent bonus), then scaled by the weapon-family
	/// adjustment. Example: atkBase 10, baseATK 5, atkPer 0.2 gives 18; with a dagger and
	/// wpnadjust_sword 150 it becomes 27. Weapon types not listed in the switch keep the unscaled
	/// value.
	/// </summary>
	public override float atk {
		get
		{
			float _curAtk = (roleAttr.atkBase.current + equipManager.baseATK) * (1f + roleAttr.atkPer.current) ;
			switch(equipManager.weaponData.equipType)
			{
			case EnumDefine.ENUM_EquipType.E_Weapon_Sword:	
			case EnumDefine.ENUM_EquipType.E_Weapon_Spear:
			case EnumDefine.ENUM_EquipType.E_Weapon_Dagger:
				_curAtk *= (float)wpnadjust_sword/100f;
				break;
			case EnumDefine.ENUM_EquipType.E_Weapon_TwoHand:	
			case EnumDefine.ENUM_EquipType.E_Weapon_Hammer:	
			case EnumDefine.ENUM_EquipType.E_Weapon_Shield:			
				_curAtk *= (float)wpnadjust_twohand/100f;
				break;
			case EnumDefine.ENUM_EquipType.E_Weapon_Bow:	
			case EnumDefine.ENUM_EquipType.E_Weapon_Staff:				
				_curAtk *= (float)wpnadjust_bow/100f;
				break;
			}
			return _curAtk;
		}
	}


	[PunRPC]
	public override void InitRoleNetwork (string roleName, int aId, int rId, int aiId, int attrId, int team, int mId, float curHP, int curHPCount, int curMP, int curRage)
	{
		base.InitRoleNetwork (roleName, aId, rId,aiId, attrId, team, mId, curHP, curHPCount, curMP, curRage);
	}

    /// <summary>
    /// The base init runs first, then all counters are reset. Current potions start at 0 and the
    /// maximum starts at Config.BASE_MAXHPBOTTLE.
    /// </summary>
    public override void InitRole(int roleId, int aiId, int attrId, EnumDefine.ENUM_TeamType team, int mId)
    {
		base.InitRole(roleId, aiId, attrId, team, mId);

		key_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		gold_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		soul_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		curhpBottle_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		maxhpBottle_bytes = MemHelper.GetBytes(Config.BASE_MAXHPBOTTLE, AttributeItem._byteXor);
		inventory = new PlayerInventoryManager();   
		// Only the main player takes input. Plain assignment replaces any handler already on
		// PlayerInput, so the last main player initialised owns the input.
		if(CombatFieldInfo.instance.mainPlayer == this)
		{
			PlayerInput.instance.Event_OnUpdateMoveInput = OnUpdateMoveDir;
			PlayerInput.instance.Event_OnClickBTN = OnGetActionOrder;
		}

		// Also raises the protection event with 0, so any listener already attached starts from an
		// empty shield.
		CleanProtection();

		// Keeps the player object alive across scene loads.
		DontDestroyOnLoad(gameObject);
    }

	//清空护盾
	public void CleanProtection()
	{
		curProtection = 0;
		if(Event_CombatRolePlayer_OnAdjustProtection != null)
		{
			Event_CombatRolePlayer_OnAdjustProtection(this, curProtection);
		}
	}
	
	//添加护盾
	public void AddProtection(int value)
	{
		//广播添加护盾特效
		photonView.RPC("AddModelHitImpactEffect", PhotonTargets.All, "Effects/HitImpact/Effect_HitImpact_Shield");
		curProtection += value;
		if(Event_CombatRolePlayer_OnAdjustProtection != null)
		{
			Event_CombatRolePlayer_OnAdjustProtection(this, curProtection);
		}
	}

	public void SetPlayerData(float moveSpeed, string rn)
	{
		baseSpeed = moveSpeed;	
		roleName = rn;
	}
    /// <summary>
    /// Keeps the current hairColor and changes only the style id.
    /// </summary>
    public void SetPlayerHairById(int id) {
        SetPlayerHair(id, hairColor);
    }
    public void SetPlayerHair(int id, Color c)
    {
        hairId = id;
        hairColor = c;
    }

	/// <summary>
	/// Removing the handler before adding it keeps exactly one subscription, however often this
	/// runs. The old bonuses are subtracted first and the current ones applied after, so
	/// achievementAttrDic always equals what is on the role now. Both steps use E_Talent as the
	/// change source.
	/// </summary>
	public void ResetAchievementAttr()
	{
		RuntimeDataManager.achievementData.Event_OnAttrReset -= ResetAchievementAttr;
		RuntimeDataManager.achievementData.Event_OnAttrReset += ResetAchievementAttr;

		//还原之前成就加成
		foreach(KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType,float> kvp in achievementAttrDic)
		{
			// Example: a stored +5 for a type is undone by applying -5 before the new total is
			// added.
			AdjustAttrNetwork(kvp.Key,-kvp.Value,EnumDefine.ENUM_AttrChangeSource.E_Talent);
		}
		achievementAttrDic.Clear();
		
		//计算新成就加成
		foreach(KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType,float> kvp in RuntimeDataManager.achievementData.curAttrDic)
		{
			//属性加成
			EnumDefine.ENUM_CombatFieldAttrType type = kvp.Key;
			float value = kvp.Value;
			AdjustAttrNetwork(type, value, EnumDefine.ENUM_AttrChangeSource.E_Talent);

			//使用成就缓存修改过的属性值
			if(achievementAttrDic.ContainsKey(type))
			{
				achievementAttrDic[type] += value;
			}
			else
			{
				achievementAttrDic.Add(type,value);
			}
		}			
	}

	/// <summary>
	/// Applies the talents locally, then builds a string of "[id:level]" entries for levels above
	/// 0. Example: {3:2, 5:0, 7:1} gives "[3:2][7:1]". The RPC goes to Others only, because this
	/// client has already applied the talents.
	/// </summary>
	public void AdjustByTalentData(RuntimeData_Talent talentData)
	{
		//根据天赋等级字符串计算，当前天赋被动
		AdjustByTalentDataByDic(talentData.talentDic);

		//生成天赋字符串
		curTalentStr = string.Empty;
		foreach(KeyValuePair<int,int> kvp in talentData.talentDic)
		{
			if(kvp.Value > 0)
			{
				curTalentStr += "["+kvp.Key+":"+kvp.Value+"]";
			}
		}

		//广播同步
		photonView.RPC("AdjustByTalentStringNetwork", PhotonTargets.Others, curTalentStr);
	}

	[PunRPC]
	public void AdjustByTalentStringNetwork(string talentStr)
	{
		curTalentStr = talentStr;
		//生成新的根据天赋等级字符串计算，当前天赋被动
		Dictionary<int,int> talentDic = new Dictionary<int, int>();
		// Each piece from SplitStringToStringList is split on ':' and needs at least two parts, or
		// paramA[1] throws IndexOutOfRangeException. Repeated ids are summed.
		string[] paramList = DataUtils.SplitStringToStringList(talentStr);
		for(int i = 0; i < paramList.Length; i++)
		{
			string[] paramA = paramList[i].Split(':');
			
			int key = Fun.GetInt(paramA[0]);
			int value = Fun.GetInt(paramA[1]);
			if(talentDic.ContainsKey(key))
			{
				talentDic[key] += value;
			}
			else
			{
				talentDic.Add(key,value);
			}
		}
		AdjustByTalentDataByDic(talentDic);
	}

	/// <summary>
	/// Runs in three stages: undo everything the previous call applied, restore the default world
	/// values, then apply each talent with level above 0. Calling it twice with the same dictionary
	/// leaves the same state.
	/// </summary>
	private void AdjustByTalentDataByDic(Dictionary<int,int> talentDic)
	{
		//还原之前天赋加成
		foreach(KeyValuePair<EnumDefine.ENUM_CombatFieldAttrType,float> kvp in talentAttrDic)
		{
			AdjustAttrNetwork(kvp.Key,-kvp.Value,EnumDefine.ENUM_AttrChangeSource.E_Talent);
		}
		foreach(KeyValuePair<int,int> kvp in talentPassiveDic)
		{
			passiveManager.RemovePassive(kvp.Key, kvp.Value, false);
		}
		// Only the owner sends the key removal. The RPC goes to All, so every client's key count
		// changes exactly once.
		if(photonView.isMine && talentKey != 0)
			photonView.RPC("AdjustKeyNetwork",PhotonTargets.All, -talentKey);
		// Removes the potion capacity the talents gave last time. OnAdjustMaxHPBottle then
		// re-clamps the current potions to the lower maximum.
		OnAdjustMaxHPBottle(-talentHPBottle);
		talentKey = 0;
		talentHPBottle = 0;
		
		//还原世界参数设置，初始属性默认值。
		startCoin = 0;
		startWPN = 1;
		startChest = 1;
		startHeart = 0;
		startItem = 0;
		extrashopItem = 0;
		extrashopChest = 0;
		shopDiscount = 100;
		showTreasureExitExtraChance = 0;
		wpnadjust_sword = 100;
		wpnadjust_twohand = 100;
		wpnadjust_bow = 100;
		foodrestoreadjust = 100;
		extrasoul = 0;
		extragold = 0;
		nocost = 0;
		hpWhenEnterNewArea = 0;
		mpWhenEnterNewArea = 0;
		startKey = 1;
		startBottle = Config.BASE_MAXHPBOTTLE;
		doubleChest = 0;

		talentAttrDic.Clear();
		talentPassiveDic.Clear();
		foreach(KeyValuePair<int,int> kvp in talentDic)
		{
			int talentLevel = kvp.Value;
			if(talentLevel > 0)
			{
				// The map item's result is used without a null check; only the talent item is
				// checked.
				StaticData_TalentMapItem newTalentMapItem = StaticDataManager.talentMapLib.GetTalentMapById(kvp.Key);
				StaticData_TalentItem newTalentItem = StaticDataManager.talentLib.GetTalentById(newTalentMapItem.talentId);
				if(newTalentItem != null)
				{
					//计算当前叠加层数，不得超过当前堆栈最大值
					int curStack = Mathf.Clamp(talentLevel, 0, newTalentItem.talentMaxStack);
					
					switch(newTalentItem.talentType)
					{
					// param1 holds "AttrTypeName:amount" entries. Enum.Parse throws on a name that
					// is not an ENUM_CombatFieldAttrType member. The amount is multiplied by the
					// stack, so 0.05 at 3 stacks adds 0.15.
					case EnumDefine.ENUM_TalentType.E_AttrChange:
					{
						string[] paramList = DataUtils.SplitStringToStringList(newTalentItem.param1);
						for(int i = 0; i < paramList.Length; i++)
						{
							string[] paramA = paramList[i].Split(':');

							EnumDefine.ENUM_CombatFieldAttrType type = (EnumDefine.ENUM_CombatFieldAttrType)System.Enum.Parse(typeof(EnumDefine.ENUM_CombatFieldAttrType), paramA[0]);
							float value = Fun.GetFloat(paramA[1]) * curStack;
							AdjustAttrNetwork(type, value, EnumDefine.ENUM_AttrChangeSource.E_Talent);
							
							//使用成就缓存修改过的属性值
							if(talentAttrDic.ContainsKey(type))
							{
								talentAttrDic[type] += value;
							}
							else
							{
								talentAttrDic.Add(type,value);
							}
						}
					}
						break;
					// Entries are "passiveId:amount" with whole numbers. The scaled amount is
					// added to the passive and recorded so RemovePassive can take it back later.
					case EnumDefine.ENUM_TalentType.E_AddPassive:
					{
						string[] paramList = DataUtils.SplitStringToStringList(newTalentItem.param1);
						for(int i = 0; i < paramList.Length; i++)
						{
							string[] paramA = paramList[i].Split(':');

							int type = Fun.GetInt(paramA[0]);
							int value = Fun.GetInt(paramA[1]) * curStack;

							passiveManager.AddPassiveById(type, value, false);
							
							//使用成就缓存修改过的属性值
							if(talentPassiveDic.ContainsKey(type))
							{
								talentPassiveDic[type] += value;
							}
							else
							{
								talentPassiveDic.Add(type,value);
							}
						}
					}
						break;
					// Each entry names an ENUM_WorldParamType and adds value × stack to the
					// matching field. Types not handled by the switch are parsed and then ignored.
					case EnumDefine.ENUM_TalentType.E_WorldParam:
					{
						string[] paramList = DataUtils.SplitStringToStringList(newTalentItem.param1);
						for(int i = 0;  i < paramList.Length; i++)
						{
							string[] paramA = paramList[i].Split(':');
							EnumDefine.ENUM_WorldParamType tParamType = (EnumDefine.ENUM_WorldParamType)System.Enum.Parse(typeof(EnumDefine.ENUM_WorldParamType), paramA[0]);
							int value = Fun.GetInt(paramA[1]);
							switch(tParamType)
							{
							case EnumDefine.ENUM_WorldParamType.E_StartCoin:
								startCoin += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_StartWPN:
								startWPN += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_StartChest:
								startChest += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_ExtraShopChest:
								extrashopChest += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_TreasureExitHint:	
								showTreasureExitExtraChance += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_Discount:	
								shopDiscount += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_ATKAdjust_Sword:
								wpnadjust_sword += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_ATKAdjust_Twohand:
								wpnadjust_twohand += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_ATKAdjust_Bow:
								wpnadjust_bow += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_FoodRestore:
								foodrestoreadjust += value * curStack;
								break;	
							case EnumDefine.ENUM_WorldParamType.E_ExtraSoul:
								extrasoul += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_ExtraGold:
								extragold += value * curStack;
								break;	
							case EnumDefine.ENUM_WorldParamType.E_NoCost:
								nocost += value * curStack;
								break;	
							case EnumDefine.ENUM_WorldParamType.E_HPWhenEnterNewArea:
								hpWhenEnterNewArea += value * curStack;
								break;	
							case EnumDefine.ENUM_WorldParamType.E_MPWhenEnterNewArea:
								mpWhenEnterNewArea += value * curStack;
								break;
							// Grants keys right away and records them in talentKey so the next
							// recompute can take them back. Only the owner sends the RPC.
							case EnumDefine.ENUM_WorldParamType.E_HasKey:
								//当前拥有钥匙，暂时为进入新区域时的数量
								talentKey += value * curStack;
								if(photonView.isMine)
									photonView.RPC("AdjustKeyNetwork",PhotonTargets.All, value * curStack);
								break;	
							case EnumDefine.ENUM_WorldParamType.E_StartKey:
								startKey += value * curStack;
								break;	
							// Raises both the maximum and talentHPBottle. OnAdjustMaxHPBottle
							// keeps the current potion amount unchanged, clamped to the new
							// maximum.
							case EnumDefine.ENUM_WorldParamType.E_HPBottle:
								talentHPBottle += value * curStack;
								OnAdjustMaxHPBottle(value * curStack);
								break;	
							case EnumDefine.ENUM_WorldParamType.E_OneMoreChest:
								doubleChest += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_ShopItem:	
								extrashopItem += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_StartHeart:	
								startHeart += value * curStack;
								break;
							case EnumDefine.ENUM_WorldParamType.E_StartItem:	
								startItem += value * curStack;
								break;
							}
						}
					}
						break;
					}
				}
			}
		}
	}

    /// <summary>
    /// Sets an absolute count by zeroing and then adding. Clearing talentKey means the next talent
    /// recompute will not subtract keys granted before this call.
    /// </summary>
    public void SetKey(int value)
    {
		key_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		talentKey = 0;
        AdjustKey(value);
    }

    public void SetGold(int value)
    {
		gold_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
        AdjustGold(value);
    }

    /// <summary>
    /// Passes updateSoul false, so setting the total is never reported to combatFieldData as a soul
    /// gain.
    /// </summary>
    public void SetSoul(int value)
    {
        Debug.Log("Set Soule : " + value);
		soul_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
        AdjustSoul(value, false);
    }

    public void SetHairStyleById(int id, Color c)
    {
        modelManager.SetHairStyle(id, c);
    }

	/// <summary>
	/// Only E_BtnClick objects get range callbacks. Exit fires on the old object before the field
	/// changes, and enter fires on the new one after.
	/// </summary>
	private void SetCurActiveObject(ActiveObject_Base value)
	{
		if(curActiveObject == value)
			return;

		if(curActiveObject != null && curActiveObject.actionType == ActiveObject_Base.Enum_ActiveActionType.E_BtnClick)
		{
			curActiveObject.OnPlayerExitRange();
		}
		_curActiveObject = value;
		if(curActiveObject != null && curActiveObject.actionType == ActiveObject_Base.Enum_ActiveActionType.E_BtnClick)
		{
			curActiveObject.OnPlayerEnterRange();
		}
	}

	/// <summary>
	/// Detection runs only for the locally owned, living main player with a model. Other roles just
	/// take the base position update.
	/// </summary>
	protected override void SetPosition(Vector3 value)
	{
		base.SetPosition(value);

		if(modelManager == null)
			return;

		if(photonView.isMine == false)
			return;
		
		if(isDie == true)
		   return;

		//判断是否为玩家
		if(this != CombatFieldInfo.instance.mainPlayer)
			return;

		//计算盒子
		modelManager.RecalculateBodyBox(true, true, false);
		// Stays null when nothing is touched, so the SetCurActiveObject call below then clears the
		// previous object.
		ActiveObject_Base tActiveObject = null;
		//计算触发事件
		if(CombatFieldInfo.instance.curZone != null)
		{
			// Walks from the end so RemoveAt on null entries does not skip the next element.
			for(int i = CombatFieldInfo.instance.curZone.activeObjectList.Count - 1; i >= 0; i--)
			{
				if(CombatFieldInfo.instance.curZone.activeObjectList[i] == null)
				{
					CombatFieldInfo.instance.curZone.activeObjectList.RemoveAt(i);
				}
				else
				{
					if(CombatFieldInfo.instance.curZone.activeObjectList[i].isActive == false)
						continue;

					//重新算箱子BOX
					CombatFieldInfo.instance.curZone.activeObjectList[i].modelManager.RecalculateBodyBox(true, true);
					//计算人物BOX大小——先将人物身体大小的BOX与环境事件对象进行碰撞计算，有结果后才算视觉位置的BOX
					bool tSizeHit = Intersection.TestBox2Box2(ref modelManager.bodySize.bodyBox, ref CombatFieldInfo.instance.curZone.activeObjectList[i].modelManager.bodySize.bodyBox);
					if(tSizeHit == true)
					{
						//计算人物BOX与环境事件对象碰撞计算
						bool tBoxHit = Intersection.TestBox2Box2(ref modelManager.bodyBox.bodyBox, ref CombatFieldInfo.instance.curZone.activeObjectList[i].modelManager.bodyBox.bodyBox);
						if(tBoxHit == true)
						{
							// Step-on objects fire immediately and the scan continues. The first
							// other object hit, counting from the end, becomes the candidate and
							// stops the scan, so objects earlier in the list are not tested on
							// that move.
							if(CombatFieldInfo.instance.curZone.activeObjectList[i].actionType == ActiveObject_Base.Enum_ActiveActionType.E_StepOn)
							{
								CombatFieldInfo.instance.curZone.activeObjectList[i].OnRoleActive(this);
							}
							else
							{
								tActiveObject = CombatFieldInfo.instance.curZone.activeObjectList[i];
								break;
							}
						}
					}
				}
			}
		}
		SetCurActiveObject(tActiveObject);
		tActiveObject = null;
		
		// Picks which button or hint to show for the current object.
		if(curActiveObject == null)
		{	
			UIManager.instance.combatfieldPanel.inputPanel.HidePickBTN();
		}
		else if(curActiveObject is LootItem_Equipment)
		{	
			LootItem_Equipment tClickObject = curActiveObject as LootItem_Equipment;
			UIManager.instance.combatfieldPanel.inputPanel.ShowPickEquipmentBTN(curActiveObject.modelManager.topPoint.position, tClickObject.itemData, tClickObject.enchant);
		}
		else if(curActiveObject is LootItem)
		{
			LootItem tClickObject = curActiveObject as LootItem;
			UIManager.instance.combatfieldPanel.inputPanel.ShowPickItemBTN(curActiveObject.modelManager.topPoint.position, tClickObject.itemData, canSeeSecret);
		}
		else if(curActiveObject is ActiveObject_SingleItem)
		{
			StaticData_LootItem tItemData = (curActiveObject as ActiveObject_SingleItem).itemData;
			// A single item shows the equipment button for weapons and armour, passing its param,
			// and the item button for anything else.
			if(tItemData.itemType == EnumDefine.ENUM_ItemType.E_EquipWPN || tItemData.itemType == EnumDefine.ENUM_ItemType.E_EquipArmor)
			{
				UIManager.instance.combatfieldPanel.inputPanel.ShowPickEquipmentBTN(curActiveObject.modelManager.topPoint.position, tItemData, (curActiveObject as ActiveObject_SingleItem).param);
			}
			else
			{
				UIManager.instance.combatfieldPanel.inputPanel.ShowPickItemBTN(curActiveObject.modelManager.topPoint.position, tItemData, canSeeSecret);
			}
		}
		else if(curActiveObject is ActiveObject_Locker)
		{
			UIManager.instance.combatfieldPanel.inputPanel.ShowLocker(curActiveObject.modelManager.topPoint.position, CombatFieldInfo.instance.mainPlayer.key);
		}
		else
		{
			UIManager.instance.combatfieldPanel.inputPanel.ShowActiveHint(curActiveObject.modelManager.topPoint.position, curActiveObject, curActiveObject.isShowHint);
		}

		// Leave-zone tracking runs only while the zone is active, input is enabled and the player
		// is alive.
		if(CombatFieldInfo.instance.curZone != null && CombatFieldInfo.instance.curZone.isActive && PlayerInput.canGetInput == true && !isDie)
		{
			//计算跳出事件
			bool isHasLeave = false;

			for(int i = 0; i < CombatFieldInfo.instance.curZone.zoneData.leaveZoneList.Count; i++)
			{
				// If several leave zones contain the position, each different one is reported in
				// list order and the last stays current.
				if(CombatFieldInfo.instance.curZone.zoneData.leaveZoneList[i].IsInZone(position))
				{
					isHasLeave = true;
					if(curLeaveZone != CombatFieldInfo.instance.curZone.zoneData.leaveZoneList[i])
					{
						curLeaveZone = CombatFieldInfo.instance.curZone.zoneData.leaveZoneList[i];
						MultiPlay_Logic.instance.photonView.RPC("Master_OnPlayerMoveIntoLeaveZone", PhotonTargets.MasterClient, curLeaveZone.entranceIdx);
					}
				}
			}
			// Tells the master client once when the player has left every leave zone.
			if(!isHasLeave && curLeaveZone != null)
			{
				MultiPlay_Logic.instance.photonView.RPC("Master_OnPlayerLeaveLeaveZone", PhotonTargets.MasterClient, curLeaveZone.entranceIdx);
				curLeaveZone = null;
			}
		}
	}

	/// <summary>
	/// Undoes the canBeHit change made by OnPlayerMoveOut or OnMoveInTreausreZone once the move-in
	/// has finished.
	/// </summary>
	public void OnPlayerMoveInFinished()
	{
		roleStatus.canBeHit.RestoreStatus();
	}

	/// <summary>
	/// Stops movement carried over from the previous zone. The heal is a percentage of max HP:
	/// curMaxHP 200 with hpWhenEnterNewArea 15 heals 30, sent to all clients as an E_Heal damage
	/// entry.
	/// </summary>
	public void OnMainPlayerEnterNewZone()
	{
		curMoveDir = Vector2.zero;
		//区域恢复生命
		if(hpWhenEnterNewArea > 0)
		{
			DMGResult.ENUM_DMG_Type tDMGResultType = DMGResult.ENUM_DMG_Type.E_Melee;
			float dValue = 0;

			tDMGResultType = DMGResult.ENUM_DMG_Type.E_Heal;
			dValue = roleAttr.curMaxHP * hpWhenEnterNewArea / 100f;
			
			photonView.RPC("TakeDamageNetwork",PhotonTargets.All, dValue, DMGResult.Enum_DMG_HitType.E_Hit, tDMGResultType, Vector2.zero, true);	
		}
		//区域恢复蓝量
		if(mpWhenEnterNewArea > 0)
		{
			photonView.RPC("AddMPNetwork", PhotonTargets.All, mpWhenEnterNewArea);
		}
	}

	/// <summary>
	/// Input and hits are disabled before the zone handles the exit. curZone must be non-null here,
	/// and curLeaveZone is passed as it stands.
	/// </summary>
	public void OnPlayerMoveOut()
	{
		PlayerInput.DisableInput();
		roleStatus.canBeHit.curStatus = false;
		CombatFieldInfo.instance.curZone.OnPlayerMoveOut(curLeaveZone);
		if (Application.loadedLevelName.Contains("MainHome"))
		{
			TalkingDataUtils.SendData_ExitHall();
		}
	}

	/// <summary>
	/// Uses curLeaveZone.nextZone, so it must be called while the player stands in a leave zone.
	/// Input comes back in OnMoveInTreasureZoneFinsihed when SetCurZone completes.
	/// </summary>
	public void OnMoveInTreausreZone()
	{	
		roleStatus.canBeHit.curStatus = false;
		GameStarter.instance.OnFoundTreasure();
        CombatFieldInfo.instance.SetCurZone(curLeaveZone.nextZone, curLeaveZone.entranceIdx, false, OnMoveInTreasureZoneFinsihed);
	}
	
	public void OnMoveInTreasureZoneFinsihed()
	{
		UIManager.instance.ShowUI_CombatField();
		PlayerInput.EnableInput();
	}

	protected override void Update()
	{
		base.Update();	
		
		// Editor-only debug key: deals damage equal to full max HP to the locally owned player.
		if(Application.isEditor && photonView.isMine && Input.GetKeyDown(KeyCode.F11))
		{
			TakeDamage(-roleAttr.maxHP.current, DMGResult.Enum_DMG_HitType.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.zero);
		}

		// Pushes the cooldown fraction of each action to its button. Actions without a matching
		// case, such as ACTION_ACTION1, are skipped.
		if(CombatFieldInfo.instance.mainPlayer.Equals(this))
		{
			for(int i = 0; i < roleStateMachine.actionStates.Count; i++)
			{
				float cooldownPer = roleStateMachine.actionStates[i].GetCurrentCooldownPercent();
                UI_Controller_Input_Key tKey = null;
                switch (roleStateMachine.actionStates[i].actionName)
                {
                    case "ACTION_ACTION2":
                        tKey = UIManager.instance.combatfieldPanel.inputPanel.action2BTNKey;
                        break;
                    case "ACTION_ACTION3":
                        tKey = UIManager.instance.combatfieldPanel.inputPanel.action3BTNKey;
                        break;
                    case "ACTION_MOVEACTION":
                        tKey = UIManager.instance.combatfieldPanel.inputPanel.moveActionBTNKey;
                        break;
                }

                if (tKey != null)
                {
                    tKey.OnUpdateCooldown(cooldownPer);
                }
			}
		}	
	}

	/// <summary>
	/// Jump and evade act only on key down. The action names are forwarded with both key down and
	/// key up, and only while canAttack is true.
	/// </summary>
	public override void OnGetActionOrder(string aName, bool isKeyDown)
	{
		if(aName == "ACTION_JUMP" && roleStatus.canJump.curStatus)
		{
			if(isKeyDown)
				roleStateMachine.ChangeState(roleStateMachine.jumpState);
		}
		else if(aName == "ACTION_EVADE")
		{
			if(isKeyDown)
				roleStateMachine.ChangeState(roleStateMachine.evadeState);
		}
		else if(aName == "ACTION_ACTION1"
		     || aName == "ACTION_ACTION2"
			 || aName == "ACTION_ACTION3"
			 || aName == "ACTION_MOVEACTION"
		     || aName == "ACTION_SKILL"
			 || aName == "ACTION_USEHPBOTTLE")
		{	
			if(roleStatus.canAttack.curStatus)
			{
				roleStateMachine.ExecuteActionState(aName, isKeyDown);
			}
		}
        else if (aName == "ACTION_PICK" && isKeyDown && roleStatus.canAttack.curStatus)
        {
            // canAttack is cleared before the pick animation starts. The actual pickup happens in
            // ActionEvent_PickInteractiveItem at the animation's keyframe.
            roleStatus.canAttack.curStatus = false;
            roleStateMachine.ExecuteAnyAnimActionState(modelManager.aniManager.animPickItem, string.Empty);
        }
	}

	//用于动画关键帧拾取主动事件使用
	public void ActionEvent_PickInteractiveItem()
	{
		if(curActiveObject != null && curActiveObject.isActive == true)
		{
			curActiveObject.OnRoleActive(this);
			UIManager.instance.combatfieldPanel.inputPanel.HidePickBTN();
			// Runs detection again at the same spot so the next object or button appears without
			// the player moving.
			SetPosition(position);// 为了重新计算构件环境的Get
		}
	}

	[PunRPC]
	public void AdjustGoldNetwork(int value)
	{
		AdjustGold(value);
	}
	
	[PunRPC]
	public void AdjustSoulNetwork(int value)
	{
		AdjustSoul(value);
	}

	[PunRPC]
	public void AdjustKeyNetwork(int value)
	{
		AdjustKey(value);
	}

	/// <summary>
	/// Changes gold on each receiving client, then spawns the gather effect and a "+ value" text at
	/// the head point.
	/// </summary>
	[PunRPC]
	public void AddGoldNetwork(int itemId, int value)
	{
		AdjustGold(value);

		StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
		UIManager.instance.combatfieldPanel.SpawnResouceGatherAtPos(lootItemData, modelManager.topPoint.position, this);

		UIManager.instance.combatfieldPanel.SpawnGoldTxtAtPos("+ " + value, modelManager.topPoint.position);
	}

	/// <summary>
	/// Only plays the gather effect; the soul count is not changed.
	/// </summary>
	[PunRPC]
	public void AddExtraSoulNetwork(int itemId)
	{
		StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
		UIManager.instance.combatfieldPanel.SpawnResouceGatherAtPos(lootItemData, modelManager.topPoint.position, this);
		
	}

	[PunRPC]
	public void AddSoulNetwork(int itemId, int value)
	{
		AdjustSoul(value);
		
		StaticData_LootItem lootItemData = StaticDataManager.lootItemLib.GetLootItemById(itemId);
		UIManager.instance.combatfieldPanel.SpawnResouceGatherAtPos(lootItemData, modelManager.topPoint.position, this);
		
		UIManager.instance.combatfieldPanel.SpawnSoulTxtAtPos("+ " + value, modelManager.topPoint.position);
	}


	/// <summary>
	/// Results below zero are clamped to 0: with 2 keys, AdjustKey(-5) leaves 0. The event fires
	/// even when the value did not change.
	/// </summary>
	public void AdjustKey(int value)
	{
		MemHelper.Add(ref key_bytes, value, AttributeItem._byteXor);
		if(key < 0)
			key_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		//调用KEY改变事件
		if(Event_CombatRolePlayer_OnAdjustKey != null)
		{
			Event_CombatRolePlayer_OnAdjustKey(this, key);
		}
	}

	public void AdjustGold(int value)
	{
		MemHelper.Add(ref gold_bytes, value, AttributeItem._byteXor);
		if(gold < 0)
			gold_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		//调用GOLD改变事件
		if(Event_CombatRolePlayer_OnAdjustGold != null)
		{
			Event_CombatRolePlayer_OnAdjustGold(this, gold);
		}
	}
	
	/// <summary>
	/// Clamped at 0 like keys. Only positive gains by the main player with updateSoul set are
	/// reported to combatFieldData.
	/// </summary>
	public void AdjustSoul(int value, bool updateSoul = true)
	{
		MemHelper.Add(ref soul_bytes, value, AttributeItem._byteXor);
		
		if(soul < 0)
			soul_bytes = MemHelper.GetBytes(0, AttributeItem._byteXor);
		//调用Soul改变事件
		if(Event_CombatRolePlayer_OnAdjustSoul != null)
		{
			Event_CombatRolePlayer_OnAdjustSoul(this, soul);
		}

		if(this == CombatFieldInfo.instance.mainPlayer && updateSoul && value > 0)
		{
		    RuntimeDataManager.combatFieldData.OnMainplayerGetSoul(value);
		}
	}


	/// <summary>
	/// Scans passives from last to first and uses the first unused revive item. Example: maxHP 200
	/// with reviveHPPer 60 gives a debuff of ceil(200 × 40 / 100) = 80, stored in combatFieldData
	/// and applied after revival. The achievement handler is unsubscribed whether or not a revive
	/// happens.
	/// </summary>
	public override void OnRoleDieFinished()
	{
		bool ret = false;
		//寻找具有复活符的物品
		for(int i = passiveManager.passiveList.Count - 1; i >= 0; i--)
		{
			if(passiveManager.passiveList[i] is RolePassiveItem_Revive && !(passiveManager.passiveList[i] as RolePassiveItem_Revive).isUsedRevive)
			{
				ret = true;
				(passiveManager.passiveList[i] as RolePassiveItem_Revive).SetIsUsed();
				RuntimeDataManager.combatFieldData.isRevived = true;
				//设置下一次复活debuff					
				int curReviveHPPer = (passiveManager.passiveList[i] as RolePassiveItem_Revive).reviveHPPer; //恢复百分比
				int debuffCount = Mathf.CeilToInt(roleAttr.maxHP.current * (100 - curReviveHPPer)/100f);	//debuff血量值
				RuntimeDataManager.combatFieldData.reviveDebuffCount = debuffCount; 	//下一次生效血量debuff值
				StartCoroutine(OnReviveDelay(debuffCount)); 		//复活
				break;
			}
		}
		
		if(!ret && this == CombatFieldInfo.instance.mainPlayer)
		{
			UIManager.instance.combatfieldPanel.ShowFailedPanel();
		}

		//删除成就事件
		RuntimeDataManager.achievementData.Event_OnAttrReset -= ResetAchievementAttr;
	}

	/// <summary>
	/// Revives without a debuff.
	/// </summary>
	public void Player_AD_Revive()
	{
		StartCoroutine(OnReviveDelay(0));
	}

	//复活
	private IEnumerator OnReviveDelay(int debuffCount)
	{
		yield return new WaitForSeconds(0.5f);
		
		UIManager.instance.combatfieldPanel.bloodFrameGO.SetActive(false);
		ExecuteAnyAnimActionStateNetwork("Revive", string.Empty);
		
		roleAttr.AdjustHP(roleAttr.curMaxHP + 1f, true);

		if(debuffCount > 0)
		{
			OnSetReviveDebuff(debuffCount);
		}

		//设置无敌
		roleStatus.canBeHit.curStatus = false;

		//无敌时间
		yield return new WaitForSeconds(1f); //0.5 + 1 (1.5秒无敌时间)
		CombatFieldUtils.AddBuff(this, this, Config.BUFF_UNHITABLE, 1);

		//如果是角斗场则将无敌进化为永恒无敌buff
		if(RuntimeDataManager.combatFieldData.combatFieldType == EnumDefine.ENUM_CombatFieldType.E_ArenaTower)
		{
			RemoveBuffByIdNetwork(2999999);
			AddBuffNetwork(2999999, (int)roleAttr.curMaxHP - 1);
			roleAttr.AdjustHP(roleAttr.curMaxHP, true);

            CleanProtection();
            AddProtection(2);

		}
	}
	
	public void OnSetReviveDebuff(int debuffCount)
	{
		CombatFieldUtils.AddBuff(this, this, Config.BUFF_REVIVEDEBUFF, debuffCount);
	}

	/// <summary>
	/// Changes the maximum by a delta, then re-clamps the current amount. Example: max 5 and
	/// current 5 with -2 leaves max 3 and current 3.
	/// </summary>
	public void OnAdjustMaxHPBottle(int value)
	{
        MemHelper.Add(ref maxhpBottle_bytes, value, AttributeItem._byteXor);
        OnSetHPBottle(curHPBottle);
	}

	/// <summary>
	/// Sets an absolute maximum by adding the difference: from 3 to 6 adds 3. Clearing
	/// talentHPBottle means a later talent recompute will not remove capacity granted before this
	/// call.
	/// </summary>
	public void OnSetMaxHPBottle(int value)
	{
        int lastValue = MemHelper.GetInt(maxhpBottle_bytes, AttributeItem._byteXor);
        int curValue = value;
		talentHPBottle = 0;
		
        MemHelper.Add(ref maxhpBottle_bytes, (curValue - lastValue), AttributeItem._byteXor);
		OnSetHPBottle(curHPBottle);
	}
	
	/// <summary>
	/// Sets an absolute amount clamped to [0, maxHPBottle], written as a delta through
	/// MemHelper.Add.
	/// </summary>
	public void OnSetHPBottle(int value)
	{
        int lastValue = MemHelper.GetInt(curhpBottle_bytes, AttributeItem._byteXor);
        int curValue = Mathf.Clamp(value, 0, maxHPBottle);
		
        MemHelper.Add(ref curhpBottle_bytes, curValue - lastValue, AttributeItem._byteXor);

		if(Event_CombatRolePlayer_OnAdjustHPBottle != null)
		{
			Event_CombatRolePlayer_OnAdjustHPBottle(this,curHPBottle, maxHPBottle);
		}
	}

	[PunRPC]
	public void OnGetHPBottleNetwork(int value)
	{
		OnGetHPBottle(value);
	}

	/// <summary>
	/// Relative change clamped to [0, maxHPBottle]. Example: 8 of 10 plus 5 gives 10.
	/// </summary>
	public void OnGetHPBottle(int value)
	{
        int lastValue = MemHelper.GetInt(curhpBottle_bytes, AttributeItem._byteXor);
        int curValue = Mathf.Clamp(lastValue + value, 0, maxHPBottle);
		
        MemHelper.Add(ref curhpBottle_bytes, curValue - lastValue, AttributeItem._byteXor);
		
		if(Event_CombatRolePlayer_OnAdjustHPBottle != null)
		{
			Event_CombatRolePlayer_OnAdjustHPBottle(this,curHPBottle, maxHPBottle);
		}
	}

	/// <summary>
	/// One potion unit heals one HP. Example: curMaxHP 250, curHP 245 and 10 potions: 25 is capped
	/// to 10 by the stock, then to 5 by the missing HP, so 5 HP are healed and 5 potions used.
	/// </summary>
	public void OnUseHPBottle()
	{
		//每次恢复10% 
		int hpUseValue = Mathf.CeilToInt(roleAttr.curMaxHP * 0.1f);
		//不超过当前药剂量
		int tUpdateBottle = Mathf.Min(hpUseValue, curHPBottle);
		//防止药剂过多超出最大血量
		tUpdateBottle = Mathf.Min(Mathf.CeilToInt(roleAttr.curMaxHP) - Mathf.CeilToInt(roleAttr.curHP), tUpdateBottle);
		//有这里主机直接扣血，可以避免漏帧产生的同步问题
		TakeDamage(tUpdateBottle, DMGResult.Enum_DMG_HitType.E_Hit, DMGResult.ENUM_DMG_Type.E_Heal, Vector2.zero);
		
		OnGetHPBottle(-tUpdateBottle);

		MultiPlay_Logic.instance.photonView.RPC("OnNetwork_PlayAudio", PhotonTargets.All, "SFX/SFX_UseItem_potion_01");
	}

	/// <summary>
	/// Removes every subscriber to the potion event at once.
	/// </summary>
	public void CleanHPBottleEvent()
	{
		Event_CombatRolePlayer_OnAdjustHPBottle = null;
	}

	[PunRPC]
	public void AddInventoryItemNetwork(int itemId)
	{
		inventory.AddItem(itemId,1);
	}

    /// <summary>
    /// Binds the main player's input buttons to the new skill. ACTION3 passes false as the third
    /// argument, unlike the other buttons.
    /// </summary>
    protected override void AddNewSkill(StaticData_SkillItem skillData, float lastSkillTime)
    {
        base.AddNewSkill(skillData, lastSkillTime);

        if (CombatFieldInfo.instance.mainPlayer.Equals(this))
        {
            switch (skillData.actionName)
            {
                case "ACTION_ACTION1":
                    UIManager.instance.combatfieldPanel.inputPanel.mainBTNKey.UpdateInputKeyForAction(this, skillData, true, true);
                    break;
                case "ACTION_ACTION2":
                    UIManager.instance.combatfieldPanel.inputPanel.action2BTNKey.UpdateInputKeyForAction(this, skillData, true, true);
                    break;
                case "ACTION_ACTION3":
                    UIManager.instance.combatfieldPanel.inputPanel.action3BTNKey.UpdateInputKeyForAction(this, skillData, false, true);
                    break;
                case "ACTION_MOVEACTION":
                    UIManager.instance.combatfieldPanel.inputPanel.moveActionBTNKey.UpdateInputKeyForAction(this, skillData, true, true);
                    break;
            }
        }
    }

	/// <summary>
	/// Negative values are damage; value &gt;= 0 never touches the shield. One charge absorbs a
	/// whole hit of any size, except for blocked, missed, parried or dodged hits and while the role
	/// cannot take damage or be hit.
	/// </summary>
	public override void TakeDamage(float value, DMGResult.Enum_DMG_HitType hitType, DMGResult.ENUM_DMG_Type dmgType, Vector2 hitDir, bool isTriggerBehit = true, bool showDamageTxt = true, bool showHealEffect = true)
	{
		//计算护盾
		bool ret = false;
		if(curProtection > 0)
			ret = true;
		
		//格挡时不抵抗扛抵挡
		if(isBlockHit(hitDir))
		{
			ret = false;
		}
			
		//miss、parry、block时不产生护盾
		if(hitType == DMGResult.Enum_DMG_HitType.E_Miss
		   || hitType == DMGResult.Enum_DMG_HitType.E_Parry
		   || hitType == DMGResult.Enum_DMG_HitType.E_Block 
		   || hitType == DMGResult.Enum_DMG_HitType.E_Dodge)
		{
			ret = false;
		}

		//不能受到伤害、不能被攻击的状态不触发或扣掉护盾
		if(!roleStatus.canTakeDamage.curStatus || !roleStatus.canBeHit.curStatus)
		{
			ret = false;
		}

        if (value >= 0)
        {
            ret = false;
        }
		
		//触发护盾减掉伤害，扣除护盾、清理伤害
		if(ret == true)
		{
			value = 0;
			// Flags the hit as cleared for the base TakeDamage, together with the frame it
			// happened on.
			_isCleanDamage = true;
			_cleanDamageFrame = Time.frameCount;

			AddProtection(-1);
		}

		base.TakeDamage(value, hitType, dmgType, hitDir, isTriggerBehit, showDamageTxt, showHealEffect);
		
		//计算屏幕周边血渍
		if(this == CombatFieldInfo.instance.mainPlayer)
		{
			// Shows the blood frame while the main player is below 30% of max HP.
			float hpInPer = roleAttr.curHP/roleAttr.curMaxHP;
			UIManager.instance.combatfieldPanel.bloodFrameGO.SetActive(hpInPer < 0.3f);
		}
	}

	public override void OnHitRoles(List<CombatRole> hRoles, float skillAdjust)
	{
		base.OnHitRoles(hRoles, skillAdjust);

		//镜头震动
		if(this == CombatFieldInfo.instance.mainPlayer && hRoles.Count > 0)
		{
			CameraManager.instance.effectControl.HitRoleScale();
		}

		//计算匕首专精回怒
		if(equipManager != null && equipManager.weaponData.equipType == EnumDefine.ENUM_EquipType.E_Weapon_Dagger 
		   && roleStateMachine.CurrentState is State_Action && (roleStateMachine.CurrentState as State_Action).actionName != "ACTION_MOVEACTION")
		{
			AddRageNetwork(hRoles.Count);
		}
	}

	public override void OnKillRole(CombatRole role)
	{
		base.OnKillRole(role);

		if(this == CombatFieldInfo.instance.mainPlayer)
		{
			RuntimeDataManager.combatFieldData.OnPlayerKillRole(role.roleId);
		}
	}	
	
	/// <summary>
	/// Listener signatures: each receives the player and the new value after clamping.
	/// </summary>
	public delegate void Delegate_CombatRolePlayer_OnAdjustKey(CombatRole_Player role,int curKey);
	public delegate void Delegate_CombatRolePlayer_OnAdjustGold(CombatRole_Player role,int curGold);
	public delegate void Delegate_CombatRolePlayer_OnAdjustSoul(CombatRole_Player role,int curSoul);
	public delegate void Delegate_CombatRolePlayer_OnAdjustHPBottle(CombatRole_Player role, int curValue, int maxValue);
	public delegate void Delegate_CombatRolePlayer_OnAdjustProtection(CombatRole_Player role, int curProtection);
}
