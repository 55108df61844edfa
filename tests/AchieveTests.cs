/*
 * Plays a tutored game through three operations to reach achievement 106, then checks the reached
 * hint and the list entry. It also checks what a rebooted game keeps. A new game sees 106 as
 * reached overall but not in this game, and still watches operations. A continued game stops
 * watching operations but still sets JudgeMedTimes and OnJudgeBuildNum.
 */
using System.Text.RegularExpressions;
using Xunit;

public class AchieveTests
{
    /// <summary>Three operations, on days 8, 11 and 14, reach the achievement 106.</summary>
    private static PlayerInfo ThreeOperations()
    {
        PlayerInfo player = TutorialTests.Tutored();
        // Goes through the stock screen and lets 140 seconds pass before the first operation.
        TestGame.Run("click btnStock", "wait 1", "click Button(Clone)", "wait 140");
        for (int i = 0; i < 3; i++)
        {
            TestGame.CloseHints();
            // The first two operations are each followed by 60 seconds, which is three days at the
            // default 20-second day, so the operations fall on separate days. The last operation
            // waits only 1 second so the achievement hint is still open for the caller.
            TestGame.Run("click BtnOperation", i < 2 ? "wait 60" : "wait 1");
        }
        return player;
    }

    [Fact]
    public void ReachingAnAchievementShowsTheHintAndMarksItInTheListAcrossGames()
    {
        ThreeOperations();
        string show = TestGame.Show();
        Assert.Contains("Hand \"成就达成\"", show);
        Assert.Contains("contect \"妙手回春\"", show);
        TestGame.CloseHints();
        TestGame.Run("click btnAchieve", "wait 1");
        show = TestGame.Show();
        // Exactly one row is marked complete, matched as a line that holds only that word.
        Assert.Single(Regex.Matches(show, "\n +complete\n"));
        Assert.Contains("price \"达成时间:考拉70年1月14日\"", show);

        // Rebooting on the same data directory keeps the achievement record, and a game started
        // with btnStart reads it back.
        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnStart", "wait 1", "click Button(Clone)", "wait 3");
        SaveDataPacket.AchieveData achieve = ObjectManage.GM.GetObject<AchievesManage>().AchieveData["106"];
        Assert.True(achieve.Iscomplete);
        Assert.False(achieve.ThisGameISComplete);
        Assert.NotNull(TestGame.Player.hospital.JudgeOpTimes);
    }

    [Fact]
    public void AContinuedGameWatchesTheAchievementsItHasNotReachedYet()
    {
        ThreeOperations();
        TestGame.Run("wait 20");

        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnContinue", "wait 3");

        PlayerInfo player = TestGame.Player;
        // After 106 is reached, a continued game leaves JudgeOpTimes null, while the other two
        // watchers are still set.
        Assert.Null(player.hospital.JudgeOpTimes);
        Assert.NotNull(player.hospital.JudgeMedTimes);
        Assert.NotNull(player.buildManage.OnJudgeBuildNum);
    }
}
