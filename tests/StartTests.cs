/*
 * Boots to the start screen, checks its version label and buttons, then starts a new game whose
 * cash must equal the start_money config and show on the home frame.
 */
using MellaZo;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootShowsTheStartScreenAndANewGameReachesTheHomeFrameWithTheStartMoney()
    {
        TestGame.Boot();
        string start = TestGame.Show();
        Assert.Contains("vision \"当前版本:", start);
        Assert.Contains("btnStart [button]", start);
        Assert.Contains("btnContinue [button]", start);

        PlayerInfo player = TestGame.NewGame();

        double startMoney = MyConvert.StringToInt(new XmlData("DefaultValue")["start_money"]["value"]);
        Assert.Equal(startMoney, player.flowMoney);
        string home = TestGame.Show();
        Assert.Contains("HomeFrame(Clone)", home);
        // Money shows in ten-thousands to two places, so 1500000 reads 150.00万.
        Assert.Contains("NowMoney \"" + (startMoney / 10000).ToString("F2") + "万\"", home);
        Assert.Contains("name \"食品公司\"", home);
    }
}
