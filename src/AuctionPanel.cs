/*
 * Runs a timed auction over a list of lots and also serves as a storage view for collectibles the
 * player owns. ShowView checks the in-game day to see whether an auction window is open. Starting
 * the auction calls InitAuctionShow, which rebuilds the rows and opens the first lot still in
 * Prepare. An open lot then advances by timers: OtherWantBuy places simulated rival bids, the
 * row's click handler places the player's raises, and whichever timer closes the lot calls
 * InitAuctionShow again to open the next one. The timer handles bidAction and tempTick are shared
 * by these paths and are cleared on raises and on disable. InitCollect fills the same rows with
 * the storage listing.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using SaveDataPacket;

public class AuctionPanel : BaseGmManage
{
    public ItemManage<AuctionItem> auctionItem;
    public BuildChangeSllot sllotPanel { get; private set; }
    ButtonExtend btnBack;
    Text labTitle;
    Text labInfo;
    Text labBottomTitile;
    PlayerInfo play;

    XmlData xdAuction;
    XmlData xmlValue;
    /// <summary>
    /// Percent of the lot price added per bid; after n bids a lot costs price + price * addValue *
    /// n / 100.
    /// </summary>
    int addValue;

    TimeAction bidAction;

    /// <summary>
    /// The first two entries bound the random number of rival bids an opened lot receives.
    /// </summary>
    string[] auction_bid;

    ButtonExtend btnStart;
    TimeAction tempTick;
    Toggle toggle;
    Text labDes;

    /// <summary>
    /// Set when a lot closes, so the rebuild that follows can post the end message once no lot is
    /// left to open.
    /// </summary>
    bool isOver = false;
    bool isCollect = false;
    public override void RefreshView()
    {
        base.RefreshView();
        if (isCollect)
        {
            InitCollect();
            return;
        }
        // Days 11 to 14 and from 26 on fall between windows, so starting is disabled; days 1 and
        // 15 open a window and rebuild.
        if (play.GameTime().Day > 10 && play.GameTime().Day < 15 || play.GameTime().Day > 25)
        {
            btnStart.transform.GetChild(0).GetComponent<Text>().text = "拍卖准备中";
            btnStart.interactable = false;
        }
        else if (play.GameTime().Day == 1 || play.GameTime().Day == 15)
        {
            ShowView();
        }
    }
    public override void Init()
    {
        base.Init();
        btnBack = transform.parent.Find("Bottom/Back").GetComponent<ButtonExtend>();
        labBottomTitile = transform.parent.Find("Bottom/Text").GetComponent<Text>();
        labTitle = transform.Find("Image/Text").GetComponent<Text>();
        labInfo = transform.Find("Image/info").GetComponent<Text>();
        toggle = transform.Find("Image/Toggle").GetComponent<Toggle>();
        btnStart = transform.Find("btnStart").GetComponent<ButtonExtend>();
        labDes = transform.Find("dec").GetComponent<Text>();

        toggle.onValueChanged.AddListener((bool bo) =>
        {
            play.setting.AuctionAttion = bo;
        });


        auctionItem = new ItemManage<AuctionItem>(transform.Find("Scroll View/Viewport/Content").Find("AuctionItem").GetComponent<AuctionItem>());
        auctionItem.prefabItem.HideView();
        xdAuction = new XmlData("Auction");
        xmlValue = new XmlData("DefaultValue");
        addValue = MyConvert.StringToInt(xmlValue["auction_raise"]["value"]);

        auction_bid = xmlValue["auction_bid"]["value"].Split(';');
        btnStart.onClick_AddListener(() =>
        {
            InitAuctionShow();
        });
        sllotPanel = transform.parent.Find("ChangeSllot").GetComponent<BuildChangeSllot>();
    }
    public override void ShowView()
    {
        isCollect = false;
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
        }
        labTitle.text = "拍卖会";
        transform.Find("Image").gameObject.SetActive(true);
        toggle.gameObject.SetActive(true);
        toggle.isOn = play.setting.AuctionAttion;
        // Day 27 of month 3, for example, names the next window, the 1st to 10th of month 4.
        if (play.GameTime().Day <= 10)
        {
            labInfo.text = play.GameTime().Month + "月1号-" + play.GameTime().Month + "月10号";
        }
        else if (play.GameTime().Day > 25)
        {
            labInfo.text = play.GameTime().AddMonths(1).Month + "月1号-" + play.GameTime().AddMonths(1).Month + "月10号";
        }
        else
        {
            labInfo.text = play.GameTime().Month + "月15号-" + play.GameTime().Month + "月25号";
        }

        btnBack.transform.parent.gameObject.SetActive(true);
        labBottomTitile.text = "拍卖会";
        GameCenter.Single.homeFrame.SetButton(false);
        // InitCollect binds the same back button, so listeners are cleared first; otherwise one
        // press would run HideView several times.
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(() =>
        {
            btnBack.transform.parent.gameObject.SetActive(true);
            HideView();
        });
        base.ShowView();

        if (play.GameTime().Day > 10 && play.GameTime().Day < 15 || play.GameTime().Day > 25)
        {
            btnStart.transform.GetChild(0).GetComponent<Text>().text = "拍卖准备中";
            labDes.gameObject.SetActive(false);
            btnStart.interactable = false;
            btnStart.gameObject.SetActive(true);
            transform.Find("Scroll View").gameObject.SetActive(false);
            return;
        }

        // A lot that has left Prepare means this window's auction already began, so the states go
        // to RefreshStateToOver and the rows are rebuilt without the start button.
        for (int i = 0; i < play.auction.Data.Items.Count; i++)
        {
            if (play.auction.Data.Items[i].State != (int)AuctionitemData.Type.Prepare)
            {
                play.auction.RefreshStateToOver();
                InitAuctionShow();
                return;
            }
        }
        btnStart.transform.GetChild(0).GetComponent<Text>().text = "开始拍卖";
        labDes.gameObject.SetActive(true);

        labDes.text = '\n'  + "拍卖中途离场将视为放弃本次拍卖";
        labDes.fontSize = 40;
        btnStart.interactable = true;
        btnStart.gameObject.SetActive(true);
        transform.Find("Scroll View").gameObject.SetActive(false);


    }

    public void InitAuctionShow()
    {
        btnStart.gameObject.SetActive(false);
        labDes.gameObject.SetActive(false);
        transform.Find("Scroll View").gameObject.SetActive(true);
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
        }
        auctionItem.HideAll();


        int index = 0;

        for (int i = 0; i < play.auction.Data.Items.Count; i++)
        {
            AuctionItem item = auctionItem.Instantiate();

            // The click handler and the timers below share this variable, so the rival count
            // assigned after the handler is registered is the value the handler sees.
            int bidNum = 0;


            AuctionitemData data = play.auction.Data.Items[i];
            string name = play.auction.auctionConfig[data.Id]["name"];
            string info = play.auction.auctionConfig[data.Id]["desc"];
            info += "\n魅力值:" + play.auction.auctionConfig[data.Id]["addcharm"];
            float price = MyConvert.StringToInt(play.auction.auctionConfig[data.Id]["price"]);

            // Range scales the configured price as a percentage: a configured 1000 with Range 120
            // starts at 1200.
            price *= data.Range * 0.01f;

            string icon = play.auction.auctionConfig[data.Id]["icon"];


            item.InitAuctionPanel(GameCenter.Single.LoadAuctionIcon(icon), name, info, price, data, () =>
            {

                if (play.GetAllUseMoney() < price)
                {
                    ObjectManage.GM.GetObject<HintPanel>().ShowHint("", "个人资金不足，可从公司资金中转出到个人资金",new string[] { "确定"},new UnityEngine.Events.UnityAction[] { () => {
                        ObjectManage.GM.GetObject<HintPanel>().HideView();
                    }});
                    return;
                }
                if (data.State == (int)AuctionitemData.Type.OtherBid)
                {
                    // Prices the next bid: price 1200, addValue 10 and BidNum 2 give 1200 + 1200 *
                    // 10 * 3 * 0.01 = 1560.
                    float userMoney = price + price * addValue * (data.BidNum + 1) * 0.01f;
                    if (play.GetAllUseMoney() < userMoney)
                    {
                        ObjectManage.GM.GetObject<HintPanel>().ShowHint("", "个人资金不足，可从公司资金中转出到个人资金", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] { () => {
                            ObjectManage.GM.GetObject<HintPanel>().HideView();
                        } });
                        return;
                    }
                    data.BidNum++;

                    // Raising the rival target together with BidNum keeps the number of rival bids
                    // still to come unchanged; clearing bidAction drops the rival bid scheduled
                    // before this raise.
                    bidNum++;
                    data.State = (int)AuctionitemData.Type.MyBid;
                    item.SetFinel(userMoney);
                    TickManage.DeaultTick.ClearInvoke(bidAction);
                }
                item.SetButtonText(data.State);
                item.StartTween();
                // Rivals with bids left answer in 3 to 4 seconds; otherwise the player wins after
                // 4 seconds. A raise made while the rivals' closing timer is pending ends up here,
                // because tempTick is cleared below and that timer never fires.
                if (bidNum > data.BidNum)
                {
                    bidAction = TickManage.DeaultTick.Invoke((o) =>
                    {
                        OtherWantBuy(data, item, price, bidNum);
                    }, RandomTool.GetRandom(3000, 4000));
                }
                else
                {
                    bidAction = TickManage.DeaultTick.Invoke((o) =>
                    {
                        float mmoney = price + price * addValue * data.BidNum * 0.01f;
                        // The charge uses the price shown on the row. The item is collected and
                        // the lot marked won only if the charge succeeds, but the lot is closed
                        // and the next one opened either way.
                        if (play.UseMoney(mmoney))
                        {
                            play.AddCollect(data.Id, 1);
                            data.State = (int)AuctionitemData.Type.Successful;
                            item.SetButtonText(data.State);
                            item.SetFinel(mmoney, true);
                        }
                        isOver = true;
                        InitAuctionShow();
                    }, 4000);
                }

                TickManage.DeaultTick.ClearInvoke(tempTick);
            });
            if (data.State != (int)AuctionitemData.Type.Prepare && data.State != (int)AuctionitemData.Type.Terminal)
            {
                item.SetFinel(price + price * addValue * data.BidNum * 0.01f, true);
            }
            // Only the first Prepare lot is opened, and the loop breaks, so later lots get no row
            // until this one closes and the list is rebuilt.
            if (data.State == (int)AuctionitemData.Type.Prepare)
            {

                // Example: with a rival count of 3 and no raises, OtherWantBuy moves BidNum to 1,
                // 2 and 3, then schedules the loss.
                bidNum = RandomTool.GetRandom(MyConvert.StringToInt(auction_bid[0]), MyConvert.StringToInt(auction_bid[1]));
                Debug.Log(bidNum);
                data.State = (int)AuctionitemData.Type.OtherBid;
                data.BidNum = 0;
                item.SetFinel(price);
                item.SetButtonText((int)AuctionitemData.Type.OtherBid);
                item.StartTween();
                tempTick = TickManage.DeaultTick.Invoke((o) =>
                {
                    OtherWantBuy(data, item, price, bidNum);
                }, RandomTool.GetRandom(3000, 4000));
                break;
            }
            index = i;
        }
        // index reaches the last position only when the loop passes every lot without breaking, so
        // the message follows the close of the final lot.
        if (index == play.auction.Data.Items.Count - 1 && isOver == true)
        {
            isOver = false;
            play.message.addMessage("本次拍卖到此结束", MessageType.Auction);
        }
    }

    private void OnDisable()
    {
        // Stops the pending timers, so a lot does not advance while the panel is hidden; ShowView
        // deals with the leftover states on return.
        TickManage.DeaultTick.ClearInvoke(bidAction);
        TickManage.DeaultTick.ClearInvoke(tempTick);
    }

    /// <summary>
    /// Places one simulated rival bid and sets the rival-bid state, which re-enables the player's
    /// raise button. bidNum arrives by value, so each chained call keeps the target that was
    /// current when it was scheduled.
    /// </summary>
    public void OtherWantBuy(AuctionitemData data, AuctionItem item, float price, int bidNum)
    {
        data.State = (int)AuctionitemData.Type.OtherBid;
        data.BidNum++;
        item.SetFinel(price + price * addValue * data.BidNum * 0.01f);
        item.StartTween();
        item.SetButtonText(data.State);

        if (bidNum > data.BidNum)
        {
            bidAction = TickManage.DeaultTick.Invoke((o) =>
            {
                OtherWantBuy(data, item, price, bidNum);
            }, RandomTool.GetRandom(4000, 5000));
        }
        else
        {
            // The closing timer is stored in tempTick, so a player raise within this 4.5 to 5
            // second window cancels it and wins the lot instead.
            tempTick = TickManage.DeaultTick.Invoke((b) =>
            {
                Debug.Log("without Auction");
                data.State = (int)AuctionitemData.Type.Fail;
                item.SetButtonText(data.State);
                item.SetFinel(price + price * addValue * data.BidNum * 0.01f, true);
                isOver = true;
                InitAuctionShow();

            }, RandomTool.GetRandom(4500, 5000));

        }
    }

    public void InitCollect()
    {
        isCollect = true;
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
        }
        // Registers this method as the slot panel's hide callback, so the storage list is rebuilt
        // after that panel closes.
        sllotPanel.OnHideViewCallback(InitCollect);
        labInfo.text = "";
        auctionItem.HideAll();
        labTitle.text = "储物间";
        transform.Find("Image").gameObject.SetActive(false);
        toggle.gameObject.SetActive(false);
        bool have = false;
        foreach (var item in play.collect.packet)
        {

            if (item.Value.Num > 0)
            {
                AuctionItem aitem = auctionItem.Instantiate();


                string info = play.auction.auctionConfig[item.Value.Itemid]["desc"];

                info += "\n魅力值:" + play.auction.auctionConfig[item.Value.Itemid]["addcharm"];
                string name = play.auction.auctionConfig[item.Value.Itemid]["name"];
                string isable = play.auction.auctionConfig[item.Value.Itemid]["usable"];

                string icon = play.auction.auctionConfig[item.Value.Itemid]["icon"];


                // The use button appears only when usable is "1". Using an item consumes one,
                // refreshes the charm display and rebuilds the list to show the new counts.
                aitem.InitCollect(GameCenter.Single.LoadAuctionIcon(icon), name, info, (int)item.Value.Num, isable == "1", () =>
                {
                    play.UseCollect(item.Value.Itemid, 1);
                    GameCenter.Single.RefeshCharmShow();
                    InitCollect();
                });
                have = true;
            }
        }
        labDes.gameObject.SetActive(!have);
        labDes.text = "储藏间为空";
        labDes.fontSize = 74;
        btnStart.gameObject.SetActive(false);
        transform.Find("Scroll View").gameObject.SetActive(true);

        btnBack.transform.parent.gameObject.SetActive(true);
        labBottomTitile.text = "储物间";
        GameCenter.Single.homeFrame.SetButton(false);
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(() =>
        {
            btnBack.transform.parent.gameObject.SetActive(true);
            HideView();
        });
        base.ShowView();
    }

    public override void HideView()
    {
        // Turns back on the home frame and investment panel buttons that ShowView and InitCollect
        // disabled.
        base.HideView();
        btnBack.transform.parent.gameObject.SetActive(false);
        GameCenter.Single.homeFrame.SetButton(true);
        GameCenter.Single.investPanel.SetButtonPanel(true);
    }
}
