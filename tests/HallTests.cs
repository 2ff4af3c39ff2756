/*
 * Drives the hall from the main home: buying talents, renting and levelling a pet that follows
 * into the first level, a pet list of odd length, the wishing pool, the first-run tutorial level,
 * the Google Play sign-in and the saved-game upload read back by a second install, and the ad soul
 * page with its daily reset. Each test starts through a Run or Play helper, sets soul with
 * Run.Soul where prices matter, uses an NPC to open its panel, and leaves through Run.Back. Most
 * tests end by requiring that Engine.exceptions is empty.
 */
using System;
using UnityEngine;
using Xunit;
using RD = RuntimeDataManager;

// Issue 15: the hall NPCs of the talents, pets, wishing pool and ad soul page, the tutorial level and Google Play sign-in.
public class HallTests
{
    /// <summary>
    /// Item ids that the resource and ground-loot checks below look up.
    /// </summary>
    const int Iron = 1970101, Treat = 1980101;
    static UIManager UI { get { return UIManager.instance; } }

    [Fact]
    public void ATalentBoughtAtTheTalentNpcRaisesThePlayersAttributesOnceItsConditionsAreMet()
    {
        ActiveObject_Talent npc = Run.Home<ActiveObject_Talent>();
        Run.Soul(1000);
        Run.Use(npc);
        UI_TalentPanel panel = UI.talentPanel;
        // An open hall panel must also block player input.
        Assert.True(Run.Shown(panel) && !PlayerInput.canGetInput);
        Func<int, UI_TalentPanel_TalentItem> item = id => panel.talentItemList.Find(t => t.talentMapId == id);
        // Talent 102 cannot be bought at first, and its level stays 0 until talent 101 reaches 5.
        item(102).OnBTNCallback_Click();
        panel.BTNCallback_OnConfirmUpgrade();
        Assert.Equal(0, RD.talentData.GetTalentLv(102));
        float atk = Run.player.roleAttr.atkBase.current;
        // Six attempts on 101 leave it at level 5, so the sixth does not raise it.
        for (int i = 0; i < 6; i++)
        {
            item(101).OnBTNCallback_Click();
            panel.BTNCallback_OnConfirmUpgrade();
        }
        Assert.Equal(5, RD.talentData.GetTalentLv(101));
        item(102).OnBTNCallback_Click();
        panel.BTNCallback_OnConfirmUpgrade();
        Assert.Equal(1, RD.talentData.GetTalentLv(102));
        panel.BTNCallback_OnClose();
        Run.Back();
        Assert.True(Run.player.roleAttr.atkBase.current > atk);
        Assert.Equal(10, Run.player.startCoin);
        // Of the 1000 soul, 700 were spent on the five levels of 101 and the one level of 102,
        // leaving 300 on both the player and the saved world data.
        Assert.Equal(300, Run.player.soul);
        Assert.Equal(300, RD.worldData.curMainPlayerSoul);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void APetRentedAndLevelledAtThePetNpcFollowsIntoTheNextLevel()
    {
        ActiveObject_RentPet npc = Run.Home<ActiveObject_RentPet>();
        // Renting the wolf costs 1000 of the 1150 soul, leaving 150.
        Run.Soul(1150);
        RD.resouceItemData.AddResource(Treat, 1);
        RD.worldData.SetDontShowPromotionId(113102, false);
        UI_RentPetManager panel = UI.rentPetPanel;
        Func<UI_RentPetItem> wolf = () => panel.rentPetList.Find(p => p.gameObject.activeSelf && p.petData.petId == 1003);
        Run.Use(npc);
        Assert.True(Run.Shown(panel) && !PlayerInput.canGetInput);
        wolf().OnBTNCallback_Buy();
        Run.Back();
        Assert.False(RD.petData.GetPetLocked(1003));
        Assert.Equal(150, Run.player.soul);

        Run.Use(npc);
        wolf().OnBTNCallback_LevelUp();
        panel.petLevelUpPanel.OnBTNCallback_LevelUp();
        // Levelling the wolf to 1 costs another 100 soul and the one Treat.
        Assert.Equal(1, RD.petData.GetPetLevel(1003));
        Assert.Equal(50, Run.player.soul);
        Assert.Equal(0, RD.resouceItemData.GetResourceCount(Treat));
        Engine.Run(30);
        panel.OnBTNCallback_Close();
        Run.Back();

        Run.WalkOut();
        // The first level's scene name is the part of its scenePath after the last '/', which is
        // what Run.Ready waits for.
        string first = StaticDataManager.sceneLib.GetSceneDataById(GameStarter.instance.levelList[0]).scenePath;
        Run.Until(() => Run.Ready(first.Substring(first.LastIndexOf('/') + 1)));
        CombatRole pet = Run.player.followPet;
        Assert.True(pet != null && !pet.isDie);
        Assert.Equal(StaticDataManager.followpetLib.GetFollowPetDataById(1003).roleId, pet.roleId);
        Assert.Contains(pet, CombatFieldInfo.instance.roleList);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void APetListWithAnOddCountGivesTheLastCardItsOwnRow()
    {
        ActiveObject_RentPet npc = null;
        Run.Title();
        string lib = System.IO.Path.Combine(Application.persistentDataPath, "StaticDataTXT", "FollowPetLib.bytes");
        // The fourth line of the installed pet table is copied with its first column replaced by
        // 1005, so after the restart the table holds a third pet.
        string owl = System.IO.File.ReadAllText(lib).Split('\n')[3];
        System.IO.File.AppendAllText(lib, "\n1005" + owl.Substring(owl.IndexOf('\t')));
        Run.Restart();
        Run.Scene("MainHome", zone => npc = Run.Npc<ActiveObject_RentPet>(zone, "npc", 3f));
        UI.titlePanel.BTNCallback_OnStartGame();
        // Tutorial text frames that appear while the main home loads are clicked away so the wait
        // can finish.
        Run.Until(() => { if (Run.Shown(UI.tutorialTextFramePanel)) UI.tutorialTextFramePanel.BTNCallback_OnClick(); return Run.Ready("MainHome"); });
        Assert.Equal(3, StaticDataManager.followpetLib.petList.Length);
        Run.Use(npc);
        UI_RentPetManager panel = UI.rentPetPanel;
        Assert.True(Run.Shown(panel));
        // Three cards fill two rows, the last card alone on its row, so the list is 2 × 650 + 50 =
        // 1350 high.
        Assert.Equal(2 * 650 + 50, panel.rentPetItemRoot.parent.GetComponent<RectTransform>().sizeDelta.y);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AWishAtThePoolSpendsSoulDropsItsLootThereAndTheFieldComesBack()
    {
        ActiveObject_WishingPool pool = Run.Home<ActiveObject_WishingPool>();
        // The loot string and its total weight are set on static Config before the wish, so the
        // draw uses only these two entries.
        Config.WISHINGPOOL_LOOTSTRING = "{0,1,0,1012001,5,5}{9,1,1,1970101,2,2}";
        Config.WISHINGPOOL_TOTALWEIGHT = 9;
        Run.Soul(45);
        Run.Use(pool);
        UI_WishingPool wish = UI.wishingPoolPanel;
        Assert.True(Run.Shown(wish) && !PlayerInput.canGetInput);
        wish.OnBTNCallback_Confirm();
        // The wish takes 40 of the 45 soul and counts one wish, and its Iron drop must land within
        // 2 units of the pool.
        Assert.Equal(5, Run.player.soul);
        Assert.Equal(1, RD.worldData.wishPoolCount);
        Run.Until(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<LootItem>(), l => l.itemData.itemId == Iron && (l.positionV2 - pool.positionV2).magnitude < 2f), 1500);
        Run.Until(() => !Run.Shown(wish));
        Run.Back();

        Run.Use(pool);
        Assert.True(Run.Shown(wish));
        // With only 5 soul left, a second wish spends nothing and counts nothing, and the panel is
        // already closed when the call returns.
        wish.OnBTNCallback_Confirm();
        Assert.Equal(5, Run.player.soul);
        Assert.Equal(1, RD.worldData.wishPoolCount);
        Assert.False(Run.Shown(wish));
        Run.Back();
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheFirstNewGameOnAFreshSavePlaysTheTutorialLevel()
    {
        // The true argument starts on a fresh save, so the first new game loads the tutorial level
        // 100002 with the tutorial weapon and one key.
        Run.Title(true);
        UI.titlePanel.BTNCallback_OnStartGame();
        UI_Tutotrials tutorial = UI.tutorialPanel;
        Run.Until(() => Run.Shown(tutorial));
        Assert.EndsWith("Tutorial_01", Application.loadedLevelName);
        Assert.Equal(100002, GameStarter.instance.levelList[0]);
        // Time is stopped while the tutorial images show; paging through all of them resumes it
        // and marks the test play as checked.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(50101001, Run.player.equipManager.weaponData.equipId);
        Assert.Equal(1, Run.player.key);
        for (int i = 0; i < tutorial.tutorialImageList.Length; i++)
        {
            Assert.True(tutorial.tutorialImageList[i].gameObject.activeSelf);
            tutorial.OnBTNCallback_NextStep();
        }
        Assert.True(Run.Ready("Tutorial_01") && !Run.Shown(tutorial));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(RD.worldData.isCheckedTestPlay);
        Assert.Empty(Engine.exceptions);
    }

    // A start of the host's first scene on Google Play on the current folders, online, until the title shows.
    static void GooglePlayTitle()
    {
        Program.Start(Application.persistentDataPath, Application.streamingAssetsPath, null, Config.PLATFORM_GOOGLEPLAY);
        Run.Until(() => UI != null && Run.Shown(UI.titlePanel));
        // The data panel is opened only after the network is marked reachable and reading from the
        // server is switched off.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ServerRuntimeDataManager.isGetFromServer = false;
        UI.titlePanel.BTNCallback_ShowDataManager();
    }

    [Fact]
    public void AGooglePlayUploadAfterSignInIsReadBackByAFreshInstall()
    {
        try
        {
            // The first sign-in is made to fail so that the login panel shows its hint; the static
            // flag is set back to true in finally.
            Social.signInSucceeds = false;
            Play.Fresh();
            GooglePlayTitle();
            UI_UploadSaveData data = UI.dataPanel;
            Run.Until(() => data.uploadBTNGO.activeSelf, 10);
            Assert.False(RD.worldData.isSetBundleID);
            data.OnBTNCallback_ShowGoogleplayUI();
            UI_LoginGoogle login = UI.loginGooglePanel;
            Assert.True(Run.Shown(login) && login.login_hint.activeSelf);
            Social.signInSucceeds = true;
            login.OnBTNCallback_LoginGooglePlay();
            Run.Until(() => !Run.Shown(login) && data.uploadBTNGO.activeSelf, 10);
            // A successful sign-in stores the signed-in user id as the save's uId.
            Assert.Equal(Social.signInUserId, RD.worldData.uId);
            Assert.True(data.googleplayImage.gameObject.activeSelf);
            RD.worldData.SetCurSoul(500, true);
            data.OnBTNCallback_Upload();
            data.OnBTNCallback_ConfirmUpload();
            Run.Until(() => data.resultPanel.activeSelf, 10);
            Assert.Equal("Upload done.", data.resultText.text);

            // The saved-games folder survives the second fresh start, so the second install reads
            // the 500 soul uploaded by the first.
            string cloud = PlayGamesSavedGames.folder;
            Play.Fresh();
            PlayGamesSavedGames.folder = cloud;
            GooglePlayTitle();
            Assert.Equal(Social.signInUserId, RD.worldData.uId);
            data = UI.dataPanel;
            Run.Until(() => data.serverDataGO.activeSelf, 10);
            Assert.Equal("500", data.serverDataItem.soulText.text);
            data.OnBTNCallback_Download();
            data.OnBTNCallback_ConfirmDownload();
            Assert.Equal(500, RD.worldData.curMainPlayerSoul);
            Assert.Empty(Engine.exceptions);
        }
        finally { Social.signInSucceeds = true; }
    }

    [Fact]
    public void TheAdSoulNpcsPageGivesItsFiveVideoRewardsThenCoolsDownUntilTheReset()
    {
        ActiveObject_AdSoul npc = Run.Home<ActiveObject_AdSoul>();
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // Run.TimeServer answers with the value of now, so moving now forward moves the game
        // clock.
        using (Run.TimeServer(() => now))
        {
            CombatRole_Player player = Run.player;
            int soul = player.soul;
            Run.Use(npc);
            UIPage_AdSoul page = UI.adSoulPanel;
            Assert.True(Run.Shown(page) && !PlayerInput.canGetInput);
            Assert.True(page.btn_resetDailyReward.activeSelf);
            page.OnBTNCallback_ResetDailyReward();
            Assert.True(page.cooldownGroup.activeSelf);
            for (int i = 0; i < 5; i++)
            {
                Transform slot = page.itemRootList[i].transform;
                Engine.Step(); // the page's Update shows the play button once a video is ready
                Run.Until(() => slot.Find("btn_playVideo").gameObject.activeSelf);
                page.OnBTNCallback_ShowAD();
                Run.Until(() => RD.dailyRewardData.finishedDailyRewardCount == i + 1);
                Assert.True(page.showSucPanel.activeSelf);
                page.OnBTNCallback_CloseShowSuc();
                Assert.True(slot.Find("alreadyGet").gameObject.activeSelf);
            }
            // The five videos together give 300 soul, on both the player and the saved world data,
            // and 30 of item 1970201.
            Assert.Equal(soul + 300, player.soul);
            Assert.Equal(soul + 300, RD.worldData.curMainPlayerSoul);
            Assert.Equal(30, RD.resouceItemData.GetResourceCount(1970201));
            Assert.True(page.cooldownGroup.activeSelf);

            // After 7 hours and a reset of the new-gift flag, the reset button shows again;
            // resetting sets the finished count to 0 and gives no soul.
            now += 7 * 3600000L;
            TimeManager.ResetIsNewGift();
            Engine.Run(2);
            page.OnBTNCallback_Close();
            Run.Back();
            Run.Use(npc);
            Assert.True(page.btn_resetDailyReward.activeSelf);
            page.OnBTNCallback_ResetDailyReward();
            Assert.Equal(0, RD.dailyRewardData.finishedDailyRewardCount);
            page.OnBTNCallback_Close();
            Assert.Equal(soul + 300, player.soul);
            Assert.Empty(Engine.exceptions);
        }
        TimeManager.timeURL = null;
    }
}
