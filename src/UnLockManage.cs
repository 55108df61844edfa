/*
 * Tracks which game features are open, along with guide progress, VIP days, purchase flags and
 * first-time help ids, all stored in one UnLockData. Each feature in the "Unlock" config opens
 * once the game date reaches its configured day, counted from Unit.StartTime with that day as day
 * 1. Opening certain ids also initializes the matching PlayerInfo subsystem. Other classes query
 * GetUnLockState before running gated features.
 */
using MellaZo;
using SaveDataPacket;
using UnityEngine.Events;

public class UnLockManage
{
    private UnLockData data;
    private PlayerInfo play;
    private XmlData unlockConfig;
    private XmlData firstConfig;

    public UnLockManage(UnLockData data, PlayerInfo play)
    {
        Init();
        this.play = play;
        this.data = data;
    }

    /// <summary>
    /// A new game clears flags and VIP days, then runs Account so that features due on the starting
    /// day open at once.
    /// </summary>
    public UnLockManage(PlayerInfo play)
    {
        Init();
        this.play = play;
        data = new UnLockData();
        data.Chrage1 = false;
        data.Chrage2 = false;
        data.Chrage3 = false;
        fund4 = false;
        fund2 = false;
        data.Vip = 0;
        data.SuperVip = 0;
        Account();
    }

    public void StepGuide()
    {
        data.GuideStep++;
    }

    public int VipDay
    {
        get { return data.Vip; }
        set { data.Vip = value; }
    }

    public int SupVipDay
    {
        get { return data.SuperVip; }
        set { data.SuperVip = value; }
    }

    public bool Charge1
    {
        get { return data.Chrage1; }
        set { data.Chrage1 = value; }
    }

    public bool Charge2
    {
        get { return data.Chrage2; }
        set { data.Chrage2 = value; }
    }

    public bool Charge3
    {
        get { return data.Chrage3; }
        set { data.Chrage3 = value; }
    }

    public bool Isfrist
    {
        get { return data.IsFirst; }
        set { data.IsFirst = value; }
    }


    public bool fund2
    {
        get { return data.Fund2; }
        set { data.Fund2 = value; }
    }

    public bool fund4
    {
        get { return data.Fund4; }
        set { data.Fund4 = value; }
    }

    public int GetGuideStep()
    {
        return data.GuideStep;
    }

    private void Init()
    {
        unlockConfig = new XmlData("Unlock");
        firstConfig = new XmlData("FirstUse");
    }

    /// <summary>
    /// Shows the opening date as StartTime plus days minus 1; an entry with days 5 opens on
    /// StartTime + 4.
    /// </summary>
    public void ShowHintPanel(string id)
    {
        string name = string.Empty;
        var time = Unit.StartTime.AddDays(play.unLockManage.GetUnLockDay(id, out name) - 1);
        ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", name + "--将于" + time.ToCnString() + "开放", new string[] { "确定" }, new UnityAction[] {
            ()=>{
            ObjectManage.GM.GetObject<HintPanel>().HideView();
             }
        });
    }

    public string GetOpenPlayTime(string id)
    {
        string name = string.Empty;
        var time = Unit.StartTime.AddDays(play.unLockManage.GetUnLockDay(id, out name) - 1);
        return "将于" + time.ToCnString() + "开放";
    }

    /// <summary>
    /// 首次进入界面的提示，不可重复
    /// </summary>
    /// <param name="id"></param>
    public void SetShowFirstTips(string id, UnityAction OnConfirm = null)
    {
        // Already-shown ids return at once. Otherwise the game pauses until the player confirms.
        // The id is recorded before confirmation, so the tip cannot appear twice.
        if (data.FirstData.Contains(id))
        {
            return;
        }
        GameCenter.Single.StopGame();
        string con = firstConfig[id]["content"];
        string title = "帮助";
        if (id == "1")
        {
            title = "目标";
        }

        ObjectManage.GM.GetObject<HintPanel>().ShowHint(title, con, new string[] { "确定" }, new UnityAction[] {
            ()=>{
                ObjectManage.GM.GetObject<HintPanel>().HideView();
                GameCenter.Single.PlayGame();
                if (OnConfirm != null)
                OnConfirm();
            }
        });
        data.FirstData.Add(id);
    }
    /// <summary>
    /// Records every configured id without triggering the subsystem setup that Account does on
    /// unlock.
    /// </summary>
    public void UnLockAll()
    {
        for (int i = 0; i < unlockConfig.dataList.Count; i++)
        {
            var a = unlockConfig.dataList[i];
            string id = a["id"];
            data.Data.Add(id);
        }
    }

    public UnLockData Save()
    {
        return data;
    }

    /// <summary>
    /// Skips work once the count of recorded ids equals the config count. Elapsed days plus 1 is
    /// compared with "days": on StartTime itself, the value is 1, so entries with days ≤ 1 open. A
    /// "msg" other than "0" posts a system message, and ids "1", "2", "3" and "5" also initialize
    /// the robot shop, cooperators, house offers and talent market.
    /// </summary>
    public void Account()
    {
        if (data.Data.Count == unlockConfig.Count)
        {
            return;
        }
        for (int i = 0; i < unlockConfig.dataList.Count; i++)
        {
            var a = unlockConfig.dataList[i];
            string id = a["id"];
            if (!GetUnLockState(id))
            {
                if ((play.GameTime() - Unit.StartTime).Days + 1 >= a["days"].StringToInt())
                {
                    data.Data.Add(id);
                    if (a["msg"] != "0")
                    {
                        play.message.addMessage(play.message.GetMessageBuyID(a["msg"]), SaveDataPacket.MessageType.System, a["msg"]);
                    }
                    if (id == "1")
                    {
                        play.robotManage.InitNPCRobot();
                    }
                    else if (id == "2")
                    {
                        play.coompManage.RandomUnCoomperation();
                    }
                    else if (id == "3")
                    {
                        play.buildManage.InitShowBuild(play.GameTime());
                    }
                    else if (id == "5")
                    {
                        play.managers.InitTalentMarket();
                    }
                }
            }
        }
    }


    /// <summary>
    /// 获取解锁日期
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetUnLockDay(string id, out string str)
    {
        // Throws or fails inside XmlData lookup behavior for ids absent from the config; the name
        // is returned through str.
        str = unlockConfig[id]["name"];
        return unlockConfig[id]["days"].StringToInt();
    }

    /// <summary>
    /// When isShow is set and the feature is locked, the opening-date hint is shown before false is
    /// returned.
    /// </summary>
    public bool GetUnLockState(string id, bool isShow = false)
    {
        if (data.Data.Contains(id))
        {
            return true;
        }
        if (isShow)
        {
            ShowHintPanel(id);
        }
        return false;
    }
}
