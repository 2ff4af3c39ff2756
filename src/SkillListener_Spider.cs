/*
 * Registers this listener's animation event handlers when an owner is assigned, after
 * base.SetOwner has run. The handlers play sounds, apply knockback with a poison buff, and fire a
 * projectile. OnCheckHitRoles chains into the "attack1_2" animation only when something was hit,
 * and that animation's hit event sets off a stronger poison burst. Elite_DeathAction spawns two
 * more roles near the owner, but only for one role id.
 */
using UnityEngine;
using System.Collections;

public class SkillListener_Spider : BaseSkillListener
{
    public override void SetOwner(CombatRole_ModelManager o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnPlayAttackSFX", OnPlayAttackSFX);
        eventDicNoParam.Add("OnPlayStepSFX", OnPlayStepSFX);
        
        eventDicNoParam.Add("OnHit_Attack1", OnHit_Attack1);
        eventDicNoParam.Add("OnCheckHitRoles", OnCheckHitRoles);
        eventDicNoParam.Add("OnHit_Attack1_2", OnHit_Attack1_2);

        eventDicNoParam.Add("OnHit_Attack4", OnHit_Attack4);
        eventDicNoParam.Add("Elite_DeathAction", Elite_DeathAction);
    }

    public void OnPlayAttackSFX()
    {
        Skill_DoPlayAudio("SFX/SFX_Enemy_Spider_Attack01");
    }

    public void OnPlayStepSFX()
    {
        Skill_DoPlayAudio("SFX/SFX_Step_Player_Dirt");
    }

    public void OnHit_Attack1()
    {
        Skill_HitFly(1f, 3f, new Vector2(6f, 0f), EnumDefine.ENUM_HitMovementType.E_BothPositive);
        Skill_AddBuff(false, Config.BUFF_POISON, 1);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");
        Skill_PlayAudio("SFX/SFX_WPN_Swing_Medium", false);
        Skill_PlayAudio("SFX/SFX_WPN_Hit_Sword", true);
    }

    public void OnHit_Attack4()
    {
        Hashtable ht = new Hashtable();
        ht.Add("Speed", 1);
        Skill_CreateProjectile(1, 90101015, true, ht, 1);
    }

    public void OnCheckHitRoles()
    {
        // The follow-up animation plays only if roleOwner.hitRoles holds at least one role after
        // this call; on an empty list the attack ends here.
        GetHitRoles();

        if (roleOwner.hitRoles.Count > 0)
        {
            SetAnimation("[attack1_2][false]");
        }
    }

    public void OnHit_Attack1_2()
    {
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Posion_Big", roleOwner.transform.position, 0.49f, 1f);
        // This hit pushes harder than OnHit_Attack1 (10 against 6 on x) and uses side-depart
        // movement instead of both-positive.
        Skill_HitFly(1f, 3f, new Vector2(10f, 0f), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        Skill_AddBuff(false, Config.BUFF_POISON, 1);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_Poison_01");
        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);
    }

    public void Elite_DeathAction()
    {
        Debug.Log("Elite_DeathAction");
        // Any other role id only logs and spawns nothing.
        if (roleOwner.roleId == 512004)
        {
            for (int i = 0; i < 2; i++)
            {

                // Each spawn point lies within ±0.5 of the owner on both axes and is rerolled
                // until curZone reports it active.
                Vector2 offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
                while (!CombatFieldInfo.instance.curZone.IsActiveAtPos(offset))
                {
                    offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
                }

                int roleId = 502004;
                int fetterId = 20202005;
                int aiId = 1010;
                // The spawn position's z takes the y value.
                CombatRole cr = Skill_SpawnRole(roleId, fetterId, aiId, 102, new Vector3(offset.x, offset.y, offset.y), roleOwner.teamType);
                cr.roleStateMachine.ExecuteAnyAnimActionState("Spawn");
                // The spawned role attacks whatever the owner was targeting.
                cr.aiManager.SetTarget(roleOwner.aiManager.targetRole);
                cr.aiManager.ResetRecheckRange();
            }
        }
    }
}
