/*
 * Keeps the hospital side of the game in one HospitalData record: health points, a daily decline,
 * a surgery gain, medicine strength, fees, monthly bills and a set of upgradeable skills read from
 * the Hostech config. Accounts is the daily step. It calls RefreshState to advance the timed state
 * and roll worsening events, then subtracts the decline, rolls bills over on day 1 and charges
 * them from day 5. It then handles low or zero HP and finally calls RefreshTime to finish due
 * upgrades. UseMedcine, UseOpeation, UseLifeUp and AddUpdata are player actions that check the
 * state and the payment flag before changing data. Save writes the pending-upgrade dictionary back
 * into data before returning it.
 */
using UnityEngine;
using SaveDataPacket;
using System.Collections.Generic;
using System.Linq;
using MellaZo;
using UnityEngine.Events;
using System;
using System.Diagnostics;

public class HospitalManage
{
    /// <summary>
    /// Backing store for nearly every public property below and the object Save hands back, so any
    /// setter here changes saved state directly.
    /// </summary>
    SaveDataPacket.HospitalData data;
    /// <summary>
    /// Skills keyed by id. CaculMakeRatio and AddUpdata index it directly, so every id in
    /// hosTechConfig, including "104", must have an entry.
    /// </summary>
    public Dictionary<string, SaveDataPacket.HospitalSkill> skillItem;
    /// <summary>
    /// Upgrades in progress keyed by skill id; AddUpdata refuses a second entry for the same id, so
    /// there is at most one per skill.
    /// </summary>
    Dictionary<string, SaveDataPacket.UpdateSATDate> update;
    PlayerInfo play;
    public MellaZo.XmlData hosfeeConfig;
    public MellaZo.XmlData hoseventConfing;
    public MellaZo.XmlData hosStatusConfing;
    public MellaZo.XmlData hosTechConfig;
    /// <summary>
    /// Floor of the weighted sum from CaculMakeRatio. It is used as the chance input for the "104"
    /// roll (times 100) and as extra days added to a "104" upgrade.
    /// </summary>
    public int makeMedratio;
    public int ratioValue;
    public int hospital_revive;
    public int hospital_mili;
    /// <summary>
    /// New-game constructor. Init must run before InitSkill, because InitValue and InitSkill read
    /// the fee and tech configs that Init loads.
    /// </summary>
    public HospitalManage(PlayerInfo play)
    {
        data = new HospitalData();
        this.play = play;
        Init();
        data.IsOpSuccess = true;
        InitSkill();
    }
    /// <summary>
    /// Load constructor that rebuilds both dictionaries from the saved lists; a duplicate id in
    /// either list makes Dictionary.Add throw. A null record falls back to the new-game setup.
    /// </summary>
    public HospitalManage(SaveDataPacket.HospitalData data, PlayerInfo play)
    {
        this.play = play;
        Init();
        if (data != null)
        {
            skillItem = new Dictionary<string, HospitalSkill>();
            this.data = data;
            for (int i = 0; i < data.SkillItem.Count; i++)
            {
                skillItem.Add(data.SkillItem[i].Id, data.SkillItem[i]);
            }
            update = new Dictionary<string, UpdateSATDate>();
            for (int i = 0; i < data.Update.Count; i++)
            {
                update.Add(data.Update[i].Id, data.Update[i]);
            }
        }
        else
        {
            this.data = new HospitalData();
            InitSkill();
        }
        // Recomputes makeMedratio from the loaded levels, which also resets the "104" price to the
        // formula value.
        CaculMakeRatio();
    }
    public int MaxHp { get; private set; }
    /// <summary>
    /// The running totals TotalMedTime and TotalOpTime are only incremented while a handler is
    /// attached to the matching callback.
    /// </summary>
    public System.Action<int> JudgeMedTimes;
    public System.Action<int> JudgeOpTimes;
    public string State
    {
        get { return data.NowState; }
        set { data.NowState = value; }
    }
    int meddown;
    /// <summary>
    /// Reads never go below 1, so a stored 0 or -3 reports 1 and every non-"1" day still costs HP;
    /// the setter stores the raw value.
    /// </summary>
    public int hosDown
    {
        get
        {
            return data.Hosdown <= 0 ? 1 : data.Hosdown;
        }
        set
        {
            data.Hosdown = value;
        }
    }
    /// <summary>
    /// Negative stored values read as 0, which is what RefreshState's hosSurgery &lt;= 0 check
    /// sees.
    /// </summary>
    public int hosSurgery
    {
        get
        {
            return data.Hossurgery < 0 ? 0 : data.Hossurgery;
        }
        set
        {
            data.Hossurgery = value;
        }
    }
    public int hosHp
    {
        get
        {
            return data.HpValue;
        }
        set
        {
            data.HpValue = value;
        }
    }
    public int hosMedcine
    {
        get
        {
            return data.HosMedcine;
        }
        set
        {
            data.HosMedcine = value;
        }
    }
    public int deTime
    {
        get
        {
            return data.Detime;
        }
        set
        {
            data.Detime = value;
        }
    }
    public int opTime
    {
        get
        {
            return data.Optime;
        }
        set
        {
            data.Optime = value;
        }
    }
    public int medTime
    {
        get
        {
            return data.Medtime;
        }
        set
        {
            data.Medtime = value;
        }
    }
    public float totalDeMoney
    {
        get
        {
            return data.TotalDeMoney;
        }
        set
        {
            data.TotalDeMoney = value;
        }
    }
    public float totalMedMoney
    {
        get
        {
            return data.TotalMedMoney;
        }
        set
        {
            data.TotalMedMoney = value;
        }
    }
    public float totalOpMoney
    {
        get
        {
            return data.TotalOpMoney;
        }
        set
        {
            data.TotalOpMoney = value;
        }
    }
    public float lastTotalMoney
    {
        get
        {
            return data.LastMoney;
        }
        set
        {
            data.LastMoney = value;
        }
    }
    public float deMoney
    {
        get
        {
            return data.DeMoney;
        }
        set
        {
            data.DeMoney = value;
        }
    }
    /// <summary>
    /// Sum for the current month only; Accounts moves these totals into lastTotalMoney on day 1.
    /// </summary>
    public float totalMoney
    {
        get { return totalDeMoney + totalMedMoney + totalOpMoney; }
    }
    public float opMoney
    {
        get
        {
            return data.OpMoney;
        }
        set
        {
            data.OpMoney = value;
        }
    }
    public float medMoney
    {
        get
        {
            return data.MedMoney;
        }
        set
        {
            data.MedMoney = value;
        }
    }


    /// <summary>
    /// 是否结算医药费
    /// </summary>
    public bool isPay
    {
        get
        {
            return data.IsPay;
        }
        set
        {
            data.IsPay = value;
        }
    }
    /// <summary>
    /// Loads the four hospital configs and the DefaultValue constants. Both constructors call it
    /// first because every later id lookup reads these tables.
    /// </summary>
    public void Init()
    {
        hosTechConfig = new XmlData("Hostech");
        hosStatusConfing = new XmlData("Hosstatus");
        hosfeeConfig = new XmlData("Hosfee");
        hoseventConfing = new XmlData("Hosevent");
        XmlData hosToolConfing = new XmlData("DefaultValue");
        MaxHp = MyConvert.StringToInt(hosToolConfing["hospital_hp"]["value"]);
        meddown =MyConvert.StringToInt(hosToolConfing["hospital_meddown"]["value"]);
        hospital_revive = MyConvert.StringToInt(hosToolConfing["hospital_revive"]["value"]);
        ratioValue = MyConvert.StringToInt(hosTechConfig["104"]["value"]);
        hospital_mili = MyConvert.StringToInt(hosToolConfing["hospital_meili"]["value"]);
    }
    /// <summary>
    /// 保存
    /// </summary>
    public SaveDataPacket.HospitalData Save()
    {
        data.Update.Clear();
        data.Update.Add(update.Values.ToList());
        return data;
    }
    /// <summary>
    /// Adds the ad reward and caps the result at MaxHp.
    /// </summary>
    public void GetAdAwardHp()
    {
        hosHp += Unit.AwardHp;
        if (hosHp > MaxHp)
        {
            hosHp = MaxHp;
        }
    }
    /// <summary>
    /// Daily settlement. RefreshState runs first so state changes apply before the decline. In
    /// state "1" there is no decline and no daily fee, and the daily fee is only added to the month
    /// while the bill is paid.
    /// </summary>
    public void Accounts()
    {
        RefreshState();
        if (State != "1")
        {
            hosHp -= hosDown;
            if (hosHp < 0)
            {
                hosHp = 0;
            }
            if (isPay)
            {
                totalDeMoney += deMoney;
                deTime ++;
            }
        }
        // On day 1 the month's three totals are added to lastTotalMoney, so an unpaid earlier bill
        // accumulates, and then the totals and counts reset.
        if(play.GameTime().Day==1)
        {
            play.message.addMessage("本月帐单已出，5号将会收取费用，请注意个人资金余额", MessageType.Hospital);
            
            lastTotalMoney += totalDeMoney + totalMedMoney + totalOpMoney;
            totalOpMoney = 0;
            opTime = 0;
            totalMedMoney = 0;
            medTime = 0;
            totalDeMoney = 0;
            deTime = 0;
        }
        // From day 5 on, each call retries the whole amount. On success a previously unpaid state
        // is cleared and hosDown halved. On failure hosDown is doubled once. Example: decline 4
        // goes to 8 while unpaid, then back to 4 after payment.
        if (lastTotalMoney > 0)
        {
            if (play.GameTime().Day >= 5)
            {
                if (play.UseMoney(lastTotalMoney))
                {
                    if (!isPay)
                    {
                        isPay = true;
                        hosDown /= 2;
                    }
                    lastTotalMoney = 0;
                }
                else
                {
                    if (isPay)
                    {
                        isPay = false;
                        hosDown *= 2;
                    }
                }
                // The charged or not-charged message is only posted on day 5 itself, not on later
                // retries.
                if (play.GameTime().Day == 5)
                {
                    if (lastTotalMoney > 0)
                    {
                        play.message.addMessage("上月医疗账单由于余额不足无法自动扣除，请及时准备资金", MessageType.Hospital);
                       
                    }
                    else
                    {
                        play.message.addMessage("上月医疗账单已自动扣除", MessageType.Hospital);
                     
                    }
                }
            }
        }
        // Warns at 20% of MaxHp or below while still alive; with MaxHp 100 that is HP 1 to 20.
        if (hosHp <= MaxHp * 0.2f && hosHp > 0)
        {
            play.message.addMessage(play.message.messageConfig["10"]["desc"], MessageType.Hospital, "10");
        }
        else if (hosHp <= 0)
        {
            // At zero HP one lifeUp item is spent and hospital_revive added, with no MaxHp cap
            // here. Without an item the game stops, and the message's callback opens ShowIsRevive.
            if (play.collect.getNum(Unit.lifeUp) > 0)
            {
                play.message.addMessage(play.message.messageConfig["11"]["desc"], MessageType.Hospital, "11");
                play.collect.UseItem(Unit.lifeUp, 1);
                hosHp += hospital_revive;
            }
            else
            {
                GameCenter.Single.StopGame();
                play.message.addMessage("父亲因病去世", MessageType.Hospital,"7" ,() => 
                {
                    ShowIsRevive();
                });
            }

        }
        // Runs last, so upgrades that finish today apply after the day's decline.
        RefreshTime(play.GameTime());
    }

    /// <summary>
    /// Deletes the save file and ignores any error. Confirming the hint hides it, shows the over
    /// panel and then deletes the bank file the same way.
    /// </summary>
    public void ShowIsRevive()
    {
        try
        {
            RWLocalFile.DelectFile(GlobalData.SavePath() + "/SaveFile.sav");
        }
        catch
        {
            
        }
        ObjectManage.GM.GetObject<HintPanel>().ShowHint("游戏结束", "很遗憾，父亲因病去世", new string[] { "确定" }, new UnityAction[]
        {
            ()=>
            {
                ObjectManage.GM.GetObject<HintPanel>().HideView();
                GameCenter.Single.newPaperPanel.ShowOver();
                
                try
                {
                    RWLocalFile.DelectFile(GlobalData.SavePath() + "/SaveFile.bank");
                }
                catch
                {

                }
            }
        });
    }
    /// <summary>
    /// Whole days elapsed since the current state started.
    /// </summary>
    public int  GetlastDay()
    {
        return (play.GameTime() - ToolExent.ToDateTime(data.StateTime)).Days;
    }
    /// <summary>
    /// Only acts below MaxHp. HP rises only when UseItem reports the item was spent, and the result
    /// is capped at MaxHp.
    /// </summary>
    public void UseLifeUp()
    {
        if (hosHp < MaxHp)
        {
            if (play.collect.UseItem(Unit.lifeUp, 1))
            {
                hosHp+=hospital_revive;
                if (hosHp > MaxHp)
                {
                    hosHp = MaxHp;
                }
            }
          
        }
        else
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "目标状态稳定，无需使用", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
        }
    }
    /// <summary>
    /// Checks run in order: state "3", then unpaid bill, then states "1", "2" and "7", then
    /// medicine at 0 or below; the first match shows a hint and stops. On success it bills
    /// medMoney, sets state "3" and restarts StateTime.
    /// </summary>
    public void UseMedcine()
    {
        if (data.NowState == "3")
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "当前状态正常，无需使用", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
        }
        else if (!isPay)
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "请先结算上月帐单", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
        }
        else if (data.NowState == "1" || data.NowState == "2" || data.NowState == "7")
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "当前状态下无法进行药物治疗", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
        }
        else if (hosMedcine <= 0)
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "药效不足无法抑制病情恶化，请尽快提升科技", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
        }
        else
        {
            totalMedMoney += medMoney;
            medTime++;
            // In states "4" and "5" medicine reverses the worsening event's config effect, using
            // event "1" or "2" respectively: the decline goes down by downup and the surgery gain
            // goes up by surgeryup.
            if (data.NowState == "4" || data.NowState == "5")
            {
                if (data.NowState == "4")
                {
                    hosDown = data.Hosdown - MyConvert.StringToInt(hoseventConfing["1"]["downup"]);
                    hosSurgery = data.Hossurgery + MyConvert.StringToInt(hoseventConfing["1"]["surgeryup"]);
                }
                if (data.NowState == "5")
                {
                    hosDown = data.Hosdown - MyConvert.StringToInt(hoseventConfing["2"]["downup"]);
                    hosSurgery = data.Hossurgery + MyConvert.StringToInt(hoseventConfing["2"]["surgeryup"]);
                }
            }
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "药物使用成功,抑制病情恶化", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
            State = "3";
            if (JudgeMedTimes != null)
            {
                data.TotalMedTime++;
                JudgeMedTimes(data.TotalMedTime);
            }

            data.StateTime = ToolExent.toSaveTime(play.GameTime());
            GameCenter.Single.RefeshView();
        }
    }

    /// <summary>
    /// Requires a paid bill and any state other than "1", "2", "4", "5" or "7". It sets state "2",
    /// which RefreshState resolves after the hosStatus "2" days.
    /// </summary>
    public void UseOpeation()
    {
        if (!isPay)
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "请先结算上月帐单", new string[] { "确定" }, new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
        }
        else if (data.NowState == "1" || data.NowState == "2" || data.NowState == "7" || data.NowState == "4" || data.NowState == "5")
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "当前状态下无法进行手术治疗", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
        }
        else
        {
            totalOpMoney += opMoney;
            opTime++;
            data.NowState = "2";
            if (JudgeOpTimes != null)
            {
                data.TotalOpTime++;
                JudgeOpTimes(data.TotalOpTime);
            }
            data.StateTime = ToolExent.toSaveTime(play.GameTime());
            GameCenter.Single.RefeshView();
        }
    }


    /// <summary>
    /// Resets all tunables to the DefaultValue constants and the fees to Hosfee rows "2", "3" and
    /// "1", and clears all bills with the payment flag set.
    /// </summary>
    public void InitValue()
    {
        XmlData hosToolConfing = new XmlData("DefaultValue");
        hosDown = MyConvert.StringToInt(hosToolConfing["hospital_down"]["value"]);
        hosSurgery = MyConvert.StringToInt(hosToolConfing["hospital_surgery"]["value"]);
        hosHp = MyConvert.StringToInt(hosToolConfing["hospital_hp"]["value"]);
        hosMedcine = MyConvert.StringToInt(hosToolConfing["hospital_medcine"]["value"]);
        opMoney = MyConvert.StringToInt(hosfeeConfig["2"]["price"]);
        medMoney = MyConvert.StringToInt(hosfeeConfig["3"]["price"]);
        deMoney = MyConvert.StringToInt(hosfeeConfig["1"]["price"]);
        isPay = true;
        lastTotalMoney = 0;
        totalDeMoney = 0;
        totalMedMoney = 0;
        totalOpMoney = 0;
        deTime = 0;
        medTime = 0;
        opTime = 0;
    }
    public void InitState()
    {
        data.NowState = "1";
        data.StateTime = ToolExent.toSaveTime(play.GameTime());
    }
    /// <summary>
    /// Each timed state compares whole days since StateTime with its hosStatus value. For example,
    /// with value 3 and a start on day 10, the change happens on day 13. States "6" and "7" both
    /// use row "3".
    /// </summary>
    public void RefreshState()
    {
        switch (data.NowState)
        {
            case "1":
                if ((play.GameTime() - ToolExent.ToDateTime(data.StateTime)).Days >= MyConvert.StringToInt(hosStatusConfing["1"]["value"]))
                {
                    data.NowState = "3";
                    // Leaving state "1" schedules the first worsening timer.
                    InitWorsenEvent("1");
                    data.StateTime = ToolExent.toSaveTime(play.GameTime());
                }
                break;
            case "2":
                if ((play.GameTime() - ToolExent.ToDateTime(data.StateTime)).Days >= MyConvert.StringToInt(hosStatusConfing["2"]["value"]))
                {
                    data.NowState = "3";
                    // A failed operation applies event "2" through StartWorsenEvent, which sets
                    // "4", and then overrides the state to "5". A surgery gain of 0 or less leads
                    // to "6". Otherwise HP rises by the gain, capped at MaxHp. Every path then
                    // resets IsOpSuccess and StateTime.
                    if (!data.IsOpSuccess)
                    {
                        play.message.addMessage("手术失败,病情恶化", MessageType.Hospital,"8");
        
                        StartWorsenEvent(true);
                        data.NowState = "5";
                    }
                    else if (hosSurgery <= 0)
                    {
                        data.NowState = "6";
                    }
                    else
                    {
                        hosHp += hosSurgery;
                        if (hosHp > MaxHp)
                            hosHp = MaxHp;
                    }
                    data.IsOpSuccess = true;
                    data.StateTime = ToolExent.toSaveTime(play.GameTime());
                }
                break;
            case "6":
                if ((play.GameTime() - ToolExent.ToDateTime(data.StateTime)).Days >= MyConvert.StringToInt(hosStatusConfing["3"]["value"]))
                {
                    data.NowState = "3";
                }
                break;
            case "7":
                if ((play.GameTime() - ToolExent.ToDateTime(data.StateTime)).Days >= MyConvert.StringToInt(hosStatusConfing["3"]["value"]))
                {
                    data.NowState = "3";
                }
                break;
        }
        if (State != "1")
        {
            // If the worsening timer expires during state "2", the operation is only marked failed
            // and the timer rerolled with event "2"; the penalty waits for case "2" above.
            if ((play.GameTime() - ToolExent.ToDateTime(data.WorsenTime)).Days >= data.WorsenDay)
            {
                if (data.NowState == "2")
                {
                    data.IsOpSuccess =false;
                    InitWorsenEvent("2");
                    return;
                }
                play.message.addMessage("父亲病情恶化", MessageType.Hospital,"8");
                        
                StartWorsenEvent(false);
            }
        }
    }
    /// <summary>
    /// Both assignments build on each other, because the setter writes data.Hosdown. With decline
    /// 3, rolled down 1 and config downup 2, the result is 6 when paid and 3+2+4=9 when unpaid. The
    /// surgery gain drops by the rolled and config amounts, and medicine drops by the rolled
    /// amount.
    /// </summary>
    public void StartWorsenEvent(bool isOp)
    {
        string id = isOp ? "2" : "1";
        if (isPay)
        {
            hosDown = data.Hosdown + data.Worsendown;

            hosDown = data.Hosdown + MyConvert.StringToInt(hoseventConfing[id]["downup"]);
        }
        else
        {
            hosDown = data.Hosdown + data.Worsendown*2;
            hosDown = data.Hosdown + MyConvert.StringToInt(hoseventConfing[id]["downup"])*2;
            
        }
        hosSurgery = data.Hossurgery - data.Worsensurgery;
        hosSurgery = data.Hossurgery - MyConvert.StringToInt(hoseventConfing[id]["surgeryup"]);
        hosMedcine -= data.Worsenmed;
        data.NowState = "4";
        // After an event the state is "4" and a new timer is always rolled from event "1".
        InitWorsenEvent("1");
    }
    /// <summary>
    /// Each of the cd, surgery, medcine and down fields in the event row is a "min;max" pair passed
    /// to RandomTool.GetRandom. The timer starts now.
    /// </summary>
    public void InitWorsenEvent(string id)
    {
        data.WorsenTime = ToolExent.toSaveTime(play.GameTime());
        data.WorsenDay = RandomTool.GetRandom(MyConvert.StringToInt(hoseventConfing[id]["cd"].Split(';')[0]), MyConvert.StringToInt(hoseventConfing[id]["cd"].Split(';')[1]));
        data.Worsensurgery = RandomTool.GetRandom(MyConvert.StringToInt(hoseventConfing[id]["surgery"].Split(';')[0]), MyConvert.StringToInt(hoseventConfing[id]["surgery"].Split(';')[1]));
        data.Worsenmed = RandomTool.GetRandom(MyConvert.StringToInt(hoseventConfing[id]["medcine"].Split(';')[0]), MyConvert.StringToInt(hoseventConfing[id]["medcine"].Split(';')[1]));
        data.Worsendown = RandomTool.GetRandom(MyConvert.StringToInt(hoseventConfing[id]["down"].Split(';')[0]), MyConvert.StringToInt(hoseventConfing[id]["down"].Split(';')[1]));
    }
    /// <summary>
    /// Finishes one upgrade: it removes the pending entry, raises the level and grows the price.
    /// With grow 10 and Money 5000, the step is round(5)*100 = 500, so the price becomes 5500.
    /// </summary>
    void UpdataByID(string id)
    {
        update.Remove(id);
        SaveDataPacket.HospitalSkill skill = skillItem[id];
        skill.Lv++;
        //成长概率是万分比所以要再除以100
        skill.Money += Mathf.RoundToInt(MyConvert.StringToInt(hosTechConfig[id]["grow"])* skill.Money * 0.01f *0.01f) * 100;
        switch (id)
        {
            // Each tech id improves its own stat and raises the matching Hosfee price with the
            // same rounding as above.
            case "101":
                hosDown = data.Hosdown - MyConvert.StringToInt(hosTechConfig[id]["value"]);
                deMoney += Mathf.RoundToInt(deMoney * MyConvert.StringToInt(hosfeeConfig["1"]["grow"])*0.01f*0.01f)*100;
                break;
            case "102":
                hosSurgery = data.Hossurgery + MyConvert.StringToInt(hosTechConfig[id]["value"]);
                opMoney += Mathf.RoundToInt(opMoney * MyConvert.StringToInt(hosfeeConfig["2"]["grow"]) * 0.01f * 0.01f) * 100;
                break;
            case "103":
                hosMedcine += MyConvert.StringToInt(hosTechConfig[id]["value"]);
                medMoney += Mathf.RoundToInt(medMoney * MyConvert.StringToInt(hosfeeConfig["3"]["grow"]) * 0.01f * 0.01f) * 100;
                break;
            case "104":
                // Skill "104" rolls RandomTool.GetRandom with makeMedratio*100 and grants a lifeUp
                // item on success.
                if (RandomTool.GetRandom(makeMedratio*100))
                {
                    play.message.addMessage(play.message.messageConfig["12"]["desc"], MessageType.Hospital);
            
                    play.collect.AddItem(Unit.lifeUp, 1);
                }
                else
                {
                    play.message.addMessage(play.message.messageConfig["13"]["desc"], MessageType.Hospital);
            
                }
                break;
        }
        // Runs after the level rise, so the "104" price is reset to the CaculMakeRatio formula.
        CaculMakeRatio();
    }
    /// <summary>
    /// Returns null when no upgrade is pending for the id.
    /// </summary>
    public UpdateSATDate GetUpdateSATDate(string id)
    {
        if (update.ContainsKey(id))
        {
            return update[id];
        }
        return null;
    }
    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException for an unknown id.
    /// </summary>
    public SaveDataPacket.HospitalSkill GetDataById(string id)
    {
        return skillItem[id];
    }
    
    /// <summary>
    /// Checks run in order: unpaid bill, price at or above available money (an equal amount is also
    /// refused), charm, already pending; the first three show hints. The charm need uses integer
    /// division: levels 0 to 3 need 0, level 4 needs hospital_mili, level 9 needs twice that.
    /// </summary>
    public bool AddUpdata(string id, DateTime start, int time )
    {
        if (!isPay)
        {              
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "请先结算上月帐单", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
            return false;
        }
        //userdata available money
        if (skillItem[id].Money >= play.GetAllUseMoney())
        {
       
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "个人资金不足，可从公司资金中转出到个人资金", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
            return false;
        }
        else if ((skillItem[id].Lv + 1) / 5 * hospital_mili > play.GetCharm())
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "魅力值未达到要求", new string[] { "确定" },new UnityAction[]
            {
                ()=>
                {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }
            });
            return false;
        }
        else
        {
            if (update.ContainsKey(id))
            {
                return false;
            }
            if (play.UseMoney(skillItem[id].Money))
            {
                // A "104" upgrade takes makeMedratio extra days.
                if (id == "104")
                {
                    time += makeMedratio;
                    UnityEngine.Debug.Log(makeMedratio);
                }
                update.Add(id, new UpdateSATDate()
                {
                    Id=id,
                    StratTime = ToolExent.SaveTimeParse(start),
                    Time = time,
                });
            }
            else
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Iterates a snapshot because UpdataByID removes entries from update. An upgrade finishes once
    /// now is later than start plus Time-1 days; starting day 10 with Time 3, it completes on the
    /// first call after day 12.
    /// </summary>
    public void RefreshTime(DateTime now)
    {
        List<UpdateSATDate> temp = new List<UpdateSATDate>();
        temp = update.Values.ToList();
        for(int i=0;i<temp.Count;i++)
        {
            if (ToolExent.ToDateTime(temp[i].StratTime).AddDays(temp[i].Time - 1) < now)
            {
                UpdataByID(temp[i].Id);
            }
        }
    }
    /// <summary>
    /// Order matters: the state and values are set first, then the first worsening timer, then one
    /// level-0 skill at base price for every Hostech row, appended to data.SkillItem.
    /// </summary>
    public void InitSkill()
    {
        InitState();
        InitValue();
        InitWorsenEvent("1");
        skillItem = new Dictionary<string, HospitalSkill>();
        update = new Dictionary<string, UpdateSATDate>();
        List<Dictionary<string, string>> infos = hosTechConfig.data.Values.ToList();
        for (int i = 0; i < infos.Count; i++)
        {
            skillItem.Add(infos[i]["id"], new HospitalSkill { Id =infos[i]["id"], Lv = 0, Money = MyConvert.StringToInt(infos[i]["price"])});
        }
        data.SkillItem.Add(skillItem.Values.ToList());
        CaculMakeRatio();
    }
    /// <summary>
    /// Sums Lv/(Lv+100)*medpct over all tech rows. One skill at level 50 with medpct 30 gives
    /// 50/150*30 = 10, so makeMedratio is 10. The "104" price is its base times max(makeMedratio,
    /// 1), so base 200 becomes 2000. With all levels at 0 it stays at base.
    /// </summary>
    public void CaculMakeRatio()
    {
        //(成①/（完100+成）)*完
        float ratio = 0;
        int basePrice = 0;
        for (int i = 0; i < hosTechConfig.dataList.Count; i++)
        {
            int medPct = MyConvert.StringToInt(hosTechConfig.dataList[i]["medpct"]);
            var skill =GetDataById(hosTechConfig.dataList[i]["id"]);
            ratio += (float)skill.Lv / (skill.Lv + 100f) * medPct;
            if(hosTechConfig.dataList[i]["id"]=="104")
            {
                basePrice = MyConvert.StringToInt(hosTechConfig.dataList[i]["price"]);
            }
        }
        makeMedratio = Mathf.FloorToInt(ratio);
        skillItem["104"].Money = basePrice * (makeMedratio>1? makeMedratio :1);
    }
}
