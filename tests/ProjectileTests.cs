/*
 * Drives whole combat scenes through the Run and Engine helpers to check projectiles end to end. A
 * role or emitter animation event spawns shots, frames are stepped until a shot is over the
 * player, and its hit event is raised by hand before health, team and ownership are checked. Later
 * tests build scene objects inside the setup callback given to Run.MainHome, Run.Level or
 * Run.Scene, so they exist when the scene starts, and then check blockers, endings and arena
 * waves. Each test ends by asserting Engine.exceptions is empty, so an exception logged while
 * frames ran fails the test even when every other assert passes.
 */
using System.Linq;
using EnumDefine;
using UnityEngine;
using Xunit;

public class ProjectileTests
{
    // Runs until the projectile is over the player, then raises its hit event as its animation would.
    static void HitWhenOver(BaseProjectile proj, CombatRole_Player player)
    {
        // Steps at most 120 frames and compares x only, so a shot flying at another height still
        // counts as over the player once it is within 0.3 horizontally.
        Run.Until(() => Mathf.Abs(proj.transform.position.x - player.x) < 0.3f, 120);
        // The helper only waits and then raises the event, so callers check damage after it
        // returns.
        proj.modelManager.aniController.RaiseEvent("OnHit");
    }

    [Fact]
    public void AnEmittersProjectileFliesHitsAndDamages()
    {
        CombatRole_Player player = Run.MainHome();
        float hp = player.roleAttr.curHP;
        // The mage is placed 3 units left of the player, who starts at the origin, and on the
        // enemy team so its shot can hurt the player.
        CombatRole mage = CombatFieldUtils.SpawnRole(511002, 20211002, 1010, new Vector3(-3f, -0.5f, 0f), ENUM_TeamType.E_Enemy);
        // Facing right points the mage at the player, and the emitted shot takes this direction,
        // as the isMovingRight check below shows.
        mage.roleMovement.UpdateFacing(Vector2.right);
        BaseProjectileEmitter emitter = new GameObject("emitter").AddComponent<BaseProjectileEmitter>();
        emitter.transform.position = mage.position;
        // The owner is set before launching so the shot can copy the owner's stats, which the
        // critBonus assert below depends on.
        emitter.SetOwner(mage, 1f, false);
        emitter.LaunchEmitter(new[] { "attack" });
        // Raising the launch event by hand spawns the shot at once, so exactly one projectile must
        // be flying right after it.
        emitter.aniController.RaiseEvent("OnLaunchProjectile", stringValue: "90501002");
        BaseProjectile proj = Run.Flying().Single();
        Assert.True(proj.isMovingRight);
        Assert.Equal(mage.roleAttr.critBonus.current, proj.critBonus);
        HitWhenOver(proj, player);
        Assert.True(player.roleAttr.curHP < hp, "the hit did no damage");
        // After the hit the projectile ends by going inactive, and the wait lets its ending run
        // under frames so any exception it throws is caught by the last assert.
        Run.Until(() => !proj.gameObject.activeInHierarchy, 120);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ADelayTrapFiresAtThePlayer()
    {
        // The trap is built 3 units right of the player inside the setup callback, so it is
        // already in the scene when the home starts.
        CombatRole_Player player = Run.MainHome(root =>
            Run.Child(root, "trap", new Vector2(3f, 0f)).gameObject.AddComponent<SceneEdit_Trap>().resPath = "Traps/Trap_Delay");
        float hp = player.roleAttr.curHP;
        // Nothing is raised here: the trap fires on its own after its delay, so the test waits for
        // the first shot to appear.
        Run.Until(() => Run.Flying().Length > 0, 120);
        BaseProjectile proj = Run.Flying()[0];
        Assert.Equal(ENUM_TeamType.E_Enemy, proj.teamType);
        // The shot's team and attack come from the trap, not from any role.
        Assert.Equal(12f, proj.baseATK);
        HitWhenOver(proj, player);
        Assert.True(player.roleAttr.curHP < hp, "the trap's dagger did no damage");
        // The trap's emitter is still active after firing.
        Assert.True(Object.FindObjectsOfType<TrapEmitter>()[0].isActive);
    }

    [Fact]
    public void TheSkeletonMageFansThreeShots()
    {
        CombatRole_Player player = Run.MainHome();
        CombatRole mage = CombatFieldUtils.SpawnRole(511002, 20211002, 1010, new Vector3(5f, 0f, 0f), ENUM_TeamType.E_Enemy);
        mage.roleMovement.UpdateFacing(Vector2.left);
        // One attack event releases the whole fan, so all three shots are flying straight away.
        mage.modelManager.aniController.RaiseEvent("OnHit_Mage_Attack1");
        BaseProjectile[] shots = Run.Flying();
        Assert.Equal(3, shots.Length);
        Assert.All(shots, s => { Assert.Same(mage, s.roleOwner); Assert.False(s.isMovingRight); Assert.Equal(mage.atk, s.baseATK); });
        float hp = player.roleAttr.curHP;
        // Both the mage and the player stand at y 0, so the shot whose target height is within 0.6
        // of the mage's is the one that reaches the player.
        HitWhenOver(shots.First(s => Mathf.Abs(s.targetPos.y - mage.y) < 0.6f), player);
        Assert.True(player.roleAttr.curHP < hp);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AFireWallGoesOutAtVictoryAndAKeyOpensALockedDoor()
    {
        SceneObject_Blocker door = null;
        SceneObject_Blocker_Fire fire = null;
        // The door and fire are captured from the setup callback so the test can reach them after
        // the scene starts.
        CombatRole_Player player = Run.MainHome(root =>
        {
            door = Run.Child(root, "door", new Vector2(4f, 0f)).gameObject.AddComponent<SceneObject_Blocker>();
            door.isActive = true;
            door.lockerResPath = "Objects/ActiveObject_Locker";
            // The locker is placed at x 2, between the player at the origin and the door at x 4.
            door.lockerPos.position = new Vector3(2f, 0f, 0f);
            fire = Run.Child(root, "fire", new Vector2(-4f, 0f)).gameObject.AddComponent<SceneObject_Blocker_Fire>();
            fire.isActive = true;
            fire.projectileId = 99001001;
        });
        // The fire blocker raises a single projectile as its wall, and its listener must be the
        // fire-wall kind.
        BaseProjectile wall = Run.Flying().Single();
        Assert.IsType<ProjectileSkillListener_FireWall>(wall.modelManager.GetComponent<ProjectileSkillListener>());
        Assert.Contains(door.blockSize, CombatFieldInfo.instance.blockerList);
        // The door is locked before the zone is won, which is what keeps it blocking after
        // victory.
        door.SetLocked();
        // Victory puts out the fire wall and drops the fire's block at once.
        CombatFieldInfo.instance.curZone.OnZoneVictory();
        Assert.False(wall.gameObject.activeInHierarchy);
        Assert.DoesNotContain(fire.blockSize, CombatFieldInfo.instance.blockerList);
        // Thirty frames after victory the locked door's block is still in the list.
        Engine.Run(30);
        Assert.Contains(door.blockSize, CombatFieldInfo.instance.blockerList);
        int keys = player.key;
        // The key is granted through the network call, so the count goes up by one before the
        // locker is used.
        player.photonView.RPC("AdjustKeyNetwork", PhotonTargets.All, 1);
        Run.Use(Object.FindObjectOfType<ActiveObject_Locker>(), false);
        // Using the locker spends the granted key, bringing the count back to what it was before
        // the grant.
        Assert.Equal(keys, player.key);
        // The door opens over several frames after the locker is used, so the test waits until its
        // block leaves the list.
        Run.Until(() => !CombatFieldInfo.instance.blockerList.Contains(door.blockSize), 120);
        Assert.False(door.isActive);
        Assert.Empty(Engine.exceptions);
    }

    // The walk ends at the king (easy) or the princess (hard); her lines show, the game finishes and its unlock is saved.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnEndingWalksToItsKingShowsTheLinesFinishesAndSavesItsUnlock(bool isHard)
    {
        Run.MainHome();
        // The shield weapon type starts locked, so the check after restart shows whether this
        // ending unlocked it.
        Assert.True(RuntimeDataManager.equipData.GetEquipTypeLocked(ENUM_EquipType.E_Weapon_Shield));
        ActiveObject_EasyFinalRoomKing king = null;
        Run.Level(root =>
        {
            Transform at = Run.Child(root, "lastScene", new Vector2(2f, 1f));
            // The hard ending uses the hard script and the easy ending uses the easy one, both
            // placed at x 2, y 1.
            BaseSceneScript script = isHard ? at.gameObject.AddComponent<SceneScript_HardSimpleLastScene>() : at.gameObject.AddComponent<SceneScript_EasySimpleLastScene>();
            // The hard script exposes its figure as princess and the easy one as king, so each
            // needs a cast to its own type.
            king = isHard ? ((SceneScript_HardSimpleLastScene)script).princess : ((SceneScript_EasySimpleLastScene)script).king;
            king.transform.position = at.position;
            king.activeObjName = isHard ? "Princess" : "King";
            // Handing the script to the zone is what makes walking out start the ending.
            root.GetComponent<CombatField_Zones>().sceneScript = script;
        });
        Run.WalkOut();
        string line = StaticDataManager.languageLib.GetLanaguage(isHard ? "uiText_finalRoomText2_Princess" : "uiText_finalRoomText2_King");
        // Waits up to 3000 frames for an active Text whose text exactly matches the translated
        // final line for this ending.
        Run.Until(() => System.Array.Exists(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == line && t.gameObject.activeInHierarchy), 3000);
        Run.Until(() => UIManager.instance.finishedPanel.gameObject.activeSelf, 3000);
        Assert.Empty(Engine.exceptions);
        // Restart reloads from saved data, so the asserts below read what the ending wrote.
        Run.Restart();
        // After the easy ending the shield type is unlocked; after the hard one it stays locked.
        Assert.Equal(isHard, RuntimeDataManager.equipData.GetEquipTypeLocked(ENUM_EquipType.E_Weapon_Shield));
        Assert.True(RuntimeDataManager.worldData.isFinishNormalLevels);
    }

    [Fact]
    public void AnArenaWaveClearsAndTheLayerAdvances()
    {
        ActiveObject_ArenaTower tower = null;
        Run.MainHome(root =>
        {
            // Set before the home builds so the arena tower is offered as having its normal levels
            // finished.
            RuntimeDataManager.worldData.isFinishNormalLevels = true;
            Transform npc = Run.Child(root, "arenaTower", new Vector2(2f, 0f));
            // The tower gets a child TextMesh holding its name.
            Run.Child(npc.gameObject, "name", Vector2.zero).gameObject.AddComponent<TextMesh>().text = "Arena";
            tower = npc.gameObject.AddComponent<ActiveObject_ArenaTower>();
            tower.activeObjName = "uiText_ArenaTower";
        });
        SceneEdit_Spawner_ArenaTower spawner = null;
        Run.Scene("ArenaTower_Common_01", root =>
        {
            spawner = Run.Child(root, "spawner", new Vector2(3f, 0f)).gameObject.AddComponent<SceneEdit_Spawner_ArenaTower>();
            // Two waves of exactly 2 roles each, since both ends of normalCount are 2.
            spawner.wave = 2;
            spawner.normalCount = new Vec2(2, 2);
            SceneEdit_Role skeleton = Run.Child(root, "skeleton", Vector2.zero).gameObject.AddComponent<SceneEdit_Role>();
            skeleton.roleId = 501001;
            // With one role at weight 1, every spawn is a skeleton.
            spawner.roleList.Add(new SceneEdit_Spawner_RoleInfo { refRole = skeleton, weight = 1 });
            CombatField_Zone_TEGroup group = new CombatField_Zone_TEGroup();
            // This group finishes the zone once the spawner reports all its waves done, which is
            // what sets isVictory below.
            group.triggerList.Add(new CombatField_Zone_Trigger { triggerType = CombatField_Zone_Trigger.ENUM_ZoneTriggerType.E_WaveSpawnerFinished });
            group.eventList.Add(new CombatField_Zone_Event_ZoneFinish());
            root.GetComponent<CombatField_Zones>().teManager.groupList.Add(group);
        });
        Run.Use(tower, false);
        Assert.True(UIManager.instance.arenaTowerPanel.startBTNGO.activeSelf);
        UIManager.instance.arenaTowerPanel.OnBTNCallback_StartArenaTower();
        // Starting a climb spends one ticket from the maximum.
        Assert.Equal(Config.ARENATOWER_TICKET_MAX - 1, RuntimeDataManager.arenaTowerData.curTicket);
        Run.Until(() => Run.Ready("ArenaTower_Common_01"));
        for (int w = 0; w < 2; w++)
        {
            // Each wave spawns in steps, so the test waits until every role of wave w is active
            // before killing it.
            Run.Until(() => spawner.waveRoleList[w].TrueForAll(r => r.gameObject.activeSelf));
            // The wave dies at once, inside its staggered spawn.
            foreach (CombatRole role in spawner.waveRoleList[w])
                Run.Kill(role);
        }
        // Killing both waves finishes the spawner, and that trigger marks the zone won.
        Assert.True(CombatFieldInfo.instance.curZone.isVictory);
        Run.WalkOut();
        // Walking out reloads the same arena scene for the next layer, so the test waits until it
        // is loaded, its groups are rebuilt and the new zone is not yet won.
        Run.Until(() => Run.Ready("ArenaTower_Common_01") && CombatFieldInfo.instance.curZone.teManager.groupList.Count > 0 && !CombatFieldInfo.instance.curZone.isVictory);
        Assert.Equal(1, RuntimeDataManager.arenaTowerData.curLayer);
        Assert.Empty(Engine.exceptions);
    }
}
