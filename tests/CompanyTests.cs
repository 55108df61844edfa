/*
 * Drives the company list and company screen through scripted clicks and direct calls. The tests
 * check money transfers, staff, production lines, research, batch buying, shops, managers,
 * cooperation offers and the daily settlement. Every test starts from OpenCompany, which points
 * standard error at a new shared writer so NoErrors can fail on any logged exception from that
 * test. Answer presses hint buttons by position, and Days moves the calendar by hand because the
 * clock is stopped. Food looks up company "1" on each read, so it follows TestGame.Player across
 * reboots.
 */
using System.IO;
using System.Linq;
using MellaZo;
using SaveDataPacket;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The company list and the company screen (jobs J10 to J24, J39, J41).</summary>
public class CompanyTests
{
    /// <summary>
    /// Replaced by each OpenCompany call and read by NoErrors, so it only holds the current test's
    /// error output.
    /// </summary>
    private static StringWriter errors;

    /// <summary>
    /// A new game through the tutorial, which opens the food company and batch-buys 100 flour; then
    /// every first-use tip counts as seen and the clock stands, so days pass only when a test says so.
    /// </summary>
    private static PlayerInfo OpenCompany()
    {
        // Standard error is redirected before the game starts, so exceptions logged during setup
        // are caught too.
        errors = new StringWriter();
        System.Console.SetError(errors);
        PlayerInfo player = TestGame.NewGame();
        TestGame.Run(TutorialTests.Walk);
        // Each FirstUse id is marked as seen so first-use tips do not open over the screens the
        // tests click through.
        foreach (string id in new XmlData("FirstUse").data.Keys)
        {
            player.unLockManage.Save().FirstData.Add(id);
        }
        // With the clock stopped, only Days or direct calls move the date, so day-based assertions
        // do not depend on wall time.
        GameCenter.Single.StopGame();
        return player;
    }

    /// <summary>A player with every feature unlocked and charm 10 (two paintings from the auction).</summary>
    private static PlayerInfo OpenCompanyUnlocked()
    {
        PlayerInfo player = OpenCompany();
        // RefeshView redraws the screen so the newly unlocked buttons exist before a test clicks
        // them; CloseHints clears anything the unlock opened.
        player.unLockManage.UnLockAll();
        player.AddCollect("500", 2);
        GameCenter.Single.RefeshView();
        TestGame.CloseHints();
        return player;
    }

    private static Company Food
    {
        // Evaluated on every access rather than cached, so after a reboot it returns the new
        // player's company.
        get { return TestGame.Player.myPLine.GetComById("1"); }
    }

    /// <summary>Presses a button of the open hint, whichever popup lies over it.</summary>
    private static void Answer(int index)
    {
        Transform buttons = ObjectManage.GM.GetObject<HintPanel>().transform.Find("BG/Buttons");
        // The first child of BG/Buttons is skipped, so index 0 presses the second child. The
        // half-second wait lets the result show before the next step.
        buttons.GetChild(index + 1).GetComponent<Button>().onClick.Invoke();
        TestGame.Run("wait 0.5");
    }

    private static void Days(int n)
    {
        for (int i = 0; i < n; i++)
        {
            // Each call is one full day change, run directly because the stopped clock would never
            // reach it.
            GameCenter.Single.GOToNextDay();
        }
    }

    private static void NoErrors()
    {
        // Only the word Exception is searched for, so other error output does not fail a test.
        Assert.DoesNotContain("Exception", errors.ToString());
    }

    [Fact]
    public void OpeningTheFirstCompanyShowsItsScreenAndTheTutorialBatchBuyIsPaidByTheCompany()
    {
        OpenCompany();

        string show = TestGame.Show();
        Assert.Contains("title \"食品公司\"", show);
        Assert.Contains("batchBuy [button]", show);
        Assert.DoesNotContain("ChangeProduct", show);
        Assert.DoesNotContain("ManageStaffPanel", show);
        // Company money below 30000 shows that the tutorial's batch buy was charged to the
        // company.
        Assert.True(Food.money < 30000);
        NoErrors();
    }

    [Fact]
    public void CreatingASecondCompanyCostsItsMinimumMoneyAndAddsItsCard()
    {
        PlayerInfo player = OpenCompany();
        // The player holds 50000 after the tutorial, and adding 50000 makes 100000. The second
        // company takes all of it, since flowMoney ends at 0.
        player.GetMoney(50000);

        // item(Clone)#2 picks the second company type, because the first is the food type already
        // owned.
        TestGame.Run("click Back", "wait 0.5", "click CreateCom", "wait 0.5", "click item(Clone)#2", "click btnCreate", "wait 0.5");

        Assert.Equal(2, player.myPLine.productLine.Count);
        Assert.Equal(0, player.flowMoney);
        Assert.Contains("name \"服装公司\"", TestGame.Show());
        TestGame.CloseHints();
        TestGame.Run("click ComItem(Clone)#2/Button", "wait 0.5");
        string show = TestGame.Show();
        Assert.Contains("title \"服装公司\"", show);
        Assert.Contains("name \"棉花\"", show);
        NoErrors();
    }

    [Fact]
    public void CreatingACompanyNeedsASelectionANewTypeAndTheMoney()
    {
        PlayerInfo player = OpenCompany();
        TestGame.Run("click Back", "wait 0.5", "click CreateCom", "wait 0.5");

        // Three refusals are checked in order: no selection, a type already owned, then too little
        // personal money. Answer(0) closes each hint before the next try, and at the end nothing
        // was created or spent.
        TestGame.Run("click btnCreate");
        Assert.Contains("请选择需要创办公司", TestGame.Show());
        Answer(0);
        TestGame.Run("click item(Clone)", "click btnCreate");
        Assert.Contains("无法创办同类型公司", TestGame.Show());
        Answer(0);
        TestGame.Run("click item(Clone)#2", "click btnCreate");
        Assert.Contains("个人资金不足", TestGame.Show());

        Assert.Single(player.myPLine.productLine);
        Assert.Equal(50000, player.flowMoney);
    }

    [Fact]
    public void MoneyMovesIntoAndOutOfTheCompanyLessTheFees()
    {
        PlayerInfo player = OpenCompany();
        double company = Food.money;

        // Two Add1 clicks move 20000 in. The company receives 95%, which is 19000, and personal
        // money drops from 50000 to 30000.
        TestGame.Run("click btnInto", "wait 0.5", "click Add1", "click Add1", "click OK", "wait 0.5");
        Assert.Equal(company + 20000 * 0.95, Food.money, 2);
        Assert.Equal(30000, player.flowMoney);

        // The test expects Add10 then Minus1 to select one step below the company's whole tens of
        // thousands. For example, with 48000 that is 4 - 1 = 3 steps: 30000 leaves the company and
        // 27000 reaches the player after the 10% fee.
        int outSteps = (int)(Food.money / 10000) - 1;
        company = Food.money;
        TestGame.Run("click btnOut", "wait 0.5", "click Add10", "click Minus1", "click OK", "wait 0.5");
        Assert.Equal(company - outSteps * 10000, Food.money, 2);
        Assert.Equal(30000 + outSteps * 10000 * 0.9, player.flowMoney, 2);
        NoErrors();
    }

    [Fact]
    public void StaffAreHiredUpToTheHousingFiredAndSetAsATotal()
    {
        OpenCompany();
        double company = Food.money;

        // Add10 asks for 10 hires, but the total stops at 10 from the starting 7, so only 3 are
        // hired. Each hire costs a 200 fee, 600 in all.
        TestGame.Run("click btnhire", "wait 0.5", "click ManageStaffPanel/Add10", "click ManageStaffPanel/OK", "wait 0.5");
        Assert.Equal(10, Food.GetAllStaff());
        Assert.Equal(3, Food.staffs.Num);
        Assert.Equal(company - 3 * 200, Food.money, 2);

        // Firing two brings the total to 8. btnstaffs edits the total directly, so Minus1 gives 7,
        // and the idle count staffs.Num goes 3, 1, 0.
        TestGame.Run("click btnfire", "wait 0.5", "click ManageStaffPanel/Add1", "click ManageStaffPanel/Add1", "click ManageStaffPanel/OK", "wait 0.5");
        Assert.Equal(8, Food.GetAllStaff());
        TestGame.Run("click btnstaffs", "wait 0.5", "click ManageStaffPanel/Minus1", "click ManageStaffPanel/OK", "wait 0.5");
        Assert.Equal(7, Food.GetAllStaff());
        Assert.Equal(0, Food.staffs.Num);
        // 700 a day is 7 staff at 100 each, the same wage the settlement test charges.
        Assert.Contains("员工开支:700/日", TestGame.Show());

        double before = Food.money;
        // Add1 then Minus10 drives the total to 0; reducing staff this way charges nothing.
        TestGame.Run("click btnstaffs", "wait 0.5", "click ManageStaffPanel/Add1", "click ManageStaffPanel/Minus10", "click ManageStaffPanel/OK", "wait 0.5");
        Assert.Equal(0, Food.GetAllStaff());
        Assert.Equal(before, Food.money);
        NoErrors();
    }

    [Fact]
    public void HiringNeedsTheAgencyFeeInTheCompany()
    {
        OpenCompany();
        // Leaving exactly 100 is less than the 200 agency fee, so the hire is refused and the
        // staff stay at 7.
        Food.UseMoney(Food.money - 100);

        TestGame.Run("click btnhire", "wait 0.5", "click ManageStaffPanel/Add1", "click ManageStaffPanel/OK", "wait 0.5");

        Assert.Contains("公司资金不足，无法雇佣", TestGame.Show());
        Assert.Equal(7, Food.GetAllStaff());
    }

    [Fact]
    public void IdleStaffGoToALineAndToSalesAndSetTheirRates()
    {
        OpenCompany();
        // Three idle staff are added so there is someone to assign. Line workers make 10 a day
        // each, so 7 make 70. Sales ends with 3 staff making 75 and the idle pool is empty, so
        // Add10 there was limited by the idle staff.
        Food.SetStaffs(3);
        ProductLine line = Food.industry.OfType<ProductLine>().Single();
        Market market = Food.industry.OfType<Market>().Single();

        TestGame.Run("click item(Clone)/item/Button", "wait 0.5", "click ManageStaffPanel/Add1", "click ManageStaffPanel/Add1", "click ManageStaffPanel/OK", "wait 0.5");
        Assert.Equal(7, line.GetStaffNum());
        Assert.Equal(70, line.GetStaffsMakeNum());

        TestGame.Run("click Sell/Content/info/Button", "wait 0.5", "click ManageStaffPanel/Add10", "click ManageStaffPanel/OK", "wait 0.5");
        Assert.Equal(3, market.GetData().Staffs.Num);
        Assert.Equal(75, market.GetStaffsMakeNum());
        Assert.Equal(0, Food.staffs.Num);
        Assert.Contains("num \"7人\\n70/天\"", TestGame.Show());
        NoErrors();
    }

    [Fact]
    public void ProductionLinesAreBoughtUpToThreeAndTheButtonThenHides()
    {
        OpenCompany();
        Food.GetMoney(40000);
        double company = Food.money;

        for (int i = 0; i < 2; i++)
        {
            // The add-line button must be present before each of the two clicked purchases.
            Assert.Matches(@"addLine\s+Button \[button\]", TestGame.Show());
            TestGame.Run("click addLine/Button", "wait 0.5");
            Answer(1);
        }
        // Two clicked purchases take the line count from 1 to 3 at 20000 each. This direct call
        // made after that adds no line, so the count stays 3, the cost stays 40000, and the button
        // is gone.
        Food.BuyProductLine(() => { });
        Answer(1);

        Assert.Equal(3, Food.industry.OfType<ProductLine>().Count());
        Assert.Equal(company - 40000, Food.money, 2);
        Assert.DoesNotMatch(@"addLine\s+Button \[button\]", TestGame.Show());
        NoErrors();
    }

    [Fact]
    public void ALineNeedsItsPriceInTheCompany()
    {
        OpenCompany();
        // 19999 is one short of the 20000 a line costs, so the purchase is refused and the money
        // is untouched.
        Food.UseMoney(Food.money - 19999);

        TestGame.Run("click addLine/Button", "wait 0.5");
        Answer(1);

        Assert.Contains("公司资金不足", TestGame.Show());
        Assert.Single(Food.industry.OfType<ProductLine>());
        Assert.Equal(19999, Food.money, 2);
    }

    [Fact]
    public void ALineAndTheSalesSwitchToAProductATechUnlocked()
    {
        PlayerInfo player = OpenCompany();
        // Completing techs 1 and 3 makes product 1002 available, and both the line and sales are
        // switched to it.
        player.SatManage.UpdataByID("1");
        player.SatManage.UpdataByID("3");

        TestGame.Run("click trage/Button", "wait 0.5");
        Assert.Contains("title \"蛋糕\"", TestGame.Show());
        TestGame.Run("click ChangItem(Clone)#2", "wait 0.5");
        TestGame.Run("click Sell/Content/num/Button", "wait 0.5", "click ChangItem(Clone)#2", "wait 0.5");

        Assert.Equal("1002", Food.industry.OfType<ProductLine>().Single().productId);
        Assert.Equal("1002", Food.industry.OfType<Market>().Single().productId);
        Assert.Contains("蛋糕[库存:0]", TestGame.Show());
        double company = Food.money;
        // Making one unit of 1002 costs 20 times the make-cost factor for that product and
        // company.
        Food.industry.OfType<ProductLine>().Single().ProductNum(1);
        Assert.Equal(company - 20 * player.GetMakeCostAddition("1002", "1"), Food.money, 2);
        NoErrors();
    }

    [Fact]
    public void BatchBuyingStocksRawMaterialAndFoldingHidesTheList()
    {
        PlayerInfo player = OpenCompany();
        double company = Food.money;
        float sugar = player.GetItemBuyPrice("102", "1");

        // add10 on the second raw row orders 1000 of 102, paid from company money at the buy price
        // read before the purchase.
        TestGame.Run("click batchBuy", "wait 1", "click BuyRawItem(Clone)#2/add10", "click btnbuy", "wait 1");
        Assert.Equal(1000, player.packet.getNum("102"));
        Assert.Equal(company - 1000 * sugar, Food.money, 0);

        // fold is a toggle: the first click hides the raw rows and the second click shows them
        // again.
        TestGame.Run("click fold", "wait 0.5");
        Assert.DoesNotContain("RawItem(Clone)", TestGame.Show());
        TestGame.Run("click fold", "wait 0.5");
        Assert.Contains("RawItem(Clone)", TestGame.Show());
        NoErrors();
    }

    [Fact]
    public void ABatchBeyondTheCompanyMoneyBuysNothing()
    {
        PlayerInfo player = OpenCompany();
        double company = Food.money;

        // The order of 2000 of 101 plus 1000 of 102 exceeds the company money, so none of it is
        // bought. 101 stays at the tutorial's 100 and the money is unchanged.
        TestGame.Run("click batchBuy", "wait 1", "click BuyRawItem(Clone)/add10", "click BuyRawItem(Clone)/add10", "click BuyRawItem(Clone)#2/add10", "click btnbuy", "wait 0.5");

        Assert.Contains("公司资金不足，无法全部采购", TestGame.Show());
        Assert.Equal(100, player.packet.getNum("101"));
        Assert.Equal(company, Food.money);
    }

    [Fact]
    public void ResearchCompletesAfterItsDaysAndSpeedsTheLine()
    {
        PlayerInfo player = OpenCompany();
        double company = Food.money;

        // Starting research 1 costs 15000 and shows 5 days left. After 4 day changes the level is
        // still 0, and the fifth day change completes it.
        TestGame.Run("click SATItem(Clone)/Button", "wait 0.5");
        Assert.Equal(company - 15000, Food.money, 2);
        Assert.Contains("Maxlv \"剩余5天\"", TestGame.Show());
        Days(4);
        Assert.Equal(0, player.SatManage.GetDataById("1").Lv);
        Days(1);
        Assert.Equal(1, player.SatManage.GetDataById("1").Lv);
        // The completed level shows at once in the line's output of 55; the extra wait lets the
        // research list redraw before it is read.
        Assert.Equal(55, Food.industry.OfType<ProductLine>().Single().GetStaffsMakeNum());
        TestGame.Run("wait 0.5");
        Assert.Contains("Name \"甜点配方  0/1\"", TestGame.Show());
        NoErrors();
    }

    [Fact]
    public void TheCompletedTechListShowsMaxedTechsAndGrowsAtDayChange()
    {
        PlayerInfo player = OpenCompany();
        // With nothing maxed, the completed list shows its empty notice. After techs 1 and 3 the
        // recipe row reads 1/1, and five upgrades of tech 2 add a 5/5 row once the view is
        // refreshed.
        TestGame.Run("click btnShowCompelet", "wait 0.5");
        Assert.Contains("暂无满级科学研究", TestGame.Show());
        Answer(0);

        player.SatManage.UpdataByID("1");
        player.SatManage.UpdataByID("3");
        TestGame.Run("click btnShowCompelet", "wait 0.5");
        Assert.Contains("Name \"甜点配方  1/1\"", TestGame.Show());
        for (int i = 0; i < 5; i++)
        {
            player.SatManage.UpdataByID("2");
        }
        GameCenter.Single.RefeshView();
        Assert.Contains("Name \"精益生产  5/5\"", TestGame.Show());
    }

    [Fact]
    public void ResearchNeedsItsCostAndRunsOnceAtATime()
    {
        PlayerInfo player = OpenCompany();
        // 14999 is one below the 15000 research cost. With money restored, a second AddUpdata for
        // the same tech while the first is running returns false and charges nothing, leaving
        // 14999 + 20000 - 15000.
        Food.UseMoney(Food.money - 14999);

        TestGame.Run("click SATItem(Clone)/Button", "wait 0.5");
        Assert.Contains("公司资金不足，无法升级或开启", TestGame.Show());
        Answer(0);

        Food.GetMoney(20000);
        Assert.True(player.SatManage.AddUpdata("1", player.GameTime(), 5));
        Assert.False(player.SatManage.AddUpdata("1", player.GameTime(), 5));
        Assert.Equal(34999 - 15000, Food.money, 2);
    }

    [Fact]
    public void AShopIsBoughtForItsRoomsAndAnInvitationRefreshesTheListings()
    {
        PlayerInfo player = OpenCompanyUnlocked();
        player.AddCollect("301", 1);
        Food.GetMoney(200000);
        double company = Food.money;

        TestGame.Run("click btnBuild", "wait 1");
        BuildData shop = player.buildManage.GetBuildData().ShowID[0];
        // The expected price is the listing's price column taken as a percentage of TodayFee.
        float price = player.buildManage.houseData[shop.Id]["price"].StringToInt() * 0.01f * player.buildManage.GetBuildData().TodayFee;
        TestGame.Run("click BuildItem(Clone)/Button", "wait 0.5");
        Answer(1);
        Assert.Contains(shop, player.buildManage.GetBuildData().BuyID);
        Assert.Equal(company - price, Food.money, 0);
        // A bought shop raises staff capacity above the base 10 by the listing's room count.
        Assert.Equal(10 + player.buildManage.houseData[shop.Id]["room"].StringToInt(), Food.GetCanStaffs());

        TestGame.CloseHints();
        // Refreshing the listings uses the single invitation, collection 301, and the bought shop
        // is no longer among the shown listings.
        TestGame.Run("click BuildPanel/Button", "wait 0.5");
        Answer(0);
        Assert.Contains("刷新成功", TestGame.Show());
        Assert.Equal(0, player.GetCollectNum("301"));
        Assert.DoesNotContain(shop, player.buildManage.GetBuildData().ShowID);
        NoErrors();
    }

    [Fact]
    public void ShopsNeedMoneyAnUnsoldListingAndAnInvitation()
    {
        PlayerInfo player = OpenCompanyUnlocked();
        BuildManageData builds = player.buildManage.GetBuildData();
        Food.UseMoney(Food.money - 100);

        // The checks run in this order. With no invitation the refresh is refused, and with only
        // 100 left the first listing is refused. A hand-made BuildData with Id 1 gets the sold-out
        // hint and is not bought. Buying the first listing twice adds it only once.
        TestGame.Run("click btnBuild", "wait 1", "click BuildPanel/Button", "wait 0.5");
        Assert.Contains("邀请函不足", TestGame.Show());
        Answer(0);
        player.buildManage.BuyBuildData(builds.ShowID[0], "1");
        Assert.Contains("公司资金不足无法购买", TestGame.Show());
        Answer(0);
        Food.GetMoney(200000);
        player.buildManage.BuyBuildData(new BuildData { Id = "1" }, "1");
        Assert.Contains("该房已售出，不可购买", TestGame.Show());
        Assert.Empty(builds.BuyID);
        Answer(0);
        player.buildManage.BuyBuildData(builds.ShowID[0], "1");
        TestGame.CloseHints();
        player.buildManage.BuyBuildData(builds.ShowID[0], "1");
        Assert.Contains("该房已售出，不可购买", TestGame.Show());
        Assert.Single(builds.BuyID);
    }

    [Fact]
    public void ASoldShopPaysItsPriceLessTheFeeAndItsStaffLeaveNextDay()
    {
        PlayerInfo player = OpenCompanyUnlocked();
        Food.GetMoney(200000);
        BuildData shop = player.buildManage.GetBuildData().ShowID[0];
        player.buildManage.BuyBuildData(shop, "1");
        TestGame.CloseHints();
        // The company is filled to its full capacity, so selling the shop leaves more staff than
        // the base capacity allows.
        Food.SetStaffs(Food.GetCanStaffs() - Food.GetAllStaff());
        double company = Food.money;
        float price = player.buildManage.houseData[shop.Id]["price"].StringToInt() * 0.01f * player.buildManage.GetBuildData().TodayFee;

        TestGame.Run("click btnMyBuild", "wait 1", "click StaffsAndBuildPanel/build/Viewport/Content/BuildItem(Clone)/Button", "wait 0.5");
        Answer(1);

        Assert.Empty(player.buildManage.GetBuildData().BuyID);
        // The sale returns 90% of the current price. The staff above the base 10 leave only at the
        // next day change.
        Assert.Equal(company + price * 0.9, Food.money, 0);
        Assert.Contains("暂未购置分店", TestGame.Show());
        Answer(0);
        Days(1);
        Assert.Equal(10, Food.GetAllStaff());
        NoErrors();
    }

    [Fact]
    public void AManagerIsHiredFromTheMarketAndFiredForOneMoreWage()
    {
        PlayerInfo player = OpenCompanyUnlocked();
        ManagerData manager = player.managers.talent[0];

        TestGame.Run("click HireManager", "wait 1", "click ManagerPanel(Clone)/Button", "wait 0.5");
        // When the listed manager's Company is not "1", a hint opens first, and button 0 lets the
        // hire go ahead.
        if (manager.Company != "1")
        {
            Answer(0);
        }
        Assert.Equal(manager.Id, Food.manager.Id);
        // The hired manager leaves the talent list, which then holds 2.
        Assert.Equal(2, player.managers.talent.Count);
        Assert.Contains("工资:" + manager.Likeid + "/天", TestGame.Show());

        double company = Food.money;
        TestGame.Run("click ManagerInfo/btnfire", "wait 0.5");
        Answer(0);
        Assert.Equal("", Food.manager.Id);
        Assert.Empty(player.managers.managers);
        // Firing takes one more day's wage, Likeid, from the company.
        Assert.Equal(company - manager.Likeid, Food.money, 2);
        NoErrors();
    }

    [Fact]
    public void TheTalentMarketRefreshesForItsFeeAndAfterAContinueShowsWhatItHeld()
    {
        PlayerInfo player = OpenCompanyUnlocked();
        double company = Food.money;

        TestGame.Run("click HireManager", "wait 1", "click ManagerPanel/refresh", "wait 0.5");
        // Confirming with button 1 charges the company 5000 for a refresh. The new listing's ids
        // then survive a save, reboot and continue in the same order.
        Answer(1);
        Assert.Equal(company - 5000, Food.money, 2);
        string[] market = player.managers.talent.Select(m => m.Id).ToArray();
        Assert.Contains("name \"" + player.managers.ManagerConfig[market[0]]["name"], TestGame.Show());

        player.SaveData();
        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnContinue", "wait 3");
        Assert.Equal(market, TestGame.Player.managers.talent.Select(m => m.Id).ToArray());
    }

    [Fact]
    public void AManagerNeedsTheCharmTheWageAndAFreeSeat()
    {
        PlayerInfo player = OpenCompany();
        // A hand-made manager with id 5 and a wage of 800 is used to test each requirement in
        // turn. Charm comes first, then money for one wage, where 799 fails and 800 passes. Last,
        // a second manager is refused for a company that already has one.
        ManagerData senior = new ManagerData { Id = "5", Likeid = 800 };

        Assert.False(player.managers.OfficeManager(senior, Food));
        Assert.Contains("魅力值未达到要求", TestGame.Show());
        Answer(0);
        player.AddCollect("500", 2);
        Food.UseMoney(Food.money - 799);
        Assert.False(player.managers.OfficeManager(senior, Food));
        Assert.Contains("公司资金不足以支付工资", TestGame.Show());
        Answer(0);
        Food.GetMoney(1);
        Assert.True(player.managers.OfficeManager(senior, Food));
        Assert.False(player.managers.OfficeManager(new ManagerData { Id = "1" }, Food));
        Assert.Contains("该公司已有职业经理", TestGame.Show());
        Assert.Equal("5", Food.manager.Id);
    }

    [Fact]
    public void ACooperationIsTakenListedAndItsOfferRefreshedWithAnInvitation()
    {
        PlayerInfo player = OpenCompanyUnlocked();
        player.AddCollect("300", 1);
        Food.GetMoney(100000);
        GameCenter.Single.RefeshView();
        // Each Stocktech row gives an offer's price and itemid. Taking an offer charges price
        // times rangeNum percent and sets the raw-material factor for that item to 0.85.
        XmlData offers = new XmlData("Stocktech");
        string offer = player.coompManage.GetNowUnCoomperation("1");
        double company = Food.money;

        TestGame.Run("click CooperItem/Button", "wait 0.5");
        Assert.True(player.coompManage.ISCoomperation(offer));
        Assert.Equal(company - offers[offer]["price"].StringToInt() * player.coompManage.rangeNum * 0.01, Food.money, 0);
        Assert.Equal(0.85f, player.GetMakeByRawMoneyAddition(offers[offer]["itemid"], "1"), 3);

        TestGame.Run("click isCooperation", "wait 0.5");
        Assert.Contains("CooperItem(Clone)", TestGame.Show());
        TestGame.Run("click IndustryInfo(Clone)/UI_Mask", "wait 0.5", "click btnRefesh", "wait 0.5");
        Answer(0);
        Assert.Contains("刷新成功", TestGame.Show());
        // After the refresh, the untaken offer is the other one of ids 1 and 2, and the invitation
        // is used up.
        Assert.Equal(offer == "1" ? "2" : "1", player.coompManage.GetNowUnCoomperation("1"));
        Assert.Equal(0, player.GetCollectNum("300"));

        // With every offer taken, a continued game's refresh says there is none.
        Answer(0);
        TestGame.Run("click CooperItem/Button", "wait 0.5");
        Days(1);
        TestGame.Boot(TestGame.DataDir);
        TestGame.Run("click btnContinue", "wait 1");
        // A fresh invitation is given after the reboot, so the refresh is not refused for lack of
        // one and reaches the no-offers notice.
        TestGame.Player.AddCollect("300", 1);
        TestGame.CloseHints();
        TestGame.Run("click ComItem(Clone)/Button", "wait 1", "click btnRefesh", "wait 0.5");
        Answer(0);
        Assert.Contains("暂无其它商务合作", TestGame.Show());
        NoErrors();
    }

    [Fact]
    public void BackLeavesTheCompanyForTheListAndTheCardReopensIt()
    {
        OpenCompany();

        TestGame.Run("click Back", "wait 0.5");
        string home = TestGame.Show();
        // Back hides the company screen and shows the list with its create button. Reopening the
        // card shows the company without buttonPanel.
        Assert.DoesNotContain("IndustryInfo(Clone)", home);
        Assert.Contains("CreateCom [button]", home);
        TestGame.Run("click ComItem(Clone)/Button", "wait 0.5");
        string show = TestGame.Show();
        Assert.Contains("title \"食品公司\"", show);
        Assert.DoesNotContain("buttonPanel", show);

        // Back and reopen clicks with no waits between them must still end on a full screen with
        // the raw list and the add-line button.
        TestGame.Run("click Back", "click ComItem(Clone)/Button", "click Back", "click ComItem(Clone)/Button", "wait 0.5");
        show = TestGame.Show();
        Assert.Contains("RawContent", show);
        Assert.Contains("addLine", show);
        NoErrors();
    }

    [Fact]
    public void StaffedLinesTurnRawMaterialIntoProductsThatSellForCompanyMoney()
    {
        PlayerInfo player = OpenCompany();
        player.packet.AddItem("102", 100);
        double company = Food.money;

        // Three hundred logic ticks let the staffed line use raw material and the market sell. Two
        // of 101 are used for each 102, with about 25 of 102 used, and the company ends with more
        // money.
        for (int i = 0; i < 300; i++)
        {
            GameCenter.Single.OnLogicAction(null);
        }

        float sugarUsed = 100 - player.packet.getNum("102");
        Assert.InRange(sugarUsed, 24, 26);
        Assert.Equal(2 * sugarUsed, 100 - player.packet.getNum("101"));
        Assert.True(Food.money > company);
        NoErrors();
    }

    [Fact]
    public void TheOfflineDaySaleTakesTheStockAndPaysForIt()
    {
        PlayerInfo player = OpenCompany();
        player.packet.AddItem("1001", 100);
        double company = Food.money;
        float price = player.GetItemSellPrice("1001", "1");

        // GetTodayNum runs the day's offline sale at once. The company gains exactly the sold
        // count times the sell price read beforehand.
        Food.industry.OfType<Market>().Single().GetTodayNum();

        float sold = 100 - player.packet.getNum("1001");
        Assert.True(sold > 0);
        Assert.Equal(company + sold * price, Food.money, 0);
    }

    [Fact]
    public void ALineWithAManagerBuysTheRawMaterialItsRecipeNeeds()
    {
        PlayerInfo player = OpenCompany();
        // All of 101 is removed so the line must buy. With a manager set, JudgeCanMakeNum(3, true)
        // buys what 3 units need, 6 of 101 and 3 of 102, from company money.
        player.packet.UseItem("101", 100);
        Food.SetManager(new ManagerData { Id = "1" });
        ProductLine line = Food.industry.OfType<ProductLine>().Single();
        double company = Food.money;

        Assert.Equal(3, line.JudgeCanMakeNum(3, true));

        Assert.Equal(6, player.packet.getNum("101"));
        Assert.Equal(3, player.packet.getNum("102"));
        Assert.Equal(company - 6 * player.GetItemBuyPrice("101", "1") - 3 * player.GetItemBuyPrice("102", "1"), Food.money, 1);
    }

    [Fact]
    public void PricesCarryTheTechManagerAndCooperationBonuses()
    {
        PlayerInfo player = OpenCompany();
        // Base prices are read before techs 5 and 2 and a manager with Value 10 on company 1 are
        // added. The test then expects a 5% higher sell price for 2001, a 0.9 make-cost factor for
        // 1001, 10% cheaper 101 on company 1, and no change to company 2's make cost.
        float sell = player.GetItemSellPrice("2001", "2");
        float flour = player.GetItemBuyPrice("101", "1");

        player.SatManage.UpdataByID("5");
        player.SatManage.UpdataByID("2");
        player.managers.managers.Add(new ManagerData { Id = "1", Com = "1", Company = "1", Type = "1", Value = 10 });

        Assert.Equal(sell * 1.05f, player.GetItemSellPrice("2001", "2"), 2);
        Assert.Equal(0.9f, player.GetMakeCostAddition("1001", "1"), 3);
        Assert.Equal(flour * 0.9f, player.GetItemBuyPrice("101", "1"), 2);
        Assert.Equal(1f, player.GetMakeCostAddition("2001", "2"), 3);
    }

    [Fact]
    public void TheDailySettlementPaysWagesAndABrokeCompanyLosesStaffAndStock()
    {
        PlayerInfo player = OpenCompany();
        Food.manager.Likeid = 300;
        double company = Food.money;

        // Settlement pays 7 staff at 100 plus the manager's 300, so 1000 leaves the company.
        Food.AettleAccounts();
        Assert.Equal(company - 7 * 100 - 300, Food.money, 2);

        Food.manager.Likeid = 0;
        player.packet.AddItem("1001", 5);
        // Spending money + 1 pushes the company below zero. The next settlement sets money to 0,
        // removes all staff, clears 101 and 1001 from the packet, and posts a message containing
        // the checked word.
        Food.UseMoney(Food.money + 1);
        Food.AettleAccounts();
        Assert.Equal(0, Food.money);
        Assert.Equal(0, Food.GetAllStaff());
        Assert.Equal(0, player.packet.getNum("101"));
        Assert.Equal(0, player.packet.getNum("1001"));
        Assert.Contains(player.message.message, m => m.Content.Contains("破产"));
    }
}
