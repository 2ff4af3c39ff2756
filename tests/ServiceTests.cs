/*
 * Drives the store, cloud save, gift codes, hot update, sharing and paid rewards through the
 * game's own button callbacks, then checks the saved values they change. Services builds the
 * online scene of a first start for one platform, and Prices answers each product's price file
 * from a local update server. Tests that point statics at a server call Offline afterwards, so the
 * next start sees none of that state. Waits step the engine until a panel or value appears, and
 * every test ends by asserting that no exception was logged.
 */
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;
using cn.sharesdk.unity3d;
using static RuntimeDataManager;

// Store, purchases, ads, gift codes, cloud save and the game's servers, on the stand-ins.
public class ServiceTests
{
    // Tables and saves loaded, the UI and the platform singletons of the first scene, online.
    static string Services(string platform)
    {
        // The ShareSDK component goes on the object that Play.Tables returns, alongside the loaded
        // tables and saves.
        Play.Tables().gameObject.AddComponent<ShareSDK>();
        string dir = Application.persistentDataPath;
        // The pay code and the cloud save share one folder beside the persistent path.
        // openframechance.json written there sets hallChance to 40, which the gift-code test waits
        // to see in Config.OPENFRAMECHANCE_HALL.
        AndroidPlatformPay.cloudFolder = BmobCloud.folder = dir + "_cloud";
        Directory.CreateDirectory(dir + "_cloud");
        File.WriteAllText(Path.Combine(dir + "_cloud", "openframechance.json"), "{\"firstHallChance\":\"100\",\"hallChance\":\"40\",\"petPageChance\":\"50\",\"weaponPageChance\":\"50\",\"soulPageChange\":\"0\"}");
        // Cleared so the next data-manager open fetches the server copy again. The cloud-save test
        // clears it once more before reopening the panel.
        ServerRuntimeDataManager.isGetFromServer = false;
        // A reachable network lets the purchase and cloud paths run. The donate test sets
        // NotReachable on purpose to get the "Cannot reach the internet" failure.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        new GameObject("HotUpdate").AddComponent<HotUpdate>().platformIdx = platform;
        new GameObject("UIManager", typeof(RectTransform)).AddComponent<UIManager>();
        // The store row's product icons and the language, as the first scene lays them out.
        UI_StoreItem storeRow = UIManager.instance.storePanel.storeItemPrefab;
        // Four empty icon objects fill the prefab's iconList before ShowUI_Store creates any rows
        // from it.
        storeRow.iconList = new GameObject[4];
        for (int i = 0; i < storeRow.iconList.Length; i++) storeRow.iconList[i] = new GameObject("icon" + i);
        // English text is chosen so that string asserts such as "100 Souls: purchase failed." can
        // match.
        Config.USERLANGUAGE = EnumDefine.ENUM_Lanaguage.E_EN;
        new GameObject("IAPUtils").AddComponent<IAPUtils>();
        // Runtime data is loaded before one engine step runs the components added above. Social
        // init comes last.
        InitRuntimeData();
        Engine.Step();
        SocialUserUtils.InitSocial();
        return dir;
    }

    static UIManager UI { get { return UIManager.instance; } }
    static UI_PurchasePanel Purchase { get { return UI.purchasePanel; } }
    static RuntimeData_WorldData World { get { return worldData; } }
    static int Soul { get { return World.curMainPlayerSoul; } }
    /// <summary>
    /// Reads the resource count held under an item id, for example 5 for 1970201 after the gift
    /// code.
    /// </summary>
    static int Res(int id) { return resouceItemData.resourceCount[id]; }
    /// <summary>
    /// Fails the test if cond is still false when Engine.RunUntil reaches its limit of 10.
    /// </summary>
    static void Wait(System.Func<bool> cond) { Assert.True(Engine.RunUntil(cond, 10)); }

    // The update server answering each product's price file, Price/Android/<productId>.txt, from its row.
    static UpdateServer Prices()
    {
        // Each file holds ten brace-wrapped fields from the product row: name twice, description
        // twice, net id, icon, price twice, param1 and the WX price.
        string site = Path.Combine(Application.persistentDataPath + "_prices", "Price", "Android");
        Directory.CreateDirectory(site);
        foreach (StaticData_ProductItem p in StaticDataManager.storeProductLib.productList)
            File.WriteAllText(Path.Combine(site, p.productId + ".txt"), "{" + string.Join("}{", p.productName, p.productName, p.productDes, p.productDes,
                p.netProductId, p.productIcon, p.productPrice, p.productPrice, p.productParam1, p.prodcutWXPrice) + "}");
        // The server's prefix replaces HotUpdate_AliYun.addressPrefix so price requests reach
        // these files. Offline puts the captured prefix back.
        UpdateServer server = new UpdateServer(Application.persistentDataPath + "_prices");
        HotUpdate_AliYun.addressPrefix = server.AddressPrefix;
        return server;
    }

    [Fact]
    public void StoreBuyButtonOnEveryPlatformAnswersUnpaidAndGrantsNothing()
    {
        // Each pass rebuilds the scene with Services, so no state from the previous platform
        // carries over.
        foreach (string platform in new[] { Config.PLATFORM_OFFICAL, Config.PLATFORM_MIGU, Config.PLATFORM_GOOGLEPLAY })
        {
            string dir = Services(platform);
            UpdateServer prices = Prices();
            // Only this platform's buy path needs Purchaser initialized before the button is
            // pressed.
            if (platform == Config.PLATFORM_GOOGLEPLAY) Purchaser.instance.InitializePurchasing();
            int soul = Soul;
            UI.ShowUI_Store();
            UI_StoreItem item = UI.storePanel.storeItemList[0];
            // Two frames let the freshly shown store run before its first row is bought.
            Engine.Run(2);
            item.OnBTNCallback_BuyItem();
            Assert.True(Engine.RunUntil(() => Purchase.purchasedGO.activeSelf, 10), platform);

            // testPaysNext is never set in this test, so every platform answers with a failure.
            // Soul, purchasedIdList and isBuy100Soul must stay unchanged.
            Assert.StartsWith("100 Souls: purchase failed.", Purchase.purchaseText.text);
            Assert.Equal(soul, Soul);
            Assert.Empty(World.purchasedIdList);
            Assert.False(World.isBuy100Soul);
            if (platform == Config.PLATFORM_OFFICAL)
            {
                UI_PurchaseRecordList records = new GameObject("records").AddComponent<UI_PurchaseRecordList>();
                records.ShowPurchasedRecord();
                // The order log in the persistent folder records product 101100 as PayCancel, and
                // the records list shows that product by name.
                Assert.Contains("[101100][PayCancel]", File.ReadAllText(Path.Combine(dir, "wxpaymentorder.bytes")));
                Assert.Contains("100 Souls", records.recodeText.text);
            }
            Assert.Empty(Engine.exceptions);
            // The price server is disposed on every pass because Prices starts a new one on the
            // next pass.
            prices.Dispose();
        }
        Offline();
    }

    [Fact]
    public void CloudSaveUploadsComparesAndRestoresOnEveryPlatform()
    {
        foreach (string platform in new[] { Config.PLATFORM_MIGU, Config.PLATFORM_OFFICAL, Config.PLATFORM_GOOGLEPLAY })
        {
            Services(platform);
            // Signs the local user in with an empty callback before the data panel is opened.
            Social.localUser.Authenticate(ok => { });
            UI_UploadSaveData data = UI.dataPanel;
            // 500 souls are saved so the upload carries 500.
            World.SetCurSoul(500, true);
            UI.ShowUI_DataManager();
            // Either button showing means the panel has finished checking the server.
            Wait(() => data.refreshBTNGO.activeSelf || data.uploadBTNGO.activeSelf);
            data.OnBTNCallback_Upload();
            data.OnBTNCallback_ConfirmUpload();
            Wait(() => data.resultPanel.activeSelf);
            Assert.Equal("Upload done.", data.resultText.text);

            // 100 is saved locally after the upload, so server and local copies now differ: 500
            // against 100.
            World.SetCurSoul(100, true);
            ServerRuntimeDataManager.isGetFromServer = false;
            UI.ShowUI_DataManager();
            Wait(() => data.serverDataGO.activeSelf);
            Assert.Equal("500", data.serverDataItem.soulText.text);
            Assert.Equal("100", data.localDataItem.soulText.text);
            // A fresh load from disk shows 100, so the upload left the local save untouched.
            RuntimeData_WorldData onDisk = new RuntimeData_WorldData();
            onDisk.InitRuntimeData_SaveData();
            Assert.Equal(100, onDisk.curMainPlayerSoul);

            // Downloading and confirming replaces the live soul with the server's 500.
            data.OnBTNCallback_Download();
            data.OnBTNCallback_ConfirmDownload();
            Assert.Equal(500, Soul);
            Assert.Empty(Engine.exceptions);
        }
    }

    [Fact]
    public void GiftCodeFromTheTitleGrantsEachRewardKindOnceAndShowsTheErrorOtherwise()
    {
        string dir = Services(Config.PLATFORM_MIGU);
        // Still 0 before any frame has run. The value becomes 40 only once openframechance.json
        // has been read.
        Assert.Equal(0, Config.OPENFRAMECHANCE_HALL);
        Wait(() => Config.OPENFRAMECHANCE_HALL == 40);
        Directory.CreateDirectory(dir + "_cloud");
        // Each line is a code, a tab, then bracketed rewards: one of each kind plus a [nocolon]
        // entry.
        File.WriteAllText(Path.Combine(dir + "_cloud", "giftcodes.txt"), "HELLO\t[soul:200][unlockequiptype:E_Weapon_Hammer][UnlockEquipId:1092001][unlockpassive:3063001][unlockpet:1004][unlockachievement:10002][item:1970201:5][unlockhair:1][nocolon]");
        UI.ShowUI_Title();
        UI_GiftCode gift = UI.titlePanel.giftCodePanel;
        int soul = Soul;
        System.Action<string> submit = code =>
        {
            UI.titlePanel.BTNCallback_ShowGiftCode();
            // The code is padded with spaces, so a match requires the submission to trim it.
            gift.codeField.text = " " + code + " ";
            gift.BTNCallback_SubmitGiftCode();
            // Each submit waits for the waiting panel to close before any assert runs.
            Wait(() => !gift.waitingPanel.activeSelf);
        };

        submit("HELLO");
        Assert.True(gift.rewardPanel.activeSelf);
        Assert.Equal(soul + 200, Soul);
        Assert.False(equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Hammer));
        Assert.False(equipData.GetEquipLocked(1092001));
        Assert.False(passiveData.GetPassiveLocked(3063001));
        Assert.False(petData.GetPetLocked(1004));
        Assert.True(achievementData.GetAchievementFinished(10002));
        Assert.Equal(5, Res(1970201));
        Assert.True(World.isHairUnlocked);
        // The reward text has eight non-empty lines, one for each valid bracket. The [nocolon]
        // bracket adds none.
        Assert.Equal(8, gift.rewardText.text.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Length);

        gift.OnBTNCallback_CloseReward();
        // A second HELLO reports the code as used, and an unknown code reports it as missing. Soul
        // stays at +200 through both.
        submit("HELLO");
        Assert.Equal("This code was already used.", gift.errorCodeText.text);
        submit("NOSUCHCODE");
        Assert.Equal("No such gift code.", gift.errorCodeText.text);
        Assert.Equal(soul + 200, Soul);
        Assert.Empty(Engine.exceptions);

        // An answer with an unknown equip type or an item without its count is handled once.
        File.AppendAllText(Path.Combine(dir + "_cloud", "giftcodes.txt"), "\nBADTYPE\t[soul:200][unlockequiptype:E_Nothing]\nNOCOUNT\t[soul:200][item:1970201]");
        foreach (string code in new[] { "BADTYPE", "NOCOUNT" })
        {
            submit(code);
            // The exception count and soul are captured right after the answer. Ten further frames
            // must change neither.
            int thrown = Engine.exceptions.Count, granted = Soul;
            Engine.Run(10);
            Assert.Equal(thrown, Engine.exceptions.Count);
            Assert.Equal(granted, Soul);
        }
    }

    /// <summary>
    /// Captured when the class is first used, before any test swaps in a server prefix.
    /// </summary>
    static readonly string offlinePrefix = HotUpdate_AliYun.addressPrefix;

    // What the servers left in the game's statics, cleared so later starts begin as a fresh install.
    static void Offline()
    {
        HotUpdate_AliYun.addressPrefix = offlinePrefix;
        // The notification id and text are both cleared, so a later title start shows no leftover
        // notice.
        UI_TitleNotification.titleNotificationId = UI_TitleNotification.titleNotificationStr = string.Empty;
        TimeManager.timeURL = GameStarter.networkConfig = null;
    }

    // A fresh folder and an update server serving `site`, its androidVer.txt answering `versions`.
    static UpdateServer Site(string versions, out string dir)
    {
        // Offline runs first so the previous test's server state is gone before Play.Fresh makes a
        // new folder.
        Offline();
        dir = Play.Fresh();
        string site = dir + "_server";
        Directory.CreateDirectory(site);
        File.WriteAllText(Path.Combine(site, "androidVer.txt"), versions);
        return new UpdateServer(site);
    }

    [Fact]
    public void HotUpdateInstallsTheServersNewerDataThenTakesTimeConfigAndTitleNotice()
    {
        string dir;
        using (UpdateServer server = Site("1_0_0\n1_0_2\n0_0_0", out dir))
        {
            Directory.CreateDirectory(Path.Combine(server.folder, "1_0"));
            // The 1_0_2 data is packed as 1_0/excelData_2.zip. After the download, its News.bytes
            // entry is unpacked into the persistent StaticDataTXT folder.
            using (ZipArchive zip = ZipFile.Open(Path.Combine(server.folder, "1_0", "excelData_2.zip"), ZipArchiveMode.Create))
            using (StreamWriter w = new StreamWriter(zip.CreateEntry("StaticDataTXT/News.bytes").Open())) w.Write("new");
            File.WriteAllText(Path.Combine(server.folder, "timeServer.txt"), server.TimeUrl);
            // A tab-separated key and value. It sets Config.STARTCOIN to 77 and is stored as
            // lastinternetconfig.bytes.
            File.WriteAllText(Path.Combine(server.folder, "networkConfig.txt"), "STARTCOIN\t77");
            // The bracketed parts of the second brace are joined with newlines into
            // "Hello\nWorld".
            File.WriteAllText(Path.Combine(server.folder, "titleNotification_android.txt"), "{3}{[Hello][World]}");
            Program.Start(dir, Application.streamingAssetsPath, server.AddressPrefix, null);
            UI_HotUpdate panel = UI.hotUpdatePanel;
            string ver = Path.Combine(dir, "excelDataVER.bytes");
            // Until the prompt is confirmed, excelDataVER.bytes still holds the bundled 1_0_1.
            Assert.True(Engine.RunUntil(() => File.Exists(ver) && panel.newDownloadPanel.activeSelf, 300));
            Assert.Equal("1_0_1", File.ReadAllText(ver));

            panel.BTNCallback_ConfirmDownload();
            Run.Until(() => UI.titlePanel.gameObject.activeSelf && Config.STARTCOIN == 77);
            Assert.Equal("1_0_2", Config.curExcelVer);
            Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "StaticDataTXT", "News.bytes")));
            Assert.Equal(server.TimeUrl, TimeManager.timeURL);
            Assert.Equal("STARTCOIN\t77", File.ReadAllText(Path.Combine(dir, "lastinternetconfig.bytes")));
            Assert.True(UI.titlePanel.titleNotificationPanel.gameObject.activeSelf);
            Assert.Equal("Hello\nWorld", UI.titlePanel.titleNotificationPanel.notificationText.text);
            Assert.Empty(Engine.exceptions);
        }
        Offline();
    }

    [Fact]
    public void VersionRules()
    {
        // Parts are compared from the left. 01_003_00009 is smaller than 02_000_00000 because the
        // first part decides, whatever the digits after it.
        Assert.True(Config.Ver1SmallerVer2("01_003_00001", "01_003_00002"));
        Assert.True(Config.Ver1SmallerVer2("01_003_00009", "02_000_00000"));
        Assert.False(Config.Ver1SmallerVer2("01_003_00001", "01_002_00005"));

        string dir;
        // 1_1_0 on the first line brings up the different-APK panel. curExcelVer stays empty for
        // the 30 frames that follow.
        using (UpdateServer server = Site("1_1_0\n1_0_1\n0_0_0", out dir))
        {
            Program.Start(dir, Application.streamingAssetsPath, server.AddressPrefix, null);
            Assert.True(Engine.RunUntil(() => File.Exists(Path.Combine(dir, "excelDataVER.bytes")) && UI.hotUpdatePanel.differentAPKPanel.activeSelf, 300));
            Engine.Run(30);
            Assert.Equal(string.Empty, Config.curExcelVer);
        }
        // The server's 0_9_9 data is older than the bundled 1_0_1, so nothing is installed.
        // STARTCOIN 55 comes from the config saved earlier.
        using (UpdateServer server = Site("0_9_9\n0_9_9\n0_0_0", out dir))
        {
            File.WriteAllText(Path.Combine(dir, "lastinternetconfig.bytes"), "STARTCOIN\t55");
            Program.Start(dir, Application.streamingAssetsPath, server.AddressPrefix, null);
            Run.Until(() => UI.titlePanel.gameObject.activeSelf && Config.STARTCOIN == 55);
            Assert.Equal("1_0_1", Config.curExcelVer);
            Assert.False(UI.hotUpdatePanel.differentAPKPanel.activeSelf);
        }
        Offline();
    }

    static void PayAndWait(StaticData_ProductItem product)
    {
        // Makes the next payment succeed. The success text ends with a trailing space.
        SDKManager.testPaysNext = true;
        UI.PurchaseItem(product);
        Wait(() => Purchase.purchasedGO.activeSelf);
        Assert.Equal(product.productName + ": purchase complete. ", Purchase.purchaseText.text);
    }

    [Fact]
    public void PaidPurchasesGrantEachRewardKindAndTheSoulOnTheNextHallVisitOnce()
    {
        Run.Title();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UpdateServer prices = Prices();
        StaticData_StoreProductLib lib = StaticDataManager.storeProductLib;
        int soul = Soul;
        UI_PromotionPack pack = UI.promotionPackPanel;
        UI.ShowUI_PromotionPack(0);
        // Buying promotion pack 0 closes it, opens the save-data hint and logs 113101 as
        // QuerySuccess.
        SDKManager.testPaysNext = true;
        pack.OnBTNCallback_Buy();
        Wait(() => Purchase.purchasedGO.activeSelf);
        Assert.False(pack.gameObject.activeSelf);
        Assert.True(UI.saveDataHintPanel.gameObject.activeSelf);
        Assert.Contains("[113101][QuerySuccess]", File.ReadAllText(Path.Combine(Application.persistentDataPath, "wxpaymentorder.bytes")));
        PayAndWait(lib.GetStoreProductById(112101));
        PayAndWait(lib.GetStoreProductById(104101));

        Assert.False(petData.GetPetLocked(1003));
        Assert.False(equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Staff));
        Assert.True(World.isHairUnlocked);
        Assert.Equal(10, Res(1970101));
        // The purchases grant the pet, the staff, the hair and 10 of 1970101 at once. The soul
        // waits in purchasedIdList as "promo_pet_1003".
        Assert.Equal(soul, Soul);
        Assert.Equal(new[] { "promo_pet_1003" }, World.purchasedIdList);

        // Closing the purchase panel grants nothing again and keeps the single pending id.
        Purchase.OnBTNCallback_ClosePurchasePanel();
        Assert.Equal(10, Res(1970101));
        Assert.Single(World.purchasedIdList);

        UI.titlePanel.BTNCallback_OnStartGame();
        // Entering the hall empties purchasedIdList and adds 300 souls to both the world data and
        // the player.
        Run.Until(() => Run.player != null && World.purchasedIdList.Count == 0);
        Assert.Equal(soul + 300, Soul);
        Assert.Equal(soul + 300, Run.player.soul);
        Assert.Empty(Engine.exceptions);
        prices.Dispose();
        Offline();
    }

    static bool Said(string text)
    {
        // Exact text match against every Text under the bubble conversation manager.
        return System.Array.Exists(UI.combatfieldPanel.bubbleConversationManager.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == text);
    }

    [Fact]
    public void DonateNpcOpensTheStoreAndRewardsAPaidDonationOnly()
    {
        ActiveObject_Donate npc = null;
        CombatRole_Player player = Run.MainHome(zone => npc = Run.Npc<ActiveObject_Donate>(zone, "Donate", 3f));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        UpdateServer prices = Prices();
        string file = Path.Combine(Application.persistentDataPath + "_prices", "Price", "Android", "101100.txt");
        // Only AddSoul is edited, from 100 to 120. The product name, and so the "100 Souls" text,
        // stays the same.
        File.WriteAllText(file, File.ReadAllText(file).Replace("[AddSoul:100]", "[AddSoul:120]"));
        int soul = player.soul;
        // Passes run offline, then cancelled, then paid. Each opens the store from the NPC, which
        // turns input off until the store closes.
        foreach (string pass in new[] { "offline", "cancel", "pay" })
        {
            bool pays = pass == "pay";
            Application.internetReachability = pass == "offline" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            Run.Use(npc);
            Assert.True(UI.storePanel.gameObject.activeSelf);
            Assert.False(PlayerInput.canGetInput);
            SDKManager.testPaysNext = pays;
            UI.storePanel.storeItemList[0].OnBTNCallback_BuyItem();
            Run.Until(() => !UI.storePanel.gameObject.activeSelf, 20);
            Assert.True(PlayerInput.canGetInput);
            Assert.Equal(pass == "offline" ? "100 Souls: purchase failed. Cannot reach the internet." : pays ? "100 Souls: purchase complete. " : "100 Souls: purchase failed. PayCancel", Purchase.purchaseText.text);
            // Only the paid pass adds souls: the edited 120 plus 50 more. The world soul must
            // match the player's.
            Assert.Equal(pays ? soul + 120 + 50 : soul, player.soul);
            Assert.Equal(player.soul, Soul);
            Assert.True(Said(pays ? "Thank you! Take these souls." : "Maybe next time."));
        }
        Assert.Empty(Engine.exceptions);
        prices.Dispose();
        Offline();
    }

    [Fact]
    public void TestPlayRewardIsPaidOnceOnTheHallVisit()
    {
        Run.Title();
        // 300 souls plus a 200-soul talent refund: 500 in total, paid on the hall visit.
        World.AddTestPlayReward("[HAS_SOUL][300]");
        World.AddTestPlayReward("[HAS_TALENT][200]");
        int soul = Soul;
        UI.titlePanel.BTNCallback_OnStartGame();
        UI_TestPlayReward panel = UI.testPlayRewardPanel;
        Run.Until(() => panel.gameObject.activeSelf);
        Assert.Equal(soul + 500, Soul);
        Assert.Equal(soul + 500, Run.player.soul);
        Assert.Contains("1: Souls: 300", panel.testPlayRewardText.text);
        Assert.Contains("2: Talent refund: 200 souls", panel.testPlayRewardText.text);
        // Reloading from disk shows the list emptied and the 500 saved, so the reward is not paid
        // again on a later visit.
        RuntimeData_WorldData onDisk = new RuntimeData_WorldData();
        onDisk.InitRuntimeData_SaveData();
        Assert.Empty(onDisk.testplayRewardList);
        Assert.Equal(soul + 500, onDisk.curMainPlayerSoul);
        panel.OnBTNCallback_Close();
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TitleShareRewardsOnceAndAccountsLinkThroughShareSdk()
    {
        Run.Title();
        UI_Title title = UI.titlePanel;
        int soul = Soul;
        // The first share adds 1000 souls. A second share over five more frames adds nothing.
        title.BTNCallback_Share();
        Wait(() => title.shareRewardPanel.activeSelf);
        Assert.Equal(soul + 1000, Soul);
        title.BTNCallback_Share();
        Engine.Run(5);
        Assert.Equal(soul + 1000, Soul);

        UIPanel_SaveDataHint hint = UI.saveDataHintPanel;
        UI.ShowUI_ShowSaveDataHint();
        // The hint's login button closes the hint and records the platform user type and
        // isSetBundleID.
        hint.OnBTNCallback_LoginFacebook();
        Wait(() => !hint.gameObject.activeSelf);
        Assert.Equal(PlatformType.Facebook, World.userType);
        Assert.True(World.isSetBundleID);
        Assert.Empty(Engine.exceptions);
    }
}
