/*
 * Plays to set days through InvestTests and checks the daily and weekly markets. Item 101's buy
 * price and 1001's sell price change day by day within fixed ranges. The reported spread is
 * today's buy price minus yesterday's. Each weekly market keeps the same listing object until
 * seven days after it opens, then replaces it and posts its message. A reloaded save keeps the
 * cooperation offers and their timer.
 */
using System.Linq;
using MellaZo;
using Xunit;

/// <summary>The daily world's markets: item prices, and the weekly talent, cooperation and shop listings.</summary>
public class DailyMarketTests
{
    [Fact]
    public void ItemPricesMoveEveryDayWithinTheirRanges()
    {
        PlayerInfo player = InvestTests.PlayTo(2);
        var seen = new System.Collections.Generic.HashSet<float>();
        for (int day = 3; day <= 8; day++)
        {
            // Prices are read before moving to the next day, so the spread compared is exactly one
            // day's change.
            float buy = player.GetItemBuyPrice("101"), sell = player.GetItemSellPrice("1001", "1");
            InvestTests.Until(player, day);
            Assert.Equal(player.GetItemBuyPrice("101") - buy, player.GetItemSpread("101"));
            Assert.InRange(player.GetItemBuyPrice("101"), 8, 12);
            Assert.InRange(player.GetItemSellPrice("1001", "1"), 80, 100);
            seen.Add(player.GetItemBuyPrice("101"));
        }
        // Over six days at least two distinct buy prices must appear, which shows the price
        // actually moves.
        Assert.True(seen.Count > 1);
    }

    /// <summary>Each weekly market gets new listings, with its message, a week after it opens and not before.</summary>
    [Theory]
    [InlineData("3", "新的楼盘开售了")]
    [InlineData("2", "有新的公司前来寻求商务合作")]
    [InlineData("5", "人才市场更新简历")]
    public void WeeklyMarketsRefreshAWeekAfterTheyOpen(string unlock, string news)
    {
        int open = new XmlData("Unlock")[unlock]["days"].StringToInt();
        PlayerInfo player = InvestTests.PlayTo(open);
        object listed = Listing(player, unlock);
        InvestTests.Until(player, open + 6);
        // Same and NotSame compare references, so a listing rebuilt with equal values would still
        // count as refreshed.
        Assert.Same(listed, Listing(player, unlock));
        InvestTests.Until(player, open + 7);
        Assert.NotSame(listed, Listing(player, unlock));
        var dates = InvestTests.News(player).Split('\n').Where(l => l.Contains(news)).Select(l => l.Split(':')[0]);
        // Shops post their message on opening day and again a week later, while the other two
        // markets post only after the week. Each news line's date is the text before its first
        // colon, and day d is StartTime plus d - 1 days.
        var weeks = unlock == "3" ? new[] { open, open + 7 } : new[] { open + 7 };
        Assert.Equal(weeks.Select(d => Unit.StartTime.AddDays(d - 1).toSaveTime().ToString(0)), dates);
    }

    private static object Listing(PlayerInfo player, string unlock)
    {
        // Listing returns the first shown shop for unlock "3", the first untaken cooperation for
        // "2", and otherwise the first talent.
        if (unlock == "3")
        {
            return player.buildManage.GetBuildData().ShowID[0];
        }
        return unlock == "2" ? player.coompManage.SaveData().UnCoomperators[0] : player.managers.talent[0];
    }

    [Fact]
    public void LoadingASaveKeepsTheCooperationOffersAndTheirWeeklyTimer()
    {
        PlayerInfo player = InvestTests.PlayTo(16);
        var offers = player.coompManage.SaveData().Clone();
        // The save is reloaded from the same data directory, so the offers and Time must match
        // what was saved at day 16.
        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnContinue", "wait 1");
        Assert.Equal(offers.UnCoomperators, TestGame.Player.coompManage.SaveData().UnCoomperators);
        Assert.Equal(offers.Time, TestGame.Player.coompManage.SaveData().Time);
    }
}
