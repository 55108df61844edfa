/*
 * Runs the robot side of the game: tech research that raises the player robot's attributes, and a
 * recurring robot race against config-defined NPC robots. A fresh game builds the NPC list and
 * skill list, while a loaded game reuses saved data and only rebuilds config values. Accounts is
 * the periodic settlement. It finishes due research, then, once unlock "1" holds, grows NPC stats
 * and moves the race cycle: results on day 2 of a phase and a new phase from day 7. Results rank
 * robots by Grade, give the entered player gifts for the top three, and feed GetAddition's bonus
 * for the entered company.
 */
using UnityEngine;
using System.Collections.Generic;
using MellaZo;
using System;
using SaveDataPacket;


public class RobotManager
{

    /// <summary>
    /// Id of the player's robot inside data.NpcRobot. Every lookup for the player's robot matches
    /// on this value.
    /// </summary>
    public const string myId = "9";
    RobotRaceData data;
    /// <summary>
    /// Gift config id mapped to its auction item ids. GetRandomGift looks up rank + 1, so ids 1 to
    /// 3 must exist.
    /// </summary>
    Dictionary<int, string[]> gifts;


    PlayerInfo play;
    XmlData RobotTech;
    /// <summary>
    /// 判断机器人科技
    /// </summary>
    public System.Action<int> OnJudgeRobotSAT;
    /// <summary>
    /// Multiplier for the attribute part of Grade in CaculeRobotGraid.
    /// </summary>
    int Upgrade_score;
    public int applyMoney;
    /// <summary>
    /// Bonuses for ranks 0, 1 and 2, read from "horse_win" as three ';'-separated numbers. Fewer
    /// than three entries throws in Init.
    /// </summary>
    public int[] addtionValue;



    public RobotManager(PlayerInfo play)
    {
        this.play = play;
        data = new RobotRaceData();
        // Init must run first because InitRobotSkill reads RobotTech, which Init loads.
        Init();
        data.Comid = string.Empty;
        data.IsJoin = false;
        data.PhaseNum = 1;
        InitNPCRobot();
        InitRobotSkill();
    }

    /// <summary>
    /// Saved race state is used as given. Only the config-derived fields are rebuilt.
    /// </summary>
    public RobotManager(RobotRaceData data, PlayerInfo play)
    {
        this.data = data;
        this.play = play;
        Init();
    }

    public RobotRaceData RaceData()
    {
        return data;
    }

    public int nowSkip
    {
        get
        {
            return data.NowSkip;
        }
    }

    void Init()
    {
        XmlData def = new XmlData("DefaultValue");
        XmlData gift = new XmlData("Gift");
        RobotTech = new XmlData("RobotTech");
        gifts = new Dictionary<int, string[]>();
        Upgrade_score = MyConvert.StringToInt(def["upgrade_score"]["value"]);
        applyMoney = MyConvert.StringToInt(def["horse_bet"]["value"]);
        addtionValue = new int[3];
        string[] _v = def["horse_win"]["value"].Split(';');
        for (int i = 0; i < addtionValue.Length; i++)
        {
            addtionValue[i] = MyConvert.StringToInt(_v[i]);
        }
        foreach (var item in gift.data)
        {
            gifts.Add(MyConvert.StringToInt(item.Value["id"]), item.Value["auclist"].Split(';'));
        }

    }
    /// <summary>
    /// 存储数据
    /// </summary>
    public RobotRaceData SaveData()
    {
        return data;
    }
    /// <summary>
    /// 初始化NPC机器人
    /// </summary>
    public void InitNPCRobot()
    {
        // Resets the phase state and rebuilds the NPC list. Each Competition row becomes a robot
        // with five attributes all equal to its level and a Grade equal to its score. The player's
        // robot comes last, with attributes of 1, rank -1 and Upgrade -1, so JudgeNpcUpdata never
        // grows it.
        data.NowSkip = 0;
        data.Comid = string.Empty;
        data.LastTime = ToolExent.toSaveTime(play.GameTime());
        XmlData xml = new XmlData("Competition");
        var enumerator = xml.data.GetEnumerator();
        data.NpcRobot.Clear();
        while (enumerator.MoveNext())
        {
            var it = enumerator.Current.Value;

            RobotoData robot = new RobotoData();
            int lv = MyConvert.StringToInt(it["level"]);
            for (int i = 0; i < 5; i++)
            {
                robot.Attribute.Add(lv);
            }
            robot.LastTime = ToolExent.toSaveTime(play.GameTime());
            robot.Name = it["name"];
            robot.Id = it["id"];
            robot.Score = MyConvert.StringToInt(it["score"]);
            robot.Upgrade = MyConvert.StringToInt(it["upgrade"]);
            robot.Grade = robot.Score;
            data.NpcRobot.Add(robot);
        }
        RobotoData pRobot = new RobotoData();
        for (int i = 0; i < 5; i++)
        {
            pRobot.Attribute.Add(1);
        }
        pRobot.Rank = -1;

        pRobot.LastTime = ToolExent.toSaveTime(play.GameTime());
        pRobot.Name = "玩家";
        pRobot.Id = myId;
        pRobot.Score = MyConvert.StringToInt(new XmlData("DefaultValue")["robot_score"]["value"]);
        pRobot.Upgrade = -1;
        pRobot.Grade = pRobot.Score;
        data.NpcRobot.Add(pRobot);
    }
    public void InitRobotSkill()
    {
       // Every tech starts at level 0 with its configured price as the first research cost.
       var i= RobotTech.data.GetEnumerator();
        while (i.MoveNext())
        {
            var data_ = i.Current.Value;
            HospitalSkill skill = new HospitalSkill();
            skill.Id = data_["id"];
            skill.Lv = 0;
            skill.Money = MyConvert.StringToInt(data_["price"]);
            data.Skill.Add(skill);
        }
    }


   /// <summary>
   /// NPC机器人的属性提升
   /// </summary>
    void JudgeNpcUpdata(RobotoData robot)
    {
        // A negative Upgrade interval marks a robot that never grows on its own.
        if (robot.Upgrade < 0)
            return;
        // Once at least Upgrade days have passed since LastTime, one random attribute gains 1 and
        // the timer restarts. That is at most one point per settlement, however many days have
        // passed.
        if ((play.GameTime() - ToolExent.ToDateTime(robot.LastTime)).TotalDays >= robot.Upgrade)
        {
            int ind = RandomTool.GetRandom(0, robot.Attribute.Count);
            robot.Attribute[ind]++;
            robot.LastTime = ToolExent.toSaveTime(play.GameTime());
        }
    }

    void CaCuleAllRobotGraid()
    {
        for (int i = 0; i < data.NpcRobot.Count; i++)
        {
            CaculeRobotGraid(data.NpcRobot[i]);
        }
    }

    void CaculeRobotGraid(RobotoData roboto)
    {
        float sum = 1f;
        for (int i = 0; i < roboto.Attribute.Count; i++)
        {
            sum *= roboto.Attribute[i];
        }
        // Grade is the fifth root of the attribute product (their geometric mean for five
        // attributes) × 5 × Upgrade_score, plus the base score. For example, five attributes of 2
        // give 32^0.2 = 2; with Upgrade_score 10 and Score 100, Grade = 2 × 5 × 10 + 100 = 200.
        roboto.Grade = UnityEngine.Mathf.Pow(sum, 0.2f) * 5f * Upgrade_score + roboto.Score;
    }

    UpdateSATDate GetNowUpdata()
    {
        return data.Updata;
    }

    void UpdataTeach(string id)
    {
        // data.Updata holds the single research in progress. Time is its duration in days from
        // RobotTech.
        data.Updata = new UpdateSATDate()
        {
            Id = id,
            StratTime = ToolExent.toSaveTime(play.GameTime()),
            Time = MyConvert.StringToInt(RobotTech[id]["days"])
        };
    }

   void RefeshUpDataTeach(DateTime now)
    {
        if (data.Updata == null)
            return;
        // Finishes when start + (Time - 1) days is earlier than now. For example, research started
        // on day 10 with Time 3 finishes at the first settlement after day 12 at the same hour.
        if (ToolExent.ToDateTime(data.Updata.StratTime).AddDays(data.Updata.Time - 1) < now)
        {
          
            UpdataByID(data.Updata.Id);

            // The sum is taken after the level-up, so it includes the new level. It is
            // integer-divided by the skill count below, and an average of 50 or more stops the
            // game and queues the ending message.
            int sum = 0;
            for (int i = 0; i < data.Skill.Count; i++)
            {
                sum += data.Skill[i].Lv;
            }

            data.Updata = null;
            // Passes the total of all tech levels to listeners.
            OnJudgeRobotSAT?.Invoke(GetSATLvSum());

            if (sum / data.Skill.Count >= 50)
            {
                GameCenter.Single.StopGame();
                play.message.addMessage(play.message.messageConfig["22"]["desc"], MessageType.Hospital, "22",
                    delegate
                    {
                        GameCenter.Single.newPaperPanel.ShowEnd();
                    }
);
            }
        }
    }

    void UpdataByID(string id)
    {
        for (int i = 0; i < data.Skill.Count; i++)
        {
            if (data.Skill[i].Id == id)
            {
                var temp = data.Skill[i];
                temp.Lv++;
                // The price grows by grow percent of itself, rounded to the nearest 100. For
                // example, price 5000 with grow 20 gives 20 × 5000 × 0.0001 = 10, then × 100 =
                // 1000, so the new price is 6000.
                temp.Money += UnityEngine.Mathf.RoundToInt(MyConvert.StringToInt(RobotTech[id]["grow"]) * temp.Money * 0.01f * 0.01f) * 100;

                // Tech id "1" raises the player robot's attribute 0, and so on, so tech ids must
                // stay within the five attributes.
                int index = MyConvert.StringToInt(id) - 1;
                for (int y = 0; y < data.NpcRobot.Count; y++)
                {
                    if (data.NpcRobot[y].Id == myId)
                    {
                        data.NpcRobot[y].Attribute[index]++;
                        break;
                    }
                }
                break;
            }
        }
    }

    public int  GetSATLvSum()
    {
        int sum = 0;
        for (int i = 0; i < data.Skill.Count; i++)
        {
            sum += data.Skill[i].Lv;
        }
        return sum;
    }
    /// <summary>
    /// Only one research can run at a time. The price is charged through play.UseMoney before
    /// research starts, and an id not in the skill list starts nothing.
    /// </summary>
    public void AddUpdata(string id,int time)
    {
        if (data.Updata != null)
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "尚有机器人科技正在研发中，无法开始新的研发", new string[]
            {
               "确定"
            }, delegate
            {
                ObjectManage.GM.GetObject<HintPanel>().HideView();

            });
            return;
        }
        for (int i = 0; i < data.Skill.Count; i++)
        {
            if (data.Skill[i].Id == id)
            {
                if (!play.UseMoney(data.Skill[i].Money))
                {
                    ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "个人资金不足，可从公司资金中转出到个人资金", new string[]
                      {
               "确定"
                      }, delegate
                      {
                          ObjectManage.GM.GetObject<HintPanel>().HideView();

                      });
                    return;
                }
                UpdataTeach(id);
                break;
            }
        }
    }
    /// <summary>
    /// A bonus is paid only while results are published (NowSkip 1) and only for the company
    /// entered. The amount is addtionValue at the player's rank. Rank -1, or rank 3 and above, adds
    /// 0.
    /// </summary>
    public int  GetAddition(string com)
    {
        int add = 0;
        if (data.NowSkip== 1)
        {
            if (com == data.Comid)
            {
                for (int index = 0; index < data.NpcRobot.Count; index++)
                {
                    if (data.NpcRobot[index].Id == myId)
                    {
                        if (data.NpcRobot[index].Rank >= 0 && data.NpcRobot[index].Rank < 3)
                        {
                            add += addtionValue[data.NpcRobot[index].Rank];
                           
                        }
                        break;
                    }
                }
            }
        }
        return add;
    }

    void NPCRobotLevelUp()
    {

        for (int i = 0; i < data.NpcRobot.Count; i++)
        {
            JudgeNpcUpdata(data.NpcRobot[i]);
        }
    }
    /// <summary>
    /// 结算
    /// </summary>
    public void Accounts()
    {
        RefeshUpDataTeach(play.GameTime());

        if (play.unLockManage.GetUnLockState("1", false))
        {
            NPCRobotLevelUp();

            // Whole days since the phase began. Exactly day 2 publishes results and day 7 or later
            // opens a new phase. Days 3 to 6 change nothing.
            int lTime = (play.GameTime() - ToolExent.ToDateTime(data.LastTime)).Days;

            if (lTime == 2)
            {
                play.message.addMessage("第" + data.PhaseNum + "期机器人大赛结果公布", MessageType.Horse, "1", null, new string[] { data.PhaseNum.ToString() });
                CaCuleAllRobotGraid();
                GetResult();
                data.NowSkip = 1;
                // IsJoin records whether the player had entered a company when the results came
                // out.
                if (data.Comid != string.Empty)
                    data.IsJoin = true;
                else
                    data.IsJoin = false;
            }
            else if (lTime >= 7)
            {
                data.NowSkip = 0;
                data.LastTime = ToolExent.toSaveTime(play.GameTime());
                data.PhaseNum++;
                play.message.addMessage("第" + data.PhaseNum + "期机器人大赛开始报名", MessageType.Horse, "2", null, new string[] { data.PhaseNum.ToString() });
                // Clearing the entry means the player must apply again in each phase.
                data.Comid = string.Empty;
            }
        }
    }
    /// <summary>
    /// 申请加入比赛
    /// </summary>
    /// <param name="comid"></param>
    public void ApplyRace(string comid)
    {
        // The entry fee is taken first, and Comid is set only if the fee was paid. Applying again
        // replaces the company and charges again.
        if (!play.UseMoney(applyMoney))
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "个人资金不足，可从公司资金中转出到个人资金", new string[]
          {
               "确定"
          }, delegate
          {
              ObjectManage.GM.GetObject<HintPanel>().HideView();

          });
            return;
        }
        data.Comid = comid;
    }
    /// <summary>
    /// 获取比赛结果
    /// </summary>
    public void GetResult()
    {
        // Bubble sort by descending Grade. Pass i moves the highest remaining grade into slot i -
        // 1, which is final, so its rank is set at once. A player who did not enter gets -1 and
        // does not use up a rank, so later robots move up. For example, NPC A 300, unentered
        // player 250 and NPC B 200 rank 0, -1 and 1.
        int index = 0;

        for (int i = 1; i < data.NpcRobot.Count; i++)
        {
            for (int j = data.NpcRobot.Count - 1; j >= i; j--)
            {
                if (data.NpcRobot[j].Grade > data.NpcRobot[j - 1].Grade)
                {
                    var temp = data.NpcRobot[j];
                    data.NpcRobot[j] = data.NpcRobot[j - 1];
                    data.NpcRobot[j - 1] = temp;
                }
            }
            if (data.NpcRobot[i - 1].Id != myId)
            {
                data.NpcRobot[i - 1].Rank = index;
                index++;
            }
            else
            {
                if (data.Comid != string.Empty)
                {
                    data.NpcRobot[i - 1].Rank = index;
                    if (index < 3)
                    {
                        // The entered player receives a random gift only for ranks 0 to 2.
                        GetRandomGift(index);
                    }
                    index++;
                }
                else
                {
                    data.NpcRobot[i - 1].Rank = -1;
                }
            }
        }

        // The loop stops before the last slot, so the lowest-graded robot is ranked here with the
        // same rules.
        if (data.NpcRobot[data.NpcRobot.Count - 1].Id != myId)
        {
            data.NpcRobot[data.NpcRobot.Count - 1].Rank = index;
        }
        else
        {
            if (data.Comid != string.Empty)
            {
                data.NpcRobot[data.NpcRobot.Count - 1].Rank = index;
            }
            else
            {
                data.NpcRobot[data.NpcRobot.Count - 1].Rank = -1;
            }
        }
    }
    /// <summary>
    /// 随机获取奖励
    /// </summary>
    /// <param name="i"></param>
    public void GetRandomGift(int i)
    {
        // Picks a random entry from the gift list for rank i + 1. An empty id grants nothing.
        int index = RandomTool.GetRandom(0, gifts[i + 1].Length);
        if (index > gifts[i + 1].Length)
            index--;
        var giftId = gifts[i + 1][index];
        if (giftId == string.Empty || giftId == null)
            return;
        // Adds one of the won item and posts a race message naming it from the auction config.
        play.AddCollect(giftId, 1);
        string giftName = play.auction.auctionConfig[giftId]["name"];
        play.message.addMessage("赢得机器人大赛第" + (i + 1) + "名，获得额外奖励" + giftName + "X1", MessageType.Horse, string.Empty, null, new string[0]);
    }

}
