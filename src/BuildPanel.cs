/*
 * Runs the building screen in two modes: a shop listing the buildings on offer (ShowID) and a
 * holdings list of owned buildings (BuyID). Each listing hides the old rows, derives every row's
 * icon, capacity and price from houseData by building Id, and wires confirm dialogs that call
 * buildManage to buy or sell and then redraw the same list. The holdings list hands assignment to
 * the BuildChangeSllot popup and registers itself as that popup's hide callback, so the list is
 * rebuilt once the popup closes. Closing this panel also refreshes IndustryInfo.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MellaZo;
using System;

//房产界面
public class BuildPanel : PopupUIbase
{
    public ItemManage<BuildItem> buildItem;
    private ButtonExtend btnBack;
    private Text labTitle;
    private Text labinfo;
    private PlayerInfo play;
    private BuildChangeSllot sllotPanel;
    private XmlData xmldata;
    private UnityAction Refresh;
    private Toggle togAttention;
    private Text labDes;
    private ButtonExtend btnRefesh;

    /// <summary>
    /// Company passed to the last InitBuyBuild call; RefreshView and the refresh button reuse it.
    /// </summary>
    private string comid;

    public override void RefreshView()
    {
        base.RefreshView();
        // Redraws the shop for the stored company; isShow is true, so ShowView runs as well.
        InitBuyBuild(comid,true);
    }

    public override void Init()
    {
        base.Init();
        uiType = type.right;
        togAttention = transform.Find("Toggle").GetComponent<Toggle>();
        // The toggle writes straight into play.setting, and the shop views set isOn from that same
        // setting when they open.
        togAttention.onValueChanged.AddListener((bool bo) => { play.setting.BuildAttention = bo; });
        labinfo = transform.Find("info").GetComponent<Text>();
        labTitle = transform.Find("Text").GetComponent<Text>();
        labDes = transform.Find("dec").GetComponent<Text>();
        btnBack = transform.Find("Bottom/Back").GetComponent<ButtonExtend>();
        sllotPanel = transform.parent.Find("ChangeSllot").GetComponent<BuildChangeSllot>();
        // The assignment popup is a sibling under the same parent and is initialized here, before
        // any of its Show methods run.
        sllotPanel.Init();
        buildItem = new ItemManage<BuildItem>(transform.Find("Scroll View/Viewport/Content").Find("BuildItem").GetComponent<BuildItem>());
        // The template row is hidden so only instantiated rows appear in the list.
        buildItem.prefabItem.HideView();
        xmldata = new XmlData("Company");
        OnClickMask += HideView;

        btnRefesh = transform.Find("Button").GetComponent<ButtonExtend>();
        btnRefesh.onClick_AddListener(() => {
            // Refreshing the offer costs one item "301": with none, only an information dialog
            // appears; otherwise a confirm dialog calls RefeshBuild for the stored company and
            // redraws with isShow false, since the panel is already open.
            if (play.GetCollectNum("301") < 1)
            {
                GM.GetObject<HintPanel>().ShowHint("系统提示", "邀请函不足,可从拍卖行购得", new string[] { "确定" }, new UnityAction[] { () => { GM.GetObject<HintPanel>().HideView(); } });
                return;
            }
            GM.GetObject<HintPanel>().ShowHint("系统提示", "将消耗一个邀请函，是否确认使用", new string[] { "确定" ,"取消"}, new UnityAction[] { () => {
                GM.GetObject<HintPanel>().HideView();
                play.buildManage.RefeshBuild(comid);
                InitBuyBuild(comid, false);
                },
                () => { GM.GetObject<HintPanel>().HideView(); }
            });
        });
    }

    public void InitBuyBuild(string comid,bool isShow = true)
    {
        this.comid = comid;
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        buildItem.HideAll();
        Refresh = new UnityAction(InitBuyView);

        labTitle.text = "商铺中心";
        togAttention.gameObject.SetActive(true);
        togAttention.isOn = play.setting.BuildAttention;
        labinfo.text = "";
        for (int i = 0; i < play.buildManage.GetBuildData().ShowID.Count; i++)
        {
            BuildItem temp = buildItem.Instantiate();
            SaveDataPacket.BuildData b = play.buildManage.GetBuildData().ShowID[i];

            string ad = play.buildManage.GetAddressString(b);
            string icon = play.buildManage.houseData[b.Id]["icon"];
            int room = play.buildManage.houseData[b.Id]["room"].StringToInt();

            // Price is the house's base price scaled by TodayFee as a percentage, truncated to int
            // here: a base of 200000 at TodayFee 115 gives 200000 × 0.01 × 115 = 230000.
            var price = (int)(play.buildManage.houseData[b.Id]["price"].StringToInt() * 0.01f * play.buildManage.GetBuildData().TodayFee);

            temp.InitShowBuy(GameCenter.Single.LoadBuildIcon(icon), room, ad, price, b.IsSell,
                () =>
                {
                    GM.GetObject<HintPanel>().ShowHint("提示", "是否确定购买", new string[] { "取消", "确定" }, new UnityAction[] { () => { GM.GetObject<HintPanel>().HideView(); },
                    () =>
                    {
                        GM.GetObject<HintPanel>().HideView();
                        // Buying assigns the building to comid, then the list is rebuilt from the
                        // current data.
                        play.buildManage.BuyBuildData(b,comid );
                        InitBuyBuild(comid, true);
                    } });
                });
        }
        if (isShow)
            ShowView();
        labDes.gameObject.SetActive(false);
    }


    /// <summary>
    /// Same shop listing as InitBuyBuild, but the price stays a float, the header shows the owned
    /// count, and purchases store an empty company, which leaves the building idle.
    /// </summary>
    public void InitBuyView()
    {
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        buildItem.HideAll();
        Refresh = new UnityAction(InitBuyView);

        labTitle.text = "商铺中心";
        togAttention.gameObject.SetActive(true);
        togAttention.isOn = play.setting.BuildAttention;
        labinfo.text = "(已购买" + play.buildManage.GetBuildData().BuyID.Count + ")";
        for (int i = 0; i < play.buildManage.GetBuildData().ShowID.Count; i++)
        {
            BuildItem temp = buildItem.Instantiate();
            SaveDataPacket.BuildData b = play.buildManage.GetBuildData().ShowID[i];

            string ad = play.buildManage.GetAddressString(b);
            string icon = play.buildManage.houseData[b.Id]["icon"];
            int room = play.buildManage.houseData[b.Id]["room"].StringToInt();
            float price = play.buildManage.houseData[b.Id]["price"].StringToInt();
            price = price * 0.01f * play.buildManage.GetBuildData().TodayFee;
            temp.InitShowBuy(GameCenter.Single.LoadBuildIcon(icon), room, ad, price, b.IsSell,
                () =>
                {
                    GM.GetObject<HintPanel>().ShowHint("提示", "是否确定购买", new string[] { "取消", "确定" }, new UnityAction[] { () => { GM.GetObject<HintPanel>().HideView(); },
                    () =>
                    {
                        GM.GetObject<HintPanel>().HideView();
                        play.buildManage.BuyBuildData(b, string.Empty);
                        InitBuyView();
                    } });
                });
        }
        ShowView();
        labDes.gameObject.SetActive(false);
    }

    public void InitSellOrSellView()
    {
        // Registered each time the list opens, so closing the assignment popup redraws this list
        // with the new company.
        sllotPanel.OnHideViewCallback(InitSellOrSellView);
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        Refresh = new UnityAction(InitSellOrSellView);
        buildItem.HideAll();
        labTitle.text = "房产";
        togAttention.gameObject.SetActive(false);
        labinfo.text = "(已购买" + play.buildManage.GetBuildData().BuyID.Count + ")";
        buildItem.HideAll();
        for (int i = 0; i < play.buildManage.GetBuildData().BuyID.Count; i++)
        {
            BuildItem temp = buildItem.Instantiate();
            SaveDataPacket.BuildData b = play.buildManage.GetBuildData().BuyID[i];

            string ad = play.buildManage.GetAddressString(b);
            string icon = play.buildManage.houseData[b.Id]["icon"];
            int room = play.buildManage.houseData[b.Id]["room"].StringToInt();
            float price = play.buildManage.houseData[b.Id]["price"].StringToInt();
            price = price * 0.01f * play.buildManage.GetBuildData().TodayFee;
            // A null or empty Com shows the idle label; otherwise the label is the company's XML
            // name plus the company suffix.
            string com = b.Com == string.Empty || b.Com == null ? "闲置" : xmldata[b.Com]["name"] + "公司";
            temp.InitShowSell(GameCenter.Single.LoadBuildIcon(icon), room, ad, price, com,
                () =>
                {
                    // The confirm text quotes houseFee as the percentage taken on sale.
                    GM.GetObject<HintPanel>().ShowHint("提示", "无住处的员工将在次日辞职，\n出售后将抽取" + play.buildManage.houseFee + "%的中介费\n是否确实出售", new string[] { "取消", "确定" }, new UnityAction[] { () => { GM.GetObject<HintPanel>().HideView(); },
                    () =>
                    {
                        GM.GetObject<HintPanel>().HideView();
                        play.buildManage.SellBuildData(b);
                        InitSellOrSellView();
                    } });
                },
                () => {
                    // Opens the assignment popup for this building, and the list is also rebuilt
                    // right away.
                    sllotPanel.ShowPanelView(b);
                    InitSellOrSellView();
                });
        }
        // The description label is visible only when nothing is owned.
        labDes.gameObject.SetActive(play.buildManage.GetBuildData().BuyID.Count == 0);
        ShowView();
        btnBack.transform.parent.gameObject.SetActive(true);
        // Home frame buttons are hidden while this list is up, and Back is rewired each time so
        // one hide listener stays attached.
        GameCenter.Single.homeFrame.SetButton (false);
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(() => { HideView(); });
    }

    public override void HideView()
    {
        base.HideView();
        // After the panel closes, IndustryInfo redraws and picks up purchases, sales or
        // assignments made here.
        GetObject<IndustryInfo>().RefreshView();
    }
}
