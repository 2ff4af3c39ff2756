/*
 * Builds a first level through Run.Level, adds trigger groups to its zone, walks in and checks
 * what each zone event does: a boss intro, a locked door, a chest after the zone is cleared and an
 * enchanted item. The monster library's death count is also checked across a restart. Group
 * appends a trigger and its events to the zone's teManager. E_EnterZone groups fire on entry, and
 * E_AllEnemyDie groups fire when the zone is cleared.
 */
using UnityEngine;
using Xunit;
using Trigger = CombatField_Zone_Trigger.ENUM_ZoneTriggerType;

// Issue 15: zone events run by the level's trigger groups, the monster library's "killed by", enchant rows on cards.
public class ZoneEventTests
{
    // A trigger group as the level's zone holds it: one trigger and its events.
    static void Group(GameObject root, Trigger trigger, params CombatField_Zone_Event[] events)
    {
        CombatField_Zone_TEGroup group = new CombatField_Zone_TEGroup();
        group.triggerList.Add(new CombatField_Zone_Trigger { triggerType = trigger });
        group.eventList.AddRange(events);
        root.GetComponent<CombatField_Zones>().teManager.groupList.Add(group);
    }

    // From MainHome into the first level, built with `build`, until the HUD is up.
    static CombatRole_Player EnterLevel(System.Action<GameObject> build)
    {
        CombatRole_Player p = Run.MainHome();
        Run.Level(build);
        Run.WalkOut();
        // Run.Ready takes the scene name after the last '/' of the first level's scene path, so
        // a/b/Name becomes Name.
        string path = StaticDataManager.sceneLib.GetSceneDataById(GameStarter.instance.levelList[0]).scenePath;
        Run.Until(() => Run.Ready(path.Substring(path.LastIndexOf('/') + 1)));
        return p;
    }

    [Fact]
    public void TheBossIntroOfTheEnterGroupFreezesTheFieldUntilItsAnimationEnds()
    {
        Run.MainHome();
        Run.Level(root => Group(root, Trigger.E_EnterZone, new CombatField_Zone_Event_ShowBoss { roleId = 512004 }));
        Run.WalkOut();
        UI_ShowBoss intro = UIManager.instance.showBossPanel;
        Run.Until(() => intro.gameObject.activeSelf);
        Engine.Run(10);
        Assert.True(intro.gameObject.activeSelf);
        Assert.Equal("Spider Queen", intro.bossName.text);
        // While the intro shows, time is frozen at 0 and input is off. Ten extra frames do not
        // close it.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(PlayerInput.canGetInput);

        intro.OnAniEnd(); // the intro animation's end event
        Assert.False(intro.gameObject.activeSelf);
        // Back restores a time scale of 1.
        Run.Back();
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ADoorLockedByTheEnterGroupOpensWithAKey()
    {
        SceneObject_Blocker door = null;
        CombatRole_Player p = EnterLevel(root =>
        {
            door = Run.Child(root, "door", new Vector2(4f, 0f)).gameObject.AddComponent<SceneObject_Blocker>();
            door.isActive = true;
            // uniqueId 7 is the blockerId the E_Lock event targets. The locker is created at
            // lockerPos.
            door.uniqueId = 7;
            door.lockerResPath = "Objects/ActiveObject_Locker";
            door.lockerPos.position = new Vector3(2f, 0f, 0f);
            Group(root, Trigger.E_EnterZone, new CombatField_Zone_Event_SetBlocker { blockerId = 7, actionType = CombatField_Zone_Event_SetBlocker.ENUM_BlockerActionType.E_Lock });
        });
        Assert.True(door.isLockedBlock);
        Assert.Contains(door.blockSize, CombatFieldInfo.instance.blockerList);

        // One key is given over the network so the locker can take one.
        p.photonView.RPC("AdjustKeyNetwork", PhotonTargets.All, 1);
        int keys = p.key;
        Run.Use(Object.FindObjectOfType<ActiveObject_Locker>(), false);
        Assert.Equal(keys - 1, p.key);
        // Opening the locker removes the door's block from blockerList within 120, and the door
        // ends both unlocked and inactive.
        Run.Until(() => !CombatFieldInfo.instance.blockerList.Contains(door.blockSize), 120);
        Assert.False(door.isLockedBlock || door.isActive);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AChestSpawnedWhenTheZoneIsClearedOpensIntoLoot()
    {
        EnterLevel(root => Group(root, Trigger.E_AllEnemyDie, new CombatField_Zone_Event_SpawnTreasureChest
            { resPath = "Objects/ActiveObject_Chest", spawnPos = Run.Child(root, "chestPos", new Vector2(3f, 0f)) }));
        // Exactly one chest appears and joins the current zone's active objects. Using it
        // deactivates it and drops loot.
        Run.Until(() => Object.FindObjectsOfType<ActiveObject_Chest>().Length == 1);
        ActiveObject_Chest chest = Object.FindObjectsOfType<ActiveObject_Chest>()[0];
        Assert.True(chest.isActive);
        Assert.Contains(chest, CombatFieldInfo.instance.curZone.activeObjectList);

        Run.Use(chest, false);
        Assert.False(chest.isActive);
        Run.Until(() => Object.FindObjectsOfType<LootItem>().Length > 0);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ADeathByAMonsterIsCountedInTheMonsterLibraryAfterARestart()
    {
        CombatRole_Player p = EnterLevel(root =>
        {
            Run.Spawner(root, new Vector2(1f, 0f), 501001);
        });
        CombatRole skel = CombatFieldUtils.GetZoneRoles().Find(r => r.teamType == EnumDefine.ENUM_TeamType.E_Enemy);
        // Adjusting by 1 - curHP leaves 1 HP: from 30, the adjustment is -29. The skeleton's OnHit
        // during its action then kills the player.
        p.roleAttr.AdjustHP(1f - p.roleAttr.curHP, false);
        Run.Until(() => skel.roleStateMachine.CurrentState is State_Action);
        skel.modelManager.aniController.RaiseEvent("OnHit");
        Run.Until(() => UIManager.instance.finishedPanel.gameObject.activeSelf);

        Run.Restart();
        // After the restart, 501001 shows one kill of the player and no kills by the player.
        Assert.Equal(1, RuntimeDataManager.worldData.GetKDDataByRoleId(501001).bekilledCount);
        Assert.Equal(0, RuntimeDataManager.worldData.GetKDDataByRoleId(501001).killCount);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnItemSpawnedByTheEnterGroupShowsItsEnchantRowOnTheCompareCard()
    {
        CombatRole_Player p = EnterLevel(root => Group(root, Trigger.E_EnterZone, new CombatField_Zone_Event_SpawnSingleItem
            { resPath = "Objects/ActiveObject_SingleItem", spawnPos = Run.Child(root, "itemPos", new Vector2(3f, 0f)), itemId = 1092001, param = "[ATTR:E_BaseATK:2]" }));
        // Walking to within 0.3 of the item opens the compare card.
        Assert.True(Run.WalkTo(new Vector2(3f, 0f), 0.3f));
        UI_EquipUpgrade_Item card = UIManager.instance.combatfieldPanel.inputPanel.equipDetailPanel.newEquipItem;
        UI_EquipmentItem_Enchant row = card.enchantRoot.GetComponentInChildren<UI_EquipmentItem_Enchant>();
        Assert.Equal(StaticDataManager.languageLib.GetLanaguage("uiText_basicAttrName_ATK"), row.attrTitle.text);
        Assert.Equal("2", row.attrValue.text);

        Run.Use(Object.FindObjectOfType<ActiveObject_SingleItem>(), false);
        // Using the item equips weapon 1092001 and keeps the enchant string exactly as given.
        Assert.Equal(1092001, p.equipManager.weaponData.equipId);
        Assert.Equal("[ATTR:E_BaseATK:2]", p.equipManager.weaponEnchant);
        Assert.Empty(Engine.exceptions);
    }
}
