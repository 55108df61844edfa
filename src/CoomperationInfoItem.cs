/*
 * Shows a company's business-cooperation section. ShowView checks unlock key "2" and asks the
 * cooperation manager for the company's current uncooperated entry. It renders that entry through
 * a CooperItem, whose button starts the cooperation and then re-renders. The refresh button spends
 * one item "300" to change the entry after a confirm dialog, and the toggle mirrors the attention
 * setting. ShowView must run before any button is clicked, because it sets com and creates play
 * and both configs, which the handlers use.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaZo;
using System;
public class CoomperationInfoItem : BaseGmManage
{
    public Text labTitle;
    ButtonExtend btnIsCooper;
    ButtonExtend btnRefesh;
    CooperItem cooperitem;
    Toggle togAttention;

    PlayerInfo play;
    Company com;
    XmlData config;
    XmlData itemConfig;
    public void Init()
    {
        labTitle = transform.Find("title").GetComponent<Text>();
        btnIsCooper = labTitle.transform.Find("isCooperation").GetComponent<ButtonExtend>();
        cooperitem = transform.Find("CooperItem").GetComponent<CooperItem>();
        btnRefesh = labTitle.transform.Find("btnRefesh").GetComponent<ButtonExtend>();
        togAttention = labTitle.transform.Find("Toggle").GetComponent<Toggle>();
        cooperitem.Init();
        cooperitem.gameObject.SetActive(false);
        btnIsCooper.onClick.AddListener(() =>
        {
            GetObject<IndustryInfo>().ShowIsCoomperationPanel();
        });

        btnRefesh.onClick.AddListener(() =>
        {
            // With fewer than one invitation, a one-button notice is shown and nothing is
            // consumed.
            if(play.GetCollectNum("300")<1)
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "邀请函不足,可从拍卖行购得", new string[] { "确定" }, new UnityEngine.Events.UnityAction[] {
                () => {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                } });
                return;
            }
            ObjectManage.GM.GetObject<HintPanel>().ShowHint("系统提示", "将消耗一个邀请函，是否确认使用", new string[] { "确定", "取消" }, new UnityEngine.Events.UnityAction[] {
                () => {
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                    // The refresh call runs only on confirm. ShowView then redraws with whatever
                    // entry the manager now reports.
                    play.coompManage.RefeshComCooomperation(com.typeid);
                    ShowView(com);
                },()=>{
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                } });
        });

        togAttention.onValueChanged.AddListener((bool bo) =>
        {
            play.setting.CooperationAttention = bo;
        });
    }

    public void ShowView(Company com)
    {
        this.com = com;
        if (play == null)
        {
            itemConfig = new XmlData("Item");
            config = new XmlData("Stocktech");
            play = GetObject<PlayerInfo>();
        }
        bool isUnlock = play.unLockManage.GetUnLockState("2",false);
        labTitle.text = "商务合作" + (isUnlock ? string.Empty : "(" + play.unLockManage.GetOpenPlayTime("2") + ")");
        btnIsCooper.gameObject.SetActive(isUnlock);
        btnRefesh.gameObject.SetActive(isUnlock);
        togAttention.gameObject.SetActive(isUnlock);
        cooperitem.gameObject.SetActive(isUnlock);
        // Setting isOn fires the onValueChanged listener, which writes the same value back into
        // the setting.
        togAttention.isOn = play.setting.CooperationAttention;

        int charm = play.GetCharm();
        string unComper = play.coompManage.GetNowUnCoomperation(com.typeid);
        // An empty string from the manager means there is no entry to offer, so the item stays
        // hidden even when the section is unlocked.
        if (isUnlock && unComper!=string.Empty)
        {
            int price = MyConvert.StringToInt(config[unComper]["price"]);
            // rangeNum acts as a percentage of the configured price. For example, price 2000 with
            // rangeNum 80 gives Round(2000 * 0.01 * 80) = 1600.
            price = (int)Mathf.Round(price * 0.01f * play.coompManage.rangeNum);
            cooperitem.InitView(GameCenter.Single.LoadCooperIocn(config[unComper]["icon"]), 
                config[unComper]["name"],String.Format(config[unComper]["desc"], itemConfig[config[unComper]["itemid"]]["name"], config[unComper]["value"])
                , ToolExent.ToUnitString(price,string.Empty), config[unComper]["needcharm"], false, MyConvert.StringToInt(config[unComper]["needcharm"]) <= charm, () =>
                {
                    // The charm check above only colours the requirement line, so this callback is
                    // wired whether or not the player has enough charm.
                    play.coompManage.StartCoomperation(com.typeid, unComper);
                    ShowView(com);
                });
        }
        else
        {
            cooperitem.gameObject.SetActive(false);
        }
    }
}
