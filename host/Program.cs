using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the first scene's objects as the scene holds them, then runs the player loop
// and prints what the game logs.
// Settings: --data DIR (persistent folder), --streaming DIR, --server URL (the update/time server),
// --serve DIR (start the update/time server stand-in on 127.0.0.1 serving DIR and use it),
// --port N (the port --serve listens on; default a free one), --platform ID (HotUpdate.platformIdx), --frames N.
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.CurrentDirectory, "persistent");
        string streaming = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        string server = null, platform = null, serve = null;
        int frames = 600, port = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = Path.GetFullPath(args[i + 1]); break;
                case "--streaming": streaming = Path.GetFullPath(args[i + 1]); break;
                case "--server": server = args[i + 1]; break;
                case "--serve": serve = args[i + 1]; break;
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--platform": platform = args[i + 1]; break;
                case "--frames": frames = int.Parse(args[i + 1]); break;
                default: Console.Error.WriteLine("unknown setting " + args[i]); return 2;
            }
        }
        if (serve != null) server = new UpdateServer(serve, port).AddressPrefix;
        Directory.CreateDirectory(data);
        Start(data, streaming, server, platform);
        Engine.Run(frames);
        List<string> shown = new List<string>();
        foreach (Transform panel in UIManager.instance.transform)
            if (panel.gameObject.activeSelf) shown.Add(panel.name);
        Console.WriteLine("After " + frames + " frames the screen shows: " + string.Join(", ", shown));
        return 0;
    }

    /// <summary>Lays out the first scene: the objects Unity would load with it.</summary>
    public static GameStarter Start(string data, string streaming, string server, string platform)
    {
        Application.persistentDataPath = data;
        Application.streamingAssetsPath = streaming;
        if (server != null)
        {
            HotUpdate_AliYun.addressPrefix = server.EndsWith("/") ? server : server + "/";
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        UIUtils utils = new GameObject("UIUtils").AddComponent<UIUtils>();
        LayOutUI(new GameObject("UIManager").AddComponent<UIManager>(), utils);
        HotUpdate hotUpdate = new GameObject("HotUpdate").AddComponent<HotUpdate>();
        if (platform != null) hotUpdate.platformIdx = platform;
        new GameObject("TimeManager").AddComponent<TimeManager>();
        new GameObject("IAPUtils").AddComponent<IAPUtils>();
        GameObject starter = new GameObject("GameStarter");
        starter.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
        GameStarter gameStarter = starter.AddComponent<GameStarter>();
        new GameObject("HotUpdate_AliYun").AddComponent<HotUpdate_AliYun>();
        return gameStarter;
    }

    /// <summary>
    /// What the first scene's UI holds beyond the references the wiring fills: the input panel's item
    /// slots and key parts, the loading map's items, the rarity backgrounds, the boxes that cards hide
    /// as a whole, star slots, the tab buttons' images, the wishing pool's result icons, the ad soul
    /// page's reward slots, the tutorial's pages and dots, the HUD's player group, the arena's wave dots,
    /// the promotion pack's slots with their product ids and the store row's product icons.
    /// </summary>
    static void LayOutUI(UIManager ui, UIUtils utils)
    {
        UI_Controller_Input input = ui.combatfieldPanel.inputPanel;
        input.item01IconList = ItemSlots(input.transform);
        input.item02IconList = ItemSlots(input.transform);
        input.hpBottleGameobject.AddComponent<UI_Controller_Input_Key>();
        foreach (UI_Controller_Input_Key key in new[] { input.mainBTNKey, input.action2BTNKey, input.action3BTNKey, input.moveActionBTNKey })
        {
            key.gameObject.AddComponent<Image>();
            key.mgList = new Image[5];
            for (int i = 0; i < key.mgList.Length; i++)
                key.mgList[i] = Child(key.transform, "mg" + i).gameObject.AddComponent<Image>();
        }
        GameObject button = Child(input.mainBTNKey.transform, "Button").gameObject;
        button.AddComponent<Image>();
        button.AddComponent<Animator>();
        for (int i = 0; i < 4; i++)
        {
            Transform item = Child(ui.loadingPanel.mapRoot.transform, "mapItem" + i);
            Child(item, "lockIcon");
            Child(item, "icon");
            ui.loadingPanel.mapItemList.Add(item);
        }
        GameObject pos = ui.loadingPanel.posPrefab;
        pos.AddComponent<RectTransform>();
        Child(pos.transform, "Icon").gameObject.AddComponent<Image>();
        Child(Child(pos.transform, "treasureBackground"), "flag").gameObject.AddComponent<Image>();

        utils.lootBGIconList = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        Nest(ui.talentPanel.talentItemPrefab.talentIcon).gameObject.AddComponent<Image>();
        Nest(ui.passiveUpgradePanel.upgradePriceText);
        foreach (UI_PassiveUpgrade_Item row in new[] { ui.passiveUpgradePanel.passiveItemPrefab, ui.passiveUpgradePanel.upgradeConfirmItem })
        {
            Nest(row.passiveLockDesText);
            Stars(row.passiveStarList, row.transform);
        }
        UI_RentPetItem pet = ui.rentPetPanel.rentPetItemPrefab;
        Nest(pet.mainMatIcon);
        Nest(pet.levelUpMainMatCountText);
        Stars(pet.starList, pet.transform);
        ui.achievementPanel.achivementBTN.gameObject.AddComponent<Image>();
        ui.achievementPanel.dailyMissionBTN.gameObject.AddComponent<Image>();
        // Speech bubbles sit on their own layer, so the last scenes' lines show while every page is hidden.
        ui.combatfieldPanel.bubbleConversationManager.transform.SetParent(ui.transform);
        ui.wishingPoolPanel.resultIconList.AddRange(new[] { new Sprite(), new Sprite(), new Sprite() });
        for (int i = 0; i < 5; i++)
        {
            Transform item = Child(ui.adSoulPanel.transform, "item" + i);
            foreach (string part in new[] { "alreadyGet", "btn_playVideo", "hint_noad" }) Child(item, part);
            ui.adSoulPanel.itemRootList.Add(item.gameObject);
        }
        UI_Tutotrials tutorial = ui.tutorialPanel;
        tutorial.tutorialImageList = new Image[4];
        tutorial.pageDotList = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            tutorial.tutorialImageList[i] = Child(tutorial.transform, "page" + i).gameObject.AddComponent<Image>();
            tutorial.tutorialImageList[i].gameObject.AddComponent<Animator>();
            tutorial.pageDotList[i] = Child(tutorial.transform, "dot" + i).gameObject.AddComponent<Image>();
        }
        Child(ui.combatfieldPanel.transform, "playerGroupRoot");
        Stars(input.starList, input.starGO.transform);
        UI_CombatField_Wave wave = ui.combatfieldPanel.wavePanel;
        for (int i = 0; i < 5; i++)
        {
            wave.waveDotList.Add(Child(wave.transform, "waveDot" + i).gameObject.AddComponent<Image>());
            wave.waveDotList[i].rectTransform.anchoredPosition = new Vector2(i * 100, 0);
        }
        UI_PromotionPack pack = ui.promotionPackPanel;
        pack.promotionId = new[] { 113101, 113102, 112101, 112102, 111101 };
        pack.promotionSprite = new GameObject[pack.promotionId.Length];
        for (int i = 0; i < pack.promotionSprite.Length; i++)
            pack.promotionSprite[i] = Child(pack.transform, "promotion" + i).gameObject;
        UI_StoreItem storeRow = ui.storePanel.storeItemPrefab;
        storeRow.iconList = new GameObject[4];
        for (int i = 0; i < storeRow.iconList.Length; i++)
            storeRow.iconList[i] = Child(storeRow.transform, "icon" + i).gameObject;
    }

    static Transform Child(Transform parent, string name)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent);
        return t;
    }

    static Image[] ItemSlots(Transform parent)
    {
        Image[] icons = new Image[4];
        for (int i = 0; i < icons.Length; i++)
            icons[i] = Child(Child(Child(parent, "itemSlot" + i), "frame"), "icon").gameObject.AddComponent<Image>();
        return icons;
    }

    static Transform Nest(Component c)
    {
        Transform box = new GameObject(c.name + "Box").AddComponent<RectTransform>();
        box.SetParent(c.transform.parent);
        c.transform.SetParent(box);
        return box;
    }

    static void Stars(List<Image> stars, Transform root)
    {
        for (int i = 0; i < 5; i++)
        {
            Transform slot = Child(root, "star" + i);
            stars.Add(new GameObject("on").AddComponent<Image>());
            stars[i].transform.SetParent(slot);
        }
    }
}
