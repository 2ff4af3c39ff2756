/*
 * Checks each MainHome NPC by placing it in the hall through a zone callback, walking up to it,
 * using it and asserting on its panel, bubbles and saved runtime data. Runs are restarted to prove
 * the new state survives. Because the zone callback reassigns its NPC variable each time the scene
 * is rebuilt, a reload is detected by comparing that variable with the reference captured before
 * the restart. Daily features use a local time server whose clock the test shifts forward, and
 * Offline() restores the disconnected time state afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using RD = RuntimeDataManager;
using SD = StaticDataManager;

// Issue 9: the MainHome NPCs, each reached by walking up to it and pressing the pick key.
public class NpcTests
{
    static UIManager UI { get { return UIManager.instance; } }
    /// <summary>
    /// Resolves a language key in the current language, so the expected texts follow whatever
    /// language is active.
    /// </summary>
    static string L(string key) { return SD.languageLib.GetLanaguage(key); }

    // A new run (as the failed panel's restart does) until `reloaded` and the HUD is up.
    static void NewRun(Func<bool> reloaded, bool restart = true)
    {
        if (restart) GameStarter.instance.RestartGame(true, false);
        UI_Tutorial_TextFrame tutorial = UI.tutorialTextFramePanel;
        Run.Until(() =>
        {
            if (reloaded() && tutorial.gameObject.activeSelf) tutorial.BTNCallback_OnClick();
            // reloaded() is evaluated again because the click above runs inside the same frame and
            // must not end the wait early.
            return reloaded() && Run.Ready("MainHome");
        });
    }

    /// <summary>
    /// Text components under the bubble manager, read to find the text an NPC just said.
    /// </summary>
    static Text[] Bubbles() { return UI.combatfieldPanel.bubbleConversationManager.GetComponentsInChildren<Text>(); }

    /// <summary>
    /// Leaves the time state disconnected, with no time URL and no pending gift, so later tests do
    /// not see server time.
    /// </summary>
    static void Offline()
    {
        TimeManager.timeURL = null;
        // The inner assignment sets isNewGift to false and yields false; negating it sets
        // isDisconnet to true in the same statement.
        TimeManager.isDisconnet = !(TimeManager.isNewGift = false);
    }

    [Fact]
    public void AchievementNpc_InRangeAndClaim()
    {
        ActiveObject_Achievement npc = null;
        Run.MainHome(zone =>
        {
            // The NPC has interact range 3 and the bubble key uiText_Soul; achievement 10001 is
            // unlocked inside the setup, so the red dot is already on when the hall appears.
            npc = Run.Npc<ActiveObject_Achievement>(zone, "Achievements", 3f, "uiText_Soul");
            RD.achievementData.UnlockAchievement(10001, false);
        });
        Assert.Contains(npc, CombatFieldInfo.instance.curZone.activeObjectList);
        // 9/12 * 0.15 = 0.1125, compared to four decimal places.
        Assert.Equal(9f / 12f * 0.15f, npc.GetComponentInChildren<TextMesh>().characterSize, 4);
        Assert.True(npc.redDotHint.activeSelf);

        Run.Use(npc);
        // While the player is in range, the name pad is tinted to (230, 0, 255, 200)/255; walking
        // away restores white at the same alpha.
        Assert.Equal(new Color(230 / 255f, 0, 1, 200 / 255f), npc.namePad.color);
        Assert.Equal("Achievements", UI.combatfieldPanel.inputPanel.activeObjName.text);
        Assert.Contains(Bubbles(), t => t.text == L("uiText_Soul"));

        UI_AchievementManager panel = UI.achievementPanel;
        Assert.True(panel.achivementRootGO.activeInHierarchy && !PlayerInput.canGetInput);
        // One of the library's achievements is unlocked, so the counter reads "1/" plus the
        // library length.
        Assert.Equal("1/" + SD.achievementLib.achievementList.Length, panel.achievementPointText.text);
        UI_AchievementItem item = panel.achievementItemList[0];
        Assert.Equal("Bone Breaker", item.achievementNameText.text);
        Assert.True(item.getRewardBTN.activeSelf);
        Assert.True(panel.achievementItemList[1].unFinishGO.activeSelf);

        int soul = Run.player.soul;
        item.BTNCallback_GetReward();
        // Claiming achievement 10001 pays 50 soul.
        Assert.Equal(soul + 50, Run.player.soul);
        panel.BTNCallback_CloseAchievementReward();
        Assert.True(panel.achievementItemList[0].finishedGO.activeSelf);

        panel.BTNCallback_Close();
        Run.Back();
        // The red dot goes off once no unlocked achievement is left unclaimed.
        Assert.False(npc.redDotHint.activeSelf);
        Run.WalkTo(Vector2.zero);
        Assert.Equal(new Color(1, 1, 1, 200 / 255f), npc.namePad.color);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void DailyMissions_DeleteRollClaimAndNextDay()
    {
        ActiveObject_Achievement npc = Run.Home<ActiveObject_Achievement>(3f, "Missions");
        long shift = 0;
        // The time server's clock is UtcNow plus `shift`, so moving `shift` forward jumps server
        // time without waiting; the using block stops the server after the try block's finally.
        using (Run.TimeServer(() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + shift))
        try
        {
            Run.Use(npc);
            UI_AchievementManager panel = UI.achievementPanel;
            panel.ShowUI_DailyMission();
            RuntimeData_DailyMissionItem[] slots = RD.dailyMissionData.dailyMissionList;
            // The starting slots hold these three missions, in this order.
            Assert.Equal(new[] { 1051006, 1041001, 1011001 }, slots.Select(s => s.dailyMissionId));
            Assert.Equal(L("uiText_DailyMission_Ready"), panel.nextMissionText.text);
            Assert.False(panel.getMissionBTNGO.activeSelf);

            panel.dailyMissionItemList[0].BTNCallback_Del();
            // Deleting a mission empties its slot in the same array and shows the roll button.
            Assert.True(slots[0] == null && panel.getMissionBTNGO.activeSelf);
            panel.BTNCallback_GetMission();
            // A new roll never repeats a mission that is still held in another slot.
            Assert.DoesNotContain(slots[0].dailyMissionId, new[] { 1041001, 1011001 });
            Assert.False(panel.getMissionBTNGO.activeSelf);
            Assert.NotEqual(L("uiText_DailyMission_Ready"), panel.nextMissionText.text);

            RD.talentData.Talent_LevelUp(SD.talentMapLib.talentMapList[0].talentMapId);
            // Leveling up the first talent finishes the mission in slot 1, which raises the HUD
            // icon and a "Scholar" hint.
            Assert.True(slots[1].isFinished && UI.combatfieldPanel.missionFinishIcon.activeSelf);
            Assert.Contains(panel.hintRoot.GetComponentsInChildren<UI_AchievementHint>(true), h => h.hintText.text == "Scholar");
            panel.ShowUI_DailyMission();
            UI_DailyMissionItem item = panel.dailyMissionItemList[1];
            Assert.True(item.getRewardBTN.activeSelf && !item.delBTN.activeSelf);
            int soul = Run.player.soul;
            item.BTNCallback_GetReward();
            Assert.Equal(soul + 30, Run.player.soul);
            // A claimed mission frees its slot, and the reward text shows the payout of 30 soul.
            Assert.Null(RD.dailyMissionData.dailyMissionList[1]);
            Assert.Equal(L("uiText_Soul") + " 30", panel.achievementRewardText.text);
            panel.BTNCallback_CloseAchievementReward();
            Assert.False(panel.getMissionBTNGO.activeSelf);

            // Moving server time one full mission period ahead, then clearing the gift flag and
            // running 3 frames, lets the panel offer a new roll.
            shift += Config.DAILYMISSION_TIMEOFFSET;
            TimeManager.ResetIsNewGift();
            Engine.Run(3);
            panel.ShowUI_DailyMission();
            Assert.True(panel.getMissionBTNGO.activeSelf);
            panel.BTNCallback_GetMission();
            Assert.NotNull(RD.dailyMissionData.dailyMissionList[1]);

            // This moves server time 2 seconds short of another full period, so the panel must
            // show a countdown instead of the ready text.
            shift += Config.DAILYMISSION_TIMEOFFSET - 2000;
            TimeManager.ResetIsNewGift();
            Engine.Run(3);
            panel.ShowUI_DailyMission();
            Assert.NotEqual(L("uiText_DailyMission_Ready"), panel.nextMissionText.text);
            panel.ShowUI_Achievement();
            // 150 frames on the achievement tab must not switch the view back to daily missions.
            Engine.Run(150);
            Assert.True(panel.achivementRootGO.activeSelf && !panel.dailyMissionRootGO.activeSelf);
            panel.BTNCallback_Close();
            Run.Back();
            Assert.Empty(Engine.exceptions);
        }
        finally { Offline(); }
    }

    [Fact]
    public void DailyGift_OncePerServerDay()
    {
        ActiveObject_DailyGift gift = null;
        // Going offline before the hall loads makes the gift board show the disconnect text and
        // stay inactive.
        Offline();
        Run.MainHome(zone => gift = Run.Npc<ActiveObject_DailyGift>(zone, "Gift", 3f));
        Assert.Equal(L("uiText_dailyReward_disconnect"), gift.board.text);
        Assert.False(gift.isActive);

        long shift = 0;
        using (Run.TimeServer(() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + shift))
        try
        {
            ActiveObject_DailyGift old = gift;
            // The restart now reaches the time server, so the new run's gift is live and its
            // notice is hidden.
            NewRun(() => gift != old);
            Assert.True(TimeManager.isNewGift && gift.isActive && gift.modelGO.activeSelf && !gift.noticeGO.activeSelf);

            int soul = Run.player.soul;
            Run.Use(gift);
            Assert.Equal(soul + Config.DAILYREWARD_COUNT, Run.player.soul);
            Assert.Equal(soul + Config.DAILYREWARD_COUNT, RD.worldData.curMainPlayerSoul);
            // The bubble states the reward count and a full 24:00:00 wait.
            Assert.Contains(Bubbles(), t => t.text == string.Format(L("uiText_npc_newgift_suc"), Config.DAILYREWARD_COUNT, "24:00:00"));
            Assert.False(TimeManager.isNewGift || gift.isActive || gift.modelGO.activeSelf || !gift.noticeGO.activeSelf);
            // A few seconds may pass before the board refreshes, so the countdown may read
            // 23:59:5x or 24:00:00.
            Assert.Matches("(23:59:5.|24:00:00)$", gift.board.text);
            // Using the gift must also drop it as the player's current active object.
            Assert.Null(Run.player.curActiveObject);

            // One reward period later, the reset flag is raised again after a few frames.
            shift += Config.DAILYREWARD_TIMEOFFSET;
            TimeManager.ResetIsNewGift();
            Engine.Run(3);
            Assert.True(TimeManager.isNewGift);
            Assert.Empty(Engine.exceptions);
        }
        finally { Offline(); }
    }

    [Fact]
    public void DifficultyNpc_StartsAHardRun()
    {
        ActiveObject_Difficulty npc = null;
        Run.MainHome(zone => npc = Run.Npc<ActiveObject_Difficulty>(zone, "Difficulty", 3f));
        Assert.False(npc.isActive);
        // While inactive, the difficulty NPC is parked at (10000, 10000, 10000).
        Assert.Equal(Vector3.one * 10000, npc.transform.position);

        // The flag is saved so that the restarted run reads it and shows the NPC as active.
        RD.worldData.isFinishNormalLevels = true;
        RD.worldData.SaveRuntimeData();
        ActiveObject_Difficulty old = npc;
        NewRun(() => npc != old);
        Assert.True(npc.isActive);
        Run.Use(npc);
        UI_Difficulty panel = UI.difficultyPanel;
        Assert.True(panel.gameObject.activeSelf && panel.btnGO_hard.activeSelf && !panel.btnGO_normal.activeSelf);
        panel.OnBTNCallback_ChangeToHard();
        // The confirm text formats the hard difficulty's name into the confirm template.
        Assert.Equal(string.Format(L("uiText_difficulty_confirm"), L("uiText_difficulty_hard")), panel.confirmText.text);
        old = npc;
        panel.OnBTNCallback_Confirm();
        Assert.Equal(EnumDefine.ENUM_Difficuty.E_Hard, RD.worldData.curDifficuty);
        // Confirming reloads on its own, so the restart is skipped here and only the reload is
        // waited for.
        NewRun(() => npc != old, false);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void LanguageNpc_SavesAndRefreshesLabels()
    {
        ActiveObject_Language npc = null;
        EnumDefine.ENUM_Lanaguage lang = Config.USERLANGUAGE;
        Text label = null;
        GameObject en = null, zh = null;
        Run.MainHome(zone =>
        {
            npc = Run.Npc<ActiveObject_Language>(zone, "Language", 3f);
            // The label is inactive when LanguageInitUtils is added, so its key is already set
            // when the object becomes active.
            label = new GameObject("label").AddComponent<Text>();
            label.gameObject.SetActive(false);
            label.gameObject.AddComponent<LanguageInitUtils>().languageKey = "uiText_Soul";
            label.gameObject.SetActive(true);
            GameObject flags = new GameObject("flags");
            // The flags root is also built while inactive, so both language groups are in place
            // before it is enabled.
            flags.SetActive(false);
            en = Run.Child(flags, "en", Vector2.zero).gameObject;
            zh = Run.Child(flags, "zh", Vector2.zero).gameObject;
            flags.AddComponent<Language_GameObject>().languageGoList = new List<Language_GameObject_Group> {
                new Language_GameObject_Group { language = new[] { EnumDefine.ENUM_Lanaguage.E_EN }, go = en },
                new Language_GameObject_Group { language = new[] { EnumDefine.ENUM_Lanaguage.E_ZHCN }, go = zh } };
            flags.SetActive(true);
        });
        try
        {
            Assert.True(en.activeSelf && !zh.activeSelf);
            // Stale text proves that the language change rewrites the label; nothing else would
            // set it back.
            label.text = "stale";
            Run.Use(npc);
            Assert.True(UI.languagePanel.gameObject.activeSelf);
            UI.languagePanel.BTNCallback_ChangeLanguage("E_ZHCN");
            Run.Back();
            Assert.Equal(EnumDefine.ENUM_Lanaguage.E_ZHCN, Config.USERLANGUAGE);
            // The chosen language is saved as its enum name in language.bytes under the persistent
            // path.
            Assert.Equal("E_ZHCN", File.ReadAllText(Config.PersistentPath + "/language.bytes"));
            Assert.Equal(L("uiText_Soul"), label.text);
            Assert.True(zh.activeSelf && !en.activeSelf);
            Assert.Empty(Engine.exceptions);
        }
        finally { Config.USERLANGUAGE = lang; }
    }

    [Fact]
    public void MonsterLibNpc_ListsKillRecords()
    {
        ActiveObject_MonsterLib npc = Run.Home<ActiveObject_MonsterLib>(3f, "Monsters");
        // The kill record is set directly on role 501001, the first role the panel shows.
        RuntimeData_WorldData_KDData kd = RD.worldData.GetKDDataByRoleId(501001);
        kd.killCount = 12;
        kd.bekilledCount = 2;
        kd.roleLevel = 1;
        Run.Use(npc);
        UI_MonsterLib panel = UI.monsterLibPanel;
        // The panel lists only the roles marked isShowInLib, in library order.
        Assert.Equal(SD.roleLib.roleList.Where(r => r.isShowInLib).Select(r => r.roleId), panel.roleList.Select(r => r.roleId));
        Assert.Equal("Skeleton", panel.roleItem.roleNameText.text);
        // The level text reads "1/3" for the role level set above; the page reads "1/" plus the
        // number of listed roles.
        Assert.Equal(new[] { "12", "2", "1/3", "1/" + panel.roleList.Count }, new[] { panel.killCountText.text, panel.beKilledCountText.text, panel.levelText.text, panel.pageText.text });
        panel.BTNCallback_Next();
        // The next role has no record, so its name is hidden as "???" and its kill count is 0.
        Assert.Equal("???", panel.roleItem.roleNameText.text);
        Assert.Equal("0", panel.killCountText.text);
        panel.BTNCallback_Close();
        Run.Back();
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void HairSalon_StyleColourSoulPurchaseAndNextRun()
    {
        ActiveObject_HairStyle npc = null;
        Run.MainHome(zone =>
        {
            npc = Run.Npc<ActiveObject_HairStyle>(zone, "Hair", 3f);
            // The skin component gives the NPC's model hair 101002 in red, which the slot colours
            // below confirm.
            ActiveObject_PlayerSkin skin = npc.gameObject.AddComponent<ActiveObject_PlayerSkin>();
            skin.hairId = 101002;
            skin.hairColor = Color.red;
        });
        Spine.Skeleton npcModel = (npc.modelManager as ActiveObject_ModelManager_NPC).setSkinController.aniController.skeleton;
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { npcModel.FindSlot("HAIR").R, npcModel.FindSlot("BEARD").G, npcModel.FindSlot("HAIR_TOP").B });
        CombatRole_Player player = Run.player;
        string prefix = HotUpdate_AliYun.addressPrefix;
        player.AdjustSoulNetwork(500);
        RD.worldData.SetCurSoul(player.soul, true);
        // Hair index 3 is locked for this test and unlocked again in the finally block.
        SD.hairStyleLib.hairStyleList[3].isUnlock = false;
        try
        {
            Run.Use(npc);
            UI_HairSaloon panel = UI.hairSaloonPanel;
            panel.curIdx = 2;
            // From index 2, the next button lands on the locked style, which shows the lock and
            // hides the confirm button.
            panel.BTNCallback_NextHair();
            Assert.True(panel.lockGO.activeSelf && !panel.confirmBTNGO.activeSelf);
            // With the network still unreachable, buying leaves the style locked.
            panel.BTNCallback_BuyHair();
            Assert.True(panel.lockGO.activeSelf);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            string site = Application.persistentDataPath + "_site", price = Path.Combine(site, "Price", "Android");
            Directory.CreateDirectory(price);
            StaticData_ProductItem p = SD.storeProductLib.GetStoreProductById(UI_HairSaloon.PRODUCTID_UNLOCKHAIR);
            // Writes the product's own fields as brace-delimited groups, so the price the site
            // serves matches the static product data.
            File.WriteAllText(Path.Combine(price, p.productId + ".txt"), string.Format("{{{0}}}{{{0}}}{{{1}}}{{{1}}}{{{2}}}{{{3}}}{{{4}}}{{{4}}}{{{5}}}{{{6}}}",
                p.productName, p.productDes, p.netProductId, p.productIcon, p.productPrice, p.productParam1, p.prodcutWXPrice));
            using (UpdateServer server = new UpdateServer(site))
            {
                HotUpdate_AliYun.addressPrefix = server.AddressPrefix;
                // Set just before buying, so the purchase started on the next line goes through.
                SDKManager.testPaysNext = true;
                panel.BTNCallback_BuyHair();
                // Waits up to 60 frames for the lock to drop, then the using block stops the
                // server.
                Run.Until(() => !panel.lockGO.activeSelf, 60);
            }
            Assert.True(RD.worldData.isHairUnlocked && panel.confirmBTNGO.activeSelf);
            panel.BTNCallback_PrevHair();
            panel.colorSlider_R.value = 255;
            panel.colorSlider_G.value = 51;
            panel.colorSlider_B.value = 0;
            Spine.Slot hair = player.modelManager.setSkinController.aniController.skeleton.FindSlot("HAIR");
            // Slider values run from 0 to 255: 255 becomes 1, 51 becomes 0.2 and 0 becomes 0,
            // rounded to three decimals.
            Assert.Equal(new[] { 1f, 0.2f, 0f }, new[] { hair.R, hair.G, hair.B }.Select(v => (float)Math.Round(v, 3)));
            int soul = player.soul;
            panel.BTNCallback_Confirm();
            // Confirming charges the panel's hairPrice in soul and saves the style id and raw
            // slider values.
            Assert.Equal(soul - panel.hairPrice, player.soul);
            Assert.Equal(new[] { 101003, 255, 51, 0 }, new[] { RD.worldData.currentHair, (int)RD.worldData.hairColor_r,
                (int)RD.worldData.hairColor_g, (int)RD.worldData.hairColor_b });
            panel.BTNCallback_Close();
            Run.Back();

            ActiveObject_HairStyle old = npc;
            // The next run must rebuild the player with the saved hair id and colour.
            NewRun(() => npc != old);
            Assert.Equal(101003, Run.player.hairId);
            Color c = Run.player.hairColor;
            Assert.Equal(new[] { 1f, 0.2f, 0f }, new[] { c.r, c.g, c.b }.Select(v => (float)Math.Round(v, 3)));
            Assert.Empty(Engine.exceptions);
        }
        finally
        {
            SD.hairStyleLib.hairStyleList[3].isUnlock = true;
            Application.internetReachability = NetworkReachability.NotReachable;
            HotUpdate_AliYun.addressPrefix = prefix;
        }
    }

    /// <summary>
    /// Overwrites the three live slots in place with the given ids, where 0 means an empty slot.
    /// Because the same array is returned, later checks see every change the data makes.
    /// </summary>
    static RuntimeData_DailyMissionItem[] Missions(params int[] ids)
    {
        RuntimeData_DailyMissionItem[] slots = RD.dailyMissionData.dailyMissionList;
        for (int i = 0; i < 3; i++) slots[i] = ids[i] == 0 ? null : new RuntimeData_DailyMissionItem(i, ids[i]);
        return slots;
    }

    [Fact]
    public void DailyMissionRules_RollProgressRewards()
    {
        Run.MainHome();
        RuntimeData_DailyMission data = RD.dailyMissionData;
        // Rolls 20 times so that a random roll repeating another slot's mission would very likely
        // show up.
        for (int n = 0; n < 20; n++)
        {
            RuntimeData_DailyMissionItem[] s = Missions(1041001, 0, 1011001);
            data.AddNewDailyMission("123");
            Assert.DoesNotContain(s[1].dailyMissionId, new[] { 1041001, 1011001 });
            Assert.Equal(1, s[1].idx);
        }
        // The add stamps the given day. After the loop all three slots are full, so a further add
        // changes nothing, not even the stamp.
        Assert.Equal("123", data.lastTimeDailyMission);
        data.lastTimeDailyMission = "7";
        data.AddNewDailyMission("456");
        Assert.Equal("7", data.lastTimeDailyMission);

        RuntimeData_DailyMissionItem[] m = Missions(1011001, 1021001, 1051006);
        for (int i = 0; i < 25; i++) RD.combatFieldData.OnPlayerKillRole(i < 3 ? 512004 : 501001);
        // Slot 0's count stops at 20 after 25 kills (3 of 512004, then 22 of 501001); the other
        // two missions stay at 0.
        Assert.Equal(new[] { 20, 0, 0 }, m.Select(x => x.curCount));
        Assert.True(m[0].isFinished);
        RD.equipData.Equip_LevelUp(1091001);
        for (int i = 0; i < 2; i++) RD.worldData.AddWishPoolCount(1);
        Assert.True(m[1].isFinished);
        // Two wishes leave the third mission at 2 and unfinished; a third wish finishes it.
        Assert.Equal(2, m[2].curCount);
        Assert.False(m[2].isFinished);
        RD.worldData.AddWishPoolCount(1);
        Assert.True(m[2].isFinished);
        m = Missions(1041001, 0, 0);
        RD.talentData.Talent_LevelUp(SD.talentMapLib.talentMapList[0].talentMapId);
        Assert.True(m[0].isFinished);
        // The total counts the three finishes above plus the talent mission, which makes 4.
        Assert.Equal(4, data.finishedDailyMissionCount);

        m = Missions(1011001, 1021001, 1051006);
        data.DeleteDaiyMission(1051006);
        Assert.Null(m[2]);
        int soul = Run.player.soul, stones = RD.resouceItemData.GetResourceCount(1970101);
        // A reward for an unfinished mission is refused, so the slot stays filled.
        data.GetDailyMissionReward(1011001);
        Assert.NotNull(m[0]);
        m[0].isFinished = m[1].isFinished = true;
        data.DeleteDaiyMission(1011001);
        data.GetDailyMissionReward(1011001);
        data.GetDailyMissionReward(1021001);
        // Each finished mission leaves its slot when its reward is claimed, and the payouts add up
        // to 30 soul and 10 of resource 1970101.
        Assert.Equal(new RuntimeData_DailyMissionItem[3], m);
        Assert.Equal(soul + 30, Run.player.soul);
        Assert.Equal(stones + 10, RD.resouceItemData.GetResourceCount(1970101));
        // Re-initialising clears all three slots.
        data.InitRuntimeData_DailyMission();
        Assert.Equal(new RuntimeData_DailyMissionItem[3], data.dailyMissionList);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AchievementRules_RewardKindsAndRedDot()
    {
        ActiveObject_Achievement npc = Run.Home<ActiveObject_Achievement>(3f, "A");
        RuntimeData_Achievement data = RD.achievementData;
        Assert.False(npc.redDotHint.activeSelf);

        int soul = Run.player.soul;
        data.GetAchievementReward(10001);
        // A reward for a locked achievement pays nothing.
        Assert.Equal(soul, Run.player.soul);
        data.UnlockAchievement(10001, true);
        npc.RecheckRedDot();
        Assert.True(npc.redDotHint.activeSelf);
        data.GetAchievementReward(10001);
        // A second claim pays nothing more, so the soul rises by only 50.
        data.GetAchievementReward(10001);
        Assert.Equal(soul + 50, Run.player.soul);
        npc.RecheckRedDot();
        Assert.False(npc.redDotHint.activeSelf);

        data.UnlockAchievement(10002, true);
        // Unlocking 10002 adds 1 to BaseATK in the achievement attribute table.
        Assert.Equal(1f, data.curAttrDic[EnumDefine.ENUM_CombatFieldAttrType.E_BaseATK]);
        data.GetAchievementReward(10002);
        Assert.True(data.GetAchievementItem(10002).isGetReward);

        StaticData_AchievementItem row = data.GetAchievementItem(10002).GetAchievementData();
        // Rewrites the row's reward type and value and clears isGetReward each time, so the same
        // achievement pays an item reward and then an equip-type unlock.
        foreach (string[] kind in new[] { new[] { "Item", "[1970101:5]" }, new[] { "EquipType", "4" } })
        {
            row.achievementRewardType = kind[0];
            row.achievementRewardValue = kind[1];
            data.GetAchievementItem(10002).isGetReward = false;
            data.GetAchievementReward(10002);
        }
        Assert.Equal(5, RD.resouceItemData.GetResourceCount(1970101));
        Assert.False(RD.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Spear));
        Assert.Contains(UI.achievementPanel.hintRoot.GetComponentsInChildren<UI_AchievementHint>(true), h => h.hintText.text == "Bone Breaker");
        Assert.Empty(Engine.exceptions);
    }
}
