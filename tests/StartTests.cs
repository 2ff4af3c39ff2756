/*
 * Covers the boot path from a fresh install to the title, and what the title and loading screens
 * do afterwards. Play.Title makes a fresh start and Play.Restart starts again over the same
 * persistent folder. The first test uses that pair to show that a second start rewrites neither
 * the tables nor the save, and that a newer saved data version is kept.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FreshStartEndsOnTheTitleAndASecondStartInstallsNothing()
    {
        Play.Title();
        string dir = Application.persistentDataPath;
        UIManager ui = UIManager.instance;
        Assert.Empty(Engine.exceptions);
        Assert.Equal("1_0_1", Config.curExcelVer);
        Assert.True(DataManager.isInit);
        Assert.NotNull(StaticDataManager.sceneLib.GetSceneDataById(100002));
        Assert.NotNull(RuntimeDataManager.dailyRewardData);
        Assert.True(File.Exists(Path.Combine(Config.RuntimeData_PersistentPath, "worldData.bytes")));
        Assert.True(ui.titlePanel.gameObject.activeSelf);
        Assert.False(ui.loadingPanel.gameObject.activeSelf);
        Assert.False(ui.hotUpdatePanel.gameObject.activeSelf);
        Assert.True(ObjectPool.instance.staticRemainDic.Count > 0);

        string config = Path.Combine(dir, "StaticDataTXT", "Config.bytes");
        DateTime old = new DateTime(2001, 1, 1);
        string world = Config.RuntimeData_PersistentPath + "worldData.bytes";
        // Both files are back-dated, so any rewrite by the restart would change their write times.
        File.SetLastWriteTime(config, old);
        File.SetLastWriteTime(world, old);
        Play.Restart();
        Assert.Empty(Engine.exceptions);
        Assert.Equal(old, File.GetLastWriteTime(config));
        Assert.Equal(old, File.GetLastWriteTime(world));
        // The restart builds a new UIManager instead of reusing the old one.
        Assert.NotSame(ui, UIManager.instance);

        // Data that an online update made newer than the bundled one (1_1_0 over 1_0_1) is kept.
        File.WriteAllText(Path.Combine(dir, "excelDataVER.bytes"), "1_1_0");
        // 1_1_0 is newer than the bundled 1_0_1, so it becomes curExcelVer and Config.bytes is not
        // reinstalled.
        Play.Restart();
        Assert.Equal("1_1_0", Config.curExcelVer);
        Assert.Equal(old, File.GetLastWriteTime(config));
    }

    [Fact]
    public void AShowUICallSwitchesTheVisiblePanel()
    {
        Play.Title();
        UIManager ui = UIManager.instance;
        ui.ShowUI_CombatField();
        Assert.True(ui.combatfieldPanel.gameObject.activeSelf);
        Assert.False(ui.titlePanel.gameObject.activeSelf);
        // The pause panel opens over the combat field without hiding it. ShowUI_NULL hides both.
        ui.ShowUI_Pause();
        Assert.True(ui.pausePanel.gameObject.activeSelf && ui.combatfieldPanel.gameObject.activeSelf);
        ui.ShowUI_NULL();
        Assert.False(ui.pausePanel.gameObject.activeSelf || ui.combatfieldPanel.gameObject.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheTitleSharesOnceAndItsStartButtonResumesTheSavedRun()
    {
        Play.Title();
        UI_Title title = UIManager.instance.titlePanel;
        Assert.False(title.titleNotificationPanel.gameObject.activeSelf);
        title.BTNCallback_Share();
        // The waiting panel stays up until the social callback arrives. After the reward, the
        // share button is hidden and the fresh save's soul is 1000.
        Assert.True(title.socialWaitingPanel.activeSelf);
        Assert.True(Engine.RunUntil(() => !title.socialWaitingPanel.activeSelf, 60));
        Assert.True(title.shareRewardPanel.activeSelf && !title.btn_share.gameObject.activeSelf);
        Assert.Equal(1000, RuntimeDataManager.worldData.curMainPlayerSoul);

        var run = new Runtime_PlayerCombatFieldData { curScenePrefixIdx = 1, levelIdx = 1, curHP = 50, curGold = 7, curWeaponId = 1091001, curArmorId = 1090001 };
        run.themeList.AddRange(new[] { EnumDefine.ENUM_SceneThemeType.E_Graveyard, EnumDefine.ENUM_SceneThemeType.E_Forest });
        run.levelList.AddRange(new[] { 100001, 100102, 100999 });
        // The treasure flag lists match levelList's three entries. Starting the game loads the
        // saved Graveyard scene with gold 7, and curlevelIdx reads 2 after the load.
        run.hasTreasureList.AddRange(new[] { false, false, false });
        run.foundTreasureList.AddRange(new[] { false, false, false });
        File.WriteAllText(Config.RuntimeData_PersistentPath + "combatFieldSaveData.bytes", JsonUtility.ToJson(run));
        title.BTNCallback_OnStartGame();
        Assert.True(Engine.RunUntil(() => Application.loadedLevelName.EndsWith("Graveyard_Common_02"), 300), string.Join("\n", Engine.exceptions));
        Assert.Equal(7, CombatFieldInfo.instance.mainPlayer.gold);
        Assert.Equal(2, GameStarter.instance.curlevelIdx);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheLoadingScreenRaisesItsFinishOnceWhenTheBarReachesOne()
    {
        Play.Title();
        UI_Loading loading = UIManager.instance.loadingPanel;
        loading.gameObject.SetActive(true);
        int finished = 0;
        loading.Event_OnLoadingFinished += () => finished++;
        loading.UpdateProcess(0.5f, "half");
        Engine.Run(60);
        // After 60 frames the bar sits at exactly 0.5, with the map shown and the advice hidden.
        Assert.Equal(0.5f, loading.processbar.fillAmount);
        Assert.True(loading.mapRoot.activeSelf && !loading.gameAdviseRoot.activeSelf);
        loading.UpdateProcess(1f, "done", false);
        // Reaching 1 raises the finish event. Thirty more frames must not raise it a second time.
        Assert.True(Engine.RunUntil(() => finished > 0, 60));
        Engine.Run(30);
        Assert.Equal(1, finished);
        Assert.Equal("done", loading.processText.text);
        Assert.Empty(Engine.exceptions);
    }
}
