/*
 * Describes timed buffs: an id, a duration in days, start and end times, a type code, an enable
 * flag and a rolled value. StackBuff reads its settings from the Event config row with the same
 * id. On start, it rolls tempValue inside that row's range. AdvertBuff adds nothing to the base
 * class.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MellaZo;

public class BuffClassBase
{
    public float time;//持续时间单位天
    public System.DateTime startTime;
    public System.DateTime endTime;
    public string buffID;

    public int buffType;//1为常驻，0为弹性临时，2为永久生效类

    public float tempValue;

    public bool isEnable;

    public BuffClassBase(string id)
    {
        buffID = id;
    }

    /// <summary>
    /// Sets only startTime and the enabled flag. endTime is left as it was.
    /// </summary>
    public virtual void OnStart(System.DateTime start)
    {
        startTime = start;
        isEnable = true;
    }
    public virtual void OnOver()
    {
        isEnable = false;
    }
}



class AdvertBuff : BuffClassBase
{

    public AdvertBuff(string id) : base(id)
    {

    }
}

class StackBuff : BuffClassBase
{
    public string stackBuffType;

    public string affectcom;

    public string gloable;

    public string odds;

    public string dces;

    public string range;


    public int cd;

    public List<StockInfo> stocks;

    public StackBuff(string id, List<StockInfo> stocks) : base(id)
    {
        buffID = id;
        buffType = 1;
        this.stocks = stocks;
        XmlData stackList = new XmlData("Event");
        // The id must exist in the Event config. The cd and days fields go through int.Parse, so
        // any non-integer text throws.
        stackBuffType = stackList[id]["type"];
        cd = int.Parse(stackList[id]["cd"]);
        affectcom = stackList[id]["affectcom"];
        odds = stackList[id]["odds"];
        time = int.Parse(stackList[id]["days"]);
        gloable = stackList[id]["gloable"];
        range = stackList[id]["range"];
    }

    public override void OnStart(System.DateTime start)
    {
        base.OnStart(start);
        // range is "min;max". For example, "0.1;0.3" rolls a value between 0.1 and 0.3 on each
        // start.
        string[] strs = range.Split(';');
        tempValue = RandomTool.GetRandom(MyConvert.StringToFloat(strs[0]), MyConvert.StringToFloat(strs[1]));
    }
}
