/*
 * One timed buff on a role. OnAddBuff applies its lasting effect, UpdateBuff counts life down and
 * fires periodic damage, and OnRemoveBuff reverses the effect using the same value. Add and remove
 * must therefore be paired.
 */
using UnityEngine;

public class RoleBuffItem
{
	public CombatRole owner;
	public StaticData_BuffItem buffData;
	public int value;
	public float curLife;
	float tickTimer;

	public RoleBuffItem(CombatRole o, StaticData_BuffItem data, int v)
	{
		owner = o;
		buffData = data;
		value = v;
		curLife = data.buffDuration;
	}

	public bool isFinished
	{
		// A duration of zero or less never expires, so the buff stays until it is removed.
		get { return buffData.buffDuration > 0f && curLife <= 0f; }
	}

	public void OnAddBuff()
	{
		switch (buffData.buffType)
		{
		case EnumDefine.ENUM_CombatFieldBuffType.E_Unhitable:
			owner.roleStatus.canBeHit.curStatus = false;
			break;
		case EnumDefine.ENUM_CombatFieldBuffType.E_ReviveDebuff:
			owner.roleAttr.AdjustMaxHPDebuff(value);
			break;
		}
	}

	public void UpdateBuff(float dt)
	{
		curLife -= dt;
		if (buffData.buffTick <= 0)
			return;
		tickTimer += dt;
		// At most one tick fires per update and any excess carries over; with tick 1.0, a timer of
		// 1.3 fires once and keeps 0.3.
		if (tickTimer >= buffData.buffTick)
		{
			tickTimer -= buffData.buffTick;
			OnTickBuff();
		}
	}

	// Damage-over-time buffs hurt by their value (times param1 when set) each tick.
	void OnTickBuff()
	{
		DMGResult.ENUM_DMG_Type dmgType;
		switch (buffData.buffType)
		{
		case EnumDefine.ENUM_CombatFieldBuffType.E_Fire: dmgType = DMGResult.ENUM_DMG_Type.E_Fire; break;
		case EnumDefine.ENUM_CombatFieldBuffType.E_Poison: dmgType = DMGResult.ENUM_DMG_Type.E_Poison; break;
		default: return;
		}
		float dmg = value * (string.IsNullOrEmpty(buffData.param1) ? 1f : Fun.GetFloat(buffData.param1));
		// Damage is passed as a negative amount; value 3 with param1 "2" passes -6.
		owner.TakeDamage(-dmg, DMGResult.Enum_DMG_HitType.E_Hit, dmgType, Vector2.zero, false);
	}

	public void OnRemoveBuff()
	{
		switch (buffData.buffType)
		{
		case EnumDefine.ENUM_CombatFieldBuffType.E_Unhitable:
			owner.roleStatus.canBeHit.RestoreStatus();
			break;
		case EnumDefine.ENUM_CombatFieldBuffType.E_ReviveDebuff:
			owner.roleAttr.AdjustMaxHPDebuff(-value);
			break;
		}
	}
}
