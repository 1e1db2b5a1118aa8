/*
 * Checks the save file across starts. A fresh start writes GameData1.monkey with only the first
 * level and the starter unlocks. Values saved with SaveGameData return on a later start that opens
 * Main, and an ad count stamped with an older date resets to 0.
 */
using System.IO;
using Xunit;

public class SavedGameTests
{
    [Fact]
    public void J4_FirstStartWritesDefaults_LaterStartsLoadThem_AdCapResetsOnNewDate()
    {
        string dir = Play.Start();
        Play.ToMain();
        GameData data = GameDelegate.instance.gameData;
        Assert.True(File.Exists(Path.Combine(dir, "GameData1.monkey")));
        Assert.True(data.levels[1]);
        Assert.False(data.levels[2]);
        Assert.True(data.unlockDockPower1 && data.unlockSummon && data.unlockMonkeyTower);
        Assert.False(data.unlockDockPower2 || data.unlockHealing || data.unlockSageTower);

        data.diamondEarned = 9;
        data.dailyAdCap = 3;
        data.lastAdCapDate = "2000-01-01";
        GameDelegate.instance.SaveGameData();

        Play.Start(dir);
        Play.Run("wait 1");
        Assert.Equal("Main", Play.Scene);
        Assert.Equal(9, GameDelegate.instance.gameData.diamondEarned);
        Assert.Equal(0, GameDelegate.instance.gameData.dailyAdCap);
    }
}
