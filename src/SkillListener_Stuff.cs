/*
 * Runs a summoner's skills: it spawns helper roles, fires projectile volleys from self-restarting
 * coroutines, and tracks living summons in summonRoleList, whose count caps every spawn at ten.
 * OnSpawnSpiders spawns a wave and sets backCount to its size. It then starts an endless
 * projectile loop, and each summon death counts backCount down until "attack1_2" plays.
 * OnSpawnSpiderFinished stops every coroutine on this component and hides the spawn effect. Owner
 * death does the same and also unhooks and damages all remaining summons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillListener_Stuff : BaseSkillListener
{
    private float curTime;
    public float interval = 3f;
    /// <summary>
    /// Summons still to die before "attack1_2" plays. It is set by OnSpawnSpiders and lowered once
    /// per summon death.
    /// </summary>
    private int backCount;
    /// <summary>
    /// Summons this listener is tracking. Spawn methods size their waves as 10 minus its count, and
    /// OnSummonedRoleDie removes dead or null entries.
    /// </summary>
    private List<CombatRole> summonRoleList = new List<CombatRole>();
    public override void SetOwner(CombatRole_ModelManager o)
    {
        base.SetOwner(o);

        eventDicNoParam.Add("OnHitGround", OnHitGround);
        eventDicNoParam.Add("OnPlaySpawnEffect", OnPlaySpawnEffect);
        eventDicNoParam.Add("OnSpawnSpiders", OnSpawnSpiders);
        eventDicNoParam.Add("OnPlayDieEffect1", OnPlayDieEffect1);
        eventDicNoParam.Add("OnPlayDieEffect2", OnPlayDieEffect2);
        eventDicNoParam.Add("OnSpawnSpiderFinished", OnSpawnSpiderFinished);
        // OnOwnerDie removes this subscription again when it runs.
        this.roleOwner.Event_OnDie += OnOwnerDie;
    }

    void Update()
    {
        curTime -= TimeManager.deltaTime;
        if (curTime < 0)
        {
        }
    }

    void SpawnMushroom()
    {
    }

    public void OnPlayDieEffect1()
    {
        Skill_ShowBoneEffect(1, 1f);
    }

    public void OnPlayDieEffect2()
    {
        Skill_PlayerSceneEffect("Effects/Explosion/Explosion_2_Meteor",
            roleOwner.position, 1.7f, 1f);
    }

    public void OnHitGround()
    {
        Skill_PlayerSceneEffect("Effects/SphereBlast/SphereBlast_Life", new Vector2(roleOwner.position.x, roleOwner.position.y), 0, 1);
        Skill_HitFly(1, 3, new Vector2(10, 0), EnumDefine.ENUM_HitMovementType.E_SideDepart);
        Skill_AddBuff(false, Config.BUFF_POISON, 1);
        Skill_PlayHitEffect("Effects/HitImpact/Effect_HitImpact_03");
        Skill_CameraEffect_Shake(0.05f, 0.05f, 0.1f);

        // Ids 0 to 7 are each used once by SpawnNextProjectile, so one ground hit fires eight
        // projectiles in random order.
        List<int> idList = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            idList.Add(i);
        }
        
        StartCoroutine(SpawnNextProjectile(idList));

        // Two mushrooms: the first comes after no delay, the second after a random delay.
        StartCoroutine(SpawnBombMushroom(2, 0f));

        Skill_PlayAudio("SFX/SFX_PoisonExplosion_01", false);

        // Adds one extra summon only while the owner has a target and fewer than ten summons
        // exist.
        if (roleOwner.aiManager.targetRole != null && summonRoleList.Count < 10)
        {
            int roleId = 502006;
            int fetterId = 20202004;
            int aiId = 1010;

            // With int arguments, Random.Range excludes its maximum, so each axis offset is a
            // whole number from -4 to 3.
            Vector2 offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-4, 4), UnityEngine.Random.Range(-4, 4));
            while (!CombatFieldInfo.instance.curZone.IsActiveAtPos(offset))
            {
                offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-4, 4), Random.Range(-4, 4));
            }
            CombatRole role = Skill_SpawnRole(roleId, fetterId, aiId, 102, new Vector3(offset.x, offset.y, offset.y), roleOwner.teamType);
            role.Event_OnDie += OnSummonedRoleDie;
            summonRoleList.Add(role);
            role.roleStateMachine.ExecuteAnyAnimActionState("Spawn");
            role.aiManager.SetTarget(roleOwner.aiManager.targetRole);
            role.aiManager.ResetRecheckRange();

            // Of all the spawn paths, only this summon calls SetExecuteNextCombatTime.
            role.aiManager.SetExecuteNextCombatTime();

            // Below half health, summons get the fury buff. With curMaxHP 1000, curHP 499
            // qualifies but 500 does not.
            if (roleOwner.roleAttr.curHP < roleOwner.roleAttr.curMaxHP * 0.5f)
            {
                CombatFieldUtils.AddBuff(roleOwner, role, Config.BUFF_FURY, 1);
            }
        }

        // OnSpawnBug fills up to two more slots. With nine summons, the one above brings the count
        // to ten and OnSpawnBug adds none.
        OnSpawnBug();
    }

    /// <summary>
    /// Each call waits, fires one projectile near the target, then starts a new coroutine with
    /// count minus one and a delay of 0.7 to 1.5 seconds. For count 2, shots come at 0 seconds and
    /// again 0.7 to 1.5 seconds later.
    /// </summary>
    IEnumerator SpawnBombMushroom(int count, float delay)
    {
        if (count > 0)
        {
            yield return new WaitForSeconds(delay);

            if (roleOwner.aiTargetRole != null)
            {
                // StartOffset is the target's position relative to the owner, written as "x:y"
                // with up to ±1 jitter. A target at (5,2) and an owner at (1,1) give (4,1) before
                // jitter.
                Vector2 targetPosition = roleOwner.aiTargetRole.positionV2 - roleOwner.positionV2;

                Hashtable ht = new Hashtable();
                float offsetX = targetPosition.x;
                float offsetY = targetPosition.y;
                offsetX += Random.Range(-1f, 1f);
                offsetY += Random.Range(-1f, 1f);
                ht.Add("StartOffset", offsetX + ":" + offsetY);
                Skill_CreateProjectile(1f, 90502021, true, ht);
            }

            
            // The count drops even when there is no target, so the chain still ends.
            count--;
            if (count > 0)
            {
                StartCoroutine(SpawnBombMushroom(count, Random.Range(0.7f, 1.5f)));
            }
        }
    }

    /// <summary>
    /// Each call waits 0.3 seconds (0.21 below half health), removes a random id from the shared
    /// list, fires, and restarts itself. The shrinking list ends the chain: after the eighth shot,
    /// one more call waits and finds the list empty.
    /// </summary>
    IEnumerator SpawnNextProjectile(List<int> idList)
    {
        float waitTime = 0.3f;
        if (roleOwner.roleAttr.curHP < (roleOwner.roleAttr.curMaxHP * 0.5f) )
        {
            waitTime *= 0.7f;
        }
        yield return new WaitForSeconds(waitTime);

        if (idList.Count > 0)
        {

            int index = Random.Range(0, idList.Count);
            int id = idList[index];
            idList.RemoveAt(index);

            int projectileId = 0;
            // Ids 0 to 3 map to 90502008 to 90502011, and ids 4 to 7 map to 90502002 to 90502005.
            switch (id)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    projectileId = 90502008 + id;
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                    projectileId = 90502002 + id - 4;
                    break;
            }
            Hashtable ht = new Hashtable();
            ht.Add("StartOffset", "0:0");
            Skill_CreateProjectile(1f, projectileId, false, ht);

            Skill_PlayAudio("SFX/SFX_Enemy_Slime_Shoot");

            StartCoroutine(SpawnNextProjectile(idList));
        }
    }

    public void OnPlaySpawnEffect()
    {
        // Shows bone effect 0 for 999. OnStopSpawnEffect hides it when spawning finishes or the
        // owner dies.
        Skill_ShowBoneEffect(0, 999f);
    }

    public void OnStopSpawnEffect()
    {
        Skill_HideBoneEffect(0);
    }



    public void OnSpawnBug()
    {
        // Equals min(2, 10 minus the summon count). At ten or more summons it is zero or less, so
        // the loop and the sound both skip.
        int spawnCount = 10 - summonRoleList.Count;

        if (spawnCount > 2)
        {
            spawnCount = 2;
        }

        for (int i = 0; i < spawnCount; i++)
        {
            Vector2 offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-4, 4), UnityEngine.Random.Range(-4, 4));
            while (!CombatFieldInfo.instance.curZone.IsActiveAtPos(offset))
            {
                offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-4, 4), Random.Range(-4, 4));
            }

            int roleId = 502005;
            int fetterId = 20202005;
            int aiId = 1010;

            // The int range gives 0 to 11. Values 0 and 1 pick 502004 (2 in 12), 2 picks 502003
            // with its own fetter (1 in 12), and the rest keep the default (9 in 12).
            int randomValue = Random.Range(0, 12);
            
            if (randomValue < 2f)
            {
                roleId = 502004;
            }
            else if (randomValue < 3f)
            {
                roleId = 502003;
                fetterId = 20202003;
            }

            CombatRole role = Skill_SpawnRole(roleId, fetterId, aiId, 102, new Vector3(offset.x, offset.y, offset.y), roleOwner.teamType);
            role.Event_OnDie += OnSummonedRoleDie;
            summonRoleList.Add(role);
            role.roleStateMachine.ExecuteAnyAnimActionState("Spawn");
            role.aiManager.SetTarget(roleOwner.aiManager.targetRole);
            role.aiManager.ResetRecheckRange();

            if (roleOwner.roleAttr.curHP < roleOwner.roleAttr.curMaxHP * 0.5f)
            {
                CombatFieldUtils.AddBuff(roleOwner, role, Config.BUFF_FURY, 1);
            }
        }

        if (spawnCount > 0)
        {
            Skill_PlayAudio("SFX/SFX_Enemy_Slime_Jump", false);
        }
    }

    public void OnSpawnSpiders()
    {
        // Same rule as OnSpawnBug, but waves can reach five.
        int spawnCount = 10 - summonRoleList.Count;
        if (spawnCount > 5)
        {
            spawnCount = 5;
        }

        for (int i = 0; i < spawnCount; i++)
        {
            Vector2 offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-4, 4), UnityEngine.Random.Range(-4, 4));
            while (!CombatFieldInfo.instance.curZone.IsActiveAtPos(offset))
            {
                offset = new Vector2(roleOwner.x, roleOwner.y) + new Vector2(Random.Range(-4, 4), Random.Range(-4, 4));
            }

            int roleId = 502005;
            int fetterId = 20202005;
            int aiId = 1010;

            int randomValue = Random.Range(0, 12);

            if (randomValue < 2f)
            {
                roleId = 502004;
            }
            else if (randomValue < 3f)
            {
                roleId = 502003;
                fetterId = 20202003;
            }
            CombatRole role = Skill_SpawnRole(roleId, fetterId, aiId, 102, new Vector3(offset.x, offset.y, offset.y), roleOwner.teamType);
            role.Event_OnDie += OnSummonedRoleDie;
            summonRoleList.Add(role);
            role.roleStateMachine.ExecuteAnyAnimActionState("Spawn");
            role.aiManager.SetTarget(roleOwner.aiManager.targetRole);
            role.aiManager.ResetRecheckRange();

            if (roleOwner.roleAttr.curHP < roleOwner.roleAttr.curMaxHP * 0.5f)
            {
                CombatFieldUtils.AddBuff(roleOwner, role, Config.BUFF_FURY, 1);
            }
        }

        if (spawnCount > 0)
        {
            Skill_PlayAudio("SFX/SFX_Enemy_Slime_Jump", false);
        }



        // Projectiles fill whatever the wave leaves of ten. Seven existing summons give a wave of
        // 3 and 7 projectiles, each with a random delay of 0 to 1.
        for (int i = 0; i < 10 - spawnCount; i++)
        {
            Skill_CreateProjectile(1F, 90502006, true, null, UnityEngine.Random.Range(0f, 1f));
        }


        // An empty wave plays "attack1_2" at once; otherwise the projectile loop runs until enough
        // summons have died.
        backCount = spawnCount;
        if (backCount <= 0)
        {
            roleOwner.ExecuteAnyAnimActionStateNetwork("attack1_2");
        }
        else
        {
            StartCoroutine(OnSpawnRandomProj());
        }
    }
    /// <summary>
    /// Waits 2 to 5 seconds, counted frame by frame with TimeManager.deltaTime. It then fires three
    /// distinct projectiles from the eight ids and restarts itself, looping until StopAllCoroutines
    /// runs.
    /// </summary>
    private IEnumerator OnSpawnRandomProj()
    {
        float interval = UnityEngine.Random.Range(2f, 5f);
        while (interval > 0)
        {
            interval -= TimeManager.deltaTime;
            yield return null;
        }

        List<int> idList = new List<int>()
        {
            0,
            1,
            2,
            3,
            4,
            5,
            6,
            7
        };


        for (int i = 0; i < 3; i++)
        {
            int index = UnityEngine.Random.Range(0, idList.Count);
            int id = idList[index];
            idList.RemoveAt(index);

            int projectileId = 0;
            switch (id)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    projectileId = 90502008 + id;
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                    projectileId = 90502002 + id - 4;
                    break;
            }
            Hashtable ht = new Hashtable();
            ht.Add("StartOffset", "0:0");
            Skill_CreateProjectile(1f, projectileId, true, ht);

            Skill_PlayAudio("SFX/SFX_Enemy_Slime_Shoot");
        }

        StartCoroutine(OnSpawnRandomProj());
    }

    void OnSummonedRoleDie(CombatRole role,Vector2 hitDir)
    {
        // The loop walks backwards so RemoveAt does not skip entries, and it drops null entries
        // along the way.
        for (int i = summonRoleList.Count - 1; i >= 0 ; i--)
        {
            if (summonRoleList[i] == null)
            {
                summonRoleList.RemoveAt(i);
                continue;
            }
            else if(summonRoleList[i] == role)
            {
                role.Event_OnDie -= OnSummonedRoleDie;
                summonRoleList.RemoveAt(i);
                continue;
            }

        }

        // Every summon death decrements this, including summons from OnHitGround and OnSpawnBug,
        // so attack1_2 can trigger before all of this wave's spiders are dead. It plays once, as
        // the count reaches zero.
        backCount--;
        if (backCount == 0)
        {
            roleOwner.ExecuteAnyAnimActionStateNetwork("attack1_2");
        }
    }

    public void OnSpawnSpiderFinished()
    {
        OnStopSpawnEffect();
        // This ends the repeating OnSpawnRandomProj loop, along with any mushroom or projectile
        // chains still pending on this component.
        StopAllCoroutines();
        for (int i = 0; i < roleOwner.aiManager.aiItemList.Count; i++)
        {
            // Sets lastActiveTime for ACTION_ACTION1 items to one second past the current time.
            if (roleOwner.aiManager.aiItemList[i].skillData.actionName == "ACTION_ACTION1")
            {
                roleOwner.aiManager.aiItemList[i].lastActiveTime = Time.time + 1f;
            }
        }
    }


    void OnOwnerDie(CombatRole role, Vector2 hitDir)
    {
        OnStopSpawnEffect();
        StopAllCoroutines();

        // The summons are unhooked before they are damaged, so their deaths do not run
        // OnSummonedRoleDie, which would alter the list and backCount during this loop.
        roleOwner.Event_OnDie -= OnOwnerDie;
        for (int i = summonRoleList.Count - 1; i >= 0; i--)
        {
            if (summonRoleList[i] != null)
            {
                summonRoleList[i].Event_OnDie -= OnSummonedRoleDie;
                // The amount is the negated curMaxHP minus one, so its size exceeds the summon's
                // max health by one.
                summonRoleList[i].GetComponent<CombatRole>().TakeDamage(-summonRoleList[i].GetComponent<CombatRole>().roleAttr.curMaxHP - 1, DMGResult.Enum_DMG_HitType.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.zero);
            }
        }
    }
}
