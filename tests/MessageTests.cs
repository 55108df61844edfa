/*
 * Checks how game messages appear: on the ticker, in the list opened from it, and as popups, which
 * depend on each screen's notice toggle.
 */
using Xunit;

public class MessageTests
{
    [Fact]
    public void MessagesShowOnTheTickerAndInTheListAndPopUpUnlessMuted()
    {
        TutorialTests.Tutored();
        // After 85 seconds, the shop-listing message and the unlock message have both been posted.
        TestGame.Run("wait 85");

        string show = TestGame.Show();
        Assert.Contains("label \"1月5日:[商铺]新的楼盘开售了\"", show);
        // The shop listing's message is muted by default; the unlock's pops up.
        Assert.Contains("contect \"分店管理已开放\"", show);
        TestGame.CloseHints();
        // Clicking the ticker opens the list, which holds both messages in posting order.
        TestGame.Run("click RollLabel", "wait 1");
        show = TestGame.Show();
        Assert.Contains("Text(Clone) \"1月5日:[商铺]新的楼盘开售了\"", show);
        Assert.Contains("Text(Clone)#2 \"1月5日:[系统]分店管理已开放\"", show);

        // Clicking the mask closes the list.
        TestGame.Run("click UI_Mask", "wait 1");
        Assert.DoesNotContain("MessagePanel", TestGame.Show());
    }

    [Fact]
    public void AScreensToggleLetsItsMessagesPopUp()
    {
        PlayerInfo player = TutorialTests.Tutored();
        TestGame.Run("wait 190");
        TestGame.CloseHints();
        // Opening the auction screen shows its notice toggle, which starts off.
        TestGame.Run("click btnInvest", "wait 1", "click BtnAuction", "wait 1", "click Button(Clone)", "wait 1");
        Assert.False(player.setting.AuctionAttion);
        TestGame.Run("click Image/Toggle", "wait 1", "click Bottom/Back", "wait 1");
        Assert.True(player.setting.AuctionAttion);

        // After 100 more seconds a new auction session begins and its message pops up, because the
        // toggle is now on.
        TestGame.Run("wait 100");

        string show = TestGame.Show();
        Assert.Contains("Hand \"拍卖会\"", show);
        Assert.Contains("contect \"新的一期拍卖会开始了\"", show);
    }
}
