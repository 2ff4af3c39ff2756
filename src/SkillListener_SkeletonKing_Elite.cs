/*
 * Runs the skeleton king's attacks from named animation events. SetOwner maps each event name to a
 * handler, and the handlers deal hits, fire projectiles, play sounds and summon skeletons.
 * summonRoleList holds the summoned skeletons: the summon handler adds to it, each minion's death
 * removes its entry, and the owner's death hits every live entry. In the Attack08 charge,
 * FollowPlayer creates targetPosMark and sets isMoveTarPosMask, Update drags the owner and the
 * mark toward the target while both are set, StopMove clears the flag, and HideTargetPos returns
 * the mark to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Enum_DMGResult_HitType = DMGResult.Enum_DMG_HitType;
using Enum_DMGResult_Type = DMGResult.ENUM_DMG_Type;
using Enum_ZoneData_Type = ZoneData.EnumZoneType;
using Enum_HitMovementType = EnumDefine.ENUM_HitMovementType;

public class SkillListener_SkeletonKing_Elite : BaseSkillListener
{
	private GameObject targetPosMark;
	
	private bool isMoveTarPosMask;
	
	/// <summary>
	/// Holds the GameObjects of the summons; an entry compares equal to null once Unity has
	/// destroyed it, so each loop over the list checks for that.
	/// </summary>
	private List<GameObject> summonRoleList = new List<GameObject>();
	
	public SkillListener_SkeletonKing_Elite()
	{
	}
	
	public override void SetOwner (CombatRole_ModelManager o)
	{
		base.SetOwner (o);
		
		eventDicNoParam.Add ("OnPlayAttackSFX", OnPlayAttackSFX);
		eventDicNoParam.Add ("OnPlayStepSFX", OnPlayStepSFX);
		
		eventDicNoParam.Add ("OnHit_Attack01_1", OnHit_Attack01_1);
		eventDicNoParam.Add ("OnHit_Attack01_2", OnHit_Attack01_2);
		eventDicNoParam.Add ("OnHit_Attack01_3", OnHit_Attack01_3);
		
		eventDicNoParam.Add ("OnHit_Attack02_1", OnHit_Attack02_1);
		
		eventDicNoParam.Add ("OnHit_Attack07_1", OnHit_Attack07_1);
		
		eventDicNoParam.Add ("OnSummonSkeleton", OnSummonSkeleton);
		
		eventDicNoParam.Add ("OnHit_Attack08_FollowPlayer", OnHit_Attack08_FollowPlayer);
		eventDicNoParam.Add ("OnHit_Attack08_1", OnHit_Attack08_1);
		eventDicNoParam.Add ("OnHit_Attack08_StopMove", OnHit_Attack08_StopMove);
		
		eventDicNoParam.Add ("HideTargetPos", HideTargetPos);
        
        roleOwner.Event_OnDie += OnOwnerDie;
	}
	
	public void OnPlayAttackSFX ()
	{
		Skill_DoPlayAudio ("SFX/SFX_Enemy_Skeleton_Attack01");
	}
	
	public void OnPlayStepSFX ()
	{
		Skill_DoPlayAudio ("SFX/SFX_Step_Player_Dirt_Loud");
	    Skill_PlayerSceneEffect("Effects/Dust/Effect_Dust_01", roleOwner.positionV2, 0f, 1f);
	}
	
	public override void DiposeSkillListener ()
	{
		base.DiposeSkillListener ();
		
		// Unsubscribes from each summon that still exists, so a later minion death no longer calls
		// back into this listener.
		for (int i = summonRoleList.Count - 1; i >= 0; --i)
        {
            if (summonRoleList[i] != null)
            {
                summonRoleList[i].GetComponent<CombatRole>().Event_OnDie -= OnSummonedRoleDie;
            }
        }
        summonRoleList.Clear();
        
        // Removing a handler that OnOwnerDie already removed does nothing for a C# event, so
        // either order of owner death and disposal works.
        roleOwner.Event_OnDie -= OnOwnerDie;
	}
	
	public void OnHit_Attack01_1 ()
	{
		Skill_HitFly (1f, 3f, new Vector2 (10, 0), Enum_HitMovementType.E_BothPositive);
		
		Skill_PlayHitEffect ("Effects/HitImpact/Effect_HitImpact_03");
    	Skill_PlayAudio ("SFX/SFX_WPN_Swing_Medium");
    	Skill_PlayAudio ("SFX/SFX_WPN_Hit_Sword", true);
	}
	
	public void OnHit_Attack01_2 ()
	{
		Skill_HitFly (1f, 3f, new Vector2 (10, 0), Enum_HitMovementType.E_BothPositive);
		
		Skill_PlayHitEffect ("Effects/HitImpact/Effect_HitImpact_03");
    	Skill_PlayAudio ("SFX/SFX_WPN_Swing_Medium");
    	Skill_PlayAudio ("SFX/SFX_WPN_Hit_Sword", true);
	}
	
	public void OnHit_Attack01_3 ()
	{
		Skill_HitFly (1f, 3f, new Vector2 (10, 0), Enum_HitMovementType.E_BothPositive);
		
		Skill_PlayHitEffect ("Effects/HitImpact/Effect_HitImpact_03");
    	Skill_PlayAudio ("SFX/SFX_WPN_Swing_Medium");
    	Skill_PlayAudio ("SFX/SFX_WPN_Hit_Sword", true);
	}
	
	public void OnHit_Attack02_1 ()
	{
		Skill_HitFly (1f, 3f, new Vector2 (10, 0), Enum_HitMovementType.E_BothPositive);
		
		Skill_PlayHitEffect ("Effects/HitImpact/Effect_HitImpact_03");
    	Skill_PlayAudio ("SFX/SFX_WPN_Swing_Medium");
    	Skill_PlayAudio ("SFX/SFX_WPN_Hit_Sword", true);
        Skill_CameraEffect_Shake();
		
		// The first projectile uses its default offsets. Each of the seven after it sets a
		// TargetOffset five times as far along its StartOffset's x:y direction, e.g. -1:0 to -5:0.
		Skill_CreateProjectile (1f, 90198101, true);
		Hashtable param = new Hashtable ();
		
		param.Add ("StartOffset", "-1:0");
		param.Add ("TargetOffset", "-5:0");
		Skill_CreateProjectile (1f, 90198101, true, param);
		
		param = new Hashtable ();
		param.Add ("StartOffset", "0:-1");
		param.Add ("TargetOffset", "0:-5");
		Skill_CreateProjectile (1f, 90198101, true, param);
		
		param = new Hashtable ();
		param.Add ("StartOffset", "0:1");
		param.Add ("TargetOffset", "0:5");
		Skill_CreateProjectile (1f, 90198101, true, param);
		
		param = new Hashtable ();
		param.Add ("StartOffset", "1:1");
		param.Add ("TargetOffset", "5:5");
		Skill_CreateProjectile (1f, 90198101, true, param);
		
		param = new Hashtable ();
		param.Add ("StartOffset", "-1:-1");
		param.Add ("TargetOffset", "-5:-5");
		Skill_CreateProjectile (1f, 90198101, true, param);
		
		param = new Hashtable ();
		param.Add ("StartOffset", "1:-1");
		param.Add ("TargetOffset", "5:-5");
		Skill_CreateProjectile (1f, 90198101, true, param);
		
		param = new Hashtable ();
		param.Add ("StartOffset", "-1:1");
		param.Add ("TargetOffset", "-5:5");
		Skill_CreateProjectile (1f, 90198101, true, param);
	}
	
	public void OnHit_Attack07_1 ()
	{
		Skill_CreateProjectileTrackingTarget (1f, 90101007, true);
	}
	
	public void OnSummonSkeleton ()
	{
		// Fills toward a cap of 12 summons, at most 4 per cast. With 10 alive, curCount is 2, so
		// two skeletons spawn and the loop at the end fires the other 2 as projectiles. With 12
		// alive, all 4 are projectiles.
		int curCount = 12 - summonRoleList.Count;
		if (curCount > 4) curCount = 4;
		for (int i = 0; i < curCount; i++)
		{
			// Integer Random.Range excludes its upper bound, so each axis offset is -2, -1, 0 or
			// 1. The spot is redrawn until the zone reports it active.
			Vector2 targetPos = new Vector2 (roleOwner.x, roleOwner.y) + new Vector2 (Random.Range (-2, 2), Random.Range (-2, 2));
			while (!CombatFieldInfo.instance.curZone.IsActiveAtPos (targetPos))
			{
				targetPos = new Vector2 (roleOwner.x, roleOwner.y) + new Vector2 (Random.Range (-2, 2), Random.Range (-2, 2));
			}
			
			int unitId = 501001;
			int roleId = 20201001;
			int aiId = 1004;
			
			// roll runs from 0 to 9. Values 0-1 (20%) and 2-3 (20%) pick the two alternate unit
			// and role ids, and 4-9 (60%) keep the defaults. aiId is the same in every case.
			int roll = Random.Range (0, 10);
			if (roll < 2)
			{
				unitId = 501002;
				roleId = 20201002;
			}
			else if (roll < 4)
			{
				unitId = 501011;
				roleId = 20201003;
			}
			
			CombatRole role = Skill_SpawnRole (unitId, roleId, aiId, 102, new Vector3 (targetPos.x, targetPos.y, targetPos.y), roleOwner.teamType);
			role.Event_OnDie += OnSummonedRoleDie;
			
			summonRoleList.Add (role.gameObject);
			
			role.roleStateMachine.ExecuteAnyAnimActionState ("Spawn");
			role.aiManager.targetRole = roleOwner.aiManager.targetRole;
            role.aiManager.ResetRecheckRange(float.PositiveInfinity);
		}
		
		for (int j = 0; j < 4 - curCount; j++)
		{
			Skill_CreateProjectile (1f, 90101008, true, null, Random.Range (0f, 1f));
		}
	}
	
	private void OnSummonedRoleDie (CombatRole role, Vector2 hitDir)
	{
		// Walks backward so that RemoveAt never shifts an index still to be visited. It prunes
		// destroyed entries on the way, and stops at the dying minion after unsubscribing from it.
		for (int i = summonRoleList.Count - 1; i >= 0; --i)
        {
            if (summonRoleList[i] == null)
            {
                summonRoleList.RemoveAt(i);
            }
            else if (summonRoleList[i] == role.gameObject)
            {
                role.Event_OnDie -= OnSummonedRoleDie;
                summonRoleList.RemoveAt(i);
                return;
            }
        }
	}
	
	private void OnOwnerDie (CombatRole role, Vector2 hitDir)
	{
		// Unsubscribing first means this handler runs at most once.
		roleOwner.Event_OnDie -= OnOwnerDie;
		
		// Each live summon is passed minus its max HP plus one, e.g. -201 for a max HP of 200. If
		// that fires OnSummonedRoleDie, that handler removes only entries at index i or above, so
		// this downward walk stays in range.
		for (int i = summonRoleList.Count - 1; i >= 0; --i)
        {
			if (summonRoleList[i] != null)
			{
				summonRoleList[i].GetComponent<CombatRole>().TakeDamage (
                -(summonRoleList[i].GetComponent<CombatRole>().roleAttr.curMaxHP + 1f),
                Enum_DMGResult_HitType.E_Hit,
                Enum_DMGResult_Type.E_Melee,
                Vector3.zero
                 );
			}
		}
	}
	
	public void OnHit_Attack08_FollowPlayer ()
	{
		targetPosMark = ObjectPool.instance.GetObjectByResPath ("Utils/ProjectileTargetPosMark").gameObject;
		targetPosMark.RemoveFromDontDestroyOnLoad ();
		targetPosMark.transform.position = new Vector3 (roleOwner.x, roleOwner.y, roleOwner.y);
		targetPosMark.transform.localScale = new Vector3 (5.1f, 2f, 1f);
		
		isMoveTarPosMask = true;
		
		// Hooking the action's exit returns the mark when the action ends, not only when the
		// HideTargetPos animation event fires.
		if (roleOwner.roleStateMachine.CurrentState is State_Action)
		{
			(roleOwner.roleStateMachine.CurrentState as State_Action).Event_OnExitAction += HideTargetPos;
		}
		
		Skill_CreateProjectile (0f, 90199104, false);
	}
	
	public void OnHit_Attack08_StopMove ()
	{
		isMoveTarPosMask = false;
	}
	
	public void HideTargetPos ()
	{
		(roleOwner.roleStateMachine.CurrentState as State_Action).Event_OnExitAction -= HideTargetPos;
		// Both the animation event and the action exit can reach this method. Setting
		// targetPosMark to null makes the second call skip the recycle and stops Update.
		if (targetPosMark != null)
		{
			Transform parent = targetPosMark.transform.parent;
			ObjectPool.instance.RecycleObject (targetPosMark.transform);
			targetPosMark = null;
			
			Destroy (parent.gameObject);
		}
	}
	
	void Update ()
	{
		// Each frame the owner moves toward its target at 5 units per second of
		// TimeManager.deltaTime, and the mark stays under it. With a deltaTime of 0.02 the step is
		// 0.1. Within 0.2 of the target, nothing moves.
		if (targetPosMark != null && roleOwner.aiManager.targetRole != null && isMoveTarPosMask)
		{
			Vector2 tarPos = new Vector2 (roleOwner.aiManager.targetRole.x, roleOwner.aiManager.targetRole.y);
			Vector2 pos = new Vector2 (roleOwner.x, roleOwner.y);
			Vector2 dir = (tarPos - pos).normalized;
			
			if (Vector2.Distance (tarPos, pos) > 0.2f)
			{
				Vector2 moveTargetPos = pos + dir * TimeManager.deltaTime * 5f;
				roleOwner.position = new Vector3 (moveTargetPos.x, moveTargetPos.y, moveTargetPos.y);
				targetPosMark.transform.position = new Vector3 (moveTargetPos.x, moveTargetPos.y, moveTargetPos.y);
			}
		}
	}
	
	public void OnHit_Attack08_1 ()
	{
		// Like the Attack01 hits but with the SideDepart movement type, plus a larger dust effect,
		// a huge camera shake and the same projectile that FollowPlayer fires.
		Skill_HitFly (1f, 3f, new Vector2 (10, 0), Enum_HitMovementType.E_SideDepart);
		
		Skill_PlayHitEffect ("Effects/HitImpact/Effect_HitImpact_03");
    	Skill_PlayAudio ("SFX/SFX_WPN_Swing_Medium");
    	Skill_PlayAudio ("SFX/SFX_WPN_Hit_Sword", true);
    	
    	Skill_PlayerSceneEffect ("Effects/Dust/Effect_Dust_01_5x", roleOwner.positionV2, 0f, 5f);
     
        Skill_CameraEffect_ShakeHuge();
		
		Skill_CreateProjectile (0f, 90199104, false);
	}
}
