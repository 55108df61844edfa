/*
 * A row for one research item. InitShow stores the id and its config dictionary, wires the button
 * to start an upgrade through SatManage.AddUpdata, and then calls RefreshView. RefreshView shows
 * the level, description, cost and duration. It then chooses between the max-level, in-progress
 * countdown, first-open and upgrade states. It returns true only at max level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using MellaZo;

public class SATInstanceItem : BaseGmManage {
    Text labname;
    Text labinfo;
    Text maxlv;
    Text labcost;
    ButtonExtend btnLvUp;

    string id;
    Text labbtn;
    private Image icon;
    private Dictionary<string, string> data;

    private PlayerInfo play;

    public override void Init()
    {
        base.Init();
        labname = transform.Find("Name").GetComponent<Text>();
        labinfo = transform.Find("info").GetComponent<Text>();
        labcost = transform.Find("Name/cost").GetComponent<Text>();
        labcost.text = string.Empty;

        maxlv = transform.Find("Maxlv").GetComponent<Text>();
        btnLvUp = transform.Find("Button").GetComponent<ButtonExtend>();
        labbtn = btnLvUp.transform.Find("Text").GetComponent<Text>();
        icon = transform.Find("icon").GetComponent<Image>();

    }

    public bool InitShow(string id, Dictionary<string, string> data)
    {
        // Clearing the listeners first means repeated InitShow calls leave only the handler for
        // the current id.
        btnLvUp.onClick_RemoveAllListener();
        btnLvUp.onClick_AddListener(() =>
        {
            int day = MyConvert.StringToInt(data["time"]);

            var play = GetObject<PlayerInfo>();
            // When AddUpdata refuses the upgrade, the button stays visible and nothing changes.
            if (!play.SatManage.AddUpdata(id, play.GameTime(), day))
                return;
            btnLvUp.gameObject.SetActive(false);
            // Shows the full duration at once, without waiting for the next refresh.
            maxlv.text = "剩余"+day+"天";
            maxlv.gameObject.SetActive(true);
        });
        this.id = id;
        this.data = data;
        play = GetObject<PlayerInfo>();
        return RefreshView();
    }

    public bool RefreshView()
    {
        int lv = play.SatManage.GetDataById(id).Lv;
        float value = MyConvert.StringToFloat(data["value"]);
        int max = MyConvert.StringToInt(data["max"]);
        string cost = data["cost"];
        string desc = data["desc"];
        string time = data["time"];

        labname.text = data["name"] + "  "+lv+ "/" + max;
        // desc is a format string that receives the numeric value as {0}.
        labinfo.text = string.Format(desc, value);
        labinfo.text += "\n研发费用:  " +ToolExent.ToUnitString(MyConvert.StringToInt(cost), string.Empty);
        labinfo.text += "\n研发时间:  "+ time +"天";
        icon.sprite = GameCenter.Single.LoadTechIcon(data["icon"]);
        if(lv == max)
        {
            btnLvUp.gameObject.SetActive(false);
            maxlv.gameObject.SetActive(true);
            labcost.gameObject.SetActive(false);
            maxlv.text = "已满级";
            labcost.text =string.Empty;
            return true;
        }
        var up = play.SatManage.GetUpdateSATDate(id);
        
        if (up != null)
        {
            btnLvUp.gameObject.SetActive(false);
            maxlv.gameObject.SetActive(true);
            labcost.gameObject.SetActive(false);
            // Remaining days are the research time minus the whole days elapsed since its start.
            // For example, a 10-day research started 3 days and some hours ago shows 7.
            TimeSpan span = play.GameTime() - ToolExent.ToDateTime(up.StratTime);
            float yu = up.Time - span.Days;
            maxlv.text = "剩余:"+ yu.ToString("F0")+"天";
        }
        else if(lv == 0)
        {
            labbtn.text = "开启";
            btnLvUp.gameObject.SetActive(true);
            maxlv.gameObject.SetActive(false);
            labcost.gameObject.SetActive(true);
        }
        else
        {
            labbtn.text = "升级";
            btnLvUp.gameObject.SetActive(true);
            maxlv.gameObject.SetActive(false);
            labcost.gameObject.SetActive(true);
        }

        return false;
    }
}
