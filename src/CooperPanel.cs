/*
 * Shows the businesses already cooperating with one company and lets the player reroll them.
 * ShowView(Company) stores the company and player, pulls the cooperation id list for the company's
 * typeid, and fills one pooled CooperItem per id from the Stocktech and Item XML tables. The
 * refresh button, wired in Init, checks the player's count of item 300, asks for confirmation,
 * calls RefeshComCooomperation and rebuilds the list through ShowView(com). Init must run first,
 * and ShowView(Company) must run before any button or the toggle is used, because those handlers
 * read play and com.
 */
using System;
using System.Collections.Generic;
using MellaZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 描述：商务合作界面
/// 时间：2018/5/12 11:13:57
/// </summary>
public class CooperPanel : PopupUIbase
{
    private Text attNum;

    // 股票配置
    private XmlData config;

    // 道具配置
    private XmlData itemConfig;
    private ItemManage<CooperItem> itemlist;
    private ButtonExtend btnRefesh;

    private Toggle togAttention;

    private PlayerInfo play;
    private Company com;

    public override void Init()
    {
        base.Init();
        btnRefesh = transform.Find("Button").GetComponent<ButtonExtend>();
        itemlist = new ItemManage<CooperItem>(transform.Find("Cooper/Viewport/Content").Find("CooperItem").GetComponent<CooperItem>());
        config = new XmlData("Stocktech");
        itemConfig = new XmlData("Item");
        togAttention = transform.Find("Toggle").GetComponent<Toggle>();


        btnRefesh.onClick_AddListener(() =>
        {
            string itemid = "300";

            // With fewer than one collected item 300, a single-button hint is shown and the
            // handler returns, so no confirmation is offered.
            if (play.GetCollectNum(itemid) < 1f)
            {
                ObjectManage.GM.GetObject<HintPanel>().ShowHint(
                     "系统提示",
                     "邀请函不足,可从拍卖行购得",
                     new string[] { "确定" },
                     new UnityAction[]{()=>{
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                    }});
                return;
            }

                ObjectManage.GM.GetObject<HintPanel>().ShowHint(
                "系统提示",
                "将消耗一个邀请函，是否确认使用",
                new string[] { "确定", "取消" },
                new UnityAction[]{()=>{
               
                // After the reroll, ShowView(com) rebuilds the rows from the new list; the hint is
                // closed last.
                play.coompManage.RefeshComCooomperation(com.typeid);
                ShowView(com);
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                   
                },()=>{
                    ObjectManage.GM.GetObject<HintPanel>().HideView();
                }});
           

        });

        togAttention.onValueChanged.AddListener((bo) =>
        {
            // The toggle writes straight into the player's settings. Unity fires onValueChanged
            // only when isOn actually changes, so syncing isOn in ShowView only writes back the
            // value it was read from.
            play.setting.CooperationAttention = bo;
        });

        OnClickMaskCallback(() =>
        {
            HideView();
        });
    }

    public void ShowView(Company com)
    {
        if (play == null)
        {
            play = GetObject<PlayerInfo>();
        }
        this.com = com;
        togAttention.isOn = play.setting.CooperationAttention;

       
        // Earlier rows are hidden before refilling, so a reused panel shows only the current
        // company's list.
        itemlist.HideAll();
        if(play == null)
        {
            play = GetObject<PlayerInfo>();
        }

        List<string> datalist = play.coompManage.GetAllCoomperation(com.typeid);
        // With no cooperations a hint is shown, and the method returns without calling the
        // parameterless ShowView.
        if(0==datalist.Count)
        {
            GetObject<HintPanel>().ShowHint(
                "提示",
                "暂无已合作商务",
                new string[] { "确定" },
                new UnityAction[] { () => {
                  GetObject<HintPanel>().HideView();
                } });
            return;
        }

        for (int i = 0; i < datalist.Count; i++)
        {
            string id =datalist[i];
            // Empty ids are skipped without taking a row from the pool.
            if(id==string.Empty)
            {
                continue;
            }

            CooperItem item = itemlist.Instantiate();
            
            string name = config[id]["name"];
            string value = config[id]["value"];
            string desc = config[id]["desc"];
            string needCharm = string.Empty;
            string cost = string.Empty;

            string itemid = config[id]["itemid"];
            string itemName = itemConfig[itemid]["name"];

            // 图标
            string iconName = config[id]["icon"];
            Sprite sp = GameCenter.Single.LoadCooperIocn(iconName);


            // desc is a format string: {0} receives the item's name and {1} the configured value.
            // For example, "{0} +{1}" with item name A and value 5 gives "A +5". Cost and charm
            // are passed empty.
            item.InitView(sp,
                name,
                string.Format(desc, itemName, value),
                cost,
                needCharm,
                true,
                true,
                null);
        }
        ShowView();
    }




}
