/*
 * Computes the damage a melee role or a projectile deals to a target role and returns it in a
 * pooled result object. Each calculation takes a result from a shared static list and marks it in
 * use. It fills the result only when attacker and defender are on different teams. For a same-team
 * call the freshly reset result comes back, which reads as a melee miss of zero. Callers hand the
 * result to RecycleDamageResult when done; otherwise GetAResult finds no free entry and adds a new
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageCalculator
{
	/// <summary>
	/// Pool shared by all calculations; entries are never removed, only flagged free or in use.
	/// </summary>
	static public List<DMGResult> dmgResultList = new List<DMGResult>();
	public DamageCalculator ()
	{}
	
	// 角色普通受击: =100*(1-0.01*DEF)
    public static DMGResult CalculateDMG( CombatRole atk, CombatRole def, float skillAdjust, bool isCrit )
	{
        DMGResult result = GetAResult();
        // Reset inside GetAResult clears isInUse, so it must be set again here before returning.
        result.isInUse = true;

        if (atk.teamType != def.teamType)
        {
            result.hitType = DMGResult.Enum_DMG_HitType.E_Hit;
            //calculate damage
            float tempResult = atk.atk;
            tempResult *= skillAdjust;// skill multiplier

            if (isCrit)
            {
                result.hitType = DMGResult.Enum_DMG_HitType.E_Crit;
                tempResult *= atk.roleAttr.critBonus.current;
            }

            // Effective defense is base times (1 + percent) plus equipment defense; for example 20
            // × 1.5 + 10 gives 40.
            float tempDef = def.roleAttr.defBase.current * (1 + def.roleAttr.defPer.current);
            tempDef += def.equipManager.baseDef;
            // Damage is scaled by (100 − DEF)/100, clamped at zero; attack 50 × skill 2 = 100
            // against DEF 40 gives 60, and DEF 100 or more gives 0.
            tempResult *= (Mathf.Max(0, 100 - tempDef) / 100);
            tempResult = Mathf.FloorToInt(tempResult);
            // Floor first, then raise to at least 1, so a hit that is not a miss always does
            // damage.
            tempResult = Mathf.Max(1, tempResult);

            // The miss check comes last and overrides both a crit and the minimum of 1.
            if (def.roleAttr.isMiss)
            {
                result.hitType = DMGResult.Enum_DMG_HitType.E_Miss;
                tempResult = 0;
            }

            result.damageValue = tempResult;
            result.damageType = DMGResult.ENUM_DMG_Type.E_Melee;
        }  
		return result;
	}
	public static DMGResult CalculateDMG( BaseProjectile atk, CombatRole def, float skillAdjust, bool isCrit, bool isIgnoreDEF = false )
	{
        DMGResult result = GetAResult();
        result.isInUse = true;
        if ( atk.teamType != def.teamType )
        {
            result.hitType = DMGResult.Enum_DMG_HitType.E_Hit;

            //calculate damage
            float tempResult = atk.baseATK;
            tempResult *= skillAdjust; // skill multiplier

            if ( isCrit )
            {
                result.hitType = DMGResult.Enum_DMG_HitType.E_Crit;
                tempResult *= atk.critBonus;
            }
            // With isIgnoreDEF the floor and the minimum of 1 are skipped too, so the value can be
            // fractional or below 1.
            if ( !isIgnoreDEF )
            {
                float tempDef = def.roleAttr.defBase.current * (1 + def.roleAttr.defPer.current);
                tempDef += def.equipManager.baseDef;
                tempResult *= (Mathf.Max(0, 100 - tempDef) / 100);
                tempResult = Mathf.FloorToInt(tempResult);
                tempResult = Mathf.Max(1, tempResult);
            }

            if (def.roleAttr.isMiss)
            {
                result.hitType = DMGResult.Enum_DMG_HitType.E_Miss;
                tempResult = 0;
            }

            result.damageValue = tempResult;
            // Damage type comes from the projectile's data instead of being fixed to melee.
            result.damageType = atk.projData.dmgType;
        }
        return result;
	}
    public static void RecycleDamageResult(DMGResult result)
    {
        result.isInUse = false;
    }
    /// <summary>
    /// Linear scan returns the first free entry, reset, or appends a new one when all are in use.
    /// </summary>
    public static DMGResult GetAResult()
    {
        for (int i = 0; i < dmgResultList.Count; ++i)
        {
            if (dmgResultList[i].isInUse == false)
            {
                dmgResultList[i].Reset();
                return dmgResultList[i];
            }
        }

        DMGResult result = new DMGResult();
        result.Reset();
        dmgResultList.Add(result);
        return result;
    }
}
public class DMGResult
{
    public bool isInUse;
    public float damageValue;
    public enum Enum_DMG_HitType
    {
        NONE,
        E_Hit,
        E_Miss,
        E_Crit,
        E_Parry,
        E_Block,
        E_Dodge,
        MAX
    }
    public enum ENUM_DMG_Type
    {
        E_Melee,
        E_Heal,
        E_Fire,
        E_Poison,
        E_Electirc,
        E_Ice,
        E_Dark,
    }
    public Enum_DMG_HitType hitType;
    public ENUM_DMG_Type damageType;

    public DMGResult()
    {
    }

    public void Reset()
    {
        isInUse = false;
        damageValue = 0;
        // A reset result defaults to a miss, so an unfilled result reports no hit.
        hitType = Enum_DMG_HitType.E_Miss;
        damageType = ENUM_DMG_Type.E_Melee;
    }
}
