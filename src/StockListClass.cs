/*
 * Models a stock market of company shares. StockListClass holds one StockInfo per company from the
 * "DefaultCom" config and drives the daily update. StockInfo wraps one saved StockData with its
 * price bounds, daily buy quota, holdings and a seven-entry price history. Account moves each
 * price, resets the quota for a new day and raises the share cap. Bonuses come from "Stocktech"
 * rows, read into StockTechInfo, that pay out when the player's share of a stock passes set
 * percentages; StockSave returns the StockData objects themselves, so changes made through
 * StockInfo are what get saved.
 */
using MellaZo;
using SaveDataPacket;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StockListClass 
{
    private List<StockInfo> stocklist;
    private PlayerInfo player;
    private List<StockTechInfo> stockTech;
    public StockListClass(PlayerInfo play,Google.Protobuf.Collections.RepeatedField<StockData> data )
    {
        player = play;
        stocklist = new List<StockInfo>();
        XmlData xml = new XmlData("DefaultCom");
        for (int i = 0; i < data.Count; i++)
        {
            // Each saved stock is paired with the DefaultCom row of the same id, which supplies
            // its price bounds and cap growth.
            StockInfo info = new StockInfo(xml[data[i].Id],data[i]);
            stocklist.Add(info);   
        }
    }
    public StockListClass(PlayerInfo play)
    {
        this.player = play;
        this.stocklist = new List<StockInfo>();
        InitByConfig();
    }

    public List<StockData> StockSave()
    {
        List<StockData> list = new List<StockData>();
        for (int i = 0; i < stocklist.Count; i++)
        {
            list.Add(stocklist[i].stock);
        }
        return  list;
    }
    public List<StockTechInfo> StockTech
    {
        get {
            // Stocktech is read once, on first access; the Add calls below go to the same list
            // because the field is already set, and the private setter does nothing.
            if (stockTech == null)
            {
                stockTech = new List<StockTechInfo>();
                XmlData data = new XmlData("Stocktech");
                for (int i = 0; i < data.dataList.Count; i++)
                {
                    StockTech.Add(new StockTechInfo(data.dataList[i]));
                }
            }
            return stockTech;
        }
        private set { }
    }
    /// <summary>
    /// 提供股票指数
    /// </summary>
    public float GetIndexNum()
    {
        float freeValue = 0;
        double freeNum = 0;
        for (int i = 0; i < stocklist.Count; i++)
        {
            // The index is the average price of shares the player does not hold, weighted by their
            // count, times 40: 100 free shares at 10 and 50 free at 20 give 2000 / 150 * 40, about
            // 533. If no shares are free, 0/0 gives NaN.
            freeValue += ((stocklist[i].maxNum - stocklist[i].haveNum) *stocklist[i].sellPrice);
            freeNum += (stocklist[i].maxNum - stocklist[i].haveNum);
        }

        return (float)(freeValue/freeNum * 40);
    }
    public void InitByConfig()
    {
        XmlData xml = new XmlData("DefaultCom");
        foreach (var item in xml.data)
        {
            StockInfo info = new StockInfo(item.Value,player);
            stocklist.Add(info);

            

        }

    }
    /// <summary>
    /// 提供所有股票
    /// </summary>
    public List<StockInfo> GetAllStock()
    {
        return stocklist;
    }

    /// <summary>
    /// 刷股票价值
    /// </summary>
    public void Account()
    {
        for (int i = 0; i < stocklist.Count; i++)
        {
            // The new price is the old one plus GetRandom(-60p, 64p)/1000, a move of roughly -6%
            // to +6.4%: at price 10 the change lies between -0.6 and 0.64, before SetSellNum
            // clamps the result.
            stocklist[i].SetSellNum( stocklist[i].sellPrice + RandomTool.GetRandom(-6f * stocklist[i].sellPrice * 10f, 6.4f * stocklist[i].sellPrice * 10) / 1000f);
            // The day's quota is capped against MaxNum before StockInfo.Account raises the cap.
            stocklist[i].DailyNum(player.GameTime());
            stocklist[i].Account();
        }
    }
    /// <summary>
    /// 根据配置表判断增益类型
    /// </summary>
    /// <param name="typeid">增益类型</param>
    public int GetAddtion(string typeid,string com)
    {
        int addtion = 0;
        for (int i = 0; i < StockTech.Count; i++)
        {
            if(StockTech[i].com == com && StockTech[i].type == typeid)
            {
                StockInfo info = GetStockByID(stockTech[i].stockID);
                // The holding ratio as a percentage, compared against each threshold in needpct.
                float rote = info.GetHaveRotio() * 100;
                for (int j = 0; j < StockTech[i].needpct.Length; j++)
                {
                    // Every threshold that is strictly exceeded adds its matching value, so
                    // bonuses stack: needpct 10;30 with value 2;3 gives 5 at 35% held, but only 2
                    // at exactly 30%.
                    if (rote > stockTech[i].needpct[j])
                    {
                        addtion += StockTech[i].value[j];
                    }
                }
              
            }
        }
        return addtion;
        
    }
    /// <summary>
    /// 获得工厂增益
    /// </summary>
    public int GetMakeRawAddtion(string com)
    {

        return GetAddtion("1",com);
    }
    /// <summary>
    /// 获得工厂增益
    /// </summary>
    public int GetMakeSpeedAddtion(string com)
    {

        return GetAddtion("2", com);
    }

    /// <summary>
    /// 通过ID来获取股票成长信息
    /// </summary>
    public StockInfo GetStockByID(string id)
    {
        for (int i = 0; i < stocklist.Count; i++)
        {
            if(stocklist[i].id== id)
            {
                return stocklist[i];
            }
        }
        return null;
    }
    public StockTechInfo GetTeachInfoById(string id)
    {
        for (int i = 0; i < StockTech.Count; i++)
        {
            if (StockTech[i].stockID == id)
            {
                return StockTech[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 计算平均增长率
    /// </summary>
    public float GetTodayAverage()
    {
        float num = 0;
        for (int i = 0; i < stocklist.Count; i++)
        {
            num += stocklist[i].GetRateOfRise();
        }
        num /= stocklist.Count;
        return num;
    }
    /// <summary>
    /// 获得所有股票的价值
    /// </summary>
    public float GetAllStockMoney()
    {
        float num = 0;
        for (int i = 0; i < stocklist.Count; i++)
        {
            num += stocklist[i].haveNum * stocklist[i].sellPrice;
        }
        return num;
    }

}
public class StockInfo
{
    public Dictionary<string,string> config;
    public float maxPrice;
    public float minPrice;
    public StockInfo(Dictionary<string,string> config, PlayerInfo play)
    {
        stock = new StockData();
        this.stock.Id = config["id"];
        this.stock.Time = play.GameTime().SaveTimeParse();
        this.config = config;
        string[] str = config["stockprice"].Split(';');
        minPrice = MellaZo.MyConvert.StringToInt(str[0]);
        maxPrice = MellaZo.MyConvert.StringToInt(str[1]);
        // A random initial price between the config bounds, set through SetSellNum so it is
        // clamped and becomes the first history entry.
        SetSellNum(MellaZo.RandomTool.GetRandom(minPrice, maxPrice));
        int dailyNum = MellaZo.MyConvert.StringToInt(config["dailymax"]);
        // The daily quota starts between a quarter of "dailymax" and the full value.
        stock.DailyNum = MellaZo.RandomTool.GetRandom(dailyNum/4, dailyNum);
        stock.MaxNum = MellaZo.MyConvert.StringToInt(config["max"]);
    }
    public StockInfo(Dictionary<string, string> config,StockData data)
    {
       
        this.config = config;
        string[] str = config["stockprice"].Split(';');
        minPrice = MellaZo.MyConvert.StringToInt(str[0]);
        maxPrice = MellaZo.MyConvert.StringToInt(str[1]);
        // A restored stock keeps its saved state; only the price bounds are re-read from config.
        this.stock = data;

    }
    public StockData stock { get; private set; }
    public string id
    {
        get
        {
            return stock.Id;
        }
    }
    public float sellPrice
    {
        get
        {
            return stock.SellNum;
        }
    }
    public long  dailyNum
    {
        get
        {
            return stock.DailyNum;
        }
    }
    public long haveNum
    {
        get
        {
            return stock.HaveNum; ;
        }
    }
    public Google.Protobuf.Collections.RepeatedField<float> history
    {
        get { return stock.History; }
    }
    public float getPrice
    {
        get { return stock.GetPrice; }
    }
    public long maxNum
    {
        get { return stock.MaxNum;  }
    }

   
    public void Account()
    {
        // The share cap grows by the config "add" value on each daily account.
        stock.MaxNum += MellaZo.MyConvert.StringToInt(config["add"]);
    }
    public float GetHaveRotio()
    {
        // The share of the cap the player holds, from 0 to 1 while holdings stay within the cap.
        return (float)stock.HaveNum / (float)stock.MaxNum;
    }
   /// <summary>
   /// 计算每日可购买量，以及当天的售卖量
   /// </summary>
    public void DailyNum(DateTime date)
    {
        // A new quota is drawn only when the stored day or year differs from date, comparing
        // against DayOfYear for the day; calls on the same day only restamp the time.
        if (stock.Time.Day != date.DayOfYear || stock.Time.Year != date.Year)
        {
            XmlData xml = new XmlData("DefaultCom");
            stock.DailyNum = MellaZo.RandomTool.GetRandom(MellaZo.MyConvert.StringToInt(xml[id]["dailymax"]) / 4, MellaZo.MyConvert.StringToInt(xml[id]["dailymax"]));
            // The quota is cut so held shares plus the quota never exceed MaxNum: with a cap of
            // 1000, 900 held and a draw of 300, it becomes 100.
            if (stock.DailyNum + stock.HaveNum > stock.MaxNum)
            {
                stock.DailyNum = stock.MaxNum - haveNum;
            }
        }
        stock.Time = date.SaveTimeParse();
    }
    /// <summary>
    /// 买入或卖出
    /// </summary>
    /// <param name="i">正为买入，负为卖出</param>
    public void BuyOrSellStock(long i)
    {
        if(i > 0)
        {
            // Buying updates the average cost as a weighted mean: 100 held at 10 plus 50 bought at
            // 16 gives 10 x 100/150 + 16 x 50/150 = 12. Selling leaves the average unchanged.
            stock.GetPrice = (float)(this.getPrice * ((float)this.haveNum / ((float)haveNum + i)) + sellPrice * ((float)i / ((float)haveNum + i)));
        }
        stock.HaveNum += i;
        // The quota moves by the opposite amount, so selling gives quota back.
        stock.DailyNum -= i;
       
       
        if(stock.HaveNum == 0)
        {
            // With nothing held, the average cost resets to 0.
            stock.GetPrice = 0;
        }
    }
    public float GetRateOfRise()
    {
        
        if(history.Count < 2) { return 0; }
        if(history[history.Count - 1] == 0)
        {
            return 0;
        }
        if(history[history.Count - 2] == 0)
        {
            return 0;
        }
        // Because SetSellNum appends each new price, the last history entry is the current price,
        // and this compares it with the one before: a move from 10 to 11 gives 0.1.
        return  (sellPrice - history[history.Count - 2]) /history[history.Count - 2];

        
    }
    /// <summary>
    /// 设置股价
    /// </summary>
    public void SetSellNum(float num)
    {
        if (num < minPrice)
        {
            num = minPrice;
        }
        if(num > maxPrice)
        {
            num = maxPrice;
        }
        stock.SellNum = num;
        // History keeps the latest seven prices, dropping the oldest once it is full.
        if (history.Count < 7)
        {
            stock.History.Add(num);
        }
        else
        {
            history.RemoveAt(0);
            history.Add(num);
        }
    }
}
public class StockTechInfo
{
   public string id;
    public string type;
    public string com;
    public string desc;
    public int[] value;
    public int[] needpct;
    public string stockID;

    /// <summary>
    /// Parses one Stocktech row; "value" and "needpct" are ';'-separated integer lists that
    /// GetAddtion reads side by side by index.
    /// </summary>
    public StockTechInfo(Dictionary<string,string> data)
    {
        this.type = data["type"];
        id = data["id"];
        this.com = data["com"];
        desc = data["desc"];
        string[] strs = data["value"].Split(';');
        value = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            value[i] = MellaZo.MyConvert.StringToInt(strs[i]);
           
        }
         strs = data["needpct"].Split(';');
        needpct = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            needpct[i] = MellaZo.MyConvert.StringToInt(strs[i]);

        }
        // The stock id is read from the "StockID" key, which differs in case from the other keys.
        this.stockID = data["StockID"];



    }
}
