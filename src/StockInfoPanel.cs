/*
 * Detail view for one stock. InitShow stores the StockInfo, and RefreshLine writes the holding,
 * price, tradable amount and cost labels, binds buy and sell to ChangeValuePanel, lists tech bonus
 * tiers and plots the price history. The chart reads dataList, which Init injects once and
 * RefreshLine clears and refills, so Init must run before RefreshLine. GetMaxNum picks a round
 * ceiling that scales the plotted values.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using MellaZo;
using SpringGUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StockInfoPanel : BaseGmManage
{

    #region 组件

    private LineChart linePanel;

    private Text labHave;

    private Text labMoney;

    private Text labTodayNum;

    private Text labGetPrice;

    private Text labInfo;

    private ButtonExtend btnBuy, btnSell;

    #endregion

    #region 变量

    StockInfo stockinfo;

    /// <summary>
    /// This is the same list instance injected into the chart in Init; it is cleared and refilled,
    /// never replaced.
    /// </summary>
    private List<DataSturt> dataList;

    PlayerInfo play;

    #endregion

    #region 初始化和ui

    public override void Init()
    {
        base.Init();
        linePanel = transform.Find("LineChart").GetComponent<LineChart>();
        labHave = transform.Find("have").GetComponent<Text>();
        labMoney = transform.Find("Now").GetComponent<Text>();
        labTodayNum = transform.Find("today").GetComponent<Text>();
        btnBuy = transform.Find("buy").GetComponent<ButtonExtend>();
        btnSell = transform.Find("sell").GetComponent<ButtonExtend>();
        labGetPrice = transform.Find("Get").GetComponent<Text>();
        labInfo = transform.Find("info").GetComponent<Text>();
        linePanel.ShowUnit();
        dataList = new List<DataSturt>();
        linePanel.Inject(dataList);
        // The panel starts hidden; InitShow shows it.
        HideView();
    }

    public void InitShow(StockInfo info)
    {
        stockinfo = info;
        RefreshLine();
        ShowView();
    }

    public void RefreshLine()
    {
        if (play == null)
        {
            play = this.GetObject<PlayerInfo>();
        }
        // Holding ratio as a whole percent, truncated: 0.257 gives 25.
        int ratio = (int)(stockinfo.GetHaveRotio() * 100);
        labHave.text = "持有量:" + stockinfo.haveNum.ToUnitString() + "(" + ratio + "%)";
        labMoney.text = "最新价:" + stockinfo.sellPrice.ToString("F1");
        labTodayNum.text = "可交易量:" + stockinfo.dailyNum.ToUnitString();
        labGetPrice.text = "持仓价:" + stockinfo.getPrice.ToString("F1");
        btnBuy.onClick_RemoveAllListener();
        btnBuy.onClick_AddListener(delegate ()
        {
            // The third argument is false for buy and true for sell in the two handlers.
            this.GetObject<ChangeValuePanel>().ShowRaw("买入", stockinfo, false);
        });
        btnSell.onClick_RemoveAllListener();
        btnSell.onClick_AddListener(delegate ()
        {
            this.GetObject<ChangeValuePanel>().ShowRaw("卖出", stockinfo, true);
        });
        // Largest history value, starting from 0, so an empty or all non-positive history leaves
        // 0.
        float maxValue = 0;
        for (int i = 0; i < stockinfo.history.Count; i++)
        {
            if (maxValue < stockinfo.history[i])
            {
                maxValue = stockinfo.history[i];
            }
        }
        StockTechInfo tech = play.stock.GetTeachInfoById(stockinfo.id);
        labInfo.text = string.Empty;
        for (int i = 0; i < tech.needpct.Length; i++)
        {
            string color = string.Empty;
            // Tiers whose required percentage the ratio strictly exceeds get the opaque colour,
            // and the rest get the same colour with lower alpha; a ratio of 20 against a need of
            // 20 is still dimmed.
            if (ratio > tech.needpct[i])
            {
                color = "<color=#3F3333FF>";
            }
            else
            {
                color = "<color=#3F333390>";
            }
            labInfo.text += color + string.Format(tech.desc, tech.needpct[i], tech.value[i]) + "</color>\n";
        }
        // GetMaxNum rounds the peak up and integer division by 10 gives the axis step: peak 37
        // gives 50, so the step is 5. Peak 3 gives 5 and then 0, which is replaced by 1 to avoid
        // dividing by zero below.
        maxValue = GetMaxNum(maxValue) / 10;
        if (maxValue == 0)
        {
            maxValue = 1f;
        }
        linePanel.xunit = (int)maxValue;
        dataList.Clear();
        //按数值的点来制作
        for (int i = 0; i < stockinfo.history.Count; i++)
        {
            // Non-positive entries are skipped, but x still comes from the index i, so later
            // points keep their slot and the line bridges the gap.
            if (stockinfo.history[i] > 0)
            {
                // x advances by a fixed step per index starting at i + 1. y is the value divided
                // by the step and by 10: with step 5, a value of 25 gives 0.5, so the axis ceiling
                // maps to 1.
                DataSturt data = new DataSturt(0.12857142f * (i + 1), stockinfo.history[i] / maxValue / 10);
                dataList.Add(data);
            }
            else
            {
                continue;
            }
        }
        linePanel.Replace(0, dataList);
        linePanel.ShowUnit();
    }

    /// <summary>
    /// 获取诶人为10的整数倍
    /// </summary>
    public int GetMaxNum(float num)
    {
        // Divides by ten until the value is below ten, counting the powers in unit, then returns 5
        // or 10 times unit: 37 becomes 3.7 with unit 10 and returns 50, while 73 returns 100, and
        // 0 or negative input returns 5.
        int unit = 1;
        while (true)
        {
            if (num >= 10)
            {
                num /= 10;
                unit *= 10;
            }
            else
            {
                if (num < 5)
                {
                    return unit * 5;
                }
                else
                {
                    return unit * 10;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Plain x/y pair fed to the LineChart.
    /// </summary>
    public class DataSturt
    {
        public DataSturt(float x, float y)
        {
            xValue = x;
            yValue = y;
        }

        public float xValue { get; set; }

        public float yValue { get; set; }
    }
}
