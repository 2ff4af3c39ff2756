/*
 * Drives the game through the Run and Engine helpers as a player would: load scenes, walk, press
 * buttons. Each test then checks what the UI panels show, reaching them through
 * UIManager.instance, and ends by requiring Engine.exceptions to be empty. Tests that change
 * process-wide state restore it in a finally block, so later tests start from the defaults. That
 * state includes Config.USERLANGUAGE, the hot-update address prefix and TimeManager.timeURL.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Issue 14: what the first scene lays out and the language table, reached as a player reaches them.
public class LayoutTests
{
    /// <summary>
    /// Shorthand so each assertion reaches the live UI singleton without repeating the lookup.
    /// </summary>
    static UIManager UI { get { return UIManager.instance; } }

    [Fact]
    public void HudPlayerInfoLivesUnderTheCombatPanelThroughALevelLoad()
    {
        // The returned player is kept so its gold can be changed after the level load, which
        // proves the HUD is bound to the same player object.
        CombatRole_Player p = Run.MainHome(null, 2);
        Run.Level(null, 2);
        Run.WalkOut(1);
        // Waits for level index 1 and a ready state, so the HUD lookup below sees the loaded
        // level's panel and not the hall's.
        Run.Until(() => GameStarter.instance.curlevelIdx == 1 && Run.Ready(""));
        UI_PlayerInfo info = UI.combatfieldPanel.playerInfoList[0];
        Assert.True(info != null && info.gameObject.activeInHierarchy);
        // Changing gold after the load must update the text at once; for example, if gold becomes
        // 5 more, the label must show the new total as a plain integer.
        p.AdjustGold(5);
        Assert.Equal(p.gold.ToString(), info.goldText.text);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheThirdHallVisitOffersAPromotionPackAndClosingItLetsTimeRun()
    {
        Run.MainHome();
        UI_PromotionPack pack = UI.promotionPackPanel;
        // The initial MainHome call is the first visit, so two restarts (visit 2 and visit 3)
        // reach the third visit, where the pack is expected.
        for (int visit = 2; visit <= 3; visit++)
        {
            GameStarter.instance.RestartGame(true, false);
            // Waits for the old hall to go away first; otherwise the next wait could return at
            // once on the scene that is being replaced.
            Run.Until(() => !Run.Ready("MainHome"));
            Run.Until(() =>
            {
                // Clicks through any tutorial frame so the reload can finish; the wait also stops
                // early if the pack appears before the hall is ready.
                if (UI.tutorialTextFramePanel.gameObject.activeSelf) UI.tutorialTextFramePanel.BTNCallback_OnClick();
                return Run.Ready("MainHome") || pack.gameObject.activeSelf;
            });
        }
        // The pack blocks player input but keeps timeScale at 1, so time still runs while it is
        // open.
        Assert.True(pack.gameObject.activeSelf && !PlayerInput.canGetInput);
        Assert.Equal(1f, Time.timeScale);
        // promotionSprite and promotionId are parallel arrays: the index of the one active sprite
        // selects the product whose price the label must show.
        GameObject shown = System.Array.Find(pack.promotionSprite, s => s.activeSelf);
        StaticData_ProductItem product = StaticDataManager.storeProductLib.GetStoreProductById(pack.promotionId[System.Array.IndexOf(pack.promotionSprite, shown)]);
        Assert.Equal("Only " + product.productPrice, pack.priceText.text);
        // Closing the pack must leave the hall ready at once, with no extra frames needed.
        pack.OnBTNCallback_Close();
        Assert.True(Run.Ready("MainHome"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void APassiveScrollsPickHintShowsItsStarSlots()
    {
        Run.MainHome(zone =>
        {
            // A click-activated single-item object holding loot 1063001, placed 3 units right of
            // the origin.
            ActiveObject_SingleItem scroll = Run.Child(zone, "scroll", new Vector2(3f, 0f)).gameObject.AddComponent<ActiveObject_SingleItem>();
            scroll.actionType = ActiveObject_Base.Enum_ActiveActionType.E_BtnClick;
            scroll.itemData = StaticDataManager.lootItemLib.GetLootItemById(1063001);
        });
        UI_Controller_Input input = UI.combatfieldPanel.inputPanel;
        Assert.True(Run.WalkTo(new Vector2(3f, 0f)));
        Assert.Equal("Fire Scroll", input.lootObjName.text);
        Assert.True(input.starGO.activeSelf);
        int maxStar = StaticDataManager.passiveLib.GetPassiveById(3063001).maxStar;
        // Only the first maxStar slot parents are active; with a maxStar of 3, slots 0 to 2 are
        // shown and every later slot is hidden.
        for (int i = 0; i < input.starList.Count; i++)
            Assert.Equal(i < maxStar, input.starList[i].transform.parent.gameObject.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnObjectWithoutAHintParksTheLootHintShownBeforeIt()
    {
        ActiveObject_Chest chest = null;
        Run.MainHome(zone =>
        {
            ActiveObject_SingleItem scroll = Run.Child(zone, "scroll", new Vector2(3f, 0f)).gameObject.AddComponent<ActiveObject_SingleItem>();
            scroll.actionType = ActiveObject_Base.Enum_ActiveActionType.E_BtnClick;
            scroll.itemData = StaticDataManager.lootItemLib.GetLootItemById(1063001);
            // A chest half a unit past the scroll with isShowHint false, so reaching it must hide
            // the hint instead of replacing it.
            chest = Run.Child(zone, "chest", new Vector2(3.5f, 0f)).gameObject.AddComponent<ActiveObject_Chest>();
            chest.actionType = ActiveObject_Base.Enum_ActiveActionType.E_BtnClick;
            chest.isShowHint = false;
        });
        UI_Controller_Input input = UI.combatfieldPanel.inputPanel;
        RectTransform hint = input.lootObjPanel.GetComponent<RectTransform>();
        // Stops at 2.6, nearer the scroll than the chest, so the scroll's hint is the one on
        // screen.
        Assert.True(Run.WalkTo(new Vector2(2.6f, 0f)));
        Assert.Equal("Fire Scroll", input.lootObjName.text);
        // (10000, 10000) is the parked, off-screen position; a shown hint sits anywhere else.
        Assert.NotEqual(Vector2.one * 10000, hint.anchoredPosition);
        Assert.True(Run.WalkTo(chest.positionV2));
        Assert.Same(chest, Run.player.curActiveObject);
        // One extra frame is needed before the hint panel moves after the active object changes.
        Engine.Step();
        Assert.Equal(Vector2.one * 10000, hint.anchoredPosition);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TutorialFrameAndGiftCodeErrorShowTheirTextInTheChosenLanguage()
    {
        // The chosen language is global and is saved here, so the finally block can put it back
        // even if an assertion fails.
        EnumDefine.ENUM_Lanaguage lang = Config.USERLANGUAGE;
        ActiveObject_Language npc = null;
        Run.Title();
        Run.Scene("MainHome", zone => npc = Run.Npc<ActiveObject_Language>(zone, "Language", 3f));
        // Checked on the title screen before the game starts, to get the error text in the
        // starting language.
        Assert.Equal("No such gift code.", GiftCodeError());
        UI.titlePanel.BTNCallback_OnStartGame();
        UI_Tutorial_TextFrame tutorial = UI.tutorialTextFramePanel;
        Run.Until(() => tutorial.gameObject.activeSelf);
        Assert.Equal("Welcome to the hall, hero.", tutorial.textFrameText.text);
        // Clicks the tutorial frame until the hall is ready, and stops clicking as soon as it is.
        Run.Until(() => { if (!Run.Ready("MainHome")) tutorial.BTNCallback_OnClick(); return Run.Ready("MainHome"); });
        try
        {
            Run.Use(npc, false);
            // Switching to Japanese and then restarting must show the tutorial frame's text in
            // Japanese on the next run.
            UI.languagePanel.BTNCallback_ChangeLanguage("E_JPN");
            GameStarter.instance.RestartGame(true, false);
            Run.Until(() => tutorial.gameObject.activeSelf && !Run.Ready("MainHome"));
            Assert.Equal("持ち帰った魂は失われません。", tutorial.textFrameText.text);
            // After a restart the title screen is back, so the gift code panel can be opened again
            // in the new language.
            Run.Restart();
            Assert.Equal("このギフトコードは存在しません。", GiftCodeError());
            Assert.Empty(Engine.exceptions);
        }
        finally { Config.USERLANGUAGE = lang; }
    }

    [Fact]
    public void TheStartServesTheTimeOnTheGivenPort()
    {
        // Keeps the address prefix so it can be restored, and names a fresh folder to serve as the
        // update site.
        string prefix = HotUpdate_AliYun.addressPrefix, site = Play.Fresh() + "_site";
        // Binding to port 0 lets the OS pick a free port; the listener is stopped again so
        // Program.Main can bind that same port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        string url = "http://127.0.0.1:" + port + "/";
        free.Stop();
        Directory.CreateDirectory(site);
        // The site needs a version list and a timeServer.txt that points back at this port's /time
        // path.
        File.WriteAllText(Path.Combine(site, "androidVer.txt"), "1_0_0\n1_0_1\n0_0_0");
        File.WriteAllText(Path.Combine(site, "timeServer.txt"), url + "time");
        try
        {
            // Runs the program for 300 frames, serving the site folder on the chosen port, with
            // persistentDataPath as its data folder.
            Program.Main(new[] { "--data", Application.persistentDataPath, "--serve", site, "--port", port.ToString(), "--frames", "300" });
            Assert.True(UI.titlePanel.gameObject.activeSelf);
            // The start must have read timeServer.txt into TimeManager.timeURL.
            Assert.Equal(url + "time", TimeManager.timeURL);
            WWW time = new WWW(TimeManager.timeURL);
            // Polls for up to 60 frames, so a silent server fails the test instead of hanging it.
            Run.Until(() => time.isDone, 60);
            Assert.StartsWith("t=", time.text);
            Assert.Empty(Engine.exceptions);
        }
        finally { HotUpdate_AliYun.addressPrefix = prefix; TimeManager.timeURL = null; }
    }

    /// <summary>
    /// Opens the gift code panel, submits a code that should not exist and waits up to 10 frames
    /// for the request to finish. It then returns the error label; two tests call it, before and
    /// after the language switch.
    /// </summary>
    static string GiftCodeError()
    {
        UI_GiftCode gift = UI.titlePanel.giftCodePanel;
        UI.titlePanel.BTNCallback_ShowGiftCode();
        gift.codeField.text = "NOSUCHCODE";
        gift.BTNCallback_SubmitGiftCode();
        Run.Until(() => !gift.waitingPanel.activeSelf, 10);
        return gift.errorCodeText.text;
    }
}
