/*
 * Manages business cooperation offers from the Stocktech table, where each entry belongs to a
 * company type and grants a bonus of some type and value for an item. needRodamCom lists, per
 * company type, the entries not yet accepted. The saved data holds current offers, accepted
 * cooperations, the refresh time and NowRange, a random percentage applied to every offer's price.
 * Accounts refreshes all offers every seven game days, RefeshComCooomperation rerolls one
 * company's offer, StartCoomperation accepts an offer, and GetAddtion sums accepted bonuses.
 */
using System;
using System.Collections.Generic;
using SaveDataPacket;
using MellaZo;
/// <summary>
/// 商务合作管理器
/// </summary>
public class CoomperatorManager
{
    /// <summary>
    /// 公司玩家指针
    /// </summary>
    private PlayerInfo play;
    /// <summary>
    /// 配置文件
    /// </summary>
    private XmlData config;
    /// <summary>
    /// 保存数据
    /// </summary>
    private CoomperatorData data;
    /// <summary>
    /// 需要刷新的公司表
    /// </summary>
    private Dictionary<string, List<string>> needRodamCom;
    /// <summary>
    /// 价格范围随机数控制
    /// </summary>
    private int rangeMax;
    /// <summary>
    /// NowRange bounds, read from the min;max pair in DefaultValue coop_range.
    /// </summary>
    private int rangeMin;
    /// <summary>
    /// 添加新的刷新的公司
    /// </summary>
    /// <param name="play">玩家指针</param>
    public CoomperatorManager(PlayerInfo play)
    {
        // New game: an empty save gets offers and a refresh time immediately.
        data = new CoomperatorData();
        this.play = play;
        Init();
        //用户初始化游戏的时候这里开始会不显示
        RandomUnCoomperation();
    }
    /// <summary>
    /// 已经存档的刷新记录
    /// </summary>
    public CoomperatorManager(CoomperatorData data, PlayerInfo play)
    {
        // Loaded game: Init rebuilds the candidates from config minus accepted entries, and saved
        // offers are kept.
        this.play = play;
        this.data = data;
        Init();
    }
    /// <summary>
    /// 最近一次刷新的幅度
    /// </summary>
    public int rangeNum
    {
        get
        {
            return data.NowRange;
        }
    }
    /// <summary>
    /// 刷新公司的商务合作对象
    /// </summary>
    /// <param name="comid">公司类型</param>
    public void RefeshComCooomperation(string comid)
    {
        // Rerolling NowRange changes the price of every current offer, not just this company's.
        data.NowRange = RandomTool.GetRandom(rangeMin, rangeMax);
        for (int i = 0; i < data.UnCoomperators.Count; i++)
        {
            if (data.UnCoomperators[i].Com == comid)
            {
                // Drops this company's current offer before picking again; the new pick may be the
                // same entry.
                data.UnCoomperators.RemoveAt(i);
                break;
            }
        }
        if (needRodamCom.ContainsKey(comid) && needRodamCom[comid].Count > 0)
        {
            int dex = RandomTool.GetRandom(0, needRodamCom[comid].Count);
            string key = needRodamCom[comid][dex];
            data.UnCoomperators.Add(new CoomperatorItem() { Com = config[key]["com"], Id = key, Itemid = config[key]["itemid"]});
            // Each successful refresh uses up one item "300" from the player's collection.
            play.collect.UseItem("300", 1);
        }
        else
        {
            // With no candidates, the company is left without an offer and nothing is consumed.
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "暂无其它商务合作", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] { () => { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
            return;
        }
        ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "刷新成功", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] { () => { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        config = new XmlData("Stocktech");
        XmlData deValue = new XmlData("DefaultValue");
        string[] range = deValue["coop_range"]["value"].Split(';');
        rangeMin = MyConvert.StringToInt(range[0]);
        rangeMax = MyConvert.StringToInt(range[1]);
        needRodamCom = new Dictionary<string, List<string>>();
        SetLastCom();
    }
    /// <summary>
    /// 设置最后刷新的合作对象的公司表
    /// </summary>
    public void SetLastCom()
    {
        // config.data maps entry id to its fields. Every entry not yet accepted becomes a
        // candidate under its com value.
        Dictionary<string, Dictionary<string, string>>.Enumerator iter = config.data.GetEnumerator();
        while (iter.MoveNext())
        {
            Dictionary<string, string> item = iter.Current.Value;

            //不是已经合作的商品
            if (!ISCoomperation(item["id"]))
            {
                string key = item["com"];
                if (!needRodamCom.ContainsKey(key))
                {
                    needRodamCom.Add(key, new List<string>());
                }
                needRodamCom[key].Add(item["id"]);
            }
        }
    }
    /// <summary>
    /// 刷新可合作的商务
    /// </summary>
    /// <returns>是否有新的选项刷新了</returns>
    public bool RandomUnCoomperation()
    {
        // Records the time that Accounts measures seven days from, then replaces all offers.
        data.Time = ToolExent.toSaveTime(play.GameTime());
        data.UnCoomperators.Clear();

        data.NowRange = RandomTool.GetRandom(rangeMin, rangeMax);
        int num = 0;
        foreach (KeyValuePair<string, List<string>> need in needRodamCom)
        {
            //漏了不是合作过的商品
            if (need.Value.Count > 0)
            {
                // Picks one random candidate per company type, so after this each company has at
                // most one offer.
                int dex = RandomTool.GetRandom(0, need.Value.Count);

                string key = need.Value[dex];
                num++;

                data.UnCoomperators.Add(new CoomperatorItem() { Com = config[key]["com"], Id = key, Itemid = config[key]["itemid"]});
            }
        }
        if (num > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取当前公司的未合作的商务id
    /// </summary>
    /// <returns>The now coomperation.</returns>
    /// <param name="comid">Comid.</param>
    public string GetNowUnCoomperation(string comid)
    {
        for (int i = 0; i < data.UnCoomperators.Count; i++)
        {
            if (data.UnCoomperators[i].Com == comid)
            {
                return data.UnCoomperators[i].Id;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// 获取公司的已经合作的商务的数量
    /// </summary>
    public List<string> GetAllCoomperation(string comid)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < data.Coomperators.Count; i++)
        {
            if (comid == data.Coomperators[i].Com)
            {
                result.Add(data.Coomperators[i].Id);
            }
        }
        return result;
    }
    /// <summary>
    /// 判断当前的优惠是否已选择
    /// </summary>
    public bool ISCoomperation(string id)
    {
        for (int i = 0; i < data.Coomperators.Count; i++)
        {
            if (data.Coomperators[i].Id == id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 结算刷新新的部分优惠
    /// </summary>
    public void Accounts()
    {
        // A missing refresh time counts as 7 days and triggers a refresh. Otherwise whole game
        // days since the last full refresh are counted.
        int interval = data.Time != null?(play.GameTime() - ToolExent.ToDateTime(data.Time)).Days:7;
        if (interval >= 7  && RandomUnCoomperation())
        {
            play.message.addMessage("有新的公司前来寻求商务合作", MessageType.Cooperation, "19", null);
        }
    }
    /// <summary>
    /// 获取对应的加成
    /// </summary>
    /// <param name="Itemid">物品的id</param>
    /// <param name="type">加成的类型</param>
    public float GetAddtion(string Itemid, string type)
    {
        float total = 0;
        for (int i = 0; i < data.Coomperators.Count; i++)
        {
            if (data.Coomperators[i].Itemid == Itemid && config[data.Coomperators[i].Id]["type"] == type)
            {
                // value is parsed as an int and summed over matching accepted entries, so two
                // entries of 5 give 10.
                total += MyConvert.StringToInt(config[data.Coomperators[i].Id]["value"]);
            }
        }
        return total;
    }
    /// <summary>
    /// 开始商务合作
    /// </summary>
    public void StartCoomperation(string com, string id)
    {
        //花费的价格
        float cost = MyConvert.StringToInt(config[id]["price"]) * data.NowRange * 0.01f;
        //所需的最低的魅力等级
        float charm = MyConvert.StringToInt(config[id]["needcharm"]);
        // Cost is price × NowRange / 100, so price 1000 with NowRange 80 costs 800. Charm is
        // checked before money; either failure shows a hint and charges nothing.
        if (charm > play.GetCharm())
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "魅力值未达到要求", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] { () => { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
            return;
        }
        if (play.myPLine.GetComById(com).GetAllMoney() < cost)
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "公司资产不足无法达成合关系", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] { () => { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
            return;
        }
        play.myPLine.GetComById(com).UseMoney(cost);
        // The matching offer for this company moves to the accepted list.
        for (int i = 0; i < data.UnCoomperators.Count; i++)
        {
            if (data.UnCoomperators[i].Id == id && data.UnCoomperators[i].Com == com)
            {
                data.Coomperators.Add(data.UnCoomperators[i]);
                data.UnCoomperators.RemoveAt(i);
                break;
            }
        }
        // The accepted id leaves this company's candidates so later refreshes do not offer it
        // again.
        for (int i = 0; i < needRodamCom[com].Count; i++)
        {
            if (needRodamCom[com][i] == id)
            {
                needRodamCom[com].RemoveAt(i);
            }
        }
    }
    public CoomperatorData SaveData()
    {
        return data;
    }
}
