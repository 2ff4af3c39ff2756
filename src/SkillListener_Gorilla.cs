/*
 * Handles named, parameterless skill events for a combat role: each handler applies a hit with
 * knockback, plays effects and sounds, or drives a jump attack and a summon skill through the base
 * class's Skill_ helpers. SetOwner registers the handlers by string key and subscribes to the
 * owner's death, and DiposeSkillListener removes that subscription. The summon hit spawns roles
 * into summonRoleList, which shrinks as they die and is cleared by killing every entry when the
 * owner dies. For the jump, ShowTargetPos places a marker that Update keeps aiming at the target
 * until OnStartMoveJump freezes it and tweens the owner, and HideTargetPos returns the marker to
 * the pool.
 */
using System.Collections.Generic;
using EnumDefine;
using static DMGResult;
using UnityEngine;

public class SkillListener_Gorilla : BaseSkillListener {

    GameObject targetPosMark = null;        //用于跳跃攻击时展示的攻击位置标记
    /// <summary>
    /// Set true by ShowTargetPos and false by OnStartMoveJump, so the marker stops following the
    /// target once the jump begins.
    /// </summary>
    bool isMoveTarPosMask = false;          //是否需要检测移动位置标记的控制标记
    public string attackSFXPath = string.Empty;     //执行攻击动作时显示的特效路径

    List<GameObject> summonRoleList = new List<GameObject>();       //召唤出来的角色列表

    #region BaseSkillListener

    /// <summary>
    /// The base SetOwner must run first, since the handlers below and the death subscription use
    /// roleOwner.
    /// </summary>
    public override void SetOwner(CombatRole_ModelManager o) {
        base.SetOwner(o);
        //初始化调用时参数无需求事件回调加在此处保存
        eventDicNoParam.Add("OnPlayAttackSFX", OnPlayAttackSFX);
        eventDicNoParam.Add("OnPlayStepSFX", OnPlayStepSFX);
        eventDicNoParam.Add("OnHit_Skill1_1", OnHit_Skill1_1);
        eventDicNoParam.Add("OnHit_Skill2_1", OnHit_Skill2_1);
        eventDicNoParam.Add("OnHit_Skill3_1", OnHit_Skill3_1);
        eventDicNoParam.Add("OnHit_Skill3_2", OnHit_Skill3_2);
        eventDicNoParam.Add("OnHit_Skill4_1", OnHit_Skill4_1);
        eventDicNoParam.Add("OnHit_Skill7_1", OnHit_Skill7_1);
        eventDicNoParam.Add("OnHit_Skill8_1", OnHit_Skill8_1);
        eventDicNoParam.Add("OnStartMoveJump", OnStartMoveJump);
        eventDicNoParam.Add("ShowTargetPos", ShowTargetPos);
        eventDicNoParam.Add("HideTargetPos", HideTargetPos);

        // OnOwnerDie also removes this subscription, so it is released either on death or on
        // disposal.
        roleOwner.Event_OnDie += OnOwnerDie;
    }

    //攻击特效声音播放时机
    public void OnPlayAttackSFX() {

        Skill_DoPlayAudio(attackSFXPath);
    }

    //角色行走脚步声播放时机
    public void OnPlayStepSFX() {
        Skill_DoPlayAudio("SFX/SFX_Step_Player_Dirt_Loud");
        Skill_PlayerSceneEffect("Effects/Dust/Effect_Dust_01", roleOwner.positionV2);
    }

    public override void DiposeSkillListener() {
        base.DiposeSkillListener();

        roleOwner.Event_OnDie -= OnOwnerDie;

    }

    #endregion

    #region SkillEvent

    //石碾攻击命中时机
    public void OnHit_Skill1_1() {
        // Skill1_1 and Skill3_2 pass 1.3 as the first argument and add a camera shake, while the
        // other hits pass 1 and do not shake.
        Skill_HitFly(1.3f, 3f, new Vector2(10f,0), ENUM_HitMovementType.E_BothPositive);

        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");

        Skill_PlayAudio("SFX/SFX_WPN_Swing_Medium", false);
        Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword", true);

        Skill_CameraEffect_ShakeNormal();
    }

    //石柱攻击命中时机
    public void OnHit_Skill2_1() {
        Skill_HitFly(1f, 3f, new Vector2(10f, 0f), ENUM_HitMovementType.E_BothPositive);

        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");

        Skill_PlayAudio("SFX/SFX_WPN_Swing_Medium", false);
        Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword", true);
    }

    //右前爪攻击命中时机
    public void OnHit_Skill3_1() {
        Skill_HitFly(1f, 3f, new Vector2(10f, 0f), ENUM_HitMovementType.E_BothPositive);

        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");

        Skill_PlayAudio("SFX/SFX_WPN_Swing_Medium", false);
        Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword", true);
    }

    //左前爪攻击命中时机
    public void OnHit_Skill3_2() {
        // The only hit that uses E_SideDepart instead of E_BothPositive.
        Skill_HitFly(1.3f, 3f, new Vector2(10f, 0f), ENUM_HitMovementType.E_SideDepart);

        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");

        Skill_PlayAudio("SFX/SFX_WPN_Swing_Medium", false);
        Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword", true);

        Skill_CameraEffect_ShakeNormal();
    }

    //左前爪攻击命中时机
    public void OnHit_Skill4_1() {
        Skill_HitFly(1f, 3f, new Vector2(10f, 0f), ENUM_HitMovementType.E_BothPositive);

        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");

        Skill_PlayAudio("SFX/SFX_WPN_Swing_Medium", false);
        Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword", true);
    }

    //跳跃击地前攻击命中时机
    public void OnHit_Skill7_1() {
        Skill_HitFly(1f, 3f, new Vector2(10f, 0f), ENUM_HitMovementType.E_BothPositive);

        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");

        Skill_PlayAudio("SFX/SFX_WPN_Swing_Medium", false);
        Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword", true);
    }

    //召唤攻击命中时机
    public void OnHit_Skill8_1() {

        // Caps live summons at six and adds at most two per hit: 0 tracked gives 6, clamped to 2;
        // 5 tracked gives 1; 6 tracked gives 0.
        int summCount = 6 - summonRoleList.Count;
        if (summCount > 2) {
            summCount = 2;
        }

        for (int i = 0; i < summCount; i++) {
            // Random.Range with ints excludes the maximum, so each offset is an integer from -2 to
            // 1.
            Vector2 pos = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(-2, 2));
            // Redraws the offset until the current zone reports the spot active, with no limit on
            // attempts.
            while (!(CombatFieldInfo.instance.curZone.IsActiveAtPos(pos, false))) {
                pos = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(-2, 2));
            }

            int templateID = 502002;    //模板机器人模板id
            int attrID = 20202002;      //属性id
            int skillGroupId = 1005;    //技能组id
            // The second check overrides the first: 0–1 picks 502003, 2–7 picks 502005, and 8–9
            // keeps 502002, a 20/60/20 split.
            int random = UnityEngine.Random.Range(0, 10);
            if (random < 8) {
                templateID = 502005;       //模板水枪模板id
                attrID = 20202005;         //属性id
                skillGroupId = 1005;       //技能组id
            }
            if (random < 2) {
                templateID = 502003;   //模板剪刀模板id
                attrID = 20202003;     //属性id
                skillGroupId = 1007;   //技能组id
            }
            // The z component repeats y, as the marker placement in this file also does.
            CombatRole summRole = Skill_SpawnRole(templateID, attrID, skillGroupId, 102, new Vector3(pos.x, pos.y, pos.y), roleOwner.teamType);
            summRole.Event_OnDie += OnSummonedRoleDie;
            summonRoleList.Add(summRole.gameObject);        //添加到召唤的角色列表
            // Summons take the owner's current target, and the recheck range is set to infinity.
            summRole.aiManager.targetRole = roleOwner.aiManager.targetRole;
            summRole.aiManager.ResetRecheckRange(float.PositiveInfinity);
        }

        if (summCount > 0) {            //没有需要细化需求之前都使用一种音效
            Skill_PlayAudio("SFX/SFX_Enemy_Slime_Jump", false);
        }

        // Projectiles fill the remaining slots of four: two summons leave 2 projectiles, and none
        // leaves 4.
        for (int i = 0; i < 4 - summCount; i++) {
            Skill_CreateProjectile(1f, 10001, true, null, UnityEngine.Random.Range(0f, 1f));
        }
    }

    /// <summary>
    /// Scans backward so RemoveAt does not shift entries not yet visited. Null entries above the
    /// match are pruned on the way, and the scan returns at the first match.
    /// </summary>
    void OnSummonedRoleDie(CombatRole role, Vector2 hitDir) {
        for (int i = summonRoleList.Count - 1; i >= 0; i--) {
            if(summonRoleList[i] == null) {
                summonRoleList.RemoveAt(i);
            }else if(summonRoleList[i] == role.gameObject) {
                role.Event_OnDie -= OnSummonedRoleDie;
                summonRoleList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Does nothing without a target. Landing is at most 20 units along the line to the target,
    /// then shifted 1 unit in x back toward the owner and 0.2 down.
    /// </summary>
    public void OnStartMoveJump() {
        if(roleOwner.aiManager.targetRole != null) {
            Vector2 targetPos = new Vector2(roleOwner.aiManager.targetRole.x, roleOwner.aiManager.targetRole.y);
            Vector2 ownerPos = new Vector2(roleOwner.x, roleOwner.y);
            Vector2 dirTar = (targetPos - ownerPos).normalized;
            Vector2 finalPos = ownerPos + dirTar * Mathf.Min(Vector2.Distance(targetPos, ownerPos), 20);
            finalPos.x += dirTar.x > 0 ? -1 : 1;
            finalPos.y -= 0.2f;
            // Draws a red 100-unit vertical line at the landing point in the editor view, lasting
            // 100 seconds.
            Debug.DrawLine(new Vector3(finalPos.x, finalPos.y, finalPos.y), new Vector3(finalPos.x, finalPos.y, finalPos.y)+new Vector3(0f,100f,0f),Color.red,100f);
            // The base duration is 2.3/3, about 0.77 s. If atkSpeed.current is floating-point, 150
            // halves it to about 0.38 s and 200 brings it to zero; values at or below 100 leave it
            // unchanged.
            roleOwner.roleMovement.TweenTo(finalPos - ownerPos, 2.3f/3f * (1 - (Mathf.Max(0, roleOwner.roleAttr.atkSpeed.current - 100)) / 100), TweenLiteDesc.EaseType.linear);
            isMoveTarPosMask = false;
        }
        
    }

    //显示目标标记
    public void ShowTargetPos() {
        // Assumes aiManager.targetRole is set, because it is read below without a null check.
        targetPosMark = ObjectPool.instance.GetObjectByResPath("Utils/ProjectileTargetPosMark").gameObject;
        targetPosMark.RemoveFromDontDestroyOnLoad();

        Vector2 targetPos = new Vector2(roleOwner.aiManager.targetRole.x, roleOwner.aiManager.targetRole.y);
        Vector2 ownerPos = new Vector2(roleOwner.x, roleOwner.y);
        Vector2 dirTar = (targetPos - ownerPos).normalized;
        // Uses the same 20-unit clamp as the jump, but without the x and y landing offsets.
        Vector2 finalPos = ownerPos + dirTar * Mathf.Min(Vector2.Distance(targetPos, ownerPos), 20);

        targetPosMark.transform.position = new Vector3(finalPos.x, finalPos.y, finalPos.y);
        targetPosMark.transform.localScale = new Vector3(4f, 2.5f, 1);

        isMoveTarPosMask = true;

        // Tying HideTargetPos to the action's exit clears the marker even if the HideTargetPos
        // event never fires.
        if (roleOwner.roleStateMachine.CurrentState is State_Action) {

            ((State_Action)(roleOwner.roleStateMachine.CurrentState)).Event_OnExitAction += HideTargetPos;
        }
    }

    /// <summary>
    /// Casts the current state to State_Action without a check, so it must be called while an
    /// action state is active. Removing the handler first, together with the null check, makes a
    /// second call from the exit event harmless.
    /// </summary>
    public void HideTargetPos() {
        ((State_Action)(roleOwner.roleStateMachine.CurrentState)).Event_OnExitAction -= HideTargetPos;

        if (targetPosMark != null) {
            // The parent is read before the marker is recycled, and that parent object is
            // destroyed afterwards.
            Transform resRecyclePos = targetPosMark.transform.parent;
            ObjectPool.instance.RecycleObject(targetPosMark.transform);
            targetPosMark = null;
            GameObject.Destroy(resRecyclePos.gameObject);
        }
    }

    /// <summary>
    /// Recomputes the marker's clamped position each frame while the marker exists, a target is set
    /// and following is enabled.
    /// </summary>
    void Update() {

        if (targetPosMark != null && roleOwner.aiManager.targetRole != null && isMoveTarPosMask) {
            Vector2 targetPos = new Vector2(roleOwner.aiManager.targetRole.x, roleOwner.aiManager.targetRole.y);
            Vector2 ownerPos = new Vector2(roleOwner.x, roleOwner.y);
            Vector2 dirTar = (targetPos - ownerPos).normalized;
            Vector2 finalPos = ownerPos + dirTar * Mathf.Min(Vector2.Distance(targetPos, ownerPos), 20);
            targetPosMark.transform.position = new Vector3(finalPos.x, finalPos.y, finalPos.y);
        }
    }

    //角色死亡时搜索自己召唤出来的角色击杀
    void OnOwnerDie(CombatRole role, Vector2 hitDir) {
        // Unsubscribes first so that a repeated death event does not rerun the cleanup.
        roleOwner.Event_OnDie -= OnOwnerDie;
        // Iterating backward keeps lower indices valid if a summon's death handler removes it from
        // the list during this loop.
        for (int i = summonRoleList.Count - 1; i >= 0; i--) {   
            if(summonRoleList[i] != null) {

                // The amount is the negated curMaxHP plus one, for example -501 for a 500-HP
                // summon.
                summonRoleList[i].GetComponent<CombatRole>().TakeDamage(-(summonRoleList[i].GetComponent<CombatRole>().roleAttr.curMaxHP + 1), Enum_DMG_HitType.E_Hit,
                    ENUM_DMG_Type.E_Melee, Vector2.zero, false, true, true);
            }
        }
    }
    #endregion
}
