/*
 * Tracks technology research: the level of every tech id, the research in progress, and the
 * product lines each company may make. Research starts with AddUpdata, which charges the owning
 * company. RefreshTime finishes any research whose days have passed through UpdataByID, which
 * raises the level, fires JudgeIsCompleteSat and calls JudgeOpen to add unlocked products.
 * GetAdditionByType turns current levels into a bonus total using the "Tech" config held in the
 * data field. Save packs both dictionaries into a new SATData on each call.
 */
using SaveDataPacket;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 科技研究管理类
/// </summary>
public class SATManage
{
    /// <summary>
    /// Level data keyed by tech id; every id here is also looked up as a row in the Tech config.
    /// </summary>
    private Dictionary<string,ScienceATechnoloyData> SATDByID;
    /// <summary>
    /// Research in progress keyed by tech id, with at most one entry per id.
    /// </summary>
    private Dictionary<string, UpdateSATDate> update;
    private PlayerInfo play;
    private MellaZo.XmlData data;
    /// <summary>
    /// Product ids each company may produce: the base list from the Company config's ';'-separated
    /// "product" value, plus any that JudgeOpen adds.
    /// </summary>
    public Dictionary<string, List<string>> products;
    public Action JudgeIsCompleteSat;
    public SATManage(PlayerInfo player,SATData data)
    {
        SATDByID = new Dictionary<string, ScienceATechnoloyData>();
        update = new Dictionary<string, UpdateSATDate>();
        this.play = player;
        MellaZo.XmlData companyData = new MellaZo.XmlData("Company");
        products = new Dictionary<string, List<string>>();
        foreach (var item in  companyData.data)
        {
            products.Add(item.Key, new List<string>());
            string[] strs = item.Value["product"].Split(';');
            for (int i = 0; i < strs.Length; i++)
            {
                products[item.Key].Add(strs[i]);
            }
        }
  

        // Dictionary.Add throws on a repeated id, so the saved lists must not contain duplicates.
        for (int i = 0; i < data.Data.Count; i++)
        {
            SATDByID.Add(data.Data[i].Id, data.Data[i]);
        }
        if (data.Update != null)
        {
            for (int i = 0; i < data.Update.Count; i++)
            {
                update.Add(data.Update[i].Id, data.Update[i]);
            }
        }
       

        // Rebuilds unlocked products from saved levels, since products itself is not saved;
        // JudgeOpen loads its own config, so it does not depend on the data field set after it.
        JudgeOpen();

        this.data = new MellaZo.XmlData("Tech");
    }
    public SATManage(PlayerInfo player)
    {

        SATDByID = new Dictionary<string, ScienceATechnoloyData>();
        update = new Dictionary<string, UpdateSATDate>();
        this.play = player;
        MellaZo.XmlData companyData = new MellaZo.XmlData("Company");
        products = new Dictionary<string, List<string>>();
        foreach (var item in companyData.data)
        {
            products.Add(item.Key, new List<string>());
            string[] strs = item.Value["product"].Split(';');
            for (int i = 0; i < strs.Length; i++)
            {
                products[item.Key].Add(strs[i]);
            }
        }
        InitByConfig();
        data = new MellaZo.XmlData("Tech");
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public SATData Save()
    {
         
        SATData data = new SATData();
        data.Data.AddRange(SATDByID.Values.ToList());
        data.Update.AddRange(update.Values.ToList());
        return data;
    }
    /// <summary>
    /// 游戏第一次运行时根据配置生成的数据
    /// </summary>
    public void InitByConfig()
    {
        MellaZo.XmlData data = new MellaZo.XmlData("Tech");
        foreach (var item in data.data)
        {
            // Ids already present keep their data; only missing ones get a new level-0 entry.
            if (SATDByID.ContainsKey(item.Key)) continue;
        
            ScienceATechnoloyData satData = new ScienceATechnoloyData();
            satData.Lv = 0;
            satData.Id = item.Key;
            SATDByID.Add(satData.Id, satData);
        }

      
    }
    /// <summary>
    /// 提供所有科技数据
    /// </summary>
    public ScienceATechnoloyData[] GetAllSATData()
    {
        ScienceATechnoloyData[] data = new ScienceATechnoloyData[SATDByID.Count];
        SATDByID.Values.CopyTo(data, 0);
        return data;
    }
    /// <summary>
    /// 添加一个未完成的科技研究
    /// </summary>
    /// <param name="id">科技的编号</param>
    /// <param name="start">开始时间</param>
    /// <param name="time">研究天数</param>
    /// <returns>是否添加成功</returns>
    public bool AddUpdata(string id,DateTime start, int time)
    {
       

        MellaZo.XmlData data = new MellaZo.XmlData("Tech");
        int cost = MellaZo.MyConvert.StringToInt(data[id]["cost"]);
        string company = data[id]["company"];
        Company com = play.myPLine.GetComById(company);
        // The funds check runs before the duplicate check, so an unaffordable request shows the
        // hint even if that research is already running; money is only taken once both checks
        // pass.
        if(cost > com.GetAllMoney())
        {
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("提示", "公司资金不足，无法升级或开启", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] { () => { ObjectManage.GM.GetObject<HintPanel>().HideView(); } });
            return false;
        }
        if (update.ContainsKey(id))
        {
            return false;
        }
        com.UseMoney(cost);
        // Stores the start date and the length in days; completion is judged later by RefreshTime.
        update.Add(id, new UpdateSATDate() { Id = id, StratTime = start.SaveTimeParse(), Time = time });
        return true;
    }
    /// <summary>
    /// 刷新时间
    /// </summary>
    public void RefreshTime(DateTime now)
    {
        // Values are copied into an array first because UpdataByID removes entries from update
        // while this loop runs.
        UpdateSATDate[] date = new UpdateSATDate[update.Count];
        update.Values.CopyTo(date, 0);
        for (int i = 0; i < date.Length; i++)
        {
            // Research ends on its last day rather than after it: started on day 1 with Time 3, it
            // completes once now reaches day 3.
            if(date[i].StratTime.ToDateTime() .AddDays(date[i].Time-1) <= now)
            {
                UpdataByID(date[i].Id);
            }
        }
    }
    /// <summary>
    /// 完成一个对应ID的科技
    /// </summary>
    public void UpdataByID(string id)
    {
        update.Remove(id);
        SATDByID[id].Lv++;
        if(JudgeIsCompleteSat != null)
        {
            JudgeIsCompleteSat();
        }
        JudgeOpen();
    }
    /// <summary>
    /// 提供进行中的科技信息
    /// </summary>
    public UpdateSATDate GetUpdateSATDate(string id)
    {
        if (update.ContainsKey(id))
        {
            return update[id];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 提供对应的ID的科技信息
    /// </summary>
    public ScienceATechnoloyData GetDataById(string id)
    {
        return SATDByID[id];
    }
    /// <summary>
    /// 通过公司类型和生产力的ID来判定加成的类型
    /// </summary>
   public float GetAdditionByType(string id,string type,string comtype = null)
    {
        var value = SATDByID.Values.GetEnumerator();
        float addtion = 0;
        // The enumerator is advanced by hand once per entry, so the loop visits each tech exactly
        // once.
        for (int i = 0; i < SATDByID.Count; i++)
        {
            value.MoveNext();
            if (value.Current.Lv <= 0) continue;
            // When a company type is given, techs belonging to other companies are skipped.
            if (comtype != null && data[value.Current.Id]["company"]!= comtype ) { continue; }
            if (data[value.Current.Id]["effect"] == type) 
            {
                // A value of "-1" marks an entry that gives no numeric bonus here.
                if (data[value.Current.Id]["value"]== "-1") { continue; }
                if (StringContainsString(data[value.Current.Id]["product"], id))
                {
                    // Each matching tech adds its value once per level, e.g. value 0.05 at level 3
                    // adds 0.15.
                    addtion+= MellaZo.MyConvert.StringToFloat(data[value.Current.Id]["value"])*value.Current.Lv;
                }
            }
        }
        value.Dispose();
        return addtion;
    }
    /// <summary>
    /// 判断是否开启了新的生产线
    /// </summary>
    public void JudgeOpen()
    {
        var value = SATDByID.Values.GetEnumerator();
        MellaZo.XmlData data = new MellaZo.XmlData("Tech");
        for (int i = 0; i < SATDByID.Count; i++)
        {
            value.MoveNext();
            // Effect "4" with a level above zero unlocks the tech's product for its company;
            // ListIsHave stops the product from being added twice.
            if (data[value.Current.Id]["effect"] == "4"&& value.Current.Lv > 0)
            {
                string com = data[value.Current.Id]["company"];
                string product = data[value.Current.Id]["product"];
                if (!ListIsHave(products[com],product))
                {
                    products[com].Add(product);
                }
            }
        }
        value.Dispose();
    }
    public bool ListIsHave(List<string> list, string str)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Equals(str))
            {
                return true;
            }
        }
        return false;
    }
    public bool StringContainsString(string content, string target)
    {
        // Matches whole ';'-separated tokens, so "1" is found in "1;12" but not in "12".
        string[] strs = content.Split(';');
        for (int i = 0; i < strs.Length; i++)
        {
            if(strs[i] == target)
            {
                return true;
            }
        }
        return false;
    }
}
