using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The run harness: scenes built as they hold their objects, and the player driven through the real input.</summary>
public static class Run
{
    static readonly Dictionary<string, Action<GameObject>> scenes = new Dictionary<string, Action<GameObject>>();
    static Action<GameObject> level;
    static int levelExits = 1;
    static readonly Dictionary<string, int> exits = new Dictionary<string, int>();
    // Scenes are built only in an engine session the harness started (Engine.Reset destroys it).
    static GameObject session;

    static Run()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (session == null) return;
            Action<GameObject> build;
            int n;
            if (!scenes.TryGetValue(scene.name, out build)) { build = level; n = levelExits; }
            else n = exits[scene.name];
            GameObject root = Zone(scene.name, n);
            if (build != null) build(root);
        };
    }

    static CombatField_Zones Main { get { return CombatFieldInfo.instance.curZone; } }
    public static CombatRole_Player player { get { return CombatFieldInfo.instance.mainPlayer; } }

    /// <summary>A zone at the origin: entrance 0 at (0,0); exit i at (8, 4i) arriving at entrance i+1 at (6, 4i).</summary>
    public static GameObject Zone(string name, int exitCount)
    {
        GameObject root = new GameObject(name + "_Zone");
        CombatField_Zones zone = root.AddComponent<CombatField_Zones>();
        zone.zoneData.entranceList.Add(Child(root, "entrance0", Vector2.zero));
        for (int i = 0; i < exitCount; i++)
        {
            zone.zoneData.entranceList.Add(Child(root, "entrance" + (i + 1), new Vector2(6f, 4f * i)));
            CombatField_ZoneItem_Leave leave = Child(root, "exit" + i, new Vector2(8f, 4f * i)).gameObject.AddComponent<CombatField_ZoneItem_Leave>();
            leave.leaveRange = new Rect(-1f, -1f, 2f, 2f);
            leave.selfEntranceIdx = i + 1;
            leave.leaveDir = CombatField_ZoneItem_Leave.ENUM_LeaveDir.E_Right;
            zone.zoneData.leaveZoneList.Add(leave);
        }
        return root;
    }

    public static Transform Child(GameObject parent, string name, Vector2 pos)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent.transform);
        t.position = new Vector3(pos.x, pos.y, pos.y);
        return t;
    }

    /// <summary>Registers the objects of the scene named `name` (last path segment): a zone (see Zone) that `build` adds to.</summary>
    public static void Scene(string name, Action<GameObject> build, int exitCount = 1)
    {
        scenes[name] = build;
        exits[name] = exitCount;
    }

    /// <summary>Registers the objects of every level scene not named by Scene.</summary>
    public static void Level(Action<GameObject> build = null, int exitCount = 1)
    {
        level = build;
        levelExits = exitCount;
    }

    /// <summary>A fresh game at the title: the host's first scene run until the title panel shows. Unless `fresh`,
    /// its save has loaded a game before, so the title's start leads to MainHome, not the tutorial level.</summary>
    public static void Title(bool fresh = false)
    {
        scenes.Clear();
        exits.Clear();
        Level();
        Play.Title();
        if (!fresh) RuntimeDataManager.worldData.SetIsCheckedTestPlay();
        Session();
    }

    /// <summary>From the title's start button into MainHome (built with `build`), until the HUD is up with input on.</summary>
    public static CombatRole_Player MainHome(Action<GameObject> build = null, int exitCount = 1)
    {
        Title();
        Scene("MainHome", build, exitCount);
        UIManager.instance.titlePanel.BTNCallback_OnStartGame();
        Until(() => Ready("MainHome") || UIManager.instance.tutorialTextFramePanel.gameObject.activeSelf);
        Until(() => { if (!Ready("MainHome")) UIManager.instance.tutorialTextFramePanel.BTNCallback_OnClick(); return Ready("MainHome"); });
        return player;
    }

    /// <summary>Quits and starts the program again on the same data folder, until the title shows (scene builders are kept).</summary>
    public static void Restart()
    {
        Engine.Reset();
        DataManager.isInit = false;
        Session();
        Play.StartUntil(() => UIManager.instance != null && UIManager.instance.titlePanel.gameObject.activeSelf, 900);
    }

    static void Session()
    {
        session = new GameObject("RunHarness");
        UnityEngine.Object.DontDestroyOnLoad(session);
    }

    /// <summary>The loaded scene is `scene`, the player stands in its zone and the HUD is up with input on.</summary>
    public static bool Ready(string scene)
    {
        return Application.loadedLevelName.EndsWith(scene) && CombatFieldInfo.instance.mainPlayer != null && Main != null
            && UIManager.instance.combatfieldPanel.gameObject.activeSelf && !UIManager.instance.loadingPanel.gameObject.activeSelf && PlayerInput.canGetInput;
    }

    public static void Until(Func<bool> cond, int maxFrames = 900)
    {
        Assert.True(Engine.RunUntil(cond, maxFrames), "not reached; exceptions: " + string.Join("\n", Engine.exceptions));
    }

    static PointerEventData finger;

    /// <summary>Drags the move pad toward `target` frame by frame until the player is within `near` of it (or leaves the zone).</summary>
    public static bool WalkTo(Vector2 target, float near = 0.3f, int maxFrames = 600)
    {
        UI_Controller_Input_MovePad pad = UIManager.instance.combatfieldPanel.inputPanel.movepad;
        CombatField_Zones zone = Main;
        finger = new PointerEventData(null) { position = new Vector2(300f, 300f) };
        pad.OnPointerDown(finger);
        Vector2 start = finger.position;
        bool ok = Engine.RunUntil(() =>
        {
            if (player == null || Main != zone || (player.positionV2 - target).magnitude <= near) return true;
            finger.position = start + (target - player.positionV2).normalized * 100f;
            return false;
        }, maxFrames);
        pad.OnPointerUp(finger);
        return ok;
    }

    /// <summary>Walks into exit `idx` of the current zone.</summary>
    public static void WalkOut(int idx = 0)
    {
        CombatField_ZoneItem_Leave leave = Main.zoneData.leaveZoneList[idx];
        Assert.True(WalkTo(leave.transform.position, 0.5f), "the player did not reach the exit");
    }

    /// <summary>Taps an on-screen action key (down, a frame, up).</summary>
    public static void Tap(string action)
    {
        UI_Controller_Input input = UIManager.instance.combatfieldPanel.inputPanel;
        input.BTNCallback_OnKeyDown(action);
        Engine.Step();
        input.BTNCallback_OnKeyUp(action);
    }

    /// <summary>Walks up to `obj` and presses the pick key; the pick animation's event uses it (then a frame, if `step`).</summary>
    public static void Use(ActiveObject_Base obj, bool step = true)
    {
        Assert.True(WalkTo(obj.positionV2, 0.3f), string.Join("\n", Engine.exceptions));
        Assert.Same(obj, player.curActiveObject);
        Tap(Config.ACTION_PICK);
        player.modelManager.aniController.RaiseEvent("ActionEvent_PickInteractiveItem");
        if (step) Engine.Step();
    }

    /// <summary>An NPC at (x, 0) as the hall scene holds it: a name tag child, its model manager and T, used by click.</summary>
    public static T Npc<T>(GameObject zone, string tag, float x, params string[] talk) where T : ActiveObject_NPC
    {
        Transform t = Child(zone, typeof(T).Name, new Vector2(x, 0f));
        Child(t.gameObject, "nameTag", new Vector2(x, 1f)).gameObject.AddComponent<TextMesh>().text = tag;
        t.gameObject.AddComponent<ActiveObject_ModelManager_NPC>();
        T npc = t.gameObject.AddComponent<T>();
        npc.actionType = ActiveObject_Base.Enum_ActiveActionType.E_BtnClick;
        npc.activeObjName = tag;
        npc.talkingTextList = talk;
        return npc;
    }

    /// <summary>MainHome holding the NPC T at x (see Npc).</summary>
    public static T Home<T>(float x = 3f, string tag = "npc") where T : ActiveObject_NPC
    {
        T npc = null;
        MainHome(zone => npc = Npc<T>(zone, tag, x));
        return npc;
    }

    /// <summary>A spawner at `at` placing one roleId.</summary>
    public static void Spawner(GameObject root, Vector2 at, int roleId)
    {
        SceneEdit_Spawner sp = Child(root, "spawner", at).gameObject.AddComponent<SceneEdit_Spawner>();
        sp.normalCount = new Vec2(1, 1);
        SceneEdit_Role role = Child(root, "role", at).gameObject.AddComponent<SceneEdit_Role>();
        role.roleId = roleId;
        sp.roleList.Add(new SceneEdit_Spawner_RoleInfo { refRole = role, weight = 1 });
    }

    /// <summary>The time server stand-in answering `now`, the game pointed at it and its time fetched.</summary>
    public static UpdateServer TimeServer(Func<long> now)
    {
        UpdateServer server = new UpdateServer(Path.GetTempPath());
        server.nowMilliseconds = now;
        TimeManager.timeURL = server.TimeUrl;
        TimeManager.ResetIsNewGift();
        Until(() => !TimeManager.isDisconnet, 10);
        return server;
    }

    /// <summary>Sets the player's soul and the saved soul.</summary>
    public static void Soul(int soul)
    {
        player.SetSoul(soul);
        RuntimeDataManager.worldData.SetCurSoul(soul, true);
    }

    public static bool Shown(Component panel) { return panel.gameObject.activeSelf; }

    /// <summary>The field is back: the HUD shows and input is on.</summary>
    public static void Back() { Assert.True(Shown(UIManager.instance.combatfieldPanel) && PlayerInput.canGetInput); }

    public static BaseProjectile[] Flying()
    {
        return UnityEngine.Object.FindObjectsOfType<BaseProjectile>().Where(p => p.gameObject.activeInHierarchy).ToArray();
    }

    public static void Kill(CombatRole role)
    {
        role.photonView.RPC("TakeDamageNetwork", PhotonTargets.All, -(role.roleAttr.curMaxHP + 1f), DMGResult.Enum_DMG_HitType.E_Hit, DMGResult.ENUM_DMG_Type.E_Melee, Vector2.zero, true);
    }
}
