/*
 * Central player state: it owns every subsystem manager, the game date, and two money figures
 * (flow money to spend, and fixed money recomputed from the companies). It is either built fresh
 * for a new game or rebuilt from a protobuf save string, registering itself with ObjectManage.GM
 * first in both cases. AccountOnDay advances the date, runs each system whose unlock id is open,
 * recomputes fixed money and saves. Every save also appends the snapshot to a static rolling
 * history that GotoTenDayLast can restore.
 */
using Google.Protobuf.Collections;
using MellaZo;
using SaveDataPacket;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class PlayerInfo : BaseInter
{
    /// <summary>
    /// Listeners are called later through TickManage.queueAction and read the field at that time,
    /// not at the moment of the change.
    /// </summary>
    public UnityAction<double> OnFixedChange;
    public UnityAction<double> OnFlowChange;

    //当获得固定资金时调用
    public Action<double> JudgeGetMoney;
    public Action<double> JudgeGameTimes;
    private DateTime time;
    public double flowMoney { get; private set; }
    /// <summary>
    /// Backing field that only the fixedMoney setter, the loader and SaveData touch.
    /// </summary>
    private double fixedmoney;
    public PlayerPacket packet;
    public PlayerPacket collect;
    public SATManage SatManage;
    public CompanyManage myPLine;
    private ItmePriceManage itemPrices;
    public MessageManage message;
    public StockListClass stock;
    public BulidManage buildManage;
    public Auction auction;//拍卖
    public ManagerManage managers;
    public HospitalManage hospital;//医院
    public PlaySetting setting;
    public UnLockManage unLockManage;//解锁
    public CoomperatorManager coompManage;//合作商
    public RobotManager robotManage;//NPC机器人商店
    public AwardManage awradManage;// 点击奖励
    private string name = " ";
    /// <summary>
    /// The setter ignores the assigned value: any assignment, including "fixedMoney -= m", resets
    /// the total to the sum of company money. It then reports that total to JudgeGetMoney
    /// immediately and to OnFixedChange through the tick queue.
    /// </summary>
    public double fixedMoney
    {
        get
        {
            return fixedmoney;
        }
        set
        {
            fixedmoney = 0;
            fixedmoney += myPLine.GetAllMinMoney();
            if (JudgeGetMoney != null)
            {
                JudgeGetMoney(fixedmoney);
            }

            TickManage.queueAction.Enqueue(() =>
            {
                if (OnFixedChange != null)
                {
                    OnFixedChange(fixedmoney);
                }
            });
        }
    }
    public DateTime GameTime()
    {
        return time;
    }


    /// <summary>
    /// 生产速率
    /// </summary>
    /// <returns></returns>
    public float GetMakeSpeedAddition(string id, string com)
    {
        float call = 1;
        call += (float)(managers.GetMakeSpeedAddition(com) * 0.01);
        call += (float)(SatManage.GetAdditionByType(id, "1", com) * 0.01);
        return call;
    }

    /// <summary>
    /// 销售效率
    /// </summary>
    /// <returns></returns>
    public float GetMarketSellSpeedAddition(string id, string com)
    {
        float call = 1;
        call += (float)(managers.GetSellSpeedAddition(com) * 0.01);
        call += (float)(robotManage.GetAddition(com) * 0.01);
        return call;
    }

    /// <summary>
    /// 产品原料价格
    /// </summary>
    /// <returns></returns>
    public float GetMakeByRawMoneyAddition(string id, string com)
    {
        float call = 1;
        call -= (float)(managers.GetBuyRawMoneyAddition(com) * 0.01);
        if (id != string.Empty)
        {
            call -= (float)(coompManage.GetAddtion(id, "1") * 0.01);
        }
        return call > 0 ? call : 0;
    }

    /// <summary>
    /// 销售单价
    /// </summary>
    /// <returns></returns>
    public float GetMarketSellPriceAddition(string id, string com)
    {
        float call = 1;
        call += (float)(SatManage.GetAdditionByType(id, "3", com) * 0.01);
        return call;
    }

    /// <summary>
    /// 合成成本
    /// </summary>
    /// <returns></returns>
    public float GetMakeCostAddition(string id, string com)
    {
        float call = 1;
        call -= (float)(SatManage.GetAdditionByType(id, "2", com) * 0.01);
        return call;
    }

    public float GetMakeEfficiencyAddition(string id, string com)
    {
        return 1;
    }

    [Obsolete("is no this method")]
    public int GetCanBuyBuildNum()
    {
        return buildManage.canBuyNum;
    }

    /// <summary>
    /// 产品收购价格
    /// </summary>
    /// <returns></returns>
    public float GetItemBuyPrice(string id, string com)
    {
        return itemPrices.GetItemBuyPrice(id) * GetMakeByRawMoneyAddition(id, com);
    }

    public float GetItemBuyPrice(string id)
    {
        return itemPrices.GetItemBuyPrice(id);
    }

    public float GetItemSpread(string id)
    {
        return itemPrices.GetItemSpread(id);
    }

    /// <summary>
    /// 产品出售价格
    /// </summary>
    /// <returns></returns>
    public float GetItemSellPrice(string id, string com)
    {
        return itemPrices.GetItemSellPrice(id) * GetMarketSellPriceAddition(id, com);
    }

    public int GetCharm()
    {
        float call = 0;
        call += collect.GetALLCharm();
        return (int)call;
    }

    /// <summary>
    /// time is assigned before BulidManage is constructed, because its constructor reads GameTime.
    /// A new game deletes any rollback file and starts an empty history.
    /// </summary>
    public PlayerInfo(DateTime time)
    {
        ObjectManage.GM.AddGameObject(this);
        SatManage = new SATManage(this);
        this.time = time;
        itemPrices = new ItmePriceManage(this);
        packet = new PlayerPacket();
        message = new MessageManage(this);
        buildManage = new BulidManage(this);
        managers = new ManagerManage(this);
        collect = new PlayerPacket();
        auction = new Auction(this);//拍卖行
        hospital = new HospitalManage(this);//医院
        myPLine = new CompanyManage(this);
        setting = new PlaySetting();
        unLockManage = new UnLockManage(this);
        coompManage = new CoomperatorManager(this);
        robotManage = new RobotManager(this);
        awradManage = new AwardManage(this);
        setting.IsAuto = false;
        setting.Speed2 = 0;
        setting.Speed4 = 0;
        setting.HouseAttention = false;
        setting.BuildAttention = false;
        setting.AuctionAttion = false;
        DeleteBank();
        bankData = new BankData();
    }

    public void OnAddGM()
    {

    }

    public void Init()
    {

    }
    /// <summary>
    /// Loads from a serialized PlayerData string; see InitPlayinfo.
    /// </summary>
    public PlayerInfo(string str)
    {
        InitPlayinfo(str);
    }

    public double GetAllUseMoney()
    {
        return flowMoney;
    }

    public GameObject GetGameObject()
    {
        return null;
    }

    /// <summary>
    /// SAT is refreshed with the old date, and the date is then advanced. unLockManage.Account runs
    /// next so that a feature reaching its unlock day is processed on that same day. Fixed money is
    /// recomputed only after companies settle, and every day ends with a full save.
    /// </summary>
    public void AccountOnDay()
    {
        SatManage.RefreshTime(time);
        time = time.AddDays(1);
        unLockManage.Account();
        if (unLockManage.GetUnLockState("4"))
        {
            auction.Accounts();
        }
        if (unLockManage.GetUnLockState("3"))
        {
            buildManage.Account(time);
        }
        if (unLockManage.GetUnLockState("5"))
        {
            managers.Accounts();
        }
        if (unLockManage.GetUnLockState("2"))
        {
            coompManage.Accounts();
        }
        if (unLockManage.GetUnLockState("6"))
        {
            robotManage.Accounts();
        }
        hospital.Accounts();
        itemPrices.Account();
        awradManage.Account();
        myPLine.AccountsAllIndustry();
        fixedMoney = 0;
        if (JudgeGameTimes != null)
        {
            JudgeGameTimes(0);
        }
        SaveData();
    }

    /// <summary>
    /// Three tiers let amounts slightly above the balance pass. With 99.6 and a cost of 100,
    /// rounding gives 100, so the payment passes and flow becomes 0. With 99.2, rounding fails but
    /// 99.2 + 1 ≥ 100 passes. With 98.9, all tiers fail. A NaN balance always refuses.
    /// </summary>
    public bool UseMoney(double m)
    {
        if (double.IsNaN(flowMoney))
        {
            return false;
        }
        if (flowMoney >= m)
        {
            flowMoney -= m;
            fixedMoney -= m;
            TickManage.queueAction.Enqueue(() =>
            {
                if (OnFlowChange != null)
                {
                    OnFlowChange(flowMoney);
                }
            });
            return true;
        }
        else if (Math.Round(flowMoney) >= m)
        {
            flowMoney = 0;
            fixedMoney -= m;
            TickManage.queueAction.Enqueue(() =>
            {
                if (OnFlowChange != null)
                {
                    OnFlowChange(flowMoney);
                }
            });
            return true;
        }
        else if (flowMoney + 1 >= m)
        {
            flowMoney = 0;
            fixedMoney -= m;
            TickManage.queueAction.Enqueue(() =>
            {
                if (OnFlowChange != null)
                {
                    OnFlowChange(flowMoney);
                }
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds to flow money and triggers the fixed-money recompute; does nothing while flow money is
    /// NaN.
    /// </summary>
    public void GetMoney(double m)
    {
        if (double.IsNaN(flowMoney))
        {
            return;
        }
        flowMoney += m;
        fixedMoney += m;
        TickManage.queueAction.Enqueue(() =>
        {
            if (OnFlowChange != null)
            {
                OnFlowChange(flowMoney);
            }
        });
    }

    /// <summary>
    /// Restores the frame and tick counters on GameCenter and replaces every manager with one built
    /// from its saved section. setting is taken directly from the save. The rollback history is
    /// reloaded from disk at the end.
    /// </summary>
    private void InitPlayinfo(string str)
    {
        ObjectManage.GM.AddGameObject(this);
        PlayerData data = ProtobufSerializer.DeSerialize<PlayerData>(PlayerData.Parser, str);
        fixedmoney = data.FixedMoney;
        flowMoney = data.FlowMone;
        GameCenter.Single.frameTick = data.NowFarme;
        GameCenter.Single.nowTick = data.NowTick;
        name = data.Name;
        time = ToolExent.ToDateTime(data.NowTime);
        packet = new PlayerPacket(data.Warehouses);
        itemPrices = new ItmePriceManage(this, data.ItemPrice);
        SatManage = new SATManage(this, data.Satdata);
        managers = new ManagerManage(this, data.Managers);
        buildManage = new BulidManage(data.BuildManage);
        message = new MessageManage(data.Message, this);
        collect = new PlayerPacket(data.CollectData);
        auction = new Auction(this, data.AuctionData);
        hospital = new HospitalManage(data.Hospital, this);
        unLockManage = new UnLockManage(data.UnlockData, this);
        coompManage = new CoomperatorManager(data.CoomperatorData, this);
        robotManage = new RobotManager(data.RobotRaceData, this);
        myPLine = new CompanyManage(this, data.Industry);
        awradManage = new AwardManage(this, data.AwardData);
        setting = data.Setting;
        LoadBank();
    }

    /// <summary>
    /// Writes the whole state to "SaveFile" and then appends the same string as a rollback
    /// snapshot.
    /// </summary>
    public void SaveData()
    {
        PlayerData data = new PlayerData();
        data.FixedMoney = fixedmoney;
        data.NowFarme = GameCenter.Single.frameTick;
        data.NowTick = GameCenter.Single.nowTick;
        data.FlowMone = flowMoney;
        data.Name = name;
        data.NowTime = ToolExent.SaveTimeParse(time);
        data.Warehouses.AddRange(packet.SaveData());
        data.ItemPrice.AddRange(itemPrices.Save());
        data.Industry.AddRange(myPLine.Save());
        data.Satdata = SatManage.Save();
        data.BuildManage = buildManage.Save();
        data.Message.AddRange(message.message);
        data.CollectData.AddRange(collect.SaveData());
        data.AuctionData = auction.save();
        data.Managers = managers.Save();
        data.Hospital = hospital.Save();
        data.Setting = setting;
        data.UnlockData = unLockManage.Save();
        data.CoomperatorData = coompManage.SaveData();
        data.RobotRaceData = robotManage.SaveData();
        data.AwardData = awradManage.Save();
        string str = ProtobufSerializer.Serialize(data);
        RWLocalFile.SaveString(str, GlobalData.SavePath(), "SaveFile");
        SaveBank(str);
    }

    /// <summary>
    /// Item "200" raises life without consuming anything and always succeeds. Items "401" to "404"
    /// each raise the build cap of company "1" to "4", but only if that company exists and the item
    /// is consumed. Every other path shows the hint and returns false.
    /// </summary>
    public bool UseCollect(string id, int num)
    {
        switch (id)
        {
            case "200":
                hospital.UseLifeUp();
                return true;
            case "401":
                if (myPLine.GetComById("1") != null)
                {
                    if (collect.UseItem(id, num))
                    {
                        myPLine.GetComById("1").AddMaxBuildNum();
                        return true;
                    }
                }
                break;
            case "402":
                if (myPLine.GetComById("2") != null)
                {
                    if (collect.UseItem(id, num))
                    {
                        myPLine.GetComById("2").AddMaxBuildNum();
                        return true;
                    }
                }
                break;
            case "403":
                if (myPLine.GetComById("3") != null)
                {
                    if (collect.UseItem(id, num))
                    {
                        myPLine.GetComById("3").AddMaxBuildNum();
                        return true;
                    }
                }
                break;
            case "404":
                if (myPLine.GetComById("4") != null)
                {
                    if (collect.UseItem(id, num))
                    {
                        myPLine.GetComById("4").AddMaxBuildNum();
                        return true;
                    }
                }

                break;

            default:

                break;
        }
        ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "目标公司暂未创办无法使用", new string[] { "确定" }, new UnityAction[] {
            ()=>
            {
                ObjectManage.GM.GetObject<HintPanel>().HideView();
            }
        });
        return false;

    }

    public float GetCollectNum(string id)
    {
        return collect.getNum(id);
    }

    public void AddCollect(string id, int num)
    {
        collect.AddItem(id, num);
        GameCenter.Single.RefeshCharmShow();
    }

    /// <summary>
    /// Static, so the history persists across reloads of the player; it holds serialized PlayerData
    /// strings, oldest first.
    /// </summary>
    public static BankData bankData;
    /// <summary>
    /// Any read or parse failure leaves an empty history.
    /// </summary>
    public static void LoadBank()
    {
        try
        {
            string str = RWLocalFile.ReadFileToString(Path.Combine(GlobalData.SavePath(), "BankFile.sav"));
            bankData = ProtobufSerializer.DeSerialize<BankData>(BankData.Parser, str);
        }
        catch
        {
            bankData = new BankData();
        }
    }

    /// <summary>
    /// Number of days back that can be restored; one snapshot gives 0.
    /// </summary>
    public int GetBankDays()
    {
        return bankData.Data.Count - 1;
    }

    /// <summary>
    /// Keeps at most 11 snapshots: at 11, the oldest is dropped before the new one is appended,
    /// then the whole history is rewritten to disk.
    /// </summary>
    public static void SaveBank(string data)
    {
        if (bankData.Data.Count >= 11)
        {
            bankData.Data.RemoveAt(0);
        }
        bankData.Data.Add(data);
        string str = ProtobufSerializer.Serialize(bankData);
        RWLocalFile.WriteFile(GlobalData.SavePath(), "BankFile.sav", str);
    }

    /// <summary>
    /// days counts back from the newest snapshot: with 11 stored and days 3, index 7 is loaded, and
    /// days 0 reloads the latest. After restoring, money and date displays are refreshed and the
    /// history file and memory are cleared, so no further rollback is possible.
    /// </summary>
    public void GotoTenDayLast(int days)
    {
        int day = bankData.Data.Count - 1 - days;
        InitPlayinfo(bankData.Data[day]);
        fixedMoney = 0;
        GameCenter.Single.homeFrame.SetYearMonthDay(time);
        GameCenter.Single.homeFrame.SetFlowMoney(flowMoney);
        ObjectManage.GM.GetObject<AchievesManage>().ResetTimeBackTimes();
        DeleteBank();
        bankData = new BankData();
    }

    /// <summary>
    /// Deletion failures are only logged.
    /// </summary>
    public static void DeleteBank()
    {
        try
        {
            RWLocalFile.DelectFile(GlobalData.SavePath() + "/BankFile.sav");
        }
        catch
        {
            UnityEngine.Debug.Log("NoBank");
        }
    }
}
