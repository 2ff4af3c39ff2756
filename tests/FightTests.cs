/*
 * Exercises combat in two ways. Direct calls cover the damage calculator's hit, crit, defence,
 * miss and result-pool rules, a passive that applies fire on hit, and the block direction and
 * protection charges inside TakeDamage. Scripted play in the main home through the Run helpers
 * covers killing a spawned monster and collecting its gold, the monster AI approaching and
 * striking, poison stacking, the revive passive followed by the ad revive, ad chests, a weapon
 * swap, the on-screen keys, and talents that must not grow when applied again. Field and Spawned
 * build the fixtures, and Dmg wraps one calculation.
 */
using System.Collections.Generic;
using System.Reflection;
using EnumDefine;
using UnityEngine;
using Xunit;
using Hit = DMGResult.Enum_DMG_HitType;

public class FightTests
{
    // The tables and a combat field holding one ally pet, one skeleton and one player, all at the origin.
    static CombatRole Field(out CombatRole skel, out CombatRole_Player hero)
    {
        Play.Tables();
        // The field object is created before any role is spawned, and every role stands at the
        // origin, so distance plays no part in the damage checks.
        new GameObject("field").AddComponent<CombatFieldInfo>();
        CombatRole pet = CombatFieldUtils.SpawnRole(1003, 10030, 2001, Vector3.zero, ENUM_TeamType.E_Ally);
        skel = CombatFieldUtils.SpawnRole(501001, 20201001, 1004, Vector3.zero, ENUM_TeamType.E_Enemy);
        // The player is created through PhotonNetwork.Instantiate and set up with InitRole, unlike
        // the two roles made by SpawnRole.
        hero = PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0).GetComponent<CombatRole_Player>();
        hero.InitRole(1001, 1000000, 1001, ENUM_TeamType.E_Ally, 1);
        return pet;
    }

    /// <summary>
    /// Runs one calculation with the third argument fixed at 1, returns the result to
    /// DamageCalculator's pool and gives back the damage, which the checks read as a positive
    /// amount.
    /// </summary>
    static float Dmg(CombatRole atk, CombatRole def, bool isCrit, out Hit hit)
    {
        DMGResult r = DamageCalculator.CalculateDMG(atk, def, 1f, isCrit);
        hit = r.hitType;
        DamageCalculator.RecycleDamageResult(r);
        return r.damageValue;
    }

    [Fact]
    public void DamageRules_CritDefenceFloorMissFirePassiveBlockAndProtection()
    {
        CombatRole skel;
        CombatRole_Player hero;
        CombatRole pet = Field(out skel, out hero);
        Hit hit;
        // With these tables a plain hit does 4 and a crit does 6, a ratio of 1.5.
        Assert.Equal(4f, Dmg(pet, skel, false, out hit));
        Assert.Equal(Hit.E_Hit, hit);
        Assert.Equal(6f, Dmg(pet, skel, true, out hit));
        Assert.Equal(Hit.E_Crit, hit);
        // A defence of 30 cuts the 4 down to 2, and a defence of 150 still leaves 1, so a large
        // defence does not bring a landed hit to zero.
        skel.roleAttr.defBase.baseValue = 30f;
        Assert.Equal(2f, Dmg(pet, skel, false, out hit));
        skel.roleAttr.defBase.baseValue = 150f;
        Assert.Equal(1f, Dmg(pet, skel, false, out hit));
        // isMiss forces a miss with 0 damage even when a crit is asked for.
        skel.roleAttr.isMiss = true;
        Assert.Equal(0f, Dmg(pet, skel, true, out hit));
        Assert.Equal(Hit.E_Miss, hit);
        // The pet and the hero are both allies, and a hit between them comes back as a miss with 0
        // damage.
        Assert.Equal(0f, Dmg(pet, hero, false, out hit));
        Assert.Equal(Hit.E_Miss, hit);
        // A calculation takes a result from dmgResultList and Dmg returns it, so the pool size
        // before and after one call must be the same.
        int pooled = DamageCalculator.dmgResultList.Count;
        Dmg(skel, hero, false, out hit);
        Assert.Equal(pooled, DamageCalculator.dmgResultList.Count);

        skel.roleAttr.isMiss = false;
        // isMiss is cleared first, otherwise this hit would miss; one hit with passive 3063001 at
        // level 1 sets the skeleton's fire buff to 5.
        pet.passiveManager.AddPassiveById(3063001, 1, false);
        pet.OnHitRoles(new List<CombatRole> { skel }, 1f);
        Assert.Equal(5, skel.buffManager.GetBuffById(Config.BUFF_FIRE).value);

        float hp = hero.roleAttr.curHP;
        // _isBlockState is private, so it is set through reflection. While blocking, the 5 damage
        // from the left is fully stopped but the same hit from the right lands, so the direction
        // of the hit decides the block.
        typeof(CombatRole).GetField("_isBlockState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hero, true);
        // TakeDamage takes a negative amount: -5 lowers curHP by 5.
        hero.TakeDamage(-5f, Hit.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.left, false, false);
        Assert.Equal(hp, hero.roleAttr.curHP);
        hero.TakeDamage(-5f, Hit.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.right, false, false);
        Assert.Equal(hp - 5f, hero.roleAttr.curHP);
        typeof(CombatRole).GetField("_isBlockState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hero, false);
        // One protection charge absorbs the next hit whole: HP stays at hp - 5, the charge drops
        // to 0 and isCleanDamage is set. The following hit, with no charge left, brings HP to hp -
        // 10.
        hero.curProtection = 1;
        hero.TakeDamage(-5f, Hit.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.left, false, false);
        Assert.Equal(hp - 5f, hero.roleAttr.curHP);
        Assert.Equal(0, hero.curProtection);
        Assert.True(hero.isCleanDamage);
        hero.TakeDamage(-5f, Hit.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.left, false, false);
        Assert.Equal(hp - 10f, hero.roleAttr.curHP);
    }

    // MainHome with one spawner of roleId at `at`; returns the monster it spawned.
    static CombatRole Spawned(Vector2 at, int roleId = 501001)
    {
        Run.MainHome(root =>
        {
            Run.Spawner(root, at, roleId);
            // A group whose AllEnemyDie trigger fires a ZoneFinish event, so the zone reaches
            // victory once the single spawned monster is gone.
            CombatField_Zone_TEGroup group = new CombatField_Zone_TEGroup();
            group.triggerList.Add(new CombatField_Zone_Trigger { triggerType = CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_AllEnemyDie });
            group.eventList.Add(new CombatField_Zone_Event_ZoneFinish());
            root.GetComponent<CombatField_Zones>().teManager.groupList.Add(group);
        });
        // Takes the first enemy among the zone's roles; the result is null if the spawner has not
        // spawned anything.
        return CombatFieldUtils.GetZoneRoles().Find(r => r.teamType == ENUM_TeamType.E_Enemy);
    }

    static LootItem Loot(int itemId)
    {
        // Skips null and inactive objects and returns null when no loot item with that id is on
        // the ground.
        return CombatFieldInfo.instance.curZone.activeObjectList.Find(o => o != null && o.isActive && o is LootItem && ((LootItem)o).itemData.itemId == itemId) as LootItem;
    }

    [Fact]
    public void PlayerKillsASpawnedMonsterAndPicksUpItsDrop()
    {
        // The monster stands 0.6 to the hero's right, and its AI is switched off so that only the
        // hero's attacks drive the fight.
        CombatRole skel = Spawned(new Vector2(0.6f, 0f));
        CombatRole_Player hero = Run.player;
        Assert.Equal(501001, skel.roleId);
        UI_FloatingHPBar bar = UIManager.instance.combatfieldPanel.floatingHPList.Find(b => b.ownerRole == skel);
        skel.aiManager.isAIWorking = false;
        int gold = hero.gold, soul = hero.soul;
        Assert.True(Run.WalkTo(skel.positionV2, 0.5f));
        // Each round waits for idle, taps attack, checks that the action state started and raises
        // "OnHit" by hand, because hits resolve on that animation event. The limit of 20 rounds
        // makes a monster that never dies fail the assertion below instead of looping forever.
        for (int i = 0; i < 20 && !skel.isDie; i++)
        {
            Run.Until(() => hero.roleStateMachine.CurrentState == hero.roleStateMachine.idleState);
            Run.Tap(Config.ACTION_ACTION1);
            Assert.IsType<State_Action>(hero.roleStateMachine.CurrentState);
            hero.modelManager.aniController.RaiseEvent("OnHit");
        }
        Assert.True(skel.isDie);
        Assert.Equal(0f, bar.hpbar.rectTransform.sizeDelta.x);
        // Victory is not reached at the moment of death; it comes only after the dead monster is
        // removed, which the two waits below rely on.
        Assert.False(CombatFieldInfo.instance.curZone.isVictory);
        Assert.Equal(1, RuntimeDataManager.combatFieldData.kdData.Find(k => k.roleId == 501001).killCount);
        Run.Until(() => skel == null && Loot(Config.LOOTID_GOLD) != null);
        Run.Until(() => CombatFieldInfo.instance.curZone.isVictory);
        // Up to three walks collect whatever gold is still lying there; in this setup the drop
        // totals 3 gold and gives no soul.
        for (int i = 0; i < 3 && Loot(Config.LOOTID_GOLD) != null; i++)
            Assert.True(Run.WalkTo(Loot(Config.LOOTID_GOLD).positionV2));
        Run.Until(() => hero.gold == gold + 3 && hero.soul == soul);
    }

    [Fact]
    public void MonsterAIWalksUpAndAttacksThePlayer()
    {
        // Starting 4 units away with the AI on, the skeleton must pick the hero as its target,
        // close to within 0.9 and begin an attack action, whose raised hit event then lowers the
        // hero's HP.
        CombatRole skel = Spawned(new Vector2(4f, 0f));
        CombatRole_Player hero = Run.player;
        float hp = hero.roleAttr.curHP;
        Run.Until(() => skel.roleStateMachine.CurrentState is State_Action);
        Assert.Same(hero, skel.aiManager.targetRole);
        Assert.InRange(Vector2.Distance(skel.positionV2, hero.positionV2), 0f, 0.9f);
        skel.modelManager.aniController.RaiseEvent("OnHit");
        Assert.True(hero.roleAttr.curHP < hp);
    }

    [Fact]
    public void TheSpiderQueensBitePoisonsAndThePoisonStacksTicksAndEnds()
    {
        CombatRole_Player hero = Run.MainHome();
        // The spider stands 0.5 to the hero's right and is turned to face left toward the hero, so
        // its Attack1 hit event reaches the hero with its AI off.
        CombatRole spider = CombatFieldUtils.SpawnRole(512004, 20212004, 1010, hero.position + new Vector3(0.5f, 0f, 0f), ENUM_TeamType.E_Enemy);
        spider.aiManager.isAIWorking = false;
        spider.roleMovement.UpdateFacing(Vector2.left);
        spider.modelManager.aniController.RaiseEvent("OnHit_Attack1");
        Assert.Equal(1, hero.buffManager.GetBuffById(2911201).value);
        float hp = hero.roleAttr.curHP;
        // The bite gives one poison stack, and three more raise the value to 4.
        CombatFieldUtils.AddBuff(hero, hero, 2911201, 3);
        Assert.Equal(4, hero.buffManager.GetBuffById(2911201).value);
        Run.Until(() => hero.buffManager.GetBuffById(2911201) == null);
        // From the restack until the buff ends, the hero loses 3 × 8 = 24 HP.
        Assert.Equal(hp - 3 * 8, hero.roleAttr.curHP);
    }

    [Fact]
    public void RevivePassiveSavesThePlayerOnceThenTheAdRevive()
    {
        CombatRole_Player hero = Run.MainHome();
        // With the level 1 heart passive, the first death revives the hero under buff 2001001. Max
        // HP loses ceil(70% of max), so 100 would become 30, HP is refilled to the new max, and
        // the hero cannot be hit while the buff lasts.
        hero.passiveManager.AddPassiveById(Config.PASSIVEID_HEART_LV1, 1, false);
        float max = hero.roleAttr.curMaxHP;
        Run.Kill(hero);
        Assert.True(hero.isDie);
        Run.Until(() => !hero.isDie && hero.buffManager.GetBuffById(2001001) != null);
        Assert.True(RuntimeDataManager.combatFieldData.isRevived);
        Assert.Equal(max - Mathf.CeilToInt(max * 0.7f), hero.roleAttr.curMaxHP);
        Assert.Equal(hero.roleAttr.curMaxHP, hero.roleAttr.curHP);
        Assert.False(hero.roleStatus.canBeHit.curStatus);
        Run.Until(() => hero.buffManager.GetBuffById(2001001) == null);
        // A second death after the buff ends is not saved by the passive; the finished panel
        // opens, and its revive button brings the hero back.
        Run.Kill(hero);
        Run.Until(() => UIManager.instance.finishedPanel.gameObject.activeSelf);
        Assert.True(hero.isDie);
        UIManager.instance.finishedPanel.OnBTNCallback_Revive();
        Run.Until(() => !hero.isDie);
    }

    [Fact]
    public void TwoAdChestsEachWaitOnTheLoadingPanelAndOpenAfterTheirVideos()
    {
        ActiveObject_Chest[] chests = new ActiveObject_Chest[2];
        Run.MainHome(root =>
        {
            // Both chests open on a button click and need an ad first; they sit 2 units apart on
            // the same column.
            for (int i = 0; i < 2; i++)
            {
                chests[i] = Run.Child(root, "chest" + i, new Vector2(-3f, 2f * i)).gameObject.AddComponent<ActiveObject_Chest>();
                chests[i].actionType = ActiveObject_Base.Enum_ActiveActionType.E_BtnClick;
                chests[i].isNeedAD = true;
                chests[i].activeObjName = "chest";
            }
        });
        UI_AdLoading loading = UIManager.instance.adLoadingPanel;
        // Each chest must show the ad loading panel, wait for it to close and end inactive, so the
        // second chest proves the ad flow works again after the first.
        foreach (ActiveObject_Chest chest in chests)
        {
            Run.Use(chest, false);
            Assert.True(loading.gameObject.activeSelf);
            Run.Until(() => !loading.gameObject.activeSelf);
            Assert.False(chest.isActive);
        }
    }

    [Fact]
    public void PickButtonSwapsAWeaponShownInTheComparePanelAndOpensAChest()
    {
        ActiveObject_Chest chest = null;
        ActiveObject_SingleItem sword = null;
        CombatRole_Player hero = Run.MainHome(root =>
        {
            chest = Run.Child(root, "chest", new Vector2(-3f, 0f)).gameObject.AddComponent<ActiveObject_Chest>();
            chest.actionType = ActiveObject_Base.Enum_ActiveActionType.E_BtnClick;
            chest.lootId = Config.CHEST_LOOTID_ARENA_01;
            sword = Run.Child(root, "sword", new Vector2(3f, 0f)).gameObject.AddComponent<ActiveObject_SingleItem>();
            sword.actionType = ActiveObject_Base.Enum_ActiveActionType.E_BtnClick;
            sword.itemData = StaticDataManager.lootItemLib.GetLootItemById(1092001);
            sword.param = "[ATTR:E_BaseATK:2]";
        });
        StaticData_EquipItem old = hero.equipManager.weaponData;
        // The expected base ATK is the current value plus the sword's +2 from
        // "[ATTR:E_BaseATK:2]", minus any base ATK from the old weapon's enchant, which is lost in
        // the swap.
        float atkBase = hero.roleAttr.atkBase.current + 2f;
        foreach (var kv in RoleEquipmentManager.ParseAttr(hero.equipManager.weaponEnchant))
            if (kv.Key == ENUM_CombatFieldAttrType.E_BaseATK) atkBase -= kv.Value;
        Assert.True(Run.WalkTo(sword.positionV2));
        // Walking onto the sword opens the compare panel with the new weapon's name before any
        // button is pressed.
        Assert.Equal("Great Sword", UIManager.instance.combatfieldPanel.inputPanel.equipDetailPanel.newEquipItem.equipNameText.text);
        Run.Use(sword, false);
        Assert.Equal(1092001, hero.equipManager.weaponData.equipId);
        Assert.Equal(atkBase, hero.roleAttr.atkBase.current);
        Assert.Equal(RuntimeDataManager.equipData.GetEquipLocked(1092001), RuntimeDataManager.combatFieldData.GetEquipUnlocked(1092001));
        // The weapon replaced in the swap is dropped back into the zone as equipment loot.
        Assert.Contains(CombatFieldInfo.instance.curZone.activeObjectList, o => o is LootItem_Equipment && ((LootItem_Equipment)o).itemData.itemId == old.itemId);
        Run.Use(chest, false);
        Assert.False(chest.isActive);
        // The arena chest's loot id must put at least one item that is not equipment on the
        // ground.
        Run.Until(() => CombatFieldInfo.instance.curZone.activeObjectList.Exists(o => o is LootItem && !(o is LootItem_Equipment)));
    }

    [Fact]
    public void OnScreenKeysSpendMpShowCooldownsJumpEvadeAndDrinkAPotion()
    {
        CombatRole_Player hero = Run.MainHome();
        RoleStateMachine sm = hero.roleStateMachine;
        int mp = hero.roleAttr.curMP;
        Run.Tap(Config.ACTION_ACTION2);
        Assert.Equal(Config.ACTION_ACTION2, ((State_Action)sm.CurrentState).actionName);
        // Tapping action 2 enters its action state and takes exactly its skillMP from current MP.
        Assert.Equal(mp - sm.GetActionState(Config.ACTION_ACTION2).skillData.skillMP, hero.roleAttr.curMP);
        Engine.Step();
        // One engine step after the tap, the key's cooldown overlay is almost full, so the
        // cooldown has just started.
        Assert.True(UIManager.instance.combatfieldPanel.inputPanel.action2BTNKey.cooldownImage.fillAmount > 0.9f);
        Run.Until(() => sm.CurrentState == sm.idleState);
        Run.Tap("ACTION_JUMP");
        Assert.Same(sm.jumpState, sm.CurrentState);
        Run.Until(() => sm.CurrentState == sm.idleState);
        Run.Tap("ACTION_EVADE");
        Assert.Same(sm.evadeState, sm.CurrentState);
        Run.Until(() => sm.CurrentState == sm.idleState);
        // With HP at 50 and 30 in the bottle, one use heals ceil(10% of max HP) and takes the same
        // amount from the bottle; a max of 120 gives 62 HP and 18 left.
        hero.roleAttr.SetCurHP(50f);
        hero.OnGetHPBottle(30);
        Run.Tap(Config.ACTION_USEHPBOTTLE);
        Assert.Equal(50f + Mathf.CeilToInt(hero.roleAttr.curMaxHP * 0.1f), hero.roleAttr.curHP);
        Assert.Equal(30 - Mathf.CeilToInt(hero.roleAttr.curMaxHP * 0.1f), hero.curHPBottle);
    }

    [Fact]
    public void TalentKeysPotionsAndPassivesDoNotGrowWhenTalentsAreAppliedAgain()
    {
        CombatRole_Player hero = Run.MainHome();
        var talents = new List<StaticData_TalentItem>(StaticDataManager.talentLib.talentList);
        // Two extra talents are added: a world parameter giving one key and 50 more bottle
        // capacity, and another adding passive 3063001 at level 1, each reached through map ids
        // 901 and 902 at level 1.
        talents.Add(new StaticData_TalentItem { talentId = 9001, talentType = ENUM_TalentType.E_WorldParam, talentMaxStack = 1, param1 = "[E_HasKey:1][E_HPBottle:50]" });
        talents.Add(new StaticData_TalentItem { talentId = 9002, talentType = ENUM_TalentType.E_AddPassive, talentMaxStack = 1, param1 = "[3063001:1]" });
        StaticDataManager.talentLib.talentList = talents.ToArray();
        var map = new List<StaticData_TalentMapItem>(StaticDataManager.talentMapLib.talentMapList);
        map.Add(new StaticData_TalentMapItem { talentMapId = 901, talentId = 9001 });
        map.Add(new StaticData_TalentMapItem { talentMapId = 902, talentId = 9002 });
        StaticDataManager.talentMapLib.talentMapList = map.ToArray();
        RuntimeDataManager.talentData.talentDic[901] = 1;
        RuntimeDataManager.talentData.talentDic[902] = 1;
        hero.passiveManager.AddPassiveById(3063001, 2, false);
        int key = hero.key, max = hero.maxHPBottle;
        // Applying the talents three times must count them once: one more key, 50 more bottle
        // capacity, and the passive at 2 + 1 = 3.
        for (int i = 0; i < 3; i++)
            hero.AdjustByTalentData(RuntimeDataManager.talentData);
        Assert.Equal(key + 1, hero.key);
        Assert.Equal(max + 50, hero.maxHPBottle);
        Assert.Equal(3, hero.passiveManager.GetPassiveById(3063001).value);
        // A remote copy of a player takes the keys its owner sends, and adds none on the talent string.
        CombatRole_Player remote = PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0).GetComponent<CombatRole_Player>();
        // Owner number 2 makes this copy a remote player's, so the talent string sent by RPC must
        // not add keys to it.
        remote.photonView.owner = new PhotonPlayer(false, 2, "Player 2");
        remote.InitRole(1001, 1000000, 1001, ENUM_TeamType.E_Ally, 1);
        remote.photonView.RPC("AdjustByTalentStringNetwork", PhotonTargets.All, hero.curTalentStr);
        Assert.Equal(0, remote.key);
        // After the key and bottle capacity are reset to their base values, a single apply gives
        // back exactly one key and base + 50.
        hero.SetKey(0);
        hero.OnSetMaxHPBottle(Config.BASE_MAXHPBOTTLE);
        hero.AdjustByTalentData(RuntimeDataManager.talentData);
        Assert.Equal(1, hero.key);
        Assert.Equal(Config.BASE_MAXHPBOTTLE + 50, hero.maxHPBottle);
    }
}
