/*
 * Handles two skeleton mage animation events: one fires a three-projectile spread, and the other
 * summons a single role near the mage at a random active spot. Unlike the king and the slime, it
 * keeps no list of the roles it summons.
 */
using UnityEngine;
using System.Collections;

using Enum_DMGResult_HitType = DMGResult.Enum_DMG_HitType;
using Enum_DMGResult_Type = DMGResult.ENUM_DMG_Type;
using Enum_ZoneData_Type = ZoneData.EnumZoneType;
using Enum_HitMovementType = EnumDefine.ENUM_HitMovementType;

public class SkillListener_SkeletonMage_Elite : BaseSkillListener
{
	public SkillListener_SkeletonMage_Elite()
	{
	}
	
	public override void SetOwner (CombatRole_ModelManager o)
	{
		base.SetOwner (o);
		
		eventDicNoParam.Add ("OnHit_Mage_Attack1", OnHit_Mage_Attack1);
		eventDicNoParam.Add ("OnHit_Mage_Attack2", OnHit_Mage_Attack2);
	}
	
	public void OnHit_Mage_Attack1 ()
	{
		Skill_CreateProjectile (1f, 90501002, true);
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Shoot");
		
		// The two extra shots mirror each other in y, starting at ±0.2 and aiming at ±1.2, on
		// either side of the default shot.
		Hashtable param = new Hashtable ();
		param.Add ("StartOffset", "1:0.2");
		param.Add ("TargetOffset", "7:1.2");
		Skill_CreateProjectile (1f, 90501002, true, param);
		
		param = new Hashtable ();
		param.Add ("StartOffset", "1:-0.2");
		param.Add ("TargetOffset", "7:-1.2");
		Skill_CreateProjectile (1f, 90501002, true, param);
	}
	
	public void OnHit_Mage_Attack2 ()
	{
		// Each axis offset is an integer from -2 to 1, redrawn until the zone reports the spot
		// active.
		Vector2 targetPos = new Vector2 (roleOwner.x, roleOwner.y) + new Vector2 (Random.Range (-2, 2), Random.Range (-2, 2));
		while (!CombatFieldInfo.instance.curZone.IsActiveAtPos (targetPos))
		{
			targetPos = new Vector2 (roleOwner.x, roleOwner.y) + new Vector2 (Random.Range (-2, 2), Random.Range (-2, 2));
		}
		
		Skill_SpawnRole (502006, 20202004, 1010, 102, new Vector3 (targetPos.x, targetPos.y, targetPos.y), roleOwner.teamType);
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Jump");
	}
}
