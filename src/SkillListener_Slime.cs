/*
 * Handles animation events for the ordinary slime and the slime king: jumps, projectile volleys, a
 * spinning attack and summoned slimes. SetOwner maps each event name to a handler. summonRoleList
 * is filled by SpawnSlime, pruned when a summon dies, and its live entries are hit when the owner
 * dies, as in the skeleton king listener. curProjId carries state from RotateStart across
 * RotateHit calls, and isMoveUp carries state from skill1_7_Jump to skill1_7_StartMove, so each
 * pair must fire in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Enum_DMGResult_HitType = DMGResult.Enum_DMG_HitType;
using Enum_DMGResult_Type = DMGResult.ENUM_DMG_Type;
using Enum_ZoneData_Type = ZoneData.EnumZoneType;
using Enum_HitMovementType = EnumDefine.ENUM_HitMovementType;

public class SkillListener_Slime : BaseSkillListener
{
	private GameObject targetPosMark;
	
	/// <summary>
	/// Counts RotateHit calls since the last RotateStart, which resets it to 0.
	/// </summary>
	private int curProjId;
	
	/// <summary>
	/// True when skill1_7_Jump started in the lower half (y at most 2.76), so StartMove then goes
	/// up.
	/// </summary>
	private bool isMoveUp;
	
	private List<GameObject> summonRoleList = new List<GameObject>();
	
	public SkillListener_Slime()
	{
	}
	
	public override void SetOwner (CombatRole_ModelManager o)
	{
		base.SetOwner (o);
		
		eventDicNoParam.Add ("OnHit_attack01", OnHit_attack01);
		eventDicNoParam.Add ("StartJump", StartJump);
		
		//SlimeKing
		eventDicNoParam.Add ("OnHit_SlimeKing_attack1_1", OnHit_SlimeKing_attack1_1);
		eventDicNoParam.Add ("OnHit_SlimeKing_SpawnSlime", OnHit_SlimeKing_SpawnSlime);
		eventDicNoParam.Add ("OnHit_SlimeKing_attack1_2", OnHit_SlimeKing_attack1_2);
		eventDicNoParam.Add ("OnHit_SlimeKing_SpawnBomb", OnHit_SlimeKing_SpawnBomb);
		eventDicNoParam.Add ("OnHit_SlimeKing_ShowTargetPos", OnHit_SlimeKing_ShowTargetPos);
		eventDicNoParam.Add ("OnHit_SlimeKing_HideTargetPos", OnHit_SlimeKing_HideTargetPos);
		eventDicNoParam.Add ("OnHit_SlimeKing_sklll1_6_1", OnHit_SlimeKing_sklll1_6_1);
		eventDicNoParam.Add ("OnHit_SlimeKing_RotateStart", OnHit_SlimeKing_RotateStart);
		eventDicNoParam.Add ("OnHit_SlimeKing_RotateHit", OnHit_SlimeKing_RotateHit);
		eventDicNoParam.Add ("OnHit_SlimeKing_skill1_7_Jump", OnHit_SlimeKing_skill1_7_Jump);
		eventDicNoParam.Add ("OnHit_SlimeKing_skill1_7_StartMove", OnHit_SlimeKing_skill1_7_StartMove);
		eventDicNoParam.Add ("OnHit_SlimeKing_skill1_7", OnHit_SlimeKing_skill1_7);

        roleOwner.Event_OnDie += OnOwnerDie;
	}
	
	public void StartJump ()
	{
		// Without a target there is nothing to jump toward, so no move and no sound happen.
		if (roleOwner.aiManager.targetRole == null)
		{
			return;
		}
		
		Vector2 targetPos = new Vector2 (roleOwner.aiManager.targetRole.x, roleOwner.aiManager.targetRole.y);
		// Picks a spot at combat distance on the owner's side of the target. With distanceCombat.x
		// at 2 and width at 1, the x offset is between 1 and 3, positive when the owner is right
		// of the target. The y offset comes from the matching y and height range.
		targetPos.x += Random.Range (roleOwner.aiManager.aiData.distanceCombat.x - roleOwner.aiManager.aiData.distanceCombat.width,
		                             roleOwner.aiManager.aiData.distanceCombat.x + roleOwner.aiManager.aiData.distanceCombat.width)
					* (roleOwner.x > roleOwner.aiManager.targetRole.x ? 1 : -1);
		targetPos.y += Random.Range (roleOwner.aiManager.aiData.distanceCombat.y - roleOwner.aiManager.aiData.distanceCombat.height,
		                             roleOwner.aiManager.aiData.distanceCombat.y + roleOwner.aiManager.aiData.distanceCombat.height);
		
		Vector2 pos = new Vector2 (roleOwner.x, roleOwner.y);
		Vector2 dir = (targetPos - pos).normalized;
		
		// The jump covers at most 1.5 units: a spot 4 units away yields a 1.5-unit tween toward it
		// over about 0.27 seconds. If the spot equals the owner's position, the direction
		// normalizes to zero and the owner does not move.
		Vector2 targetRealPos = pos + dir * Mathf.Min (Vector2.Distance (targetPos, pos), 1.5f);
		
		roleOwner.roleMovement.UpdateFacing (new Vector2 (roleOwner.aiManager.targetRole.x, roleOwner.aiManager.targetRole.y) - pos);
		roleOwner.roleMovement.TweenTo (targetRealPos - pos, 0.26666668f);
		
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Jump");
	}

	public void OnHit_attack01 ()
	{
		Skill_CreateProjectile (1f, 90501003, true);
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Shoot");
	}
	
	public void OnHit_SlimeKing_attack1_1 ()
	{
		Skill_CreateProjectile (1f, 90502001, true);
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Shoot");
	}
	
	public void OnHit_SlimeKing_attack1_2 ()
	{
		Skill_CreateProjectile (1f, 90502007, true);
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Shoot");
	}
	
	public void OnHit_SlimeKing_SpawnBomb ()
	{
		for (int i = 0; i < 6; i ++)
		{
			Skill_CreateProjectile (1f, 90502006, true, null, 1f, i * 0.12f);
		}
	}
	
	public void OnHit_SlimeKing_ShowTargetPos ()
	{
		targetPosMark = ObjectPool.instance.GetObjectByResPath ("Utils/ProjectileTargetPosMark").gameObject;
		targetPosMark.RemoveFromDontDestroyOnLoad ();
		
		Vector2 targetPos = new Vector2 (roleOwner.aiManager.targetRole.x, roleOwner.aiManager.targetRole.y);
		Vector2 pos = new Vector2 (roleOwner.x, roleOwner.y);
		Vector2 dir = (targetPos - pos).normalized;
		
		// The lunge is capped at 20 units, and the mark is placed where the owner will land.
		Vector2 targetRealPos = pos + dir * Mathf.Min (Vector2.Distance (targetPos, pos), 20f);
		
		targetPosMark.transform.position = new Vector3 (targetRealPos.x, targetRealPos.y, targetRealPos.y);
		targetPosMark.transform.localScale = new Vector3 (2.75f * ownerModel.size, 1.7f * ownerModel.size, 1f);
		
		// Attack speed above 100 shortens the tween. At 150 the factor is 0.5 (about 0.38 s
		// instead of 0.77 s), and at 100 or below the full duration applies.
		roleOwner.roleMovement.TweenTo (targetRealPos - pos, 0.76666665f * (1f - Mathf.Max (0f, roleOwner.roleAttr.atkSpeed.current - 100f) / 100f));
		
		Skill_PlayAudio ("SFX/SFX_WPN_Swing_Medium");
		
		if (roleOwner.roleStateMachine.CurrentState is State_Action)
		{
			(roleOwner.roleStateMachine.CurrentState as State_Action).Event_OnExitAction += OnHit_SlimeKing_HideTargetPos;
		}
	}
	
	public void OnHit_SlimeKing_HideTargetPos ()
	{
		(roleOwner.roleStateMachine.CurrentState as State_Action).Event_OnExitAction -= OnHit_SlimeKing_HideTargetPos;
		// This can be reached from both the animation event and the action exit. Setting
		// targetPosMark to null makes the later call skip the recycle.
		if (targetPosMark != null)
		{
			Transform parent = targetPosMark.transform.parent;
			ObjectPool.instance.RecycleObject (targetPosMark.transform);
			targetPosMark = null;
			
			Destroy (parent.gameObject);
		}
	}
	
	public void OnHit_SlimeKing_sklll1_6_1 ()
	{
		Skill_HitFly (1f, 3f, new Vector2 (10, 0), Enum_HitMovementType.E_SideDepart);
		
		Skill_PlayHitEffect ("Effects/HitImpact/Effect_HitImpact_03");
    	Skill_PlayAudio ("SFX/SFX_PoisonExplosion_01");
	}
	
	public void OnHit_SlimeKing_SpawnSlime ()
	{
		// Adds at most one slime per call while fewer than 8 summons are listed.
		if (summonRoleList.Count < 8)
		{
			Vector2 targetPos = new Vector2 (roleOwner.x, roleOwner.y) + new Vector2 (Random.Range (-2, 2), Random.Range (-2, 2));
			while (!CombatFieldInfo.instance.curZone.IsActiveAtPos (targetPos))
			{
				targetPos = new Vector2 (roleOwner.x, roleOwner.y) + new Vector2 (Random.Range (-2, 2), Random.Range (-2, 2));
			}
			
			int unitId = 503001;
			int roleId = 20203001;
			int aiId = 1004;
			
			int roll = Random.Range (0, 10);
			
			CombatRole role = Skill_SpawnRole (unitId, roleId, aiId, 102, new Vector3 (targetPos.x, targetPos.y, targetPos.y), roleOwner.teamType);
			role.Event_OnDie += OnSummonedRoleDie;
			
			summonRoleList.Add (role.gameObject);
			
			role.roleStateMachine.ExecuteAnyAnimActionState ("Spawn");
			role.aiManager.targetRole = roleOwner.aiManager.targetRole;
            role.aiManager.ResetRecheckRange(float.PositiveInfinity);
			
			Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Jump");
		}
	}
	
	private void OnSummonedRoleDie (CombatRole role, Vector2 hitDir)
	{
		// Walks backward so RemoveAt keeps unvisited indices valid, pruning destroyed entries
		// until it finds the dying slime.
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
		roleOwner.Event_OnDie -= OnOwnerDie;
		
		// Each live summon is passed minus its max HP plus one, e.g. -101 for a max HP of 100.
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
	
	public void OnHit_SlimeKing_RotateStart ()
	{
		curProjId = 0;
	}
	
	public void OnHit_SlimeKing_RotateHit ()
	{
		int projId = 0;
		// Maps the counter to a projectile id, so calls 0 through 7 after RotateStart fire a fixed
		// sequence of eight projectiles.
		switch (curProjId)
		{
		case 0:
			projId = 90502008;
			break;
		case 1:
			projId = 90502002;
			break;
		case 2:
			projId = 90502010;
			break;
		case 3:
			projId = 90502005;
			break;
		case 4:
			projId = 90502009;
			break;
		case 5:
			projId = 90502004;
			break;
		case 6:
			projId = 90502011;
			break;
		case 7:
			projId = 90502003;
			break;
		}
		curProjId ++;
		Hashtable param = new Hashtable ();
		param.Add ("StartOffset", "0:0");
		Skill_CreateProjectile (1f, projId, true, param);
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Shoot");
	}
	
	public void OnHit_SlimeKing_skill1_7_Jump ()
	{
		// Jumps to the arena corner in the owner's quadrant, split at x 10.35 and y 2.76. For
		// example, from (12, 1) the target is (16.9, -0.32) and isMoveUp becomes true. Attack
		// speed shortens the tween as in ShowTargetPos.
		Vector2 targetPos = roleOwner.positionV2;
		targetPos.x = roleOwner.x > 10.35f ? 16.9f : 1.23f;
		targetPos.y = roleOwner.y > 2.76f ? 5.48f : -0.32f;
		
		isMoveUp = roleOwner.y > 2.76f ? false : true;
		
		Vector2 pos = new Vector2 (roleOwner.x, roleOwner.y);
		
		roleOwner.roleMovement.TweenTo (targetPos - pos, 0.46666667f * (1f - Mathf.Max (0f, roleOwner.roleAttr.atkSpeed.current - 100f) / 100f));
		
		// Faces toward the middle of the arena, split at x 10.35 as the corner is.
		roleOwner.roleMovement.UpdateFacing (roleOwner.x > 10.35f ? -Vector2.right : Vector2.right);
	}
	
	public void OnHit_SlimeKing_skill1_7_StartMove ()
	{
		Vector2 targetPos = roleOwner.positionV2;
		// Slides 6 units vertically away from the corner: from y -0.32 up to 5.68, or from 5.48
		// down to -0.52.
		targetPos.y = isMoveUp ? targetPos.y + 6f : targetPos.y - 6f;
		
		Vector2 pos = new Vector2 (roleOwner.x, roleOwner.y);
		
		roleOwner.roleMovement.TweenTo (targetPos - pos, 1.5333333f * (1f - Mathf.Max (0f, roleOwner.roleAttr.atkSpeed.current - 100f) / 100f));
	}
	
	public void OnHit_SlimeKing_skill1_7 ()
	{
		Hashtable param = new Hashtable ();
		// Fired repeatedly during the slide, each shot aims 18 units along x with a Speed of 5.
		param.Add ("TargetOffset", "18:0");
		param.Add ("Speed", "5");
		Skill_CreateProjectile (1f, 90501003, true, param);
		
		Skill_PlayAudio ("SFX/SFX_Enemy_Slime_Shoot");
	}
}
