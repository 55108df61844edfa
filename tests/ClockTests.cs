/*
 * Checks the game clock. A day lasts AdayTime seconds, 20 by default, time stands while the window
 * is out of focus, and a saved speed setting read on continue shortens the day.
 */
using UnityEngine;
using Xunit;

public class ClockTests
{
    [Fact]
    public void DaysPassAtTheRealTimeSettingAndStopWhileTheGameIsOutOfFocus()
    {
        PlayerInfo player = TutorialTests.Tutored();
        Assert.Equal(20, GameCenter.Single.AdayTime);
        TestGame.Run("wait 20");
        Assert.Equal(2, player.GameTime().Day);

        // Sixty seconds out of focus would be three days at normal speed, yet the date stays on
        // day 2.
        TestGame.Run("focus off", "wait 60");
        Assert.Equal(2, player.GameTime().Day);

        TestGame.Run("focus on", "wait 20");
        Assert.Equal(3, player.GameTime().Day);
    }

    [Fact]
    public void ASavedSpeedSettingShortensTheDay()
    {
        PlayerInfo player = TutorialTests.Tutored();
        player.setting.Speed2 = 1;
        player.SaveData();
        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnContinue", "wait 3");
        // Speed2 gives 20 / 2 + 1 = 11 seconds a day, and Speed4 below gives 20 / 4 + 1 = 6, so a
        // 6-second wait moves the date exactly one day.
        Assert.Equal(20 / 2 + 1, GameCenter.Single.AdayTime);

        TestGame.Player.setting.Speed4 = 1;
        TestGame.Player.SaveData();
        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnContinue", "wait 3");
        Assert.Equal(20 / 4 + 1, GameCenter.Single.AdayTime);
        System.DateTime day = TestGame.Player.GameTime();
        TestGame.Run("wait 6");
        Assert.Equal(day.AddDays(1), TestGame.Player.GameTime());
    }
}
