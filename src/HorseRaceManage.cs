/*
 * Runs a repeating horse-race bet: each round gives nine horses a share of a random draw, derives
 * their odds from those shares, and later picks a winner and pays the player. Account is the daily
 * hook and measures the days since the round started in raceData.Time: on day 3 it settles through
 * GetResult, and from day 7 on it opens a new round through InitHorses. The rights list mirrors
 * the current round's Right values only to keep them distinct while drawing, and it is not saved.
 * The bet price and the other two defaults are read from config in both constructors.
 */
using MellaZo;
using SaveDataPacket;
using System.Collections.Generic;
using UnityEngine;

public class HorseRaceManage 
{
    private HorseRaceData raceData;
    private PlayerInfo player;
    public int price;
    public int horse_win;
    public int winAddNum;
    private List<int> rights;
    public HorseRaceManage(PlayerInfo p)
    {
        // The fresh constructor leaves Horses empty; InitHorses runs on load when no save exists,
        // or later from Account.
        raceData = new HorseRaceData();
        raceData.PhaseNum = 0;
        player = p;
        rights = new List<int>();
        price = MyConvert.StringToInt(new XmlData("DefaultValue")["horse_bet"]["value"]);
        horse_win = MyConvert.StringToInt(new XmlData("DefaultValue")["horse_win"]["value"]);
        winAddNum = MyConvert.StringToInt(new XmlData("DefaultValue")["horse_wingrow"]["value"]);
    }
    public HorseRaceManage(HorseRaceData data, PlayerInfo p)
    {
        rights = new List<int>();
        player = p;
        price = MyConvert.StringToInt(new XmlData("DefaultValue")["horse_bet"]["value"]);
        horse_win = MyConvert.StringToInt(new XmlData("DefaultValue")["horse_win"]["value"]);
        winAddNum = MyConvert.StringToInt(new XmlData("DefaultValue")["horse_wingrow"]["value"]);
        if (data == null)
        {
            raceData = new HorseRaceData();
            raceData.PhaseNum = 0;
            InitHorses();
        }
        else
        {

            raceData = data;
        }
    }
    public HorseRaceData Save()
    {
        return raceData;
    }
    public void Account()
    {
        // Whole days between the current game time and the round's start; settlement happens once,
        // on exactly day 3, and any gap of 7 or more starts a new round.
        int day = (player.GameTime() - raceData.Time.ToDateTime()).Days;
        if (day == 3)
        {
            GetResult();
            // Payout is odds times tickets bought on the winner times the bet price, e.g. odds
            // 3.2, 5 tickets and price 100 give 1600.
            float money = raceData.WinHorse.Odds * raceData.WinHorse.BuyNum * price;
          
            player.GetMoney(money);
            player.message.addMessage("第"+ raceData.PhaseNum + "期赛马结果公布", MessageType.Horse, "1",null, raceData.PhaseNum.ToString());
        }else if(day >= 7)
        {
            InitHorses();
            player.message.addMessage("第" + raceData.PhaseNum + "期赛马开始竞猜", MessageType.Horse, "2", null, raceData.PhaseNum.ToString());
        }
    }
    /// <summary>
    /// 初始化马匹
    /// </summary>
    public void InitHorses()
    {
        rights.Clear();
        raceData.Horses.Clear();
        raceData.MaxNum = 0;
        raceData.NowSkip = 0;
        raceData.Time = player.GameTime().toSaveTime();
        raceData.PhaseNum ++;
        raceData.Horses.Add(new HorseData());
        
        raceData.Horses[0].Num = 0;
        raceData.Horses[0].BuyNum = 0;
        // Horse 0 always gets Right 50; it is pushed into rights so no random horse repeats it,
        // but it does not update MaxNum.
        raceData.Horses[0].Right = 50;
        rights.Add(50);
        for (int i = 1; i < 9; i++)
        {
            raceData.Horses.Add(new HorseData());
            raceData.Horses[i].Num = i;
            raceData.Horses[i].BuyNum = 0;
            // Each other horse draws with GetRandom(1, 50) and redraws until the value differs
            // from every earlier one.
            int right =RandomTool.GetRandom(1, 50);
            while (JusdgeIsSame(right))
            {
                right = RandomTool.GetRandom(1, 50);
            }
            raceData.Horses[i].Right = right;
            if (right > raceData.MaxNum)
            {
                raceData.MaxNum = right;
            }
            rights.Add(right);
        }
        int lastNum = 0;
      
        // One pass of this bubble sort moves the smallest remaining Right to index i-1, so that
        // horse is final and its odds can be set at once; after sorting, Right works as a
        // cumulative threshold.
        for (int i = 1; i < raceData.Horses.Count; i++)
        {
            for (int j = raceData.Horses.Count-1; j >= i; j--)
            {
                if(raceData.Horses[j].Right < raceData.Horses[j - 1].Right)
                {
                    HorseData temp = raceData.Horses[j];
                    raceData.Horses[j] = raceData.Horses[j - 1];
                    raceData.Horses[j - 1] = temp;
                }
            }
      
          
            // Odds are 0.9 times MaxNum over the horse's gap to the previous threshold, raised to
            // the 3/4 power and scaled by 1.25: with MaxNum 40 and a gap of 10, 3.6 becomes about
            // 3.27.
            raceData.Horses[i - 1].Odds = (0.9f / (raceData.Horses[i - 1].Right - lastNum)) * raceData.MaxNum;
            raceData.Horses[i - 1].Odds = Mathf.Pow(Mathf.Pow(raceData.Horses[i - 1].Odds, 3), 0.25f) * 1.25f;
            lastNum = raceData.Horses[i - 1].Right;
           
        }
        
        // The last horse keeps the raw formula without the power and scale step.
        raceData.Horses[raceData.Horses.Count - 1].Odds = (0.9f / (raceData.Horses[raceData.Horses.Count - 1].Right - lastNum)) * raceData.MaxNum;

    }
    public void GetResult()
    {
        raceData.NowSkip = 1;
        // The draw lands on the first horse whose threshold it does not exceed, so each horse's
        // chance is tied to its gap, the same gap its odds are inversely based on.
        int xia = RandomTool.GetRandom(0, raceData.MaxNum+1);
        for (int i = 0; i < raceData.Horses.Count; i++)
        {
            if(xia <= raceData.Horses[i].Right)
            {
                // WinHorse is reused across rounds and only allocated the first time.
                if (raceData.WinHorse == null)
                {
                    raceData.WinHorse = new HorseData();
                }
                raceData.WinHorse.BuyNum = raceData.Horses[i].BuyNum;
                raceData.WinHorse.Num = raceData.Horses[i].Num;
                
                raceData.WinHorse.Odds = raceData.Horses[i].Odds;
                break;
                
             
            }
        }
        raceData.NowSkip = 1;
    }
    public HorseRaceData RaceData()
    {
        return raceData;
    }
    /// <summary>
    /// 计算胜利时的钱
    /// </summary>
    float CaculeWinMoney(HorseData winHorse)
    {
        float value = (winHorse.BuyNum * winHorse.Odds * price);
     
        return value;
    }
    bool JusdgeIsSame(int num)
    {
        for (int i = 0; i < rights.Count; i++)
        {
            if(num == rights[i])
            {
                return true;
            }
        }
        return false;
    }
}
