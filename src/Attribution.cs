/*
 * Holds a combat role's stats and its pools (HP, lives, MP, shield, rage), and raises an event
 * whenever a pool changes so listeners can follow. Each stat is an AttributeItem whose base comes
 * from the role's table row, scaled up for enemies, and whose adjustments arrive through
 * AdjustAttr. Every pool setter clamps to its range before firing its event.
 */
using UnityEngine;

public class Attribution
{
	public delegate void Delegate_Attribution_OnHPChanged(float curHP, float maxHP);
	public delegate void Delegate_Attribution_OnHPCountChanged(int curCount, int maxCount);
	public delegate void Delegate_Attribution_OnMPChanged(int curMP, int maxMP);
	public delegate void Delegate_Attribution_OnRageChanged(int curRage, int maxRage);

	public event Delegate_Attribution_OnHPChanged Event_OnHPChanged;
	public event Delegate_Attribution_OnHPCountChanged Event_OnHPCountChanged;
	public event Delegate_Attribution_OnMPChanged Event_OnMPChanged;
	public event Delegate_Attribution_OnRageChanged Event_OnRageChanged;

	public CombatRole owner;

	public AttributeItem maxHP = new AttributeItem();
	public AttributeItem atkBase = new AttributeItem();
	public AttributeItem atkPer = new AttributeItem();
	public AttributeItem defBase = new AttributeItem();
	public AttributeItem defPer = new AttributeItem();
	public AttributeItem crit = new AttributeItem();
	public AttributeItem critBonus = new AttributeItem(1.5f);
	public AttributeItem atkSpeed = new AttributeItem(100f);
	public AttributeItem moveSpeed = new AttributeItem();
	public AttributeItem cooldown = new AttributeItem();

	public float curHP;
	public int curHPCount = 1;
	public int maxHPCount = 1;
	public int curMP;
	public int maxMP = 5;
	public int curShield;
	public int curRage;
	public int maxRage = 100;
	public int maxHPDebuff;
	public bool isMiss;

	public float curMaxHP
	{
		// Debuffs lower the cap, but it never falls below 1; for example max 100 with debuff 120
		// gives 1.
		get { return Mathf.Max(1f, maxHP.current - maxHPDebuff); }
	}

	public Attribution(CombatRole role, StaticData_RoleAttrItem data)
	{
		owner = role;
		if (data != null)
		{
			bool isEnemy = role.teamType == EnumDefine.ENUM_TeamType.E_Enemy;
			maxHP.baseValue = data.maxHP * (isEnemy ? Config.ATTRADJUST_HP : 1f);
			atkBase.baseValue = data.atk * (isEnemy ? Config.ATTRADJUST_ATK : 1f);
			defBase.baseValue = data.def;
			crit.baseValue = data.crit;
			// The table value is a percent on top of 1, so 50 gives 1.5; zero or less keeps the
			// default 1.5.
			if (data.critBonus > 0)
				critBonus.baseValue = 1f + data.critBonus / 100f;
		}
		// Roles start at full effective HP.
		curHP = curMaxHP;
	}

	public void AdjustAttr(EnumDefine.ENUM_CombatFieldAttrType type, float value)
	{
		switch (type)
		{
		case EnumDefine.ENUM_CombatFieldAttrType.E_MoveSpeed: moveSpeed.Adjust(value); break;
		// Re-applying HP with a zero change trims curHP to a lowered cap and refires the HP event;
		// on a dead role it does nothing because it is not forced.
		case EnumDefine.ENUM_CombatFieldAttrType.E_MaxHPValue: maxHP.Adjust(value); AdjustHP(0f, false); break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK: atkBase.Adjust(value); break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_BaseDEF: defBase.Adjust(value); break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_Crit: crit.Adjust(value); break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_CritBonus: critBonus.Adjust(value); break;
		case EnumDefine.ENUM_CombatFieldAttrType.E_Cooldown: cooldown.Adjust(value); break;
		}
	}

	public void AdjustMaxHPDebuff(int value)
	{
		maxHPDebuff += value;
		// Forced so that the clamp to the new cap and the HP event run even when the role is dead.
		AdjustHP(0f, true);
	}

	// A forced heal on a dead role brings it back.
	public void AdjustHP(float value, bool isForce)
	{
		// Without force, a dead role ignores heals and damage alike.
		if (owner.isDie && !isForce)
			return;
		SetCurHP(curHP + value);
		if (owner.isDie && curHP > 0)
			owner.isDie = false;
	}

	public void SetCurHP(float value)
	{
		curHP = Mathf.Clamp(value, 0f, curMaxHP);
		if (Event_OnHPChanged != null)
			Event_OnHPChanged(curHP, curMaxHP);
	}

	public void AdjustHPCount(int value)
	{
		// Lives clamp to 0..maxHPCount; for example 1 of 1 plus 1 stays 1.
		curHPCount = Mathf.Clamp(curHPCount + value, 0, maxHPCount);
		if (Event_OnHPCountChanged != null)
			Event_OnHPCountChanged(curHPCount, maxHPCount);
	}

	public void AdjustMP(int value)
	{
		SetCurMP(curMP + value);
	}

	public void SetCurMP(int value)
	{
		curMP = Mathf.Clamp(value, 0, maxMP);
		if (Event_OnMPChanged != null)
			Event_OnMPChanged(curMP, maxMP);
	}

	public void SetCurShield(int value)
	{
		// Shield only has a floor at 0, and no event fires for it.
		curShield = Mathf.Max(0, value);
	}

	public void AdjustRage(int value)
	{
		SetCurRage(curRage + value);
	}

	public void SetCurRage(int value)
	{
		// Clamped to 0..maxRage (100 by default) before listeners hear of it.
		curRage = Mathf.Clamp(value, 0, maxRage);
		if (Event_OnRageChanged != null)
			Event_OnRageChanged(curRage, maxRage);
	}
}
