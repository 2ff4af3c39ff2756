using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneRunsThroughTheOfflineHotUpdateAndInstallsTheBundledData()
    {
        string dir = Play.Fresh();
        Play.StartUntil(() => Config.curExcelVer != string.Empty);

        Assert.Equal("1_0_1", Config.curExcelVer);
        Assert.Equal("1_0_1", File.ReadAllText(Path.Combine(dir, "excelDataVER.bytes")));
        Assert.True(File.Exists(Path.Combine(dir, "StaticDataTXT", "Config.bytes")));
        Assert.Empty(Engine.exceptions);
    }
}
