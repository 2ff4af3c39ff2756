/*
 * Opens each progression panel through its NPC in MainHome and presses its buttons: equipment
 * upgrades, weapon-type unlocks, passive stars, crafting and the wishing pool. Resources and soul
 * are granted first, and the checks cover the spent amounts, capped levels and the saved files.
 * Static tables and Config values are changed inside some tests to shape prices, achievements and
 * loot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 10: the progression panels, each driven through its buttons in MainHome.</summary>
public class ProgressionTests
{
    const int Iron = 1970101, Leather = 1970201;

    /// <summary>
    /// Reads how many of a resource the runtime data holds.
    /// </summary>
    static int Res(int id) { return RuntimeDataManager.resouceItemData.GetResourceCount(id); }

    /// <summary>
    /// Reads a saved runtime data file from the persistent folder.
    /// </summary>
    static string Saved(string file) { return File.ReadAllText(Config.RuntimeData_PersistentPath + file); }

    [Fact]
    public void EquipmentUpgradeSpendsTheLevelsMaterials()
    {
        ActiveObject_EquipUpgrade npc = Run.Home<ActiveObject_EquipUpgrade>(2f);
        // 7 iron; the first level spends 5, which leaves 2.
        RuntimeDataManager.resouceItemData.AddResource(Iron, 7);
        Run.Use(npc);
        UI_EquipUpgradePanel panel = UIManager.instance.equipUpgradepanel;
        Assert.True(Run.Shown(panel) && !PlayerInput.canGetInput);
        UI_EquipUpgrade_Item card = panel.equipItemList.Find(c => c.gameObject.activeSelf && c.curData.equipId == 1091001);
        Assert.True(card.canUpgrade);
        card.BTNCallback_ShowUpgradeConfirm();
        Assert.True(panel.upgradeConfirmPanel.activeSelf);
        panel.BTNCallback_OnUpgrade();
        Assert.Equal(1, RuntimeDataManager.equipData.GetEquipLevel(1091001));
        Assert.Equal(2, Res(Iron));
        // A fresh object loaded from the saved file proves that the upgrade was written to disk.
        RuntimeData_Equipments reloaded = new RuntimeData_Equipments();
        reloaded.ResetDataByText(Saved("equipmentData.bytes"));
        Assert.Equal(1, reloaded.GetEquipLevel(1091001));
        panel.BTNCallback_Close();
        Run.Back();
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ALockedWeaponTypeIsUnlockedForSoulOrSentToThePurchase()
    {
        Run.Use(Run.Home<ActiveObject_EquipUpgrade>(2f));
        UI_EquipUpgradePanel panel = UIManager.instance.equipUpgradepanel;
        panel.BTNCallback_OnSelectedSpear(false);
        Assert.True(panel.typeLockedGO.activeSelf);
        // 3500 soul; the unlock spends 3000, which leaves 500, and drops item 1094001 as loot.
        Run.Soul(3500);
        panel.BTNCallback_UnlockType();
        panel.buyWeaponTypePanel.OnBTNCallback_BuyWeaponType();
        Assert.False(RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Spear));
        Assert.Equal(500, Run.player.soul);
        Assert.False(panel.typeLockedGO.activeSelf);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<LootItem>(), l => l.itemData.itemId == 1094001);

        // Gives the dagger a different unlock price string. After the purchase flow and 60 frames,
        // the dagger is still locked and the soul is unchanged.
        Config.EQUIPMENT_UNLOCKPRICE[EnumDefine.ENUM_EquipType.E_Weapon_Dagger] = "1:101100";
        panel.BTNCallback_OnSelectedDagger(false);
        panel.BTNCallback_UnlockType();
        panel.buyWeaponTypePanel.OnBTNCallback_BuyWeaponType();
        Engine.Run(60);
        Assert.True(RuntimeDataManager.equipData.GetEquipTypeLocked(EnumDefine.ENUM_EquipType.E_Weapon_Dagger));
        Assert.Equal(500, Run.player.soul);
    }

    [Fact]
    public void PassiveUpgradeRaisesAStarForSoulAndMaterials()
    {
        ActiveObject_PassiveUpgrade npc = Run.Home<ActiveObject_PassiveUpgrade>(2f);
        RuntimeDataManager.resouceItemData.AddResource(Iron, 5);
        // 150 soul and 5 iron; one star spends 100 soul and all 5 iron, which the asserts below
        // confirm.
        Run.Soul(150);
        npc.RecheckRedDot();
        Assert.True(npc.redDotHint.activeSelf);
        Run.Use(npc);
        UI_PassiveUpgradePanel panel = UIManager.instance.passiveUpgradePanel;
        Assert.True(Run.Shown(panel));
        UI_PassiveUpgrade_Item row = panel.passiveItemList.Find(r => r.gameObject.activeSelf && r.curData.passiveId == 3063001);
        row.OnBTNCalback_ConfirmUpgrade();
        Assert.True(panel.passiveUpgradeConfirmPanel.activeSelf);
        panel.BTNCallback_OnUpgrade();
        Assert.Equal(1, RuntimeDataManager.passiveData.GetPassiveLevel(3063001));
        Assert.Equal(50, Run.player.soul);
        Assert.Equal(0, Res(Iron));
        Engine.Run(60);

        // 2 leather is enough to craft the iron that is now missing, so the craft button opens the
        // crafter on iron.
        RuntimeDataManager.resouceItemData.AddResource(Leather, 2);
        row.OnBTNCalback_ConfirmUpgrade();
        panel.OnBTNCallback_OnCraft();
        UI_ItemCrafter crafter = UIManager.instance.itemCrafterPanel;
        Assert.True(Run.Shown(crafter) && crafter.craftPanel.activeSelf && crafter.curItemId == Iron);
        crafter.BTNCallback_Craft();
        crafter.BTNCallback_Close();
        Assert.Equal(1, Res(Iron));
        // Closing the crafter returns to the still-open upgrade confirmation.
        Assert.True(Run.Shown(panel) && !Run.Shown(crafter) && panel.passiveUpgradeConfirmPanel.activeSelf);
        panel.BTNCallback_OnCloseUpgradePanel();
        panel.BTNCallback_OnClose();
        Assert.False(npc.redDotHint.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheCrafterMakesAnItemFromItsShippedRecipe()
    {
        ActiveObject_Discraft npc = Run.Home<ActiveObject_Discraft>(2f);
        // One craft spends 2 leather and 5 soul, turning 3 leather and 40 soul into 1 iron, 1
        // leather and 35 soul; the second craft is refused.
        RuntimeDataManager.resouceItemData.AddResource(Leather, 3);
        Run.Soul(40);
        Run.Use(npc);
        UI_ItemCrafter crafter = UIManager.instance.itemCrafterPanel;
        Assert.True(Run.Shown(crafter));
        UI_LootItemIcon icon = crafter.GetComponentsInChildren<UI_LootItemIcon>()[0];
        Assert.Equal(Iron, icon.curItemId);
        icon.OnBTNCallback_ShowCraft();
        Assert.True(crafter.craftPanel.activeSelf && crafter.craftBTN.activeSelf);
        crafter.BTNCallback_Craft();
        Assert.Equal(1, Res(Iron));
        Assert.Equal(1, Res(Leather));
        Assert.Equal(35, Run.player.soul);
        Assert.False(crafter.craftBTN.activeSelf);
        crafter.BTNCallback_Craft();
        Assert.Equal(1, Res(Iron));
        crafter.BTNCallback_Close();
        Assert.True(PlayerInput.canGetInput);
    }

    /// <summary>
    /// Finds the active card for an equipment id in the upgrade panel.
    /// </summary>
    static UI_EquipUpgrade_Item Card(int equipId)
    {
        return UIManager.instance.equipUpgradepanel.equipItemList.Find(c => c.gameObject.activeSelf && c.curData.equipId == equipId);
    }

    /// <summary>
    /// Opens the card's confirmation and upgrades, the same two presses a player makes.
    /// </summary>
    static void UpgradeEquip(int equipId)
    {
        Card(equipId).BTNCallback_ShowUpgradeConfirm();
        UIManager.instance.equipUpgradepanel.BTNCallback_OnUpgrade();
    }

    [Fact]
    public void UpgradesNeedMaterialsAndSoulStopAtTheCapAndCountForAchievements()
    {
        Run.Use(Run.Home<ActiveObject_EquipUpgrade>(2f));
        // Adds achievement 99001 to both the static library and the runtime list, so the weapon
        // upgrades below can finish it.
        StaticData_AchievementItem ach = new StaticData_AchievementItem { achievementId = 99001, achievementType = EnumDefine.ENUM_AchievementType.E_UpgradeWeapon, param1 = "2,2", _achievementName = "a", _achievementDes = "a" };
        StaticDataManager.achievementLib.achievementList = new List<StaticData_AchievementItem>(StaticDataManager.achievementLib.achievementList) { ach }.ToArray();
        RuntimeDataManager.achievementData.achievementItemList.Add(new RuntimeData_AchievementItem(99001));
        UI_EquipUpgradePanel equip = UIManager.instance.equipUpgradepanel;
        UpgradeEquip(1091001);
        // Without iron, the upgrade does nothing.
        Assert.Equal(0, RuntimeDataManager.equipData.GetEquipLevel(1091001));
        RuntimeDataManager.resouceItemData.AddResource(Iron, 100);
        // Five attempts with 100 iron stop at one below the cap and spend 50 iron.
        for (int i = 0; i < 5; i++)
        {
            UpgradeEquip(1091001);
        }
        Assert.Equal(Config.EQUIPMENT_UPGRADELEVEL_CAP - 1, RuntimeDataManager.equipData.GetEquipLevel(1091001));
        Assert.Equal(50, Res(Iron));
        Card(1091001).BTNCallback_ShowUpgradeConfirm();
        Assert.True(equip.maxLevelText.gameObject.activeSelf && !equip.upgradeBTN.activeSelf);
        equip.BTNCallback_OnSelectedTwoHand(false);
        UpgradeEquip(1092001);
        Assert.False(RuntimeDataManager.achievementData.GetAchievementFinished(99001));
        UpgradeEquip(1092001);
        // The second upgrade of 1092001 finishes the added achievement.
        Assert.True(RuntimeDataManager.achievementData.GetAchievementFinished(99001));

        UI_PassiveUpgradePanel passive = UIManager.instance.passiveUpgradePanel;
        UIManager.instance.ShowUI_PassiveUpgrade();
        Run.Soul(50);
        passive.passiveItemList[0].OnBTNCalback_ConfirmUpgrade();
        // 50 soul is too little for a star, so the store opens on a soul pack instead.
        passive.BTNCallback_OnUpgrade();
        Assert.Equal(0, RuntimeDataManager.passiveData.GetPassiveLevel(3063001));
        Assert.True(Run.Shown(UIManager.instance.storePanel));
        UI_StoreItem soulPack = UIManager.instance.storePanel.storeItemList[0];
        Assert.Equal("100 Souls", soulPack.productName.text);
        Assert.True(soulPack.iconList[0].activeSelf);
        UIManager.instance.ShowUI_PassiveUpgrade();
        Run.Soul(1000);
        // Four attempts with 1000 soul stop at level 3, spending 700 soul; the fourth attempt
        // finds the star capped and the max text shown.
        for (int i = 0; i < 4; i++)
        {
            passive.passiveItemList[0].OnBTNCalback_ConfirmUpgrade();
            passive.BTNCallback_OnUpgrade();
            Engine.Run(60);
        }
        Assert.Equal(3, RuntimeDataManager.passiveData.GetPassiveLevel(3063001));
        Assert.Equal(300, Run.player.soul);
        Assert.True(passive.maxLevelText.gameObject.activeSelf);
    }

    [Fact]
    public void WishesFollowTheWeightsAndFiveCostFourAndAHalf()
    {
        ActiveObject_WishingPool pool = Run.Home<ActiveObject_WishingPool>(2f);
        UI_WishingPool wish = UIManager.instance.wishingPoolPanel;
        // Replaces the loot table and total weight used by the wishing pool, so every wish yields
        // equipment 1092001.
        Config.WISHINGPOOL_LOOTSTRING = "{10,0,2,E_EquipWPN,1,2}{0,1,0,1012001,5,5}";
        Config.WISHINGPOOL_TOTALWEIGHT = 10;
        Run.Soul(200);
        Run.Use(pool);
        // Five wishes spend 180 of the 200 soul and add 5 to the wish count.
        wish.OnBTNCallback_Do5Times();
        Assert.Equal(20, Run.player.soul);
        Assert.Equal(5, RuntimeDataManager.worldData.wishPoolCount);
        // Waits up to 3000 frames for the five 1092001 drops.
        Run.Until(() => Array.FindAll(UnityEngine.Object.FindObjectsOfType<LootItem_Equipment>(), l => l.itemData.itemId == 1092001).Length == 5, 3000);
        Run.Until(() => PlayerInput.canGetInput);
        Run.Use(pool);
        Assert.True(Run.Shown(wish));
        // With 20 soul left, another five wishes spend nothing and the count stays at 5.
        wish.OnBTNCallback_Do5Times();
        Assert.Equal(20, Run.player.soul);
        Assert.Equal(5, RuntimeDataManager.worldData.wishPoolCount);
    }
}
