/*
 * Plays new games up to a given game day and checks the invest screen: features unlocking by day,
 * the robot race with its fee, ranks and rewards, robot research, the auction with its bidding and
 * renewal cycle, and storeroom items. PlayTo starts a game, clears the first tip and the tutorial
 * pause, opens the invest screen and advances time with Until. Open confirms a sub-screen's
 * first-use tip. Day and News give the date and the message log in the forms the assertions
 * compare. InvestRuleTests reuses these helpers to test refusals and timing rules.
 */
using System.Linq;
using MellaZo;
using SaveDataPacket;
using Xunit;

/// <summary>The invest screen's jobs: unlocks, robot race, robot research, auction, storeroom.</summary>
public class InvestTests
{
    /// <summary>
    /// A new game past the first tip, on the invest screen, played to the start of a game day
    /// (day 1 is the first). The tutorial's first step pauses the game until its target is hit;
    /// it is ended here as such a hit ends it.
    /// </summary>
    internal static PlayerInfo PlayTo(int day)
    {
        // NewGame starts a fresh player, and the first click confirms the opening tip.
        PlayerInfo player = TestGame.NewGame();
        TestGame.Run("click Button(Clone)", "wait 1");
        Guide guide = ObjectManage.GM.GetObject<Guide>();
        // While the guide is still shown, the game stays paused; hiding it and calling PlayGame
        // resumes time, which Until needs in order to advance.
        if (guide.gameObject.activeSelf)
        {
            guide.gameObject.SetActive(false);
            GameCenter.Single.PlayGame();
        }
        TestGame.Run("click btnInvest");
        return Until(player, day);
    }

    internal static PlayerInfo Until(PlayerInfo player, int day)
    {
        // Advances in half-second waits and closes any hint after each step; it stops at the first
        // step whose day reaches the target, and returns at once if that day is already reached.
        while (Day(player) < day)
        {
            TestGame.Run("wait 0.5");
            TestGame.CloseHints();
        }
        return player;
    }

    internal static int Day(PlayerInfo player)
    {
        // Counts whole days since Unit.StartTime and adds one, so the start date is day 1 and the
        // next date is day 2.
        return (player.GameTime() - Unit.StartTime).Days + 1;
    }

    internal static string News(PlayerInfo player)
    {
        // Joins every logged message, one per line, in the form MessageToString gives, which
        // includes the day-prefixed text the tests search for.
        return string.Join("\n", player.message.message.Select(MessageManage.MessageToString));
    }

    /// <summary>Opens a screen of the invest panel and confirms its first-use tip.</summary>
    internal static string Open(string button)
    {
        // Clicks the button, confirms the tip that opens, and returns the dump.
        return TestGame.Run("click " + button, "wait 1", "click Button(Clone)", "wait 1", "show");
    }

    [Fact]
    public void FeaturesOpenOnTheirDayWithTheirMessageAndTheLockedButtonsSayWhen()
    {
        // On day 9 the auction is still locked, so its button shows the opening date, and a click
        // gives only a hint with no auction panel.
        PlayerInfo player = PlayTo(9);
        Assert.Contains("Text \"将于考拉70年1月10日开放\"", TestGame.Show());
        string locked = TestGame.Run("click BtnAuction", "wait 1", "show");
        Assert.Contains("contect \"拍卖会--将于考拉70年1月10日开放\"", locked);
        Assert.DoesNotContain("AuctionPanel", locked);

        // Button(Clone) closes the hint before time moves on.
        TestGame.Run("click Button(Clone)");
        Until(player, 10);
        Assert.DoesNotContain("1月10日开放", TestGame.Show());
        Assert.Contains("1月10日:[系统]拍卖会已开放", News(player));
        // Each row of the Unlock table must be unlocked exactly when its days value is at most 10;
        // for example, a row with days 10 is open now and a row with days 11 is not.
        foreach (var row in new XmlData("Unlock").dataList)
        {
            Assert.Equal(row["days"].StringToInt() <= 10, player.unLockManage.GetUnLockState(row["id"]));
        }
    }

    [Fact]
    public void RobotRaceEntryPaysTheFeeAndTheRaceRanksEveryRobot()
    {
        // On day 22 the race takes entries.
        PlayerInfo player = PlayTo(22);
        Open("BtnHorse");
        double money = player.flowMoney;
        // Join, choose the first company in the list, confirm; applyMoney is taken from flowMoney,
        // and the entry names the chosen company and the player.
        string joined = TestGame.Run("click ClickJoin", "wait 1", "click item(Clone)", "click Ok", "wait 1", "show");
        Assert.Equal(money - player.robotManage.applyMoney, player.flowMoney);
        Assert.Contains("参赛代表:食品公司", joined);
        Assert.Contains("num \"玩家\"", joined);

        // Results are announced on day 24.
        Until(player, 24);
        Assert.Contains("1月24日:[大赛]第1期机器人大赛结果公布", News(player));
        var robots = player.robotManage.RaceData().NpcRobot;
        // The nine robots carry ranks 0 to 8 in order of grade, highest first.
        Assert.Equal(Enumerable.Range(0, 9), robots.Select(r => r.Rank));
        Assert.Equal(robots.OrderByDescending(r => r.Grade).Select(r => r.Id), robots.Select(r => r.Id));
        RobotoData mine = robots.Single(r => r.Id == RobotManager.myId);
        // The player's row shows the grade rounded to a whole number and a one-based place, so
        // rank 0 is shown as 1.
        Assert.Contains("money \"" + mine.Grade.ToString("F0") + "\"\n          odds \"" + (mine.Rank + 1) + "\"", TestGame.Show());
    }

    [Fact]
    public void RobotResearchCompletesDaysLaterAndRaisesTheRobotsAttribute()
    {
        PlayerInfo player = PlayTo(22);
        Open("BtnRobotTech");
        double money = player.flowMoney;
        // The first research item costs 5000 and runs for three days.
        string started = TestGame.Run("click StockItem(Clone)/Button", "wait 1", "show");
        Assert.Equal(money - 5000, player.flowMoney);
        Assert.Contains("lastTime \"剩余3天\"", started);

        // A second research is refused while one is running, and no further money is taken.
        string busy = TestGame.Run("click StockItem(Clone)#2/Button", "wait 1", "show");
        Assert.Contains("尚有机器人科技正在研发中，无法开始新的研发", busy);
        Assert.Equal(money - 5000, player.flowMoney);
        TestGame.Run("click Button(Clone)");

        // By day 25 the research is done: the item is at level 1, its next cost is 5500, and the
        // robot's first attribute has risen from 1 to 2.
        Until(player, 25);
        string done = TestGame.Show();
        Assert.Contains("name \"动力系统    等级:1\"", done);
        Assert.Contains("研究费用:5500", done);
        RobotoData mine = player.robotManage.RaceData().NpcRobot.Single(r => r.Id == RobotManager.myId);
        Assert.Equal(new[] { 2, 1, 1, 1, 1 }, mine.Attribute);

        // The second race (results on day 31) grades the raised robot: 2^(1/5) * 5 * upgrade_score + robot_score.
        Until(player, 31);
        Assert.Equal(107, System.Math.Round(mine.Grade));
    }

    [Fact]
    public void AuctionSessionWinsALotIntoTheStoreroomOrLosesItToTheOtherBidders()
    {
        PlayerInfo player = PlayTo(10);
        Open("BtnAuction");
        // Adds 200000 to cash so the bids can be paid.
        player.GetMoney(200000);
        var lots = player.auction.Data.Items;
        string first = TestGame.Run("click btnStart", "wait 1", "show");
        // Once the session starts, the lots show another bidder's offer.
        Assert.Contains("state \"他人出价\"", first);

        double money = player.flowMoney;
        // The player keeps bidding on the first lot until its state becomes Successful.
        while (lots[0].State != (int)AuctionitemData.Type.Successful)
        {
            TestGame.Run("click AuctionItem(Clone)/Button", "wait 1");
        }
        // The start price is the configured price times Range percent, and each bid adds 10
        // percent of it; with price 1000, Range 50 and three bids the cost is 500 times 1.3, which
        // is 650, compared with no decimals.
        float price = MyConvert.StringToInt(player.auction.auctionConfig[lots[0].Id]["price"]) * lots[0].Range * 0.01f;
        Assert.Equal(money - price * (1 + 0.1f * lots[0].BidNum), player.flowMoney, 0);
        Assert.Equal(1, player.collect.getNum(lots[0].Id));
        // The won lot goes into the collection, while the second lot remains with another bidder.
        Assert.Equal((int)AuctionitemData.Type.OtherBid, lots[1].State);

        // Without bids from the player, the second lot ends as Fail and is shown as not won.
        while (lots[1].State == (int)AuctionitemData.Type.OtherBid)
        {
            TestGame.Run("wait 1");
        }
        Assert.Equal((int)AuctionitemData.Type.Fail, lots[1].State);
        Assert.Contains("state \"未拍到\"", TestGame.Show());
    }

    [Fact]
    public void StoreroomItemsHealTheFatherAndRaiseACompanysShopLimit()
    {
        PlayerInfo player = PlayTo(8);
        // Two of item 200 and one of item 401 are added, and health is lowered to 30 so that item
        // 200 can be used.
        player.AddCollect("200", 2);
        player.AddCollect("401", 1);
        player.hospital.hosHp = 30;
        int shops = player.myPLine.GetComById("1").GetBuildMaxNum();
        float charm = player.collect.GetALLCharm();
        string room = Open("BtnStoreroom");
        Assert.Contains("name \"续命丹\"", room);
        Assert.Contains("price \"拥有数量:2\"", room);

        // Using item 200 raises health from 30 to 80 and leaves one in store.
        TestGame.Run("click AuctionItem(Clone)/Button", "wait 1");
        Assert.Equal(80, player.hospital.hosHp);
        Assert.Equal(1, player.collect.getNum("200"));
        // Item 401 raises company 1's shop limit by one; since its last copy is used, its row
        // disappears, and the total charm, shown in the HUD as an integer, falls.
        TestGame.Run("click AuctionItem(Clone)#2/Button", "wait 1");
        Assert.Equal(shops + 1, player.myPLine.GetComById("1").GetBuildMaxNum());
        Assert.Equal(0, player.collect.getNum("401"));
        string shown = TestGame.Show();
        Assert.DoesNotContain("食品分店许可", shown);
        Assert.Contains("lab3\n          NowMoney \"" + (int)player.collect.GetALLCharm() + "\"", shown);
        Assert.True(player.collect.GetALLCharm() < charm);
    }
}

public class InvestRuleTests
{
    [Fact]
    public void RaceEntryNeedsTheFeeAndATopThreePlaceBringsAGiftAndASalesBonusUntilTheNextPhase()
    {
        PlayerInfo player = InvestTests.PlayTo(22);
        InvestTests.Open("BtnHorse");
        // With 1000 left the entry is refused: no company is entered and no money is taken.
        player.UseMoney(player.flowMoney - 1000);
        string poor = TestGame.Run("click ClickJoin", "wait 1", "click item(Clone)", "click Ok", "wait 1", "show");
        Assert.Contains("个人资金不足", poor);
        Assert.Equal("", player.robotManage.RaceData().Comid);
        Assert.Equal(1000, player.flowMoney);

        player.GetMoney(10000);
        // Adding 10000 makes the fee payable; the hint is closed before the new attempt.
        TestGame.Run("click Button(Clone)", "click ClickJoin", "wait 1", "click item(Clone)", "click Ok", "wait 1");
        RobotoData mine = player.robotManage.RaceData().NpcRobot.Single(r => r.Id == RobotManager.myId);
        // All five attributes set to 20 put the player's robot in first place.
        for (int i = 0; i < 5; i++)
        {
            mine.Attribute[i] = 20;
        }
        InvestTests.Until(player, 24);
        Assert.Equal(0, mine.Rank);
        // First place gives exactly one item from gift 1's semicolon-separated list and a 30
        // percent sales boost for company 1.
        Assert.Equal(1, new XmlData("Gift")["1"]["auclist"].Split(';').Sum(id => player.collect.getNum(id)));
        Assert.Contains("赢得机器人大赛第1名", InvestTests.News(player));
        Assert.Equal(30, player.robotManage.GetAddition("1"));
        Assert.Contains("当前效果:食品公司公司所有产品销量增加30%", TestGame.Show());

        // On day 29 the second race opens entries, the boost drops to 0, and the join button is
        // offered again.
        InvestTests.Until(player, 29);
        Assert.Contains("1月29日:[大赛]第2期机器人大赛开始报名", InvestTests.News(player));
        Assert.Equal(0, player.robotManage.GetAddition("1"));
        Assert.Contains("ClickJoin [button]", TestGame.Show());
    }

    [Fact]
    public void BidsNeedTheMoneyAndLotsAreRenewedOnTheFifteenthAfterTheBreak()
    {
        PlayerInfo player = InvestTests.PlayTo(10);
        InvestTests.Open("BtnAuction");
        // With 1000 left a bid is refused, and BidNum stays 0.
        player.UseMoney(player.flowMoney - 1000);
        var lot = player.auction.Data.Items[0];
        string poor = TestGame.Run("click btnStart", "wait 1", "click AuctionItem(Clone)/Button", "wait 1", "show");
        Assert.Contains("个人资金不足", poor);
        Assert.Equal(0, lot.BidNum);

        // Closes the hint and leaves the auction before time moves on.
        TestGame.Run("click Button(Clone)", "click Bottom/Back");
        // By day 11 the auction is paused, and the pause was announced on day 10.
        InvestTests.Until(player, 11);
        string pause = TestGame.Run("click BtnAuction", "wait 1", "show");
        Assert.Contains("btnStart [button]\n        Text \"拍卖准备中\"", pause);
        Assert.Contains("1月10日:[拍卖]拍卖会即将停拍休整", InvestTests.News(player));

        // On day 15 a new session starts with every lot back in Prepare; it can still be started
        // on day 25 and is paused again on day 26.
        InvestTests.Until(player, 15);
        Assert.Contains("1月15日:[拍卖]新的一期拍卖会开始了", InvestTests.News(player));
        Assert.All(player.auction.Data.Items, l => Assert.Equal((int)AuctionitemData.Type.Prepare, l.State));
        Assert.Contains("Text \"开始拍卖\"", TestGame.Show());
        InvestTests.Until(player, 25);
        Assert.Contains("Text \"开始拍卖\"", TestGame.Show());
        InvestTests.Until(player, 26);
        Assert.Contains("Text \"拍卖准备中\"", TestGame.Show());
    }

    [Fact]
    public void StoreroomKeepsItemsThatHaveNoUseYet()
    {
        // Item 402 is for a company that is not yet founded, and item 200 has no use at full
        // health, so both are refused and kept.
        PlayerInfo player = InvestTests.PlayTo(8);
        player.AddCollect("402", 1);
        player.AddCollect("200", 1);
        player.hospital.hosHp = player.hospital.MaxHp;
        InvestTests.Open("BtnStoreroom");

        Assert.Contains("目标公司暂未创办无法使用", TestGame.Run("click AuctionItem(Clone)/Button", "wait 1", "show"));
        TestGame.Run("click Button(Clone)");
        Assert.Contains("目标状态稳定，无需使用", TestGame.Run("click AuctionItem(Clone)#2/Button", "wait 1", "show"));
        Assert.Equal(1, player.collect.getNum("402"));
        Assert.Equal(1, player.collect.getNum("200"));
    }
}
