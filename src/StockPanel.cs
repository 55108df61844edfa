/*
 * Stock screen that switches between a list of all the player's stocks, with index and portfolio
 * totals, and a StockInfoPanel detail view. Tapping a row hides the list, opens the detail and
 * swaps the parent's back button for this panel's own; the info back button reverses the swap.
 * RefreshList destroys and rebuilds every row from a hidden template. ShowView always opens on the
 * list, and HideView re-enables the home and invest frame buttons.
 */
using System.Collections.Generic;
using System;
using MellaZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StockPanel : BaseGmManage
{

    #region 组件

    private GameObject listPanel;

    private StockInfoPanel stockInfo;

    /// <summary>
    /// Hidden template row; clones are made from it and it is never destroyed.
    /// </summary>
    private StockListItem stockItemPrefab;

    /// <summary>
    /// Clones currently shown; ClearList destroys them.
    /// </summary>
    private List<StockListItem> stocklist;

    private XmlData config;

    private ButtonExtend btnInfoBack;

    private Text labName;

    private Text labIntoMoney;

    private Text labNowMoney;

    private Text labindexNum;

    private Text labratio;

    private GameObject imgup, imgdown;

    //底部返回按钮
    private ButtonExtend btnBack;
    /// <summary>
    /// 底部字段
    /// </summary>
    private Text labBottomTitle;

    /// <summary>
    /// 数据缓存
    /// </summary>
    PlayerInfo play;

    #endregion

    #region  初始化

    public override void Init()
    {
        base.Init();
        listPanel = transform.Find("StockList").gameObject;
        stockInfo = transform.Find("StockInfo").gameObject.GetComponent<StockInfoPanel>();
        stockItemPrefab = listPanel.transform.Find("Scroll View/Viewport").Find("Content/StockItem").GetComponent<StockListItem>();
        stockItemPrefab.HideView();
        stocklist = new List<StockListItem>();
        // The detail panel is initialised here, which also hides it.
        stockInfo.Init();
        config = new XmlData("DefaultCom");
        labName = transform.Find("Bottom/Text").GetComponent<Text>();
        btnInfoBack = transform.Find("Bottom/Back").GetComponent<ButtonExtend>();
        // These two come from the parent's bottom bar, unlike labName and btnInfoBack, which
        // belong to this panel.
        btnBack = this.transform.parent.Find("Bottom/Back").GetComponent<ButtonExtend>();
        labBottomTitle = transform.parent.Find("Bottom/Text").GetComponent<Text>();
        labIntoMoney = listPanel.transform.Find("Head/intoMoney").GetComponent<Text>();
        labNowMoney = listPanel.transform.Find("Head/nowMoney").GetComponent<Text>();
        labindexNum = listPanel.transform.Find("Head/indexNum").GetComponent<Text>();
        labratio = listPanel.transform.Find("Head/ratio").GetComponent<Text>();
        imgdown = listPanel.transform.Find("Head/down").gameObject;
        imgup = listPanel.transform.Find("Head/up").gameObject;

        // This listener is added once in Init, so it is never rebound.
        btnInfoBack.onClick_AddListener(delegate ()
        {
            stockInfo.HideView();
            listPanel.SetActive(true);
            btnInfoBack.transform.parent.gameObject.SetActive(false);
            btnBack.transform.parent.gameObject.SetActive(true);
        });
    }

    public void RefreshPanelShow()
    {
        // The detail view is refreshed only while it is visible.
        if (stockInfo.IsActive())
        {
            stockInfo.RefreshLine();
        }

        RefreshList();
        this.GetObject<ChangeValuePanel>().RefreshView();
    }

    public void RefreshList()
    {
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
        }
        List<StockInfo> data = play.stock.GetAllStock();
        float allup = play.stock.GetTodayAverage();

        // The average is printed with a percent sign as returned, whereas rows multiply their
        // fraction by 100.
        labratio.text = allup.ToString("F2") + "%";
        labindexNum.text = play.stock.GetIndexNum().ToString("F2");
        if (allup > 0)
        {
            labratio.color = ConfigColor.red;
            labindexNum.color = ConfigColor.red;
            imgdown.SetActive(false);
            imgup.SetActive(true);
        }
        else if (allup == 0)
        {
            labratio.color = ConfigColor.Black;
            labindexNum.color = ConfigColor.Black;
            imgdown.SetActive(false);
            imgup.SetActive(false);
        }
        else
        {
            labratio.color = ConfigColor.greenColor;
            labindexNum.color = ConfigColor.greenColor;
            imgdown.SetActive(true);
            imgup.SetActive(false);
        }
        // Rows are rebuilt from scratch so the list matches the current set of stocks.
        ClearList();
        float inthave = 0;
        float havenow = 0;
        for (int i = 0; i < data.Count; i++)
        {
            StockListItem item = GameObject.Instantiate(stockItemPrefab.gameObject).GetComponent<StockListItem>();
            item.transform.SetParent(stockItemPrefab.transform.parent, false);
            item.ShowView();
            // Init is called on each clone so it caches its own child components, not the
            // template's.
            item.Init();
            item.InitView(config[data[i].id]["name"], data[i].sellPrice, data[i].GetRateOfRise(), data[i].haveNum, data[i].getPrice);
            item.transform.localScale = Vector3.one;
            stocklist.Add(item);
            // A per-iteration copy of i for the closure; the loop variable itself is shared, so
            // every handler would otherwise see its final value.
            int index = i;
            item.btnClick.onClick_AddListener(delegate ()
            {
                stockInfo.InitShow(data[index]);
                listPanel.SetActive(false);
                btnBack.transform.parent.gameObject.SetActive(false);
                btnInfoBack.transform.parent.gameObject.SetActive(true);
                GameCenter.Single.homeFrame.SetButton(false);
                labName.text = config[data[index].id]["name"];
            });
            // Totals are in units of ten thousand: a cost of 20 times 5000 shares times 0.0001
            // gives 10, shown as "10.00万".
            inthave += data[index].getPrice * data[index].haveNum * 0.0001f; ;
            havenow += data[index].sellPrice * data[index].haveNum * 0.0001f;
        }
        labIntoMoney.text = "投入资金:" + inthave.ToString("F2") + "万";
        labNowMoney.text = "当前资产:" + havenow.ToString("F2") + "万";
    }

    public override void ShowView()
    {
        base.ShowView();
        // The detail view is hidden before refreshing, so the screen always reopens on the list.
        stockInfo.HideView();
        RefreshPanelShow();
        listPanel.SetActive(true);
        btnInfoBack.transform.parent.gameObject.SetActive(false);
        labBottomTitle.text = "股票";
        // The parent's back button is shared, so its listener is replaced every time this panel
        // shows.
        btnBack.onClick_RemoveAllListener();
        btnBack.onClick_AddListener(delegate ()
        {
            btnBack.transform.parent.gameObject.SetActive(true);
            HideView();
        });
        btnBack.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// 清空列表的实例化和数据
    /// </summary>
    public void ClearList()
    {
        for (int i = 0; i < stocklist.Count; i++)
        {
            // Unity destroys objects at the end of the frame, while the list is cleared at once.
            Destroy(stocklist[i].gameObject);
        }
        stocklist.Clear();
    }

    public override void HideView()
    {
        base.HideView();
        // Hiding also hides the shared bottom bar and re-enables the home and invest buttons that
        // row clicks turned off.
        btnBack.transform.parent.gameObject.SetActive(false);
        GameCenter.Single.homeFrame.SetButton(true);
        GameCenter.Single.investPanel.SetButtonPanel(true);
    }
    #endregion
}
