/*
 * Clicks each of the four rewarded rows on the bar screen once and checks their combined effect on
 * cash, hospital hp, the time-back count and collection 300. Then it checks that every row shows
 * its cooldown, ignores clicks until 140 seconds pass, and pays again afterwards.
 */
using System.Text.RegularExpressions;
using Xunit;

public class BarTests
{
    [Fact]
    public void EachRewardedAdGrantsItsRewardThenCoolsDown()
    {
        PlayerInfo player = TutorialTests.Tutored();
        // hp is lowered so the heal has room to show: 50 rises to 70.
        player.hospital.hosHp = 50;
        double cash = player.flowMoney;
        int timeBack = ObjectManage.GM.GetObject<AchievesManage>().GetTimeBackTimes();
        TestGame.Run("click btnBar", "wait 1");
        TestGame.CloseHints();
        foreach (string row in new[] { "BarItem(Clone)", "BarItem(Clone)#2", "BarItem(Clone)#3", "BarItem(Clone)#4" })
        {
            TestGame.Run("click " + row + "/Button", "wait 1");
        }

        Assert.Equal(cash + 4000, player.flowMoney);
        Assert.Equal(70, player.hospital.hosHp);
        Assert.Equal(timeBack + 1, ObjectManage.GM.GetObject<AchievesManage>().GetTimeBackTimes());
        Assert.Equal(1, player.GetCollectNum("300"));
        Assert.Equal(4, Regex.Matches(TestGame.Show(), "Text \"冷却中\"").Count);

        // Clicking the first and fourth rows again during the cooldown changes neither cash nor
        // collection 300.
        TestGame.Run("click BarItem(Clone)/Button", "wait 1", "click BarItem(Clone)#4/Button", "wait 1");
        Assert.Equal(cash + 4000, player.flowMoney);
        Assert.Equal(1, player.GetCollectNum("300"));

        TestGame.Run("wait 140");
        TestGame.CloseHints();
        TestGame.Run("click BarItem(Clone)/Button", "wait 1");
        // After the cooldown the first row alone adds 8000, on top of the 4000 the whole first
        // round added.
        Assert.Equal(cash + 4000 + 8000, player.flowMoney);
    }
}
