/*
 * Plays whole runs through the Run helpers, from the title to the main home, through levels and
 * treasure zones, to the finish panel, death, revive and resume. Each test checks the HUD,
 * GameStarter's level bookkeeping or the saved run file. GameStarter.instance keeps levelList and
 * curlevelIdx across scene loads, and LevelName with Last turns a list entry into the bare scene
 * name that Run.Ready waits for. Tests reach each state by stepping frames with Run.Until and by
 * calling UI button callbacks directly, and each ends by checking that Engine.exceptions is empty.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RunTests
{
    static string LevelName(int idx)
    {
        // Maps a level id from GameStarter's list to the scene path stored in the scene table.
        return StaticDataManager.sceneLib.GetSceneDataById(GameStarter.instance.levelList[idx]).scenePath;
    }

    static string Last(string path)
    {
        // Keeps the text after the last slash, so "a/b/c" gives "c"; with no slash LastIndexOf
        // returns -1 and the whole string is kept.
        return path.Substring(path.LastIndexOf('/') + 1);
    }

    [Fact]
    public void NewRunFromTheTitleReachesTheMainHomeHudThatFollowsThePlayer()
    {
        CombatRole_Player p = Run.MainHome();

        Assert.Equal(Vector3.zero, p.position);
        Assert.Equal("true", PlayerPrefs.GetString("Tutorial_01_MainHall"));
        // Starting gold is the configured start coin plus the player's own startCoin.
        Assert.Equal(Config.STARTCOIN + p.startCoin, p.gold);
        Assert.Contains(p.equipManager.weaponData.equipId, Config.INITWEAPONLIST);
        Assert.Contains(p.equipManager.armorData.equipId, Config.INITARMORLIST);
        Assert.NotNull(p.roleStateMachine.GetActionState(Config.ACTION_ACTION1));
        // No run save exists until a level is entered.
        Assert.False(File.Exists(Runtime_PlayerCombatFieldData.path));

        UI_PlayerInfo info = UIManager.instance.combatfieldPanel.playerInfoList[0];
        Assert.Same(p, info.ownerPlayer);
        p.AdjustGold(7);
        p.AdjustKey(2);
        p.AdjustSoul(3);
        p.AddProtection(1);
        // The HUD fields checked below follow each of these changes, with no frames stepped in
        // between.
        p.roleAttr.AdjustHP(-10f, false);
        p.roleAttr.SetCurMP(1);
        p.OnGetHPBottle(1);
        // With MP set to 1, the bar's fill is 1 over max MP.
        Assert.Equal(1f / p.roleAttr.maxMP, info.mpBar.fillAmount);
        Assert.Equal("1/" + p.maxHPBottle, info.hpBottleText.text);
        Assert.Equal((Config.STARTCOIN + p.startCoin + 7).ToString(), info.goldText.text);
        Assert.Equal("2", info.keyText.text);
        Assert.Equal(p.soul.ToString(), info.soulText.text);
        Assert.Equal("1", info.protectionText.text);
        // HP is shown rounded up on both sides, so 89.5 out of 100 displays as "90/100".
        Assert.Equal(Mathf.CeilToInt(p.roleAttr.curHP) + "/" + Mathf.CeilToInt(p.roleAttr.curMaxHP), info.hpText.text);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void WalkingIntoTheExitLoadsTheNextLevelAndSavesTheRun()
    {
        CombatRole_Player p = Run.MainHome(null, 2);
        Run.Level(null, 2);
        string first = LevelName(0);

        // Exit 1 of the home leads into the first level.
        Run.WalkOut(1);
        Run.Until(() => Run.Ready(Last(first)));

        // Once inside level 0, curlevelIdx already points at the next level, 1.
        Assert.Equal(1, GameStarter.instance.curlevelIdx);
        Assert.Equal(new Vector3(0f, 0f, 0f), p.position);
        // The save is written on entering a level and records the index of the level just entered,
        // 0, along with the level list and gold.
        Runtime_PlayerCombatFieldData save = JsonUtility.FromJson<Runtime_PlayerCombatFieldData>(File.ReadAllText(Runtime_PlayerCombatFieldData.path));
        Assert.Equal(0, save.levelIdx);
        Assert.Equal(GameStarter.instance.levelList, save.levelList);
        Assert.Equal(p.gold, save.curGold);

        Run.WalkOut(0);
        // The second exit loads levelList[1] and moves the index on to 2.
        Run.Until(() => Run.Ready(Last(LevelName(1))));
        Assert.Equal(2, GameStarter.instance.curlevelIdx);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheTreasureExitLeadsIntoTheTreasureZoneAndBack()
    {
        Run.MainHome();
        Run.Level(null, 2);
        GameStarter gs = GameStarter.instance;
        // Fixed ids make the scene names asserted below predictable, and the single treasure entry
        // is the one the exit leads to.
        gs.levelList[0] = 100101;
        gs.levelTreasureList.Clear();
        gs.levelTreasureList.Add(100901);
        // Set to 100 so the treasure exit's hint shows, as asserted below.
        Config.SHOWTREASUREEXITCHANCE = 100;

        Run.WalkOut();
        Run.Until(() => Run.Ready("Graveyard_Common_01"));
        CombatField_Zones main = CombatFieldInfo.instance.curZone;
        // The treasure hint sits on the exit that leads to the next zone, so its index is looked
        // up rather than assumed.
        int idx = main.zoneData.leaveZoneList.FindIndex(l => l.leaveType == CombatField_ZoneItem_Leave.ENUM_LeaveType.E_NextZone);
        Assert.True(main.zoneData.leaveZoneList[idx].treasureExitHint.treasureIcon.activeSelf);
        Assert.True(gs.hasTreasureList[0]);

        Run.WalkOut(idx);
        // Zone changes happen within the level scene, so the test waits for a new zone and for
        // input to come back on instead of using Run.Ready.
        Run.Until(() => CombatFieldInfo.instance.curZone != main && PlayerInput.canGetInput);
        Assert.Equal("Graveyard_Treasure_01_Zone", CombatFieldInfo.instance.curZone.name);
        Assert.True(gs.foundTreasureList[0]);

        Run.WalkOut(0);
        Run.Until(() => CombatFieldInfo.instance.curZone == main && PlayerInput.canGetInput);
        // Visiting the treasure zone and coming back leaves the level index unchanged.
        Assert.Equal(1, gs.curlevelIdx);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheLastLevelsFinishShowsTheVictoryPanelSavesTheResultsAndLeadsToANewRun()
    {
        CombatRole_Player p = Run.MainHome();
        Run.WalkOut();
        Run.Until(() => Run.Ready(Last(LevelName(0))));
        RuntimeDataManager.combatFieldData.OnPlayerKillRole(501001);
        p.AdjustSoul(25);
        p.inventory.AddItem(1970101, 2);
        // Soul and ore are captured after the pickups so the finish can be checked against them.
        int soul = p.soul, iron = RuntimeDataManager.resouceItemData.GetResourceCount(1970101);

        // Finishing over the network call to all reaches the finish panel without further frames.
        MultiPlay_Logic.instance.photonView.RPC("OnGameFinished", PhotonTargets.All);

        UI_Finished panel = UIManager.instance.finishedPanel;
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(panel.victoryEffect.activeSelf);
        // The panel shows the 25 soul gained this run, while the world data keeps the player's
        // total.
        Assert.Equal("25", panel.soulText.text);
        Assert.Equal(soul, RuntimeDataManager.worldData.curMainPlayerSoul);
        Assert.Equal(1, RuntimeDataManager.worldData.finishCount_Normal);
        Assert.Equal(1, RuntimeDataManager.worldData.GetKDDataByRoleId(501001).killCount);
        Assert.Equal(iron + 2, RuntimeDataManager.resouceItemData.GetResourceCount(1970101));
        // A finished run deletes its save so it cannot be resumed.
        Assert.False(File.Exists(Runtime_PlayerCombatFieldData.path));

        panel.OnBTNCallback_Restart();
        Run.Until(() => UIManager.instance.tutorialTextFramePanel.gameObject.activeSelf);
        Assert.Equal("MainHome", Last(Application.loadedLevelName));
        // Soul carries over into the new run.
        Assert.Equal(soul, p.soul);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void DeathWithoutReviveShowsTheFailedPanelAndLeadsToANewRun()
    {
        CombatRole_Player p = Run.MainHome();
        Run.WalkOut();
        Run.Until(() => Run.Ready(Last(LevelName(0))));

        // Damage is passed as a negative amount one point beyond max HP, which kills the player
        // outright.
        p.TakeDamage(-(p.roleAttr.curMaxHP + 1f), DMGResult.Enum_DMG_HitType.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.right);
        Run.Until(() => UIManager.instance.finishedPanel.gameObject.activeSelf);
        Run.Until(() => UIManager.instance.finishedPanel.generalGO.activeSelf); // the revive countdown runs out

        Assert.True(p.isDie);
        Assert.True(UIManager.instance.finishedPanel.failEffect.activeSelf);
        Assert.False(UIManager.instance.combatfieldPanel.inputPanel.gameObject.activeSelf);
        Assert.False(File.Exists(Runtime_PlayerCombatFieldData.path));
        // A failed run adds nothing to the normal finish count.
        Assert.Equal(0, RuntimeDataManager.worldData.finishCount_Normal);

        UIManager.instance.finishedPanel.OnBTNCallback_Restart();
        Run.Until(() => UIManager.instance.tutorialTextFramePanel.gameObject.activeSelf);
        // Run.player is read again because restarting gives a new player.
        Assert.False(Run.player.isDie);
        Assert.True(Run.player.roleAttr.curHP > 0f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AFallenPlayerIsOfferedTheAdReviveOnceInARun()
    {
        CombatRole_Player p = Run.MainHome();
        Run.WalkOut();
        Run.Until(() => Run.Ready(Last(LevelName(0))));
        UI_Finished panel = UIManager.instance.finishedPanel;
        // This is the live dictionary, so later reads see what the fall saved.
        Dictionary<int, int> ore = RuntimeDataManager.resouceItemData.resourceCount;
        int oreBefore = ore.GetValueOrDefault(1970101);
        p.inventory.AddItem(1970101, 2);

        Run.Kill(p);
        Run.Until(() => Run.Shown(panel));
        Assert.True(panel.countingDownGO.activeSelf && !panel.generalGO.activeSelf);
        // The revive countdown starts at 9.
        Assert.Equal("9", panel.text_countingDown.text);
        Engine.Step();
        panel.OnBTNCallback_Revive();
        // Reviving clears the death and adds buff 2001001.
        Run.Until(() => !p.isDie && p.buffManager.GetBuffById(2001001) != null);
        Run.Back();
        Assert.False(Run.Shown(panel));
        Assert.True(RuntimeDataManager.combatFieldData.isADRevived);

        // The second fall waits for that buff to end so it is not absorbed.
        Run.Until(() => p.buffManager.GetBuffById(2001001) == null);
        Run.Kill(p);
        Run.Until(() => Run.Shown(panel));
        // The second fall goes straight to the failed panel with no countdown, since isADRevived
        // is already set for this run.
        Assert.True(panel.generalGO.activeSelf && !panel.countingDownGO.activeSelf);
        Assert.Equal(StaticDataManager.languageLib.GetLanaguage("uiText_Finish_failed"), panel.finishText.text);
        // The run's loot, saved at the first fall, is not saved again at the second.
        Assert.Equal(oreBefore + 2, ore[1970101]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ASavedRunIsResumedByTheTitlesStart()
    {
        CombatRole_Player p = Run.MainHome();
        p.SetGold(77);
        p.AdjustKey(3);
        int weapon = p.equipManager.weaponData.equipId;
        Run.WalkOut();
        string first = Last(LevelName(0));
        Run.Until(() => Run.Ready(first));
        var levels = GameStarter.instance.levelList.ToArray();

        // Restart returns to the title, and the start button then resumes the saved run rather
        // than starting a new one.
        Run.Restart();
        UIManager.instance.titlePanel.BTNCallback_OnStartGame();
        Run.Until(() => Run.Ready(first));

        p = Run.player;
        Assert.Equal(77, p.gold);
        Assert.Equal(3, p.key);
        Assert.Equal(weapon, p.equipManager.weaponData.equipId);
        Assert.Equal(levels, GameStarter.instance.levelList.ToArray());
        // The resumed run restores gold, keys, weapon, the level list and the index pointing past
        // the first level.
        Assert.Equal(1, GameStarter.instance.curlevelIdx);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AResumedArenaRunStaysOnItsLayer()
    {
        Run.MainHome();
        GameStarter.instance.RestartGameForArenaTower(true);
        Run.Until(() => Run.Ready("ArenaTower_Common_01"));
        int layer = RuntimeDataManager.arenaTowerData.curLayer;

        Run.Restart();
        UIManager.instance.titlePanel.BTNCallback_OnStartGame();
        Run.Until(() => Run.Ready("ArenaTower_Common_01"));
        // Resuming an arena run keeps its layer instead of starting over.
        Assert.Equal(layer, RuntimeDataManager.arenaTowerData.curLayer);
        Assert.Equal(1, GameStarter.instance.curlevelIdx);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheMovePadMovesThePlayerAndTheKeysRunItsActionsOnlyWhileInputIsOn()
    {
        CombatRole_Player p = Run.MainHome();

        // WalkTo returns true once the player arrives; walking left turns the player to face left.
        Assert.True(Run.WalkTo(new Vector2(-2f, 1f)));
        Assert.False(p.roleMovement.facingRight);

        UIManager.instance.combatfieldPanel.inputPanel.BTNCallback_OnKeyDown(Config.ACTION_ACTION1);
        Assert.IsType<State_Action>(p.roleStateMachine.CurrentState);
        UIManager.instance.combatfieldPanel.inputPanel.BTNCallback_OnKeyUp(Config.ACTION_ACTION1);
        // Releasing the key lets the action end, and the machine returns to idle over later
        // frames.
        Run.Until(() => p.roleStateMachine.CurrentState == p.roleStateMachine.idleState);

        PlayerInput.DisableInput();
        Vector3 at = p.position;
        // With input off, WalkTo gives up after 30 frames without reaching the 0.3 radius, and the
        // player has not moved.
        Assert.False(Run.WalkTo(Vector2.zero, 0.3f, 30));
        Assert.Equal(at, p.position);
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>
    /// Builds a group with one trigger and one event; id and active are what other groups' events
    /// refer to and switch.
    /// </summary>
    static CombatField_Zone_TEGroup Group(int id, bool active, CombatField_Zone_Trigger.ENUM_ZoneTriggerType trigger, CombatField_Zone_Event e)
    {
        CombatField_Zone_TEGroup group = new CombatField_Zone_TEGroup { uniqueId = id, isActive = active };
        group.triggerList.Add(new CombatField_Zone_Trigger { triggerType = trigger });
        group.eventList.Add(e);
        return group;
    }

    [Fact]
    public void ZoneTriggerGroupsRunTheirEventsToVictoryAndToDefeat()
    {
        Run.MainHome();
        // Group 1 is active on entering and opens group 2, whose win fires when all enemies die;
        // group 3 would fail the zone but stays inactive, so the first level ends in victory.
        Run.Level(root => root.GetComponent<CombatField_Zones>().teManager.groupList.AddRange(new[] {
            Group(1, true, CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_EnterZone, new CombatField_Zone_Event_Active_SetTEGroup { isOpen = true, groupId = 2 }),
            Group(2, false, CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_AllEnemyDie, new CombatField_Zone_Event_ZoneFinish()),
            Group(3, false, CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_AllEnemyDie, new CombatField_Zone_Event_ZoneFinish { finishType = CombatField_Zone_Event_ZoneFinish.ENUM_ZoneFinishType.E_Failed }) }));
        Run.WalkOut();
        Run.Until(() => Run.Ready(Last(LevelName(0))) && CombatFieldInfo.instance.isVictory);
        CombatField_Zones zone = CombatFieldInfo.instance.curZone;
        Assert.True(zone.isVictory);
        // Group 2, opened by group 1, is inactive again once it has fired.
        Assert.False(zone.teManager.groupList[1].isActive);
        Assert.False(UIManager.instance.finishedPanel.gameObject.activeSelf);

        Run.Level(root => root.GetComponent<CombatField_Zones>().teManager.groupList.Add(
            Group(1, true, CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_AllEnemyDie, new CombatField_Zone_Event_ZoneFinish { finishType = CombatField_Zone_Event_ZoneFinish.ENUM_ZoneFinishType.E_Failed })));
        Run.WalkOut();
        // In the second level an active failed finish fires when all enemies die, which brings up
        // the failed panel.
        Run.Until(() => UIManager.instance.finishedPanel.gameObject.activeSelf);
        Assert.True(UIManager.instance.finishedPanel.generalGO.activeSelf);
        // The player stays in the second level's scene, with input off and no victory.
        Assert.Equal(Last(LevelName(1)), Last(Application.loadedLevelName));
        Assert.False(PlayerInput.canGetInput);
        Assert.False(CombatFieldInfo.instance.isVictory);
        Assert.Empty(Engine.exceptions);
    }
}
