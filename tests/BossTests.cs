/*
 * Runs bosses and traps end to end in the MainHome scene through the Run and Engine harness. A
 * spawner places the boss and its AI is switched off. Animation events are raised directly on its
 * animation controller rather than by playing animations, and frames are then stepped until
 * projectiles with the expected ids have flown. Boss, Alive and Fires carry this shared setup.
 * Most tests end by asserting that Engine.exceptions is still empty, so an error caught during any
 * event or frame fails them.
 */
using System.Collections.Generic;
using System.Linq;
using EnumDefine;
using UnityEngine;
using Xunit;

// Issue 16: the bosses placed by a scene's spawner, their shots and summons, every projectile prefab, the move-in trap and the shipped recipes.
public class BossTests
{
    // MainHome with a spawner placing roleId beside the player; the boss holds still, aimed at the player.
    static CombatRole Boss(int roleId)
    {
        Run.MainHome(root => Run.Spawner(root, new Vector2(0.5f, 0f), roleId));
        // Single throws unless exactly one living role with this id is in the zone, so a spawner
        // that placed none or two fails here.
        CombatRole boss = Alive(roleId).Single();
        boss.aiManager.isAIWorking = false;
        boss.aiManager.targetRole = Run.player;
        boss.position = new Vector3(0.5f, 0f, 0f);
        return boss;
    }

    static IEnumerable<CombatRole> Alive(params int[] ids)
    {
        // ToList takes a snapshot, so callers can kill or spawn roles while iterating it without
        // the Where running again against the changed zone; TheMushroomKingsSpiderWaveEndsOnce
        // relies on this.
        return CombatFieldUtils.GetZoneRoles().Where(r => !r.isDie && ids.Contains(r.roleId)).ToList();
    }

    // Raises the role's Spine events as its animations would, then runs until a shot of each id has flown.
    static void Fires(CombatRole role, IEnumerable<string> events, params int[] projIds)
    {
        // All events are raised in the given order before any frame is stepped.
        foreach (string e in events)
            role.modelManager.aniController.RaiseEvent(e);
        // seen gathers ids from every frame that Until checks, so a shot that has already landed
        // and vanished by the last frame still counts; 150 bounds the wait.
        HashSet<int> seen = new HashSet<int>();
        Run.Until(() => { seen.UnionWith(Run.Flying().Select(p => p.projData.projectileId)); return seen.IsSupersetOf(projIds); }, 150);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheGorillaHitsSummonsTwoMinionsDropsRocksAndItsMinionsDieWithIt()
    {
        CombatRole gorilla = Boss(512002);
        // HP is read before the events are raised, so damage from any of them lowers it.
        float hp = Run.player.roleAttr.curHP;
        Fires(gorilla, new[] { "OnHit_Skill1_1", "OnHit_Skill8_1" }, 10001);
        Assert.True(Run.player.roleAttr.curHP < hp);
        // Counted when Fires returns, so both shots must still be in flight at that moment.
        Assert.Equal(2, Run.Flying().Count(p => p.projData.projectileId == 10001));
        // Exactly two summons must be alive across the three minion ids, however they split among
        // them.
        Assert.Equal(2, Alive(502002, 502003, 502005).Count());
        Run.Kill(gorilla);
        // Killing the boss must take every one of its minions with it.
        Assert.Empty(Alive(502002, 502003, 502005));
    }

    [Fact]
    public void TheSkeletonKingRingsBonesCallsAMeteorAndASkeletonSquad()
    {
        CombatRole king = Boss(511001);
        Fires(king, new[] { "OnHit_Attack02_1", "OnHit_Attack07_1", "OnSummonSkeleton", "OnHit_Attack08_1" }, 90198101, 90101007, 90199104);
        // Eight shots of the ring id at once, and four summons across the three skeleton ids.
        Assert.Equal(8, Run.Flying().Count(p => p.projData.projectileId == 90198101));
        Assert.Equal(4, Alive(501001, 501002, 501011).Count());
        Run.Kill(king);
        Assert.Empty(Alive(501001, 501002, 501011));
    }

    [Fact]
    public void TheSlimeKingShootsBombsRotatesAndSpawnsASlimeThatShoots()
    {
        CombatRole king = Boss(512003);
        string[] events = { "OnHit_SlimeKing_attack1_1", "OnHit_SlimeKing_attack1_2", "OnHit_SlimeKing_SpawnBomb", "OnHit_SlimeKing_skill1_7", "OnHit_SlimeKing_SpawnSlime", "OnHit_SlimeKing_RotateStart" };
        // Concat keeps the six named events first and then RotateHit eight times, and Fires raises
        // them in that order.
        Fires(king, events.Concat(Enumerable.Repeat("OnHit_SlimeKing_RotateHit", 8)),
            90502001, 90502007, 90502006, 90501003, 90502002, 90502003, 90502004, 90502005, 90502008, 90502009, 90502010, 90502011);
        // The spawned slime must be the only living role 503001; its events are raised by hand,
        // and its shot is looked for at once, with no frame stepped.
        CombatRole slime = Alive(503001).Single();
        slime.modelManager.aniController.RaiseEvent("StartJump");
        slime.modelManager.aniController.RaiseEvent("OnHit_attack01");
        Assert.Contains(Run.Flying(), p => p.roleOwner == slime);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheSpiderQueenSpitsPoisonAndSplitsInTwoWhenSheDies()
    {
        CombatRole queen = Boss(512004);
        Fires(queen, new[] { "OnHit_Attack4" }, 90101015);
        Run.Kill(queen);
        // The death action event is raised by hand after Run.Kill, and two roles 502004 must then
        // be alive.
        queen.modelManager.aniController.RaiseEvent("Elite_DeathAction");
        Assert.Equal(2, Alive(502004).Count());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheSkeletonMageSummonsAServant()
    {
        CombatRole mage = Boss(511002);
        mage.modelManager.aniController.RaiseEvent("OnHit_Mage_Attack2");
        // Assert.Single also fails if the servant appeared twice.
        Assert.Single(Alive(502006));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheMushroomKingVolleysBombsAndSummonsEnragedBelowHalfHealth()
    {
        CombatRole boss = Boss(512005);
        // At 0.4 of max HP the boss is below half, so the volley's summons are the ones checked
        // for BUFF_FURY below.
        boss.roleAttr.SetCurHP(boss.roleAttr.curMaxHP * 0.4f);
        int[] minions = { 502003, 502004, 502005, 502006 };
        Fires(boss, new[] { "OnHitGround" }, 90502002, 90502003, 90502004, 90502005, 90502008, 90502009, 90502010, 90502011, 90502021);
        Assert.Equal(3, Alive(minions).Count());
        // Three minions across the four ids, each of them carrying the fury buff.
        Assert.All(Alive(minions), r => Assert.NotNull(r.buffManager.GetBuffById(Config.BUFF_FURY)));
        Fires(boss, new[] { "OnSpawnSpiders", "OnSpawnSpiderFinished" }, 90502006);
        // The spider events bring the total to eight, five more than the volley's three.
        Assert.Equal(8, Alive(minions).Count());
    }

    // A wave of five spiders ends (attack1_2) as its fifth summon dies, and no later death plays it again.
    [Fact]
    public void TheMushroomKingsSpiderWaveEndsOnce()
    {
        CombatRole boss = Boss(512005);
        boss.modelManager.aniController.RaiseEvent("OnHitGround");
        boss.modelManager.aniController.RaiseEvent("OnSpawnSpiders");
        RoleStateMachine sm = boss.roleStateMachine;
        int ends = 0;
        // Alive is a snapshot taken once, so roles spawned after the loop starts are not killed by
        // it.
        foreach (CombatRole minion in Alive(502003, 502004, 502005, 502006))
        {
            Run.Kill(minion);
            // The state is read right after each kill and before any frame, so only an immediate
            // switch to attack1_2 is counted.
            if (sm.CurrentState == sm.anyAnimActionState && sm.anyAnimActionState.actionName == "attack1_2") ends++;
            // Waiting for idle between kills lets a later death start attack1_2 again if it would,
            // and a repeat would then show as a second count.
            Run.Until(() => sm.CurrentState == sm.idleState);
        }
        Assert.Equal(1, ends);
    }

    [Fact]
    public void TheSlimeKingJumpsToTheLeftCornerFacingTheMiddle()
    {
        CombatRole king = Boss(512003);
        king.position = new Vector3(9.5f, 0f, 0f);
        // The king starts at x 9.5 facing left, so facingRight can only have come from the jump
        // event.
        king.roleMovement.UpdateFacing(Vector2.left);
        king.modelManager.aniController.RaiseEvent("OnHit_SlimeKing_skill1_7_Jump");
        Assert.True(king.roleMovement.facingRight);
    }

    // Every projectile row's prefab launched at the player; each listener kind's damage event raised once, as its animation would.
    [Fact]
    public void EveryProjectilePrefabHurtsThePlayer()
    {
        CombatRole_Player hero = Run.MainHome();
        Dictionary<string, string> events = new Dictionary<string, string> { { "Blast", "OnExplosion" }, { "Bomb", "OnExplosion" }, { "ExplosionAtPoint", "OnExplosion" },
            { "Meteor", "OnExplosion" }, { "Mushroom", "OnExplosion_ForMushroom" }, { "Goblin_Voodo", "OnExplosion_Fire" } };
        // Kinds that are not in events get OnHit; kinds in hinders are judged by the buff they put
        // on the hero rather than by lost HP.
        Dictionary<string, int> hinders = new Dictionary<string, int> { { "FollowDot_Net", Config.BUFF_FROZEN }, { "Swamp", 2011005 } };
        HashSet<string> kinds = new HashSet<string>();
        foreach (StaticData_ProjectileItem row in StaticDataManager.projectileLib.projectileList)
        {
            // Each row starts from an idle hero at full HP at the origin, so the HP check sees
            // only this projectile's damage.
            Run.Until(() => hero.roleStateMachine.CurrentState == hero.roleStateMachine.idleState);
            hero.roleAttr.SetCurHP(hero.roleAttr.curMaxHP);
            hero.position = Vector3.zero;
            BaseProjectile proj = CombatFieldUtils.SpawnProjectile(row, ENUM_TeamType.E_Enemy, 0, 1f, 10f, false, false, hero.positionV2, hero.positionV2, 0f, 1f);
            // The kind is the listener's class name after the ProjectileSkillListener_ prefix, so
            // a class ProjectileSkillListener_Bomb gives Bomb, which raises OnExplosion.
            string kind = proj.modelManager.GetComponent<ProjectileSkillListener>().GetType().Name.Substring("ProjectileSkillListener_".Length);
            string e;
            int buff;
            // Only the first row of each kind is fired; later rows of a kind already tried are
            // disposed unchecked.
            if (!kinds.Add(kind))
            {
                proj.Dispose();
                continue;
            }
            // GetHitRoles is raised before the kind's damage event.
            proj.modelManager.aniController.RaiseEvent("GetHitRoles");
            proj.modelManager.aniController.RaiseEvent(events.TryGetValue(kind, out e) ? e : "OnHit");
            if (hinders.TryGetValue(kind, out buff))
                Assert.True(hero.buffManager.GetBuffById(buff) != null, kind + " did not hinder");
            else
                Assert.True(hero.roleAttr.curHP < hero.roleAttr.curMaxHP, kind + " did no damage");
            proj.Dispose();
        }
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AFireThrustersEachHitEventBurnsThePlayerAgain()
    {
        CombatRole_Player hero = Run.MainHome();
        BaseProjectile proj = CombatFieldUtils.SpawnProjectile(StaticDataManager.projectileLib.GetProjectileById(90503001), ENUM_TeamType.E_Enemy, 0, 1f, 10f, false, false, hero.positionV2, hero.positionV2, 0f, 10f);
        // The same projectile stays for both hits; each pass waits for idle, walks onto it and
        // checks HP fell again, so a thruster that burns only on its first OnHit fails at i = 1.
        for (int i = 0; i < 2; i++)
        {
            Run.Until(() => hero.roleStateMachine.CurrentState == hero.roleStateMachine.idleState);
            Assert.True(Run.WalkTo(proj.transform.position));
            float hp = hero.roleAttr.curHP;
            proj.modelManager.aniController.RaiseEvent("OnHit");
            Assert.True(hero.roleAttr.curHP < hp, "hit " + i + " did no damage");
        }
    }

    [Fact]
    public void AMoveInTrapFiresOnceForTwoAlliesInIt()
    {
        Run.MainHome(root => Run.Child(root, "trap", new Vector2(3f, 0f)).gameObject.AddComponent<SceneEdit_Trap_MoveInTrigger>().resPath = "Traps/Trap_MoveIn");
        // Both allies stand on the trap with their AI off; after one Engine.Step exactly one
        // projectile must be flying, not one per ally.
        for (int i = 0; i < 2; i++)
            CombatFieldUtils.SpawnRole(1003, 10030, 2001, new Vector3(3f, 0f, 0f), ENUM_TeamType.E_Ally).aiManager.isAIWorking = false;
        Engine.Step();
        Assert.Single(Run.Flying());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AMoveInTrapFiresWhenThePlayerWalksIn()
    {
        Run.MainHome(root =>
        {
            SceneEdit_Trap_MoveInTrigger trap = Run.Child(root, "trap", new Vector2(3f, 0f)).gameObject.AddComponent<SceneEdit_Trap_MoveInTrigger>();
            trap.resPath = "Traps/Trap_MoveIn";
            trap.cooldown = 5f;
        });
        // With the player still away, 30 frames must fire nothing; walking onto the trap must then
        // launch exactly one enemy-team shot with baseATK 12.
        Engine.Run(30);
        Assert.Empty(Run.Flying());
        Assert.True(Run.WalkTo(new Vector2(3f, 0f)));
        BaseProjectile dagger = Run.Flying().Single();
        Assert.Equal(ENUM_TeamType.E_Enemy, dagger.teamType);
        Assert.Equal(12f, dagger.baseATK);
        Assert.Empty(Engine.exceptions);
    }
}
